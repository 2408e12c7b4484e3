/// <summary>
/// Arena requests built for the logic layer. MSGC2S_LEVELARENA fixes the MOVE_LEVELARENA category
/// and writes a one-byte sub-code, and each derived class chooses that sub-code by passing a
/// constant to the base constructor. A derived class numbers its own fields from 0 again, the same
/// index the base gives msgtype. So a MemberAttribute index orders fields only within the class
/// that declares it. The caller builds a message and fills its public fields; nothing here checks
/// the values.
/// </summary>
public class MSGC2S_LEVELARENA : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_LEVELARENA(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_LEVELARENA)
    {
        msgtype = type;
    }

    /// <summary>
    /// Built this way the message carries sub-code 0, which none of the derived classes below use.
    /// </summary>
    public MSGC2S_LEVELARENA()
        : this(0)
    {
    }
};

public class MSGC2S_QUESTARENALIST : MSGC2S_LEVELARENA
{
    public MSGC2S_QUESTARENALIST()
        : base(1)
    {
    }
};

public class MSGC2S_QUESTARENARANK : MSGC2S_LEVELARENA
{
    public MSGC2S_QUESTARENARANK()
        : base(2)
    {
    }
};

public class MSGC2S_BEGINLARENAWAR : MSGC2S_LEVELARENA
{
    [MemberAttribute(0)]
    public uint playerid;
    [MemberAttribute(1)]
    public uint nDestRank;
    [MemberAttribute(2)]
    public uint nSelfRank;
    /// <summary>
    /// Sub-code 3. All three ids start at 0 and stay 0 unless the caller fills them before the
    /// message is sent.
    /// </summary>
    public MSGC2S_BEGINLARENAWAR()
        : base(3)
    {
        playerid = 0;
        nDestRank = 0;
        nSelfRank = 0;
    }
};

public class MSGC2S_LARENA_BASESKILLUSE : MSGC2S_LEVELARENA
{
    [MemberAttribute(0)]
    public int nSelf;
    [MemberAttribute(1)]
    public int nSkillID;
    public MSGC2S_LARENA_BASESKILLUSE()
        : base(10)
    {
        nSelf = 0;
        nSkillID = 0;
    }
}

public class MSGC2S_ENDLARENAWAR : MSGC2S_LEVELARENA
{
    public MSGC2S_ENDLARENAWAR()
        : base(4)
    {
    }
}

public class MSGC2S_LARENA_GET_REWARD : MSGC2S_LEVELARENA
{
    public MSGC2S_LARENA_GET_REWARD()
        : base(5)
    {
    }
}

public class MSGC2S_LARENA_LEAVE_ROOM : MSGC2S_LEVELARENA
{
    public MSGC2S_LARENA_LEAVE_ROOM()
        : base(9)
    {
    }
}

public class MSGC2S_LARENA_GET_PLAYER_INFO : MSGC2S_LEVELARENA
{
    [MemberAttribute(0)]
    public uint nPlayerID;

    public MSGC2S_LARENA_GET_PLAYER_INFO()
        : base(6)
    {
        nPlayerID = 0;
    }
};

public class MSGC2S_LARENA_BUY_COUNT : MSGC2S_LEVELARENA
{
    public MSGC2S_LARENA_BUY_COUNT()
        : base(7)
    {
    }

};

public class MSGC2S_LARENA_CLEAR_CD : MSGC2S_LEVELARENA
{
    public MSGC2S_LARENA_CLEAR_CD()
        : base(8)
    {
    }

};
