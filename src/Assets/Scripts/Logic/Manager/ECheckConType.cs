/// <summary>
/// Condition check kinds; only gem upgrade, value 11, is defined.
/// </summary>
public enum ECheckConType
{
	FUNCTION_GEM_UPGRADE = 11,
}
