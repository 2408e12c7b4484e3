public enum QuestState
{
}
