/// <summary>
/// Names the camp value that means no camp.
/// </summary>
public enum CampType
{
	Camp_None = 0,
}
