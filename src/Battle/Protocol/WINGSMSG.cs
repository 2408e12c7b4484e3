/// <summary>
/// 翅膀消息包的子消息
/// </summary>
public enum WINGSMSG : byte
{
    /// <summary>
    /// Sub-messages under LOGICMSG_WINGS, package 67.
    /// </summary>
    WINGSMSG_UPGRADE = 1,
    WINGSMSG_NOTIFY_UPGRADED = 2,
    WINGSMSG_NOTIFY_STATECHANGED = 3,
}
