/// <summary>
/// 镶嵌消息包的子消息
/// </summary>
public enum INLAYMSG : byte
{
    /// <summary>
    /// Sub-message under LOGICMSG_INLAY, package 17.
    /// </summary>
    INLAYMSG_RESULT = 1,
}
