/// <summary>
/// Holds one list type, TLT_FAMILYAPPLY, which is numbered 1, not 0.
/// </summary>
public enum TradeListType
{
	TLT_FAMILYAPPLY = 1,
}
