/*
 * Describes NPC and monster definitions and scene walk data that XmlSerializer reads from XML. A
 * MonsterSet holds one MonsterBase per NPC element. Each MonsterBase carries its type flags, an
 * optional show condition, a BaseProperty block of stats, a skill set and its talk lines. Nearly
 * every member is a property over a private field with no extra logic, so values reach their users
 * exactly as written in the file. SceneInfo_Clinet and SceneInfo_Server are separate roots that
 * read an element of the same name, WalkSetting, into two different types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


[XmlRoot("NPCSet")]
public class MonsterSet
{
    /// <summary>
    /// Each NPC child becomes one MonsterBase in file order. No lookup by Index is built here, so
    /// finding a given NPC means scanning this list.
    /// </summary>
    [XmlElement("NPC")]
    public List<MonsterBase> npcConfigs = new List<MonsterBase>();
}

[XmlRoot("NPC")]
public class MonsterBase
{
    /// <summary>
    /// NpcType and Available are stored as raw ints. This class attaches no meaning or range check
    /// to them.
    /// </summary>
    int npcType;
    [XmlAttribute("NpcType")]
    public int NPCType
    {
        get
        {
            return npcType;
        }
        set
        {
            npcType = value;
        }
    }

    int available;
    [XmlAttribute("Available")]
    public int Available
    {
        get
        {
            return available;
        }
        set
        {
            available = value;
        }
    }

    /// <summary>
    /// This has no initializer, unlike the members below it, so it stays null when an NPC has no
    /// CheckShowByVar element. Code reading it must test for null.
    /// </summary>
    [XmlElement("CheckShowByVar")]
    public CheckShowByVar checkShowByVar;

    /// <summary>
    /// This is initialized, so a missing BaseProperty element still yields an object whose numbers
    /// are all 0 and whose strings are null.
    /// </summary>
    [XmlElement("BaseProperty")]
    public MonsterBaseProperty baseProperty = new MonsterBaseProperty();

    [XmlElement("SkillSet")]
    public NPCSkillSet skillList = new NPCSkillSet();

    /// <summary>
    /// Like BaseProperty and SkillSet, this is initialized, so an NPC with no TalkContent element
    /// still has an empty talk list.
    /// </summary>
    [XmlElement("TalkContent")]
    public NPCTalkConfig talkConfig = new NPCTalkConfig();
}

[XmlRoot("BaseProperty")]
public class MonsterBaseProperty
{

    /// <summary>
    /// Index is unsigned, so a negative value in the file fails deserialization instead of loading.
    /// </summary>
    uint index;
    [XmlAttribute("Index")]
    public uint Index
    {
        set
        {
            index = value;
        }

        get
        {
            return index;
        }
    }

    int titleid;
    [XmlAttribute("Titleid")]
    public int Titleid
    {
        set
        {
            titleid = value;
        }
        get
        {
            return titleid;
        }
    }

    string name;
    [XmlAttribute("Name")]
    public string Name
    {
        set
        {
            name = value;
        }
        get
        {
            return name;
        }
    }

    /// <summary>
    /// HurtPosY is a float read straight from the attribute; if the attribute is missing it stays
    /// 0.
    /// </summary>
    float hurtPosY;
    [XmlAttribute("HurtPosY")]
    public float HurtPosY
    {
        get
        {
            return hurtPosY;
        }
        set
        {
            hurtPosY = value;
        }
    }

    /// <summary>
    /// The property name differs from the attribute: the XML DisplayName is read into nDisName as
    /// an integer, not as text.
    /// </summary>
    int _nDisName;
    [XmlAttribute("DisplayName")]
    public int nDisName
    {
        set
        {
            _nDisName = value;
        }
        get
        {
            return _nDisName;
        }
    }

    int nClass;
    [XmlAttribute("class")]
    public int NClass
    {
        set
        {
            nClass = value;
        }
        get
        {
            return nClass;
        }
    }

    /// <summary>
    /// Level is a Byte, so the attribute must lie between 0 and 255; a number such as 300 throws
    /// during load.
    /// </summary>
    Byte level;
    [XmlAttribute("Level")]
    public Byte Level
    {
        set
        {
            level = value;
        }
        get
        {
            return level;
        }
    }

    uint modelID;
    [XmlAttribute("ModelID")]
    public uint ModelID
    {
        set
        {
            modelID = value;
        }
        get
        {
            return modelID;
        }
    }

    /// <summary>
    /// NameColor is parsed as an unsigned decimal number, so a hexadecimal string in this attribute
    /// fails to load.
    /// </summary>
    uint nameColor;
    [XmlAttribute("NameColor")]
    public uint NameColor
    {
        set
        {
            nameColor = value;
        }
        get
        {
            return nameColor;
        }
    }

    int soundID;
    [XmlAttribute("SoundID")]
    public int SoundID {
        set
        {
            soundID = value;
        }

        get
        {
            return soundID;
        }
    }


    /// <summary>
    /// The XML attribute is fCubage, while code reads the same float through the property fScale.
    /// </summary>
    float fCubage;

    [XmlAttribute("fCubage")]
    public float fScale
    {
        set
        {
            fCubage = value;
        }
        get
        {
            return fCubage;
        }
    }

    uint movSpd;
    [XmlAttribute("MoveSpeed")]
    public uint MoveSpeed
    {
        set
        {
            movSpd = value;
        }
        get
        {
            return movSpd;
        }
    }

    /// <summary>
    /// EXP and the ranges, timers and stats below are unsigned ints, so each must be a non-negative
    /// whole number that fits in a uint.
    /// </summary>
    uint exp;
    [XmlAttribute("Exp")]
    public uint EXP
    {
        set
        {
            exp = value;
        }
        get
        {
            return exp;
        }
    }

    uint fightRange;
    [XmlAttribute("FightRange")]
    public uint FightRange
    {
        set
        {
            fightRange = value;
        }
        get
        {
            return fightRange;
        }
    }

    uint guardRange;
    [XmlAttribute("GuardRange")]
    public uint GuardRange
    {
        set
        {
            guardRange = value;
        }
        get
        {
            return guardRange;
        }
    }

    uint chaseRange;
    [XmlAttribute("ChaseRange")]
    public uint ChaseRange
    {
        set
        {
            chaseRange = value;
        }
        get
        {
            return chaseRange;
        }
    }

    uint aiModel;
    [XmlAttribute("AIModel")]
    public uint AIModel
    {
        set
        {
            aiModel = value;
        }
        get
        {
            return aiModel;
        }
    }

    uint liveTime;
    [XmlAttribute("LiveTime")]
    public uint LiveTime
    {
        set
        {
            liveTime = value;
        }
        get
        {
            return liveTime;
        }
    }

    uint aiInterval;
    [XmlAttribute("AIInterval")]
    public uint AIInterval
    {
        set
        {
            aiInterval = value;
        }
        get
        {
            return aiInterval;
        }
    }

    uint moveTimer;
    [XmlAttribute("MoveTimer")]
    public uint MoveTimer
    {
        set
        {
            moveTimer = value;
        }
        get
        {
            return moveTimer;
        }
    }

    uint maxHP;
    [XmlAttribute("MaxHP")]
    public uint MaxHP
    {
        set
        {
            maxHP = value;
        }
        get
        {
            return maxHP;
        }
    }

    /// <summary>
    /// The attribute name is all capitals, MAXMP, unlike MaxHP above. XML names are case-sensitive,
    /// so the file must use that exact spelling.
    /// </summary>
    uint maxMP;
    [XmlAttribute("MAXMP")]
    public uint MaxMP
    {
        set
        {
            maxMP = value;
        }
        get
        {
            return maxMP;
        }
    }

    uint attackSpeed;
    [XmlAttribute("AttackSpeed")]
    public uint AttackSpeed
    {
        set
        {
            attackSpeed = value;
        }
        get
        {
            return attackSpeed;
        }
    }

    uint armor;
    [XmlAttribute("Armor")]
    public uint Armor
    {
        set
        {
            armor = value;
        }
        get
        {
            return armor;
        }
    }

    uint magicDefence;
    /// <summary>
    /// The XML attribute Resist loads into MagicDefence. In the same way, the Elc_ attributes below
    /// fill the Magic-named properties.
    /// </summary>
    [XmlAttribute("Resist")]
    public uint MagicDefence
    {
        set
        {
            magicDefence = value;
        }
        get
        {
            return magicDefence;
        }
    }

    uint hpRecoverSpeed;
    [XmlAttribute("HPRecoverSpeed")]
    public uint HPRecoverSpeed
    {
        set
        {
            hpRecoverSpeed = value;
        }
        get
        {
            return hpRecoverSpeed;
        }
    }

    uint phyAttack;
    [XmlAttribute("Phy_Attack")]
    public uint PhyAttack
    {
        set
        {
            phyAttack = value;
        }
        get
        {
            return phyAttack;
        }
    }

    uint magicAttack;
    [XmlAttribute("Elc_Attack")]
    public uint MagicAttack
    {
        set
        {
            magicAttack = value;
        }
        get
        {
            return magicAttack;
        }
    }

    uint atkHit;
    [XmlAttribute("Atk_Hit")]
    public uint AtkHit
    {
        set
        {
            atkHit = value;
        }
        get
        {
            return atkHit;
        }
    }

    uint dodge;
    [XmlAttribute("Atk_Dodge")]
    public uint Dodge
    {
        set
        {
            dodge = value;
        }
        get
        {
            return dodge;
        }
    }

    uint atkCri;
    [XmlAttribute("Atk_Cri")]
    public uint AtkCri
    {
        set
        {
            atkCri = value;
        }
        get
        {
            return atkCri;
        }
    }

    /// <summary>
    /// Unlike the other attack values this is a float, so fractional values in the file are kept as
    /// written.
    /// </summary>
    float atkCriPower;
    [XmlAttribute("Atk_CriPower")]
    public float AtkCriPower
    {
        set
        {
            atkCriPower = value;
        }
        get
        {
            return atkCriPower;
        }
    }

    uint phyFloatValue;
    [XmlAttribute("Phy_FloatValue")]
    public uint PhyFloatValue
    {
        set
        {
            phyFloatValue = value;
        }
        get
        {
            return phyFloatValue;
        }
    }

    uint magicFloatValue;
    [XmlAttribute("Elc_FloatValue")]
    public uint MagicFloatValue
    {
        set
        {
            magicFloatValue = value;
        }
        get
        {
            return magicFloatValue;
        }
    }

    uint magicReduce;
    [XmlAttribute("Elc_Reduce")]
    public uint MagicReduce
    {
        set
        {
            magicReduce = value;
        }
        get
        {
            return magicReduce;
        }
    }

    uint phyReduce;
    [XmlAttribute("Phy_Reduce")]
    public uint PhyReduce
    {
        set
        {
            phyReduce = value;
        }
        get
        {
            return phyReduce;
        }
    }

    uint magicRebound;
    [XmlAttribute("Elc_Rebound")]
    public uint MagicRebound
    {
        set
        {
            magicRebound = value;
        }
        get
        {
            return magicRebound;
        }
    }

    uint phyRebound;
    [XmlAttribute("Phy_Rebound")]
    public uint PhyRebound
    {
        set
        {
            phyRebound = value;
        }
        get
        {
            return phyRebound;
        }
    }

    uint atkTen;
    [XmlAttribute("Atk_Ten")]
    public uint AtkTen
    {
        set
        {
            atkTen = value;
        }
        get
        {
            return atkTen;
        }
    }

    int campName;
    /// <summary>
    /// The attribute name ends with two underscores, and the file must match it exactly or the
    /// value stays 0.
    /// </summary>
    [XmlAttribute("CampName__")]
    public int CampName
    {
        set
        {
            campName = value;
        }

        get
        {
            return campName;
        }
    }

    int canBeAttacked;
    /// <summary>
    /// The attribute is named CanntBeAttacked but loads into CanBeAttacked with no inversion, so
    /// the number is stored exactly as the file gives it under that name.
    /// </summary>
    [XmlAttribute("CanntBeAttacked")]
    public int CanBeAttacked
    {
        set
        {
            canBeAttacked = value;
        }
        get
        {
            return canBeAttacked;
        }
    }

    /// <summary>
    /// FarFight and NearFight are separate unsigned values, and nothing here enforces that only one
    /// of them is set.
    /// </summary>
    uint farFight;
    [XmlAttribute("FarFight")]
    public uint FarFight
    {
        set
        {
            farFight = value;
        }
        get
        {
            return farFight;
        }
    }

    uint nearFight;
    [XmlAttribute("NearFight")]
    public uint NearFight
    {
        set
        {
            nearFight = value;
        }
        get
        {
            return nearFight;
        }
    }

    uint race;
    [XmlAttribute("Race")]
    public uint Race
    {
        set
        {
            race = value;
        }
        get
        {
            return race;
        }
    }

    uint kind;
    [XmlAttribute("Kind")]
    public uint Kind
    {
        set
        {
            kind = value;
        }
        get
        {
            return kind;
        }
    }

    int functionTag;
    [XmlAttribute("FunctionTag")]
    public int FunctionTag
    {
        set
        {
            functionTag = value;
        }

        get
        {
            return functionTag;
        }
    }

    string strPlace;
    [XmlAttribute("strPlace")]
    public string StrPlace
    {
        set
        {
            strPlace = value;
        }
        get
        {
            return strPlace;
        }
    }

    uint npcFaceID;
    [XmlAttribute("NpcFaceID")]
    public uint NpcFaceID
    {
        set
        {
            npcFaceID = value;
        }

        get
        {
            return npcFaceID;
        }
    }

    int displayStar;
    [XmlAttribute("DisplayStar")]
    public int DisplayStar
    {
        set
        {
            displayStar = value;
        }
        get
        {
            return displayStar;
        }
    }

    int badGuyCanTouch;
    [XmlAttribute("BadGuyCanTouch")]
    public int BadGuyCanTouch
    {
        set
        {
            badGuyCanTouch = value;
        }
        get
        {
            return badGuyCanTouch;
        }
    }

    /// <summary>
    /// newQuestNpc, BadGuyCanTouch and DisplayStar are plain ints. Any flag meaning they carry is
    /// left to the code that reads them.
    /// </summary>
    int newQuestNpc;
    [XmlAttribute("newQuestNpc")]
    public int NewQuestNpc
    {
        set
        {
            newQuestNpc = value;
        }
        get
        {
            return newQuestNpc;
        }
    }

    int autoStopDelay;
    [XmlAttribute("AutoStopDelay")]
    public int AutoStopDelay
    {
        set
        {
            autoStopDelay = value;
        }
        get
        {
            return autoStopDelay;
        }
    }

    string headName;
    /// <summary>
    /// The XML attribute NameHeadChar fills HeadName as text; it stays null when the attribute is
    /// missing.
    /// </summary>
    [XmlAttribute("NameHeadChar")]
    public string HeadName
    {
        set
        {
            headName = value;
        }
        get
        {
            return headName;
        }
    }

    /// <summary>
    /// The four Resist_ values are floats read as written. Nothing here clamps them to a range such
    /// as 0 to 1.
    /// </summary>
    float resistSlow;
    [XmlAttribute("Resist_Slow")]
    public float ResistSlow
    {
        set
        {
            resistSlow = value;
        }
        get
        {
            return resistSlow;
        
        }
    }

    float resistBreak;
    [XmlAttribute("Resist_Break")]
    public float ResistBreak
    {
        set
        {
            resistBreak = value;
        }
        get
        {
            return resistBreak;
        }
    }

    float resistSilence;
    [XmlAttribute("Resist_Silence")]
    public float ResistSilence
    {
        set
        {
            resistSilence = value;
        }
        get
        {
            return resistSilence;
        }
    }

    float resistMove;
    [XmlAttribute("Resist_Move")]
    public float ResistMove
    {
        set
        {
            resistMove = value;
        }
        get
        {
            return resistMove;
        }
    }

    /// <summary>
    /// CanMove is an int, not a bool, so the file holds a number here rather than true or false.
    /// </summary>
    int canMove;
    [XmlAttribute("CanMove")]
    public int CanMove
    {
        set
        {
            canMove = value;
        }
        get
        {
            return canMove;
        }
    }

    float nameOffset;
    [XmlAttribute("NameOffset")]
    public float NameOffset
    {
        set
        {
            nameOffset = value;
        }
        get
        {
            return nameOffset;
        }
    }

    /// <summary>
    /// The sound names are kept as strings and are null when an NPC omits the attribute.
    /// </summary>
    string atkSound;
    [XmlAttribute("AtkSound")]
    public string AtkSound
    {
        set
        {
            atkSound = value;
        }
        get
        {
            return atkSound;
        }
    }

    string hurtSound;
    [XmlAttribute("HurtSound")]
    public string HurtSound
    {
        set
        {
            hurtSound = value;
        }
        get
        {
            return hurtSound;
        }
    }

    string deathSound;
    [XmlAttribute("DeathSound")]
    public string DeathSound
    {
        set
        {
            deathSound = value;
        }
        get
        {
            return deathSound;
        }
    }
    
}


[XmlRoot("SkillSet")]
public class NPCSkillSet
{
    /// <summary>
    /// There is one NPCSkill per Skill child. Each rate is a float, and nothing here checks that
    /// the rates add up to any total.
    /// </summary>
    [XmlElement("Skill")]
    public List<NPCSkill> skills = new List<NPCSkill>();
}

[XmlRoot("Skill")]
public class NPCSkill
{
    /// <summary>
    /// ID and Level are signed ints here, while the pet skill records use uint, so moving values
    /// between the two needs a cast.
    /// </summary>
    int id;
    [XmlAttribute("id")]
    public int ID
    {
        set
        {
            id = value;
        }

        get
        {
            return id;
        }
    }

    int level;
    [XmlAttribute("level")]
    public int Level
    {
        set
        {
            level = value;
        }

        get
        {
            return level;
        }
    }

    float rate;
    [XmlAttribute("rate")]
    public float Rate
    {
        set
        {
            rate = value;
        }
        get
        {
            return rate;
        }
    }
    
}


[XmlRoot("TalkContent")]
public class NPCTalkConfig
{
    /// <summary>
    /// The elements are named Content__ with two trailing underscores. Each one wraps a single int
    /// attribute, content__, so a talk list holds numbers rather than text.
    /// </summary>
    [XmlElement("Content__")]
    public List<TalkContent> talkContent = new List<TalkContent>(); 
}

[XmlRoot("Content__")]
public class TalkContent
{
    int content;
    [XmlAttribute("content__")]
    public int Content
    {
        set
        {
            content = value;
        }
        get
        {
            return content;
        }
    }
}

[XmlRoot("CheckShowByVar")]
public class CheckShowByVar
{
    /// <summary>
    /// This stays null when the CheckShowByVar element has no checkvar child, because it has no
    /// initializer.
    /// </summary>
    [XmlElement("checkvar")]
    public CheckVar checkvar;
}

[XmlRoot("checkvar")]
public class CheckVar
{
    /// <summary>
    /// The private field is declared as String and the property as string; both are the same
    /// System.String type.
    /// </summary>
    String name;
    [XmlAttribute("name")]
    public string Name
    {
        set
        {
            name = value;
        }
        get
        {
            return name;
        }
    }

    /// <summary>
    /// The XML attribute var is read as text, and no parsing to a number happens here.
    /// </summary>
    string _value;
    [XmlAttribute("var")]
    public string _Value
    {
        set
        {
            _value = value;
        }
        get
        {
            return _value;
        }
    }
}

[XmlRoot("SceneInfo_Clinet")]
public class SceneInfo_Clinet
{
    /// <summary>
    /// The client root uses the client walk type for its WalkSetting element, while the server root
    /// maps the same element name to a different type.
    /// </summary>
    [XmlElement("WalkSetting")]
    public WalkSetting_Clinet walkSetting = new WalkSetting_Clinet();    
}

[XmlRoot("WalkSetting")]
public class WalkSetting_Clinet
{
    [XmlAttribute("SceneHeight")]
    public int SceneHeight;

    [XmlAttribute("SceneWidth")]
    public int SceneWidth;

    [XmlAttribute("GridSize")]
    public float GridSize;

    [XmlAttribute("TopLeft_X")]
    public float TopLeft_X;

    [XmlAttribute("TopLeft_Y")]
    public float TopLeft_Y;
    [XmlAttribute("TopLeft_Z")]
    public float TopLeft_Z;

    /// <summary>
    /// With XmlElement on a list of floats, each HeightInfo element holds one number, appended in
    /// file order. Nothing here checks the count against SceneWidth or SceneHeight.
    /// </summary>
    [XmlElement("HeightInfo")]
    public List<float> HeightInfo = new List<float>();
}

[XmlRoot("SceneInfo_Server")]
public class SceneInfo_Server
{
    /// <summary>
    /// MapID is read from an attribute on the root element itself, not from WalkSetting.
    /// </summary>
    [XmlAttribute("MapID")]
    public int MapID;

    /// <summary>
    /// This is initialized, so a server scene file without a WalkSetting element still yields a
    /// non-null object.
    /// </summary>
    [XmlElement("WalkSetting")]
    public WalkSetting_Server walkSetting = new WalkSetting_Server();  
}
