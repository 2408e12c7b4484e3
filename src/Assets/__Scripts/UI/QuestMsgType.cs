public enum QuestMsgType
{
}
