/// <summary>
/// Names the temple storage item location value.
/// </summary>
public enum EItemLocation
{
	STORAGE_TEMPLE = 17,
}
