/*
 * Maps the activity reward XML onto classes for XmlSerializer. A Root element holds one
 * AchievementSet, VitalityStage, VitalitySet and VitalityMail; repeated child elements are read
 * into lists, and XML attributes into properties backed by private fields. Element fields start as
 * empty objects or lists, so a missing element yields an empty collection rather than null.
 * activeIdx and achievementType parse the ScriptIdx string into an enum on every read. Actives,
 * Achieves and AchieveParams are plain holders with zeroed defaults and are not tied to XML names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The document root must be named Root, and each field below reads the child element with the
/// given name.
/// </summary>
[XmlRootAttribute("Root")]
public class ActiveRewardConfig
{
    [XmlElementAttribute("AchievementSet", typeof(AchievementSet))]
    public AchievementSet achievementSet = new AchievementSet();

    [XmlElementAttribute("VitalityStage", typeof(VitalityStage))]
    public VitalityStage vitalityStage = new VitalityStage();

    [XmlElementAttribute("VitalitySet", typeof(VitalitySet))]
    public VitalitySet vitalitySet = new VitalitySet();

    [XmlElementAttribute("VitalityMail", typeof(VitalityMail))]
    public VitalityMail vitalityMail = new VitalityMail();
}

/// <summary>
/// XmlRoot on a nested type applies only when that type is serialized as a document root. Inside
/// Root, element names come from the XmlElement attributes on the parent's fields.
/// </summary>
[XmlRootAttribute("VitalityMail")]
public class VitalityMail
{
    private string _FromID;

    [XmlAttributeAttribute("FromID")]
    public string FromID
    {
        get { return this._FromID; }
        set { this._FromID = value; }
    }

    private string _TitleID;

    [XmlAttributeAttribute("TitleID")]
    public string TitleID
    {
        get { return this._TitleID; }
        set { this._TitleID = value; }
    }
}

[XmlRootAttribute("VitalityStage")]
public class VitalityStage
{
    /// <summary>
    /// XmlElement on a list reads every List child directly, with no wrapping element, so each List
    /// becomes one StageList in document order.
    /// </summary>
    [XmlElementAttribute("List", typeof(StageList))]
    public List<StageList> list = new List<StageList>();
}

[XmlRootAttribute("List")]
public class StageList
{
    [XmlElementAttribute("Reward", typeof(StageReward))]
    public List<StageReward> reward = new List<StageReward>();

    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    /// <summary>
    /// Goal and Auto are read as integers; a non-numeric value makes the whole deserialization
    /// fail.
    /// </summary>
    private int _Goal;

    [XmlAttributeAttribute("Goal")]
    public int Goal
    {
        get { return this._Goal; }
        set { this._Goal = value; }
    }

    private int _Auto;

    [XmlAttributeAttribute("Auto")]
    public int Auto
    {
        get { return this._Auto; }
        set { this._Auto = value; }
    }
}

[XmlRootAttribute("Reward")]
public class StageReward
{
    /// <summary>
    /// Index, Name and Count repeat the shape of SetReward and AchievementReward.
    /// </summary>
    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    private string _Name;

    [XmlAttributeAttribute("Name")]
    public string Name
    {
        get { return this._Name; }
        set { this._Name = value; }
    }

    private int _Count;

    [XmlAttributeAttribute("Count")]
    public int Count
    {
        get { return this._Count; }
        set { this._Count = value; }
    }
}

[XmlRootAttribute("VitalitySet")]
public class VitalitySet
{
    /// <summary>
    /// Item_Target reads this list by type - 1, so the order of Vitality elements in the file
    /// decides which type number each one answers to.
    /// </summary>
    [XmlElementAttribute("Vitality", typeof(Vitality))]
    public List<Vitality> vitalist = new List<Vitality>();
}

[XmlRootAttribute("Vitality")]
public class Vitality
{
    [XmlElementAttribute("List", typeof(SetList))]
    public List<SetList> list = new List<SetList>();

    private int _Type;

    [XmlAttributeAttribute("Type")]
    public int Type
    {
        get { return this._Type; }
        set { this._Type = value; }
    }

    private int _StringID;

    [XmlAttributeAttribute("StringID")]
    public int StringID
    {
        get { return this._StringID; }
        set { this._StringID = value; }
    }

    /// <summary>
    /// Used directly as the sprite name.
    /// </summary>
    private string _Icon;

    [XmlAttributeAttribute("Icon")]
    public string Icon
    {
        get { return this._Icon; }
        set { this._Icon = value; }
    }
}

[XmlRootAttribute("List")]
public class SetList
{
    /// <summary>
    /// Item_Active shows only reward[0], so every List here needs at least one Reward.
    /// </summary>
    [XmlElementAttribute("Reward", typeof(SetReward))]
    public List<SetReward> reward = new List<SetReward>();

    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    /// <summary>
    /// Key of the player's integer data that holds the progress toward ScriptParams.
    /// </summary>
    private string _ScriptName;

    [XmlAttributeAttribute("ScriptName")]
    public string ScriptName
    {
        get { return this._ScriptName; }
        set { this._ScriptName = value; }
    }

    /// <summary>
    /// Kept as a string so that activeIdx can parse it into EVTLLST.
    /// </summary>
    private string _ScriptIdx;

    [XmlAttributeAttribute("ScriptIdx")]
    public string ScriptIdx
    {
        get { return this._ScriptIdx; }
        set { this._ScriptIdx = value;}
    }

    /// <summary>
    /// Parses on every read. An absent ScriptIdx throws ArgumentNullException and an unknown name
    /// throws ArgumentException. Enum.Parse also accepts numeric text, so "7" yields EVTLLST value
    /// 7 whether or not a member has that value.
    /// </summary>
    public EVTLLST activeIdx
    {
        get { return (EVTLLST)Enum.Parse(typeof(EVTLLST), _ScriptIdx); }
    }

    private int _ScriptEnum;

    [XmlAttributeAttribute("ScriptEnum")]
    public int ScriptEnum
    {
        get { return this._ScriptEnum; }
        set { this._ScriptEnum = value; }
    }

    /// <summary>
    /// Goal for the progress value. Item_Active caps progress at it and shows both in units of 60
    /// once the goal reaches 60.
    /// </summary>
    private int _ScriptParams;

    [XmlAttributeAttribute("ScriptParams")]
    public int ScriptParams
    {
        get { return this._ScriptParams; }
        set { this._ScriptParams = value; }
    }

    /// <summary>
    /// Shown with a leading plus sign: 10 becomes "+10".
    /// </summary>
    private int _RewardValue;

    [XmlAttributeAttribute("RewardValue")]
    public int RewardValue
    {
        get { return this._RewardValue; }
        set { this._RewardValue = value; }
    }

    private int _StringID;

    [XmlAttributeAttribute("StringID")]
    public int StringID
    {
        get { return this._StringID; }
        set { this._StringID = value; }
    }

    private int _Auto;

    [XmlAttributeAttribute("Auto")]
    public int Auto
    {
        get { return this._Auto; }
        set { this._Auto = value; }
    }

    private int _StarLevel;

    [XmlAttributeAttribute("StarLevel")]
    public int StarLevel
    {
        get { return this._StarLevel; }
        set { this._StarLevel = value; }
    }

    private int _LinkID;

    [XmlAttributeAttribute("LinkID")]
    public int LinkID
    {
        get { return this._LinkID; }
        set { this._LinkID = value; }
    }

    /// <summary>
    /// 1 makes LinkTarget an INTERFACE_TYPE name to open; any other value makes LinkTarget the NPC
    /// identifier to search for.
    /// </summary>
    private int _LinkType;

    [XmlAttributeAttribute("LinkType")]
    public int LinkType
    {
        get { return this._LinkType; }
        set { this._LinkType = value; }
    }

    private string _LinkTarget;

    [XmlAttributeAttribute("LinkTarget")]
    public string LinkTarget
    {
        get { return this._LinkTarget; }
        set { this._LinkTarget = value; }
    }
}

[XmlRootAttribute("Reward")]
public class SetReward
{
    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    /// <summary>
    /// Name is passed to GoodsManager.GetGoods to get the reward's icon and quality. Item_Active
    /// shows Count as a number only when it is above 1.
    /// </summary>
    private string _Name;

    [XmlAttributeAttribute("Name")]
    public string Name
    {
        get { return this._Name; }
        set { this._Name = value; }
    }

    private int _Count;

    [XmlAttributeAttribute("Count")]
    public int Count
    {
        get { return this._Count; }
        set { this._Count = value; }
    }
}

[XmlRootAttribute("AchievementSet")]
public class AchievementSet
{
    /// <summary>
    /// Item_Reward reads this list by type - 1, so the order of Achievement elements decides the
    /// type numbers.
    /// </summary>
    [XmlElementAttribute("Achievement", typeof(Achievement))]
    public List<Achievement> achievement = new List<Achievement>();
}

/// <summary>
/// Read only through its parent's XmlElement attribute, so it needs no XmlRoot.
/// </summary>
public class Achievement
{
    /// <summary>
    /// Collects the Special child elements, while list collects the List children.
    /// </summary>
    [XmlElementAttribute("Special", typeof(AchievementSpecial))]
    public List<AchievementSpecial> pecial = new List<AchievementSpecial>();

    [XmlElementAttribute("List", typeof(AchievementList))]
    public List<AchievementList> list = new List<AchievementList>();

    private int _Type;

    [XmlAttributeAttribute("Type")]
    public int Type
    {
        get { return this._Type; }
        set { this._Type = value; }
    }

    private int _StringID;

    [XmlAttributeAttribute("StringID")]
    public int StringID
    {
        get { return this._StringID; }
        set { this._StringID = value; }
    }

    /// <summary>
    /// Integer icon id, turned into a sprite name by Helper.GetIconString when shown.
    /// </summary>
    private int _Icon;

    [XmlAttributeAttribute("Icon")]
    public int Icon
    {
        get { return this._Icon; }
        set { this._Icon = value; }
    }

    private int _stringId;

    /// <summary>
    /// XML attribute names are case-sensitive, so stringid is read separately from StringID.
    /// </summary>
    [XmlAttributeAttribute("stringid")]
    public int stringid
    {
        get { return _stringId; }
        set { _stringId = value; }
    }
}

[XmlRootAttribute("Special")]
public class AchievementSpecial
{
    /// <summary>
    /// Each Special element holds its own Reward children, which carry only Index and Name and no
    /// Count.
    /// </summary>
    [XmlElementAttribute("Reward", typeof(SpecialReward))]
    public List<SpecialReward> pecialReward = new List<SpecialReward>();

    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    private int _StringID;

    [XmlAttributeAttribute("StringID")]
    public int StringID
    {
        get { return this._StringID; }
        set { this._StringID = value; }
    }

    private int _level;

    [XmlAttributeAttribute("level")]
    public int level
    {
        get { return this._level; }
        set { this._level = value; }
    }

    private string _ScriptName;

    [XmlAttributeAttribute("ScriptName")]
    public string ScriptName
    {
        get { return this._ScriptName; }
        set { this._ScriptName = value; }
    }

    private int _Icon;

    [XmlAttributeAttribute("Icon")]
    public int Icon
    {
        get { return this._Icon; }
        set { this._Icon = value; }
    }

    private int _HeadID;

    [XmlAttributeAttribute("HeadID")]
    public int HeadID
    {
        get { return this._HeadID; }
        set { this._HeadID = value; }
    }
}

[XmlRootAttribute("Reward")]
public class SpecialReward
{
    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    private string _Name;

    [XmlAttributeAttribute("Name")]
    public string Name
    {
        get { return this._Name; }
        set { this._Name = value; }
    }
}

[XmlRootAttribute("List")]
public class AchievementList
{
    [XmlElementAttribute("Queue", typeof(AchievementQueue))]
    public List<AchievementQueue> queue = new List<AchievementQueue>();

    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    private string _ScriptName;

    [XmlAttributeAttribute("ScriptName")]
    public string ScriptName
    {
        get { return this._ScriptName; }
        set { this._ScriptName = value; }
    }

    private string _ScriptIdx;

    [XmlAttributeAttribute("ScriptIdx")]
    public string ScriptIdx
    {
        get { return this._ScriptIdx; }
        set { this._ScriptIdx = value; }
    }

    /// <summary>
    /// Parses ScriptIdx into ACHIEVEVEMENTTYPE on every read. It fails the same way as
    /// SetList.activeIdx when the value is absent or unknown.
    /// </summary>
    public ACHIEVEVEMENTTYPE achievementType
    {
        get { return (ACHIEVEVEMENTTYPE)Enum.Parse(typeof(ACHIEVEVEMENTTYPE), _ScriptIdx); }    
    }

    private int _ScriptEnum;

    [XmlAttributeAttribute("ScriptEnum")]
    public int ScriptEnum
    {
        get { return this._ScriptEnum; }
        set { this._ScriptEnum = value; }
    }

    private int _HeadID;

    [XmlAttributeAttribute("HeadID")]
    public int HeadID
    {
        get { return this._HeadID; }
        set { this._HeadID = value; }
    }

    private int _IsSpecialDsp;

    [XmlAttributeAttribute("IsSpecialDsp")]
    public int IsSpecialDsp
    {
        get { return this._IsSpecialDsp; }
        set { this._IsSpecialDsp = value; }
    }

}

[XmlRootAttribute("Queue")]
public class AchievementQueue
{
    /// <summary>
    /// Rewards granted for one queue step, each with Index, Name and Count.
    /// </summary>
    [XmlElementAttribute("Reward", typeof(AchievementReward))]
    public List<AchievementReward> reward = new List<AchievementReward>();

    private int _Idx;

    [XmlAttributeAttribute("Idx")]
    public int Idx
    {
        get { return this._Idx; }
        set { this._Idx = value; }
    }

    private int _ScriptParams;

    [XmlAttributeAttribute("ScriptParams")]
    public int ScriptParams
    {
        get { return this._ScriptParams; }
        set { this._ScriptParams = value; }
    }

    private int _StringID;

    [XmlAttributeAttribute("StringID")]
    public int StringID
    {
        get { return this._StringID; }
        set { this._StringID = value; }
    }

    private string _identifier;

    /// <summary>
    /// The lowercase identifier attribute is exposed as the Identifier property.
    /// </summary>
    [XmlAttributeAttribute("identifier")]
    public string Identifier
    {
        get { return _identifier; }
        set { _identifier = value; }
    }
}

[XmlRootAttribute("Reward")]
public class AchievementReward
{
    private int _Index;

    [XmlAttributeAttribute("Index")]
    public int Index
    {
        get { return this._Index; }
        set { this._Index = value; }
    }

    private string _Name;

    [XmlAttributeAttribute("Name")]
    public string Name
    {
        get { return this._Name; }
        set { this._Name = value; }
    }

    private int _Count;

    [XmlAttributeAttribute("Count")]
    public int Count
    {
        get { return this._Count; }
        set { this._Count = value; }
    }
}

/// <summary>
/// Plain holder not bound to XML; the constructor sets the same zeros the fields would already have
/// by default.
/// </summary>
public class Actives
{
    public int type;
    public int index;
    public int srtingID;

    public Actives()
    {
        type = 0;
        index = 0;
        srtingID = 0;
    }
}

/// <summary>
/// Plain holder of one achievement entry's state; every number starts at zero and scriptName starts
/// as an empty string rather than null.
/// </summary>
public class Achieves
{
    public int type;
    public int idx;
    public int nReward;
    public int isSpecialDsp;

    public int scriptIdx;
    public int headID;
    public string scriptName;

    public Achieves()
    {
        headID = 0;
        type = 0;
        idx = 0;
        nReward = 0;
        isSpecialDsp = 0;
        scriptIdx = 0;
        scriptName = string.Empty;
    }
}

/// <summary>
/// Plain holder pairing a type, index and queue idx with their ScriptParams value; all four start
/// at zero.
/// </summary>
public class AchieveParams
{
    public int type;
    public int index;
    public int idx;
    public int scriptParams;

    public AchieveParams()
    {
        type = 0;
        index = 0;
        idx = 0;
        scriptParams = 0;
    }
}
