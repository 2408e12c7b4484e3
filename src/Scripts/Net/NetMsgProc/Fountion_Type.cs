/// <summary>
/// Holds two function type numbers, one for dragon cards and one for refining.
/// </summary>
public class Fountion_Type
{
	public const int FT_DRAGONCARD = 6;
	public const int FT_REFINE = 10;
}
