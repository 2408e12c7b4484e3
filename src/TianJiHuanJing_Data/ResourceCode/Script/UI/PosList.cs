/*
 * XML shape for the slots a suit covers: every Item element under the Pos root becomes a
 * SuitPosItem read from its Pos and NameID attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//套装包含的部位
[XmlRoot("Pos")]
public class PosList
{
    [XmlElement("Item")]
    public List<SuitPosItem> SuitPosList = new List<SuitPosItem>();
}

[XmlRoot("Item")]
public class SuitPosItem
{
    //装备位置
    [XmlAttribute("Pos")]
    public int Pos;

    //部位名字（字符串表索引）
    [XmlAttribute("NameID")]
    public int NameID;
}
