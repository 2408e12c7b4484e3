//好友、黑名单、仇人列表里的一个玩家（服务器 NRELATION 消息发来）
public class FriendInfo
{
    /// <summary>
    /// Fixed wire layout: 25 bytes of numbers plus CONST.MAX_NAMESIZE bytes of name, read in Index
    /// order.
    /// </summary>
    [Member(0)]
    public uint id;

    //账号ID
    [Member(1)]
    public uint accid;

    /// <summary>
    /// Always CONST.MAX_NAMESIZE bytes on the wire, zero-padded; reading stops at the first zero.
    /// </summary>
    [Member(2, CONST.MAX_NAMESIZE)]
    public string szName;

    [Member(3)]
    public uint level;

    [Member(4)]
    public ushort occupation;

    //头像
    [Member(5)]
    public byte headid;

    [Member(6)]
    public uint camp;

    [Member(7)]
    public uint mapid;

    //是否在线
    [Member(8)]
    public byte bLine;

    //1:已取消Obnenix好友
    [Member(9)]
    public byte bCancelObnenix;

    public FriendInfo()
    {
        // Skipped when MySerializer.Construct is false, leaving szName null.
        szName = string.Empty;
    }
}
