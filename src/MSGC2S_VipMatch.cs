/*
 * Declares the VIP requests under group 46, with subtypes 6, 8 and 9. Each sends one or two ints
 * after msgtype.
 */
using UnityEngine;

public class MSGC2S_VIPMATCH : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_VIPMATCH() : this(0) { }
    public MSGC2S_VIPMATCH(byte type) : base(46) { msgtype = type; }
};

public class MSGC2S_VIP_TRANSPROT : MSGC2S_VIPMATCH
{
    [MemberAttribute(0)]
    public int nMapId;
    /// <summary>
    /// usetype is not set in the constructor, so it keeps the int default of 0.
    /// </summary>
    [MemberAttribute(1)]
    public int usetype;
    public MSGC2S_VIP_TRANSPROT()
        : base(6)
    {
        this.nMapId = 0;
    }
}

public class MSGC2S_VIP_FBTRANSPROT : MSGC2S_VIPMATCH
{
    /// <summary>
    /// Spelled nMapID here but nMapId in MSGC2S_VIP_TRANSPROT.
    /// </summary>
    [MemberAttribute(0)]
    public int nMapID;
    public MSGC2S_VIP_FBTRANSPROT()
        : base(8)
    {
        this.nMapID = 0;
    }
}

public class MSGC2S_VIP_REWARD : MSGC2S_VIPMATCH
{
    [MemberAttribute(0)]
    public int nLevelID;
    public MSGC2S_VIP_REWARD()
        : base(9)
    {
        this.nLevelID = 0;
    }

}
