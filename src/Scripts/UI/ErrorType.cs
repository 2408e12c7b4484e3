/// <summary>
/// Holds the generic error code, 0.
/// </summary>
public class ErrorType
{
	public const int Error = 0;
}
