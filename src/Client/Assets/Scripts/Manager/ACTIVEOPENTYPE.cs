public enum ACTIVEOPENTYPE
{
}
