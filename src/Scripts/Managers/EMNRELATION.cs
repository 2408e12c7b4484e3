public enum EMNRELATION
{
}
