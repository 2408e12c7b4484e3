/*
 * Skill effect settings that XmlSerializer reads from the attributes of a SKILL_EFFECT element,
 * each field bound to the attribute named in its tag.
 */
using System.Xml.Serialization;

//技能特效
[XmlRoot("SKILL_EFFECT")]
public class SkillEffectInfo
{
    [XmlAttribute("EffectID")]
    public int EffectID;

    //特效类型  4:子弹
    [XmlAttribute("EType")]
    public int EType;

    //1:施法者身上  2:目标身上
    [XmlAttribute("TargetType")]
    public int TargetType;

    //施法者绑定点
    [XmlAttribute("BindPos")]
    public int BindPos;

    //目标绑定点
    [XmlAttribute("BindPosOther")]
    public int BindPosOther;

    /// <summary>
    /// Numeric attributes that are absent from the XML keep their default of zero.
    /// </summary>
    [XmlAttribute("LastTime")]
    public float LastTime;

    [XmlAttribute("DelayTime")]
    public float DelayTime;

    [XmlAttribute("bLoop")]
    public bool bLoop;

    [XmlAttribute("Scale")]
    public float Scale;

    [XmlAttribute("Speed")]
    public float Speed;

    [XmlAttribute("MaxDistance")]
    public float MaxDistance;

    /// <summary>
    /// Both sound fields are plain strings and stay null when their attributes are absent.
    /// </summary>
    [XmlAttribute("Sound")]
    public string Sound;

    [XmlAttribute("Sound1")]
    public string Sound1;
}
