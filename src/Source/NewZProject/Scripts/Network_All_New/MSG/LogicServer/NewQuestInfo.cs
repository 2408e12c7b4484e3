public class NewQuestInfo
{
}
