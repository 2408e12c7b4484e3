public enum ESYSSETTINGTYPE
{
}
