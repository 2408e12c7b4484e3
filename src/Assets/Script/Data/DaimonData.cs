/*
 * Gathers the root's repeated Daimon elements, in order, into a list of DaimonInfo.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//魔灵表
[XmlRoot("DaimonData")]
public class DaimonData
{
    [XmlElement("Daimon")]
    public List<DaimonInfo> DaimonList = new List<DaimonInfo>();
}
