public class MonsterDistribute
{
}
