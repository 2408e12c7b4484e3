/*
 * Maps one skill-play record onto XML: an RIndex attribute plus two wrapper elements, each holding
 * a flat list of actions or of effects.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//技能表现：动作和特效
[XmlRoot("SKILL_PLAY")]
public class SkillPlayInfo
{
    [XmlAttribute("RIndex")]
    public int RIndex;

    /// <summary>
    /// Both wrappers are pre-created, so missing elements give empty lists rather than null.
    /// </summary>
    [XmlElement("SKILL_ACTIONS")]
    public SkillActions skillActions = new SkillActions();

    [XmlElement("SKILL_EFFECTS")]
    public SkillEffects skillEffects = new SkillEffects();
}

[XmlRoot("SKILL_ACTIONS")]
public class SkillActions
{
    [XmlElement("SKILL_ACTION")]
    public List<SkillAction> skillAction = new List<SkillAction>();
}

[XmlRoot("SKILL_EFFECTS")]
public class SkillEffects
{
    [XmlElement("SKILL_EFFECT")]
    public List<SkillEffectInfo> skillEffectInfos = new List<SkillEffectInfo>();
}
