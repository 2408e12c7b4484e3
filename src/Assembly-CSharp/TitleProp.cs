/*
 * Maps a Property element's attributes; their names are case-sensitive, lowercase "name" and
 * capitalised "Value".
 */
using System.Xml.Serialization;
[XmlRoot("Property")]
public class TitleProp
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("Value")]
	public int Value;
}
