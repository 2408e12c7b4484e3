/*
 * Holds a buff's ID, icon, effect and per-level data as read from XML. GetLevel picks a level
 * entry, clamping the requested level into range.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//一个buff
[XmlRoot("Buff")]
public class BuffData
{
    [XmlAttribute("ID")]
    public int ID;

    [XmlAttribute("Icon")]
    public string Icon;

    //buff在角色身上的特效，0为没有
    [XmlAttribute("EffectID")]
    public int EffectID;

    [XmlElement("BuffLevel")]
    public List<BuffLevel> BuffLevelList = new List<BuffLevel>();

    //取某一等级，等级从1开始，超出范围时取最近的一级
    public BuffLevel GetLevel(int level)
    {
        // With no levels, a new default BuffLevel is returned; it is not stored in the list.
        if (BuffLevelList.Count == 0)
        {
            return new BuffLevel();
        }
        if (level < 1)
        {
            level = 1;
        }
        if (level > BuffLevelList.Count)
        {
            level = BuffLevelList.Count;
        }
        // Example: with three levels, level 5 clamps to 3 and returns index 2, and level 0 becomes
        // 1 and returns index 0.
        return BuffLevelList[level - 1];
    }
}
