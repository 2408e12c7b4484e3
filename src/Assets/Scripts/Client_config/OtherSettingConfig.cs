/*
 * Maps one OtherSetting root that holds four optional child blocks: a list of drug names, an
 * original name, a StartIndex and EndIndex pair, and a month card ordID. The child members have no
 * initializers, so any block missing from the file stays null and must be checked before use.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("OtherSetting")]
public class OtherSetting
{
    [XmlElement("DrugSetting", typeof(DrugSetting))]
    public DrugSetting DrugInfo;

    [XmlElement("OriginalNameSetting", typeof(OriginalNameSetting))]
    public OriginalNameSetting OriginalNameInfo;

    [XmlElement("LevelUpItemArea", typeof(LevelUpItemArea))]
    public LevelUpItemArea LevelUpItemAreaInfo;

    [XmlElement("MonthCard", typeof(MonthCardID))]
    public MonthCardID MonthCardID;

    /// <summary>
    /// The initializer runs before XmlSerializer fills the object, so a file without LoadingBgNum
    /// keeps the value 5.
    /// </summary>
    [XmlAttribute("LoadingBgNum")]
    public int LoadingBgNum = 5;
}

[XmlRootAttribute("DrugSetting")]
public class DrugSetting
{
    [XmlElement("DrugItem", typeof(DrugItem))]
    public List<DrugItem> DrugList = new List<DrugItem>();
}
[XmlRootAttribute("DrugItem")]
public class DrugItem    
{
    [XmlAttribute("DrugOrgName")]
    public string DrugOrgName;
}

[XmlRootAttribute("OriginalNameSetting")]
public class OriginalNameSetting
{
    [XmlAttribute("OriginalName")]
    public string OriginalName;
}
[XmlRootAttribute("LevelUpItemArea")]
public class LevelUpItemArea
{
    [XmlAttribute("StartIndex")]
    public int StartIndex;
    [XmlAttribute("EndIndex")]
    public int EndIndex;
}

[XmlRootAttribute("MonthCard")]
public class MonthCardID
{
    [XmlAttribute("ordID")]
    public string ordID;
}
