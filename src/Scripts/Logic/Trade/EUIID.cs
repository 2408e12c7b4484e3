/// <summary>
/// Names one trade-war UI value, used as the initial position marker.
/// </summary>
public enum EUIID
{
	TradeWar = 5,	//UITradeWar 的"未选官职" (Pos 初值, TradeItem.POS_PROXY)
}
