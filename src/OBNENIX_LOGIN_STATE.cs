public enum OBNENIX_LOGIN_STATE
{
	PopNotice = 0,
}
