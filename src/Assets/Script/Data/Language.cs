/*
 * Reads a language pack into a list of tips, each pairing an integer id with its string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 语言包: &lt;Language&gt;&lt;tip id="1" str="..."/&gt;...&lt;/Language&gt;
/// </summary>
[XmlRoot("Language")]
public class Language
{
	[XmlElement("tip", typeof(LanguageTip))]
	public List<LanguageTip> tiplist = new List<LanguageTip>();
}

[XmlRoot("tip")]
public class LanguageTip
{
	/// <summary>
	/// Ids are not checked for duplicates; every tip element is kept in file order.
	/// </summary>
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("str")]
	public string str;
}
