/// <summary>
/// Two int type codes; const values are compiled into every caller.
/// </summary>
public class EUIForgeType
{
	public const int Make = 3;
	public const int Lorder = 4;
}
