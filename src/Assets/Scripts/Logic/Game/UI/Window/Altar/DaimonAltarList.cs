public class DaimonAltarList
{
}
