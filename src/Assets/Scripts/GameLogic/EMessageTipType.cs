/// <summary>
/// Tip type numbers kept as int constants; Normal is zero.
/// </summary>
public class EMessageTipType
{
	public const int Normal = 0;
}
