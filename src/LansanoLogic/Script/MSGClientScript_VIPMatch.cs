/// <summary>
/// Defines one VIP message family with a fixed base number; its only subtype, 1, carries an updated
/// integer value.
/// </summary>
public class MSGS2C_VIPMATCH : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_VIPMATCH()
        : this(0)
    {

    }
    public MSGS2C_VIPMATCH(byte type)
        : base(46)
    {
        msgtype = type;
    }
}
public class MSGS2C_UPDATEVIPVALUE : MSGS2C_VIPMATCH
{
    [Member(0)]	//更新vip
    public int value;

    public MSGS2C_UPDATEVIPVALUE()
        : base(1)
    {
        value = 0;
    }
}
