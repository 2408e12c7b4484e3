/// <summary>
/// Names the tips mode that shows a plain message.
/// </summary>
public enum ETipsMode
{
	MSG = 0,
}
