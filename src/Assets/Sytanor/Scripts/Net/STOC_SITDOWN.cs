public enum STOC_SITDOWN
{
}
