public enum STOC_MISC_SUBMSG
{
}
