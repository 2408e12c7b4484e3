/// <summary>
/// Quest requests. MSGC2S_NEWROLEQUEST prefixes a sub-code byte under MOVE_ROLEQUEST, and each
/// derived class fixes that code. The shape-info and NPC-list requests go straight under their own
/// categories with no sub-code byte. Shape info sends a counted array of QuestData target pairs;
/// num names data as the array it counts.
/// </summary>
public class MSGC2S_QUESTSHAPEINFO : MSGC2S_BASEMSG
{
    [MemberAttribute(0, "data")]
    public int num;
    [MemberAttribute(1)]
    public byte detail;
    [MemberAttribute(2)]
    public QuestData[] data;

    public MSGC2S_QUESTSHAPEINFO()
        : base((byte)(stMessageGameServerToClient.MOVE_QUESTSHAPE))
    {
        num = 0;
        detail = 0;
    }
}

public class QuestData
{
    [MemberAttribute(0)]
    public int nTargType;
    [MemberAttribute(1)]
    public int nTargetID;

    public QuestData()
    {
        nTargType = 0;
        nTargetID = 0;
    }
}

public class MSGC2S_NEWROLEQUEST : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    /// <summary>
    /// There is no parameterless constructor, so every derived request must supply its sub-code.
    /// </summary>
    public MSGC2S_NEWROLEQUEST(byte type)
        : base((byte)(stMessageGameServerToClient.MOVE_ROLEQUEST))
    {
        msgtype = type;
    }
};

public class MSGC2S_TALKBOXSELECT : MSGC2S_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public int nScriptID;
    [MemberAttribute(1)]
    public int nSelectRet;
    [MemberAttribute(2)]
    public byte cmd;
    /// <summary>
    /// Fixed length 3, matching the array the constructor allocates. cmd defaults to 1, not 0.
    /// </summary>
    [MemberAttribute(3, 3)]
    public int[] para;

    public MSGC2S_TALKBOXSELECT()
        : base((byte)6)
    {
        nScriptID = 0;
        nSelectRet = 0;
        cmd = 1;
        para = new int[3];
    }
};

public class MSGC2S_ACCEPTQUEST : MSGC2S_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public uint groupID;
    [MemberAttribute(1)]
    public uint questID;
    [MemberAttribute(2)]
    public uint npcID;
    [MemberAttribute(3)]
    public uint npcType;

    public MSGC2S_ACCEPTQUEST()
        : base((byte)1)
    {
        groupID = 0;
        questID = 0;
        npcID = 0;
        npcType = 0;
    }
};

public class MSGC2S_SHELLOUTQUEST : MSGC2S_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public uint groupID;
    [MemberAttribute(1)]
    public uint questID;
    [MemberAttribute(2)]
    public uint goodsSelect;
    [MemberAttribute(3)]
    public uint npcID;

    public MSGC2S_SHELLOUTQUEST()
        : base((byte)2)
    {
        groupID = 0;
        questID = 0;
        goodsSelect = 0;
        npcID = 0;
    }
};

public class MSGC2S_QUESTDISBAND : MSGC2S_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public int nGroupID;
    [MemberAttribute(1)]
    public int nQuestID;

    public MSGC2S_QUESTDISBAND()
        : base((byte)5)
    {
        nGroupID = 0;
        nQuestID = 0;
    }
};

public class MSGC2S_QUESTNPCLIST : MSGC2S_BASEMSG
{
    /// <summary>
    /// No sub-code byte: the category value alone identifies this request.
    /// </summary>
    public MSGC2S_QUESTNPCLIST()
        : base((byte)(stMessageGameServerToClient.REQ_ROLEQUEST_NPCLIST))
    {
    }
};

public class MSGC2S_QUERYQUESTDETAIL : MSGC2S_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public uint groupID;
    [MemberAttribute(1)]
    public uint questID;
    [MemberAttribute(2)]
    public uint npcID;

    public MSGC2S_QUERYQUESTDETAIL()
        : base((byte)3)
    {
        groupID = 0;
        questID = 0;
        npcID = 0;
    }
}
