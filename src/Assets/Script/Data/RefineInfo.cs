/*
 * Reads the refine colour table: colour bands by percentage of a property's maximum, and the
 * maximum for each addon property.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//精炼属性颜色 xml_other_Refine
[XmlRoot("RefineInfo")]
public class RefineInfo
{
    //属性值占最大值的百分比对应的颜色
    [XmlElement("ColorInfo")]
    public RefineColorList colorinfo = new RefineColorList();

    //每种属性的最大值
    [XmlElement("Property")]
    public RefinePropList property = new RefinePropList();
}

[XmlRoot("ColorInfo")]
public class RefineColorList
{
    /// <summary>
    /// Bands are kept in file order; nothing here checks that value1 and value2 are ordered or that
    /// the bands do not overlap.
    /// </summary>
    [XmlElement("Color")]
    public List<RefineColorItem> colorlist = new List<RefineColorItem>();
}

[XmlRoot("Color")]
public class RefineColorItem
{
    //百分比下限
    [XmlAttribute("value1")]
    public int value1;

    //百分比上限
    [XmlAttribute("value2")]
    public int value2;

    //颜色，如 [1eff00]
    [XmlAttribute("colors")]
    public string colors;
}

[XmlRoot("Property")]
public class RefinePropList
{
    [XmlElement("Prop")]
    public List<RefinePropItem> proplist = new List<RefinePropItem>();
}

[XmlRoot("Prop")]
public class RefinePropItem
{
    /// <summary>
    /// AddonPro is read as an EGOODS_ADDON_PRO member name; a name that is not a member makes
    /// deserialization throw.
    /// </summary>
    [XmlAttribute("AddonPro")]
    public EGOODS_ADDON_PRO AddonPro;

    [XmlAttribute("maxvalue")]
    public int maxvalue;
}
