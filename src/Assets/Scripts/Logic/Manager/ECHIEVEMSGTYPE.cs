public enum ECHIEVEMSGTYPE
{
}
