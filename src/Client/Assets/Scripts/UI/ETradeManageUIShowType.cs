public enum ETradeManageUIShowType
{
}
