/// <summary>
/// 副本消息包的子消息
/// </summary>
public enum STOC_COPYROOM : byte
{
    /// <summary>
    /// Sub-message bytes under ID_MSG_COPYROOM, package 74 in MSG2PACKAGE.
    /// </summary>
    NOTIFYENTER = 1,
    GETCOPYROOMINFO = 2,
}
