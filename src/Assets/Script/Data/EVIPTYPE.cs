public enum EVIPTYPE
{
}
