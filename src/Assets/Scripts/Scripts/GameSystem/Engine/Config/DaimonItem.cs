public class DaimonItem
{
}
