public enum LOGIN_RETURN
{
}
