/*
 * Holds one monster's name, its map list and its x/z position as read from XML. mapid is not read
 * from the file and stays 0 until code sets it.
 */
using System.Xml.Serialization;

//怪物所在的地图和位置
[XmlRoot("Item")]
public class PosItem
{
    //原始名
    [XmlAttribute("name")]
    public string name;

    //所在地图，多个地图用 _ 分隔
    [XmlAttribute("mapid")]
    public string mapidinfo;

    [XmlAttribute("posx")]
    public float posx;

    [XmlAttribute("posz")]
    public float posz;

    //当前要去的地图
    [XmlIgnore]
    public uint mapid;
}
