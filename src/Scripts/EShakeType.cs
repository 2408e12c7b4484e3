/// <summary>
/// Names the two shake axes, Y and X.
/// </summary>
public enum EShakeType
{
	SHAKE_Y = 0,
	SHAKE_X = 1,
}
