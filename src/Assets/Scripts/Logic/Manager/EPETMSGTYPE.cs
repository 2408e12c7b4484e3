public enum EPETMSGTYPE
{
}
