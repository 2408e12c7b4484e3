/// <summary>
/// An enumeration with one member, EBT_TRADEACTIVE, whose value is zero.
/// </summary>
public enum EBulidType
{
	EBT_TRADEACTIVE = 0,
}
