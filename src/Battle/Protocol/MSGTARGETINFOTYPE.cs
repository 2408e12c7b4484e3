/// <summary>
/// 目标信息消息包的子消息
/// </summary>
public enum MSGTARGETINFOTYPE : byte
{
    /// <summary>
    /// Sub-messages under LOGICMSG_GAMEINFO, package 64.
    /// </summary>
    MSG_GETACTIVECODE = 1,	//玩家信息
    MSG_GETFIGHTPOWER = 2,
    MSG_GETTOTALFIGHTPOWER = 3,
    MSG_TIREDCHANGED = 4,
}
