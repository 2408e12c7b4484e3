public enum EQuestType
{
}
