public enum ACTIONMSG
{
}
