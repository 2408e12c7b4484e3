/// <summary>
/// Item operation results; zero means the item was used successfully.
/// </summary>
public enum ItemOperateResult
{
	RESULT_USE_SUCCESS = 0,
}
