public enum FACEBOOK_LOGIN_STATE
{
	Succeed = 0,
}
