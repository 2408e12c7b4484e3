/*
 * Declares the message classes sent between client and server. Each class holds public fields
 * tagged with a Member attribute whose first argument numbers the fields within that class. Each
 * constructor passes a sub-type byte up to a family base class, and that base passes its own fixed
 * id on to MSGLOGIC2C and keeps the sub-type in a Byte field, so one derived instance carries both
 * numbers. Lists are sent as a count field whose attribute names the array after it, followed by
 * that array. The login commands at the end derive from NullUserCmd instead and set byCmd and
 * byParam in their constructors.
 */
using System;
using System.Reflection;


/// <summary>
/// Sends a list of DaimonPosInfo entries under sub-type 8 of MSGS2C_DAIMON.
/// </summary>
public class MSGS2C_DAIMON_EQUIPUPDATELIST : MSGS2C_DAIMON
{
	/// <summary>
	/// The "data" argument ties this count to the data array below. num starts at 0 and data starts
	/// null, so a freshly built message describes an empty list until the caller sets both
	/// together.
	/// </summary>
	[Member(0, "data")]
	public Int32 num;
	[Member(1)]
	public DaimonPosInfo[] data = null;

	public MSGS2C_DAIMON_EQUIPUPDATELIST() : base((Byte)8)
	{
		num = (Int32)0;
	}

}

/// <summary>
/// One entry of the equipment list: an Int32 ID paired with a Byte pos, both 0 until filled.
/// </summary>
public class DaimonPosInfo
{
	[Member(0)]
	public Int32 ID = (Int32)0;
	[Member(1)]
	public Byte pos = (Byte)0;

	public DaimonPosInfo()
	{
	}

}

/// <summary>
/// Sub-types 4 to 8 of the MSGS2C_DAIMON family are split between this class, the three after it
/// and EQUIPUPDATELIST above. Each class picks its sub-type through the byte its constructor passes
/// to base.
/// </summary>
public class MSGS2C_DAIMON_DEL : MSGS2C_DAIMON
{
	[Member(0)]
	public Int32 id = (Int32)0;

	public MSGS2C_DAIMON_DEL() : base((Byte)4)
	{
	}

}
public class MSGS2C_DAIMON_UPDATEUNLOCKNUM : MSGS2C_DAIMON
{
	[Member(0)]
	public Int32 nUnlockNum = (Int32)0;
	[Member(1)]
	public Byte nNextUnLockLevel = (Byte)0;

	public MSGS2C_DAIMON_UPDATEUNLOCKNUM() : base((Byte)5)
	{
	}

}

public class MSGS2C_DAIMON_UPDATESPACENUM : MSGS2C_DAIMON
{
	[Member(0)]
	public Int32 nSpaceNum = (Int32)0;

	public MSGS2C_DAIMON_UPDATESPACENUM() : base((Byte)6)
	{
	}

}

public class MSGS2C_DAIMON_UPDATEALTARID : MSGS2C_DAIMON
{
	[Member(0)]
	public Int32 nCurAltarID = (Int32)0;
	[Member(1)]
	public Int32 nGetGold = (Int32)0;
	[Member(2)]
	public Int32 nGetRune = (Int32)0;
	public MSGS2C_DAIMON_UPDATEALTARID() : base((Byte)7) { }
}

//事件相关的消息
public class stEventLog
{
	/// <summary>
	/// The fields of stEventLog are two Int32 indexes, a string parameter whose attribute adds 128,
	/// and a UInt32 time. The string starts null rather than String.Empty.
	/// </summary>
	[Member(0)]
	public Int32 nTitleIndex = (Int32)0;
	[Member(1)]
	public Int32 nContextIndex = (Int32)0;
	[Member(2, 128)]
	public String szContextParam = (String)null;
	[Member(3)]
	public UInt32 nEventTime = (UInt32)0;
}

/// <summary>
/// Base of the event log family. The typed constructor passes 81 to MSGLOGIC2C and stores the
/// sub-type. The parameterless one chains with 0, so msgtype stays 0 unless a subclass supplies its
/// own byte.
/// </summary>
public class MSGS2C_EVENTLOG : MSGLOGIC2C
{
	[Member(0)]
	public Byte msgtype = (Byte)0;

	public MSGS2C_EVENTLOG(Byte type) : base((Byte)81) { msgtype = type; }
	public MSGS2C_EVENTLOG() : this(0) { }
}

/// <summary>
/// Example: new MSGS2C_EVENTLOG_LIST() runs base(1), which reaches MSGS2C_EVENTLOG(1). That sends
/// 81 up to MSGLOGIC2C and leaves msgtype at 1.
/// </summary>
public class MSGS2C_EVENTLOG_LIST : MSGS2C_EVENTLOG
{
	[Member(0, "data")]
	public Int32 num;
	[Member(1)]
	public stEventLog[] data = null;
	public MSGS2C_EVENTLOG_LIST() : base((Byte)1)
	{
		num = (Int32)0;
	}
}

/// <summary>
/// Carries a single stEventLog rather than a counted list, so it has no num field. data stays null
/// until the caller assigns an entry.
/// </summary>
public class MSGS2C_EVENTLOG_ADD : MSGS2C_EVENTLOG
{
	[Member(0)]
	public stEventLog data = null;

	public MSGS2C_EVENTLOG_ADD() : base((Byte)2)
	{
	}
}



// 1447755603 向服务器查询充值解锁状态
public class MSGC2S_MISC_GETRECHARGELOCK : MSGC2S_MISC
{
	/// <summary>
	/// Has no fields of its own; sub-type 24 of MSGC2S_MISC is the whole request.
	/// </summary>
	public MSGC2S_MISC_GETRECHARGELOCK() : base((Byte)24) { }
}

// 状态回应
public class MSGS2C_MISC_RECHARGELOCKSTATE : MSGS2C_MISC
{
	// 是否解锁, 1是，0否
	[Member(0)]
	public Byte state = (Byte)0;
	public MSGS2C_MISC_RECHARGELOCKSTATE() : base((Byte)23) { }
}
//接收放逐计划信息
public class MSGS2C_COPYROOM : MSGLOGIC2C
{
	/// <summary>
	/// As in the other family bases, 74 goes to MSGLOGIC2C and msgtype holds the sub-type. The
	/// parameterless constructor leaves msgtype at 0.
	/// </summary>
	[Member(0)]
	public Byte msgtype = (Byte)0;//具体的消息类型值

	public MSGS2C_COPYROOM() : this(0) { }
	public MSGS2C_COPYROOM(Byte type) : base((Byte)74) { msgtype = type; }
}
//重入房间
public class MSGS2C_COPYROOM_REENTER : MSGS2C_COPYROOM
{
	/// <summary>
	/// Sub-type 1 with no payload; the msgtype byte alone identifies it.
	/// </summary>
	public MSGS2C_COPYROOM_REENTER() : base((Byte)1) { }
}
//发送剩余的时间
public class MSGS2C_COPYROOM_INFO : MSGS2C_COPYROOM
{
	[Member(0)]
	public UInt32 endtime = 0;//14统一结束时间
	public MSGS2C_COPYROOM_INFO() : base((Byte)2) { }
}





//战场相关消息定义
public class MSGS2C_COUNTRY : MSGLOGIC2C
{
	/// <summary>
	/// 21 goes up to MSGLOGIC2C. msgtype carries values such as 16 from MSGS2C_COUNTRY_GETVAR
	/// below.
	/// </summary>
	[Member(0)]
	public Byte msgtype = (Byte)0;//具体的消息类型值
	public MSGS2C_COUNTRY() : this(0) { }
	public MSGS2C_COUNTRY(Byte type) : base((Byte)21) { msgtype = type; }
}
public class MSGS2C_COUNTRY_GETVAR : MSGS2C_COUNTRY
{
	[Member(0)]
	public Int32 countryid = (Int32)0;
	/// <summary>
	/// szVarName starts null, so a fresh instance has no name until one is assigned.
	/// </summary>
	[Member(1, 128)]
	public String szVarName = null;
	[Member(2)]
	public Int32 nValue = (Int32)0;
	public MSGS2C_COUNTRY_GETVAR() : base((Byte)16) { }
}


//翅膀幻化重新购买结果
public class MSGS2C_WINGS_ILLUSION_REBUY : MSGS2C_WINGS
{
	/// <summary>
	/// Sub-types 4, 5 and 6 of MSGS2C_WINGS go to this class and the two after it. nSecond is
	/// unsigned, so it cannot carry a negative value.
	/// </summary>
	[Member(0)]
	public UInt32 nIllusionID = (UInt32)0;
	[Member(1)]
	public UInt32 nSecond = (UInt32)0;

	public MSGS2C_WINGS_ILLUSION_REBUY() : base((Byte)4) { }
}

//同步服务器，设置幻化外形
public class MSGS2C_WINGS_ILLUSION : MSGS2C_WINGS
{
	[Member(0)]
	public UInt32 nPlayerID = (UInt32)0;
	[Member(1)]
	public UInt32 nIllusionID = (UInt32)0;

	public MSGS2C_WINGS_ILLUSION() : base((Byte)5) { }
}

public class MSGS2C_WINGS_ILLUSION_UNLOCK : MSGS2C_WINGS
{
	[Member(0)]
	public UInt32 nIllusionID = (UInt32)0;
	[Member(1)]
	public Int32 nLinkID = (Int32)0;//同时解锁的物品ID
	[Member(2)]
	public UInt32 nSecond = (UInt32)0;//限时

	public MSGS2C_WINGS_ILLUSION_UNLOCK() : base((Byte)6) { }
}

// 人物副本界面消息
public class MSGS2C_FVF : MSGLOGIC2C
{
	/// <summary>
	/// 82 goes up to MSGLOGIC2C. The derived S2C classes below use sub-types 1 to 4 and 8 to 10.
	/// </summary>
	[Member(0)]
	public Byte msgtype = (Byte)0;//具体的消息类型值

	public MSGS2C_FVF() : this(0) { }
	public MSGS2C_FVF(Byte type) : base((Byte)82) { msgtype = type; }
}

//查询玩家的信息
public class MSGS2C_FVF_QUERYINFO : MSGS2C_FVF
{
	[Member(0)]
	public Byte myJob = (Byte)0;
	[Member(1, 128)]
	public String familyName = (String)String.Empty;//玩家最近一次成为家族成员的家族名字		
	[Member(2)]
	public UInt32 familyID = (UInt32)0;//玩家最近一次成为家族成员的家族ID		
	[Member(3)]
	public UInt32 familyRank = (UInt32)0;//玩家最近一次成为家族成员的排名		
	[Member(4)]
	public UInt32 worshipNum = (UInt32)0;
	[Member(5)]
	public UInt32 winTimes = (UInt32)0;

	/// <summary>
	/// Counts the TradeSantoMember entries in data. This count is a UInt32, while several other
	/// lists in this document use Int32 counts.
	/// </summary>
	[Member(6, "data")]
	public UInt32 num;
	[Member(7)]
	public TradeSantoMember[] data = null;

	public MSGS2C_FVF_QUERYINFO() : base((Byte)1) { }
}

//查询家族成员列表
public class MSGS2C_FVF_QUERYMEMBERLIST : MSGS2C_FVF
{
	[Member(0, "data")]
	public UInt32 num;
	[Member(1)]
	public MemberListInfo[] data = null;

	/// <summary>
	/// Declared without an access modifier, so in C# this constructor is private and code outside
	/// the class cannot create the message with new.
	/// </summary>
	MSGS2C_FVF_QUERYMEMBERLIST() : base((Byte)2) { }
}

public class MSGS2C_FVF_APPOINT : MSGS2C_FVF
{
	[Member(0)]
	public MemberListInfo MemberInfo = null;
	/// <summary>
	/// Private for the same reason as the constructor of MSGS2C_FVF_QUERYMEMBERLIST. MemberInfo
	/// holds a single MemberListInfo, not a list.
	/// </summary>
	MSGS2C_FVF_APPOINT() : base((Byte)3) { }
}

public class MSGS2C_FVF_WORSHIP : MSGS2C_FVF
{

	[Member(0)]
	public UInt32 worshipNum = (UInt32)0;
	public MSGS2C_FVF_WORSHIP() : base((Byte)4) { }
}

public class MSGS2C_FVF_LEFTTIME : MSGS2C_FVF
{
	/// <summary>
	/// leftTime is the only Int64 field in this document, so it is wider than the UInt32 times used
	/// elsewhere.
	/// </summary>
	[Member(0)]
	public Int64 leftTime = (Int64)0;
	public MSGS2C_FVF_LEFTTIME() : base((Byte)8) { }
}

public class MSGS2C_FVF_FAMILYOCCUPY : MSGS2C_FVF
{
	[Member(0, 128)]
	public String familyName = (String)String.Empty;
	[Member(1)]
	public UInt32 countTime = (UInt32)0;
	public MSGS2C_FVF_FAMILYOCCUPY() : base((Byte)9) { }
}

/// <summary>
/// A client-to-server request with no fields. It shares sub-type 10 with the reply class below but
/// derives from MSGC2S_FVF rather than MSGS2C_FVF.
/// </summary>
public class MSGC2S_FVF_QUERYCONWINTIMES : MSGC2S_FVF
{
	public MSGC2S_FVF_QUERYCONWINTIMES() : base((Byte)10) { }
}

public class MSGS2C_FVF_QUERYCONWINTIMES : MSGS2C_FVF
{
	[Member(1)]
	public UInt32 conWinTimes = (UInt32)0;
	public MSGS2C_FVF_QUERYCONWINTIMES() : base((Byte)10) { }
}

// 神甲重铸
public class MSGS2C_SUIT : MSGLOGIC2C
{
	/// <summary>
	/// 83 goes up to MSGLOGIC2C. The only subclass shown, MSGS2C_SUIT_RECAST, uses sub-type 1.
	/// </summary>
	[Member(0)]
	public Byte msgtype = (Byte)0;//具体的消息类型值
	public MSGS2C_SUIT(Byte type) : base((Byte)83) { msgtype = type; }
	public MSGS2C_SUIT() : this(0) { }
}
public class MSGS2C_SUIT_RECAST : MSGS2C_SUIT
{
	[Member(0)]
	public Int32 nState = (Int32)0;
	[Member(1)]
	public Int32 nSuitID = (Int32)0;
	[Member(2)]
	public UInt32 nGoodid = (UInt32)0;
	public MSGS2C_SUIT_RECAST() : base((Byte)1) { }
}

public class MSGS2C_MISC_FIRSTRECHARGE_PERMONTH : MSGS2C_MISC
{
	[Member(0)]
	public Int32 nGemNum = (Int32)0;

	/// <summary>
	/// nGemNum comes first, so the count and its GoodsInfo array are members 1 and 2 here, not 0
	/// and 1.
	/// </summary>
	[Member(1, "data")]
	public Int32 num;
	[Member(2)]
	public GoodsInfo[] data = null;
	public MSGS2C_MISC_FIRSTRECHARGE_PERMONTH() : base((Byte)25) { }
}

public class MSGS2C_MISC_RECHARGEGUIDE : MSGS2C_MISC
{
	[Member(0)]
	public Byte type = (Byte)0;

	/// <summary>
	/// Both strings in this class start as String.Empty and carry 256 in their attribute, where
	/// most strings in this document carry 128.
	/// </summary>
	[Member(1, 256)]
	public String szTitle = (String)String.Empty;

	[Member(2, 256)]
	public String szContext = (String)String.Empty;

	[Member(3, "data")]
	public Int32 num;
	[Member(4)]
	public ChargeGoodsInfo[] data = null;
	public MSGS2C_MISC_RECHARGEGUIDE() : base((Byte)26) { }
}

public class MSGS2C_MISC_RECHARGEGIFT_KOR : MSGS2C_MISC
{
	/// <summary>
	/// Unlike MSGS2C_MISC_RECHARGEGUIDE, these two strings start null. Code reading a fresh
	/// instance must allow for that.
	/// </summary>
	[Member(0, 256)]
	public String szTitle = (String)null;

	[Member(1, 256)]
	public String szContext = (String)null;

	[Member(2, "data")]
	public Int32 num;
	[Member(3)]
	public RechargeRewaderInfo[] data = null;
	public MSGS2C_MISC_RECHARGEGIFT_KOR() : base((Byte)27) { }
}
//////////////////////////////////////////////////////////////////////////
//限时活动系统
//////////////////////////////////////////////////////////////////////////
public class MSGS2C_PRE : MSGLOGIC2C
{
	/// <summary>
	/// 84 goes up to MSGLOGIC2C. Sub-types 1 to 6 are spread over the classes that follow.
	/// </summary>
	[Member(0)]
	public Byte msgtype = (Byte)0;//具体的消息类型值
	public MSGS2C_PRE(Byte type) : base((Byte)84) { msgtype = type; }
	public MSGS2C_PRE() : this(0) { }
}


//特权系统
public class MSGS2C_PRE_SPECIALQUESTLIST : MSGS2C_PRE
{
	[Member(0)]
	public Int32 nID = (Int32)0;//特权ID
	[Member(1, 128)]
	public String szTitle = (String)String.Empty;
	[Member(2, 128)]
	public String szDesc = (String)String.Empty;
	[Member(3)]
	public Byte nTotalRewardsState = (Byte)0;//奖励领取状态
	/// <summary>
	/// goods is an array whose attribute carries 6 and that has no count field. The data list after
	/// it is sized through num instead.
	/// </summary>
	[Member(4, 6)]
	public EverQuestTotalRewards[] goods = null;

	[Member(5, "data")]
	public Int32 num;
	[Member(6)]
	public EverQuestList[] data = null;
	public MSGS2C_PRE_SPECIALQUESTLIST() : base((Byte)3) { }
}

public class EverQuestList
{
	/// <summary>
	/// One row of the special quest list. All three description strings start null, and the row
	/// nests its own goods array tagged the same way as the parent's goods.
	/// </summary>
	[Member(0)]
	public Int32 nQuestID = (Int32)0;//任务ID
	[Member(1)]
	public Int32 nFinalValue = (Int32)0;
	[Member(2)]
	public Int32 nCurValue = (Int32)0; //任务进度
	[Member(3)]
	public Byte nState = (Byte)0; //任务状态
	[Member(4, 128)]
	public String szQuestDesc = (String)null; //任务描述
	[Member(5, 128)]
	public String szGetDesc = (String)null;   //获取途径描述
	[Member(6, 128)]
	public String szRewardDesc = (String)null;//任务奖励
	[Member(7)]
	public Int32 nType = (Int32)0;//任务类型 （世界任务 乱世任务）
	[Member(8, 6)]
	public EverQuestTotalRewards[] goods = null;
}

public class EverQuestTotalRewards
{
	/// <summary>
	/// A goods index and its quantity. Both are signed Int32 here, while SignDayReward and
	/// ExtraRewardGoods use UInt32 for the same pair.
	/// </summary>
	[Member(0)]
	public Int32 nGoodsIndex = (Int32)0;
	[Member(1)]
	public Int32 nGoodsNum = (Int32)0;
}

//推送消息（任务改变 添加）
public class MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY : MSGS2C_PRE
{
	/// <summary>
	/// Carries the same progress fields as EverQuestList, together with the privilege nID that
	/// names which list the quest belongs to.
	/// </summary>
	[Member(0)]
	public Int32 nID = (Int32)0;//特权ID
	[Member(1)]
	public Int32 nQuestID = (Int32)0;//任务ID
	[Member(2)]
	public Int32 nFinalValue = (Int32)0;//终值
	[Member(3)]
	public Int32 nCurValue = (Int32)0; //任务进度
	[Member(4)]
	public Byte nState = (Byte)0; //任务状态
	public MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY() : base((Byte)4) { }
}
//推送消息（特权类型奖励改变）
public class MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE : MSGS2C_PRE
{
	[Member(0)]
	public Int32 nID = (Int32)0;//特权ID 
	[Member(1)]
	public Byte nTotalRewardsState = (Byte)0;//状态
	public MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE() : base((Byte)5) { }
}
//清除活动
public class MSGS2C_PRE_SPECIALQUEST_CLEAR : MSGS2C_PRE
{
	/// <summary>
	/// Sub-type 6 with no payload beyond msgtype.
	/// </summary>
	public MSGS2C_PRE_SPECIALQUEST_CLEAR() : base((Byte)6) { }
}

//累计活动

public class MSGS2C_PRE_CUMURECHARGE : MSGS2C_PRE
{
	[Member(0)]
	public UInt32 nStartTime = (UInt32)0;
	[Member(1)]
	public UInt32 nEndTime = (UInt32)0;
	[Member(2, 128)]
	public String szAllcode = (String)null; //累计奖励领取状态码 0 没达见 1 达成 2 已领取

	/// <summary>
	/// The AccumulateInfo list follows the start and end times and the status string, so its count
	/// is member 3.
	/// </summary>
	[Member(3, "data")]
	public Int32 num;
	[Member(4)]
	public AccumulateInfo[] data = null;
	public MSGS2C_PRE_CUMURECHARGE() : base((Byte)1) { }
}

public class AccumulateInfo
{
	/// <summary>
	/// One tier of the accumulated recharge list. The amounts and goods fields are unsigned, and
	/// szAtcode starts null.
	/// </summary>
	[Member(0)]
	public Int32 nID = (Int32)0;//ID号
	[Member(1)]
	public UInt32 nNeedRecharge = (UInt32)0;//需要充值
	[Member(2)]
	public UInt32 nGoodsIndex = (UInt32)0;//物品ID
	[Member(3)]
	public UInt32 nGoodsCount = (UInt32)0;//物品数量
	[Member(4, 128)]
	public String szAtcode = (String)null; //成功标志 0 没达见 1 达成 2 已领取
}

//获奖
public class MSGS2C_PRE_GETCUMURECHARGEREWARD : MSGS2C_PRE
{
	/// <summary>
	/// Sends only an Int32 nID, the same type as AccumulateInfo.nID.
	/// </summary>
	[Member(0)]
	public Int32 nID = (Int32)0;//ID号
	public MSGS2C_PRE_GETCUMURECHARGEREWARD() : base((Byte)2) { }
}




/////////////////////////////////////////////

//帅酷坐骑
public class MSGS2C_NEWPET : MSGLOGIC2C
{
	/// <summary>
	/// This field plays the role msgtype plays in the other family bases. 85 goes up to MSGLOGIC2C,
	/// and the parameterless constructor chains with 0.
	/// </summary>
	[Member(0)]
	public Byte PET_MSGTYPE = (Byte)0;//具体的消息类型值
	public MSGS2C_NEWPET() : this(0) { }
	public MSGS2C_NEWPET(Byte utype) : base((Byte)85) { PET_MSGTYPE = utype; }
}

// 一群坐骑数据到达（学习坐骑）
public class MSGS2C_NEWPETADD : MSGS2C_NEWPET
{
	/// <summary>
	/// data here is an array of raw Byte values rather than typed entries; num is tied to it by the
	/// "data" argument.
	/// </summary>
	[Member(0, "data")]
	public Int32 num;
	[Member(1)]
	public Byte[] data = null;
	public MSGS2C_NEWPETADD() : base((Byte)1) { }
}

//限时式坐骑，自动删除
public class MSGS2C_NEWPETDEL : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPetID = (UInt32)0;
	public MSGS2C_NEWPETDEL() : base((Byte)2) { }
}

//玩家请求 出战 收回坐骑
public class MSGS2C_PUTOUTNEWPET : MSGS2C_NEWPET
{
	/// <summary>
	/// pos is a UInt32 array with 5 in its attribute and no count field. It starts null until the
	/// caller assigns one.
	/// </summary>
	[Member(0, 5)]
	public UInt32[] pos = (UInt32[])null;
	public MSGS2C_PUTOUTNEWPET() : base((Byte)3) { }
}

// 玩家请求 改变坐骑 自定义名称
public class MSGS2C_CHANGENEWPETNAME : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPetID = (UInt32)0;
	[Member(1, 128)]
	public String szPetName = (String)String.Empty;
	public MSGS2C_CHANGENEWPETNAME() : base((Byte)4) { }
}

// 客户端显示需要
public class MSGS2C_SHOWNEWPET : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPlayerID = (UInt32)0;
	[Member(1)]
	public UInt32 nPetID = (UInt32)0;
	[Member(2)]
	public Int32 nShowNameIndex = (Int32)0;
	[Member(3, 128)]
	public String szName = (String)null;
	[Member(4)]
	public Int32 modelid = (Int32)0;
	[Member(5)]
	public Int32 rank = (Int32)0;
	[Member(6)]
	public Int32 quality = (Int32)0;
	/// <summary>
	/// fCubage is the only Single field in this document.
	/// </summary>
	[Member(7)]
	public Single fCubage = (Single)0.0f;
	public MSGS2C_SHOWNEWPET() : base((Byte)5) { }
}

public class MSGS2C_UPDATEPETPRO : MSGS2C_NEWPET
{
	/// <summary>
	/// These fields have no initializers, so they start at 0 by C# default. MSGS2C_USERFORMATIONPRO
	/// carries the same twelve stats in the same order after a playerid.
	/// </summary>
	[Member(0)]
	public Int32 m_nPetMaxHP;//坐骑血
	[Member(1)]
	public Int32 m_nPetMaxMP;//坐骑蓝
	[Member(2)]
	public Int32 m_nPetPhyMinAtk;//坐骑最小物理攻击
	[Member(3)]
	public Int32 m_nPetPhyMaxAtk;//坐骑最大物理攻击
	[Member(4)]
	public Int32 m_nPetEleMinAtk;//坐骑最上元素攻击
	[Member(5)]
	public Int32 m_nPetEleMaxAtk;//坐骑最大元素攻击
	[Member(6)]
	public Int32 m_nPetArmor;//坐骑防御力
	[Member(7)]
	public Int32 m_nPetResist;
	[Member(8)]
	public Int32 m_nPetHitValue;//坐骑命中
	[Member(9)]
	public Int32 m_nPetDodgeValue;//坐骑闪避
	[Member(10)]
	public Int32 m_nPetCtValue;//坐骑破击
	[Member(11)]
	public Int32 m_nPetTenValue;//坐骑格挡
	public MSGS2C_UPDATEPETPRO() : base((Byte)6) { }
}

public class MSGS2C_UPDATEPETALL : MSGS2C_NEWPET
{
	/// <summary>
	/// Also has no initializers: nPetID and num start at 0, and data starts null.
	/// </summary>
	[Member(0)]
	public UInt32 nPetID;
	[Member(1, "data")]
	public Int32 num;
	[Member(2)]
	public Byte[] data;
	public MSGS2C_UPDATEPETALL() : base((Byte)7) { }
}

//获得坐骑等级信息
public class MSGS2C_SHOWPETLEVELINFO : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPetID;
	/// <summary>
	/// nDEPetID is a UInt32 array with 8 in its attribute and no count field. It starts null
	/// because the field has no initializer.
	/// </summary>
	[Member(1, 8)]
	public UInt32[] nDEPetID;
	[Member(2)]
	public Int32 goldcost;
	[Member(3)]
	public Byte level;
	[Member(4)]
	public Byte maxlevel;
	[Member(5)]
	public UInt32 exp;
	[Member(6)]
	public UInt32 maxexp;
	[Member(7)]
	public UInt32 addexp;
	[Member(8)]
	public UInt32 maxhp;
	[Member(9)]
	public Int32 phyminatk;
	[Member(10)]
	public Int32 phymaxatk;
	[Member(11)]
	public Int32 eleminatk;
	[Member(12)]
	public Int32 elemaxatk;
	[Member(13)]
	public Int32 armor;
	[Member(14)]
	public Int32 resist;
	[Member(15)]
	public Int32 hitvalue;
	[Member(16)]
	public Int32 dodgevalue;
	[Member(17)]
	public Int32 ctvalue;
	[Member(18)]
	public Int32 tenvalue;
	public MSGS2C_SHOWPETLEVELINFO() : base((Byte)8) { }
}

//扩充容量类型
public class MSGS2C_PETEXPAND : MSGS2C_NEWPET
{
	[Member(0)]
	public Int32 nMaxPetNum;
	public MSGS2C_PETEXPAND() : base((Byte)9) { }
}
//进化结果类型
public class MSGS2C_EVORESULT : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPetID = (UInt32)0;
	[Member(1)]
	public Int32 nResult = (Int32)0;
	[Member(2)]
	public UInt32 nNewSkillID = (UInt32)0;
	[Member(3)]
	public UInt32 nNewSkillLevel = (UInt32)0;
	public MSGS2C_EVORESULT() : base((Byte)10) { }
}
//幻化结果类型
public class MSGS2C_RANKUPRESULT : MSGS2C_NEWPET
{
	[Member(0)]
	public Int32 nResult = (Int32)0;
	[Member(1)]
	public Int32 nChangeValue = (Int32)0;
	public MSGS2C_RANKUPRESULT() : base((Byte)11) { }
}
//吞噬结果类型
public class MSGS2C_DEVOURRESULT : MSGS2C_NEWPET
{
	[Member(0)]
	public Int32 nChangeValue = (Int32)0;

	public MSGS2C_DEVOURRESULT() : base((Byte)12) { }
}
//技能重铸类型
public class MSGS2C_SKILLRECAST : MSGS2C_NEWPET
{
	/// <summary>
	/// Same five fields in the same order as MSGS2C_SKILLRECASTPRE. Only the sub-type differs, 16
	/// here and 13 there, so a receiver tells the two apart by PET_MSGTYPE alone.
	/// </summary>
	[Member(0)]
	public UInt32 nPetID;
	[Member(1)]
	public UInt32 nOldSkillID;
	[Member(2)]
	public UInt32 nNewSkillID;
	[Member(3)]
	public UInt32 nNewSkillLevel;
	[Member(4)]
	public UInt32 nNewSkillType;
	public MSGS2C_SKILLRECAST() : base((Byte)16) { }
}
//技能重铸前类型
public class MSGS2C_SKILLRECASTPRE : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPetID;
	[Member(1)]
	public UInt32 nOldSkillID;
	[Member(2)]
	public UInt32 nNewSkillID;
	[Member(3)]
	public UInt32 nNewSkillLevel;
	[Member(4)]
	public UInt32 nNewSkillType;
	public MSGS2C_SKILLRECASTPRE() : base((Byte)13) { }
}
//重刷技能格子物品
public class MSGS2C_NEWPETREFRESH : MSGS2C_NEWPET
{
	/// <summary>
	/// Same layout as MSGS2C_EVOSKILLRESULT: a pet id followed by a counted PlayersPetSkill list.
	/// Only sub-types 14 and 15 separate them.
	/// </summary>
	[Member(0)]
	public UInt32 nPetID;
	[Member(1, "data")]
	public Int32 num;
	[Member(2)]
	public PlayersPetSkill[] data;
	/// <summary>
	/// Private in C#, as it has no access modifier.
	/// </summary>
	MSGS2C_NEWPETREFRESH() : base((Byte)14) { }
}
//技能吞噬结果类型
public class MSGS2C_EVOSKILLRESULT : MSGS2C_NEWPET
{
	[Member(0)]
	public UInt32 nPetID;
	[Member(1, "data")]
	public Int32 num;
	[Member(2)]
	public PlayersPetSkill[] data;

	public MSGS2C_EVOSKILLRESULT() : base((Byte)15) { }
}

//坐骑阵法属性加点
public class MSGS2C_USERFORMATIONPRO : MSGS2C_NEWPET
{
	/// <summary>
	/// Unlike MSGS2C_UPDATEPETPRO, this message starts with a playerid, which shifts the twelve
	/// stat members to indexes 1 to 12.
	/// </summary>
	[Member(0)]
	public UInt32 playerid;
	[Member(1)]
	public Int32 nPetMaxHP;
	[Member(2)]
	public Int32 nPetMaxMP;
	[Member(3)]
	public Int32 nPetPhyMinAtk;
	[Member(4)]
	public Int32 nPetPhyMaxAtk;
	[Member(5)]
	public Int32 nPetEleMinAtk;
	[Member(6)]
	public Int32 nPetEleMaxAtk;
	[Member(7)]
	public Int32 nPetArmor;
	[Member(8)]
	public Int32 nPetResist;
	[Member(9)]
	public Int32 nPetHitValue;
	[Member(10)]
	public Int32 nPetDodgeValue;
	[Member(11)]
	public Int32 nPetCtValue;
	[Member(12)]
	public Int32 nPetTenValue;
	public MSGS2C_USERFORMATIONPRO() : base((Byte)17) { }
}
//签到消息相关


public class MSGS2C_SIGN : MSGLOGIC2C
{
	/// <summary>
	/// 49 goes up to MSGLOGIC2C. The sign-in messages below use sub-types 3 to 6.
	/// </summary>
	[Member(0)]
	public Byte msgtype = (Byte)0;//具体的消息类型值

	public MSGS2C_SIGN() : this(0) { }
	public MSGS2C_SIGN(Byte type) : base((Byte)49) { msgtype = type; }
}

public class MSGS2C_MONTHSIGN_GETINFO : MSGS2C_SIGN
{
	[Member(0, 128)]
	public String szTitle = String.Empty;//标题

	[Member(1, 128)]
	public String szDesc = String.Empty;//描述

	/// <summary>
	/// The Byte counts limit both sign totals to the range 0 to 255.
	/// </summary>
	[Member(2)]
	public Byte ucMaxSignCount = (Byte)0;//签到天数，这个月雷打签到天数

	[Member(3)]
	public Byte ucSignCount = (Byte)0;//已经签到天数

	[Member(4)]
	public UInt32 nBeginTime = (UInt32)0;//开始时间

	[Member(5)]
	public UInt32 nEndTime = (UInt32)0;//结束时间

	/// <summary>
	/// nDayReward is an array with 30 in its attribute and no count field. The ExtraReward list
	/// after it uses num instead.
	/// </summary>
	[Member(6, 30)]
	public SignDayReward[] nDayReward = (SignDayReward[])null;

	[Member(7, "data")]
	public Int32 num;

	[Member(8)]
	public ExtraReward[] data = null;
	public MSGS2C_MONTHSIGN_GETINFO() : base((Byte)3) { }
}

public class SignDayReward
{
	[Member(0)]
	public UInt32 nGoodsIndex = (UInt32)0;//物品id

	[Member(1)]
	public UInt32 nGoodsNum = (UInt32)0;//物品数量
}

public class ExtraReward
{
	[Member(0)]
	public Byte ucCount = (Byte)0;//累计签到奖励，需要累计的日期

	[Member(1)]
	public Byte ucIsGet = (Byte)0;//累计签到奖励，　是否领取

	/// <summary>
	/// Each ExtraReward nests an array of goods with 4 in its attribute and no count field.
	/// </summary>
	[Member(2, 4)]
	public ExtraRewardGoods[] RewardGoodsList = (ExtraRewardGoods[])null;
}

public class ExtraRewardGoods
{
	[Member(0)]
	public UInt32 nGoodsIndex = (UInt32)0;//物品id
	[Member(1)]
	public UInt32 nGoodsNum = (UInt32)0;//物品数量
}

//通知客户端，签到情况, 或补签情况
public class MSGS2C_MONTHSIGN_DONE : MSGS2C_SIGN
{
	[Member(0)]
	public Byte ucType = (Byte)0;//类型 0 签到， １　补签

	[Member(1)]
	public Byte ucSignCount = (Byte)0;//最新签到

	public MSGS2C_MONTHSIGN_DONE() : base((Byte)4) { }
}

//通知客户端领取累计签到是否成功
public class MSGS2C_MONTHSIGN_GETEXTRAREWARD : MSGS2C_SIGN
{
	[Member(0)]
	public Byte ucCount = (Byte)0;//累计签到天数

	[Member(1)]
	public Byte ucIsGet = (Byte)0;//客户状态 0 不可领取, 1 可领取, 2 已领取

	public MSGS2C_MONTHSIGN_GETEXTRAREWARD() : base((Byte)5) { }
}

//清除信息
public class MSGS2C_MONTHSIGN_CLEAR : MSGS2C_SIGN
{
	public MSGS2C_MONTHSIGN_CLEAR() : base((Byte)6) { }
}
/****************************************************************************************/
//TMLOGIN.DLL Message
/****************************************************************************************/

public class LogonUserCmd : NullUserCmd
{
	/// <summary>
	/// Every login command below derives from this class. The base constructor runs first and sets
	/// byCmd to 104, then each subclass constructor sets only byParam.
	/// </summary>
	public LogonUserCmd()
	{
		byCmd = 104;	//CMD_LOGIN;
	}
}

public class UserVerifyVerCmd : LogonUserCmd
{
	[Member(0)]
	public UInt32 reserve;
	[Member(1)]
	public UInt32 version;//当前版本
	/// <summary>
	/// Not tagged with Member, so it adds no field of its own. Reading or writing it goes straight
	/// to reserve, member 0.
	/// </summary>
	public UInt32 dwTimestamp { get { return reserve; } set { reserve = value; } }//时间戳(占用 reserve 字段)

	public UserVerifyVerCmd()
	{
		byParam = 120;	//LOGONPARA_VERIFY_VER;
		// The constructor always fills version with this fixed constant, so callers need not set
		// it.
		version = 20141022;
	}
}

public class ReturnClientIP : LogonUserCmd
{
	[Member(0,64)]
	public String pstrIP;

	public ReturnClientIP()
	{
		byParam = 16;	//LOGONPARA_RETURN_IP;
	}
}

public class UserLoginInLoginCmd : LogonUserCmd
{
	/// <summary>
	/// Same four fields and sizes as UserLoginBaseInLoginCmd below. The two classes differ only in
	/// byParam, 30 here and 39 there.
	/// </summary>
	[Member(0, 192)]
	public String pstrName;//username
	[Member(1, 64)]
	public String pstrPassword;//password
	[Member(2, 64)]
	public String pstrIP;
	[Member(3)]
	public Int32 gmaetype;

	public UserLoginInLoginCmd()
	{
		byParam = 30;	//LOGONPARA_USER_LOGIN;
	}
}

public class UserLoginBaseInLoginCmd : LogonUserCmd
{
	[Member(0, 192)]
	public String pstrName;//username
	[Member(1, 64)]
	public String pstrPassword;//password
	[Member(2, 64)]
	public String pstrIP;
	[Member(3)]
	public Int32 gmaetype;

	public UserLoginBaseInLoginCmd()
	{
		byParam = 39;	//LOGONPARA_BASEUSER_LOGIN;
	}
}

public class LoginReturnServerListCmd : LogonUserCmd
{
	[Member(0)]
	public UInt32 accid;
	[Member(1,"data")]
	public Int32 num;
	[Member(2)]
	public ServerInfo[] data = null;

	/// <summary>
	/// byParam 31 marks the reply. accid and num are zeroed and data stays null, so a new instance
	/// holds an empty server list.
	/// </summary>
	public LoginReturnServerListCmd()
	{
		byParam = 31;	//LOGONPARA_RETURN_SERVERLIST;
		accid = 0;
		num = 0;
	}
}

public class ServerInfo
{
	/// <summary>
	/// One server entry. Both strings start as String.Empty, and state and userlevel start at 0.
	/// </summary>
	[Member(0)]
	public Int32 zoneid;
	[Member(1)]
	public Int32 gametype;
	[Member(2)]
	public Int32 zoneindex;
	[Member(3)]
	public Int32 state = 0;
	[Member(4)]
	public Int32 nettype;
	[Member(5)]
	public Byte userlevel = 0;
	[Member(6, 128)]
	public String szUserName = String.Empty;
	[Member(7, 128)]
	public String szName = String.Empty;
}

public class SelectServerQuestCmd : LogonUserCmd
{
	/// <summary>
	/// zoneindex, zoneid, gametype and nettype have the same names and types as the ServerInfo
	/// fields, and accid matches LoginReturnServerListCmd.
	/// </summary>
	[Member(0)]
	public UInt32 accid;
	[Member(1)]
	public Int32 zoneindex;
	[Member(2)]
	public Int32 zoneid;
	[Member(3)]
	public Int32 gametype;
	[Member(4)]
	public Int32 nettype;

	public SelectServerQuestCmd()
	{
		// The constructor zeroes four fields explicitly; nettype keeps its C# default of 0, so all
		// five fields start at 0.
		byParam = 32;	//LOGONPARA_SELECT_SERVER;
		accid = 0;
		zoneindex = 0;
		zoneid = 0;
		gametype = 0;
	}
}
