public enum STOC_EVENTLOG_DIS
{
}
