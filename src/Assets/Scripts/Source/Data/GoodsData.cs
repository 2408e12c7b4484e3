/*
 * Describes item definitions as XmlSerializer maps them: a Goods root holds GoodAttr entries, each
 * with its attributes and a list of Addon bonus entries, and further tables hold recast and
 * upgrade properties. GoodsData answers bonus lookups in two ways. GetAddInfo scans the serialized
 * addInfo list by integer type. GetAddValue, GetAddValue2 and GetAddon read the additionIndex
 * dictionary, which the serializer skips and nothing here fills, so that dictionary must be built
 * before those calls. GetAddonName maps a bonus kind to a localized label through DataManager
 * string ids.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("Goods")]
public class GoodsSet
{
    [XmlElement("GoodAttr")]
    public List<GoodsData> GoodsList = new List<GoodsData>();

    public GoodsSet()
    {
    }
}

[XmlRoot("GoodAttr")]
public class GoodsData
{
    string goodsname;
	int goodsindex;
    int textname;
    int type;
    int usetype;
    string iconname;
    int modelidMale;
    int modelid;
    int modelidFemale;
	int dropmodelid;
    int descid;
	int from;
	int maxnum;
    int goodlevel;
    byte levellimit;
    byte occlimit;//职业（1：剑，2：法，3：弓）
    byte sexlimit;//0表示无限制， 1表示男，2表示女
    byte quality;
    int price;
    byte equiptype;
    int inlaycost;
    int removecost;
    int comtype;
    int composecost;
    int transformcost;
    int nextlevelid;
    int uplevelcost;
    int stonetype;
    int batch;
    /// <summary>
    /// Each Addon child element becomes one AddonInfo, kept in XML order. Repeated types are all
    /// kept, and GetAddInfo returns the first of them.
    /// </summary>
    [XmlElement("Addon")]
    public List<AddonInfo> addInfo = new List<AddonInfo>();
    byte bmake;
    byte blorder;
    byte bInlay;            // 能否镶嵌
    byte bcompose;
    byte bSmelt;
    int  MakeGoodsIndex;
    int MakeGoodsIndex2;
    /// <summary>
    /// Excluded from serialization, so it is null after loading until other code builds it. It is
    /// keyed by bonus kind.
    /// </summary>
    [XmlIgnore]
    public Dictionary<EGOODS_ADDON_PRO, AddonInfo> additionIndex;

    [XmlAttribute("OrigName")]
    public string GoodsName
    {
        get { return goodsname; }
        set { goodsname = value; }
    }
	
	[XmlAttribute("Index")]
	public int GoodIndex
	{
		get{return goodsindex;}
		set{goodsindex = value;}
	}

    [XmlAttribute("TextName__")]
    public int TextName
    {
        get { return textname; }
        set { textname = value; }
    }

    [XmlAttribute("Type")]
    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    [XmlAttribute("UseType")]
    public int UseType
    {
        get { return usetype; }
        set { usetype = value; }
    }

    [XmlAttribute("IconName")]
    public string IconName
    {
        get { return iconname; }
        set { iconname = value; }
    }
    
    [XmlAttribute("ModelidMale")]
    public int ModelidMale
    {
        get { return modelidMale; }
        set { modelidMale = value; }
    }

    [XmlAttribute("Modelid")]
    public int Modelid
    {
        get { return modelid; }
        set { modelid = value; }
    }
    
    [XmlAttribute("ModelidFemale")]
    public int ModelidFemale
    {
        get { return modelidFemale; }
        set { modelidFemale = value; }
    }

	[XmlAttribute("DropModelid")]
	public int DropModelid
	{
		get{return dropmodelid;}
		set{dropmodelid = value;}
	}

    [XmlAttribute("Desc__")]
    public int DescID
    {
        get { return descid; }
        set { descid = value; }
    }

	[XmlAttribute("From__")]
	public int From
	{
		get {return from;}
		set {from = value;}
	}


	[XmlAttribute("MaxNum")]
	public int MaxNum
	{
		get {return maxnum;}
		set {maxnum = value;}
	}


    [XmlAttribute("Goodlevel")]
    public int GoodLevel
    {
        get { return goodlevel; }
        set { goodlevel = value; }
    }

    [XmlAttribute("Levellimit")]
    public byte LevelLimit
    {
        get { return levellimit; }
        set { levellimit = value; }
    }

    //职业（1：剑，2：法，3：弓）
    [XmlAttribute("Occlimit")]
    public byte OccLimit
    {
        get { return occlimit; }
        set { occlimit = value; }
    }

    //0表示无限制， 1表示男，2表示女
    [XmlAttribute("Sexlimit")]
    public byte SexLimit
    {
        get { return sexlimit; }
        set { sexlimit = value; }
    }

    [XmlAttribute("Quality")]
    public byte Quality
    {
        get { return quality; }
        set { quality = value; }
    }

    [XmlAttribute("price")]
    public int Price
    {
        get { return price; }
        set { price = value; }
    }

	[XmlAttribute("Equiptype")]
	public byte EquipType
	{
		get {return equiptype;}
		set {equiptype = value;}
	}

    [XmlAttribute("InlayGold")]
    public int InlayCost
    {
        get { return inlaycost; }
        set { inlaycost = value; }
    }

    [XmlAttribute("UnInlayGold")]
    public int RemoveCost
    {
        get { return removecost; }
        set { removecost = value; }
    }

    [XmlAttribute("ComposeType")]
    public int ComposeType
    {
        get { return comtype; }
        set { comtype = value; }
    }

    [XmlAttribute("ComposeGold")]
    public int ComposeCost
    {
        get { return composecost; }
        set { composecost = value; }
    }

    [XmlAttribute("TransformGold")]
    public int TransformCost
    {
        get { return transformcost; }
        set { transformcost = value; }
    }

    [XmlAttribute("UpLevelID")]
    public int NextLevelID
    {
        get { return nextlevelid; }
        set { nextlevelid = value; }
    }

    [XmlAttribute("UpLevelGold")]
    public int UpLevelCost
    {
        get { return uplevelcost; }
        set { uplevelcost = value; }
    }

    [XmlAttribute("StoneType")]
    public int StoneType
    {
        get { return stonetype; }
        set { stonetype = value; }
    }


    [XmlAttribute("Batch")]
    public int Batch
    {
        get { return batch; }
        set { batch = value; }
    }
    
	[XmlAttribute("bMake")]
	public byte bMake
	{
		get {return bmake;}
		set {bmake = value;}
	}
	
	[XmlAttribute("bLorder")]
	public byte bLorder
	{
		get {return blorder;}
		set {blorder = value;}
	}

    /// <summary>
    /// The XML attribute is bNotInlay while the backing field is bInlay. The stored byte is exactly
    /// what the attribute holds, with no inversion.
    /// </summary>
    [XmlAttribute("bNotInlay")]
    public byte bNotInlay
    {
        get { return bInlay; }
        set { bInlay = value; }
    }

    [XmlAttribute("BCompose")]
    public byte BCompose
    {
        get { return bcompose; }
        set { bcompose = value; }
    }


    [XmlAttribute("BSmelt")]
    public byte BSmelt
    {
        get { return bSmelt; }
        set { bSmelt = value; }
    }

    [XmlAttribute("MakeGoodsIndex")]
    public int MakeIndex
    {
        get { return MakeGoodsIndex; }
        set { MakeGoodsIndex = value; }
    }

    [XmlAttribute("MakeGoodsIndex2")]
    public int MakeIndex2
    {
        get { return MakeGoodsIndex2; }
        set { MakeGoodsIndex2 = value; }
    }

    public int GetAddValue(EGOODS_ADDON_PRO type)
    {
        // A missing kind gives 0, the same result as a stored value of zero. additionIndex must
        // already be non-null here.
        if (additionIndex.ContainsKey(type))
        {
            return additionIndex[type].value1;
        }

        return 0;
    }


    /// <summary>
    /// Same lookup as GetAddValue, but returns the entry's second value.
    /// </summary>
    public int GetAddValue2(EGOODS_ADDON_PRO type)
    {
        if (additionIndex.ContainsKey(type))
        {
            return additionIndex[type].value2; 
        }

        return 0;
    }
	
	public AddonInfo GetAddon(EGOODS_ADDON_PRO type)
	{
		// Returns the stored AddonInfo object itself, so any change the caller makes alters the
		// entry inside additionIndex.
		if (additionIndex.ContainsKey(type))
        {
			return additionIndex[type];
        }		
		
		return null;
	}
	
	public string GetAddonName(EGOODS_ADDON_PRO type)
	{
		string stret = string.Empty;
		switch(type)
		{
		case EGOODS_ADDON_PRO.EGAP_HP_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110010);
			break;
		case EGOODS_ADDON_PRO.EGAP_MP_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110011);
			break;
		// The maximum and minimum physical attack kinds share one label, as do the elemental pair,
		// so both ends of a range show the same name.
		case EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110022);
			break;
		case EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110022);
			break;
		case EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110023);
			break;
		case EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110023);
			break;
		case EGOODS_ADDON_PRO.EGAP_ARMOR_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110016);
			break;
		case EGOODS_ADDON_PRO.EGAP_RESIST_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110017);
			break;
		case EGOODS_ADDON_PRO.EGAP_HIT_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110018);
			break;
		case EGOODS_ADDON_PRO.EGAP_DODGE_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110019);
			break;
		case EGOODS_ADDON_PRO.EGAP_CT_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110020);
			break;
		case EGOODS_ADDON_PRO.EGAP_TEN_VALUE_ADD:
			stret = UnitySingleton<DataManager>.Instance.GetString(110021);
			break;
		// Any kind not listed returns an empty string.
		default:
			return stret;
		}

		return stret;
	}



    public AddonInfo GetAddInfo(int type)
    {
        for (int i = 0; i < addInfo.Count; i++)
        {
            // Compares against the raw integer type read from XML, not the EGOODS_ADDON_PRO key
            // used by additionIndex. The first match wins.
            if (addInfo[i].type == type)
            {
                return addInfo[i];
            }
        }
        // Logs through Helper and returns null, so callers must check the result.
        Helper.LogError("Can not Find this type " + type);
        return null;
        
    }
}

[XmlRoot("Addon")]
public class AddonInfo
{
    [XmlAttribute("type")]
    public int type;

    [XmlAttribute("Hide")]
    public byte hide;

    [XmlAttribute("Value1")]
    public int value1;
    
    [XmlAttribute("Value2")]
    public int value2;

    /// <summary>
    /// Has no XML attribute mapping, so XmlSerializer treats this public field as a child element
    /// named nRandMaxVal. It stays 0 when that element is absent.
    /// </summary>
    public int nRandMaxVal; 
}


/// <summary>
/// Holds the same two values as AddonInfo, but as a struct, so each copy is independent of the
/// others.
/// </summary>
public struct AddonProperty
{
    public int value1;
    public int value2;

    public AddonProperty(int v1, int v2)
    {
        value1 = v1;
        value2 = v2;
    }
}

//洗练属性
[XmlRoot("Root")]
public class GoodsRecast
{
    /// <summary>
    /// Each GoodsRecast element becomes one item carrying level, sLevel and equipType attributes,
    /// with its Property entries beneath it.
    /// </summary>
    [XmlElement("GoodsRecast")]
    public List<GoodsRecastItem> ItemList = new List<GoodsRecastItem>();

    public GoodsRecast()
    { 
    }
}

[XmlRoot("GoodsRecast")]
public class GoodsRecastItem
{
    int level;
    int sLevel;
    int equipType;
    [XmlElement("Property")]
    public List<PropertyItem> PropertyList = new List<PropertyItem>();

    [XmlAttribute("level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    [XmlAttribute("sLevel")]
    public int SLevel
    {
        get { return sLevel; }
        set { sLevel = value; }
    }

    [XmlAttribute("equipType")]
    public int EquipType
    {
        get { return equipType; }
        set { equipType = value; }
    }

    public GoodsRecastItem()
    {
    }
}

[XmlRoot("Property")]
public class PropertyItem
{
    string name;
    /// <summary>
    /// Set by the Name setter instead of being read directly.
    /// </summary>
    public EGOODS_ADDON_PRO PropType;
    int valuemax;

    [XmlAttribute("name")]
    public string Name
    {
        get { return name; }
        set 
        {
            name = value;
            // The XML name must spell an EGOODS_ADDON_PRO member exactly, case included. Otherwise
            // Enum.Parse throws during deserialization.
            PropType = (EGOODS_ADDON_PRO)Enum.Parse(typeof(EGOODS_ADDON_PRO), name);		
        }
    }
    [XmlAttribute("ValueMax")]
    public int ValueMax
    {
        get { return valuemax; }
        set { valuemax = value; }
    }

    public PropertyItem()
    {
    }
}


[XmlRoot("Root")]
public class GoodsUpgrade
{
    [XmlElement("GoodsUpgrade")]
    public List<GoodsUpgradeItem> ItemList = new List<GoodsUpgradeItem>();

    public GoodsUpgrade()
    {
    }
}

[XmlRoot("GoodsUpgrade")]
public class GoodsUpgradeItem
{
    [XmlAttribute("level")]
    public int Level;

    /// <summary>
    /// Holds PropertyLevelItem entries, not the PropertyItem used by the recast table.
    /// </summary>
    [XmlElement("Property")]
    public List<PropertyLevelItem> PropertyList = new List<PropertyLevelItem>();

    public GoodsUpgradeItem()
    {
    }
}
