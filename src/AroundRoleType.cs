public enum AroundRoleType
{
	PLAYER = 0,
	MONSTER = 1,
	GOODS = 2,
}
