/// <summary>
/// Dragon-soul requests under MOVE_DRAGON. Sub-code 1 names the entry to upgrade by nDragonID, and
/// 2 asks to finish the upgrade at once. Built without an argument, the base sends 0.
/// </summary>
public class MSGC2S_DRAGON : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_DRAGON()
        : this(0)
    {
    }
    public MSGC2S_DRAGON(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_DRAGON)
    {
        msgtype = type;
    }
};

//魂升级 
public class MSGC2S_DRAGON_UPGRADE : MSGC2S_DRAGON
{
    [MemberAttribute(0)]
    public int nDragonID;//对应魂physice表本项记录

    public MSGC2S_DRAGON_UPGRADE()
        : base(1)
    {
        nDragonID = 0;
    }
};

//立刻完成魂升级
public class MSGC2S_DRAGON_UPGRADE_FIN_NOW : MSGC2S_DRAGON
{
    public MSGC2S_DRAGON_UPGRADE_FIN_NOW()
        : base(2)
    {
    }
};
