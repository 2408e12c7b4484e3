/// <summary>
/// 事件日志消息包的子消息
/// </summary>
public enum STOC_EVENTLOG_DIS : byte
{
    /// <summary>
    /// Sub-message bytes under ID_MSG_EVENTLOG, package 81 in MSG2PACKAGE.
    /// </summary>
    S2C_EVENTLOG_LIST = 1,
    S2C_EVENTLOG_ADD = 2,
}
