/// <summary>
/// Room event requests under RGNC2S_ROOMEVENT. Sub-code 1 selects position nPos and 2 queries. The
/// base has no parameterless constructor.
/// </summary>
public class MSGC2S_ROOMSTATIS : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_ROOMSTATIS(byte type)
        : base((byte)stMessageGameServerToClient.RGNC2S_ROOMEVENT)
    {
        msgtype = type;
    }
};

public class MSGC2S_ROOMSTATISSELECT : MSGC2S_ROOMSTATIS
{
    [MemberAttribute(0)]
    public int nPos;


    public MSGC2S_ROOMSTATISSELECT()
        : base(1)
    {
        nPos = 0;
    }
};

public class MSGC2S_ROOMSTATISQUERY : MSGC2S_ROOMSTATIS
{

    public MSGC2S_ROOMSTATISQUERY()
        : base(2)
    {

    }
};
