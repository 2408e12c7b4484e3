/*
 * Reads a SKILL_CONFIGS file's SKILL elements into a list of SkillOne entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//技能配置 xml_skill_*（技能列表文件 xml_skill_skillList 列出的每个文件）
[XmlRoot("SKILL_CONFIGS")]
public class Skill_Configs
{
    [XmlElement("SKILL")]
    public List<SkillOne> skills = new List<SkillOne>();
}
