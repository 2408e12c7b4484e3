/// <summary>
/// Character sex codes: male is 1 and female is 2, with no zero value.
/// </summary>
public enum EMSEX
{
	MALE = 1,
	FEMALE = 2,
}
