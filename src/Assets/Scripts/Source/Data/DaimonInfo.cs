/*
 * Maps a daimon's XML configuration for XmlSerializer: basic attributes plus one Level element per
 * level, kept in document order. The display helpers turn a level, counted from 1, into that
 * level's icon or into a "name +value" text. The name comes from parsing Addonproptype as an
 * emDaimonEffect and looking up that effect's text ID through DataManager.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

//魔灵配置（hero表）
[XmlRoot("Daimon")]
public class DaimonInfo
{
    [XmlAttribute("Index")]
    public int Index;

    [XmlAttribute("TextNameIndex")]
    public int TextNameIndex;

    //品质
    [XmlAttribute("Quality")]
    public int Quality;

    //被吞噬时提供的基础经验
    [XmlAttribute("BaseExp")]
    public int BaseExp;

    //加成属性类型，emDaimonEffect 的名字
    [XmlAttribute("Addonproptype")]
    public string Addonproptype;

    [XmlElement("Level")]
    public List<DaimonLevelValue> LevelList = new List<DaimonLevelValue>();

    /// <summary>
    /// Maps each effect to a text ID. Any effect not listed leaves Id at 0, which is still passed
    /// to GetString.
    /// </summary>
    public string GetPropName(emDaimonEffect type)
    {
        int Id = 0;
        switch (type)
        {
            case emDaimonEffect.DAIMON_ADD_HP:
                Id = 110010;
                break;
            case emDaimonEffect.DAIMON_ADD_MP:
                Id = 110011;
                break;
            case emDaimonEffect.DAIMON_ADD_ARMOR:
                Id = 110016;
                break;
            case emDaimonEffect.DAIMON_ADD_RESIST:
                Id = 110017;
                break;
            case emDaimonEffect.DAIMON_ADD_HIT:
                Id = 110018;
                break;
            case emDaimonEffect.DAIMON_ADD_DODGE:
                Id = 110019;
                break;
            case emDaimonEffect.DAIMON_ADD_CRIT:
                Id = 110020;
                break;
            case emDaimonEffect.DAIMON_ADD_TEN:
                Id = 110021;
                break;
            case emDaimonEffect.DAIMON_ADD_PHY_ATTACK:
                Id = 110022;
                break;
            case emDaimonEffect.DAIMON_ADD_ELE_ATTACK:
                Id = 110023;
                break;
        }
        return UnitySingleton<DataManager>.Instance.GetString(Id);
    }

    //某一等级的图标，等级从1开始
    public string GetIconNameShow(int level)
    {
        // Level n reads LevelList[n - 1], and out-of-range levels, including 0, give an empty
        // string. With 3 levels, only 1 to 3 return icons.
        if (level < 1 || level > LevelList.Count)
        {
            return string.Empty;
        }
        return LevelList[level - 1].IconName;
    }

    //某一等级的属性描述
    public string GetPropShow(int level)
    {
        if (level < 1 || level > LevelList.Count)
        {
            return string.Empty;
        }
        // Enum.Parse is case-sensitive and throws if Addonproptype is null or not an
        // emDaimonEffect name. "DAIMON_ADD_HP" with Value 50, for example, gives the HP text
        // followed by " +50".
        return GetPropName((emDaimonEffect)Enum.Parse(typeof(emDaimonEffect), Addonproptype)) + " +" + LevelList[level - 1]._Value.ToString();
    }
}

//魔灵的一个等级
[XmlRoot("Level")]
public class DaimonLevelValue
{
    //升到下一级需要的经验
    [XmlAttribute("NeedExp")]
    public int NeedExp;

    //属性加成值
    [XmlAttribute("Value")]
    public int _Value;

    [XmlAttribute("IconName")]
    public string IconName;
}
