/*
 * XML shape for punch and seal costs: one goodsprice attribute on the InlayCost root, plus a Cost
 * element per entry holding the cotnum and sealitemcotnum counts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//镶嵌打孔、封印消耗的打孔锥
[XmlRoot("InlayCost")]
public class InlayCost
{
    //打孔锥不够时每个的元宝价格
    [XmlAttribute("goodsprice")]
    public int goodsprice;

    [XmlElement("Cost")]
    public List<InlayCostItem> Costlist = new List<InlayCostItem>();
}

[XmlRoot("Cost")]
public class InlayCostItem
{
    //打孔需要的数量
    [XmlAttribute("cotnum")]
    public int cotnum;

    //封印需要的数量
    [XmlAttribute("sealitemcotnum")]
    public int sealitemcotnum;
}
