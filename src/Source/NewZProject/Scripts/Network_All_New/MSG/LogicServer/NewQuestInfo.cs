//对话框里列出的一个任务，内容同 QuestInfo
public class NewQuestInfo : QuestInfo
{
    /// <summary>
    /// The empty constructor adds nothing, so every field and default comes from QuestInfo.
    /// </summary>
    public NewQuestInfo()
    {
    }
}
