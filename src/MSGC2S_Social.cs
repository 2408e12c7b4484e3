/// <summary>
/// Base for social requests under group 79. MSGC2S_SOCIAL_MOD (subtype 1) sends eight profile
/// fields in slots 0 to 7, mixing strings and bytes.
/// </summary>
public class MSGC2S_SOCIAL : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_SOCIAL() : this(0) { }
    public MSGC2S_SOCIAL(byte type) : base(79) { msgtype = type; }
};
public class MSGC2S_SOCIAL_MOD : MSGC2S_SOCIAL
{
    [MemberAttribute(0, 128)]
    public string spName;
    [MemberAttribute(1)]
    public byte spGender;
    [MemberAttribute(2)]
    public byte spAge;
    [MemberAttribute(3, 128)]
    public string spAddress;
    [MemberAttribute(4)]
    public byte spConstellation;
    [MemberAttribute(5, 128)]
    public string spWeChat;
    [MemberAttribute(6, 128)]
    public string spQQ;
    [MemberAttribute(7, 128)]
    public string spSinaWeido;
    /// <summary>
    /// Only the byte fields are set here; the five strings stay null until the caller fills them.
    /// </summary>
    public MSGC2S_SOCIAL_MOD()
        : base(1)
    {
        this.spGender = 0;
        this.spAge = 0;
        this.spConstellation = 0;
    }
}
