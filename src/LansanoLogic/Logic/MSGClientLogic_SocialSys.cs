/// <summary>
/// Server-to-client social messages share one fixed base number and a byte subtype; the only
/// subtype here carries a one-byte result.
/// </summary>
public class MSGS2C_SOCIAL : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_SOCIAL()
        : this(0)
    {

    }
    public MSGS2C_SOCIAL(byte type)
        : base(79)
    {
        msgtype = type;
    }
}

public class MSGS2C_SOCIAL_MOD : MSGS2C_SOCIAL
{
    [Member(0)]
    public byte nResult;

    public MSGS2C_SOCIAL_MOD()
        : base(1)
    {
        nResult = 0;
    }
}
