/// <summary>
/// Equipment machining requests under MOVE_MACHINING. The base writes a sub-code byte: 1 for
/// MSGC2S_QUESTMACHININGINFO and 2 for MSGC2S_MACHININGGOODS. Both carry an option type and the
/// item id.
/// </summary>
public class MSGC2S_MACHINING : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_MACHINING(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_MACHINING)
    {
        msgtype = type;
    }

    public MSGC2S_MACHINING()
        : this(0)
    {
    }
};

public class MSGC2S_QUESTMACHININGINFO : MSGC2S_MACHINING
{
    [MemberAttribute(0)]
    public byte opttype;
    [MemberAttribute(1)]
    public uint goodid;//副本掉落，装备物品id

    public MSGC2S_QUESTMACHININGINFO()
        : base(1)
    {
        goodid = 0;
        opttype = 0;
    }
};

public class MSGC2S_MACHININGGOODS : MSGC2S_MACHINING
{
    [MemberAttribute(0)]
    public byte opttype;
    [MemberAttribute(1)]
    public uint goodid;
    /// <summary>
    /// Set false both here and in the constructor; either way it starts false.
    /// </summary>
    [MemberAttribute(2)]
    public bool iskeep = false;
    public MSGC2S_MACHININGGOODS()
        : base(2)
    {
        this.opttype = 0;
        goodid = 0;
        iskeep = false;
    }
};
