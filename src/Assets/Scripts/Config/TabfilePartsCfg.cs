/*
 * Plain data classes that System.Xml.Serialization.XmlSerializer fills from XML config text; none
 * of them holds logic apart from one enum lookup. Deserializing a root type such as
 * SkillHurtResult, SkillPointConfig, TempleDraw, TipMessageConfig, VipConfige or WingConfig builds
 * the whole object tree. Attributes land in scalar properties or fields, and nested elements land
 * in child objects or lists. An XmlRoot on a nested class matters only when that class is
 * deserialized on its own. As a child, its element name comes from the XmlElement on the member
 * that holds it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;


/// <summary>
/// An absent attribute leaves its member at the type default of 0 or 0f. Readers therefore cannot
/// tell a missing value from an explicit zero.
/// </summary>
[XmlRoot("SKILLRESULT_HURT")]
public class SkillHurtResult
{
    #region Property
    private int atkCtPowerValue;
    [XmlAttribute("AtkCtPowerValue")]
    public int AtkCtPowerValue
    {
        get { return atkCtPowerValue; }
        set { atkCtPowerValue = value; }
    }


    private int atkCtValue;
    [XmlAttribute("AtkCtValue")]
    public int AtkCtValue
    {
        get { return atkCtValue; }
        set { atkCtValue = value; }
    }


    private int atkHitValue;
    [XmlAttribute("AtkHitValue")]
    public int AtkHitValue
    {
        get { return atkHitValue; }
        set { atkHitValue = value; }
    }


    private int atkAddValue;
    [XmlAttribute("AtkAddValue")]
    public int AtkAddValue
    {
        get { return atkAddValue; }
        set { atkAddValue = value; }
    }


    private int atkMax;
    [XmlAttribute("AtkMax")]
    public int AtkMax
    {
        get { return atkMax; }
        set { atkMax = value; }
    }


    private int atkMin;
    [XmlAttribute("AtkMin")]
    public int AtkMin
    {
        get { return atkMin; }
        set { atkMin = value; }
    }


    /// <summary>
    /// XmlSerializer parses floats in the invariant culture, so "0.5" reads correctly on any
    /// machine and "0,5" throws during deserialization.
    /// </summary>
    private float atkProp;
    [XmlAttribute("AtkProp")]
    public float AtkProp
    {
        get { return atkProp; }
        set { atkProp = value; }
    }


    private int conditionBuff;
    [XmlAttribute("ConditionBuff")]
    public int ConditionBuff
    {
        get { return conditionBuff; }
        set { conditionBuff = value; }
    }


    private int elementType;
    /// <summary>
    /// The XML attribute is ElementTypeClient, not ElementType. Renaming the property leaves the
    /// data format unchanged, but changing the attribute string breaks existing files.
    /// </summary>
    [XmlAttribute("ElementTypeClient")]
    public int ElementType
    {
        get { return elementType; }
        set { elementType = value; }
    }


    private float mainHandWeaponProp;
    [XmlAttribute("MainHandWeaponProp")]
    public float MainHandWeaponProp
    {
        get { return mainHandWeaponProp; }
        set { mainHandWeaponProp = value; }
    }


    private float offHandWeaponProp;
    [XmlAttribute("OffHandWeaponProp")]
    public float OffHandWeaponProp
    {
        get { return offHandWeaponProp; }
        set { offHandWeaponProp = value; }
    }
    #endregion
}
/// <summary>
/// Because the field is initialised, skillNeedEquip is non-null even when no
/// CNSKILL_CONDITION_EQUIP_NEED child exists. Its members then stay at their defaults.
/// </summary>
[XmlRoot("SKILL_CONDITIONS")]
public class SkillCondition
{
    [XmlElement("CNSKILL_CONDITION_EQUIP_NEED")]
    public SkillNeedEquip skillNeedEquip = new SkillNeedEquip();
}

[XmlRoot("CNSKILL_CONDITION_EQUIP_NEED")]
public class SkillNeedEquip
{
    private string errorDesc;
    /// <summary>
    /// The attribute name includes the two trailing underscores literally. Matching is
    /// case-sensitive and exact, so ErrorDesc without them leaves the value null.
    /// </summary>
    [XmlAttribute("ErrorDesc__")]
    public string ErrorDesc
    {
        get { return errorDesc; }
        set { errorDesc = value; }
    }

    private int number;
    [XmlAttribute("Number")]
    public int Number
    {
        get { return number; }
        set { number = value; }
    }
    /// <summary>
    /// Each EquipType child repeats directly under the parent with no wrapper element. Two children
    /// &lt;EquipType EquipType="3"/&gt; and &lt;EquipType EquipType="5"/&gt; give a list of two
    /// entries, in document order. With no such children the list stays empty, not null.
    /// </summary>
    [XmlElement("EquipType")]
    public List<EquipTypeList> equiptypes = new List<EquipTypeList>();
}

[XmlRoot("EquipType")]
public class EquipTypeList
{
    private int equipType;
    [XmlAttribute("EquipType")]
    public int EquipType
    {
        get { return equipType; }
        set { equipType = value; }
    }
}
[XmlRoot("SKILL_COSTS")]
public class SkillConst
{
    [XmlElement("SKILL_COST_MP")]
    public ConstMp constMP = new ConstMp();
}

/// <summary>
/// The attribute is lowercase "value". A capitalised Value in the data is ignored, and MValue stays
/// 0.
/// </summary>
[XmlRoot("SKILL_COST_MP")]
public class ConstMp
{
    private int mValue;
    [XmlAttribute("value")]
    public int MValue
    {
        get { return mValue; }
        set { mValue = value; }
    }
}
[XmlRoot("SkillPoint")]
public class SkillPointConfig
{
    /// <summary>
    /// Entries keep document order and are not sorted or keyed by Pos, so code looking up a Pos
    /// must search the list. Duplicate Pos values are kept side by side.
    /// </summary>
    [XmlElement("SPoint")]
    public List<SPoint> sPoints = new List<SPoint>();
}
[XmlRoot("SPoint")]
public class SPoint
{
    private int pos;
    [XmlAttribute("Pos")]
    public int Pos
    {
        get { return pos; }
        set { pos = value; }
    }
    private int zs;
    [XmlAttribute("ZS")]
    public int ZS
    {
        get { return zs; }
        set { zs = value; }
    }
    private int fs;
    [XmlAttribute("FS")]
    public int FS
    {
        get { return fs; }
        set { fs = value; }
    }
    private int ls;
    [XmlAttribute("LS")]
    public int LS
    {
        get { return ls; }
        set { ls = value; }
    }
}

/// <summary>
/// The root element must be lowercase "root". WingConfig expects "Root", so the two files cannot be
/// swapped.
/// </summary>
[XmlRoot("root")]
public class TempleDraw
{
    [XmlElement("Group")]
    public List<Group> group = new List<Group>();
}
/// <summary>
/// Group carries no XmlRoot and is reached only as a repeated Group child of TempleDraw. The
/// attribute names are lowercase, apart from Icon and GoodsOrgName.
/// </summary>
public class Group
{
    private int Type;
    [XmlAttribute("type")]
    public int type
    {
        get { return Type; }
        set { Type = value; }
    }

    /// <summary>
    /// Lottery children may sit anywhere among the Group's other content. Attributes are matched by
    /// name, so their order in the data does not matter.
    /// </summary>
    [XmlElement("Lottery")]
    public List<Lottery> lottery = new List<Lottery>();
    private int NameID;
    [XmlAttribute("nameID")]
    public int nameID
    {
        get { return NameID; }
        set { NameID = value; }
    }
    private int PackID;
    [XmlAttribute("packID")]
    public int packID
    {
        get { return PackID; }
        set { PackID = value; }
    }
    private int StringID;
    [XmlAttribute("stringID")]
    public int stringID
    {
        get { return StringID; }
        set { StringID = value; }
    }
    private int StringID2;
    [XmlAttribute("stringID2")]
    public int stringID2
    {
        get { return StringID2; }
        set { StringID2 = value; }
    }
    private string icon;
    [XmlAttribute("Icon")]
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    private string GoodsOrgname;
    [XmlAttribute("GoodsOrgName")]
    public string GoodsOrgName
    {
        get { return GoodsOrgname; }
        set { GoodsOrgname = value; }
    }
}
[XmlRoot("Lottery")]
public class Lottery
{
    /// <summary>
    /// Only one Reward per Lottery is modelled. The initialiser keeps templeReward non-null when
    /// the element is missing, with Index and Count at 0 and Name null.
    /// </summary>
    [XmlElement("Reward")]
    public TempleReward templeReward = new TempleReward();
    private int ID;
    [XmlAttribute("id")]
    public int id
    {
        get { return ID; }
        set { ID = value; }
    }
}
[XmlRoot("Reward")]
public class TempleReward
{
    private int index;
    [XmlAttribute("Index")]
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    private string name;
    [XmlAttribute("Name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    private int count;
    [XmlAttribute("Count")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
}

[XmlRoot("tipmessage")]
public class TipMessageConfig
{
    /// <summary>
    /// Tips are stored in the order they appear. No check is made that levelStart is at most
    /// levelEnd or that the ranges do not overlap.
    /// </summary>
    [XmlElement("tip")]
    public List<TipItem> TipList = new List<TipItem>();
}


[XmlRoot("tip")]
public class TipItem
{
    private int levelstart;
    [XmlAttribute("levelStart")]
    public int LevelStart
    {
        get { return levelstart; }
        set { levelstart = value; }
    }
    private int levelend;
    [XmlAttribute("levelEnd")]
    public int LevelEnd
    {
        get { return levelend; }
        set { levelend = value; }
    }
    private int tipindex;
    [XmlAttribute("tipIndex")]
    public int TipIndex
    {
        get { return tipindex; }
        set { tipindex = value; }
    }
}

[XmlRoot("VipConfige")]
public class VipConfige
{
    [XmlElement("VipItem")]
    public List<VipItem> VipList = new List<VipItem>();
}

/// <summary>
/// These are public fields rather than properties. XmlSerializer treats them the same way, so
/// adding a field with an attribute is enough for it to be read.
/// </summary>
[XmlRoot("VipItem")]
public class VipItem
{
    [XmlAttribute("viplevel")]
    public int VipLevel;

    [XmlAttribute("costmoney")]
    public int CostMoney;

    /// <summary>
    /// Kept as the raw attribute text with no parsing here. A missing vipcost gives null, not an
    /// empty string.
    /// </summary>
    [XmlAttribute("vipcost")]
    public string VipCostStr;

    /// <summary>
    /// DescId is read from the attribute rewardDesc, and moneyScale below is read from money.
    /// Member names and attribute names differ here, so any data change must use the attribute
    /// strings.
    /// </summary>
    [XmlAttribute("rewardDesc")]
    public int DescId;

    [XmlAttribute("rewardGoodsID")]
    public int rewardGoodsID;

    [XmlAttribute("money")]
    public float moneyScale;

    [XmlAttribute("alchemy")]
    public int alchemy;

    [XmlAttribute("rebate")]
    public float rebate;

    [XmlAttribute("pstrengthaddnum")]
    public int pstrengthaddnum;

    [XmlAttribute("skyFight")]
    public int skyFightNum;

    [XmlAttribute("maptranNum")]
    public int maptranslatenum;

    [XmlAttribute("GemOfferReward")]
    public int gemOfferReward;

    [XmlAttribute("treatureNum")]
    public int treatureNum;

    [XmlAttribute("expressNum")]
    public int expressNum;

    [XmlAttribute("reliveNum")]
    public int reliveNum;

    [XmlAttribute("magicSoul")]
    public int magicSoul;

    [XmlAttribute("expressRefreshNum")]
    public int expressRefreshNum;

    [XmlAttribute("rewardGold")]
    public int rewardGold;

    [XmlAttribute("rewardLifeExp")]
    public int rewardLifeExp;

    /// <summary>
    /// The initialiser survives deserialization when the attribute is absent, because XmlSerializer
    /// constructs the object first and assigns only the attributes it finds. An item without
    /// gemScale keeps 1, while gemScale="1.5" overrides it.
    /// </summary>
    [XmlAttribute("gemScale")]
    public float gemScale = 1;

    [XmlElement("GoodsItem")]
    public List<VipGoodsItem> GoodsList = new List<VipGoodsItem>();
    /// <summary>
    /// Unlike GoodsItem, which repeats directly under VipItem, tips use a wrapper: one TipS element
    /// containing repeated Tip children.
    /// </summary>
    [XmlElement("TipS")]
    public VipTips tips = new VipTips();
}

[XmlRoot("GoodsItem")]
public class VipGoodsItem
{
    [XmlAttribute("index")]
    public int GoodsIndex;

    [XmlAttribute("num")]
    public int GoodsNum;
}

[XmlRoot("TipS")]
public class VipTips
{
    [XmlElement("Tip")]
    public List<VipLTip> Tips = new List<VipLTip>();
}

[XmlRoot("Tip")]
public class VipLTip
{
    /// <summary>
    /// Boolean attributes follow xsd:boolean, so only "true", "false", "1" and "0" parse. "True" or
    /// "yes" throws during deserialization.
    /// </summary>
    private bool bNew;
    [XmlAttribute("bNew")]
    public bool IsNew
    {
        get { return bNew; }
        set { bNew = value; }
    }
    private int strID;
    [XmlAttribute("str")]
    public int StrID
    {
        get { return strID; }
        set { strID = value; }
    }
    /// <summary>
    /// The explicit false equals the default, so a Tip without isChange reads as unchanged.
    /// </summary>
    private bool isChange = false;
    [XmlAttribute("isChange")]
    public bool IsChanged
    {
        get { return isChange; }
        set { isChange = value; }
    }

    private string sriNum;
    [XmlAttribute("sriNum")]
    public string SriNum
    {
        get { return sriNum; }
        set { sriNum = value; }
    }
}

[XmlRoot("Root")]
public class WingConfig
{
    /// <summary>
    /// This member has no initialiser. It stays null when the file has no WingIllusion element, so
    /// readers must check for null before using wingIllusions.wingIllusions.
    /// </summary>
    [XmlElement("WingIllusion")]
    public WingIllusion wingIllusions;

    /// <summary>
    /// Each wings child becomes one WingInfo, kept in document order. Index is not checked for
    /// uniqueness.
    /// </summary>
    [XmlElement("wings")]
    public List<WingInfo> wingInfos = new List<WingInfo>();
}

[XmlRoot("wings")]
public class WingInfo
{
    #region property
    private int index;
    [XmlAttribute("Index")]
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    private int nameIdx;
    [XmlAttribute("NameIdx")]
    public int NameIdx
    {
        get { return nameIdx; }
        set { nameIdx = value; }
    }

    private int totalExp;
    [XmlAttribute("TotalExp")]
    public int TotalExp
    {
        get { return totalExp; }
        set { totalExp = value; }
    }

    private int levelLimit;
    [XmlAttribute("LevelLimit")]
    public int LevelLimit
    {
        get { return levelLimit; }
        set { levelLimit = value; }
    }

    private int stuffIndex;
    [XmlAttribute("StuffIndex")]
    public int StuffIndex
    {
        get { return stuffIndex; }
        set { stuffIndex = value; }
    }

    private int stuffCount;
    [XmlAttribute("StuffCount")]
    public int StuffCount
    {
        get { return stuffCount; }
        set { stuffCount = value; }
    }

    private int gold;
    [XmlAttribute("Gold")]
    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    private int gems;
    [XmlAttribute("Gems")]
    public int Gems
    {
        get { return gems; }
        set { gems = value; }
    }

    private int exp;
    [XmlAttribute("Exp")]
    public int Exp
    {
        get { return exp; }
        set { exp = value; }
    }

    private int modleID;
    [XmlAttribute("ModleID")]
    public int ModleID
    {
        get { return modleID; }
        set { modleID = value; }
    }

    private int uimodelID;
    [XmlAttribute("UIModelID")]
    public int UIModelID
    {
        get { return uimodelID; }
        set { uimodelID = value; }
    }

    private float scale;
    /// <summary>
    /// The attribute here is capitalised WScale, while WingIllusionInfo reads lowercase wScale. A
    /// missing attribute gives a scale of 0, not 1.
    /// </summary>
    [XmlAttribute("WScale")]
    public float wScale
    {
        get { return scale; }
        set { scale = value; }
    }

    private string iconName;
    [XmlAttribute("IconName")]
    public string IconName
    {
        get { return iconName; }
        set { iconName = value; }
    }

    private string animationName;
    [XmlAttribute("animationName")]
    public string AnimationName
    {
        get { return animationName; }
        set { animationName = value; }
    }
    /// <summary>
    /// Each Property child contributes one named value to this wing. The same name may appear more
    /// than once, and every occurrence is kept.
    /// </summary>
    [XmlElement("Property")]
    public List<wingAddtion> proptys = new List<wingAddtion>();
    #endregion
}

[XmlRoot("Property")]
public class wingAddtion
{
    private string prop;
    private int _value;

    [XmlAttribute("name")]
    public string Prop
    {
        get { return prop; }
        set { prop = value; }
    }

    /// <summary>
    /// This property has no setter, so XmlSerializer neither reads nor writes it. Each access calls
    /// Enum.Parse on the stored name, which is case-sensitive. A missing name attribute throws
    /// ArgumentNullException, and a name that is not an enum member throws ArgumentException. A
    /// numeric string such as "3" is accepted and cast even if no member has that value.
    /// </summary>
    public EGOODS_ADDON_PRO AddonPro
    {
        get { return (EGOODS_ADDON_PRO)Enum.Parse(typeof(EGOODS_ADDON_PRO),prop); }
    }

    [XmlAttribute("Value")]
    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

}

[XmlRoot("WingIllusion")]
public class WingIllusion
{
    [XmlElement("IllusionInfo")]
    public List<WingIllusionInfo> wingIllusions = new List<WingIllusionInfo>();
}

[XmlRoot("IllusionInfo")]
public class WingIllusionInfo
{
    /// <summary>
    /// Index is unsigned, so a negative value in the data makes deserialization throw instead of
    /// producing a number.
    /// </summary>
    private uint index;
    [XmlAttribute("Index")]
    public uint Index
    {
        get { return index; }
        set { index = value; }
    }

    private int requirIdx;
    [XmlAttribute("RequirIdx")]
    public int RequirIdx
    {
        get { return requirIdx; }
        set { requirIdx = value; }
    }

    private int modelID;
    [XmlAttribute("ModelID")]
    public int ModelID
    {
        get { return modelID; }
        set { modelID = value; }
    }

    private int uimodelID;
    [XmlAttribute("UIModelID")]
    public int UIModelID
    {
        get { return uimodelID; }
        set { uimodelID = value; }
    }

    private bool canBuy;
    [XmlAttribute("canBuy")]
    public bool CanBuy
    {
        get { return canBuy; }
        set { canBuy = value; }
    }

    private int nameIdx;
    [XmlAttribute("NameIdx")]
    public int NameIdx
    {
        get { return nameIdx; }
        set { nameIdx = value; }
    }

    private float wScale;
    [XmlAttribute("wScale")]
    public float Scale
    {
        get { return wScale; }
        set { wScale = value; }
    }

    private string animationName;
    [XmlAttribute("animationName")]
    public string AnimationName
    {
        get { return animationName; }
        set { animationName = value; }
    }

    private int goodsID;

    /// <summary>
    /// The attribute is goodsID, with that exact casing. A missing attribute leaves GoodsID at 0.
    /// </summary>
    [XmlAttribute("goodsID")]
    public int GoodsID
    {
        get { return goodsID; }
        set { goodsID = value; }
    }

}
