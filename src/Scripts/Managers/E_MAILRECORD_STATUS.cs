public enum E_MAILRECORD_STATUS
{
}
