public class UserLoginRegisterCmd
{
}
