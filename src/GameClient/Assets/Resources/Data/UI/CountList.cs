using System.Collections.Generic;
using System.Xml.Serialization;

//套装件数对应的属性
[XmlRoot("Count")]
public class CountList
{
	[XmlElement("Item")]
	public List<SuitCountItem> SuitCountList = new List<SuitCountItem>();
}

[XmlRoot("Item")]
public class SuitCountItem
{
	//需要的件数
	[XmlAttribute("Count")]
	public int Count;

	[XmlElement("Property")]
	public List<SuitPropertyItem> PropertyList = new List<SuitPropertyItem>();
}

[XmlRoot("Property")]
public class SuitPropertyItem
{
	//描述（字符串表索引）
	[XmlAttribute("DescID")]
	public int DescID;

	[XmlAttribute("Value")]
	public int Value;
}
