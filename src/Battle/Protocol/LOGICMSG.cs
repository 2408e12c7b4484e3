public enum LOGICMSG
{
}
