/*
 * Declares the miscellaneous requests, which all pass 77 to MSGC2LOGIC and differ in msgtype. The
 * subtypes run from 1 to 27 with gaps. Most send only the subtype. A few add one field after it,
 * such as a boss type, a countdown ID, a goods ID, a byte choice or an order ID array. Subtypes
 * are not in declaration order, so check each constructor's base value rather than its position in
 * the file.
 */
using UnityEngine;
public class MSGC2S_MISC : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    /// <summary>
    /// The parameterless constructor yields subtype 0, which no subclass here uses.
    /// </summary>
    public MSGC2S_MISC() : this(0) { }
    public MSGC2S_MISC(byte type) : base(77) { msgtype = type; }
};

public class MSGC2S_MISC_CALLUPFAMILYBOSS : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public uint nBossType;
    public MSGC2S_MISC_CALLUPFAMILYBOSS()
        : base(13)
    {
        this.nBossType = 0;
    }
}

public class MSGC2S_MISC_FAMILYBOSSSTATUS : MSGC2S_MISC
{
    public MSGC2S_MISC_FAMILYBOSSSTATUS() : base(15) { }
};

public class MSGC2S_MISCREMOVENOWARBUFF : MSGC2S_MISC
{
    // 移除buff请求
    public MSGC2S_MISCREMOVENOWARBUFF() : base(1) { }
};

//带绑钻兑换礼券
public class MSGC2S_MISC_GEMTOGOLD : MSGC2S_MISC
{
    public MSGC2S_MISC_GEMTOGOLD()
        : base(2)
    {
    }
};

//请求领取公会神墓奖励
public class MSGC2S_MISC_GODCENETERYREWARD : MSGC2S_MISC
{
    public MSGC2S_MISC_GODCENETERYREWARD() : base(3) { }
};

//请求公会神墓购买BUFF
public class MSGC2S_MISC_GODCENETERYBUFFBUY : MSGC2S_MISC
{
    // 请求购买神墓BUFF
    public MSGC2S_MISC_GODCENETERYBUFFBUY() : base(4) { }
};

public class MSGC2S_MISC_DOTABUFFBUY : MSGC2S_MISC
{
    // DOTA BUFF购买
    public MSGC2S_MISC_DOTABUFFBUY() : base(5)
    {
    }
};

//DotaNPC复活使用道具
public class MSGC2S_MISC_RELIVEDOTANPC : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public int nCountDownID;
    public MSGC2S_MISC_RELIVEDOTANPC() : base(6)
    {
        this.nCountDownID = 0;
    }
};

/// <summary>
/// The rank request uses 8 and the reward request below it uses 7, the reverse of their order in
/// the file.
/// </summary>
public class MSGC2S_MISC_LEADERWARREGIONRANK : MSGC2S_MISC
{
    /* 请求当前的击杀数目 */
    public MSGC2S_MISC_LEADERWARREGIONRANK()
        : base(8)
    {
    }
};

public class MSGC2S_MISC_LEADERWARREGIONREWARD : MSGC2S_MISC
{
    /* 请求当前胜利玩家奖励 */
    public MSGC2S_MISC_LEADERWARREGIONREWARD()
        : base(7)
    {
    }
};


public class MSGC2S_LEADERWARREGIONLEAVE : MSGC2S_MISC
{
    ///离开战场
    public MSGC2S_LEADERWARREGIONLEAVE()
        : base(9)
    {

    }
};


//签到完成领取奖励
public class MSGC2S_MISC_SIGNDAYREWARD : MSGC2S_MISC
{
    public MSGC2S_MISC_SIGNDAYREWARD()
        : base(10)
    { }
}

//神职转盘
public class MSGC2S_MISC_LOTTERY : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public byte type;
    public MSGC2S_MISC_LOTTERY()
        : base(23)
    {
        this.type = 0;
    }
}
/* 神墓副本开始抽奖 */
public class MSGC2S_MISC_GODCEMETERY_BEGIN : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public byte type;
    /// <summary>
    /// Uses the same single-byte type layout as the lottery request; only subtype 27 versus 23
    /// tells them apart.
    /// </summary>
    public MSGC2S_MISC_GODCEMETERY_BEGIN()
        : base(27)
    {
        this.type = 0;
    }
}

//神墓副本使用指引任务领取物品
public class MSGC2S_MISC_GOODSDROP : MSGC2S_MISC
{
    /// <summary>
    /// nGoodsID is a uint here, while MSGC2S_MISC_FASHION_REBUY uses an int nGoodID.
    /// </summary>
    [MemberAttribute(0)]
    public uint nGoodsID;
    public MSGC2S_MISC_GOODSDROP()
        : base(11)
    {
        nGoodsID = 0;
    }
}

//神墓副本使用指引任务回城
public class MSGC2S_MISC_GOHOMECITY : MSGC2S_MISC
{
    public MSGC2S_MISC_GOHOMECITY()
        : base(12)
    {
    }
}

public class MSGC2S_MISC_LEADERWARREGIONSTATUS : MSGC2S_MISC
{
    /* 请求当前的战场状况*/
    public MSGC2S_MISC_LEADERWARREGIONSTATUS()
        : base(14)
    {
    }
}

//显示完成本次镖师后的当前镖运状态，用于刷新镖师按钮
public class MSGC2S_MISC_REFRESHCONVOY : MSGC2S_MISC
{
    public MSGC2S_MISC_REFRESHCONVOY() : base(16) { }
}

public class MSGC2S_MISC_FASHION_REBUY : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public int nGoodID;

    public MSGC2S_MISC_FASHION_REBUY()
        : base(21)
    {
        this.nGoodID = 0;
    }
};

//世界树战场结果
public class MSGC2S_MISC_WORLDTREEWARRESULT : MSGC2S_MISC
{
    public MSGC2S_MISC_WORLDTREEWARRESULT() : base(17) { }
}

/// <summary>
/// Has the same name as MSGC2S_TREASURE_CHUANSONG but a different shape. This one sends a single
/// byte under group 77, subtype 18. That one sends three uint params under group 71.
/// </summary>
public class MSGC2S_MISC_CHUANSONG : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public byte type;
    public MSGC2S_MISC_CHUANSONG()
        : base(18)
    {
        type = 0;
    }
}

//首冲奖励领取
public class MSGC2S_MISC_GETFIRSTRECHARGEREWARD : MSGC2S_MISC
{
    public MSGC2S_MISC_GETFIRSTRECHARGEREWARD()
        : base(20)
    {
    }
};

public class MSGC2S_MISC_GETONLINEREWARD : MSGC2S_MISC
{
    public MSGC2S_MISC_GETONLINEREWARD()
        : base(22)
    {
    }
};

public class MSGC2S_MISC_RECHARGEBYGUIDE : MSGC2S_MISC
{
    /// <summary>
    /// The constructor leaves orderid null, so the caller must assign the array before sending.
    /// Unlike the attribute on GoodsID, this attribute fixes no length.
    /// </summary>
    [MemberAttribute(0)]
    public byte[] orderid;
    public MSGC2S_MISC_RECHARGEBYGUIDE()
        : base(25)
    {
    }
};
