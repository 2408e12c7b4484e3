/// <summary>
/// Names tips content kinds for pet fighting type and pet type.
/// </summary>
public enum ETipsContent
{
	PETFIGHTINGTYPE = 0,
	PETTYPE = 1,
}
