public enum VIEWMSG
{
}
