/// <summary>
/// Equipment recast requests under MOVE_RECAST. The base writes a sub-code byte, and the derived
/// classes fix it at 1 to 4, not in file order. Each request except the confirmation names the item
/// by goodid. The confirmation relies on the recast already in progress.
/// </summary>
public class MSGC2S_RECAST : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_RECAST(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_RECAST)
    {
        msgtype = type;
    }

    public MSGC2S_RECAST()
        : this(0)
    {
    }
};

public class MSGC2S_QUESTRECASTINFO : MSGC2S_RECAST
{
    [MemberAttribute(0)]
    public uint goodid;//副本掉落，装备物品id

    public MSGC2S_QUESTRECASTINFO()
        : base(1)
    {
        goodid = 0;
    }
};

public class MSGC2S_RECASTGOODS : MSGC2S_RECAST
{
    [MemberAttribute(0)]
    public uint goodid;//副本掉落，装备物品id
    [MemberAttribute(1)]
    public byte type;//系统默认洗练条数，金币洗练，点卷洗练   1 金币   2点卷
    public MSGC2S_RECASTGOODS()
        : base(2)
    {
        goodid = 0;
        type = 0;
    }
};

public class MSGC2S_RECASTUPGRADESTARGOODS : MSGC2S_RECAST
{
    [MemberAttribute(0)]
    public uint goodid;//副本掉落，装备物品id
    [MemberAttribute(1)]
    public int slevel;

    public MSGC2S_RECASTUPGRADESTARGOODS()
        : base(4)
    {
        goodid = 0;
        slevel = 0;
    }
};
public class MSGC2S_RECASTGOODSSURE : MSGC2S_RECAST
{

    /// <summary>
    /// The constructor does not set this, so it stays 0 (keep the old attributes) unless the caller
    /// sets 1.
    /// </summary>
    [MemberAttribute(0)]
    public byte type;//替换洗练属性   0    不替换  1   替换洗练属性 

    public MSGC2S_RECASTGOODSSURE()
        : base(3)
    {

    }
};
