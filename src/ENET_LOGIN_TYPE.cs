public class ENET_LOGIN_TYPE
{
	public const int NORMAL_LOGIN = 0;
}
