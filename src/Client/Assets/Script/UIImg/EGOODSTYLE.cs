public enum EGOODSTYLE
{
}
