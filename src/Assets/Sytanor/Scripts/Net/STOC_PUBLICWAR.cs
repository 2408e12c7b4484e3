public enum STOC_PUBLICWAR
{
}
