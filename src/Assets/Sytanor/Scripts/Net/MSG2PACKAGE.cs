/// <summary>
/// 逻辑服发给客户端的消息包号(CmdInfo.Param)
/// </summary>
public enum MSG2PACKAGE : byte
{
    /// <summary>
    /// Each value is the package number carried in a message's second byte, which CmdInfo exposes
    /// as Param; the sub-message enums then tell messages within a package apart.
    /// </summary>
    ID_MSG_BASE = 1,	//基础
    ID_MSG_TEAM = 3,	//队伍
    ID_MSG_NEW_MOVE = 4,	//移动
    ID_MSG_RELATION = 5,	//关系
    ID_MSG_EMAIL = 6,	//邮件
    ID_MSG_TRADE = 10,	//家族
    ID_MSG_PADATA = 11,	//PK数据
    ID_MSG_CUBE = 17,	//魔方(镶嵌)
    /// <summary>
    /// Its sub-messages are listed in COUNTRY_MSG_INFO_DIS.
    /// </summary>
    ID_MSG_COUNTRY = 21,	//国家
    ID_MSG_QUEST = 23,	//任务
    ID_MSG_VIPMATCH = 46,	//VIP
    ID_MSG_MONTHSIGN = 49,	//签到
    ID_MSG_SKILL_USE = 53,	//技能
    ID_MSG_PACKAGE = 54,	//背包
    ID_MSG_SCRIPT = 55,	//脚本
    ID_MSG_EOUTE = 57,	//竞技场
    ID_MSG_UPGRADE = 59,	//强化
    ID_MSG_WING = 67,	//翅膀
    ID_MSG_GUILD = 68,	//匹配房间
    ID_MSG_SETTINGS = 69,	//系统设置
    ID_MSG_TREASURE = 71,	//藏宝
    ID_MSG_SITDOWN = 72,	//打坐
    /// <summary>
    /// Its sub-messages are listed in STOC_PUBLICWAR.
    /// </summary>
    ID_MSG_PUBLICWAR = 73,	//公共战场
    /// <summary>
    /// Its sub-messages are listed in STOC_COPYROOM.
    /// </summary>
    ID_MSG_COPYROOM = 74,	//副本
    ID_MSG_CAMPBATTLE = 75,	//阵营战
    /// <summary>
    /// Its sub-messages are listed in STOC_LEADERWARREGION.
    /// </summary>
    ID_MSG_LEADERWARREGION = 76,	//世界BOSS
    ID_MSG_MISC = 77,	//杂项
    ID_MSG_ACHIEVEMENT = 78,	//成就
    /// <summary>
    /// Its sub-messages are listed in DAIMON_MSG.
    /// </summary>
    ID_MSG_DAIMON = 80,	//魔神
    ID_MSG_EVENTLOG = 81,	//事件日志
    ID_MSG_TRADEWAR = 82,	//家族战
    ID_MSG_SUIT = 83,	//套装
    /// <summary>
    /// Its sub-messages are listed in SPEECIALQUESTMSGTYPE.
    /// </summary>
    ID_MSG_PRE = 84,	//累计充值/特殊任务
    ID_MSG_PET = 85,	//宠物
}
