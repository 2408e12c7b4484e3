/// <summary>
/// Player sex; only male, value 1, is named, so 0 has no name.
/// </summary>
public enum EPLAYER_SEX
{
	EPLAYERSEX_MALE = 1,
}
