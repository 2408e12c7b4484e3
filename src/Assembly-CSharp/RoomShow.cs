/*
 * Reads a room's ID, type and name index from XML attributes for display.
 */
using System.Xml.Serialization;

//副本在聊天等处显示用的信息
public class RoomShow
{
	[XmlAttribute("RoomID")]
	public int RoomID;

	//副本类型  3:战场
	[XmlAttribute("Roomtype")]
	public int Roomtype;

	[XmlAttribute("NameIndex")]
	public int NameIndex;
}
