public class UserRegisterResultCmd
{
}
