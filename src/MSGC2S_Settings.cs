/// <summary>
/// Base for settings requests under group 69. Its only constructor takes the subtype, which is 1
/// for MSGC2S_ESCAPESYSSETTING.
/// </summary>
public class MSGC2S_SYSSETTING : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_SYSSETTING(byte type) : base(69) { msgtype = type; }
};

//脱机挂机
public class MSGC2S_ESCAPESYSSETTING : MSGC2S_SYSSETTING
{
    public MSGC2S_ESCAPESYSSETTING() : base(1) { }
};
