/*
 * Declares the achievement and vitality requests. Every class passes 78 to MSGC2LOGIC and sets
 * msgtype to its own subtype, 1 to 4, through the MSGC2S_ACHIEVEMENT constructor. Each subclass
 * numbers its MemberAttribute fields from 0, separately from the msgtype field declared in the
 * base.
 */
using UnityEngine;

public class MSGC2S_ACHIEVEMENT : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_ACHIEVEMENT() : this(0) { }
    public MSGC2S_ACHIEVEMENT(byte type) : base(78) { msgtype = type; }
};

public class MSGC2S_REWARDACHIEVEMENT : MSGC2S_ACHIEVEMENT
{
    [MemberAttribute(0)]
    public int nScriptIdx;
    [MemberAttribute(1)]
    public int nIdx;
    public MSGC2S_REWARDACHIEVEMENT()
        : base(1)
    {
        this.nScriptIdx = 0;
        this.nIdx = 0;
    }
}

///兑换CD
public class MSGC2S_CDKEYACHIEVEMENT : MSGC2S_ACHIEVEMENT
{

    [MemberAttribute(0, 128)]
    public string szCDKey;

    public MSGC2S_CDKEYACHIEVEMENT()
        : base(2)
    {
        // szCDKey starts as an empty string rather than null.
        this.szCDKey = string.Empty;
    }
}

///领取活跃度奖励
public class MSGC2S_REWARDVITALITY : MSGC2S_ACHIEVEMENT
{
    [MemberAttribute(0)]
    public int nScriptIdx;
    public MSGC2S_REWARDVITALITY()
        : base(3)
    {
        this.nScriptIdx = 0;
    }
}

///领取活跃度段位奖励
public class MSGC2S_REWARDVITALITYSTAGE : MSGC2S_ACHIEVEMENT
{
    ///段位ID
    [MemberAttribute(0)]
    public int nStageID;
    public MSGC2S_REWARDVITALITYSTAGE()
        : base(4)
    {
        this.nStageID = 0;
    }
}
