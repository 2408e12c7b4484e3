/*
 * Maps altar XML for XmlSerializer: a root of Altar elements, each giving its gold and gem costs
 * as attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//魔灵祭坛
[XmlRoot("DaimonAltarList")]
public class DaimonAltarList
{
    [XmlElement("Altar")]
    public List<DaimonAltarInfo> AltarInfoList = new List<DaimonAltarInfo>();
}

[XmlRoot("Altar")]
public class DaimonAltarInfo
{
    //祭祀需要的金钱
    [XmlAttribute("NeedGold")]
    public int NeedGold;

    //祭祀需要的元宝
    [XmlAttribute("NeedGem")]
    public int NeedGem;
}
