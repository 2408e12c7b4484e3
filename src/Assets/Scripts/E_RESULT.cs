public enum E_RESULT
{
}
