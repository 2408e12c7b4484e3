public class SelectUserInfo
{
}
