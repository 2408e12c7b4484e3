/*
 * Declares the express requests, which all pass 65 to MSGC2LOGIC with subtypes 1 to 12.
 * MSGC2S_EXPRESS has no parameterless constructor, so every subclass must name its subtype. Only
 * three requests carry data: a speed-up currency choice, a robbery target ID and a player ID.
 */
using UnityEngine;

public class MSGC2S_EXPRESS : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_EXPRESS(byte type) : base(65) { msgtype = type; }
}


//镖师界面返回信息
public class MSGC2S_EXPRESS_GET_LIST : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_GET_LIST() : base(1)
    {
    }
};

//获取自身镖师副本进度信息
public class MSGC2S_EXPRESS_GET_SELF_INFO : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_GET_SELF_INFO() : base(2)
    {
    }
}

//购买镖师次数
public class MSGC2S_BUY_EXPRESS_COUNT : MSGC2S_EXPRESS
{
    public MSGC2S_BUY_EXPRESS_COUNT() : base(3)
    {
    }
}

//镖师祝福
public class MSGC2S_EXPRESS_PRAY : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_PRAY() : base(4)
    {
    }
}

//刷新镖师
public class MSGC2S_EXPRESS_REFRESH_ENVOY : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_REFRESH_ENVOY() : base(5)
    {
    }
}

public class MSGC2S_EXPRESS_CALL_ANGEL : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_CALL_ANGEL() : base(6)
    {
    }
}

//开始镖师
public class MSGC2S_EXPRESS_START : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_START() : base(7)
    {
    }
}

//镖师加速
public class MSGC2S_EXPRESS_SPEEDUP : MSGC2S_EXPRESS
{

    [MemberAttribute(0)]
    public uint type;//1 铜币，2 元宝

    public MSGC2S_EXPRESS_SPEEDUP()
        : base(8)
    {
        // The default 0 matches neither listed currency code, so the caller sets 1 or 2 before
        // sending.
        this.type = 0;
    }
};


public class MSGC2S_EXPRESS_ROBBERY : MSGC2S_EXPRESS
{
    /// <summary>
    /// Player IDs in this group are uint, while MSGC2S_PLAYER_INFO uses an int playerid.
    /// </summary>
    [MemberAttribute(0)]
    public uint nTargetPlayerID;
    public MSGC2S_EXPRESS_ROBBERY() : base(9) {
        nTargetPlayerID = 0;
    }
}

public class MSGC2S_EXPRESS_CLEAR_ROBBERY_CD : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_CLEAR_ROBBERY_CD() : base(10)
    {
    }
}

//申请结束镖师战斗
public class MSGC2S_EXPRESS_WAR_END : MSGC2S_EXPRESS
{
    public MSGC2S_EXPRESS_WAR_END() : base(11)
    {

    }
};

//镖师的玩家详情
public class MSGC2S_EXPRESS_GETPLAYERINFO : MSGC2S_EXPRESS
{
    [MemberAttribute(0)]
    public uint nPlayerID;
    public MSGC2S_EXPRESS_GETPLAYERINFO() : base(12)
    {
        this.nPlayerID = 0;
    }
};
