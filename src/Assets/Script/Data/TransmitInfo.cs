/*
 * Reads map transfer points: each Map element carries its id and its own list of Item points.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//地图传送点 xml_other_maptransmitinfo
[XmlRoot("TransmitInfo")]
public class TransmitInfo
{
    [XmlElement("Map")]
    public List<TransmitMap> mapitemlist = new List<TransmitMap>();
}

//一张地图上的传送点
[XmlRoot("Map")]
public class TransmitMap
{
    [XmlAttribute("id")]
    public uint id;

    /// <summary>
    /// Each Item child becomes one TransmitItem. The outer and inner lists share the name
    /// mapitemlist but hold different types.
    /// </summary>
    [XmlElement("Item")]
    public List<TransmitItem> mapitemlist = new List<TransmitItem>();
}
