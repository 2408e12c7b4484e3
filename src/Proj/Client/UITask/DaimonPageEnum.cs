public enum DaimonPageEnum
{
}
