/*
 * Holds one daimon owned by the player, read from a binary stream, and turns its level and its
 * shared definition into display strings and numbers. SetBaseInfo must run first. It reads the
 * fields in a fixed order and then looks up the DaimonInfo definition by baseIndex, which every
 * other method reads. Most getters return an empty string or 0 when no definition was found. They
 * read the definition's LevelList at level - 1 for the current level and at level for the next
 * one, so level is treated as starting at 1.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class Daimon
{
    public int baseIndex;      // 魔灵在hero表中的索引
    public int id;             // 出生id
    public int level;          // 魔灵等级
    public int curexp;         // 经验
    public byte procState;     // procreatestate
    public byte pos;

    /// <summary>
    /// The static definition found through DataManager by baseIndex. It is null until SetBaseInfo
    /// runs, and stays null when the lookup finds nothing.
    /// </summary>
    public DaimonInfo daimoninfo;

    public Daimon()
    {
    }

    public void SetBaseInfo(BinarySerializer bin)
    {
        // Cleared first so that, if a read fails partway, the object does not keep the definition
        // that belonged to its previous base index.
        daimoninfo = null;

        // The read order is id, baseIndex, level, curexp, then two bytes, and it must match the
        // stream layout. Swapping any two reads shifts every later field.
        id = bin.ReadInt();
        baseIndex = bin.ReadInt();
        level = bin.ReadInt();
        curexp = bin.ReadInt();
        procState = bin.ReadByte();
        pos = bin.ReadByte();

        daimoninfo = UnitySingleton<DataManager>.Instance.GetDaimonInfoByIndex(baseIndex);
    }

    public int GetQuality()
    {
        if (daimoninfo != null)
        {
            return daimoninfo.Quality;
        }

        return 0;
    }

    public string GetShowName()
    {
        if (daimoninfo != null)
        {
            // Quality is shifted up by one before a colour is requested. The colour prefix and the
            // trailing [-] wrap the localized name as colour markup.
            string strNameColor = UnitySingleton<DataManager>.Instance.GetNameColor((byte)(daimoninfo.Quality + 1));
            return strNameColor + UnitySingleton<DataManager>.Instance.GetString(daimoninfo.TextNameIndex) + "[-]";
        }

		return string.Empty;
    }

    public string GetIconName()
    {
        if (daimoninfo != null)
        {
            // LevelList is indexed from zero while level starts at 1, so level 3 reads entry 2.
            return daimoninfo.LevelList[level - 1].IconName;
        }

        return string.Empty;
    }
  
    // 升级描述
    public string GetNextLevelProp()
    {
        // The next level's entry is LevelList[level]. The level < Count check keeps that index in
        // range, so a daimon at the last level gets an empty string.
        if (daimoninfo != null && level < daimoninfo.LevelList.Count)
        {
            // Addonproptype is stored as the name of an emDaimonEffect member and is parsed again
            // on every call. Enum.Parse throws if the text names no member.
            return daimoninfo.GetPropName((emDaimonEffect)Enum.Parse(typeof(emDaimonEffect), daimoninfo.Addonproptype)) + " + " + daimoninfo.LevelList[level]._Value.ToString();
        }

        return string.Empty;
    }

    public int GetUpExp()
    {
        if (daimoninfo != null)
        {
            // Reads NeedExp from the current level's entry, the same value GetShowExp shows after
            // the slash.
            return daimoninfo.LevelList[level - 1].NeedExp;
        }

        return 0;
    }

    public string GetPropShow()
    {
        if (daimoninfo != null)
        {
            return daimoninfo.GetPropName((emDaimonEffect)Enum.Parse(typeof(emDaimonEffect), daimoninfo.Addonproptype)) + " +" + daimoninfo.LevelList[level - 1]._Value.ToString();
        }

        return string.Empty;
    }

    public string GetPropDesc()
    {
        if (daimoninfo != null)
        {
            return daimoninfo.GetPropName((emDaimonEffect)Enum.Parse(typeof(emDaimonEffect), daimoninfo.Addonproptype));
        }

        return string.Empty;
    }

    public string GetPropValue()
    {
        if (daimoninfo != null)
        {
            return "+" + daimoninfo.LevelList[level - 1]._Value.ToString();
        }

        return string.Empty;
    }

    public string GetPropType()
    {
        if (daimoninfo != null)
        {
            return daimoninfo.GetPropName((emDaimonEffect)Enum.Parse(typeof(emDaimonEffect), daimoninfo.Addonproptype));
        }

        return string.Empty;
    }

    public int GetNexpropAdd()
    {
        if (daimoninfo != null && level < daimoninfo.LevelList.Count)
        {
            // Example: at level 2, with entry values 20 at index 1 and 30 at index 2, this returns
            // 30 - 20 = 10. At the last level it returns 0.
            return daimoninfo.LevelList[level]._Value - daimoninfo.LevelList[level - 1]._Value;
        }

        return 0;
    }

    public string GetShowExp()
    {
        // Unlike GetUpExp, this returns empty at the last level, so no curexp/NeedExp text is
        // shown there.
        if (daimoninfo != null && level < daimoninfo.LevelList.Count)
        {
            // Produces the localized prefix followed by text such as 120/300.
            return UnitySingleton<DataManager>.Instance.GetString(100310) + curexp.ToString() + "/" + daimoninfo.LevelList[level - 1].NeedExp.ToString();
        }

        return string.Empty;
    }

    public bool IsMaxLevel()
    {
        // Becomes true when level reaches the number of entries, which is exactly when the
        // next-level getters start returning empty or 0.
        if (level >= daimoninfo.LevelList.Count)
        {
            return true;
        }

        return false;
    }

    public float GetDaimonPropAttackValue()
    {
        float attack = 0;
        // Weights the current level's bonus into one number according to the effect type. Types
        // not listed leave the result at 0.
        switch (daimoninfo.Addonproptype)
        {
            //get the main player occupation and propertity. <hp,mp*0.2,0.02>
            case "DAIMON_ADD_HP":
                // Example: an HP bonus of 50 gives 50 * 0.2 = 10.
                attack = daimoninfo.LevelList[level - 1]._Value * 0.2f;
                break;
            case "DAIMON_ADD_MP":
                attack = daimoninfo.LevelList[level - 1]._Value * 0.02f;
                break;
            case "DAIMON_ADD_ELE_ATTACK":
                // The 0-or-1 factor keeps only one of the two attack kinds. The elemental bonus
                // counts only when the main player's byOccupation is 3, the physical one only when
                // it is not, and either is doubled.
                attack = daimoninfo.LevelList[level - 1]._Value * ((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 3) ? 1 : 0) * 2;
                break;
            case "DAIMON_ADD_PHY_ATTACK":
                attack = daimoninfo.LevelList[level - 1]._Value * ((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation != 3) ? 1 : 0) * 2;
                break;
            case "DAIMON_ADD_RESIST":
                attack = daimoninfo.LevelList[level - 1]._Value * 2;
                break;
            case "DAIMON_ADD_ARMOR":
                attack = daimoninfo.LevelList[level - 1]._Value * 2;
                break;
            case "DAIMON_ADD_HIT":
                attack = daimoninfo.LevelList[level - 1]._Value * 4f;
                break;
            case "DAIMON_ADD_DODGE":
                attack = daimoninfo.LevelList[level - 1]._Value * 4;
                break;
            case "DAIMON_ADD_CRIT":
                attack = daimoninfo.LevelList[level - 1]._Value * 3;
                break;
            case "DAIMON_ADD_TEN":
                attack = daimoninfo.LevelList[level - 1]._Value * 3;
                break;

            default:
                break;
        }

        return attack;
    }
}
