/// <summary>
/// Monster classes, from normal at 0 through world boss at 4.
/// </summary>
public enum MONSTER_CLASS
{
	Normal = 0,
	Pro = 1,
	Special = 2,
	Boss = 3,
	WorldBoss = 4,
}
