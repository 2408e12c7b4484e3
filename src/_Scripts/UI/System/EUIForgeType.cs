public class EUIForgeType
{
	public const int Make = 0;
	public const int Lorder = 1;
}
