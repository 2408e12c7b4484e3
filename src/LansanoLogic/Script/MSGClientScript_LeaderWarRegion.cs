/// <summary>
/// Defines server-to-client messages for a leader war region, which share one fixed base number and
/// are split by msgtype: 1 for the closing rank, 2 for updates during the event and 3 for entry.
/// The rank message lists damage by player name and adds fixed-length reward arrays, while the
/// update message lists damage by uid. Both carry the player's own output next to the leader's
/// starting total HP.
/// </summary>
public class MSGS2C_LEADERWARREGION : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;

    public MSGS2C_LEADERWARREGION()
        : this(0)
    {

    }
    public MSGS2C_LEADERWARREGION(byte type)
        : base(76)
    {
        msgtype = type;
    }
}

public class MSGS2C_RANKLEADERWARREGION : MSGS2C_LEADERWARREGION
{//退出界面后
    [Member(0)]
    public uint leader_total_hp_value; //leader血量总值（初始状态）

    [Member(1)]
    public uint self_damageoutput_value; //自身输出

    /// <summary>
    /// reward_ids and reward_counts both have an attribute length of 5, and the constructor leaves
    /// both arrays null.
    /// </summary>
    [Member(2, 5)]
    public uint[] reward_ids;

    [Member(3, 5)]
    public uint[] reward_counts;

    /// <summary>
    /// This count is bound to hurtInfo. A value of 0 with a null array means there are no damage
    /// rows.
    /// </summary>
    [Member(4, "hurtInfo")]
    public int num;
    [Member(5)]
    public BossWarHurtResultInfo[] hurtInfo;
    public MSGS2C_RANKLEADERWARREGION()
        : base(1)
    {
        num = 0;
    }
}

public class BossWarHurtResultInfo
{
    [Member(0, 128)]
    public string szName;

    [Member(1)]
    public uint damageoutput_value; //伤害

    public BossWarHurtResultInfo()
    {
        szName = string.Empty;
        damageoutput_value = 0;
    }
}

public class BossWarHurtUpdateInfo
{
    [Member(0)]
    public uint uid;

    [Member(1)]
    public uint damageoutput_value; //伤害

    public BossWarHurtUpdateInfo()
    {
        uid = 0;
        damageoutput_value = 0;
    }
}

public class MSGS2C_UPDATELEADERWARREGION : MSGS2C_LEADERWARREGION
{//活动中
    [Member(0)]
    public uint leader_total_hp_value; //leader血量总值（初始状态）

    [Member(1)]
    public uint self_damageoutput_value;  //个人输出 

    [Member(2, "hurtInfo")]
    public int num;
    [Member(3)]
    public BossWarHurtUpdateInfo[] hurtInfo;

    public MSGS2C_UPDATELEADERWARREGION()
        : base(2)
    {
        leader_total_hp_value = 0;
        num = 0;
    }
}
//个人情况
public class MSGS2C_ENTERLEADERWARREGION : MSGS2C_LEADERWARREGION
{
    [Member(0, "data")]
    public int num;
    [Member(1)]
    public leaderwarhuman[] data;
    public MSGS2C_ENTERLEADERWARREGION()
        : base(3)
    {
        num = 0;
    }
}
public class leaderwarhuman
{
    //leader人员信息
    [Member(0, 128)]
    public string szName;

    [Member(1)]
    public uint uid;
}
