/// <summary>
/// Upgrade message kinds numbered 1 to 3: query, goods property update and result.
/// </summary>
public enum EUpgradeType
{
	EUT_QUERY = 1,
	EUT_UPDATEGOODSPRO = 2,
	EUT_RESULT = 3,
}
