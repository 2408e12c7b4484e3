/// <summary>
/// 押镖消息包的子消息
/// </summary>
public enum emExpressMsg : byte
{
    /// <summary>
    /// Sub-message bytes 1 to 8 under LOGICMSG_EXPRESS, package 65 in LOGICMSG.
    /// </summary>
    EXPRESS_LIST = 1,
    EXPRESS_SELF_INFO = 2,
    EXPRESS_SPEEDUP = 3,
    EXPRESS_ADD_FIGHT_RESULT = 4,
    EXPRESS_END = 5,
    EXPRESS_CLEAR_ROBBERY_CD = 6,
    EXPRESS_ROBBERY_PROC = 7,
    EXPRESS_GETPLAYERINFO = 8,
}
