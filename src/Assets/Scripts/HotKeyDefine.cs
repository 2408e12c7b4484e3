/// <summary>
/// Hot key identifiers, holding a single value, Wlane, at 17.
/// </summary>
public enum HotKeyDefine
{
	Wlane = 17,
}
