/*
 * Defines fixed-layout message bodies: each class lists public fields tagged with Member
 * attributes whose first argument numbers them in declared order, and each constructor passes a
 * table code to its base and zeroes its scalars. Messages are grouped under the bases
 * MSGS2C_SKILL, MSGS2C_SCRIPT, MSGS2C_MATCHROOM and MSGS2C_BACKPACK. Each group base sends one
 * fixed group code to MSGLOGIC2C and stores the subclass's own code in msgtype, so those messages
 * carry two codes. Variable-length tails pair a count field with an array whose field name appears
 * as the count's attribute string. Three classes decode a byte tail into text with
 * CONST.MyEncoding.
 */
using System;

using UnityEngine;
using LitJson;

/// <summary>
/// Carries a string-table id, a notify type and a uint color, followed by a byte tail that parpms
/// turns into text.
/// </summary>
public class MSGS2C_STRINGTABLEFORMATNOTIFY : MSGS2C_BASEMSG
{
    [Member(0)] public byte notifyType;
    [Member(1)] public int stringid;
    [Member(2)] public uint color;
    /// <summary>
    /// The "data" argument links num to the data field declared next. parpms reads num as a byte
    /// total and decodes all of it except the last 4 bytes.
    /// </summary>
    [Member(3, "data")] public int num;
    [Member(4)] public byte[] data;
    
    /// <summary>
    /// num and data are not assigned here, so a fresh instance has num 0 and data null until it is
    /// filled.
    /// </summary>
    public MSGS2C_STRINGTABLEFORMATNOTIFY()
        : base(MSG_BODYLENTABLE.STC_STRINGTABLEFORMATNOTIFY)
    {
        notifyType = 0;
        stringid = 0;
        color = 0;
    }

    /// <summary>
    /// Decodes the first num - 4 bytes of data with CONST.MyEncoding. For example, num = 20 decodes
    /// bytes 0 through 15.
    /// </summary>
    public string parpms
    {
        get
        {
            if (data != null){
                // When num is below 4 the count is negative and Encoding.GetString throws
                // ArgumentOutOfRangeException. It also throws when num - 4 exceeds data.Length. A
                // null data skips this and yields string.Empty.
                return CONST.MyEncoding.GetString(data, 0, num - 4);
            }

            return string.Empty;

        }
    }
}
/// <summary>
/// Pairs a player id and a goods id with a byte tail. Nothing in this class reads or decodes data.
/// </summary>
public class MSGS2C_UPDATEGOODSPROPALL : MSGS2C_BASEMSG
{
    [Member(0)] public uint nPlayerID;
    [Member(1)] public uint nGoodsID;
    [Member(2, "data")] public int num;
    [Member(3)] public byte[] data;
    /// <summary>
    /// Zeroes the two ids and num on one line. data stays null.
    /// </summary>
    public MSGS2C_UPDATEGOODSPROPALL() : base(MSG_BODYLENTABLE.STC_UPDATEGOODSPROPALL){ nPlayerID = 0; nGoodsID = 0; num = 0; }
}

/// <summary>
/// Death notice holding actor and target type/id pairs, two byte flags, a final x/z position, a
/// delay and a byte tail.
/// </summary>
public class MSGS2C_ATKDEAD : MSGS2C_BASEMSG
{
	[Member(0)] public int  nActorType;
	[Member(1)] public int  nActorID;
	[Member(2)] public int  nTargType;
	[Member(3)] public int  nTargetID;
	[Member(4)] public byte cDeathType;
	[Member(5)] public byte cNeedFly;
	/// <summary>
	/// nFinalX and nFinalZ are float fields, so the final position can hold fractional values.
	/// </summary>
	[Member(6)] public float  nFinalX;
	[Member(7)] public float  nFinalZ;
	[Member(8)] public uint   unDelayTime;
	[Member(9, "data")] public int  num;
	[Member(10)] public byte[] data;

    public MSGS2C_ATKDEAD() : base(MSG_BODYLENTABLE.STC_DEATH)
    {
		nActorType = 0;
		nActorID = 0;
		
		nTargType = 0;
		nTargetID = 0;
		
		cDeathType = 0;
		cNeedFly = 0;

		nFinalX = 0;
		nFinalZ = 0;
        unDelayTime = 0;
		num = 0;
	}
}
/// <summary>
/// Derives from MSGS2C_SKILL, so SM_SKILLATKDEAD becomes msgtype while the base sends SM_SKILL. Its
/// Member indices restart at 0 beside the base's own Member(0) msgtype.
/// </summary>
public class MSGS2C_SKILLATKDEAD : MSGS2C_SKILL
{
	[Member(0)] public int  nCasterType;				
	/// <summary>
	/// Here the ids are uint while the two type fields are int.
	/// </summary>
	[Member(1)] public uint nCasterID;				
	[Member(2)] public int  nTargetType;
	[Member(3)] public uint nTargetID;
	[Member(4)] public uint unDelayTime;

    public MSGS2C_SKILLATKDEAD()
        : base(SKL_BODYLENTABLE.SM_SKILLATKDEAD)
    {
		nCasterType = 0;				
		nCasterID = 0; 				
		nTargetType = 0;
		nTargetID = 0;
        unDelayTime = 0;
	}
}


//对玩家 隐藏/显示 UI 进度条
public class MSGS2C_PROGRESSBAR : MSGS2C_BASEMSG
{
	[Member(0)] public int          nShapeType;			//生物类型
	[Member(1)] public uint         nShapeID;				//生物ID
	[Member(2)] public int          nLastTime;  			//持续时间
	/// <summary>
	/// nActionID, nLoop and nBarNameIndex are plain ints with no count linkage.
	/// </summary>
	[Member(3)] public int			nActionID;
    [Member(4)] public int			nLoop;
    [Member(5)] public int          nBarNameIndex;
    public MSGS2C_PROGRESSBAR()
        : base(MSG_BODYLENTABLE.STC_PROGRESSBAR)
    {
        nShapeType = 0;			//生物类型
        nShapeID = 0;				//生物ID
        nLastTime = 0;  			//持续时间
        nActionID = 0;
        nLoop = 0;
        nBarNameIndex = 0;
    }
}

/// <summary>
/// Revive notice carrying the target's type and id, HP and MP values and an action code.
/// </summary>
public class MSGS2C_RELIVE : MSGS2C_BASEMSG
{
	[Member(0)] public int   nTargType;	
	[Member(1)] public int   nTargetID;	
	[Member(2)] public int   nHP;	
	[Member(3)] public int   nMP;	
	[Member(4)] public int nAction;

    /// <summary>
    /// This constructor casts STC_RELIVE to byte before passing it. Several classes here do the
    /// same, while others pass the table value uncast.
    /// </summary>
    public MSGS2C_RELIVE():base((byte)MSG_BODYLENTABLE.STC_RELIVE)
    {
		nTargType = 0;			//目标类型
		nTargetID = 0;			//目标ID
		nHP = 0;
		nMP = 0;
		nAction = 0;
	}
}


/// <summary>
/// Holds ten int members, indexed 0 through 9: actor and target ids, then destination and current
/// pairs for HP, MP and EP.
/// </summary>
public class MSGS2C_RESTORE : MSGS2C_BASEMSG
{
	[Member(0)] public int  nActorType;	
	[Member(1)] public int  nActorID;	
	[Member(2)] public int  nTargType;	
	[Member(3)] public int  nTargetID;	
	[Member(4)] public int	nDestHp;
	[Member(5)] public int	nCurHp;
	[Member(6)] public int	nDestMp;
	[Member(7)] public int	nCurMp;
	[Member(8)] public int	nDestEp;
	[Member(9)] public int	nCurEp;
    public MSGS2C_RESTORE()
        : base(MSG_BODYLENTABLE.STC_RESTORE)
    {
		nActorType = 0;
		nActorID = 0;
		
		nTargType = 0;
		nTargetID = 0;

		nDestHp = 0;
		nCurHp = 0;
		
		nDestMp = 0;
		nCurMp = 0;
		
		nDestEp = 0;
		nCurEp = 0;

	}  
}

/// <summary>
/// cResult and nFailtype report the outcome. qUseTime is an unsigned 64-bit value.
/// </summary>
public class MSGS2C_PLAYERUSEGOOD : MSGS2C_BASEMSG
{
	[Member(0)] public byte cResult;
	[Member(1)] public int nPlayerID;	
	[Member(2)] public int nFailtype;	
	[Member(3)] public UInt32 unGoodIndex;
	[Member(4)] public UInt64 qUseTime;

    /// <summary>
    /// Fields are assigned in a different order from their Member indices. The Member indices, not
    /// assignment order, number the fields.
    /// </summary>
    public MSGS2C_PLAYERUSEGOOD()
        : base(MSG_BODYLENTABLE.STC_PLAYERUSEGOOD)
    {
		cResult = 0;
		nPlayerID = 0;
		unGoodIndex = 0;
		nFailtype = 0;
		qUseTime = 0;
	}
}

/// <summary>
/// Reports a variable-length list of S_Proper type/value pairs for one target. The isShow flag is
/// sent as an int.
/// </summary>
public class MSGS2C_PROPERTIESCHANGED : MSGS2C_BASEMSG
{
    /// <summary>
    /// Each element has its own Member-numbered layout: an int type followed by a float _value.
    /// </summary>
    public struct S_Proper
    {
        [Member(0)] public int type;  //此处不能使用enum数据类型
        [Member(1)] public float _value;
    }

	[Member(0)] public int nTargType;	
	[Member(1)] public int nTargetID;	

	[Member(2)] public int isShow;				
	/// <summary>
	/// Here num is linked to an array of S_Proper structs, not bytes.
	/// </summary>
	[Member(3, "data")] public int num;
	[Member(4)] public S_Proper[] data;

    public MSGS2C_PROPERTIESCHANGED()
        : base(MSG_BODYLENTABLE.STC_PROPERTIESCHANGED)
    {
		nTargType = 0;
		nTargetID = 0; 	
		isShow = 0;
		num = 0;
	}
};
/// <summary>
/// Updates a named variable. The constructor sets only nType, so szVarName and szValue stay null
/// until filled.
/// </summary>
public class MSGS2C_UPDATESCRIPTVAR : MSGS2C_BASEMSG
{
	[Member(0)]     public int  nType;	
	/// <summary>
	/// The second argument, 512, is a size given on the string fields, in place of a linked count
	/// field.
	/// </summary>
	[Member(1,512)] public String szVarName;
	[Member(2,512)] public String szValue;

    public MSGS2C_UPDATESCRIPTVAR()
        : base((byte)MSG_BODYLENTABLE.STC_UPDATESCRIPTVAR)
    {
        nType = 0;
    }
}

public class MSGS2C_CHANGEMODEL : MSGS2C_BASEMSG
{
	[Member(0)] public int    nTargType;	
	[Member(1)] public int    nTargetID;	
    [Member(2)] public int nModelID;
    /// <summary>
    /// ucHumanAction is a single byte sent after the int model id.
    /// </summary>
    [Member(3)] public byte ucHumanAction;

    public MSGS2C_CHANGEMODEL()
        : base((byte)MSG_BODYLENTABLE.STC_CHANGEMODEL)
    {
        nTargType = 0;
        nTargetID = 0;
        nModelID = 0;
        ucHumanAction = 0;
    }
}

//刷新任务npc 头顶任务标志
public class MSGS2C_RETOUCHQUESTNPC : MSGS2C_BASEMSG
{
    /// <summary>
    /// Single uint field. It is the only member of this message.
    /// </summary>
    [Member(0)] public uint npcID;

    public MSGS2C_RETOUCHQUESTNPC()
        : base((byte)MSG_BODYLENTABLE.STC_RETOUCHQUESTNPC)
    {
        npcID = 0;
    }
}

/// <summary>
/// Group base for skill messages. It hands SKL_BODYLENTABLE.SM_SKILL to MSGLOGIC2C and keeps the
/// subclass code in msgtype at Member(0).
/// </summary>
public class MSGS2C_SKILL :MSGLOGIC2C
{
	[Member(0)] public byte msgtype;

    /// <summary>
    /// Chains to the byte constructor with 0, so a default instance has msgtype 0.
    /// </summary>
    public MSGS2C_SKILL()
        : this((byte)0)
    {
        
    }

    /// <summary>
    /// The base always receives SM_SKILL, whatever type is passed in. Only msgtype changes between
    /// subclasses.
    /// </summary>
    public MSGS2C_SKILL(byte type)
        : base((byte)SKL_BODYLENTABLE.SM_SKILL)
    {
        msgtype = type;
    }
};

//掌握技能
public class MSGS2C_PLAYERADDSKILL : MSGS2C_BASEMSG
{
	[Member(0)] public int nSkillID;	
	[Member(1)] public int nSkillLevel;	
	[Member(2)] public int nSkillCD;	
	/// <summary>
	/// nRangeMin and nRangeMax are float fields, while nSkillCD is an int.
	/// </summary>
	[Member(3)] public float nRangeMin;	
	[Member(4)] public float nRangeMax;	

    public MSGS2C_PLAYERADDSKILL()
        : base(MSG_BODYLENTABLE.STC_PLAYERADDSKILL)
    {
		nSkillID = 0;
		nSkillLevel = 0;
		nSkillCD = 0;
		nRangeMin = 0;
		nRangeMax = 0;

	}
};

////技能变化
public class MSGS2C_SKILLCHANGE : MSGS2C_BASEMSG
{
    /// <summary>
    /// nTragType and nTragetID are named as they stand. The uint unHp, unMp and unEp and the byte
    /// uLevel come before the num/data tail.
    /// </summary>
    [Member(0)] public int nTragType;
    [Member(1)] public int nTragetID;	
    [Member(2)] public uint unHp;
    [Member(3)] public uint unMp;
    [Member(4)] public uint unEp;
    [Member(5)] public byte uLevel;
    [Member(6, "data")] public int num;
    [Member(7)] public byte[] data;

    public MSGS2C_SKILLCHANGE()
        : base(MSG_BODYLENTABLE.STC_SKILLCHANGE)
    {
        nTragType = 0;
        nTragetID = 0;
        unHp = 0;
        unMp = 0;
        unEp = 0;
        num = 0;
        uLevel = 0;
    }
};

////学会一个技能
public class MSGS2C_LEARN_SKILL : MSGS2C_SKILL
{	
	/// <summary>
	/// The base receives SM_SKILL_LEARN as msgtype.
	/// </summary>
	[Member(0)] public int          nSkillID;	
	[Member(1)] public int          nNewLevel;

    public MSGS2C_LEARN_SKILL():base((byte)SKL_BODYLENTABLE.SM_SKILL_LEARN)
    {
		nSkillID = 0;
		nNewLevel = 0;
	}
};


//技能开始执行
public class MSGS2C_BEGINSKILL : MSGS2C_SKILL
{
	[Member(0)] public int          nSkillID;				//技能ID
	[Member(1)] public int          nSkillLevel;				//技能等级
	[Member(2)] public int          nCasterType;				//施法者类型
	[Member(3)] public UInt32       nCasterID;				//施法者ID
	[Member(4)] public int          nTargetType;				//主目标类型
	[Member(5)] public UInt32       nTargetID;				//主目标ID
	/// <summary>
	/// nSkillUseTime is an unsigned 64-bit field, the only member here wider than 32 bits.
	/// </summary>
	[Member(6)] public UInt64 nSkillUseTime;

    public MSGS2C_BEGINSKILL()
        : base((byte)SKL_BODYLENTABLE.SM_SKILLBEGIN)
    {
        nSkillID = 0;			//技能ID
        nSkillLevel = 0;			//技能等级
        nCasterType = 0;			//施法者类型
        nCasterID = 0;			//施法者ID
        nTargetType = 0;			//主目标类型
        nTargetID = 0;			//主目标ID
        nSkillUseTime = 0; 
    }
};

public class MSGS2C_SKILLHURTRESULT : MSGS2C_SKILL
{
	[Member(0)] public int nCasterType ;
	[Member(1)] public UInt32 nCasterID ;
	[Member(2)] public int nTargetType ;
	[Member(3)] public UInt32 nTargetID ;
	/// <summary>
	/// nFinalHP and nFinalMP are unsigned, while nHpHurt and nMpHurt below are signed ints that can
	/// hold negative values.
	/// </summary>
	[Member(4)] public UInt32 nFinalHP ;
	[Member(5)] public UInt32 nFinalMP ;
	[Member(6)] public int nSkillID ;
	[Member(7)] public int nSkillLevel ;
	[Member(8)] public byte ucDodge ;		// 是否躲避
	[Member(9)] public byte ucCt ;
	[Member(10)] public UInt32 unDelayTime ;	//延时时间
	[Member(11)] public int nDemgeType ;
	[Member(12)] public int nHpHurt ;	// HP改变，伤害的话是负数，加血的话为正数。
	[Member(13)] public int nMpHurt ;	// MP改变
    /// <summary>
    /// ucHarmabsorb is the last of the fifteen members, indexed 0 through 14.
    /// </summary>
    [Member(14)] public byte ucHarmabsorb;
    public MSGS2C_SKILLHURTRESULT()
        : base((byte)SKL_BODYLENTABLE.SM_SKILLHURTRESULT)
    {
        nCasterType = 0;
        nCasterID = 0;
        nTargetType = 0;
        nTargetID = 0;
        nFinalHP = 0;
        nFinalMP = 0;
        nSkillID = 0;
        nSkillLevel = 0;
        ucDodge = 0;		// 是否躲避
        ucCt = 0;
        unDelayTime = 0;	//延时时间
        nDemgeType = 0;
        nHpHurt = 0;	// HP改变，伤害为负数，治疗正数
        nMpHurt = 0;	// MP改变
        ucHarmabsorb = 0;
    }
};

public class MSGS2C_SKILLUSEN : MSGS2C_SKILL
{
    [Member(0)] public uint nPlayerId;
    [Member(1)] public uint nSkillId;
    [Member(2)] public uint uActionId;
    /// <summary>
    /// num is a uint linked to "targets", naming the SkillAttactTargets array below rather than a
    /// data field.
    /// </summary>
    [Member(3, "targets")] public uint num;
    [Member(4)] public SkillAttactTargets[] targets;

    public MSGS2C_SKILLUSEN()
        : base((byte)SKL_BODYLENTABLE.SM_SKILLUSEN)
    {
        nPlayerId=0;
        nSkillId=0;
        uActionId=0;
        num = 0;
    }

}

public class MSGS2C_SKILLEND : MSGS2C_SKILL
{
	[Member(0)] public int        nSkillID;			//技能ID
	[Member(1)] public int        nSkillLevel;				//技能等级
	[Member(2)] public int        nCasterType;				//施法者类型
	[Member(3)] public UInt32     nCasterID;				//施法者ID



    public MSGS2C_SKILLEND()
        : base((byte)SKL_BODYLENTABLE.SM_SKILLEND)
    {
        nSkillID = 0;			//技能ID
        nSkillLevel = 0;			//技能等级
        nCasterType = 0;			//施法者类型
        nCasterID = 0;			//施法者ID
    }
};

/// <summary>
/// A class, not a struct. A new SkillAttactTargets[n] array holds null elements until each is
/// assigned.
/// </summary>
public class SkillAttactTargets
{	
    [Member(0)] public uint nTargetType;
    [Member(1)] public uint nTargetID;
}

/// <summary>
/// Names one skill whose cooldown is cleared.
/// </summary>
public class MSGS2C_CLEARSKILLCOOLDOWN : MSGS2C_BASEMSG
{
    [Member(0)] public int nSkillID;

    public MSGS2C_CLEARSKILLCOOLDOWN()
        : base((byte)MSG_BODYLENTABLE.STC_CLEARSKILLCOOLDOWN)
    {
        nSkillID = 0;
    }
}

/// <summary>
/// Gives the target both as a type/id pair and as int X/Y coordinates, followed by action, skill id
/// and level.
/// </summary>
public class MSGS2C_FIREBASESKILL : MSGS2C_BASEMSG
{
    [Member(0)] public uint playerid;
    [Member(1)] public int nTargetType;
    [Member(2)] public int nTargetID;
    [Member(3)] public int nTargetX;
    [Member(4)] public int nTargetY;

    [Member(5)] public int nAction;
    [Member(6)] public int nSkillID;
    [Member(7)] public int nSkillLevel;

    public MSGS2C_FIREBASESKILL()
        : base((byte)MSG_BODYLENTABLE.STC_FIREBASESKILL)
    {
        playerid = 0;

        nTargetType = 0;
        nTargetID = 0;

        nTargetX = 0;
        nTargetY = 0;

        nAction = 0;
        nSkillID = 0;
        nSkillLevel = 0;

    }
}

public class MSGS2C_ATKBREAK : MSGS2C_BASEMSG
{
	[Member(0)] public int nActorType;				//攻击者类型
	[Member(1)] public int nActorID;				//攻击者ID
	[Member(2)] public int nTargType;				//目标类型
	[Member(3)] public int nTargetID;				//目标ID
	[Member(4)] public int nFinalHP;				//目标最后的hp值
	[Member(5)] public int nSkillID;				//技能id
	/// <summary>
	/// nSkillLevel is a byte, so levels range 0 to 255.
	/// </summary>
	[Member(6)] public byte nSkillLevel;			//技能等级
	[Member(7)] public byte ucDodge;				//攻击者是否躲避
	[Member(8)] public byte ucMiss;					//攻击者是否导致攻击目标miss
	[Member(9)] public byte ucBlockDown;			//是否格挡
	[Member(10)] public byte ucCritical;			//是否产生爆击伤害
	/// <summary>
	/// unDelayTime is a ushort, so the delay ranges 0 to 65535.
	/// </summary>
	[Member(11)] public ushort unDelayTime;			//延时时间
	/// <summary>
	/// unHarmAbosorbed is a signed int, unlike the byte flags above it.
	/// </summary>
	[Member(12)] public int unHarmAbosorbed;		//吸血

	[Member(13, "data")] public int num;
	[Member(14)] public byte[] data;

    public MSGS2C_ATKBREAK()
        : base((byte)MSG_BODYLENTABLE.STC_ATKBREAK)
    {
		nActorType = 0;
		nActorID = 0;
		nTargType = 0;
		nTargetID = 0;
		nFinalHP = 0;
		nSkillID = 0;
		nSkillLevel = 0;	
		ucDodge = 0;
		ucMiss = 0;
		ucBlockDown = 0;
		ucCritical = 0;
		unDelayTime = 0;
		num = 0;
		unHarmAbosorbed = 0;
	}
}

////增加一个任务 小包
public class MSGS2C_QUESTADD : MSGS2C_NEWROLEQUEST
{
    /// <summary>
    /// Quest messages derive from MSGS2C_NEWROLEQUEST and pass NOVICEQUEST_MSGBODYLENTABLE codes
    /// cast to byte.
    /// </summary>
    [Member(0)] public int nGroupID;
    [Member(1, "data")] public int num;
    [Member(2)] public byte[] data;

    public MSGS2C_QUESTADD()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_QUESTADD)
    {
        nGroupID = 0;
        num = 0;
    }
}

//完成一个任务
public class MSGS2C_QUESTCOMPLETE : MSGS2C_NEWROLEQUEST
{
    [Member(0)] public int nGroupID;
    [Member(1)] public int nQuestID;

    /// <summary>
    /// With no access modifier this constructor is private, so only code in the class or reflection
    /// can call it.
    /// </summary>
    MSGS2C_QUESTCOMPLETE()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_COMPLETEQUEST)
    {
        nGroupID = 0;
        nQuestID = 0;
    }
}

public class MSGS2C_QUESTREMOVE : MSGS2C_NEWROLEQUEST
{
    /// <summary>
    /// Names a quest by group and quest id to remove it.
    /// </summary>
    [Member(0)] public int nGroupID;
    [Member(1)] public int nQuestID;

    public MSGS2C_QUESTREMOVE()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_REMOVEQUEST)
    {
        nGroupID = 0;
        nQuestID = 0;
    }
}

////更新任务变量
public class MSGS2C_UPDATEQUESTVAR : MSGS2C_NEWROLEQUEST
{
	[Member(0)] public int nGroupID;			
	[Member(1)] public int nQuestID;			
	[Member(2)] public int nValue;		
	/// <summary>
	/// Member(3) has no array name, so num is an ordinary int field here, left at 0.
	/// </summary>
	[Member(3)] public int num;	
	[Member(4,128)] public string szValName 	 ;

    public MSGS2C_UPDATEQUESTVAR()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_QUESTUPDATE)
    {
        // Sets szValName to string.Empty, so an unfilled instance has an empty name rather than
        // null, unlike MSGS2C_UPDATESCRIPTVAR.
        szValName = string.Empty;
        nGroupID = 0;
        nQuestID = 0;
        nValue = 0;
    }
} 

public class MSGS2C_SHELLQUESTOUT : MSGS2C_NEWROLEQUEST
{
    [Member(0)] public int nGroupID;
    [Member(1)] public int nQuestID;

    public MSGS2C_SHELLQUESTOUT()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_SHELLQUESTOUT)
    {
        nGroupID = 0;
        nQuestID = 0;
    }
};

////任务失败
public class MSGS2C_QUESTFAILED : MSGS2C_NEWROLEQUEST
{
	[Member(0)] public int nGroupID;			
	[Member(1)] public int nQuestID;			

    public MSGS2C_QUESTFAILED() : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_QUESTFAILED)
    {
		nGroupID = 0;
		nQuestID = 0;

	}
};

////增加一个任务组
public class MSGS2C_QUESTADDGROUP : MSGS2C_NEWROLEQUEST
{
	[Member(0)] public int nGroupID;			
	[Member(1)] public int nSubQuestCount;		
	/// <summary>
	/// startTime is an unsigned 64-bit value. szGroupName carries the size argument 128.
	/// </summary>
	[Member(2)] public UInt64 startTime;
	[Member(3,128)] public string szGroupName;

    /// <summary>
    /// Private constructor, callable only from inside the class or by reflection.
    /// </summary>
    private MSGS2C_QUESTADDGROUP()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_ADDQUESTGROUP)
    {
		nGroupID = 0;
		nSubQuestCount = 0;
		startTime = 0;
        szGroupName = string.Empty;
	}
};

////删除一个任务组小包
public class MSGS2C_GROUPSHELLOUT : MSGS2C_NEWROLEQUEST
{
	/// <summary>
	/// Carries only a group id. The code passed is STC_REMOVEQUESTGROUP.
	/// </summary>
	[Member(0)] public int nGroupID;

    public MSGS2C_GROUPSHELLOUT()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_REMOVEQUESTGROUP)
    {
		nGroupID = 0;
	}
};

public class MSGS2C_NPCLISTANSWER : MSGS2C_BASEMSG
{
    /// <summary>
    /// This message is only a count and a byte tail.
    /// </summary>
    [Member(0, "data")] public int num;
    [Member(1)] public byte[] data;

    public MSGS2C_NPCLISTANSWER()
        : base((byte)MSG_BODYLENTABLE.STC_NPCLISTANSWER)
    {
        num = 0;
    }
}

////通知客户端任务详细信息
public class MSGS2C_QUESTDETAIL_V2 : MSGS2C_NEWROLEQUEST
{
    [Member(0)] public uint groupID;
    [Member(1)] public uint questID;
    /// <summary>
    /// num is a uint linked to data. The constructor does not assign it, so it starts at 0.
    /// </summary>
    [Member(2, "data")] public uint num;
    [Member(3)] public byte[] data;

    public MSGS2C_QUESTDETAIL_V2()
        : base((byte)NOVICEQUEST_MSGBODYLENTABLE.STC_QUESTDETAIL_V2)
    {
        groupID = 0;
        questID = 0;
        
    }
};

/// <summary>
/// Group base for script messages. The same two-code pattern as MSGS2C_SKILL applies, with
/// SPT_BODYLENTABLE.SM_SPT as the group code.
/// </summary>
public class MSGS2C_SCRIPT : MSGLOGIC2C
{
    [Member(0)] public byte msgtype;

    public MSGS2C_SCRIPT()
        : this((byte)0)
    {
        
    }

    public MSGS2C_SCRIPT(byte type)
        : base((byte)SPT_BODYLENTABLE.SM_SPT)
    {
        msgtype = type;
    }
};

//在客户端显示脚本定义的对话框
public class MSGS2C_SCRIPT_MSGBOX : MSGS2C_SCRIPT
{
    [Member(0)] public int  nScriptID;	
    [Member(1)] public int  nBoxtype;
    [Member(2)] public int  nContextIndex;
	[Member(3)] public int nTime;
	/// <summary>
	/// nParam is an int array with second argument 5 and no count field naming it, unlike data
	/// below.
	/// </summary>
	[Member(4,5)] public int[] nParam;
	[Member(5,128)] public string szParam;

    [Member(6, "data")] public int num;
    [Member(7)] public byte[] data;

    public MSGS2C_SCRIPT_MSGBOX()
        : base((byte)SPT_BODYLENTABLE.SM_SPT_MSGBOX)
    {
        nScriptID = 0;
        nBoxtype = 0;
        nContextIndex = 0;

        nTime = 0;
    }

    /// <summary>
    /// Decodes the first num - 4 bytes of data. For example, num = 12 decodes 8 bytes. Null data
    /// gives an empty string.
    /// </summary>
    public string strParams
    {
        get
        {
            if (data != null)
            {
                // A num below 4, or num - 4 larger than data.Length, makes GetString throw
                // ArgumentOutOfRangeException.
                return CONST.MyEncoding.GetString(data, 0, num - 4);
            }

            return string.Empty;

        }
    }
}

public class MSGS2C_SCRIPT_OPEN_INTERFACE : MSGS2C_SCRIPT
{
    /// <summary>
    /// Carries one int selecting the interface type.
    /// </summary>
    [Member(0)] public int nType;
    
    public MSGS2C_SCRIPT_OPEN_INTERFACE()
        : base((byte)SPT_BODYLENTABLE.SM_SPT_OPEN_INTERFACE)
    {
        nType = 0;
    }
}

public class MSGS2C_SCRIPT_GETGOODSTIP : MSGS2C_SCRIPT
{
    [Member(0)] public int nTitleID;
    [Member(1,128)] public string szTitle;
    [Member(2, "data")] public int num;
    /// <summary>
    /// data is an array of ServerShowGood instances, linked to num.
    /// </summary>
    [Member(3)] public ServerShowGood[] data;
    public MSGS2C_SCRIPT_GETGOODSTIP()
        : base((byte)SPT_BODYLENTABLE.SM_SPT_GETGOODSTIP)
    {
        nTitleID = 0;
        num = 0;
    }
}

/// <summary>
/// A goods index and count pair. The constructor zeroes both.
/// </summary>
public class ServerShowGood
{
    [Member(0)] public int nGoodsIndex;
    [Member(1)] public int nGoodsNum;

    public ServerShowGood()
    {
        nGoodsIndex = 0;
        nGoodsNum = 0;
    }
}
////改变目标的属性值
public class MSGS2C_SCRIPT_CHANGE_PRO : MSGS2C_SCRIPT
{
    /// <summary>
    /// Target type/id plus an int property type and value.
    /// </summary>
    [Member(0)] public int  nTragType;	
    [Member(1)] public int  nTragetID;	
    [Member(2)] public int  nProType;
    [Member(3)] public int nProValue;

    public MSGS2C_SCRIPT_CHANGE_PRO()
        : base((byte)SPT_BODYLENTABLE.SM_SPT_CHEG_PRO)
    {
        nTragType = 0; 
        nTragetID = 0; 
        nProType = 0;
        nProValue = 0;
    }
};

//脚本中触发特效
public class MSGS2C_SCRIPT_EFFECT : MSGS2C_SCRIPT
{
    [Member(0)] public UInt32 nEffectID;	
    [Member(1)] public UInt32 nTargetType;	
    [Member(2)] public UInt32 nTargetID;
    [Member(3)] public UInt32 nTime;
	[Member(4)] public float nTx;
	[Member(5)] public float nTz;
	/// <summary>
	/// bindPos is an int following the float coordinates nTx and nTz.
	/// </summary>
	[Member(6)] public int bindPos;


    public MSGS2C_SCRIPT_EFFECT()
        : base((byte)SPT_BODYLENTABLE.SM_SPT_EFFECT)
    {
        nEffectID = 0;
        nTx = 0;
        nTz = 0;
        // bindPos is the only field given a nonzero default, 3. nTargetType, nTargetID and nTime
        // are not assigned but start at 0 as fields.
        bindPos = 3;
    }
};

//脚本中怪物说话/头顶泡泡
public class MSGS2C_SCRIPT_MONSTER_TALK : MSGS2C_SCRIPT
{
    [Member(0)] public UInt32 nMonsterID;	
    /// <summary>
    /// nContextIndex is an int index. nMonsterID is unsigned.
    /// </summary>
    [Member(1)] public int nContextIndex;

    public MSGS2C_SCRIPT_MONSTER_TALK()
        : base((byte)SPT_BODYLENTABLE.SM_SPT_MONSTER_TALK)
    {
        nMonsterID = 0;
        nContextIndex = 0;
    }
};

//脚本中改变阵营
public class MSGS2C_SCRIPT_CHANGE_CAMP : MSGS2C_SCRIPT
{
    [Member(0)] public int  nTragType;	
    [Member(1)] public int  nTragetID;
    /// <summary>
    /// nCampValue is a single byte.
    /// </summary>
    [Member(2)] public byte nCampValue;

    public MSGS2C_SCRIPT_CHANGE_CAMP() : base((byte)SPT_BODYLENTABLE.SM_SPT_CHANGE_CAMP)
    {
        nTragType = 0; 
        nTragetID = 0; 
        nCampValue = 0;
    }
};



////向目标周围添加形状/////
public class MSGS2C_RGNADDSHAPE : MSGS2C_BASEMSG
{
    /// <summary>
    /// nTargetID comes before nTargType here, the reverse of most classes in this file. Member
    /// indices follow this declared order.
    /// </summary>
    [Member(0)] public int nTargetID;
    [Member(1)] public int nTargType;
    [Member(2)] public byte ucGMCreate;
    [Member(3)] public float pos_x;
    [Member(4)] public float pos_z;
    [Member(5)] public float des_x;
    [Member(6)] public float des_z;
    [Member(7)] public float speed;
    [Member(8)] public float dir;
    [Member(9)] public int nstate;
    [Member(10)] public int naction;
    [Member(11)] public byte ucBornCreate;//出生时刷新
    /// <summary>
    /// Ten fields precede this num/data tail, among them six floats for position, destination,
    /// speed and direction.
    /// </summary>
    [Member(12, "data")] public int num;
    [Member(13)] public byte[] data;

    public MSGS2C_RGNADDSHAPE()
        : base((byte)MSG_BODYLENTABLE.STC_RGNADDSHAPE)
    {
        nTargetID = 0;
        nTargType = 0;
        ucGMCreate = 0;
        pos_x = 0.0F;
        pos_z = 0.0F;
        des_x = 0.0F;
        des_z = 0.0F;
        speed = 0.0F;
        dir = 0.0F;
        num = 0;
        nstate = 0;
        naction = 0;
        ucBornCreate = 0;
    }
};


////删除目标周围形状/////
public class MSGS2C_RGNDELSHAPE : MSGS2C_BASEMSG
{
	/// <summary>
	/// The id also precedes the type here, matching MSGS2C_RGNADDSHAPE.
	/// </summary>
	[Member(0)] public int nTargetID;
	[Member(1)] public int nTargType;

    public MSGS2C_RGNDELSHAPE()
        : base((byte)MSG_BODYLENTABLE.STC_RGNDELSHAPE)
    {
        nTargetID = 0;
        nTargType = 0;
	}
};

/// <summary>
/// Countdown dialog for a map region. It carries uint ids, time left, a byte effect and a string id
/// with a byte tail.
/// </summary>
public class MSGS2C_SHOWREGIONRECOUNTDIALOG : MSGS2C_BASEMSG
{
	[Member(0)] public UInt32 mapid;
	[Member(1)] public UInt32 regionid;
	[Member(2)] public UInt32 internalid;
	[Member(3)] public UInt32 timeleft;
	[Member(4)] public byte effect;
	[Member(5)] public UInt32 stringid;
	[Member(6, "data")] public int num;
	[Member(7)] public byte[] data;

    public MSGS2C_SHOWREGIONRECOUNTDIALOG()
        : base((byte)MSG_BODYLENTABLE.STC_SHOWREGIONRECOUNTDIALOG) 
    {
        timeleft = (uint)0;
        internalid = (uint)0;
        mapid = (uint)0;
        regionid = (uint)0;
        effect = (byte)0;
        stringid = 0; 
    }

    /// <summary>
    /// Decodes the first num - 4 bytes of data like parpms. It throws for num below 4 and returns
    /// an empty string when data is null.
    /// </summary>
    public string strParams
    {
        get
        {
            if (data != null)
            {
                return CONST.MyEncoding.GetString(data, 0, num - 4);
            }

            return string.Empty;

        }
    }
}


/// <summary>
/// Group base for match-room messages. It sends STC_MATCHROOM to MSGLOGIC2C and keeps an
/// MMR_BODYLENTABLE code in msgtype.
/// </summary>
public class MSGS2C_MATCHROOM : MSGLOGIC2C
{
    [Member(0)] public byte msgtype;

    public MSGS2C_MATCHROOM(byte type) : base((byte)MSG_BODYLENTABLE.STC_MATCHROOM)
    {
        msgtype = type;
    }
    /// <summary>
    /// Chains to the byte constructor with 0.
    /// </summary>
    public MSGS2C_MATCHROOM() : this((byte)0)
    {
    }
}

public class MSGS2C_MATCHROOM_INVITE : MSGS2C_MATCHROOM
{
    [Member(0)] public int index;
    [Member(1)] public int matchindex;
    /// <summary>
    /// Playername is a string with size argument 128.
    /// </summary>
    [Member(2,128)] public String Playername;

    public MSGS2C_MATCHROOM_INVITE() : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_INVITE)
    {
        index = 0;
        matchindex = 0;
    }
}

public class MSGS2C_MATCHROOM_ENTER_SYN : MSGS2C_MATCHROOM
{
    [Member(0)] public int index;
    [Member(1)] public int matchindex;

    public MSGS2C_MATCHROOM_ENTER_SYN()
        : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_ENTER_SYN)
    {
        index = 0;
        matchindex = 0;
    }
}

/// <summary>
/// Has no members of its own, so it carries only the group code and msgtype.
/// </summary>
public class MSGS2C_MATCHROOM_FAIL : MSGS2C_MATCHROOM
{
    public MSGS2C_MATCHROOM_FAIL()
        : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_FAIL)
    { }
}

public class MSGS2C_UPDATE_TEAMWAR_MEMBERINFO : MSGS2C_MATCHROOM
{
    [Member(0)] public UInt32 nMemberID;
    [Member(1)] public byte ucLevel;
    /// <summary>
    /// nHP and nMaxHP are unsigned 32-bit values. ucLevel is a byte.
    /// </summary>
    [Member(2)] public UInt32 nHP;
    [Member(3)] public UInt32 nMaxHP;
    public MSGS2C_UPDATE_TEAMWAR_MEMBERINFO()
        : base((byte)MMR_BODYLENTABLE.SM_UPDATE_TEAMWAR_MEMBERINFO)
    { 
        nMemberID=0;
        ucLevel=0;
        nHP=0;
        nMaxHP=0;
    }
}

public class MSGS2C_MATCHROOM_ENTER_SIGNLE : MSGS2C_MATCHROOM
{
    [Member(0)] public int index;
    [Member(1)] public int matchindex;

    public MSGS2C_MATCHROOM_ENTER_SIGNLE()
        : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_ENTER_SIGNLE)
    {
        index = 0;
        matchindex = 0;
    }
}

public class MSGS2C_MATCHROOM_UPDATEENTERCHECK : MSGS2C_MATCHROOM
{    				//选手资格验证结果
    [Member(0)] public int index;
    [Member(1, "data")] public int num;
    /// <summary>
    /// data is an array of the nested MatchPlayerInfo struct, linked to num.
    /// </summary>
    [Member(2)] public MatchPlayerInfo[] data;

     public MSGS2C_MATCHROOM_UPDATEENTERCHECK()
        : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_ENTERCHECK)
     {
         index = 0;
         num = 0;
     }
	
    /// <summary>
    /// Each element holds an id, a result and an occ int, plus a name with size argument 128.
    /// </summary>
    public struct MatchPlayerInfo
	{
	 [Member(0)] public int id;
	 [Member(1)] public int result;
	 [Member(2)] public int occ;
	 [Member(3,128)] public string szName;
	}
}

public class MSGS2C_SYNCMATCHINFO : MSGS2C_MATCHROOM
{
    [Member(0)] public int index;
    /// <summary>
    /// time and number are plain ints sent after index.
    /// </summary>
    [Member(1)] public int time;
    [Member(2)] public int number;

    public MSGS2C_SYNCMATCHINFO()
        : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_SYNCINFO)
    {
        index = 0;
        time = 0;
        number = 0;
    }
}

//结束战斗指令，用于特殊情况下的战斗终止，如玩家掉线
public class MSGS2C_ENDMATCHROOM : MSGS2C_MATCHROOM
{
    /// <summary>
    /// Carries only the match index.
    /// </summary>
    [Member(0)] public int matchindex;

    public MSGS2C_ENDMATCHROOM()
        : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_REMOVEROOM)
    {
        matchindex = 0;
    }
}

public class MSGS2C_MATCHROOM_CREATENOTIFY : MSGS2C_MATCHROOM
{
    [Member(0)] public int index;
    [Member(1)] public int matchindex;
    /// <summary>
    /// szName uses size argument 128, like the other name strings here.
    /// </summary>
    [Member(2,128)] public String szName;
    public MSGS2C_MATCHROOM_CREATENOTIFY() : base((byte)MMR_BODYLENTABLE.SM_MATCHROOM_CREATENOTIFY)
    {
        index = 0;
        matchindex = 0;
    }
}

public class MSGS2C_CLEARUPPACKET : MSGS2C_BASEMSG
{
    /// <summary>
    /// type is an int sent before the num/data tail.
    /// </summary>
    [Member(0)] public int type;
    [Member(1, "data")] public int num;
    [Member(2)] public byte[] data;

    public MSGS2C_CLEARUPPACKET()
        : base(MSG_BODYLENTABLE.STC_CLEARUPPACKET)
    {
        type = 0;
        num = 0;
    }

}

/// <summary>
/// Group base for backpack messages. It sends STC_BACKPACK to MSGLOGIC2C, and its subclasses pass
/// MSG_BODYLENTABLE.STC_BP_* values as msgtype.
/// </summary>
public class MSGS2C_BACKPACK : MSGLOGIC2C
{
    [Member(0)] public byte msgtype;

    public MSGS2C_BACKPACK(byte type)
        : base((byte)MSG_BODYLENTABLE.STC_BACKPACK)
    {
        msgtype = type;
    }
    public MSGS2C_BACKPACK() : this((byte)0)
    {
    }
}

public class MSGS2C_OPEN_DEPOT : MSGS2C_BACKPACK
{
    /// <summary>
    /// The attribute sits on its own line, but the same count-to-data linkage applies.
    /// </summary>
    [Member(0, "data")]
    public int num;
    [Member(1)]
    public byte[] data;

    /// <summary>
    /// Private constructor, callable only from inside the class or by reflection.
    /// </summary>
    private MSGS2C_OPEN_DEPOT()
        : base((byte)MSG_BODYLENTABLE.STC_BP_OPEN_DEPOT)
    {
        num = 0;
    }
}

public class MSGS2C_OPEN_REWARDPACKET : MSGS2C_BACKPACK
{
    [Member(0, "data")]
    public int num;
    [Member(1)]
    public byte[] data;

    /// <summary>
    /// Private constructor. The msgtype here is STC_BP_OPEN_REWARDPACKET.
    /// </summary>
    private MSGS2C_OPEN_REWARDPACKET()
        : base((byte)MSG_BODYLENTABLE.STC_BP_OPEN_REWARDPACKET)
    {
        num = 0;
    }
}

public class MSGS2C_REWARDPACKET_ADDGOOD : MSGS2C_BACKPACK
{
    /// <summary>
    /// girdIndex is a signed 32-bit value sent before the num/data tail.
    /// </summary>
    [Member(0)]
    public Int32 girdIndex;

    [Member(1, "data")]
    public int num;
    [Member(2)]
    public byte[] data;

    /// <summary>
    /// Private constructor. It zeroes girdIndex and num, and data stays null.
    /// </summary>
    private MSGS2C_REWARDPACKET_ADDGOOD()
        : base((byte)MSG_BODYLENTABLE.STC_BP_REWARDPACKET_ADDGOOD)
    {
        girdIndex = 0;
        num = 0;
    }
}
