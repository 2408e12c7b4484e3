/*
 * Maps a GameCopies XML root, where each repeated CopyInfo element becomes one RoomList entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
[XmlRoot("GameCopies")]
public class RoomConfige
{
	[XmlElement("CopyInfo")]
	public List<RoomInfo> RoomList = new List<RoomInfo>();
}
