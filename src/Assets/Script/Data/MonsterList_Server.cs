public class MonsterList_Server
{
}
