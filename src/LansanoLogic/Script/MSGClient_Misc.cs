/// <summary>
/// Defines miscellaneous server-to-client messages. Two standalone effect messages derive from
/// MSGS2C_BASEMSG with their own numbers, 182 and 183. The rest share MSGS2C_MISC, whose
/// constructor passes one fixed number to MSGLOGIC2C and records a subtype, and each MISC subclass
/// uses a distinct subtype. Subtype 19 belongs to a class built on MSGC2S_MISC instead. The final
/// class belongs to MSGS2C_SCRIPT, so its subtype 7 is counted apart from the MISC subtype 7.
/// </summary>
public class MSGS2C_WINDOWSEFFECT : MSGS2C_BASEMSG
{
    [Member(0)]
    public int nType;//类型

    [Member(1)]
    public int nTime;//持续时间

    public MSGS2C_WINDOWSEFFECT() : base(182)
    {
        nType = 0;
        nTime = 0;
    }
}

public class MSGS2C_PLAYAEFFECT : MSGS2C_BASEMSG
{
    [Member(0)]
    public int nAEid;

    public MSGS2C_PLAYAEFFECT()
        : base(183)
    {
        nAEid = 0;
    }
}
public class MSGS2C_MISC : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_MISC()
        : this(0)
    {

    }
    public MSGS2C_MISC(byte type)
        : base(77)
    {
        msgtype = type;
    }
}
/// <summary>
/// Has no payload; the subtype alone is the notice.
/// </summary>
public class MSGS2C_MISCNOWAR : MSGS2C_MISC
{
    public MSGS2C_MISCNOWAR()
        : base(1)
    {

    }
}
/// <summary>
/// Returns a result under subtype 3. The buff-buy message below uses the same int return-code field
/// under subtype 4.
/// </summary>
public class MSGS2C_MISCGODCENETERYREWARD : MSGS2C_MISC
{
    [Member(0)]
    public int nRet;   //返回码0成功 1 无密室

    public MSGS2C_MISCGODCENETERYREWARD()
        : base(3)
    {
        nRet = 0;
    }
}
/// <summary>
/// Derives from MSGC2S_MISC rather than MSGS2C_MISC and declares no fields, so it holds only what
/// that base class sets.
/// </summary>
public class MSGC2S_MISC_GETWORLDTREEWARREWARD : MSGC2S_MISC
{
    public MSGC2S_MISC_GETWORLDTREEWARREWARD()
        : base(19)
    {

    }
}
public class MSGS2C_MISC_YUNBIAOID : MSGS2C_MISC
{
    [Member(0)]
    public uint nTargetID;//玩家单位ID 不存在此项为0

    [Member(1)]
    public int nBiaocheID;//镖车ID 不存在此项为0


    public MSGS2C_MISC_YUNBIAOID()
        : base(18)
    {
        nTargetID = 0;
        nBiaocheID = 0;
    }
}

public class MSGS2C_MISC_WORLDTREEWARRESULT : MSGS2C_MISC
{
    [Member(0)]//世界之树守护者
    public int nCamp1HpFactor;
	[Member(1)]//大魔头
    public int nCamp2HpFactor;

    public MSGS2C_MISC_WORLDTREEWARRESULT()
        : base(17)
    {
        nCamp1HpFactor = 0;
        nCamp2HpFactor = 0;
    }
}

public class MSGS2C_MISCGODCENETERYBUFFBUY : MSGS2C_MISC
{
    [Member(0)]
    public int nRet;   //返回码0成功 1 无密室
    public MSGS2C_MISCGODCENETERYBUFFBUY()
        : base(4)
    {
        nRet = 0;
    }
}
public class MSGS2C_MISC_DOTABUFFBUY : MSGS2C_MISC
{
    [Member(0)]
    public int nRet;   //返回码0成功

    private MSGS2C_MISC_DOTABUFFBUY()
        : base(5)
    {
        nRet = 0;
    }
}
public class MSGS2C_MISCLEADERWARREGIONREWARD : MSGS2C_MISC
{
    [Member(0)]
    public int nRet;   //返回码0成功

    public MSGS2C_MISCLEADERWARREGIONREWARD()
        : base(7)
    {
        nRet = 0;
    }
}
public class MSGS2C_OPENALLLIMIT : MSGS2C_MISC
{
    public MSGS2C_OPENALLLIMIT()
        : base(8)
    {

    }
}
public class MSGS2C_MISCSIGNDAYREWARD : MSGS2C_MISC
{
    [Member(0)]
    public int nContinuousNewSign;   //签到结果，0成功 >0错误码

    public MSGS2C_MISCSIGNDAYREWARD()
        : base(10)
    {
        nContinuousNewSign = 0;
    }
}
/// <summary>
/// Shares its single field name with the subtype 10 reward message, but is sent under subtype 11.
/// </summary>
public class MSGS2C_MISCSIGNDAYUPDATE : MSGS2C_MISC
{
    [Member(0)]
    public int nContinuousNewSign;  

    public MSGS2C_MISCSIGNDAYUPDATE()
        : base(11)
    {
        nContinuousNewSign = 0;
    }
}

public class MSGS2C_MISCLEADERWARREGIONSTATUS : MSGS2C_MISC
{
    [Member(0)]
    public int nStatus;   //0=开始1=结束

    public MSGS2C_MISCLEADERWARREGIONSTATUS()
        : base(14)
    {
        nStatus = 0;
    }
}
public class MSGS2C_MISC_REFRESHCONVOY : MSGS2C_MISC
{
    [Member(0)]
    public byte nConvoyID;//缘分ID  成功领取

    /// <summary>
    /// nConvoyID is a byte, so it can only hold values from 0 to 255.
    /// </summary>
    public MSGS2C_MISC_REFRESHCONVOY():base(15)
    {
        nConvoyID = 0;
    }

}
public class MSGS2C_MISC_FASHION : MSGS2C_MISC
{
    [Member(0)]
    public int nGoodID;

    /// <summary>
    /// bActive and nPlace sit between nGoodID and the data count. nPlace is not set here and
    /// defaults to 0.
    /// </summary>
    [Member(1)]
    public bool bActive;

    [Member(2)]
    public int nPlace;

    /// <summary>
    /// This count is bound to data, which the constructor leaves null.
    /// </summary>
    [Member(3, "data")]
    public int num;
    [Member(4)]
    public byte[] data;

    public MSGS2C_MISC_FASHION()
        : base(20)
    {
        nGoodID = 0;
        bActive = false;
        num = 0;
    }
}
public class MSGS2C_MISC_LOTTERY : MSGS2C_MISC
{
    [Member(0)]
    public byte type;//0=扭蛋结果1=领取奖励结果

    [Member(1)]
    public byte result;//结果

    [Member(2)]
    public byte id;//类型

    public MSGS2C_MISC_LOTTERY()
        : base(21)
    {
        type = 0;
        result = 0;
        id = 0;
    }
}

public class MSGS2C_MISC_ADDLOTTERYLOG : MSGS2C_MISC
{
    [Member(0)]
    public int index;

    [Member(1)]
    public int count;

    public MSGS2C_MISC_ADDLOTTERYLOG()
        : base(22)
    {
        index = 0;
        count = 0;
    }
}
/// <summary>
/// Reports the top-ranked player by id, name and ceng, next to the player's own ceng, used count
/// and total count.
/// </summary>
public class MSGS2C_MISC_OPEN_GODCEMETERY : MSGS2C_MISC
{
    [Member(0)]
    public uint highrank_playerid;
    [Member(1, 128)]
    public string highrank_name;
    [Member(2)]
    public uint highrank_ceng;
    [Member(3)]
    public uint self_ceng;
    [Member(4)]
    public uint self_usecount;
    [Member(5)]
    public uint self_totalcount;

    /// <summary>
    /// highrank_name starts as an empty string, so a freshly built message has no null name.
    /// </summary>
    public MSGS2C_MISC_OPEN_GODCEMETERY()
        : base(29)
    {
        highrank_playerid = 0;
        highrank_name = string.Empty;
        highrank_ceng = 0;
        self_ceng = 0;
        self_usecount = 0u;
        self_totalcount = 0;
    }
}
public class MSGS2C_MISC_RECHARGEGIFT_UPDATE_KOR : MSGS2C_MISC
{
    [Member(0)]
    public uint nRecharge;      // 累计充值金额
    [Member(1)]
    public int nRecCount;      // 今日可领取次数

    public MSGS2C_MISC_RECHARGEGIFT_UPDATE_KOR()
        : base(28)
    {
        nRecharge = 0;
        nRecCount = 0;
    }
}

public class MSGS2C_SCRIPT_ROOMRESULT : MSGS2C_SCRIPT
{
    [Member(0)]
    public byte nResult;
    private MSGS2C_SCRIPT_ROOMRESULT()
        : base(7)
    {
        nResult = 0;
    }
}
