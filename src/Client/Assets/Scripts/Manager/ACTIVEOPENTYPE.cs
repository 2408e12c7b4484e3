/// <summary>
/// Activity open kinds; 0 and 2 are named, and 1 has no name.
/// </summary>
public enum ACTIVEOPENTYPE
{
	ACTIVEOPENTYPE_MAYOR = 0,
	ACTIVEOPENTYPE_ACTIVE = 2,	//与活动表一致: OpenType 2 的活动以 TragetName 打开界面 (UINewActive.JoinActive)
}
