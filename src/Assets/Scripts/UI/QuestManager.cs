public class QuestManager
{
}
