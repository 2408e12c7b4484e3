/// <summary>
/// Defines the server-to-client messages for relations, shops, player info, escort runs, titles,
/// actions, plot views, teams, inlay, wings and settings as plain classes whose public fields carry
/// [Member(n)] attributes giving their slot order. Each family built on MSGLOGIC2C has a root
/// class: its parameterless constructor chains to a byte constructor, which passes a fixed LOGICMSG
/// group code to the base and stores the subtype byte in the root's own field. Concrete messages
/// call that byte constructor with their subtype, while the shop and action messages pass their
/// code straight to MSGS2C_BASEMSG. Variable-length lists pair a count field, tagged with its
/// array's name, with that array. TeamMemberInfo alone holds client state: it is filled by CopyData
/// and refreshed by the two update methods.
/// </summary>
public  enum emRelationMsg
{
    /// <summary>
    /// Values start at 256, above the byte range. The shown use casts RELATION_SYNC with
    /// unchecked((byte)...), which keeps the low eight bits, so 265 becomes 9; truncated this way,
    /// the list runs from 0 through 10.
    /// </summary>
    RELATION_ERROR  = 256, 
    RELATION_LIST   = 257,
    RELATION_UPDATE = 258,
    RELATION_ADD = 259,
    RELATION_REMOVE = 260,
    RELATION_CANCEL_AUTO_ADDFRIEND = 261,
    RELATION_OBNENIX_INVITE = 262,
    RELATION_OBNENIX_ALL_FORBIDDEN = 263,
    RELATION_NONEED_CONSENT = 264,
    RELATION_SYNC           = 265,   //更新家族信息
    RELATION_CHAT_VOICE = 266,
}

// 关系
public class MSGS2C_RELATION : MSGLOGIC2C
{
    /// <summary>
    /// Defaults the subtype to 0 by chaining to the byte constructor, so the group code sent is
    /// LOGICMSG_RELATION whichever constructor is used.
    /// </summary>
    public MSGS2C_RELATION()
        : this(0)
    {
    }

    public MSGS2C_RELATION(byte type)
        : base((byte)LOGICMSG.LOGICMSG_RELATION)
    {
        // The group code goes to the base and the subtype is kept here, so a message is identified
        // by the pair, not by either byte alone.
        Param = type;
    }

    [Member(0)]
    public byte Param;
}

// 关系变化同步
public class MSGS2C_RELTAION_SYNC : MSGS2C_RELATION
{
    /// <summary>
    /// Private, so code outside this class can't create it with new; reflection can still construct
    /// it. The subtype passed is the truncated 9 described on the enum.
    /// </summary>
    private MSGS2C_RELTAION_SYNC()
        : base(unchecked((byte)emRelationMsg.RELATION_SYNC))
    {
        // familyID, szFamilyJob and CityJob are not assigned and keep their default 0, and both
        // strings stay null until filled.
        id = 0;
        familylevel = 0;
    }

    /// <summary>
    /// Numbering restarts at 0 in this subclass, as in every subclass below; the inherited Param
    /// carries its own Member(0) on the base class.
    /// </summary>
    [Member(0)]
    public uint id;

    [Member(1)]
    public uint familyID;

    [Member(2)]
    public uint familylevel;
    /// <summary>
    /// Name strings in this document are declared with a second Member argument of 128, as
    /// szFamilyAlias is.
    /// </summary>
    [Member(3, 128)]
    //家族名字
    public string szFamilyName;

    [Member(4)]
    public byte szFamilyJob;

    [Member(5, 128)]
    public string szFamilyAlias;

    [Member(6)]
    public byte CityJob;
}



/// <summary>
/// 增量商城打开
/// </summary>
public class MSGS2C_INCREMENTSHOPOPEN : MSGS2C_BASEMSG
{
    /// <summary>
    /// Derives from MSGS2C_BASEMSG, so the shop code is passed directly and there is no separate
    /// subtype field.
    /// </summary>
    public MSGS2C_INCREMENTSHOPOPEN()
		: base((byte)CITYCHARGEMSG.CITYCHARGEMSG_INCREMENTSHOP_OPEN)
	{
		num=0;
	}
	/// <summary>
	/// The second argument names the array this count belongs to; a fresh instance has num 0 and
	/// data null, which is the empty list.
	/// </summary>
	[Member(0, "data")]
	public int num;
	[Member(1)] 
	public MallGoods [] data;
}
/// <summary>
/// One mall entry per array element; with no constructor, every numeric field starts at 0.
/// </summary>
public class MallGoods
{
	[Member(0)]
	public byte posindex;

	[Member(1)] 
	public uint index;

	[Member(2)] 
	public byte type;

	[Member(3)] 
	public byte hotflag;     //热			 0

	[Member(4)] 
	public byte pricetype;   //价格类型       1表示角色钻石 2表示绑定的钻石

	/// <summary>
	/// Both prices are sent as independent values; nothing here relates oldprice to newprice.
	/// </summary>
	[Member(5)]
	public uint oldprice;

	[Member(6)]
	public uint newprice;
}


/// <summary>
/// 商店打开
/// </summary>
public class MSGS2C_SHOPOPEN : MSGS2C_BASEMSG
{
    public MSGS2C_SHOPOPEN()
		: base((byte)CITYCHARGEMSG.CITYCHARGEMSG_SHOPOPEN)
	{
		nNpcID=0;
		num=0;
	}

	/// <summary>
	/// Slot order is nNpcID, then the count, then the array, so the count does not lead this
	/// message.
	/// </summary>
	[Member(0)] 
	public int nNpcID;
	[Member(1, "data")]
	public int num;
	[Member(2)] 
	public ShopGoods [] data;
}
public class ShopGoods
{
	[Member(0)] 
	public byte posindex;
	[Member(1)] 
	public uint index;
	[Member(2)] 
	public byte pricetype;
	[Member(3)] 
	public uint dwPrice;
	[Member(4)] 
	public int dwNum;
}



/// <summary>
/// 到Npc价格处卖物品返回
/// </summary>
public class MSGS2C_SHOPSELLRET : MSGS2C_BASEMSG
{
    public MSGS2C_SHOPSELLRET()
		: base(((byte)CITYCHARGEMSG.CITYCHARGEMSG_SELL))
	{
		nState=0;
	}
	[Member(0)] 
	public int nState;
}

/// <summary>
/// 可购买数量发生变化
/// </summary>
public class MSGS2C_GOODSCANBUYNUMCHANGE : MSGS2C_BASEMSG
{
    public MSGS2C_GOODSCANBUYNUMCHANGE()
		: base(((byte)CITYCHARGEMSG.CITYCHARGEMSG_GOODSCANBUYNUM_CHANGE))
	{
		unGoodIndex=0;
		nGoodsCanBuyNum=0;
	}
	[Member(0)] 
	public uint unGoodIndex;
	[Member(1)] 
	public int nGoodsCanBuyNum;
}


/// <summary>
/// Root of the game-info family: every subclass sends LOGICMSG_GAMEINFO plus its own
/// MSGTARGETINFOTYPE value in msgtype.
/// </summary>
public class MSGS2C_TARGET_INFO : MSGLOGIC2C
{
    public MSGS2C_TARGET_INFO()
        : this(0)
    {
    }
    public MSGS2C_TARGET_INFO(byte type)
        : base((byte)LOGICMSG.LOGICMSG_GAMEINFO)
    {
        msgtype = type;
    }

    [Member(0)] 
    public byte msgtype;
}

// 玩家激活码信息
public class MSGS2C_PLAYER_INFO : MSGS2C_TARGET_INFO
{
    public MSGS2C_PLAYER_INFO()
        : base((byte)MSGTARGETINFOTYPE.MSG_GETACTIVECODE)
    {
        playerid = 0;
        num = 0;
    }
    [Member(0)]
    public uint playerid;

    /// <summary>
    /// Counts the bytes in data rather than structured entries.
    /// </summary>
    [Member(1, "data")]
  public int num;
    [Member(2)] 
    public byte [] data;
}

// 更新疲劳值
public class MSGS2C_TIREDCHANGED : MSGS2C_TARGET_INFO
{
    public MSGS2C_TIREDCHANGED()
        : base((byte)MSGTARGETINFOTYPE.MSG_TIREDCHANGED)
    {
		tiredValue=0;
    }

    [Member(0)] 
    public int tiredValue;
}



// 战斗力
public class MSGS2C_GETFIGHTPOWER : MSGS2C_TARGET_INFO
{
	/// <summary>
	/// Private like the other fight-power message, so only this class or reflection can create it.
	/// </summary>
	private MSGS2C_GETFIGHTPOWER() : base((byte)MSGTARGETINFOTYPE.MSG_GETFIGHTPOWER)
	{
		nTotalFightPower = 0;
		nRoleBaseFightPower = 0;
		nEquipBaseFightPower = 0;
		nEquipUpgradeFightPower = 0;
		nEquipRecastFightPower = 0;
		nEquipInlayFightPower = 0;
		nWingsFightPower = 0;
		nTitleFightPower = 0;
		nDaimonFightPower = 0;
		nPassivityFightPower = 0;
        nDragonFightPower = 0;
	}

	/// <summary>
	/// The total is sent as its own slot; nothing in this class computes it from the component
	/// values below.
	/// </summary>
	[Member(0)] public int nTotalFightPower;		// 总战力
	[Member(1)] public int nRoleBaseFightPower;		// 角色基础战力
	[Member(2)] public int nEquipBaseFightPower;		// 装备基础战力
	[Member(3)] public int nEquipUpgradeFightPower;	// 装备升级战力
	[Member(4)] public int nEquipRecastFightPower;	// 装备重铸战力
	[Member(5)] public int nEquipInlayFightPower;		// 装备镶嵌战力
	[Member(6)] public int nWingsFightPower;			// 翅膀战力
	[Member(7)] public int nTitleFightPower;			// 称号战力
	[Member(8)] public int nDaimonFightPower;			// 恶魔星星盘战力
	[Member(9)] public int nPassivityFightPower;		// 被动战力
	[Member(10)] public int nDragonFightPower;		    // 龙器战力
}

// 总战力
public class MSGS2C_TOTALFIGHTPOWER : MSGS2C_TARGET_INFO
{
	private MSGS2C_TOTALFIGHTPOWER() : base((byte)MSGTARGETINFOTYPE.MSG_GETTOTALFIGHTPOWER)
	{
		nTotalFightPower = 0;
	}

	[Member(0)] public int nTotalFightPower;		// 总战力
}



//运送系统
public class MSGS2C_EXPRESS : MSGLOGIC2C
{

    /// <summary>
    /// Root of the escort family: subclasses send LOGICMSG_EXPRESS with an emExpressMsg value in
    /// msgtype.
    /// </summary>
    public MSGS2C_EXPRESS()
        : this(0)
    {
    }
    public MSGS2C_EXPRESS(byte type)
        : base((byte)LOGICMSG.LOGICMSG_EXPRESS)
    {
        msgtype = type;
    }
    [Member(0)]
    public byte msgtype;
}

//最近可抢劫的玩家列表
public class ExpressInfo
{
    /// <summary>
    /// ExpressInfo serves both as a list element in MSGS2C_EXPRESS_LIST and as the single payload
    /// of MSGS2C_EXPRESS_GETPLAYERINFO; with no constructor, numbers start at 0 and strings at
    /// null.
    /// </summary>
    [Member(0)]
    public uint nPlayerID;

    [Member(1)]
    public uint nPlayerLevel;

    [Member(2, 128)]
    //名字
    public string szPlayerName;

    [Member(3, 128)]
    //家族名
    public string szFamilyName;

    [Member(4)]
    public uint nEnvoy;

    [Member(5)]
    //已被抢劫次数
    public uint nBeRobberyCount;

    [Member(6)]
    //最大抢劫次数
    public uint nMaxRobberyCount;

    [Member(7)]
    //运送任务结束时间
    public uint nEndTime;

    [Member(8)]
    //%的金钱
    public uint nRobberyGetGold;

    [Member(9)]
    //%的威望
    public uint nRobberyGetWeiwang;
}

//运送列表
public class MSGS2C_EXPRESS_LIST : MSGS2C_EXPRESS
{
    /// <summary>
    /// Only num is zeroed; the two per-day counts are not assigned and default to 0.
    /// </summary>
    public MSGS2C_EXPRESS_LIST()
        : base((byte)emExpressMsg.EXPRESS_LIST)
    {
        num = 0;
    }

    [Member(0)]
    public int nPerDayRefreshExpressCount;
    [Member(1)]
    public int nPerDayRefreshRobberyCount;

    /// <summary>
    /// The count sits in slot 2, after the two per-day counts, and its array follows in slot 3.
    /// </summary>
    [Member(2, "data")]
    public int num;
    [Member(3)]
    public ExpressInfo[] data;
}

//返回运送自己的总数据
public class MSGS2C_EXPRESS_SELF_INFO : MSGS2C_EXPRESS
{
    /// <summary>
    /// Only ucIsExpressing, nCurreentEnvoy, nExpressNeedTime, the two rewards and the two factors
    /// exist here; each starts at 0.
    /// </summary>
    public MSGS2C_EXPRESS_SELF_INFO()
        : base((byte)emExpressMsg.EXPRESS_SELF_INFO)
    {
        //是否正在运送
        ucIsExpressing = 0;
        //已经运送的时间
        nCurreentEnvoy = 0;
        nExpressNeedTime = 0;
        //运送的奖励
        nRewardGold = 0;
        nRewardWeiwang = 0;
        //加成乘积
        nRewardAddFactor = 0;
        //算计战力乘积
        nPowerAddFactor = 0;
    }

    [Member(0)]
    //是否正在运送
    public byte ucIsExpressing;

    [Member(1)]
    //已经运送的时间
    public uint nCurreentEnvoy;

    [Member(2)]
    public uint nExpressNeedTime;

    [Member(3)]
    //运送的奖励
    public uint nRewardGold;

    [Member(4)]
    public uint nRewardWeiwang;

    [Member(5)]
    //加成乘积
    public uint nRewardAddFactor;

    [Member(6)]
    //算计战力乘积
    public uint nPowerAddFactor;

};

//运送任务加速
public class MSGS2C_EXPRESS_SPEEDUP : MSGS2C_EXPRESS
{
    public MSGS2C_EXPRESS_SPEEDUP()
        : base((byte)emExpressMsg.EXPRESS_SPEEDUP)
    {
        nEndTime = 0;
    }
    [Member(0)]
    public uint nEndTime;

};

public class MSGS2C_EXPRESS_ADD_FIGHT_RESULT : MSGS2C_EXPRESS
{
    public MSGS2C_EXPRESS_ADD_FIGHT_RESULT()
        : base((byte)emExpressMsg.EXPRESS_ADD_FIGHT_RESULT)
    {
        nSrcPlayerID = 0;
        nDstPlayerID = 0;
        ucResult = 0; // 1：胜利 
        nGold = 0;
        nWeiwang = 0;
    }
    /// <summary>
    /// Source and target IDs come first, and their names follow in the same source-then-target
    /// order.
    /// </summary>
    [Member(0)]
    public uint nSrcPlayerID;
    [Member(1)]
    public uint nDstPlayerID;
    [Member(2, 128)]
    //src
    public string szSrcName;
    [Member(3, 128)]
    //dst
    public string szDstName;
    [Member(4)]
    public byte ucResult;
    [Member(5)]
    public uint nGold;
    [Member(6)]
    public uint nWeiwang;

};

//运送任务结束
public class MSGS2C_EXPRESS_END : MSGS2C_EXPRESS
{
    /// <summary>
    /// nEnvoy is not assigned here and keeps its default 0.
    /// </summary>
    public MSGS2C_EXPRESS_END()
        : base((byte)emExpressMsg.EXPRESS_END)
    {
        nRewardGold = 0;
        nRewardWeiwang = 0;
    }
    [Member(0)]
    //已经运送的时间
    public uint nEnvoy;
    [Member(1)]
    public uint nRewardGold;
    [Member(2)]
    public uint nRewardWeiwang;

};

//运送系统清除抢劫CD
public class MSGS2C_EXPRESS_CLEAR_ROBBERY_CD : MSGS2C_EXPRESS
{
    public MSGS2C_EXPRESS_CLEAR_ROBBERY_CD()
        : base((byte)emExpressMsg.EXPRESS_CLEAR_ROBBERY_CD)
    {
        nNextCanRobberyTime = 0;
    }
    [Member(0)]
    public uint nNextCanRobberyTime;
};

//执行抢劫
public class MSGS2C_EXPRESS_ROBBERY_PROC : MSGS2C_EXPRESS
{
    public MSGS2C_EXPRESS_ROBBERY_PROC()
        : base((byte)emExpressMsg.EXPRESS_ROBBERY_PROC)
    {
        playerid = 0;
        ucResult = 0;
        num = 0;
    }
    [Member(0)]
    public uint playerid;
    [Member(1)]
    /// <summary>
    ///         0:        没战斗
    ///         1:        src胜利
    ///         2:        dst胜利
    /// </summary>
    public byte ucResult;
    /// <summary>
    /// Counts the bytes of the trailing data array that follows ucResult.
    /// </summary>
    [Member(2, "data")]
  public int num;
    [Member(3)] 
    public byte [] data;
};

//查询玩家信息，在没抢劫次数时用于自己查看对方资料
public class MSGS2C_EXPRESS_GETPLAYERINFO : MSGS2C_EXPRESS
{
    /// <summary>
    /// No count field: data is a single ExpressInfo object and stays null until set.
    /// </summary>
    public MSGS2C_EXPRESS_GETPLAYERINFO()
        : base((byte)emExpressMsg.EXPRESS_GETPLAYERINFO)
    {
    }

    [Member(0)]
    public ExpressInfo data;
}

/// <summary>
/// Root of the title family, sending LOGICMSG_TITLE with a TITLEMSG value in msgtype.
/// </summary>
public class MSGS2C_TITLE : MSGLOGIC2C
{

    public MSGS2C_TITLE()
        : this(0)
    {
    }
    public MSGS2C_TITLE(byte type)
        : base((byte)LOGICMSG.LOGICMSG_TITLE)
    {
        msgtype = type;
    }

    [Member(0)]
    public byte msgtype;
}
//称号升级
public class MSGS2C_TITLE_UPGRADE : MSGS2C_TITLE
{
    public MSGS2C_TITLE_UPGRADE()
        : base((byte)TITLEMSG.TITLEMSG_UPGRADE)
    {
        nPlayerID = 0;
        nTitle = 0;
    }
    [Member(0)]
    public int nPlayerID;
    [Member(1)]
    public uint nTitle;
};

//称号礼包
public class MSGS2C_TITLE_REWARD : MSGS2C_TITLE
{
    public MSGS2C_TITLE_REWARD()
        : base((byte)TITLEMSG.TITLEMSG_REWARD)
    {
        nRet = 0;
    }
    [Member(0)]
    public int nRet;
};

///////////动作/////////////
//播放动画
public class MSGS2C_SHRAPPLAYACTION : MSGS2C_BASEMSG
{
    /// <summary>
    /// Action messages derive from MSGS2C_BASEMSG and pass ACTIONMSG_SHRAPPLAYACTION directly. The
    /// constructor assigns fields in a different order from their slots; the Member indices, not
    /// the assignment order, define the slot order.
    /// </summary>
    public MSGS2C_SHRAPPLAYACTION()
        : base((byte)ACTIONMSG.ACTIONMSG_SHRAPPLAYACTION)
    {
        nActionID = 0;
        needLoop = 0;
        type = 0;
        id = 0;
        millisecond = 0;
    }

    [Member(0)]
    public uint type;

    [Member(1)]
    public uint id;

    [Member(2)]
    public uint nActionID;

    [Member(3)]
    /// <summary>
    //是否循环
    /// </summary>
    public byte needLoop;

    [Member(4)]
    public uint millisecond;
};

// 剧情
public class MSGS2C_VIEW : MSGLOGIC2C
{

    /// <summary>
    /// Root of the plot family, sending LOGICMSG_PLOT with a VIEWMSG value in msgtype.
    /// </summary>
    public MSGS2C_VIEW()
        : this(0)
    {
    }
    public MSGS2C_VIEW(byte type)
        : base((byte)LOGICMSG.LOGICMSG_PLOT)
    {
        msgtype = type;
    }
    [Member(0)]
    public byte msgtype;
}

// 播放某话的剩余时间
public class MSGS2C_PLAYFREQUENCY : MSGS2C_VIEW
{
    public MSGS2C_PLAYFREQUENCY()
        : base((byte)VIEWMSG.VIEWMSG_DURATION)
    {
        nFrequency = 0;
        nSecond = 0;
    }

    [Member(0)]
    public int nFrequency;

    [Member(1)]
    public int nSecond;
};



public class MSGS2C_PLAYVIEW : MSGS2C_VIEW
{
    /// <summary>
    /// Private, so this class or reflection must create it.
    /// </summary>
    private MSGS2C_PLAYVIEW()
        : base((byte)VIEWMSG.VIEWMSG_REACH)
    {
        id = 0;
        nScriptID = 0;
    }
    [Member(0)]
    public uint id;
    [Member(1)]
    public int nScriptID;
}



//队伍，
public class MSGS2C_TEAM : MSGLOGIC2C
{

    /// <summary>
    /// Root of the team family, sending LOGICMSG_TEAM with the TEAMMSG value in byType.
    /// </summary>
    public MSGS2C_TEAM()
        : this(0)
    {
    }
    public MSGS2C_TEAM(byte type)
        : base((byte)LOGICMSG.LOGICMSG_TEAM)
    {
        byType = type;
    }

    [Member(0)]
    public byte byType;
}


//被邀请者以leader的身份同意邀请
public class MSGS2C_QUESTIFAGREED2JOINTEAM : MSGS2C_TEAM
{
    public MSGS2C_QUESTIFAGREED2JOINTEAM()
        : base((byte)TEAMMSG.TEAMMSG_QUESTIFAGREED2JOINTEAM)
    {
        dwReqUserID = 0;
    }
    [Member(0)]
    public uint dwReqUserID;
    [Member(1, 128)]
    public string szName;
}

//队长被邀请者发出的REQ--同意放此人入队
public class MSGS2C_QUESTIFAGREED2LETMEIN : MSGS2C_TEAM
{
    public MSGS2C_QUESTIFAGREED2LETMEIN()
        : base((byte)TEAMMSG.TEAMMSG_QUESTIFAGREED2LETMEIN)
    {
        dwReqUserID = 0;
    }

    [Member(0)]
    public uint dwReqUserID;
    [Member(1)]
    public string szName;
}

//增加一批成员,注意，第一个成员是自己！！
public class MSGS2C_ADDTEAMMEMBERLIST : MSGS2C_TEAM
{
    public MSGS2C_ADDTEAMMEMBERLIST()
        : base((byte)TEAMMSG.TEAMMSG_ADDTEAMMEMBERLIST)
    {
        num = 0;
        dwLeaderID = 0;
    }
    /// <summary>
    /// The count is a byte, so one message carries at most 255 members. It occupies slot 0 while
    /// its array occupies slot 2, with dwLeaderID between them.
    /// </summary>
    [Member(0, "data")]
    public byte num;

    [Member(1)]
    public uint dwLeaderID;

    [Member(2)]
    public  TeamMember   [] data;
}

/// <summary>
/// Wire entry for one member; the constructor sets szName to an empty string, so a new entry has no
/// null name.
/// </summary>
public class TeamMember
{
    public TeamMember()
    {
        szName = string.Empty;
        dwUserID = 0;
        dwCamp = 0;
        dwGender = 0;
        byOnline = 0;
    }
    [Member(0, 128)]
    //玩家名字
    public string szName;
    [Member(1)]
    public uint dwUserID;
    [Member(2)]
    public byte headid;
    [Member(3)]
    public uint dwCamp;
    [Member(4)]
    public uint dwGender;
    [Member(5)]
    public byte dwOccupation;
    [Member(6)]
    public byte byLevel;
    [Member(7)]
    public byte byOnline;

};

/// <summary>
/// Carries no Member attributes, so it is not itself a message. It joins a member's identity fields
/// with HP and map values that arrive in later updates.
/// </summary>
public class TeamMemberInfo
{
    public TeamMemberInfo()
    {
        szName = string.Empty;
        dwUserID = 0;
        dwCamp = 0;
        dwGender = 0;
        dwOccupation = 0;
        byLevel = 0;
        byOnline = 0;
        // Max HP starts at 1 while HP starts at 0, so a new entry reads as 0 of 1 until UpdateData
        // or UpdateRoomData fills both.
        wMaxHp = 1;
        wHP = 0;
        MapResID = 0;
	    headid = 0;
    }
    /// <summary>
    /// Copies only the identity fields. wMaxHp, wHP and MapResID are left alone, so calling this
    /// again on an existing entry keeps its last HP and map values.
    /// </summary>
    public void CopyData(TeamMember mem)
    {
        szName = mem.szName;
        dwUserID = mem.dwUserID;
        dwCamp = mem.dwCamp;
        dwGender = mem.dwGender;
        dwOccupation = mem.dwOccupation;
        byLevel = mem.byLevel;
        byOnline = mem.byOnline;
	    headid = mem.headid;
    }
    /// <summary>
    /// Does not compare updateMsg.dwMemberID with dwUserID; the caller must pick the matching entry
    /// first. For example, a message with dwMemberID 42 should be applied only to the entry whose
    /// dwUserID is 42.
    /// </summary>
    public void UpdateData(MSGS2C_UPDATETEAMMEMBERINFO updateMsg)
    {
        byLevel = updateMsg.byLevel;
        wHP = updateMsg.wHP;
        wMaxHp = updateMsg.MaxHp;
        MapResID = updateMsg.MapResID;
    }

    /// <summary>
    /// Takes level, HP and max HP from the team-war member message, narrowing nothing: each source
    /// field is assigned to the field of the same role.
    /// </summary>
    public void UpdateRoomData(MSGS2C_UPDATE_TEAMWAR_MEMBERINFO updateMsg)
    {
        byLevel = updateMsg.ucLevel;
        wHP = updateMsg.nHP;
        wMaxHp = updateMsg.nMaxHP;
        MapResID = updateMsg.nMemberID;
    }



    public string szName;
    public uint dwUserID;
    public byte headid;
    public uint dwCamp;
    public uint dwGender;
    public byte dwOccupation;
    public byte byLevel;
    public byte byOnline;

    public uint wMaxHp;
    public uint wHP;
    public uint MapResID;
}

//队员改变
public class MSGS2C_UPDATETEAMMEMBERINFO : MSGS2C_TEAM
{
    /// <summary>
    /// MaxHp is not assigned here and defaults to 0, which UpdateData would copy into wMaxHp as is.
    /// </summary>
    public MSGS2C_UPDATETEAMMEMBERINFO()
        : base((byte)TEAMMSG.TEAMMSG_UPDATETEAMMEMBERINFO)
    {
        dwMemberID = 0;
        byLevel = 0;
        wHP = 0;
        MapResID = 0;
    }
    [Member(0)]
    public uint dwMemberID;

    [Member(1)]    
    public byte byLevel;

    [Member(2)]   
    public uint wHP;

    [Member(3)]
    public uint MaxHp;

    [Member(4)]
    public uint MapResID;
}

//队员上线
public class MSGS2C_USERONLINE : MSGS2C_TEAM
{
    public MSGS2C_USERONLINE()
        : base((byte)TEAMMSG.TEAMMSG_USERONLINE)
    {
        id = 0;
    }
    [Member(0)]
    public uint id;
}



//队员下线
public class MSGS2C_USEROFFLINE : MSGS2C_TEAM
{
	/// <summary>
	/// Private, so this class or reflection must create it.
	/// </summary>
	private MSGS2C_USEROFFLINE()
		: base((byte)TEAMMSG.TEAMMSG_USEROFFLINE)
	{
		id=0;
	}
	[Member(0)] 
	public uint id;
}




//队长更换
public class MSGS2C_CHANGETEAMLEADER : MSGS2C_TEAM
{
    /// <summary>
    /// nNewLeaderID is not assigned and defaults to 0.
    /// </summary>
    public MSGS2C_CHANGETEAMLEADER()
        : base((byte)TEAMMSG.TEAMMSG_CHANGELEADER)
    {
    }
    [Member(0)]
    public uint nNewLeaderID;
}



//删除队员
public class MSGS2C_DELETETEAMMEMBER : MSGS2C_TEAM
{
    public MSGS2C_DELETETEAMMEMBER()
        : base((byte)TEAMMSG.TEAMMSG_DELETETEAMMEMBER)
    {
    }
    [Member(0)]
    public uint id;

}


//删除队伍
public class MSGS2C_DELETETEAM : MSGS2C_TEAM
{
    public MSGS2C_DELETETEAM()
        : base((byte)TEAMMSG.TEAMMSG_DELETETEAM)
    {
    }
    [Member(0)]
    public uint id;
}


















// 装备打孔//装备镶嵌//宝石摘取
public class MSGS2C_INLAY : MSGLOGIC2C
{

    /// <summary>
    /// Root of the inlay family, sending LOGICMSG_INLAY with an INLAYMSG value in msgtype.
    /// </summary>
    public MSGS2C_INLAY()
        : this(0)
    {
    }
    public MSGS2C_INLAY(byte type)
        : base((byte)LOGICMSG.LOGICMSG_INLAY)
    {
        msgtype = type;
    }
    [Member(0)]
    public byte msgtype;
}



// 装备打孔//装备镶嵌//宝石摘取
public class MSGS2C_INLAY_RESULT : MSGS2C_INLAY
{
    public MSGS2C_INLAY_RESULT()
		: base((byte)INLAYMSG.INLAYMSG_RESULT)
	{
		nOperType=0;
        nResult = 0;
	}

	[Member(0)] 
	public byte nOperType;		// 0 打孔 1 镶嵌 2 摘除
	[Member(1)]
	public byte nResult;
}




/// <summary>
/// Root of the wings family, sending LOGICMSG_WINGS with a WINGSMSG value in msgtype.
/// </summary>
public class MSGS2C_WINGS : MSGLOGIC2C
{

    public MSGS2C_WINGS()
        : this(0)
    {
    }
    public MSGS2C_WINGS(byte type)
        : base((byte)LOGICMSG.LOGICMSG_WINGS)
    {
        msgtype = type;
    }
    [Member(0)]
    public byte msgtype;
}



public class MSGS2C_WINGS_UPGRADE : MSGS2C_WINGS
{
    public MSGS2C_WINGS_UPGRADE()
		: base((byte)WINGSMSG.WINGSMSG_UPGRADE)
	{
		nWingsExp=0;
	}

	[Member(0)] 
	public uint nWingsExp;
}


/// <summary>
/// Pairs a player ID with that player's wings value under the NOTIFY_UPGRADED subtype.
/// </summary>
public class MSGS2C_WINGS_UPGRADE_STAR : MSGS2C_WINGS
{
    public MSGS2C_WINGS_UPGRADE_STAR()
		: base((byte)WINGSMSG.WINGSMSG_NOTIFY_UPGRADED)
	{
		nPlayerID=0;
		nWings=0;
	}

	[Member(0)] 
	public uint nPlayerID;
	[Member(1)] 
	public uint nWings;
}


public class MSGS2C_WINGS_CHANGE_STATE : MSGS2C_WINGS
{
    public MSGS2C_WINGS_CHANGE_STATE()
		: base((byte)WINGSMSG.WINGSMSG_NOTIFY_STATECHANGED)
	{
		nPlayerID=0;
		nWingsState=0;
	}

	[Member(0)] 
	public uint nPlayerID;
	[Member(1)] 
	public byte nWingsState;		// 0 :关闭, 1 :开启
}





//系统设置
public class MSGS2C_SYSSETTING : MSGLOGIC2C
{

    /// <summary>
    /// Root of the settings family, sending LOGICMSG_SYSSETTING with the given subtype in msgtype.
    /// </summary>
    public MSGS2C_SYSSETTING()
        : this(0)
    {
    }
    public MSGS2C_SYSSETTING(byte type)
        : base((byte)LOGICMSG.LOGICMSG_SYSSETTING)
    {
        msgtype = type;
    }
    [Member(0)]
    public byte msgtype;
}
