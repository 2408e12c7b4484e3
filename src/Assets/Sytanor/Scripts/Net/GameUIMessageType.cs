/// <summary>
/// Single UI message type; GM_NOWAIT is 0, the enum's default value.
/// </summary>
public enum GameUIMessageType
{
	GM_NOWAIT = 0,
}
