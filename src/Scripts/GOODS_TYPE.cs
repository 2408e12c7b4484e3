/// <summary>
/// Names the goods-table type value that marks an item as equipment.
/// </summary>
public enum GOODS_TYPE
{
	GOODS_TYPE_EQUIPMENT = 2,	//物品表的 Type: 2 为装备 (NetManager.OnAddGoods、UIGoodsTips 同读)
}
