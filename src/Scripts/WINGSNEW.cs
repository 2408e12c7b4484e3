/// <summary>
/// An enumeration holding only WINGSNEW_OPEN, whose underlying value is zero.
/// </summary>
public enum WINGSNEW
{
	WINGSNEW_OPEN = 0,
}
