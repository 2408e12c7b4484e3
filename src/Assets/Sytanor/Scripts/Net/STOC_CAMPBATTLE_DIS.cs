public enum STOC_CAMPBATTLE_DIS
{
}
