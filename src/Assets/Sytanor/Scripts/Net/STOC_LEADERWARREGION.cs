/// <summary>
/// 世界BOSS消息包的子消息
/// </summary>
public enum STOC_LEADERWARREGION : byte
{
    /// <summary>
    /// Sub-message bytes under ID_MSG_LEADERWARREGION, package 76 in MSG2PACKAGE.
    /// </summary>
    END = 1,
    UPDATE = 2,
    ENTERLEADERWARREGION = 3,
}
