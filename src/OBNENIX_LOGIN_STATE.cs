public enum OBNENIX_LOGIN_STATE
{
}
