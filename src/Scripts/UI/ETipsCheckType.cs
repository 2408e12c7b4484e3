/// <summary>
/// Names the tips check type for a single pet refresh.
/// </summary>
public enum ETipsCheckType
{
	PET_REFRESH_ONEONE = 0,
}
