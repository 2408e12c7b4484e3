/// <summary>
/// Lists rank list kinds sent as nType; values don't follow declaration order.
/// </summary>
public enum ERANKLIST
{
	RANK_USER_PUBLICWAR = 4,	//与游戏自己的榜单按钮所发一致: 决斗圣殿 4 (UIDuelTemple), 战神 3 (UIGodsCemtery), 竞技场 10 (UICenter)
	RANK_USER_FIGHTPOWER = 1,
	RANK_USER_ARENA = 10,
	RANK_FAMILY_POWER = 2,
	RANK_USER_GODS = 3,
}
