/// <summary>
/// Names a single equipment place value, WEAR_FASHION, fixed at 13.
/// </summary>
public enum EquipmentPlace
{
	WEAR_FASHION = 13,
}
