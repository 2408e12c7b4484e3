/// <summary>
/// Operation result codes; the only value, zero, marks a successful operation.
/// </summary>
public enum E_RESULT
{
	E_RESULT_OPSUCCEED = 0,
}
