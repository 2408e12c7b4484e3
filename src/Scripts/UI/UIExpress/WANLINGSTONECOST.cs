public enum WANLINGSTONECOST
{
}
