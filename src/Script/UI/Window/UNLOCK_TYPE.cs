public enum UNLOCK_TYPE
{
}
