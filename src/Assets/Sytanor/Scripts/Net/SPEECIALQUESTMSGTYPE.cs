/// <summary>
/// 特殊任务(MSG_LOGIC2C_PRE)的子消息
/// </summary>
public enum SPEECIALQUESTMSGTYPE : byte
{
    /// <summary>
    /// Sub-message bytes under ID_MSG_PRE, package 84 in MSG2PACKAGE.
    /// </summary>
    ADDLIST = 3,
    SING = 4,
    TOTALREWARDS = 5,
    CLEAR = 6,
}
