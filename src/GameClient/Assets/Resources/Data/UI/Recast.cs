using System.Xml.Serialization;

//装备重铸的消耗
[XmlRoot("Recast")]
public class Recast
{
	//装备等级
	[XmlAttribute("Level")]
	public int Level;

	//装备品质
	[XmlAttribute("Quality")]
	public int Quality;

	//消耗的材料
	[XmlAttribute("Stuffid")]
	public int Stuffid;

	[XmlAttribute("Stuffcount")]
	public int Stuffcount;

	[XmlAttribute("Gold")]
	public int Gold;
}
