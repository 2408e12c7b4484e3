/*
 * Maps the TitleConfige root's repeated Title elements, in order, into one list of TitleInfo.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//称号配置 xml_other_titlelist
[XmlRoot("TitleConfige")]
public class TitleConfige
{
    [XmlElement("Title")]
    public List<TitleInfo> TitleList = new List<TitleInfo>();
}
