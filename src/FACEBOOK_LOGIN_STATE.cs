public enum FACEBOOK_LOGIN_STATE
{
}
