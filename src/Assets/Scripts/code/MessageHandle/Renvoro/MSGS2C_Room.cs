/*
 * Define the dungeon statistics messages: MSGS2C_ROOMSTATIS passes 42 to MSGLOGIC2C and keeps the
 * subtype in msgtype. Subtype 1 reports selections left, timers, star level, re-entry and costs.
 * Subtype 2 carries one DuplicateReward, and subtype 3 a counted array of them. MoneyCost,
 * PayGoods and DuplicateReward are plain classes whose own Member indices order their fields
 * inside those arrays.
 */
using UnityEngine;


/// 副本消息
public class MSGS2C_ROOMSTATIS : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_ROOMSTATIS()
        : this(0)
    {
    }
    public MSGS2C_ROOMSTATIS(byte type)
        : base(42)
    {
        msgtype = type;
    }
}
public class MSGS2C_ROOMSTATISINFO : MSGS2C_ROOMSTATIS
{
    /// MSGTYPE_ROOMSTATIS	
    [Member(0)]
    public int nCanSelectCount;
    [Member(1)]		//剩余副本时间(秒)
    public int showTime;
    [Member(2)]		//星级剩余时间(秒)
    public int nStarShowTime;
    [Member(3)]		//星级
    public int nStarLevel;
    [Member(4)]		//可以复活
    public byte canReEnter;

    /// <summary>
    /// cost gives the number 6 where count fields give an array name, and no count field is tied to
    /// it.
    /// </summary>
    [Member(5, 6)]
    public MoneyCost[] cost;
    [Member(6, "paygoods")]
    public int num;
    [Member(7, "paygoods")]
    public PayGoods[] paygoods;

    public MSGS2C_ROOMSTATISINFO()
        : base(1)
    {
        nCanSelectCount = 0;
        num = 0;
    }
};

public class MoneyCost
{
    [Member(0)]
    public byte costType;
    [Member(1)]
    public int costValue;
};

public class PayGoods
{
    [Member(0)]
    public int type;
    [Member(1)]
    public int Value;
};

public class MSGS2C_ROOMSTATISSELECT : MSGS2C_ROOMSTATIS
{
    /// MSGTYPE_ROOMSTATIS
    [Member(0)]
    public DuplicateReward reward;

    public MSGS2C_ROOMSTATISSELECT()
        : base(2)
    {
    }
};


public class MSGS2C_ROOMSTATISS_ALLGOODS : MSGS2C_ROOMSTATIS
{
    /// MSGTYPE_ROOMSTATIS
    [Member(0, "rewards")]
    public int num;
	[Member(1)]
	public DuplicateReward[] rewards;

    MSGS2C_ROOMSTATISS_ALLGOODS()
        : base(3)
    {
        num = 0;
    }
};

public class DuplicateReward 
{
    [Member(0)]
    public int nPos;

    [Member(1, 128)]
    public string strGoodsName;
    [Member(2)]
    public int	nNumber;

    [Member(3)]
    public int nExp;
};
