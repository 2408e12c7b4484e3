/// <summary>
/// 藏宝消息包的子消息
/// </summary>
public enum STOC_TREASURE : byte
{
    /// <summary>
    /// Only value 5 is named; it belongs to ID_MSG_TREASURE, package 71.
    /// </summary>
    MS_CALLMAGICAL = 5,	//召唤怪物通知
}
