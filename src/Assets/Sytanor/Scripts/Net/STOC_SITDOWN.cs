/// <summary>
/// 打坐消息包的子消息
/// </summary>
public enum STOC_SITDOWN : byte
{
    /// <summary>
    /// Sub-message bytes under ID_MSG_SITDOWN, package 72 in MSG2PACKAGE.
    /// </summary>
    SITDOWN_EXPUPDATE = 1,
    SITDOWN_TOTALTIMEUPDATE = 2,
    SITDOWN_UPDATE_AREA = 3,
    SITDOWN_ACTIVITYEND = 4,
}
