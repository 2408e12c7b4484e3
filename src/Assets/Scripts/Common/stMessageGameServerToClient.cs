/// <summary>
/// 客户端发往逻辑服的消息包号(MSGC2LOGIC)与基础包子消息号(MSGC2S_BASEMSG)
/// </summary>
public enum stMessageGameServerToClient : byte
{
    /// <summary>
    /// The enum is byte-backed, so every code must fit in 0 to 255.
    /// </summary>
    REQ_TIMER = 2,	//时间指令(TIME_USERCMD)
    LOGIC_MOVE = 4,	//移动(MSG_C2LOGIC_NEWSHAPEMOVE)
    /// <summary>
    /// Shares value 4 with LOGIC_MOVE, so converting 4 back to a name can yield either member.
    /// </summary>
    MOVE_QUESTSHAPE = 4,	//请求形象信息(基础包)
    REQ_TOUCHNPC = 5,	//点击NPC(基础包)
    MOVE_MAILRECORD = 6,	//邮件
    MOVE_FAMILY = 9,	//家族
    REQ_PLAYERDATA = 10,	//PK数据
    REQ_SETHOTKEY = 15,	//设置快捷键(基础包)
    REQ_ROLEQUEST_NPCLIST = 19,	//请求NPC任务列表(基础包)
    MOVE_ROLEQUEST = 21,	//任务
    RGNC2S_ROOMEVENT = 41,	//副本统计
    MOVE_SKILL = 54,	//技能
    MOVE_BACKPACK = 55,	//背包
    MOVE_SCRIPT = 56,	//脚本
    MOVE_LEVELARENA = 57,	//竞技场
    MOVE_UPGRADE = 59,	//强化
    REQ_CLEARUPPACKET = 60,	//整理背包(基础包)
    /// <summary>
    /// Shares 60 with REQ_CLEARUPPACKET. The base-message mark in each comment tells which context
    /// a code belongs to.
    /// </summary>
    MOVE_MACHINING = 60,	//打造
    MOVE_RECAST = 61,	//重铸
    MOVE_DRAGON = 62,	//龙
    MOVE_RELATION = 63,	//社交关系
    RGNC2S_DELSHAPE = 70,	//删除形象(基础包)
    REQ_LEAVECOPYROOM = 77,	//离开副本(基础包)
    REQ_LOADRES_CLIENT = 78,	//资源加载完成(基础包)
    RGNC2S_USESKILL = 79,	//使用普通技能(基础包)
    REQ_CHAT_NEW = 84,	//聊天(基础包)
    MSGC2S_RUNSCRIPT = 90,	//执行脚本(基础包)
    REQ_TOUCHTEST = 91,	//(基础包)
    REQ_USEGOOD = 92,	//使用物品(基础包)
    REQ_PICKUPGOODS = 93,	//拾取(基础包)
    REQ_ENTERLEADERWAR_TEST = 94,	//(基础包)
    REQ_CHECKCARD = 95,	//激活码(基础包)
}
