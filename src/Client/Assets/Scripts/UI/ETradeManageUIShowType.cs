public enum ETradeManageUIShowType
{
	Member = 1,
	Log = 3,
	Audit = 4,
	Active = 2,
}
