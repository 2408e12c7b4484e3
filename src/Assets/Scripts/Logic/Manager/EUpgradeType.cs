public enum EUpgradeType
{
	EUT_QUERY = 0,
	EUT_UPDATEGOODSPRO = 1,
	EUT_RESULT = 2,
}
