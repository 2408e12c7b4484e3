/// <summary>
/// Names the name-colour value used for allies.
/// </summary>
public enum ENAME_COLOR
{
	NC_ALLY = 3,
}
