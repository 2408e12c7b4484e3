/// <summary>
/// 套装消息包的子消息
/// </summary>
public enum SUITMSGTYPE : byte
{
    /// <summary>
    /// Sub-message byte under ID_MSG_SUIT, package 83 in MSG2PACKAGE.
    /// </summary>
    STC_SUIT_RECAST = 1,
}
