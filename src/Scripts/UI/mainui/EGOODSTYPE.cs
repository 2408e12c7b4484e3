/// <summary>
/// Enumeration with a single member, TYPE_USEGOODS, whose value is 0.
/// </summary>
public enum EGOODSTYPE
{
	TYPE_USEGOODS = 0,
}
