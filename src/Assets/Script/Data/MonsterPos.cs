public class MonsterPos
{
}
