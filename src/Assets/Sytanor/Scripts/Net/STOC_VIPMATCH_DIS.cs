/// <summary>
/// VIP消息包的子消息
/// </summary>
public enum STOC_VIPMATCH_DIS : byte
{
    /// <summary>
    /// Sub-message byte under ID_MSG_VIPMATCH, package 46 in MSG2PACKAGE.
    /// </summary>
    UPDATAVIPVALUE = 1,
}
