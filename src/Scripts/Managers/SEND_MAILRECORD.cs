public enum SEND_MAILRECORD
{
}
