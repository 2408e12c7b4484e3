/// <summary>
/// Names daily count categories, numbered 0 to 3, as enum values.
/// </summary>
public enum WANLINGSTONECOST
{
	EnvoyRefreshCount_Day = 0,
	ExpressUseCount_Day = 1,
	day_entercount_room_2702 = 2,
	GemToGoldCount_Day = 3,
}
