public enum EUIID
{
}
