public class GuestLogin
{
}
