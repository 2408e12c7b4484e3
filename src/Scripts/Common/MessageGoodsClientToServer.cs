/// <summary>
/// Item upgrade requests under MOVE_UPGRADE. Sub-code 1 asks about item goodid. Sub-code 2 upgrades
/// it with nGemnum gems and the item oddsgoodid. Every field stays 0 until the caller sets it.
/// </summary>
public class MSGC2S_UPGRADE : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_UPGRADE()
        : this(0)
    {
    }
    public MSGC2S_UPGRADE(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_UPGRADE)
    {
        msgtype = type;
    }
};

public class MSGC2S_QUESTUPGRADEINFO : MSGC2S_UPGRADE
{
    [MemberAttribute(0)]
    public uint goodid;


    public MSGC2S_QUESTUPGRADEINFO()
        : base(1)
    {
        goodid = 0;
    }
};

public class MSGC2S_UPGRADEGOODS : MSGC2S_UPGRADE
{
    [MemberAttribute(0)]
    public uint goodid;
    [MemberAttribute(1)]
    public int nGemnum;
    [MemberAttribute(2)]
    public uint oddsgoodid;

    public MSGC2S_UPGRADEGOODS()
        : base(2)
    {
        goodid = 0;
        nGemnum = 0;
        oddsgoodid = 0;
    }
};
