public enum EMMAILRECORD
{
}
