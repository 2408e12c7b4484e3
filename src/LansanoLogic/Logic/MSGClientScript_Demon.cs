/// <summary>
/// Defines one family of server-to-client messages. Each passes the same fixed number to MSGLOGIC2C
/// and sets msgtype to its own subtype: 1 for the list, 2 for an add and 3 for a change. The add
/// and change messages carry the same per-entry state, and the add also carries baseIndex.
/// </summary>
public class MSGS2C_DAIMON : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_DAIMON(byte type)
        : base(80)
    {
        msgtype = type;
    }
    public MSGS2C_DAIMON()
        : this(0)
    {
    }

}
public class MSGS2C_DAIMON_LIST : MSGS2C_DAIMON
{
    /// <summary>
    /// The attribute names data as the array this count belongs to. size is a separate field that
    /// the constructor does not set, so it starts at 0.
    /// </summary>
    [Member(0, "data")]
    public int num;//需要先发 item 个数
    [Member(1)]
    public byte[] data;
    [Member(2)]
    public int size;
    public MSGS2C_DAIMON_LIST()
        : base(1)
    {
        num = 0;
    }
}
public class MSGS2C_DAIMON_ADD : MSGS2C_DAIMON
{
    [Member(0)]
    public int baseIndex;
    [Member(1)]
    public int id;
    [Member(2)]
    public int level;
    [Member(3)]
    public int curexp;
    [Member(4)]
    public byte procState;
    [Member(5)]
    public byte pos;

    public MSGS2C_DAIMON_ADD()
        : base(2)
    {
        baseIndex = 0;
        id = 0;
        level = 0;
        curexp = 0;
        procState = 0;
        pos = 0;
    }


}
public class MSGS2C_DAIMON_MOD : MSGS2C_DAIMON
{
    [Member(0)]
    public int id;
    [Member(1)]
    public int level;
    [Member(2)]
    public int curexp;
    [Member(3)]
    public byte procState;
    [Member(4)]
    public byte pos;

    public MSGS2C_DAIMON_MOD()
        : base(3)
    {
        id = 0;
        level = 0;
        curexp = 0;
        procState = 0;
        pos = 0;
    }
}
