public class DaimonLevel
{
}
