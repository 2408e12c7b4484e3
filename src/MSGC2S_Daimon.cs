/// <summary>
/// Base request for group 80; the parameterless constructor sets msgtype to 0.
/// </summary>
public class MSGC2S_DAIMON: MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_DAIMON() : this(0) { }
    public MSGC2S_DAIMON(byte type) : base(80) { msgtype = type; }
};
