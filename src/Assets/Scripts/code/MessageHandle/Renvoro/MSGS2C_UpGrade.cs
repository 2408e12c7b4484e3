/*
 * Define the upgrade messages: MSGS2C_UPGRADE passes 59 to MSGLOGIC2C and keeps the subtype in
 * msgtype. Subtype 1 gives the price, gem needs and base odds for raising goods to a target level,
 * along with an array of UpAddon entries. Subtype 2 sends a player's updated goods properties as
 * counted bytes. Subtype 3 reports the upgrade result for a player and goods ID.
 */
using UnityEngine;

public class MSGS2C_UPGRADE : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_UPGRADE()
        : this(0)
    {
    }
    public MSGS2C_UPGRADE(byte type)
        :base(59)
    {
	    msgtype = type;
    }
}
public class MSGS2C_UPGRADEINFO : MSGS2C_UPGRADE
{
	public MSGS2C_UPGRADEINFO()
        : base(1)
    {
        goodid = 0;
        nDestLevel = 0;
        nPrice = 0;
        nGoodNum = 0;
        nUnitGemNum = 0;
        nOddGemNum = 0;
        nBaseOdds = 0;
        num = 0;
    }
    [Member(0)]
    public uint goodid;
    [Member(1)]
    public int nDestLevel;
    [Member(2)]
    public int nPrice;
    [Member(3, 128)]
    public string szGoodName;
    [Member(4)]
    public int nGoodNum;
    [Member(5)]
    public int nUnitGemNum;
    [Member(6)]
    public int nOddGemNum;
    [Member(7)]
    public int nBaseOdds;
    /// <summary>
    /// num is tagged "data" and counts the UpAddon array, which holds objects rather than raw
    /// bytes.
    /// </summary>
    [Member(8, "data")]
    public int num;
    [Member(9)]
    public UpAddon[] data;
}

public class UpAddon
{
    [Member(0, "data")]
    public int type;
    [Member(1, "data")]
    public float prop;
}

public class MSGS2C_UPDATEGOODSPRO : MSGS2C_UPGRADE
{
	public MSGS2C_UPDATEGOODSPRO()
        : base(2)
    {
        nPlayerID = 0;
        nGoodsID = 0;
        num = 0;
    }
    [Member(0)]
    public uint nPlayerID;
    [Member(1)]
    public uint nGoodsID;
    [Member(2, "data")]
    public int num;
    [Member(3)]
    public byte[] data;
}

public class MSGS2C_UPGRADERESULT : MSGS2C_UPGRADE
{
	public MSGS2C_UPGRADERESULT()
        : base(3)
    {
        nPlayerID = 0;
        nGoodsID = 0;
        nResult = 0;
    }
    [Member(0)]
    public uint nPlayerID;
    [Member(1)]
    public uint nGoodsID;
    [Member(2)]
	public int nResult;
}
