public enum EUIID
{
	TradeWar = 0,
}
