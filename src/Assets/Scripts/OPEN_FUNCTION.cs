public enum OPEN_FUNCTION
{
}
