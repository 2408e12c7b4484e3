public enum MSGTARGETINFOTYPE
{
}
