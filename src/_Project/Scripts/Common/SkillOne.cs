/*
 * Maps one skill record onto XML through XmlSerializer: most fields read attributes of the SKILL
 * element, while the hit effect and the per-level set are child elements, and SkillLvSet gathers
 * every SKILL_LV child into its list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//一个技能
[XmlRoot("SKILL")]
public class SkillOne
{
    [XmlAttribute("SKILL_ID")]
    public int SKILL_ID;

    //技能名字（字符串表索引）
    [XmlAttribute("SkillName")]
    public int SkillName;

    [XmlAttribute("IconName")]
    public string IconName;

    [XmlAttribute("SkillType")]
    public int SkillType;

    //技能职业
    [XmlAttribute("SkillOcc")]
    public int SkillOcc;

    //目标类型  2:对地面  13:自定义服务器计算范围
    [XmlAttribute("DestType")]
    public int DestType;

    //是否需要选中目标
    [XmlAttribute("bNeedSelect")]
    public bool bNeedSelect;

    //释放时能否移动
    [XmlAttribute("CanMove")]
    public bool CanMove;

    //技能持续时间（秒）
    [XmlAttribute("SkillLastTime")]
    public float SkillLastTime;

    //震屏类型
    [XmlAttribute("ShakeType")]
    public byte ShakeType;

    [XmlAttribute("ShakeDelayTime")]
    public float ShakeDelayTime;

    //男声
    [XmlAttribute("Sound")]
    public string Sound;

    //女声
    [XmlAttribute("Sound1")]
    public string Sound1;

    //受击特效
    [XmlElement("BEHIT_EFFECT")]
    public SkillEffectInfo behitEffect;

    /// <summary>
    /// Initialized here, so a record without SKILL_LV_SET still gives an empty level list.
    /// behitEffect has no initializer and stays null when its element is absent.
    /// </summary>
    [XmlElement("SKILL_LV_SET")]
    public SkillLvSet skilllvSet = new SkillLvSet();
}

[XmlRoot("SKILL_LV_SET")]
public class SkillLvSet
{
    /// <summary>
    /// XmlElement on a list writes each SKILL_LV directly under SKILL_LV_SET, with no extra wrapper
    /// element.
    /// </summary>
    [XmlElement("SKILL_LV")]
    public List<Skill_Lv> skill_lv = new List<Skill_Lv>();
}
