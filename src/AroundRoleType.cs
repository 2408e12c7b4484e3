/// <summary>
/// Role kinds with values 200 apart: players 100, monsters 300, goods 500.
/// </summary>
public enum AroundRoleType
{
	PLAYER = 100,
	MONSTER = 300,
	GOODS = 500,
}
