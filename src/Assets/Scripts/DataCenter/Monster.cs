/*
 * Shared definitions used across the client. A component holds raw monster spawn settings as
 * strings, and asset type and location enums carry XML spellings for XmlSerializer. Further enums
 * number animation states, genders, PK modes, auto-play state, binary data blocks, achievements,
 * dragon and buff effects, currencies, chat channels and buttons. Two structs mirror network
 * layouts: ChargeGoodsInfo, tagged with Member indices, and DNPHDR, packed to one-byte alignment.
 * Several enums repeat values under alias names, so turning a number back into a name is not
 * unique.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Every field except notshowinmap is a string, so values such as times, odds and directions are
/// held as text here. As public fields on a MonoBehaviour, they are serialized by Unity and
/// editable in the inspector.
/// </summary>
public class MonsterConfing : MonoBehaviour
{
    public string index;
    public string number;
    public string resettime;
    public string starttime;
    public string direction;
    public string buse;
    public string name;
    public string odds;
    public string country;
    public string diescript;
    public string touchscript;
    public string isuse;
    public string bexportNpcPosition;
    public string atksscript;
    public string Camp;
    public byte notshowinmap;
    public string pathtype;
}

/// <summary>
/// Byte-backed asset categories. Each XmlEnum attribute makes XmlSerializer read and write the
/// member as its number, such as "3" for Monster, rather than its name.
/// </summary>
public enum AssetType : byte
{
    [System.Xml.Serialization.XmlEnumAttribute("0")]
    Unknow = 0,

    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Animator = 1,

    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Drop = 2,

    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Monster = 3,

    [System.Xml.Serialization.XmlEnumAttribute("4")]
    Texture = 4,

    [System.Xml.Serialization.XmlEnumAttribute("5")]
    UI = 5,

    [System.Xml.Serialization.XmlEnumAttribute("6")]
    Weapon = 6,

		[System.Xml.Serialization.XmlEnumAttribute("7")]	
		Effect = 7,
	
		[System.Xml.Serialization.XmlEnumAttribute("8")]	
		XML = 8,
	
		[System.Xml.Serialization.XmlEnumAttribute("9")]	
		Scene = 9,
	
		[System.Xml.Serialization.XmlEnumAttribute("10")]
		BaseObject = 10,
	
		[System.Xml.Serialization.XmlEnumAttribute("11")]
		Necessary = 11,
	
		[System.Xml.Serialization.XmlEnumAttribute("12")]	
		Sound = 12,

		[System.Xml.Serialization.XmlEnumAttribute("13")]
		Character = 13,
	
		[System.Xml.Serialization.XmlEnumAttribute("14")]
    Material = 14,
    [System.Xml.Serialization.XmlEnumAttribute("15")]
    Map = 15,
    [System.Xml.Serialization.XmlEnumAttribute("99")]
    Model = 99,
    /// <summary>
    /// ASSET_MODLE and Prefab alias Model at 99, CHARACTER aliases Character at 13, and Cache
    /// aliases Effect at 7. None of these aliases carries an XmlEnum attribute.
    /// </summary>
    ASSET_MODLE = 99,
    Prefab = 99,
    CHARACTER = 13,
    Cache = 7,	//延时清理的特效缓存
};

/// <summary>
/// Asset location. XmlEnum maps the XML text "0", "1" and "2" to these members.
/// </summary>
public enum AssetPath
{
    [System.Xml.Serialization.XmlEnumAttribute("0")]
    StreamingPath = 0,

    [System.Xml.Serialization.XmlEnumAttribute("1")]
    PersistentPath = 1,

    [System.Xml.Serialization.XmlEnumAttribute("2")]
    SDCardPath = 2,
};

/// <summary>
/// Animator states, with Unknow at 0 and the named states running 1 to 7.
/// </summary>
public enum AnimatorState
{
    Unknow = 0,

    Stand = 1,

    FStand = 2,

    Run = 3,

    Attack = 4,

    Hurt = 5,

    Death = 6,

    Other = 7,
};


//获取角色的性别 ()男性、女性)
//Gender ()n. 性别)
public enum EGENDER
{
    GENDER_MALE = 1,
    GENDER_FEMALE = 2,
    /// <summary>
    /// GENDER_NUMS is 3, one above the highest gender value.
    /// </summary>
    GENDER_NUMS = 3,
};

/// <summary>
/// Values 0 to 4 mix ATTACK_ and PKSTATE_ prefixes in one sequence.
/// </summary>
public enum ATTACKMODEL
{
    ATTACK_PEACE		= 0,	//和平PK
    ATTACK_CAMP		= 1,	//阵营对战
    PKSTATE_BATTLE		= 2,	//战斗PK
    PKSTATE_FREE		= 3,	//自由PK
    PKSTATE_FAMILY		= 4,	//庄园PK

};

//玩家自动大冒险的状态
public enum AUTOSTATE
{
    AUTO_NULL = 0,	//空状态
    /// <summary>
    /// AUTO_NONE aliases AUTO_NULL at 0, so by auto-increment AUTO_FINDWAY is 1 and AUTO_FIGHT is
    /// 2.
    /// </summary>
    AUTO_NONE = 0,
    AUTO_FINDWAY,	//寻到怪物地
    AUTO_FIGHT		//打怪
};

public enum ECBINARYDATAWITHCLIENT
{
    ECB_BASEPROPERTY = 1,
    ECB_BATTLEPROPERTY = 2,
    ECB_EQUIPMENT = 3,
    ECB_QUEST = 4,
    ECB_PACKET = 5,
    ECB_SKILL = 6,
    ECB_ARRAYPROPERT = 7,
    ECB_EQUIPMENTSNAPSHOT = 8,
    ECB_SCRIPTDATA = 9,
    ESB_GOODSCOOLDOWN = 10,
    ESB_TYPECOOLDOWN = 11,
    ECB_BUFFS = 12,
    ECB_DRAGONS_BASE = 13,
    ECB_DRAGONS_FIGHT = 14,
    ESB_RELATION = 15,
    ECB_TITLE = 16,
    ECB_DEPOT = 17,
    ECB_PKDATA = 18,
    ECB_RIDE = 19,
    ECB_SETTING = 20,
    ECB_ARENARECORDLIST = 21,
    ECB_ACHIEVEMENT = 22,
    /// <summary>
    /// ECB_SERIALIZE_MAX, 1000, sits among the ordinary ids but far above them. The members after
    /// it still continue from 23 because each has an explicit value.
    /// </summary>
    ECB_SERIALIZE_MAX = 1000,
    ECB_SOCIAL = 23,
    ECB_DAIMON = 24,
    ECB_MISC = 25,
    ECB_VITALITY = 26,
    ECB_VITALITYSTAGE = 27,
    ECB_WINGSILLUSION = 28,
    ECB_LOTTERY = 29,
    ECB_OBNENIX = 30,
    ECB_PET		= 31,
    ECB_PETSHOW	= 32,
    ECB_PETSKILL = 33,
    ECB_PETSKILLBOOK = 34,
};

//成就的类型
public enum ACHIEVEVEMENTTYPE
{
    /// <summary>
    /// EACVLST_BEGIN at 999 and EACVLST_END at 1111 bracket the achievement ids, which run 1000 to
    /// 1048. That leaves 1049 to 1110 without a member.
    /// </summary>
    EACVLST_BEGIN = 999,
    EACVLST_LOGINDAILY = 1000,		//单日登录
    EACVLST_LEVELUP = 1001,		//等级升级
    EACVLST_FIGHTPWR = 1002,		//战斗力达到
    EACVLST_WINGUPGRADE = 1003,		//	翅膀进阶
    EACVLST_GOODSRECASTFULL = 1004,		//	装备完美重铸
    EACVLST_FBJYDD = 1005,		//	将领讨伐
    EACVLST_LEVELDIAMOND3 = 1006,		//	20级镶嵌3钻
    EACVLST_FIGHTWIN = 1007,		//	切磋致胜或连胜
    EACVLST_LEVELARENAWIN = 1008,		//	竞技连胜
    EACVLST_KILLPLAYER = 1009,		//	成功击杀其他玩家任意次
    EACVLST_ADDEXPLOIT = 1010,		//	功勋总计
    EACVLST_TITLEUP = 1011,		//	提升新称谓
    EACVLST_ADDHONOUR = 1012,		//	荣誉总计
    EACVLST_GOODSUPGRADELEVEL = 1013,		//	装备强化
    EACVLST_GOODSQUALITY3 = 1014,		//	佩戴橙色以上品质装备
    EACVLST_GOODSQUALITY5 = 1015,		//	佩戴金色以上品质装备
    EACVLST_LEVELDIAMOND5 = 1016,		//	镶嵌5钻（30级）
    EACVLST_LEVELDIAMOND7 = 1017,		//	镶嵌7钻（45级）
    EACVLST_LEVELDIAMOND10 = 1018,		//	镶嵌10钻（满级）
    EACVLST_ADDFRIENDS = 1019,		//	添加友善或仇恨目标
    EACVLST_GOODSRECAST2 = 1020,		//	装备双属性重铸
    EACVLST_GOODSRECAST3 = 1021,		//	装备三属性重铸
    EACVLST_GOODSRECAST5 = 1022,		//	装备五属性重铸
    EACVLST_GOODSQUALITY4_30 = 1023,		//	紫色30级
    EACVLST_GOODSQUALITY4_40 = 1024,		//	紫色40级
    EACVLST_GOODSQUALITY4_50 = 1025,		//	紫色50级
    EACVLST_GOODSQUALITY4_60 = 1026,		//	紫色60级
    EACVLST_GOODSQUALITY4_70 = 1027,		//	紫色70级
    EACVLST_GOODSQUALITY4_80 = 1028,		//	紫色80级
    EACVLST_GOODSQUALITY4_90 = 1029,		//	紫色90级
    EACVLST_FBNJKD = 1030,		//	挑战副本"牛角坑洞"
    EACVLST_FBJTKD1 = 1031,		//	挑战副本"金塔空地1"	 5星
    EACVLST_FBJTKD2 = 1032,		//	挑战副本"金塔空地2"  5星
    EACVLST_FBAYCL1 = 1033,		//	挑战副本"阿依茶庐1" 5星
    EACVLST_FBAYCL2 = 1034,		//	挑战副本"阿依茶庐2" 5星 
    EACVLST_FBRYYJ1 = 1035,		//	挑战副本"日月栗降1"	 5星 
    EACVLST_FBRYYJ2 = 1036,		//	挑战副本"日月栗降2"	 5星 
    EACVLST_FBFYGT1 = 1037,		//	挑战副本"凤烟古塔1" 5星 
    EACVLST_FBFYGT2 = 1038,		//	挑战副本"凤烟古塔2" 5星 
    EACVLST_FBYAML1 = 1039,		//	挑战副本"伊奥门楼1" 5星 
    EACVLST_FBYAML2 = 1040,		//	挑战副本"伊奥门楼2" 5星 
    EACVLST_FBASLD1 = 1041,		//	挑战副本"爱斯罗顿1" 5星 
    EACVLST_FBASLD2 = 1042,		//	挑战副本"爱斯罗顿2" 5星 
    EACVLST_FBBJJJ1 = 1043,		//	挑战副本"白鹄角稷1" 5星 
    EACVLST_FBBJJJ2 = 1044,		//	挑战副本"白鹄角稷2" 5星 
    EACVLST_FBLDKJ1 = 1045,		//	挑战副本"乱地口结1" 5星 
    EACVLST_FBLDKJ2 = 1046,		//	挑战副本"乱地口结2" 5星 
    EACVLST_FAMILYCONTRIBUTE = 1047,		//	累计帮贡
    EACVLST_ADDENEMY = 1048,		//	添加仇人
    EACVLST_END = 1111,
};


#region 网络庫文件中結構。不需要修改

#pragma warning disable 0169

//團購商品信息結構。
public struct ChargeGoodsInfo
{
    /// <summary>
    /// Tagged like the command classes' fields, with Member indices 0 and 1.
    /// </summary>
    [MemberAttribute(0)]
    public int nGoodsIndex;		// 商品索引号(不是物品ID)
    [MemberAttribute(1)]
    public int nGoodsNum;			// 数量
};


//数据包头结构体
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[System.Serializable]
public struct DNPHDR
{
    /// <summary>
    /// Sequential layout with Pack = 1 keeps the two UInt16 fields adjacent with no padding, so the
    /// header is exactly 4 bytes: seqnum, then paclen.
    /// </summary>
    public UInt16 seqnum;
    public UInt16 paclen;
}


//龙属性定义
public enum DragonType
{
    DRAGON_EFEECT_UNKNOWN = 0,///< 未知类型
    DRAGON_EFFECT_ADD_HP = 1,///< 添加生命值
    DRAGON_EFFECT_ADD_MP = 2,///< 添加魔法值
    DRAGON_EFFECT_ADD_ARMOR = 3,///< 添加物理防御
    /// <summary>
    /// Unnumbered members count up from the previous value, so ADD_RESIST is 4 and ADD_ELE_PEN is
    /// 11. ADD_PHY_REDUCE is then set to 13, which leaves 12 without a member, and the rest
    /// continue to ADD_CTPOWER at 17.
    /// </summary>
    DRAGON_EFFECT_ADD_RESIST,///< 添加法术防御
    DRAGON_EFFECT_ADD_ALL_ATTACK,///< 添加全属性攻击
    DRAGON_EFFECT_ADD_HIT,///< 添加命中值
    DRAGON_EFFECT_ADD_DODGE,///< 添加闪避值
    DRAGON_EFFECT_ADD_CRIT,///< 添加暴击值
    DRAGON_EFFECT_ADD_TEN,///< 添加坚韧值
    DRAGON_EFFECT_ADD_PHY_PEN,///< 添加物理穿透
    DRAGON_EFFECT_ADD_ELE_PEN,///< 添加法术穿透
    DRAGON_EFFECT_ADD_PHY_REDUCE = 13,///< 添加物理减伤
    DRAGON_EFFECT_ADD_ELE_REDUCE,///< 添加法术减伤
    DRAGON_EFFECT_ADD_PHY_REBOUND,///< 物理反弹
    DRAGON_EFFECT_ADD_ELE_REBOUND,///< 法术反弾
    DRAGON_EFFECT_ADD_CTPOWER,///< 添加暴击伤害
};

public enum ECOIN_TYPE 	//货币种类
{
    ECOIN_GOLD = 0,
    ECOIN_GEM = 1,
    ECOIN_LILIAN = 2,	//历练
    ECOIN_PRESTIGE = 3,	//声望
    // 交易关系通道 (不属于玩家货币)
    ECOIN_EXPLOIT = 10, //功勋 (世界boss排行榜)
    ECOIN_FEAT	 = 11,  //战功
    // 宠物通道 (不属于玩家货币)
    ECOIN_PET = 200,
    /// <summary>
    /// The pet fragment members, 120 to 124, are declared after ECOIN_PET at 200 but sit
    /// numerically below it.
    /// </summary>
    ECOIN_PETFRAG0 = 120, //0级宠物碎片
    ECOIN_PETFRAG1 = 121,
    ECOIN_PETFRAG2 = 122,
    ECOIN_PETFRAG3 = 123,
    ECOIN_PETFRAG4 = 124,
};

public enum ECHATTYPE
{
    CHAT_NORMAL = 1,
    CHAT_REGION = 2,
    CHAT_UNION = 3,
    CHAT_PRIVATE = 4,
    CHAT_TEAM = 5,
    CHAT_FAMILY = 6,
    CHAT_COUNTRY = 7,
    CHAT_WORLD = 8,
    CHAT_BOARDCAST	= 9,
    CHAT_TVCAST = 10,
    CHAT_FORCENOTIFY = 11,
    CHAT_GM = 12,	//保存聊天记录
    /// <summary>
    /// TYPE_NUM, 13, is one above the last numbered channel, CHAT_GM. The members from 98 to 102
    /// lie outside that range.
    /// </summary>
    TYPE_NUM = 13,
    CHAT_BOTTOM = 98,
    CHAT_ALL = 99,
    CHAT_SYSTEM = 100,// GS服务器模拟的聊天内容
    CHAT_ROOMSYSTEM = 101, //房间状态的系统消息
    CHAT_TREASURE = 102, // 夺宝消息
}

#endregion


/// <summary>
/// Reward payment kinds numbered from 1, with no member at 0.
/// </summary>
public enum DuplicateRewardPayType
{
    PAY_TYPE_EXP = 1,
    PAY_TYPE_GOLD = 2,
    PAY_TYPE_LILIAN = 3
}

/// <summary>
/// Buff categories spaced 100 apart.
/// </summary>
public enum EBUFF_TYPE
{
    //修改属性
    BT_PROPERTY_AMEND = 100,
    //控制状态
    BT_STATE_CONTROL = 200,
    //buff 减益
    BT_DOT_BUFF = 300,

    //buff 增益
    BT_ROT_BUFF = 400,
};

public enum BuffTYPE
{
    DEBUFF_PRPAT_NONE = 0,		/**< =0, 无 */

        BUFF_PRO_MAXHP = 1,				/**< =1, 最大生命值 */
        BUFF_PRO_MAXMP = 2,				/**< =2, 最大魔法值 */
        BUFF_PRO_PHYMINATK = 3,			/**< =3, 物理攻击下限 */
        BUFF_PRO_PHYMAXATK = 4,			/**< =4, 物理攻击上限 */
        BUFF_PRO_ELEMINATK = 5,			/**< =5, 法术攻击下限 */
        BUFF_PRO_ELEMAXATK = 6,			/**< =6, 法术攻击上限 */
        BUFF_PRO_ARMOR = 7,			/**< =7, 防御(物理防御) */
        BUFF_PRO_RESIST = 8,			/**< =8, 魔防(法术防御) */
        BUFF_PRO_HITVALUE = 9,			/**< =9, 命中 */
        BUFF_PRO_DODGEVALUE = 10,			/**< =10, 闪避 */
        BUFF_PRO_CTVALUE = 11,			/**< =11, 暴击 */
        BUFF_PRO_TENVALUE = 12,			/**< =12, 坚韧 */
        BUFF_PRO_PHYPEN = 13,			/**< =13, 物理穿透 */
        BUFF_PRO_ELEPEN = 14,			/**< =14, 魔法穿透 */
        BUFF_PRO_PHYREDUCE = 15,		/**< =15, 物理减伤 */
        BUFF_PRO_ELEREDUCE = 16,		/**< =16, 法术减伤 */
        BUFF_PRO_PHYREBOUND = 17,		/**< =17, 物理反弹 */
        BUFF_PRO_ELEREBOUND = 18,		/**< =18, 法术反弹 */
        BUFF_PRO_CTPOWER = 19,			/**< =19, 暴击伤害 */
        BUFF_PRO_SPEEDPROPUP = 20,		/**< =20, 速度百分比增加 */
        BUFF_PRO_SPEEDVALUEUP = 21,		/**< =21, 速度增加数值 */
        BUFF_PRO_HPRECOVERPROP = 22,		/**< =22, 生命回复百分比 */
        BUFF_PRO_HPRECOVERVALUE = 23,		/**< =23, 生命回复数值 */
        BUFF_PRO_MPRECOVERPROP = 24,		/**< =24, 魔法回复百分比 */
        BUFF_PRO_MPRECOVERVALUE = 25,		/**< =25, 魔法回复数值 */
        BUFF_PRO_PHYATKPROP = 26,			/**< =26, 物理攻击百分比 */
        BUFF_PRO_ELEATKPROP = 27,			/**< =27, 魔法攻击百分比 */

        BUFF_PRO_NOWAR = 28,			/**< =28, 和平状态 */
        BUFF_PRO_DOUBLE_EXP = 29,		/**< =29, 双倍经验状态 */
        BUFF_PRO_GOD = 30,		/**< =30, 神圣状态 */
        BUFF_PRO_MAXHPPROP = 31,		/**< =31, 最大生命值 */
        BUFF_PRO_CTVALUEPROP = 32,		/**< =32, 暴击 */
        BUFF_PRO_PENPROP=33,  /**< =33, 物理/法术穿透 */

        /// <summary>
        /// Special effects occupy 100 to 108, apart from the plain property ids 1 to 33.
        /// </summary>
        BUFF_PRO_IMMUNE_DEBUFF = 100,	/**< =100,免疫Debuff*/
        BUFF_PRO_SKILL_ADDHURTPROP = 101,			/**< =101, 技能伤害比例提高 */
        BUFF_PRO_HARMABSORB = 102,			/**< =102, 伤害吸收 */
        BUFF_PRO_LIFESTEAL = 103,			/**< =103, 生命吸取 */
        BUFF_PRO_ATTACK_ADDBUFF = 104,			/**< =104, 攻击附加buff */
        BUFF_PRO_CHANGEMODEL = 105,			/**< =105, 改变形象 */
        BUFF_PRO_HURTREDUCE_PROP = 106,		/**< =106, 伤害值减少 */
        BUFF_PRO_HUMANACTION = 107,		/**< =107, 角色的动作 */
        BUFF_PRO_IMMUNE_CTRLBUFF = 108,		/**< =108, 免疫Debuff */

        /// <summary>
        /// DEBUFF_PROANDDOT_START at 2000 and DEBUFF_PROANDDOT_END at 5000 bound the debuff ids,
        /// which run 2007 to 3001. The heal-over-time ids start just above, at 5001.
        /// </summary>
        DEBUFF_PROANDDOT_START = 2000,	/**< Debuff包括属性降低和持续伤害 */

        DEBUFF_PRO_ARMOR_DOWN = 2007,  /**< =2007, 防御降低 */
        DEBUFF_PRO_RESIST_DOWN = 2008, /**< =2008, 魔防降低 */
        DEBUFF_PRO_SPEEDPROPDOWN = 2009,  /**< =2009, 速度百分比降低 */
        DEBUFF_PRO_SPEEDVALUEDOWN = 2010,   /**< =2010, 速度数值降低 */
        DEBUFF_PRO_ARMOR_PROPDOWN = 2011, /**< =2011, 物理防御百分比降低 */
        DEBUFF_PRO_RESIST_PROPDOWN = 2012, /**< =2012, 法术防御百分比降低 */
        DEBUFF_PRO_PHYATKPROP_PROPDOWN = 2013, /**< =2013, 物理攻击百分比降低 */
        DEBUFF_PRO_ELEATKPROP_PROPDOWN = 2014, /**< =2014, 法术攻击百分比降低 */
        DEBUFF_HP_VALUE_DOTHURT = 3001,   /**< =3001, 每秒掉血数值 */

        DEBUFF_PROANDDOT_END = 5000, /**< BUFF类型结束 */

        //hot_buff
        HOTBUFF_HP_VALUE_ROTRESTORE = 5001,  /**< =5001，HP回复数值(保留) */
        HOTBUFF_HP_VIPVALUE_RESTORE = 5002,		/**< =5002, hp回复数值(vip) */
        HOTBUFF_MP_VIPVALUE_RESTORE = 5003,		/**< =5003, mp回复数值(vip) */
        HOTBUFF_HP_PROP_RESTORE = 5004,		/**< =5004, hp回复百分比(药品) */
        HOTBUFF_MP_PROP_RESTORE = 5005,		/**< =5005, mp回复百分比 */
};

/// <summary>
/// Button kinds, with Unknow at 0 and OK, Cancel and Close at 1 to 3.
/// </summary>
public enum EBtnType
{
    Unknow = 0,

    OK = 1,

    Cancel = 2,

    Close = 3,
};

/// <summary>
/// Button colour styles numbered 1 to 4.
/// </summary>
public enum EBTN_TYPE
{
    BTN_GREEN		= 1,	//绿色
    BTN_BULE_FRAME	= 2,//蓝色无边
    BTN_BULE		= 3,	//蓝色带边
    BTN_RED			= 4,	//红色
};

//＝＝＝＝＝＝＝＝＝＝＝游戏类型。
public enum EGAMETYPE
{
    /// <summary>
    /// Values are not consecutive: Beta is 1, Release is 10 and Enhance is 20.
    /// </summary>
    Unknown = 0,
    Beta = 1,	//不排除内部调试
    Release = 10,
    Enhance = 20,
};

/// <summary>
/// Members take 0, 1 and 2 in declaration order, since none is numbered.
/// </summary>
public enum ApkExpansionHelperMethods 
{
	Initialize,
	UnZipFile,
	Uninitialize,
};
