using System.Collections.Generic;
using System.Xml.Serialization;

//商战物品 xml_other_TradeWarGoods
[XmlRoot("TradeWarGoods")]
public class TradeWarGoods
{
	[XmlElement("Goods")]
	public List<TradeWarGoodsItem> TradeGoodsList = new List<TradeWarGoodsItem>();
}

[XmlRoot("Goods")]
public class TradeWarGoodsItem
{
	[XmlAttribute("Index")]
	public int Index;

	[XmlAttribute("GoodDescIndex")]
	public int GoodDescIndex;
}
