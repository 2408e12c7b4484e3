public enum EQuestState
{
}
