public enum ESERVERSTATE
{
}
