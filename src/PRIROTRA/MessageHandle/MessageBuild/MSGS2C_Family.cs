/*
 * Define the family messages: MSGS2C_FAMILY passes 10 to MSGLOGIC2C and stores the subtype in
 * msgsubtype. Its subclasses cover the creation cost query (1), the creation result (3), the
 * member list (4), the join result (21) and the contribution log (25). Counted arrays pair an int
 * count, tagged with the array's name, with an array of TradeMemberInfo or stFCLog records.
 */
using UnityEngine;

public class MSGS2C_FAMILY:MSGLOGIC2C
{
    [Member(0)]
    public byte msgsubtype;
    public MSGS2C_FAMILY()
        : this(0)
    {
    }
    public MSGS2C_FAMILY(byte utype)
        : base(10)
    {
	    msgsubtype = utype;
    }
}

public class MSGS2C_FAMILY_CREATEFAMILYQUERY : MSGS2C_FAMILY
{
    public MSGS2C_FAMILY_CREATEFAMILYQUERY()
        : base(1)
    {
        gold = 0;
    }
    [Member(0)]
    public int gold;
}

public class MSGS2C_FAMILY_CREATEFAMILYRESULT : MSGS2C_FAMILY
{
    public MSGS2C_FAMILY_CREATEFAMILYRESULT()
        : base(3)
    {
        byErrorCode = 0;
    }

    [Member(0)]
    public byte byErrorCode;
}

public class MSGS2C_FAMILY_ADDFAMILYMEMBERLIST : MSGS2C_FAMILY
{
    /// <summary>
    /// num is tagged "Info" and counts the TradeMemberInfo entries declared next.
    /// </summary>
    [Member(0, "Info")]
    public int num;
    [Member(1)]
    public TradeMemberInfo[] Info;

    public MSGS2C_FAMILY_ADDFAMILYMEMBERLIST()
        : base(4)
    {
    }
}

public class MSGS2C_FAMILY_JOIN_RET : MSGS2C_FAMILY
{
    public MSGS2C_FAMILY_JOIN_RET()
        : base(21)
    {
        nState = 0;
        familyID = 0;
    }
    [Member(0)]
    public int nState;
    [Member(1)]
    public uint familyID;
}

public class MSGS2C_FAMILY_CONTRIBUTELOG : MSGS2C_FAMILY
{
    /// MSGTYPE_FAMILY	
    [Member(0, "data")]
    public int num;
    [Member(1)]
    public stFCLog[] data;//第一个为自己捐献记录
    public MSGS2C_FAMILY_CONTRIBUTELOG()
        : base(25)
    {
        num = 0;
    }
};

public class stFCLog
{
    [Member(0)]
    public uint time;
    [Member(1, 128)]
    public string szRoleName;
    [Member(2)]
    public uint credit;
};
