/// <summary>
/// Replies to a script message box under MOVE_SCRIPT. Sub-code 1 carries the script id and the
/// returned choice, both 0 until the caller fills them.
/// </summary>
public class MSGC2S_SCRIPT : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_SCRIPT(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_SCRIPT)
    {
        msgtype = type;
    }

    public MSGC2S_SCRIPT()
        : this(0)
    {
    }
};

public class MSGC2S_SCRIPT_MSGBOX : MSGC2S_SCRIPT
{
    [MemberAttribute(0)]
    public int nScriptID;
    [MemberAttribute(1)]
    public int nReturn;

    public MSGC2S_SCRIPT_MSGBOX()
        : base(1)
    {
        nScriptID = 0;
        nReturn = 0;
    }
};
