/// <summary>
/// Defines the server-to-client sitting messages, which share one fixed base number. They use
/// msgtype 1 to 4 for a session's gains, the running time totals, a move to a double area and the
/// return of event gains. The double-area message carries a destination map, an X/Z position and an
/// item creation id.
/// </summary>
public class MSGS2C_SITDOWN : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_SITDOWN()
        : this(0)
    {
    }
    public MSGS2C_SITDOWN(byte type)
        : base(72)
    {
        msgtype = type;
    }
}
//每次打坐结束的
public class MSGS2C_SITDOWN_VALUE : MSGS2C_SITDOWN
{
    [Member(0)]
    public int nExp;
    [Member(1)]
    public int nLilian;
    public MSGS2C_SITDOWN_VALUE()
        : base((byte)1)
    {
        nExp = 0;
        nLilian = 0;
    }
}
//更新总得时间
public class MSGS2C_SITDOWN_TOTAL_TIME : MSGS2C_SITDOWN
{
    [Member(0)]
    public int nTime;
    [Member(1)]
    public int nTotalTime;
    /// <summary>
    /// nTime is not set here and starts at 0 by default.
    /// </summary>
    public MSGS2C_SITDOWN_TOTAL_TIME()
        : base((byte)2)
    {
        nTotalTime = 0;
    }
}
//进入双倍经验区
public class MSGS2C_SITDOWN_TO_DOUBLE_AREA : MSGS2C_SITDOWN
{
    [Member(0)]
    public int nDestMapID;
    [Member(1)]
    public int nDestX;
    [Member(2)]
    public int nDestZ;

    [Member(3)]
    public ulong nGoodsCreateID;
    public MSGS2C_SITDOWN_TO_DOUBLE_AREA()
        : base((byte)3)
    {
        nDestMapID = 0;
        nDestX = 0;
        nDestZ = 0;
        nGoodsCreateID = 0;
    }
}
//活动结束，返还经验与历练
public class MSGS2C_SITDOWN_ACTIVITYEND : MSGS2C_SITDOWN
{
    [Member(0)]
    public int nActivityExp;
    [Member(1)]
    public int nActivityLilian;
    public MSGS2C_SITDOWN_ACTIVITYEND()
        : base((byte)4)
    {
        nActivityExp = 0;
        nActivityLilian = 0;
    }
}
