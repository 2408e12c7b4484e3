/// <summary>
/// 匹配房间消息包(MSG_LOGIC2C_MATCHROOM)中界面要处理的子消息
/// </summary>
public enum ESHOW_MATCH_MSG : byte
{
    /// <summary>
    /// Values are not contiguous: 5 and the numbers below 4 are not listed.
    /// </summary>
    SHOW_TEAM_MEMBERS = 4,
    SHOW_ENTER_CHECK = 6,
    SHOW_MATCH_TIME = 7,
    SHOW_MATCH_END = 8,
    SHOW_ROOM_SYS = 9,
}
