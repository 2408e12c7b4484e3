/// <summary>
/// Defines the server-to-client messages of a camp battle, which all share one fixed base number
/// and are told apart by msgtype 11 to 16. They carry personal stats, a countdown, per-camp kill
/// totals, the final result with a player list, the entrants and a rank update. The messages that
/// hold lists pair a count with an array through their attributes, and CampPlayer and
/// CampWarLeftPInfo are the element types of those arrays.
/// </summary>
public class MSGS2C_CAMPBATTLE : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_CAMPBATTLE()
        : this(0)
    {

    }
    public MSGS2C_CAMPBATTLE(byte type)
        : base(75)
    {
        msgtype = type;
    }
}
//个人奖励
public class MSGS2C_PERSONALREWARDCAMPBATTLE : MSGS2C_CAMPBATTLE
{
    [Member(0)]
    public uint nKills;
    [Member(1)]
    public uint nAssists;
    [Member(2)]
    public uint nDies;
    [Member(3)]
    public uint nScore;
    public MSGS2C_PERSONALREWARDCAMPBATTLE()
        : base(11)
    {
        nKills = 0;
        nAssists = 0;
        nDies = 0;
        nScore = 0;
    }
}

//倒计时
public class MSGS2C_COUNTDOWNCAMPBATTLE : MSGS2C_CAMPBATTLE
{
    [Member(0)]
    public uint nLeftTime;
    public MSGS2C_COUNTDOWNCAMPBATTLE()
        : base(12)
    {
        nLeftTime = 0;
    }
}

//击杀
public class MSGS2C_KILLEACHCAMPBATTLE : MSGS2C_CAMPBATTLE
{
    [Member(0)]//蓝方击杀
    public uint nCamp1Kills;
    [Member(2)]//红方击杀
    public uint nCamp2Kills;
    public MSGS2C_KILLEACHCAMPBATTLE()
        : base(13)
    {
        nCamp1Kills = 0;
        nCamp2Kills = 0;
    }
}

//结果
public class MSGS2C_RESULTCAMPBATTLE : MSGS2C_CAMPBATTLE
{
    [Member(0)]
    public int nScore;
    [Member(1)]
    public int selfExploit;

    /// <summary>
    /// This is the element count for playerlist. The constructor sets it to 0 and leaves playerlist
    /// null, so a sender has to fill both together.
    /// </summary>
    [Member(2, "playerlist")]//结果玩家
    public int num;
    [Member(3)]
    public CampPlayer[] playerlist;
    public MSGS2C_RESULTCAMPBATTLE()
        : base(14)
    {
        num = 0;
        selfExploit = 0;
    }
}

public class CampPlayer
{
    [Member(0)]
    public byte headid;
    [Member(1)]
    public byte occ;
    [Member(2)]
    public byte gender;
    [Member(3)]
    public byte camp;
    /// <summary>
    /// The same second attribute argument, 128, is given to every name string in these messages.
    /// </summary>
    [Member(4, 128)]
    public string szName;
    [Member(5)]
    public uint kills;
    [Member(6)]
    public uint assists;
    [Member(7)]
    public uint dies;
}

public class MSGS2C_ENTERCAMPBATTLE : MSGS2C_CAMPBATTLE
{
    [Member(0, "pInfo")]
    public int num;
    /// <summary>
    /// Reuses the leaderwarhuman entry type from the leader war messages, so each entrant carries
    /// only a name and a uid.
    /// </summary>
    [Member(1)]
    public leaderwarhuman[] pInfo;
    public MSGS2C_ENTERCAMPBATTLE()
        : base(15)
    {
        num = 0;
    }
}

public class MSGS2C_UPDATECAMPBATTLERANK : MSGS2C_CAMPBATTLE
{
    [Member(0)]
    public uint nSelfRank;       //自己的积分排名

    [Member(1, "data")]
    public int num;
    [Member(2)]
    public CampWarLeftPInfo[] data;

    public MSGS2C_UPDATECAMPBATTLERANK() : base(16)
    {
        nSelfRank = 0;
        num = 0;
    }
}

public class CampWarLeftPInfo
{
    [Member(0)]
    public uint uid;

    [Member(1)]
    public uint camp;

    [Member(2)]
    public uint exploit;

    public CampWarLeftPInfo()
    {
        uid = 0;
        camp = 0;
        exploit = 0;
    }
}
