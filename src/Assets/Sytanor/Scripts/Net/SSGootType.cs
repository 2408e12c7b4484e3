/// <summary>
/// Three storage locations, numbered 0 to 2: equipped, backpack and store.
/// </summary>
public enum SSGootType
{
	SGT_EQUIPON = 0,
	SGT_BACKPACK = 1,
	SGT_STORE = 2,
}
