namespace Mobirum
{
	public class MySerializer
	{
	}
}
