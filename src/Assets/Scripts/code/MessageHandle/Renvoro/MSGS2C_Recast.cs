/*
 * Define the recast messages: MSGS2C_RECAST passes 61 to MSGLOGIC2C and keeps the subtype in
 * msgtype. Subclasses 1 to 4 cover the cost info, a preview, the final result and the
 * upgrade-recast result. Every subclass except MSGS2C_RECASTRET ends with an int count tagged
 * "data" that sizes the byte array after it. MSGS2C_RECASTRET carries only a state and a goods ID.
 */
using UnityEngine;


public class MSGS2C_RECAST : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_RECAST(byte type) : base(61)
    {
        msgtype = type;
    }
    public MSGS2C_RECAST()
        : this(0)
    {
    }
}

public class MSGS2C_RECASTINFO : MSGS2C_RECAST
{
    public MSGS2C_RECASTINFO()
        : base(1)
    {
        ngoodid = 0;
        nLuckyMax = 0;
        nGoldNums = 0;
        nGemNums = 0;
        nStar2GemNums = 0;
        nStar3GemNums = 0;
        nStar4GemNums = 0;
        nStar5GemNums = 0;
    }
    [Member(0)]
    public uint ngoodid;
    [Member(1)]
    public int nLuckyMax;
    [Member(2)]
    public int nGoldNums;
    [Member(3)]
    public int nGemNums;
    /// <summary>
    /// The gem costs for stars 2 to 5 sit at indices 4 to 7 in star order, after the general gold
    /// and gem costs.
    /// </summary>
    [Member(4)]
    public int nStar2GemNums;
    [Member(5)]
    public int nStar3GemNums;
    [Member(6)]
    public int nStar4GemNums;
    [Member(7)]
    public int nStar5GemNums;
    //数组个数
    [Member(8, "data")]    
    public int num;
    //GoodsInfo数组
    [Member(9)]
    public byte[] data;
}

//预览返回
public class MSGS2C_RECASTPRE : MSGS2C_RECAST
{
    public MSGS2C_RECASTPRE()
        : base(2)
    {
        nState = 0;
        num = 0;
    }

    [Member(0)]
    public int nState;
    [Member(1)]
    public uint nGoodid;//预览后的id
    [Member(2, "data")]
    public int num;//附加属性个数
    [Member(3)]
    public byte[] data;
}

//洗练返回
public class MSGS2C_RECASTRET : MSGS2C_RECAST
{
    public MSGS2C_RECASTRET()
        : base(3)
    {
        nState = 0;
    }
    [Member(0)]
    public int nState;
    /// <summary>
    /// nGoodsid is an int here, while the preview and upgrade results carry a uint nGoodid.
    /// </summary>
    [Member(1)]
    public int nGoodsid;
}

//升阶洗返回
public class MSGS2C_RECASTUPGRADESTARTRET : MSGS2C_RECAST
{
    public MSGS2C_RECASTUPGRADESTARTRET()
        : base(4)
    {
        nState = 0;
        nSLevel = 0;
    }
    [Member(0)]
    public int nState;//成功与否
    [Member(1)]
    public uint nGoodid;
    [Member(2)]
    public int nSLevel;//升阶结果
    [Member(3)]
    public int nSLuckyMax;//升阶洗最大下标
    [Member(4)]
    public int nGoldNums;//升阶洗消耗第二货币
    [Member(5)]
    public int nGemNums;//升阶洗消耗第一货币
    [Member(6, "data")]
    public int num;//附加属性个数
    [Member(7)]
    public byte[] data;//附加属性
}
