public enum SUITMSGTYPE
{
}
