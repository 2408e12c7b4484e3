/*
 * One transfer point: the target map, an x/z position and the camp allowed to use it.
 */
using System.Xml.Serialization;

//一个传送点
[XmlRoot("Item")]
public class TransmitItem
{
    //传送到的地图
    [XmlAttribute("nextid")]
    public uint nextid;

    [XmlAttribute("posx")]
    public float posx;

    [XmlAttribute("posz")]
    public float posz;

    //可以使用的阵营，0为所有阵营
    [XmlAttribute("camp")]
    public int camp;
}
