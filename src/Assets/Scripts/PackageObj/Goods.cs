/*
 * Holds one item's client-side data, filled from a server BinarySerializer stream by SetBaseInfo
 * when it is created or by GoodsUpdate when it changes. Both read the same field sequence, so the
 * order of reads must match the stream layout exactly. Addon properties live in Addons keyed by
 * property type, and the getters return 0 or null for a type the item lacks. The remaining methods
 * derive values from those addons: localized property names, the refine and inlay effect levels
 * used to detect visual changes, and a combined attack value that includes inlaid holes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// 物品类 背包数据存储类
/// </summary>
public class Goods
{
    public uint ID;
    public int GraphicsID;
    public string OrgName = string.Empty;
    public string DisName = string.Empty;
    protected int m_lMapID;
    protected int m_lRegionID;
    public float m_fPosX;
    public float m_fPosZ;
    protected float m_lDir;
    /// <summary>
    /// Stays 6000 until a stream read replaces it.
    /// </summary>
    protected float m_fSpeed = 6000;
    protected int m_nPos;
    protected short m_wState;
    protected short m_wAction;
    protected uint m_dwBasePropertiesIndex;
    protected int m_dwAmount;
    
    /// <summary>
    /// The addon record count from the last stream read.
    /// </summary>
    private int addNum;
    /// <summary>
    /// 数据
    /// </summary>
    public Dictionary<EGOODS_ADDON_PRO, AddonInfo> Addons=new Dictionary<EGOODS_ADDON_PRO,AddonInfo>();
    private int packegpos;
    private ulong m_creaetid;

    public BaseObject.OBJECT_TYPE Type
    {
        get;
        set;
    }

    public float Speed
    {
        get { return m_fSpeed; }
        set { m_fSpeed = value; }
    }

    public short State
    {
        get { return m_wState; }
        set { m_wState = value; }
    }

    public int Amount
    {
        get { return m_dwAmount; }
        set { m_dwAmount = value; }
    }

    public int GetAddNum()
    {
        return addNum;
    }

    public int PackegPos
    {
        get { return packegpos; }
        set { packegpos = value; }
    }

    /// <summary>
    /// 根据属性类型获取值
    /// </summary>
    /// <returns></returns>
    public AddonInfo GetAddon(EGOODS_ADDON_PRO type)
    {
        // Returns null when the item has no addon of that type.
        if (Addons.ContainsKey(type))
        {
            return Addons[type];
        }
        return null;
    }

    public int GetAddValue(EGOODS_ADDON_PRO type)
    {
        if (Addons.ContainsKey(type))
        {
            return Addons[type].value1;
        }
        return 0;
    }
    /// <summary>
    /// Negative values are stored as 0 (for example -5 becomes 0), and a type the item lacks is
    /// ignored rather than added.
    /// </summary>
    public void SetAddValue(EGOODS_ADDON_PRO type, int _value)
    {
        if (Addons.ContainsKey(type))
        {
            if (_value >= 0)
            {
                Addons[type].value1 = _value;
            }
            else
            {
                Addons[type].value1 = 0;
            }
        }
    }
    public int GetAddValue2(EGOODS_ADDON_PRO type)
    {
        if (Addons.ContainsKey(type))
        {
            return Addons[type].value2;
        }
        return 0;
    }
    /// <summary>
    /// 根据属性类型获取字符串名
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetAddonName(EGOODS_ADDON_PRO type)
    {
        string str = string.Empty;
        // Maximum and minimum attack properties share one text ID each; types not listed return an
        // empty string.
        switch (type)
        {
            case EGOODS_ADDON_PRO.EGAP_HP_VALUE_ADD://生命
                str = UnitySingleton<DataManager>.Instance.GetString(110010);
                break;
            case EGOODS_ADDON_PRO.EGAP_MP_VALUE_ADD://魔法
                str = UnitySingleton<DataManager>.Instance.GetString(110011);
                break;
            case EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD://物理攻击力上限
                str = UnitySingleton<DataManager>.Instance.GetString(110022);  //物理攻击力： 
                break;
            case EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD://物理攻击力下限
                str = UnitySingleton<DataManager>.Instance.GetString(110022);
                break;
            case EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD://法术攻击力上限
                str = UnitySingleton<DataManager>.Instance.GetString(110023);
                break;
            case EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD://法术攻击力下限
                str = UnitySingleton<DataManager>.Instance.GetString(110023);
                break;
            case EGOODS_ADDON_PRO.EGAP_ARMOR_VALUE_ADD://物理防御力
                str = UnitySingleton<DataManager>.Instance.GetString(110016);
                break;
            case EGOODS_ADDON_PRO.EGAP_RESIST_VALUE_ADD://法术防御力
                str = UnitySingleton<DataManager>.Instance.GetString(110017);
                break;
            case EGOODS_ADDON_PRO.EGAP_HIT_VALUE_ADD://命中
                str = UnitySingleton<DataManager>.Instance.GetString(110018);
                break;
            case EGOODS_ADDON_PRO.EGAP_DODGE_VALUE_ADD://闪避
                str = UnitySingleton<DataManager>.Instance.GetString(110019);
                break;
            case EGOODS_ADDON_PRO.EGAP_CT_VALUE_ADD://暴击
                str = UnitySingleton<DataManager>.Instance.GetString(110020);
                break;
            case EGOODS_ADDON_PRO.EGAP_TEN_VALUE_ADD://坚韧
                str = UnitySingleton<DataManager>.Instance.GetString(110021);
                break;
            default:
                break;
        }
        return str;
    }


    /// <summary>
    /// 生成ID
    /// </summary>
    public ulong m_CreateID
    {
        get { return m_creaetid; }
    }

    public bool GoodsUpdate(BinarySerializer bin, int pos)
    {
        // Reads the same sequence as SetBaseInfo: type, ID, graphics ID, name, then the position,
        // state and amount block, the creation ID, the addon count and one type/value1/value2
        // triple per addon.
        Type = (BaseObject.OBJECT_TYPE)bin.ReadInt();
        ID = bin.ReadUInt();
        GraphicsID = (int)bin.ReadInt();

        OrgName = bin.ReadString();

        GoodsData _data = UnitySingleton<GoodsManager>.Instance.GetGoods(OrgName);
        if (_data != null)
        {
            DisName = UnitySingleton<DataManager>.Instance.GetString(_data.TextName);
        }
        else
        {
            DisName = string.Empty;
        }
        bool needLog = false ;
        if (_data != null)
        {
            // Effect levels are tracked only when pos is 2 and the item's EquipType is 10; they
            // are captured here, before Addons is replaced below, so they reflect the previous
            // values.
            needLog = pos == 2 && _data.EquipType == 10;
        }
        int curRefineLv = 0;
        int curInlayLV = 0;
        if (needLog)
        {
            curRefineLv = GetRefineEffectLV(GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS));
            curInlayLV = GetInlayEffect();
        }
        m_lMapID = bin.ReadInt();
        m_lRegionID = bin.ReadInt();
        m_fPosX = bin.ReadFloat();
        m_fPosZ = bin.ReadFloat();
        m_lDir = bin.ReadFloat();
        m_nPos = bin.ReadInt();
        m_fSpeed = bin.ReadFloat();
        m_wState = bin.ReadShort();
        m_wAction = bin.ReadShort();
        m_dwBasePropertiesIndex = bin.ReadUInt();
        m_dwAmount = (int)bin.ReadInt();
        m_creaetid = (ulong)bin.ReadULong();

        addNum = bin.ReadInt();

        // Clearing first drops addons the server no longer sends; a type repeated within one
        // stream makes Dictionary.Add throw ArgumentException.
        Addons.Clear();
        for (int i = 0; i < addNum; i++)
        {
            AddonInfo data = new AddonInfo();
            data.type = bin.ReadInt();
            data.value1 = bin.ReadInt();
            data.value2 = bin.ReadInt();
            Addons.Add((EGOODS_ADDON_PRO)data.type, data);
        }

        GoodsData _data1 = UnitySingleton<GoodsManager>.Instance.GetGoods(OrgName);
        // For goods data of Type 2, addon types 22–25 keep their nRandMaxVal, type 6 gets 0, and
        // the rest get a recast maximum from DataManager based on level limit, the new
        // random-property class and equip type.
        if (_data1 !=null && _data1.Type == 2)
        {
            foreach (AddonInfo t in Addons.Values)
            {
                if (t.type != 22 && t.type != 23 && t.type != 24 && t.type != 25)
                {
                    if (t.type != 6)
                    {
                        t.nRandMaxVal = UnitySingleton<DataManager>.Instance.GetGoodsRecastValue(_data1.LevelLimit, GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS), _data1.EquipType, (EGOODS_ADDON_PRO)t.type);
                    }
                    else
                    {
                        t.nRandMaxVal = 0;
                    }
                }
            }

        }
        _data = null;
        // The package UI is refreshed only when it exists.
        if (UnitySingleton<UIManager>.Instance.GetUIPapkage() != null)
            UnitySingleton<UIManager>.Instance.GetUIPapkage().UpItemGoods(this);
        if (needLog)
        {
            // True when either effect level changed; for example a random-property class moving
            // from 4 to 6 turns refine level 0 into 1.
            return curRefineLv != GetRefineEffectLV(GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS)) ||
                   curInlayLV != GetInlayEffect();
        }
        else
        {
            return false;
        }
    }
   
    /// <summary>
    /// 物品的基本赋值方法
    /// </summary>
    /// <param name="bin"></param>
    public void SetBaseInfo(BinarySerializer bin)
    {
        // Same layout as GoodsUpdate, but Addons is not cleared, so it expects a fresh object; a
        // repeated addon type makes Add throw.
        Type = (BaseObject.OBJECT_TYPE)bin.ReadInt();
        ID = bin.ReadUInt();
        GraphicsID = (int)bin.ReadInt();
        OrgName = bin.ReadString();
        if (UnitySingleton<GoodsManager>.Instance.GetGoods(OrgName) != null)
        {
            DisName = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<GoodsManager>.Instance.GetGoods(OrgName).TextName);
        }
        else
        {
            DisName = string.Empty;
        }
        m_lMapID = bin.ReadInt();
        m_lRegionID = bin.ReadInt();
        m_fPosX = bin.ReadFloat();
        m_fPosZ = bin.ReadFloat();
        m_lDir = bin.ReadFloat();
        m_nPos = bin.ReadInt();
        m_fSpeed = bin.ReadFloat();
        m_wState = bin.ReadShort();
        m_wAction = bin.ReadShort();
        m_dwBasePropertiesIndex = bin.ReadUInt();
        m_dwAmount = (int)bin.ReadInt();
        m_creaetid = (ulong)bin.ReadULong();

        addNum = bin.ReadInt();
        for (int i = 0; i < addNum; i++)
        {
            EGOODS_ADDON_PRO type = (EGOODS_ADDON_PRO)bin.ReadInt();
            int value1 = bin.ReadInt();
            int value2 = bin.ReadInt();
            AddonInfo add = new AddonInfo();

            add.type = (int)type;
            add.hide = 0;
            add.value1 = value1;
            add.value2 = value2;

            Addons.Add(type, add);
            add = null;
        }

        GoodsData _data = UnitySingleton<GoodsManager>.Instance.GetGoods(OrgName);
        if (_data !=null && _data.Type == 2)
        {
            foreach (AddonInfo t in Addons.Values)
            {
                if (t.type != 22 && t.type != 23 && t.type != 24 && t.type != 25)
                {
                    if (t.type != 6)
                    {
                        t.nRandMaxVal = UnitySingleton<DataManager>.Instance.GetGoodsRecastValue(_data.LevelLimit, GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS), _data.EquipType, (EGOODS_ADDON_PRO)t.type);
                    }
                    else
                    {
                        t.nRandMaxVal = 0;
                    }
                }
            }

        }
    }

    

    public static int GetRefineEffectLV(int refine)
    {
        // For example refine 5 or more gives 1, and 4 gives 0.
        if (refine >= 5)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns the highest inlay level among filled holes; empty holes (0 or less) are skipped. For
    /// example holes containing gems of level 4 and 11 give 1 and 3, so the result is 3.
    /// </summary>
    public static int GetInlayEffectLV(int[] holes)
    {
        int curlv = 0;
        int nLv = 0;
        for (int i = 0; i < holes.Length;i++ )
        {
            int iHoleNo = holes[i];
            if (iHoleNo > 0)
            {
                nLv = GetInlayLevel(UnitySingleton<GoodsManager>.Instance.GetGoods(iHoleNo).GoodLevel);
            }
            else
            {
                continue;
            }
            curlv = curlv < nLv ? nLv : curlv;
        }
        return curlv;
    }

    private static int GetInlayLevel(int inlaylevel)
    {
        // Thresholds 10, 6 and 3 map to levels 3, 2 and 1; for example 7 gives 2 and 2 gives 0.
        return inlaylevel >= 10
            ? 3
            : (inlaylevel >= 6
                ? 2
                : (inlaylevel >= 3
                    ? 1
                    : 0));
    }

    /// <summary>
    /// 获取镶嵌特效等级
    /// </summary>
    /// <returns></returns>
    public int GetInlayEffect()
    {
        // A hole the item lacks reads as 0 through GetAddValue, so it counts as empty.
        var holes = new int[5];
        holes[0] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
        holes[1] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
        holes[2] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
        holes[3] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
        holes[4] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);

        return GetInlayEffectLV(holes);
    }

    /// <summary>
    /// True as soon as any of the five holes holds a value above 0.
    /// </summary>
    public bool HaveInlay()
    {
        var holes = new int[5];
        holes[0] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
        holes[1] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
        holes[2] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
        holes[3] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
        holes[4] = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
        for (int i = 0; i < 5; i++)
        {
            if (holes[i] > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// battle_update
    /// </summary>
    /// <returns></returns>
    public int GetAttackValue()
    {
        // The addon values are summed as floats and rounded up once at the end.
        var num = 0f;
        foreach (AddonInfo t in Addons.Values)
        {
            num = (num + UnitySingleton<GoodsManager>.Instance.GetAddonAtckValue(t));
        }

        var inlayOpennum = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
        var inlaySeamnum = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);

        // Inlaid holes count only when the item's maximum hole count is above 0.
        if (GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE) > 0)
        {
            int hole;
            // Hole 1 always counts when it is filled.
            hole = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
            if (hole != 0)
            {
                num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
            }

            hole = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
            if (hole != 0)
            {
                // When inlayOpennum equals inlaySeamnum, every filled hole counts; when
                // inlayOpennum is smaller, holes 2–5 add nothing.
                if (inlayOpennum == inlaySeamnum)
                {
                    num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                }
                else if (inlayOpennum > inlaySeamnum)
                {
                    // With inlayOpennum greater, hole 2 counts unless inlaySeamnum is exactly 1.
                    if (inlaySeamnum == 1)
                    {
                        num = num;
                    }
                    else
                    {
                        num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                    }
                }
            }

            hole = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
            if (hole != 0)
            {
                if (inlayOpennum == inlaySeamnum)
                {
                    num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                }
                else if (inlayOpennum > inlaySeamnum && inlaySeamnum >= 1)
                {
                    // With inlayOpennum greater and inlaySeamnum at least 1, hole k (3 to 5)
                    // counts only when inlaySeamnum is at least k. For example open 5 and seam 3
                    // counts holes 2 and 3 but not 4 or 5.
                    if (inlaySeamnum + 1 <= 3)
                    {
                        num = num;
                    }
                    else
                    {
                        num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                    }
                }
            }

            hole = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
            if (hole != 0)
            {
                if (inlayOpennum == inlaySeamnum)
                {
                    num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                }
                else if (inlayOpennum > inlaySeamnum && inlaySeamnum >= 1)
                {
                    if (inlaySeamnum + 1 <= 4)
                    {
                        num = num;
                    }
                    else
                    {
                        num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                    }
                }
            }

            hole = GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
            if (hole != 0)
            {
                if (inlayOpennum == inlaySeamnum)
                {
                    num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                }
                else if (inlayOpennum > inlaySeamnum && inlaySeamnum >= 1)
                {
                    if (inlaySeamnum + 1 <= 5)
                    {
                        num = num;
                    }
                    else
                    {
                        num += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(hole);
                    }
                }
            }
        }

        // Rounds up, so a total of 12.3 returns 13.
        return Mathf.CeilToInt(num);
    }
}
