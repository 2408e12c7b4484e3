/// <summary>
/// Skill requests. MSGC2S_SKILL writes a type byte under MOVE_SKILL and has no parameterless
/// constructor, so each subclass must pass its type. MSGC2S_BASESKILLUSE and MSGC2S_SETHOTKEY skip
/// that prefix and go under their own categories. MSGC2LOGIC_CLIENTSKILL sends a counted list of
/// SkillTargetSend entries.
/// </summary>
public class MSGC2S_SKILL : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte byType;

    public MSGC2S_SKILL(byte type)
        : base(((byte)(stMessageGameServerToClient.MOVE_SKILL)))
    {
        byType = type;
    }
}

public class MSGC2S_USESKILL : MSGC2S_SKILL
{
    [MemberAttribute(0)]
    public int nSkillID;
    [MemberAttribute(1)]
    public int nTargetType;
    [MemberAttribute(2)]
    public int nTargetID;
    [MemberAttribute(3)]
    public float nTargetX;
    [MemberAttribute(4)]
    public float nTargetY;
    [MemberAttribute(5)]
    public float fCastPosX;
    [MemberAttribute(7)]
    public float fCastPosZ;

    public MSGC2S_USESKILL()
        : base(1)
    {
        nSkillID = 0;
        nTargetType = 0;
        nTargetID = 0;
        nTargetX = 0;
        nTargetY = 0;
        fCastPosX = 0;
        fCastPosZ = 0;
    }
};

public class MSGC2LOGIC_CLIENTSKILL : MSGC2S_SKILL
{
    [MemberAttribute(0)]
    public int skillid;
    /// <summary>
    /// num counts skillT, and the constructor does not allocate skillT. The caller builds the array
    /// and sets num to its length, for example 3 targets with num = 3.
    /// </summary>
    [MemberAttribute(1, "skillT")]
    public int num;
    [MemberAttribute(2)]
    public SkillTargetSend[] skillT;

    public MSGC2LOGIC_CLIENTSKILL()
        : base(3)
    {
        skillid = 0;
        num = 0;
    }
};

public class SkillTargetSend
{
    [MemberAttribute(0)]
    public short type;
    [MemberAttribute(1)]
    public uint id;
};

public class MSGC2S_BASESKILLUSE : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public int nTargetType;
    [MemberAttribute(1)]
    public int nTargetID;
    /// <summary>
    /// Target coordinates here are integers, unlike the float target and cast position in
    /// MSGC2S_USESKILL.
    /// </summary>
    [MemberAttribute(2)]
    public int nTargetX;
    [MemberAttribute(3)]
    public int nTargetY;
    [MemberAttribute(4)]
    public int nAction;
    [MemberAttribute(5)]
    public int nSkillID;
    [MemberAttribute(6)]
    public int nSkillLevel;

    public MSGC2S_BASESKILLUSE()
        : base((byte)stMessageGameServerToClient.RGNC2S_USESKILL)
    {
        nTargetType = 0;
        nTargetID = 0;
        nTargetX = 0;
        nTargetY = 0;
        nAction = 0;
        nSkillID = 0;
        nSkillLevel = 0;
    }
}

public class MSGC2S_LEARN_SKILL : MSGC2S_SKILL
{
    [MemberAttribute(0)]
    public int nSkillID;
    public MSGC2S_LEARN_SKILL()
        : base((byte)2)
    {
        nSkillID = 0;
    }
}

public class MSGC2S_SETHOTKEY : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public byte ucIndex;
    /// <summary>
    /// The slot index is a byte, so it must fit in 0 to 255. The key value travels as 32 bits.
    /// </summary>
    [MemberAttribute(1)]
    public uint unKeyVal;

    public MSGC2S_SETHOTKEY()
        : base((byte)(stMessageGameServerToClient.REQ_SETHOTKEY))
    {
        ucIndex = 0;
        unKeyVal = 0;
    }
}
