/*
 * Reads the MonsterPos root's Item elements into a list of PosItem entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//怪物名字跟位置 xml_other_MonsterPosInfo
[XmlRoot("MonsterPos")]
public class MonsterPos
{
    [XmlElement("Item")]
    public List<PosItem> mapitemlist = new List<PosItem>();
}
