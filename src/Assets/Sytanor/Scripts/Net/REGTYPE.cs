public enum REGTYPE
{
}
