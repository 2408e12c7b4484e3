public class MonsterInfo
{
}
