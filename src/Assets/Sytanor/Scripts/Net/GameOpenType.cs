/// <summary>
/// Names one open type, GMTP_MONTH_CHARGE, which is the default zero value.
/// </summary>
public enum GameOpenType
{
	GMTP_MONTH_CHARGE = 0,
}
