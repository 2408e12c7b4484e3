/*
 * Nested XML model of a skill's hurt outcome: SKILL_HURT holds one SKILL_RESULT, which holds the
 * target and caster results.
 */
using System.Xml.Serialization;

//技能伤害
[XmlRoot("SKILL_HURT")]
public class SkillHurtInfo
{
    /// <summary>
    /// The initializer keeps this chain non-null even when the XML omits the element.
    /// </summary>
    [XmlElement("SKILL_RESULT")]
    public SkillResult skillResult = new SkillResult();
}

[XmlRoot("SKILL_RESULT")]
public class SkillResult
{
    //对目标的结果
    [XmlElement("SKILLRESULT_SUFFER")]
    public SkillSufferResult sufferResult = new SkillSufferResult();

    //对施法者的结果（没有时为空）
    [XmlElement("SKILLRESULT_CASTER")]
    public SkillCasterResult skillCastResult;
}

[XmlRoot("SKILLRESULT_SUFFER")]
public class SkillSufferResult
{
    [XmlElement("SKILLRESULT_HURT")]
    public SkillHurtResult skillHuit = new SkillHurtResult();
}
