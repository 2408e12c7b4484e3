public enum TITLEMSG
{
}
