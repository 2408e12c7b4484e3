namespace Utility
{
	public class IBGConsts
	{
	}
}
