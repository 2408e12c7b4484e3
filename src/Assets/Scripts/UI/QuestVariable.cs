public class QuestVariable
{
}
