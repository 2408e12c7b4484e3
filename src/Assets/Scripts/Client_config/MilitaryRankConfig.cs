/*
 * Maps a MilitaryRankConfig root of MilitaryRank entries, each holding level, nameIndex,
 * limitHonour, IconName and Count through properties over private fields. Entries load in file
 * order, and nothing here sorts them by level or checks the honour limits against each other.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("MilitaryRankConfig")]
public class MilitaryRankConfig
{
    [XmlElement("MilitaryRank", typeof(MilitaryRankInfo))]
    public List<MilitaryRankInfo> militaryRankInfo = new List<MilitaryRankInfo>();
}

[XmlRootAttribute("MilitaryRank")]
public class MilitaryRankInfo
{
    /// <summary>
    /// Here the field is capitalised and the property is lower-case; XmlSerializer sees only the
    /// public property.
    /// </summary>
    private int Level;
    [XmlAttribute("level")]
    public int level
    {
        get { return Level; }
        set { Level = value; }
    }

    private int nameIndex;
    [XmlAttribute("nameIndex")]
    public int NameIndex
    {
        get { return nameIndex; }
        set { nameIndex = value; }
    }

    private int limitHonour;
    [XmlAttribute("limitHonour")]
    public int LimitHonour
    {
        get { return limitHonour; }
        set { limitHonour = value; }
    }

    private string iconName;
    [XmlAttribute("IconName")]
    public string IconName
    {
        get { return iconName; }
        set { iconName = value; }
    }

    private int count;
    [XmlAttribute("Count")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
}
