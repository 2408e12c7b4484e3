/// <summary>
/// Single-purpose requests, each sent directly under its own category with no sub-code byte. Every
/// constructor fixes the category, and the caller fills the few public fields. Several requests
/// carry nothing but that category.
/// </summary>
public class MSGC2S_LOADRESCOMPLETE : MSGC2S_BASEMSG
{
    public MSGC2S_LOADRESCOMPLETE()
        : base((byte)(stMessageGameServerToClient.REQ_LOADRES_CLIENT))
    {
    }
}

public class MSGC2S_ENTERLEADERWAR_TEST : MSGC2S_BASEMSG
{
    public MSGC2S_ENTERLEADERWAR_TEST()
        : base((byte)(stMessageGameServerToClient.REQ_ENTERLEADERWAR_TEST))
    {
    }
}

public class MSGC2S_CHECKCARD : MSGC2S_BASEMSG
{
    /// <summary>
    /// Starts as an empty string rather than null, unlike the other string fields in these
    /// messages.
    /// </summary>
    [MemberAttribute(0, CONST.USERNAMELIMIT)]
    public string szCard = string.Empty;

    public MSGC2S_CHECKCARD()
        : base((byte)(stMessageGameServerToClient.REQ_CHECKCARD))
    {
    }
}

public class MSGC2S_RUNSCRIPT : MSGC2S_BASEMSG
{
    [MemberAttribute(0, 4096)]
    public string szContent;

    public MSGC2S_RUNSCRIPT()
        : base((byte)stMessageGameServerToClient.MSGC2S_RUNSCRIPT)
    {
    }
}

public class MSGC2S_RGNDELSHAPE : MSGC2S_BASEMSG
{
    /// <summary>
    /// Field initialisers set both ids to 0.
    /// </summary>
    [MemberAttribute(0)]
    public uint type = 0;
    [MemberAttribute(1)]
    public uint id = 0;

    public MSGC2S_RGNDELSHAPE()
        : base((byte)stMessageGameServerToClient.RGNC2S_DELSHAPE)
    {
    }
}

public class MSGC2S_TOUCHTEST : MSGC2S_BASEMSG
{
    [MemberAttribute(0, CONST.USERNAMELIMIT)]
    public string szNpcName;
    public MSGC2S_TOUCHTEST()
        : base(((byte)(stMessageGameServerToClient.REQ_TOUCHTEST)))
    {
    }
}

public class MSGC2S_TOUCHNPC : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public uint nNpcID = 0;
    public MSGC2S_TOUCHNPC()
        : base(((byte)(stMessageGameServerToClient.REQ_TOUCHNPC)))
    {
    }
}

public class MSGC2S_USEGOOD : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public byte ucGoodPos;
    [MemberAttribute(1)]
    public int nGoodID;
    [MemberAttribute(2)]
    public int nContainerType;
	[MemberAttribute(3)]
	public int num;

    public MSGC2S_USEGOOD()
        : base((byte)(stMessageGameServerToClient.REQ_USEGOOD))
    {
		// Quantity defaults to 1, so one unit is requested unless num is raised.
		num = 1;
    }
}

public class MSGC2S_PICKUP : MSGC2S_BASEMSG
{
    /// <summary>
    /// num counts nGoodIDArray, which the constructor leaves null. The caller allocates the array
    /// and sets num to its length, so one request can name several goods.
    /// </summary>
    [MemberAttribute(0, "nGoodIDArray")]
    public int num;
    [MemberAttribute(1)]
    public int[] nGoodIDArray;

    public MSGC2S_PICKUP()
        : base((byte)(stMessageGameServerToClient.REQ_PICKUPGOODS))
    {
    }
}

public class MSGC2S_CLEARUPPACKET : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public byte nType;

    public MSGC2S_CLEARUPPACKET()
        : base((byte)(stMessageGameServerToClient.REQ_CLEARUPPACKET))
    {
    }
}

public class MSGC2S_LEAVECOPYROOM : MSGC2S_BASEMSG
{
    public MSGC2S_LEAVECOPYROOM()
        : base(((byte)(stMessageGameServerToClient.REQ_LEAVECOPYROOM)))
    {
    }
}
