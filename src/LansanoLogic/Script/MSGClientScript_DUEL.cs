/// <summary>
/// Defines the server-to-client public war messages. A shared base passes one fixed number to
/// MSGLOGIC2C, and each subclass sets msgtype 1 to 5 for close, match success, result, war start
/// and last week's rank. The close and start messages have no payload. The success and rank
/// messages each carry a count bound to an array of DuelTeamMember or TempleRankReward entries.
/// </summary>
public class MSGS2C_PUBLICWAR : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_PUBLICWAR()
        : this(0)
    {

    }
    public MSGS2C_PUBLICWAR(byte type)
        : base(73)
    {
        msgtype = type;
    }
}
public class MSGS2C_PUBLICWAR_CLOSE : MSGS2C_PUBLICWAR
{
    public MSGS2C_PUBLICWAR_CLOSE()
        : base(1)
    {

    }
}

public class MSGS2C_PUBLICWAR_SUCCES : MSGS2C_PUBLICWAR
{
    [Member(0)]
    public int nType;
    [Member(1)]
    public int lefttime;
    [Member(2, "data")]
    public int num;
    [Member(3)]
    public DuelTeamMember[] data;
    public MSGS2C_PUBLICWAR_SUCCES() : base(2)
    {
        nType = 0;
        lefttime = 0;
        // data stays null while num is 0, which gives an empty member list until the sender fills
        // both.
        num = 0;
    }
}

public class DuelTeamMember
{
    [Member(0)]
    public uint uid;
    [Member(1)]
    public byte level;
    [Member(2)]
    public byte occupation;
    [Member(3)]
    public byte gender;
    [Member(4)]
    public int teamid;
    [Member(5)]
    public int honour;
    [Member(6)]
    public byte camp;
    [Member(7)]
    public int winvalue;
    [Member(8)]
    public int failvalue;
    [Member(9, 128)]
    public string szUserName;
    [Member(10, 128)]
    public string szServerName;
    [Member(11)]
    public byte headid;
    /// <summary>
    /// Sets every field to zero or empty except teamid and headid, which still start at 0 by
    /// default. Both names start as empty strings rather than null.
    /// </summary>
    public DuelTeamMember()
    {
        uid = 0;
        level = 0;
        occupation = 0;
        gender = 0;
        honour = 0;
        camp = 0;
        winvalue = 0;
        failvalue = 0;
        szUserName = string.Empty;
        szServerName = string.Empty;
    }
}
public class MSGS2C_PUBLICWAR_RESULT : MSGS2C_PUBLICWAR
{
    [Member(0)]
    public int nResult;
    [Member(1)]
    public int basehonour;
    [Member(2)]
    public int exhonour;
    public MSGS2C_PUBLICWAR_RESULT()
        : base(3)
    {
        nResult = 0;
        basehonour = 0;
        exhonour = 0;
    }
}

public class MSGS2C_PUGLICWAR_WARBEGIN : MSGS2C_PUBLICWAR
{
    public MSGS2C_PUGLICWAR_WARBEGIN()
        : base(4)
    {

    }
}
public class MSGS2C_PUBLICWAR_PREWEEKRANK : MSGS2C_PUBLICWAR
{
    [Member(0, "reward")]
    public int num;
    [Member(1)]
    public TempleRankReward[] reward;
    public MSGS2C_PUBLICWAR_PREWEEKRANK()
        : base(5)
    {
        num = 0;
    }
}

/// <summary>
/// Has no constructor, so szName starts null, unlike the names in DuelTeamMember.
/// </summary>
public class TempleRankReward
{
    [Member(0)]
    public int rank;
    [Member(1)]
    public uint rewardGoodsIndex;
    [Member(2, 128)]
    public string szName;
    [Member(3)]
    public uint playerID;
}
