/// <summary>
/// 逻辑服发给客户端的消息包号
/// </summary>
public enum LOGICMSG : byte
{
    /// <summary>
    /// Packages 3, 5, 17, 67 and 69 share their numbers with MSG2PACKAGE entries, since both enums
    /// decode the same Param byte.
    /// </summary>
    LOGICMSG_TEAM = 3,	//队伍
    LOGICMSG_RELATION = 5,	//关系
    LOGICMSG_INLAY = 17,	//镶嵌
    LOGICMSG_PLOT = 41,	//剧情
    LOGICMSG_NRELATION = 63,	//好友
    LOGICMSG_GAMEINFO = 64,	//目标信息
    LOGICMSG_EXPRESS = 65,	//押镖
    LOGICMSG_TITLE = 66,	//称号
    LOGICMSG_WINGS = 67,	//翅膀
    LOGICMSG_SYSSETTING = 69,	//系统设置
}
