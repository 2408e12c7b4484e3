/// <summary>
/// Equipment kind with one named value: weapon, at 10.
/// </summary>
public enum EEQUIP
{
	EEQUIP_WEAPON = 10,
}
