/// <summary>
/// Names the family join state value that means joining is open.
/// </summary>
public enum JOIN_FAMILAY_STATE
{
	JFS_OPEN = 0,
}
