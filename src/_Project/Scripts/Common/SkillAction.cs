/*
 * Skill action data read from XML: action ID and loop flag.
 */
using System.Xml.Serialization;

//技能动作
[XmlRoot("SKILL_ACTION")]
public class SkillAction
{
    [XmlAttribute("ActionID")]
    public int ActionID;

    //是否循环播放
    [XmlAttribute("Loop")]
    public bool Loop;
}
