public enum E_MAILRECORD_DEL_TYPE
{
}
