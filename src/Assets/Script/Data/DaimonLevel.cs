/*
 * Gathers the DaimonLevel root's Level elements into a list of DaimonLevelItem.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//魔灵栏位开启等级
[XmlRoot("DaimonLevel")]
public class DaimonLevel
{
    [XmlElement("Level")]
    public List<DaimonLevelItem> DaimonLevelList = new List<DaimonLevelItem>();
}
