public class LoginGatewayOK
{
}
