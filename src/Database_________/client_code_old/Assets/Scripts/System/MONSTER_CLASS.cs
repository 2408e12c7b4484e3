public enum MONSTER_CLASS
{
}
