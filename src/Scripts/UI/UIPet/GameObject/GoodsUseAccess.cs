public enum GoodsUseAccess
{
}
