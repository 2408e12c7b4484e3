public class ENET_LOGIN_TYPE
{
}
