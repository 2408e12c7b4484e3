/// <summary>
/// Six pet element attributes, numbered 0 through 5, from water to dark.
/// </summary>
public enum EPetAttribute
{
	EPA_WATER = 0,
	EPA_FIRE = 1,
	EPA_WIND = 2,
	EPA_THUNDER = 3,
	EPA_LIGHT = 4,
	EPA_DARK = 5,
}
