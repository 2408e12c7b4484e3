public enum GoodsUseType
{
	STRENGTHEN_STONE = 0,
	EQUIP_ATTR = 1,
	ATK_STONE = 2,
	DEF_STONE = 3,
}
