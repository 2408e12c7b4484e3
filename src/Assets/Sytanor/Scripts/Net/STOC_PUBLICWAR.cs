/// <summary>
/// 公共战场消息包的子消息
/// </summary>
public enum STOC_PUBLICWAR : byte
{
    /// <summary>
    /// Sub-message bytes under ID_MSG_PUBLICWAR, package 73 in MSG2PACKAGE.
    /// </summary>
    PUBLICWAR_MATCHEND = 1,
    PUBLICWAR_MATCHSUCCES = 2,
    PUBLICWAR_RESULT = 3,
    REFRESH = 4,
    PREWEEKRANK = 5,
}
