public class Language
{
}
