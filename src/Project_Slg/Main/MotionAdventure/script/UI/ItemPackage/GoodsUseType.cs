public enum GoodsUseType
{
}
