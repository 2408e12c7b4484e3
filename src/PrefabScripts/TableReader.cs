/*
 * Declares plain data types: structs whose fields carry a MemberAttribute, a walk sample, tween
 * and log enums, city job ranks and a tip queue record. Each MemberAttribute's first number
 * matches the field's position from 0, while string and array fields carry a second number.
 */
using UnityEngine;

public struct RunesInfo
{
	[MemberAttribute(0)]
    public uint goodid;
	[MemberAttribute(1)]
    public int goodnum;
}
public struct TradeSantoMember
{
	[MemberAttribute(0)]
	public uint playerID;
	[MemberAttribute(1, 128)]
	public string name;
	[MemberAttribute(2)]
	public byte pos;
};
public struct RewardGoodsInfo
{
	[MemberAttribute(0)]
	public int nGoodsIndex;
	[MemberAttribute(1)]
	public int nGoodsNum;
};
public struct RechargeRewaderInfo
{
	[MemberAttribute(0)]
	public uint nRecharge;
	[MemberAttribute(1)]
	public int nRecCount;
	[MemberAttribute(2)]
	public int nLimitCount;
	/// <summary>
	/// Goods holds RewardGoodsInfo structs, so each element stores its own nGoodsIndex and
	/// nGoodsNum by value.
	/// </summary>
	[MemberAttribute(3, 6)]
	public RewardGoodsInfo[] goods;
};
public struct WalkInfo
{
    public float posY;
    public bool walkable;
}

namespace AnimationOrTween
{
public enum Direction
{
    /// <summary>
    /// Direction and DisableCondition share the signs -1, 0 and 1 for reverse, neutral and forward.
    /// </summary>
    Reverse = -1,
    Toggle = 0,
    Forward = 1,
}
public enum EnableCondition
{
    DoNothing = 0,
    EnableThenPlay = 1,
}
public enum DisableCondition
{
    DisableAfterReverse = -1,
    DoNotDisable = 0,
    DisableAfterForward = 1,
}
public enum Trigger
{
    OnClick,
    OnHover,
    OnPress,
    OnHoverTrue,
    OnHoverFalse,
    OnPressTrue,
    OnPressFalse,
    OnActivate,
    OnActivateTrue,
    OnActivateFalse,
    OnDoubleClick,
    OnSelect,
    OnSelectTrue,
    OnSelectFalse
}
}

namespace Utility
{
    public enum eLogLevel
    {
        debug,
        info,
        warning,
        error,
        critical,
        max
    }
}

enum uCityJob
{
    CITYJOB_NULL = 0,
    CITYJOB_KING = 1,
    CITYJOB_VICEKING,
    CITYJOB_LEADER,
    CITYJOB_MEMBER,
    /// <summary>
    /// CITYJOB_MAX is 5, one past CITYJOB_MEMBER.
    /// </summary>
    CITYJOB_MAX
}

public enum ResourceUpdateResult
{
    UpdateFinished,
    ProgramNeedUpdate
}

/// <summary>
/// Fields are public and uninitialised, so a default TipQuene has bTip false, zero numbers and a
/// null str.
/// </summary>
struct TipQuene
{
    public bool bTip;
    public int type;
    public string str;
    public int scriptid;
	public int boxtype;
};
