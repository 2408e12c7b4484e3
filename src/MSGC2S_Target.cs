/// <summary>
/// Base for target-info requests under group 64. Subtype 1 asks about an int playerid; subtype 2
/// sends nothing else.
/// </summary>
public class MSGC2S_TARGET_INFO : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_TARGET_INFO(byte type) : base(64) { msgtype = type; }
    public MSGC2S_TARGET_INFO() : this(0) { }
};

public class MSGC2S_PLAYER_INFO : MSGC2S_TARGET_INFO
{
    [MemberAttribute(0)]
    public int playerid;
    public MSGC2S_PLAYER_INFO()
        : base(1)
    {
        this.playerid = 0;
    }
};

public class MSGC2S_GETFIGHTPOWER : MSGC2S_TARGET_INFO
{
    public MSGC2S_GETFIGHTPOWER()
        : base(2)
    {
    }
};
