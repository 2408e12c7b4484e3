/// <summary>
/// 基础消息包中的动作子消息
/// </summary>
public enum ACTIONMSG : byte
{
    /// <summary>
    /// Sub-message byte 181 inside the base package, ID_MSG_BASE (1).
    /// </summary>
    ACTIONMSG_SHRAPPLAYACTION = 181,
}
