public class LoginSelectUserCmd
{
}
