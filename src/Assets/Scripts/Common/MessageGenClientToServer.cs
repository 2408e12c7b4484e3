/// <summary>
/// Two small request families. MSGC2S_PKDATA sends a PK-state choice under REQ_PLAYERDATA with a
/// sub-code byte. The timer command pair builds a ping carrying a 64-bit time under REQ_TIMER.
/// </summary>
public class MSGC2S_PKDATA : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte cType;

    public MSGC2S_PKDATA(byte utype)
        : base((byte)(stMessageGameServerToClient.REQ_PLAYERDATA))
    {
        cType = utype;
    }

    public MSGC2S_PKDATA()
        : this(0)
    {
    }
}

public class MSGC2S_PKDATA_SETPKSTATE : MSGC2S_PKDATA
{
    [MemberAttribute(0)]
    public byte cPKState;

    public MSGC2S_PKDATA_SETPKSTATE()
        : base(1)
    {
        cPKState = 0;
    }
}

public class stTimerUserCmd : NullUserCmd
{
    public stTimerUserCmd()
        : base()
    {
        this.byCmd = (byte)stMessageGameServerToClient.REQ_TIMER;
    }
};

public class stPingTimeTimerUserCmd : stTimerUserCmd
{
    [MemberAttribute(0)]
    public ulong dwTime;

    public stPingTimeTimerUserCmd()
        : base()
    {
        // The base constructor has already set byCmd, so this only adds byParam. dwTime starts at
        // 0 for the caller to fill.
        this.byParam = 4;
        dwTime = 0;
    }
};
