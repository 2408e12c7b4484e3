/*
 * Maps a root that holds one Quality element and repeated pet entries. Each OnePetInfo groups a
 * Rank block, a BaseProperty carrying the pet's index, and a SkillList holding a Recast element.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[XmlRootAttribute("root")]
public class PetConfig
{
    [XmlElement("Quality")]
    public PetQualityConfig qualityConfig;

    [XmlElement("pet")]
    public List<OnePetInfo> Pets = new List<OnePetInfo>();
}

[XmlRootAttribute("pet")]
public class OnePetInfo
{
    /// <summary>
    /// Only petStars and the root's qualityConfig lack initializers, so they stay null when their
    /// element is missing.
    /// </summary>
    [XmlElement("Rank", typeof(PetStarConfig))]
    public PetStarConfig petStars;

    [XmlElement("BaseProperty", typeof(PetBaseProperty))]
    public PetBaseProperty baseinfo = new PetBaseProperty();

    [XmlElement("SkillList")]
    public petSkillListInfo skilllist = new petSkillListInfo();
}

[XmlRootAttribute("BaseProperty")]
public class PetBaseProperty
{
    /// <summary>
    /// Read as an unsigned integer, so a negative index in the file makes deserialization fail.
    /// </summary>
    [XmlAttribute("index")]
    public uint petIndex;
}

[XmlRootAttribute("SkillList")]
public class petSkillListInfo
{
    [XmlElement("Recast", typeof(PetSkillRecastCost))]
    public PetSkillRecastCost costList = new PetSkillRecastCost();
}
