/*
 * Declares shared enumerations, a portal struct and the in-app purchase contracts used across the
 * client, with no logic of their own. Several enums set explicit values, give one value more than
 * one name, or skip numbers, so a member is identified by its integer rather than its name. In the
 * IAP namespace, every IIAP method returns void and takes an OnCallback, whose onResponse pairs a
 * CallbackType with a string response. The public listener interfaces receive typed result objects
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// ...........Common enum............
enum eSTATUS
{
    /// <summary>
    /// Implicit values run eFailed 0, eSuccess 1, eExchange 2. With no access modifier the enum is
    /// internal to its assembly.
    /// </summary>
    eFailed,
    eSuccess,
    eExchange,
}

/// <summary>
/// The first four members take 0 to 3. TALKBOX restarts at 6, so 4 and 5 are unnamed, and the next
/// two continue at 7 and 8. SHOWPROPCHANGE jumps to 1000.
/// </summary>
public enum TIPS_TYPE
{
    ENOTICE_SYSBASE,
    ENOTICE_SYSTEM,
    ENOTICE_TVCAST,
    ENOTICE_BOARDCAST,

    ENOTICE_TALKBOX = 6,
    ENOTICE_BOTTOM,                   // Bottom滚动消息
    ENOTICE_SYSSUCESS,
    ENOTICE_SHOWPROPCHANGE = 1000
};

// ...(Role) Special Skill ID...
enum SkillType
{
	SKILL_TYPE_ATTACK              = 0,			// SkillType

	SKILL_TYPE_DEFENSE             = 1,
	SKILL_TYPE_SUMMON              = 2,
	SKILL_TYPE_STATE_BUFF          = 3,
	SKILL_TYPE_STATE_DEBUFF        = 4,

	SKILL_TYPE_PASSIVITY           = 5,

	SKILL_TYPE_SPECIALL            = 100,
	/// <summary>
	/// These three reuse 1, 2 and 3, so CommanderSkill equals SKILL_TYPE_DEFENSE, DelegateSkill
	/// equals SKILL_TYPE_SUMMON and ExtraSkill equals SKILL_TYPE_STATE_BUFF. A switch cannot list
	/// both names of one value, and ToString on such a value may return either name.
	/// </summary>
	CommanderSkill                 = 1,	// 宠物主将技能
	DelegateSkill                  = 2,	// 宠物副将技能
	ExtraSkill                     = 3,	// 宠物额外技能
}

/// <summary>
/// Unknow is 0, so a default-initialised field reads as Unknow until another state is assigned.
/// </summary>
public enum SDK_STATE
{
    Unknow,
    Initing,
    InitOK,
    InitFailed,
};

// ... LogInSever connect State ...
public enum S2C_RequestMsg
{
	/// <summary>
	/// Only LOGIN_OK is fixed at 1, and every later member counts up by one, so
	/// LOGIN_PLAYER_ALREAD_IN_GAME is 9. Inserting or removing a member shifts the value of every
	/// member after it.
	/// </summary>
	LOGIN_OK = 1,							// OK or Default
	LOGIN_LOGINSERVEROK,					// LoginServer Connect OK
	LOGIN_GAMESERVEROK,						// GameServer Connect OK
	LOGIN_VERSIONERROR,						// Client Version Error
	LOGIN_NOTCDKEY,							// Not CD-KEY
	LOGIN_PASSWORDERROR,					// Password Error
	LOGIN_CHECKOUT,							// Account has Checkout (账号被顶号)
	LOGIN_NOTLOGINSERVER,					// Not Connect LoginSever

	LOGIN_PLAYER_ALREAD_IN_GAME,			// Like KickOut First Request
	LOGIN_PLAYER_LOAD_ERROR,				// Like LogIn First Request
	LOGIN_PLAYER_IN_OTHER_SERVER,			// Like LogIn First Request
	LOGIN_PLAYER_NO_REGION,					// GameServer No RegionServer

	WORLD_REQUESTRGIONSERVEROK,				// RegionServer OK
	LOGIN_CDKEY_IN_OTHER_SERVER,
	LOGIN_BEBANED,
	LOGIN_CDKEYDISABLE,
	LOGIN_IP_FORBID,
	LOGIN_DELETEROLE_FAILED,

	LOGIN_DELETEROLE_SUCCEED,
	LOGIN_RESTOREROLE_SUCCEED,
	LOGIN_RESTOREROLE_FAILED,
	LOGIN_CREATEROLE_NAMEEXIST,
	LOGIN_CREATEROLE_DBERROR,

	LOGIN_CREATEROLE_FULL,
	LOGIN_CREATEROLE_NAMEINVALID,
	LOGIN_CREATEROLE_SUCCEED,
	LOGIN_QUEST_PLAYERDATA_FAILED,
	LOGIN_QUEST_PLAYERDATA_SUCCEED,

	/// <summary>
	/// Goods codes start at 29, continuing the implicit count from the login block above.
	/// </summary>
	GOODS_FETCH_SUCCEED,	// goods msg
	GOODS_FETCH_FAILED,
	GOODS_PUTDOWN_SUCCEED,
	GOODS_PUTDOWN_FAILED,
	GOODS_CHANGE_SUCCEED,

	GOODS_CHANGE_FAILED,
	GOODS_DROP_SUCCEED,
	GOODS_DROP_FAILED,
	GOODS_PICK_SUCCEED,

	GOODS_PICK_NOTSPACE,
	GOODS_PICK_NOTFOUND,
	GOODS_PICK_PROTECTED,
	GOODS_PICK_TOOHEAVY,

	GOODS_PICK_NEW,
	GOODS_PICK_OVERLAP,

	HOTKEY_SET_SUCCEED,
	HOTKEY_SET_FAILED,

	HOTKEY_CLEAR_SUCCEED,
	HOTKEY_CLEAR_FAILED,

	HOTKEY_EXCHANGE_SUCCEED,
	HOTKEY_EXCHANGE_FAILED,

	PLAYER_USEITEM_SUCCEED,
	PLAYER_USEITEM_FAILED,

	PLAYER_USEITEM_SKILLTOOLOW,
	PLAYER_USEITEM_SKILLTOOHIGH,

	SHOP_BUY_SUCCEED,
	SHOP_BUY_MONEYNOTENOUGH,
	SHOP_BUY_GOODSNOTFOUND,

	SHOP_REPAIR_SUCCEED,
	SHOP_REPAIR_MONEYNOTENOUGH,
	SHOP_REPAIR_FAILED,

	TRADE_SUCCEED,
	TRADE_FAILED,

	LOGINDB_ERROR,
	WORLDDB_ERROR,//后期在不同服务器，WORLD有专属DB
	/// <summary>
	/// Being last, this takes 64, the highest value, rather than sitting among the other
	/// role-creation codes. Moving it up would renumber it and everything below its new place.
	/// </summary>
	LOGIN_CREATEROLE_FAILED,
};

public enum SCENETYPE
{
    /// <summary>
    /// Five names share 0, so a zero value matches EMPTY, EMT_MAIN_SCENE, ROOM_USAGE_SCENE,
    /// GAME_NONE and ROOM_USAGE_NONE alike, and only one of them can appear as a switch case.
    /// </summary>
    EMPTY = 0,
    EMT_MAIN_SCENE = 0,//主城(非副本)场景
    ROOM_USAGE_SCENE = 0,
    GAME_NONE = 0,
    ROOM_USAGE_NONE = 0,

    ROOM_USAGE_FAMILYREGION = 15,//家庭领地

    ROOM_USAGE_ONEPLAYE = 20,
    ROOM_USAGE_LEVELARENA = 21,    //等级竞技场
    ROOM_USAGE_EXPRESS = 22,//约战场景
    ROOM_USAGE_WHIRLWIND=23,//狂风竞技场
    ROOM_USAGE_LEADERWAR=24,//军团战
    ROOM_USAGE_ARENAPUBLIC=25,//大公共竞技场
    ROOM_USAGE_GODCEMETERY=26,//神域墓地
    ROOM_USAGE_DOTA = 27,//DOTA战场
    ROOM_USAGE_CAMPBATTLE = 32,//阵营战
    /// <summary>
    /// WORLDTREE is 31 though written after CAMPBATTLE's 32. Every member here has an explicit
    /// value, so listing order does not affect the numbers, and 28 to 30 and 34 stay unassigned.
    /// </summary>
    ROOM_USAGE_WORLDTREE = 31,//世界树活动场景
    ROOM_USAGE_TRADEWAR = 33,//通商战
    ROOM_USAGE_PET=35,
};

/// <summary>
/// As a struct, assigning it to another variable copies all four fields, so editing pos or tomap on
/// the copy leaves the original unchanged.
/// </summary>
public struct ScenePortalInfo
{
    public int id;
    public int tomap;
    public int toIndex;
    public Vector3 pos;
};

public enum ShowType
{
	/// <summary>
	/// Numbering starts at 1 and runs to 21 for SHOW_PETPACKAGE, so default(ShowType) is 0, which
	/// names no member.
	/// </summary>
	SHOW_COMPER = 1,	// 角色属性面板
	SHOW_PACKAGE,	// 背包面板
	SHOW_EQUIP,	// 装备面板
	SHOW_STRENGHTHEN,	//  炼化
	SHOW_MAKE_LEFT,	//锻造已有的装备
	SHOW_MAKE_RIGHT,	//打造无级装备
	SHOW_REFINE,		//精炼
	SHOW_INSERT,		// 镶嵌
	SHOW_COMPOSE,	// 合成
	SHOW_TRANSFOTM,	// 转化 ，变形
	SHOW_QUEST,	// 任务
	SHOW_MALL,		// 点卷商店
	SHOW_SHOP,		// 金币商店
	SHOW_OTHER,	// 玩家信息查看窗口
	SHOW_STORAGE,	// 仓库
	SHOW_INLAY,	// 玩家属性面板中的inlay面板
    SHOW_BOTTOM,	// 主视野底部工具栏显示状态
    SHOW_TEMPLESTORAGE,		//神殿仓库
    SHOW_SMELT,			//熔炼
    SHOW_PET,			//宠物面板
    SHOW_PETPACKAGE,		//宠物包裹面板

}

public enum ShowHUDType
{
	CENTER = 0,
	TOPLEFT,
	TOPRIGHT,
	BOTTOMLEFT,
	BOTTOMRIGHT,
}

public enum UIAlign
{
    Bottom,
    BottomLeft,
    BottomRight,
    Center,
    Left,
    Right,
    Top,
    TopLeft,
    TopRight,
    Other,
    /// <summary>
    /// Max is 10, one past Other, so it equals the number of alignments declared before it.
    /// </summary>
    Max,
}

public enum RoleState
{
	/// <summary>
	/// STATE_STAND is 0 though listed second, so an unset RoleState reads as STATE_STAND.
	/// STATE_BATTLE and STATE_FIGHT both equal 2 and compare equal.
	/// </summary>
	STATE_PEACE   = 1,
	STATE_STAND   = 0,
	STATE_BATTLE  = 2,
	STATE_FIGHT   = 2,
	STATE_GUAGE	  = 3,
	STATE_HIDE	  = 4,
	STATE_SITDOWN = 5,
	STATE_OUTBREAKEP	=6,
	STATE_SITBENCH	=7,
	STATE_RIDEBUILDING=8
}

public enum emDaimonEffect
{
    /// <summary>
    /// DAIMON_UNKNOWN takes 0 and the effects count up from 1, ending with DAIMON_ADD_TEN at 12.
    /// </summary>
    DAIMON_UNKNOWN,

    DAIMON_ADD_GOLD,
    DAIMON_ADD_EXP,
    DAIMON_ADD_HP,
    DAIMON_ADD_MP,
    DAIMON_ADD_ELE_ATTACK,
    DAIMON_ADD_PHY_ATTACK,
    DAIMON_ADD_RESIST,
    DAIMON_ADD_ARMOR,
    DAIMON_ADD_HIT,
    DAIMON_ADD_DODGE,
    DAIMON_ADD_CRIT,
    DAIMON_ADD_TEN
}

public enum U2SMESSAGE
{
    /// <summary>
    /// Every member has an explicit value from 0 to 41 with no gaps, so reordering lines cannot
    /// change a code, but a new member needs its own unused number.
    /// </summary>
    unkonw = 0,
    initSDK = 1,//初始化SDK
    login = 2,//帐号登陆
    reg = 3,//帐号注册
    logout = 4,//退出登陆
    pay = 5,//充值
    changeAccount = 6,//切换充值帐号
    gameLogin = 7,//游戏登陆 发送uid,token,server信息 用来验证有效性
    QueryChannelStatus = 8,//查询渠道状态
    HasPID = 9,//查询是否有pid
    onBackPressed = 10,//退出选择层
    chaxunachievement = 11,//查询成就
    achievement = 12,//玩家在游戏内脚色每达到一个成就就写一次
    gameGetPush = 13,//读取频道event和notice的开关状态
    gamePushSet = 14,//频道event和notice的押送开关设定
    gameFbInvite = 15,//Friends invite 请求
    gameFbFriends = 16,//Friends 体用户auth_token 获取
    gameCustomerSupport = 17,//客服支持
    gameReview = 18,//客服服务
    gameNotice = 19,//公告推送
    gameCoupon = 20,//大厅Coupon
    gameActivity = 21,//大厅活动
    gameFbLogin = 22,//fb登录
    gameGpLogin = 23,//gp登录

    obnenix_register = 24,//obnenix account link JNI
    obnenix_registerCancel = 25,//obnenix account link cancel
    obnenix_popExit = 26,//obnenix exit pop view
    obnenix_popView = 27,//obnenix app widget pop view
    obnenix_popNotice = 28,//obnenix notice view
    obnenix_popCreate = 29,//obnenix create
    obnenix_friendslist = 30,//obnenix frnedlist
    obnenix_sendMsg = 31,//obnenix send push to friend
    obnenix_sendInviteLinkMessage = 32,//obnenix kakaolink invite request

    coupon = 33,//点击Store后，请到游戏平台上的邀请/优惠券/EventCode菜单，输入优惠券号码并兑换
    restart = 34,//SDK回调状态返回
    initPay = 35 ,  //初始化支付
    gamecenter = 36,//ios新增游戏中心
    getZone =  37,    //get defined zone
    LoginLog = 38,//登录日志,发送日志给渠道服务器
    InternetFace = 39,
    isNetworkConnected = 40,
    QuerySkuList = 41,//获取商品列表
}

//G1.IAP更改部分 begin
namespace DraveLio.IAP
{
    /// <summary>
    /// Values run from CREATE 0 to SKULIST 5. Like IIAP and OnCallback, this enum is internal and
    /// only usable inside its assembly.
    /// </summary>
    enum CallbackType
    {
        CREATE,
        INITIALIZE,
        GETREMAIN,
        CONSUME,
        PURCHASE,
        SKULIST,
    }

    //明确指出支付渠道
    public enum StoreType
    {
        /// <summary>
        /// Dummy is 0, so an unset StoreType selects Dummy. An overload of createIAP takes the
        /// store type as a string instead.
        /// </summary>
        Dummy,
        GooglePlay,
        NMPay,
        TStore,
        Olleh,
        Uplus,
        NStore,
        Cayenne,
        TDP,
        FET,
        MarbleStore,
        OneTwoCall,
        TrueMoney
    }
    /// <summary>
    /// Each public listener matches one CallbackType member by name, receiving typed objects where
    /// OnCallback receives only a type and a raw string.
    /// </summary>
    public interface OnCreateIAPListener
    {
        void onCreateIAP(IAPResult result);
    }
    
    public interface OnInitializeListener
    {
        void onInitialize(IAPResult result);
    }
    
    public interface OnGetRemainTransactionsListener
    {
        void onGetRemainTransactions(IAPResult result, System.Collections.Generic.List<Purchase> purchases);
    }
    
    public interface OnConsumeItemsListener
    {
        void onConsumeItems(IAPResult result);
    }
    
    public interface OnPurchaseListener
    {
        void onPurchase(IAPResult result, Purchase purchase);
    }

    public interface OnSkuListener
    {
        void onSkuList(IAPResult result, System.Collections.Generic.List<IAPSku> skuList);
    }
    
    interface IResult
    {
        int getResponse();  
        string getMessage();
        bool isSuccess();
        string toJSONString();
    }
    
    interface IPurchase
    {
        long getTransactionId();
        string getItemId();
        string getProductId();
        
        // add member
        string getTransactionIdOnMarket();
        
        // Purchase Data for double security check
        // Base64 encoded
        string getPurchaseData();

        // Signature created by server
        // Base64 encoded
        string getSignature();

        // Receipt created by server
        // Base64 encoded
        string getReceipt();

        string toJSONString();
    }
    
    /// <summary>
    /// Each getter has a matching setter, so an implementation is mutable. Amount is a double, and
    /// the currency code and symbol are separate strings.
    /// </summary>
    interface ISku
    {
        string getProductId();
        string getMarketId();
        double getAmount();
        string getCurrencyCd();
        string getCurrencySymbol();
        string getDispName();
        string getDispNote();
        
        void setProductId(string productId);
        void setMarketId(string marketId);
        void setAmount(double amount);
        void setCurrencyCd(string currencyCd);
        void setCurrencySymbol(string currencySymbol);
        void setDispName(string dispName);
        void setDispNote(string dispNote);
    }
    
    interface IIAP
    {
        /// <summary>
        /// Every method returns void and takes an OnCallback, so any outcome has to arrive through
        /// onResponse rather than as a return value.
        /// </summary>
        void createIAP(StoreType storeType, bool debuggable, OnCallback listener);
        void createIAP(string storeType, bool debuggable, OnCallback listener);
        void initialize(string applicationId, OnCallback listener);
        void getRemainTransactions(OnCallback listener);
        void consumeItems(string purchases, OnCallback listener);
        /// <summary>
        /// The two purchase overloads differ in parameter order as well as type: long then string
        /// here, string then long below, so argument order picks the overload.
        /// </summary>
        void purchase(long transactionId, string itemId, OnCallback listener);

        // add member
        void purchase(string itemInfo, long transactionId, OnCallback listener);
        
        void skuList(string skuInfo, OnCallback listener);
    }
    
    interface OnCallback
    {
        /// <summary>
        /// Type identifies which operation the string response belongs to, since one OnCallback may
        /// be passed to every IIAP method.
        /// </summary>
        void onResponse(CallbackType type, string response);
    }
}
//G1.IAP更改部分 end
