public class EquipSuit
{
	public class SuitItem
	{
	}
}
