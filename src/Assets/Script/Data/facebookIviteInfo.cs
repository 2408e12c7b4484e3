//Facebook邀请时正在确认的好友
public class facebookIviteInfo
{
}
