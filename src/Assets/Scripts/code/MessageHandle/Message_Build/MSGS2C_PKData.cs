/// <summary>
/// Define the PK-state messages: MSGS2C_PKDATA sends 11 to MSGLOGIC2C and stores the subtype in
/// cType, and its parameterless constructor forwards 0. MSGS2C_PKDATA_SETPKSTATE uses subtype 1 to
/// report a target's PK state, and MSGS2C_PKDATA_ADDTEMPKILLER uses subtype 8 to report a killer
/// with a begin time and a time-out.
/// </summary>
public class MSGS2C_PKDATA : MSGLOGIC2C
{
    [Member(0)]
    public byte cType;
    public MSGS2C_PKDATA():this((byte)0)
    {
    }
    public MSGS2C_PKDATA(byte utype):base(11)
    {
	    cType = utype;
    }
}


public class MSGS2C_PKDATA_SETPKSTATE : MSGS2C_PKDATA
{
	public MSGS2C_PKDATA_SETPKSTATE() : base(1)
    {
        nTargetType = 0;
        nTargetID = 0;
        cPKState = 0;
    }

	[Member(0)]
	public int nTargetType; 		//目标对象的类型	1000玩家,0NPC,1怪物
	[Member(1)]
	public int nTargetID;			//目标对象的ID
	[Member(2)]
	public byte cPKState;			//当前pk状态
};

public class MSGS2C_PKDATA_ADDTEMPKILLER : MSGS2C_PKDATA
{
	public MSGS2C_PKDATA_ADDTEMPKILLER() : base(8)
    {
        nKillerID = 0;
        nBeginTime = 0;
        nTimeout = 0;
    }

	[Member(0)]
	public uint nKillerID;								//仇人ID
	[Member(1)]
	public uint nBeginTime;								//开始时间
	[Member(2)]
	public uint nTimeout;								//失效时间
};
