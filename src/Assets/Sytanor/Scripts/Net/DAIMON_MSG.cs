public enum DAIMON_MSG
{
}
