/*
 * Maps the goods-conversion XML for XmlSerializer: Group elements carry a level attribute, and
 * each holds Goods elements whose index attribute names one convertible item.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//装备转换：同一等级里可以互相转换的物品
[XmlRoot("GoodsTransform")]
public class GoodsTransform
{
    [XmlElement("Group")]
    public List<TransGroup> transgroup = new List<TransGroup>();
}

[XmlRoot("Group")]
public class TransGroup
{
    [XmlAttribute("level")]
    public int level;

    [XmlElement("Goods")]
    public List<TransIndex> IndexList = new List<TransIndex>();
}

[XmlRoot("Goods")]
public class TransIndex
{
    [XmlAttribute("index")]
    public int index;
}
