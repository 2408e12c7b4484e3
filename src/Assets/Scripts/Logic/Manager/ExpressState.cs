/// <summary>
/// Express states: zero for info, one for using goods.
/// </summary>
public enum ExpressState
{
	STATE_INFO = 0,
	STATE_USEGOODS = 1,
}
