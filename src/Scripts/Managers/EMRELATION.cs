public enum EMRELATION
{
}
