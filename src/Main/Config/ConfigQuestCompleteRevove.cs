/*
 * Holds two XML tables read by XmlSerializer. One is a root element with protect article rows,
 * experience output coefficients and three limit attributes; the other is a QuestLimit list of
 * per-group caps and tags. The properties only wrap private fields with a plain get and set, so
 * they load exactly like public fields. XmlSerializer fills them only because both accessors are
 * public.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
#region 请物资信息
[XmlRoot("root")]
public class protectArticleConfig
{
    /// <summary>
    /// Because of the initializers, a missing ProInfo or ProExpOutputCoefficient element leaves an
    /// empty object with an empty list rather than null.
    /// </summary>
    [XmlElement("ProInfo")]
    public ProtectGInfo ProGInfo = new ProtectGInfo();

    [XmlElement("ProExpOutputCoefficient")]
    public ProtectCoefficient proCoefficient = new ProtectCoefficient();

    int protectMaxNum;
    [XmlAttribute("protectMaxNum")]
    public int ProtectMaxNum
    {
        set
        {
            protectMaxNum = value;
        }

        get
        {
            return protectMaxNum;
        }
    }

    int pGem;
    [XmlAttribute("pGem")]
    public int PGem
    {
        set
        {
            pGem = value;
        }

        get
        {
            return pGem;
        }
    }

    int pFree;
    [XmlAttribute("pFree")]
    public int PFree
    {
        set
        {
            pFree = value;
        }

        get
        {
            return pFree;
        }
    }
}


[XmlRoot("ProInfo")]
public class ProtectGInfo
{
    [XmlElement("protectartical")]
    public List<ProtectArticalInfo> info = new List<ProtectArticalInfo>();
}


[XmlRoot("protectartical")]
public class ProtectArticalInfo
{
    int quality;
    [XmlAttribute("quality")]
    public int Quality
    {
        get
        {
            return quality;
        }
        set
        {
            quality = value;
        }
    }

    float qualityCoefficient;
    [XmlAttribute("qualityCoefficient")]
    public float QualityCoefficient
    {
        get
        {
            return qualityCoefficient;
        }
        set
        {
            qualityCoefficient = value;
        }
    }

    int rewardfeat;

    [XmlAttribute("rewardfeat")]
    public int RewardFeat
    {
        get
        {
            return rewardfeat;
        }
        set
        {
            rewardfeat = value;
        }
    }
    int nameid;
   
    [XmlAttribute("nameid")]
    public int NameID
    {
        set
        {
            nameid = value;
        }
        get
        {
            return nameid;
        }
    }
}

[XmlRoot("ProExpOutputCoefficient")]
public class ProtectCoefficient
{
    [XmlElement("OutputInfo")]
    public List<ProtectCoefficientInfo> infos = new List<ProtectCoefficientInfo>();
}

[XmlRoot("OutputInfo")]
public class ProtectCoefficientInfo
{
    /// <summary>
    /// Both values are ints, so a decimal coefficient such as 1.5 in the file fails to load instead
    /// of being rounded.
    /// </summary>
    [XmlAttribute("limitLv")]
    public int limitLv;

    [XmlAttribute("ExpCoefficient")]
    public int ExpCoefficient;
}
#endregion

#region 组信息
[XmlRoot("QuestLimit")]
public class GroupLimitInfo
{
    /// <summary>
    /// The element name GruopInfo, spelled as written here, must match the XML exactly; any other
    /// spelling means no groups are read.
    /// </summary>
    [XmlElement("GruopInfo")]
    public List<QuestGruopInfo> infos = new List<QuestGruopInfo>();
}

[XmlRoot("GruopInfo")]
public class QuestGruopInfo
{
    [XmlAttribute("groupID")]
    public int GroupID;

    [XmlAttribute("groupNumLimit")]
    public int m_nGroupNumLimit;

    [XmlAttribute("Tag")]
    public int m_nGroupTag;

    /// <summary>
    /// Zeroing here matches the defaults, so a GruopInfo element without groupNumLimit or Tag
    /// yields 0 for that value. XmlSerializer also requires this parameterless constructor.
    /// </summary>
    public QuestGruopInfo()
    {
        m_nGroupNumLimit = 0;
        m_nGroupTag = 0;
    }
}
#endregion
