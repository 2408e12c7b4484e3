public enum E_NRELATION_TYPE
{
}
