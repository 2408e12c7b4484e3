/*
 * Maps a Suit XML element: its Index, StringID and Level attributes, plus Pos and Count child
 * elements.
 */
using System;
using System.Xml.Serialization;
[XmlRoot("Suit")]
public class SuitItem
{
	[XmlAttribute("Index")]
	public int SuitIndex;

	[XmlAttribute("StringID")]
	public int NameIndex;

	[XmlAttribute("Level")]
	public int SuitLevel;

	[XmlElement("Pos")]
	public PosList SuitPos;

	[XmlElement("Count")]
	public CountList SuitCountList;
}
