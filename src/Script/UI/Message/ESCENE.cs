public enum ESCENE
{
}
