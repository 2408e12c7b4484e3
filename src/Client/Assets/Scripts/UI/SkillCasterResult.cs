using System.Collections.Generic;
using System.Xml.Serialization;

//技能对施法者的结果：加的buff
[XmlRoot("SKILLRESULT_CASTER")]
public class SkillCasterResult
{
    [XmlElement("SKILL_BUFF")]
    public List<SkillBuffInfo> skillBuffs = new List<SkillBuffInfo>();
}

[XmlRoot("SKILL_BUFF")]
public class SkillBuffInfo
{
    [XmlAttribute("BuffID")]
    public int BuffID;

    [XmlAttribute("BuffLevel")]
    public int BuffLevel;
}
