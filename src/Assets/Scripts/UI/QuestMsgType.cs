/// <summary>
/// 悬赏任务消息包(MSG_LOGIC2C_REWARDQUEST)的子消息
/// </summary>
public enum QuestMsgType : byte
{
    /// <summary>
    /// Compared with the msgtype byte of each reward-quest reply; OnUIMessage uses it to pick the
    /// handler that reads the body.
    /// </summary>
    QuestMsg_QuestLIstReback = 1,
    QuestMsg_AcceptReback = 2,
    QuestMsg_QueryDetailReback = 3,
    QuestMsg_ShellOutFinshReback = 4,
    QuestMsg_ShellOutextraReback = 5,
    QuestMsg_RefReback = 6,
    QuestMsg_QueryExtraReward = 7,
    QuestMsg_QFinshReback = 8,
    QuestMsg_RefSameReback = 9,
}
