/// <summary>
/// Defines the server-to-client achievement and vitality notices. Every class goes through the base
/// constructor here, which passes the same fixed number to MSGLOGIC2C, and each subclass supplies a
/// distinct msgtype from 1 to 8. Reach and reward notices identify an achievement by script index
/// and achievement index. Vitality notices use an achievement ID or a stage ID, and the clear
/// notice carries no payload at all.
/// </summary>
public class MSGS2C_ACHIEVEMENT : MSGLOGIC2C
{
    /// <summary>
    /// A receiver uses this subtype to tell the eight messages apart. The parameterless constructor
    /// leaves it at 0, which none of the subclasses here use.
    /// </summary>
    [Member(0)]
    public byte msgtype;
    public MSGS2C_ACHIEVEMENT()
        : this(0)
    {

    }
    public MSGS2C_ACHIEVEMENT(byte type)
        : base(78)
    {
        msgtype = type;
    }
}

//成就达成
public class MSGS2C_ACHIEVEMENT_REACH : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nScriptIdx;//脚本ID

    [Member(1)]
    public int nIdx;//成就ID

    public MSGS2C_ACHIEVEMENT_REACH()
        : base(1)
    {
        nScriptIdx = 0;
        nIdx = 0;
    }
}

//成就领取
public class MSGS2C_ACHIEVEMENT_REWARD : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nScriptIdx;//脚本ID

    [Member(1)]
    public int nIdx;//成就ID

    public MSGS2C_ACHIEVEMENT_REWARD()
        : base(2)
    {
        nScriptIdx = 0;
        nIdx = 0;
    }
}

//CDKEY领取
public class MSGS2C_ACHIEVEMENT_CDKEY : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nErrorID;//错误码

    public MSGS2C_ACHIEVEMENT_CDKEY()
        : base(3)
    {
        nErrorID = 0;
    }
}

//活跃条件达成
public class MSGS2C_VITALITY_REACH : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nAchieveID;//成就ID

    public MSGS2C_VITALITY_REACH()
        : base(4)
    {
        nAchieveID = 0;
    }
}

//活跃度阶段性达成
public class MSGS2C_VITALITY_STAGE_REACH : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nStageID;//阶段ID

    public MSGS2C_VITALITY_STAGE_REACH()
        : base(5)
    {
        nStageID = 0;
    }
}

//活跃度成就奖励
public class MSGS2C_VITALITY_REWARD : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nAchieveID;//成就ID

    public MSGS2C_VITALITY_REWARD()
        : base(6)
    {
        nAchieveID = 0;
    }
}

//活跃度阶段性奖励
public class MSGS2C_VITALITY_STAGE_REWARD : MSGS2C_ACHIEVEMENT
{
    [Member(0)]
    public int nStageID;//阶段ID

    public MSGS2C_VITALITY_STAGE_REWARD()
        : base(7)
    {
        nStageID = 0;
    }
}

//活跃度清除，如隔天没领取奖励
public class MSGS2C_VITALITY_CLEAR : MSGS2C_ACHIEVEMENT
{
    /// <summary>
    /// Carries only the base fields, so the subtype alone signals the clear.
    /// </summary>
    public MSGS2C_VITALITY_CLEAR()
        : base(8)
    {
    }
}
