public class facebookIviteInfo
{
}
