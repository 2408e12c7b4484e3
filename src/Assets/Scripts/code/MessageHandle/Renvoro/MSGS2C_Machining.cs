/*
 * Define the machining messages: MSGS2C_MACHINING passes 60 to MSGLOGIC2C and keeps the subtype in
 * msgtype. MSGS2C_MACHININGINFO, subtype 1, lists an operation type, a source goods ID, gold and
 * gem costs, and level and star needs. MSGS2C_MACHININGRET, subtype 2, returns the operation type
 * and a state. Both end with a count tagged "data" and the byte array it counts.
 */
using UnityEngine;

public class MSGS2C_MACHINING : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_MACHINING()
        : this(0)
    {
    }
    public MSGS2C_MACHINING(byte type)
        :base(60)
    {
	    msgtype = type;
        
    }
}

public class MSGS2C_MACHININGINFO : MSGS2C_MACHINING
{
    public MSGS2C_MACHININGINFO()
        : base(1)
    {
        nSrcgoodid = 0;
        nGoldNums = 0;
        nGemNums = 0;
        nGemNumsKeep = 0;
        num = 0;
        opttype = 0;
        nNeedLevel = 0;
        nNeedStar = 0;
    }

    [Member(0)]
    public byte opttype;
    [Member(1)]
	public uint nSrcgoodid;
	[Member(2)]
	public int nGoldNums;
	[Member(3)]
	public int nGemNums;
    [Member(4)]
	public int nGemNumsKeep;
    [Member(5)]
    public int nNeedLevel;
    [Member(6)]
    public int nNeedStar;
    [Member(7, "data")]
	public int num;
	[Member(8)]
	public byte[] data;
}

public class MSGS2C_MACHININGRET : MSGS2C_MACHINING
{
    public MSGS2C_MACHININGRET()
    :base(2)
    {
        nState = 0;
        num = 0;
        opttype = 0;
    }
    [Member(0)]
    public byte opttype;
    [Member(1)]
    public int nState;
    [Member(2, "data")]
    public int num;
    [Member(3)]
    public byte[] data;//返回精炼后物品id
}
