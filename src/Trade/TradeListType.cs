public enum TradeListType
{
}
