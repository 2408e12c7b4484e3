/// <summary>
/// Holds a single int tip-type constant, MSG_BOX, set to 0.
/// </summary>
public class EUITipType
{
	public const int MSG_BOX = 0;
}
