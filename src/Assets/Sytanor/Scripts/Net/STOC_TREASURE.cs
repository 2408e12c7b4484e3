public enum STOC_TREASURE
{
}
