/*
 * Holds the pet settings that XmlSerializer reads from XML. These cover the recast cost table, the
 * quality tiers with their advance materials, the rank table with per-kind materials, and the
 * skill table with its per-level rows. Each root class owns one list filled from repeated child
 * elements, and each row maps XML attributes straight onto public fields. PlayersPetSkill and
 * OnePetSkillInfo hold per-player skill records, and their fields are tagged with MemberAttribute
 * numbers instead of XML names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


/// <summary>
/// 精灵回收消耗
/// </summary>
[XmlRoot("Recast")]
public class PetSkillRecastCost
{
    /// <summary>
    /// XmlElement on a list means there is no wrapper element: every recast child becomes one
    /// entry, in document order. Because of the initializer, a file with no recast children gives
    /// an empty list rather than null.
    /// </summary>
    [XmlElement("recast")]
    public  List<PetSkillRecastCostInfo> infos = new List<PetSkillRecastCostInfo>();
}

[XmlRoot("recast")]
public class PetSkillRecastCostInfo
{
    [XmlAttribute("stuffcount")]
    public int stuffcount;

    [XmlAttribute("PetLevelLimit")]
    public int PetLevelLimit;

    [XmlAttribute("stuffOrcName")]
    public string stuffOrcName;
}

/// <summary>
/// 精灵资质配置
/// </summary>
[XmlRoot("Quality")]
public class PetQualityConfig
{
    [XmlElement("quality")]
    public List<PetQualityInfo> petQuanlitys = new List<PetQualityInfo>();
}
[XmlRoot("quality")]
public class PetQualityInfo
{
    [XmlAttribute("gold")]
    public int gold;

    [XmlAttribute("odds")]
    public int Odds;

    [XmlAttribute("skillNum")]
    public int SkillNum;

    [XmlAttribute("level")]
    public int level;//未了提升到下一阶所需要的等级

    /// <summary>
    /// Each quality row may carry any number of material children. PetUpMaterial is also used for
    /// the rank materials, so a change to it affects both tables.
    /// </summary>
    [XmlElement("material")]
    public List<PetUpMaterial> petQunlityMaterail = new List<PetUpMaterial>();//进阶材料
}

[XmlRoot("material")]
public class PetUpMaterial
{
    [XmlAttribute("num")]
    public int needNum;

    [XmlAttribute("goods")]
    public string GoodsOccName;
}

/// <summary>
/// 精灵进阶
/// </summary>
[XmlRoot("Rank")]
public class PetStarConfig
{
    [XmlElement("rank")]
    public List<PetSarInfo> petstars = new List<PetSarInfo>();
}

[XmlRoot("rank")]
public class PetSarInfo
{
    [XmlAttribute("gold")]
    public int gold;

    [XmlAttribute("level")]
    public int level;

    [XmlAttribute("petrank")]
    public int petRank;

    [XmlAttribute("petquality")]
    public int PetQuality;

    [XmlAttribute("petnum")]
    public int petNum;           //要升到此阶所需同名的数量

    /// <summary>
    /// This is stored as a byte, so the attribute must be a whole number from 0 to 255; text such
    /// as true fails deserialization.
    /// </summary>
    [XmlAttribute("needequal")]
    public byte needequal;       //是否需要同名

    [XmlAttribute("PetHighOffset")]
    public float PetHighOffset;  //精灵高度

    [XmlAttribute("fcubage")]
    public float PetFcubage;     //精灵体型

    [XmlAttribute("needenergy")]
    public int NeedEnergy;      //攻防满时合体需要消耗的体力

    [XmlAttribute("icon")]
    public int IconId;      //精灵icon的ID
    
    [XmlElement("kind")]    
    public List<PetRankKind> petrankKinds = new List<PetRankKind>();
}
[XmlRoot("kind")]
public class PetRankKind
{
    [XmlAttribute("kind")]
    public int kind;
    [XmlElement("material")]
    public List<PetUpMaterial> materials = new List<PetUpMaterial>();
}

/// <summary>
/// 精灵技能
/// </summary>
[XmlRoot("PetSkill")]
public class PetSkillConfig
{
    [XmlElement("Skill")]
    public List<PetSkillInfo> skills = new List<PetSkillInfo>();
}
[XmlRoot("Skill")]
public class PetSkillInfo
{
    [XmlAttribute("ID")]
    public uint SkillID;

    [XmlAttribute("type")]
    public int Type;
    /// <summary>
    /// Rows are kept in file order per skill. Nothing here sorts them or checks that their Level
    /// values are unique.
    /// </summary>
    [XmlElement("List")]
    public List<PetSkillLevelInfo> level = new List<PetSkillLevelInfo>();
}

[XmlRoot("List")]
public class PetSkillLevelInfo
{
    [XmlAttribute("IconName")]
    public string IconName;

    [XmlAttribute("Level")]
    public int Level;

    [XmlAttribute("DescID")]
    public int DescID;

    [XmlAttribute("NameIndex")]
    public int NameIndex;

    [XmlAttribute("CondAttr")]
    public int CondAttr;    //发动条件，比如达到某种状态，具体见配置文件中附录（0是无）

    [XmlAttribute("CondPetCount")]
    public int CondPetCount; //使用秘卷（组合技能）需要的精灵个数
}

public class OnePetSkillInfo
{
    public List<PlayersPetSkill> skills;

    public OnePetSkillInfo()
    {
        skills = new List<PlayersPetSkill>();
    }
}

public class PlayersPetSkill
{
    /// <summary>
    /// These three fields are numbered 0, 1 and 2 with MemberAttribute and have no XML mapping, so
    /// the number tagged on each field stays the same even if the field is renamed.
    /// </summary>
    [MemberAttribute(0)]
    public uint SkillID;

    [MemberAttribute(1)]
    public uint SkillLevel;

    [MemberAttribute(2)]
    public uint SkillType;

    public PlayersPetSkill()
    {
        this.SkillID = 0;
        this.SkillLevel = 0;
        this.SkillType = 0;
    }
}
