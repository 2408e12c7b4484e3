public enum SKILLMSG
{
}
