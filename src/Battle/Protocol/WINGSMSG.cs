public enum WINGSMSG
{
}
