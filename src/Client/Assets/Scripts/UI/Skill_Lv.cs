using System.Collections.Generic;
using System.Xml.Serialization;

//技能的一个等级
[XmlRoot("SKILL_LV")]
public class Skill_Lv
{
    //学习需要的角色等级
    [XmlAttribute("LevelLimit")]
    public byte LevelLimit;

    //冷却时间
    [XmlAttribute("CoolDownTime")]
    public float CoolDownTime;

    //学习消耗的历练
    [XmlAttribute("LilianCost")]
    public int LilianCost;

    //学习消耗的金钱
    [XmlAttribute("MoneyCost")]
    public int MoneyCost;

    //学习消耗的物品
    [XmlAttribute("GoodsCost")]
    public string GoodsCost;

    [XmlAttribute("DestType")]
    public int DestType;

    [XmlAttribute("RangeMax")]
    public float RangeMax;

    //扇形攻击角度
    [XmlAttribute("Angle")]
    public int Angle;

    //最多攻击目标数
    [XmlAttribute("TargetNum")]
    public int TargetNum;

    //等级描述（字符串表索引）
    [XmlAttribute("LevelDesc")]
    public string LevelDesc;

    //描述是否不需要替换伤害数值
    [XmlAttribute("LevelDescTrue")]
    public bool LevelDescTrue;

    [XmlElement("SKILL_COSTS")]
    public SkillConst sConst = new SkillConst();

    [XmlElement("SKILL_STATE")]
    public SkillState skillState = new SkillState();
}

[XmlRoot("SKILL_STATE")]
public class SkillState
{
    //表现（RIndex 为 1 的是默认表现）
    [XmlElement("SKILL_PLAY")]
    public List<SkillPlayInfo> skillPlay = new List<SkillPlayInfo>();

    [XmlElement("SKILL_HURT")]
    public SkillHurtInfo skillHurtInfo = new SkillHurtInfo();
}
