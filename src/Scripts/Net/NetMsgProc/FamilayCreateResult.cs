/// <summary>
/// Names the result code that means family creation succeeded.
/// </summary>
public enum FamilayCreateResult
{
	FAMILAY_CREATE_RESULT_OK = 0,
}
