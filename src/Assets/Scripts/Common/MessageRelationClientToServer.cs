/// <summary>
/// Relation requests under MOVE_RELATION, with REL_Param as the sub-code byte that each derived
/// class fixes. Adding and checking address a player by a name limited to CONST.USERNAMELIMIT.
/// Deleting and the revenge request address one by numeric id.
/// </summary>
public class MSGC2S_NRELATION : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte REL_Param;
    public MSGC2S_NRELATION(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_RELATION)
    {
        REL_Param = type;
    }

    public MSGC2S_NRELATION()
        : this(0)
    {
    }
};
//添加
public class MSGC2S_NRELATION_ADD : MSGC2S_NRELATION
{
    [MemberAttribute(0)]
    public int nType;
    /// <summary>
    /// The name starts null; the constructor resets only nType.
    /// </summary>
    [MemberAttribute(1, CONST.USERNAMELIMIT)]
    public string szName;

    public MSGC2S_NRELATION_ADD()
        : base(1)
    {
        nType = 0;
    }
};

public class MSGC2S_NRELATION_DEL : MSGC2S_NRELATION
{
    [MemberAttribute(0)]
    public int nType;
    [MemberAttribute(1)]
    public uint id;

    public MSGC2S_NRELATION_DEL()
        : base(2)
    {
        nType = 0;
        id = 0;
    }
}

public class MSGC2S_NRELATION_CHECK : MSGC2S_NRELATION
{

    [MemberAttribute(0, CONST.USERNAMELIMIT)]
    public string strname;

    public MSGC2S_NRELATION_CHECK()
        : base(3)
    {
    }
}

public class MSGC2S_NRELATION_REVENGEMOVE: MSGC2S_NRELATION
{
    [MemberAttribute(0)]
    public uint id;

    public MSGC2S_NRELATION_REVENGEMOVE()
        : base(4)
    {
        id = 0;
    }
}
