/// <summary>
/// Declares one goods-use access value, USE_FORGETRUNE, equal to zero.
/// </summary>
public enum GoodsUseAccess
{
	USE_FORGETRUNE = 0,
}
