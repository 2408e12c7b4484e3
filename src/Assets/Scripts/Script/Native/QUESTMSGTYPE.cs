public enum QUESTMSGTYPE
{
}
