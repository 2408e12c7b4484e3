public enum TEAMMSG
{
}
