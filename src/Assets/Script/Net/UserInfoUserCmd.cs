public class UserInfoUserCmd
{
}
