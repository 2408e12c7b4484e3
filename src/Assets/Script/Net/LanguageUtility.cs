public class LanguageUtility
{
}
