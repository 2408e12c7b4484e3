public enum FAMILYJOB
{
}
