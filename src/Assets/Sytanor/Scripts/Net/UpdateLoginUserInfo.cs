public class UpdateLoginUserInfo
{
}
