using System.Xml.Serialization;

//魔灵兑换商店的一项
[XmlRoot("Item")]
public class DaimonItem
{
	//魔灵索引
	[XmlAttribute("Index")]
	public int Index;

	//需要的符文
	[XmlAttribute("Price")]
	public int Price;
}
