/// <summary>
/// Holds one state constant, kStateCanRecv, whose value is 0.
/// </summary>
public class SetListState
{
	public const int kStateCanRecv = 0;
}
