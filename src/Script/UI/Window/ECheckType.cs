public class ECheckType
{
	public const int CENTER_NONE = 0;
}
