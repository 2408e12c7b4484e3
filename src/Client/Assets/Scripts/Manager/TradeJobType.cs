public enum TradeJobType
{
	TRADEJOB_SOLDIER = 0,
}
