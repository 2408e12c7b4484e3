/// <summary>
/// 剧情消息包的子消息
/// </summary>
public enum VIEWMSG : byte
{
    /// <summary>
    /// Sub-messages under LOGICMSG_PLOT, package 41; value 2 is unnamed.
    /// </summary>
    VIEWMSG_REACH = 1,	//播放剧情
    VIEWMSG_DURATION = 3,	//播放某话的剩余时间
}
