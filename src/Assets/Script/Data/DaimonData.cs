public class DaimonData
{
}
