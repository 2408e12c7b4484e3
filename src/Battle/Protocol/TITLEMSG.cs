/// <summary>
/// 称号消息包的子消息
/// </summary>
public enum TITLEMSG : byte
{
    /// <summary>
    /// Sub-messages under LOGICMSG_TITLE, package 66.
    /// </summary>
    TITLEMSG_UPGRADE = 1,
    TITLEMSG_REWARD = 2,
}
