public enum MONSTERTYPE
{
}
