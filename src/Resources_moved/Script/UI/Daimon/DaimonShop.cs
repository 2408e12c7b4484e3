using System.Collections.Generic;
using System.Xml.Serialization;

//魔灵兑换商店
[XmlRoot("DaimonShop")]
public class DaimonShop
{
    [XmlElement("Item")]
    public List<DaimonItem> DaimonShopList = new List<DaimonItem>();
}
