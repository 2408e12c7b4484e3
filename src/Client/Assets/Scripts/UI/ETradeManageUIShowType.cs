public enum ETradeManageUIShowType
{
	Member = 0,
	Log = 1,
	Audit = 2,
	Active = 3,
}
