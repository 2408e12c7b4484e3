/// <summary>
/// 魔神消息包的子消息
/// </summary>
public enum DAIMON_MSG : byte
{
    /// <summary>
    /// Casting an unlisted byte such as 7 yields an unnamed value, not an error.
    /// </summary>
    STC_DAIMON_ADD = 2,
    STC_DAIMON_MOD = 3,
    STC_DAIMON_DEL = 4,
    STC_DAIMON_UPDATEUNLOCKNUM = 5,
    STC_DAIMON_UPDATESPACENUM = 6,
    STC_DAIMON_EQUIPUPDATELIST = 8,
}
