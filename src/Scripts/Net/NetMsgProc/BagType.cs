/// <summary>
/// Names the package bag-part value used when goods change place.
/// </summary>
public enum BagType
{
	PACKAGE_PART = 1,	//UIPackage.ChangeGoods 的 1: 原位换上 (ExchangeGoods), 同 Player.AddPackegGoods / ChangeGoodsNum
}
