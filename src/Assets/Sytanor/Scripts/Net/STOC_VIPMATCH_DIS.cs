public enum STOC_VIPMATCH_DIS
{
}
