public class DaimonInfo
{
}
