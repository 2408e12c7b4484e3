public enum TradeJobType
{
}
