namespace Utility
{
	public class Log
	{
	}
}
