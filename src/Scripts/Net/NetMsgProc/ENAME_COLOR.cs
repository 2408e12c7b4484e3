public enum ENAME_COLOR
{
}
