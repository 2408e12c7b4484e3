/// <summary>
/// Eight anchor positions: the top row is 0–2, the sides 3–4 and the bottom row 5–7.
/// </summary>
public enum EPOS
{
	TOP = 0,
	TOP_LEFT = 1,
	TOP_RIGHT = 2,
	LEFT = 3,
	RIGHT = 4,
	BOTTOM = 5,
	BOTTOM_LEFT = 6,
	BOTTOM_RIGHT = 7,
}
