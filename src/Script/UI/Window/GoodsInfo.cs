using System;

//消息里的物品和数量
public class GoodsInfo
{
	[Member(0)]
	public Int32 nGoodsIndex = (Int32)0;
	[Member(1)]
	public Int32 nGoodsNum = (Int32)0;

	public GoodsInfo()
	{
	}
}
