/// <summary>
/// Defines message classes for region entry, movement and position updates, experience and level
/// changes, hotkey results, state and equipment changes, quest and talk dialogs, and lists of
/// nearby entities. Each class passes a fixed number to MSGS2C_BASEMSG or MSGLOGIC2C, and the
/// movement and quest families add a byte subtype through MSGS2C_NEWMOVE and MSGS2C_NEWROLEQUEST.
/// Fields carry MemberAttribute indices, and a count field's attribute names the array it belongs
/// to. Element classes such as RewardBasic, RewardInfo, QuestInfo and AroundRole number their own
/// fields from 0. Constructors zero scalars and leave most arrays null.
/// </summary>
public class MSGS2C_RGNENTER : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nMapID;
    [MemberAttribute(1)]
    public int nMapResID;
    [MemberAttribute(2)]
    public int nRegionID;
    [MemberAttribute(3)]
    public int nRegionResID;
    [MemberAttribute(4)]
    public int nMaxLevelControl;
    /// <summary>
    /// Position is given only as fX and fZ floats; this message has no height field.
    /// </summary>
    [MemberAttribute(5)]
    public float fX;
    [MemberAttribute(6)]
    public float fZ;
    [MemberAttribute(7)]
    public uint usage;
    [MemberAttribute(8)]
    public byte occupationcountry;
    [MemberAttribute(9)]
    public int dir;
    [MemberAttribute(10)]
    public int mindis;
    [MemberAttribute(11)]
    public int cHAngle;
    [MemberAttribute(12)]
    public int cVAngle;
    [MemberAttribute(13)]
    public int loginType;

    /// <summary>
    /// Number 3 on MSGS2C_BASEMSG; every field is zeroed, so a fresh instance holds map 0 at
    /// coordinates 0, 0.
    /// </summary>
    public MSGS2C_RGNENTER() : base(3)
    {
        nMapID = 0;
        nMapResID = 0;
        nRegionID = 0;
        nRegionResID = 0;
        nMaxLevelControl = 0;
        fX = 0.0f;
        fZ = 0.0f;
        usage = 0;
        occupationcountry = 0;
        dir = 0;
        mindis = 0;
        cHAngle = 0;
        cVAngle = 0;
        loginType = 0;
    }
};

public class MSGS2C_NEWMOVE : MSGLOGIC2C
{
    [MemberAttribute(0)]
    public byte byType;

    public MSGS2C_NEWMOVE() : this((byte)0)
    {
    }

    /// <summary>
    /// Movement family: code 4 goes to MSGLOGIC2C and byType holds the subtype; subclasses pass 1
    /// (shape move), 2 (stop), 7 (teleport), and 8 and 12 (the blocked-down pair).
    /// </summary>
    public MSGS2C_NEWMOVE(byte type) : base(4)
    {
        byType = type;
    }
}

public class MSGS2C_PLAYERLEVELUP : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public uint nPlayerID;
    [MemberAttribute(1)]
    public byte ucChangeLevel;
    /// <summary>
    /// The three experience totals are unsigned 64-bit, so they cannot hold negative values.
    /// </summary>
    [MemberAttribute(2)]
    public ulong unExp;
    [MemberAttribute(3)]
    public ulong unPrvExp;
    [MemberAttribute(4)]
    public ulong unNextExp;
    [MemberAttribute(5)]
    public ushort usBaseMaxHp;
    [MemberAttribute(6)]
    public ushort usBaseMaxMp;

    public MSGS2C_PLAYERLEVELUP() : base(23)
    {
        nPlayerID = 0;
        ucChangeLevel = 0;
        unExp = 0;
        unPrvExp = 0;
        unNextExp = 0;
        usBaseMaxHp = 0;
        usBaseMaxMp = 0;
    }
};

public class MSGS2C_ADDPLAYEREXP : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public ulong unExp;
    /// <summary>
    /// Unlike the ulong unExp, these amounts are signed int, so negative values can be represented.
    /// </summary>
    [MemberAttribute(1)]
    public int AddExp;
    [MemberAttribute(2)]
    public int OExp;
    [MemberAttribute(3)]
    public int punishExp;
    [MemberAttribute(4)]
    public int OExpType;

    public MSGS2C_ADDPLAYEREXP() : base(22)
    {
        unExp = 0;
        AddExp = 0;
        OExp = 0;
        punishExp = 0;
        OExpType = 0;
    }
};

public class MSGS2C_LOGIC2C_SHAPEMOVE : MSGS2C_NEWMOVE
{
    [MemberAttribute(0)]
    public int nTargetType;
    [MemberAttribute(1)]
    public int nTargetID;
    [MemberAttribute(2)]
    public float fStartX;
    [MemberAttribute(3)]
    public float fStartZ;
    [MemberAttribute(4)]
    public float fFaceDir;
    [MemberAttribute(5)]
    public float fMoveDir;
    /// <summary>
    /// unTime is ulong here and in the stop message but uint in MSGS2C_MOVESTEP and
    /// MSGS2C_FORCEMOVE, so copying between them needs a cast and can lose values above the uint
    /// range.
    /// </summary>
    [MemberAttribute(6)]
    public ulong unTime;
    [MemberAttribute(7)]
    public int nMoveType;

    public MSGS2C_LOGIC2C_SHAPEMOVE() : base(1)
    {
        nTargetType = 0;
        nTargetID = 0;
        fStartX = 0.0f;
        fStartZ = 0.0f;
        fFaceDir = 0.0f;
        fMoveDir = 0.0f;
        unTime = 0;
        nMoveType = 0;
    }
};

public class MSGS2C_LOGIC2CSHAPEBLOCKEDDOWN : MSGS2C_NEWMOVE
{
    [MemberAttribute(0)]
    public int nType;
    [MemberAttribute(1)]
    public int nID;
    [MemberAttribute(2)]
    public float fDestX;
    [MemberAttribute(3)]
    public float fDestZ;

    public MSGS2C_LOGIC2CSHAPEBLOCKEDDOWN() : base(8)
    {
        nType = 0;
        nID = 0;
        fDestX = 0.0f;
        fDestZ = 0.0f;
    }
};

public class MSGS2C_LOGIC2CSHAPENEWBLOCKEDDOWN : MSGS2C_NEWMOVE
{
    [MemberAttribute(0)]
    public int nType;
    [MemberAttribute(1)]
    public int nID;
    [MemberAttribute(2)]
    public float fDestX;
    [MemberAttribute(3)]
    public float fDestZ;
    /// <summary>
    /// Same fields as the blocked-down message with subtype 8, with nPosType appended at index 4;
    /// this one is subtype 12.
    /// </summary>
    [MemberAttribute(4)]
    public int nPosType;

    public MSGS2C_LOGIC2CSHAPENEWBLOCKEDDOWN() : base(12)
    {
        nType = 0;
        nID = 0;
        fDestX = 0.0f;
        fDestZ = 0.0f;
        nPosType = 0;
    }
};

public class MSGS2C_LOGIC2C_SHAPEMOVE_STOP : MSGS2C_NEWMOVE
{
    [MemberAttribute(0)]
    public int nTargetType;
    [MemberAttribute(1)]
    public int nTargetID;
    [MemberAttribute(2)]
    public float fEndX;
    [MemberAttribute(3)]
    public float fEndZ;
    [MemberAttribute(4)]
    public ulong unTime;

    public MSGS2C_LOGIC2C_SHAPEMOVE_STOP() : base(2)
    {
        nTargetType = 0;
        nTargetID = 0;
        fEndX = 0.0f;
        fEndZ = 0.0f;
        unTime = 0;
    }
};

public class MSGS2C_LOGIC2C_SHAPE_TELEPORT : MSGS2C_NEWMOVE
{
    [MemberAttribute(0)]
    public int nType;
    [MemberAttribute(1)]
    public int nID;
    [MemberAttribute(2)]
    public float fDestX;
    [MemberAttribute(3)]
    public float fDestZ;

    /// <summary>
    /// Teleport (subtype 7) has the same four fields as the blocked-down message and differs only
    /// by its subtype.
    /// </summary>
    public MSGS2C_LOGIC2C_SHAPE_TELEPORT() : base(7)
    {
        nType = 0;
        nID = 0;
        fDestX = 0.0f;
        fDestZ = 0.0f;
    }
};

public class MSGS2C_SETHOTKEY : MSGS2C_BASEMSG
{
    /// <summary>
    /// cResult is signed, unlike the index and key value, so results below zero fit.
    /// </summary>
    [MemberAttribute(0)]
    public sbyte cResult;
    [MemberAttribute(1)]
    public byte ucIndex;
    [MemberAttribute(2)]
    public uint unKeyVal;

    public MSGS2C_SETHOTKEY() : base(46)
    {
        cResult = 0;
        ucIndex = 0;
        unKeyVal = 0;
    }
};

public class MSGS2C_CLEARHOTKEY : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public sbyte cResult;
    [MemberAttribute(1)]
    public byte ucIndex;

    public MSGS2C_CLEARHOTKEY() : base(47)
    {
        cResult = 0;
        ucIndex = 0;
    }
};

public class MSGS2C_CHANGESTATE : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nTargetType;
    [MemberAttribute(1)]
    public int nTargetID;
    [MemberAttribute(2)]
    public int nState;
    [MemberAttribute(3)]
    public int nTime;

    public MSGS2C_CHANGESTATE() : base(14)
    {
        nTargetType = 0;
        nTargetID = 0;
        nState = 0;
        nTime = 0;
    }
};

public class MSGS2C_CHANGEPLAYEREQ : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nPlayerID;
    [MemberAttribute(1)]
    public int nPos;
    [MemberAttribute(2)]
    public int nGoodLevel;
    [MemberAttribute(3)]
    public int nGoodIndex;
    [MemberAttribute(4)]
    public byte ucMount;
    [MemberAttribute(5, "data")]
    public int num;
    [MemberAttribute(6)]
    public byte[] data;

    public MSGS2C_CHANGEPLAYEREQ() : base(38)
    {
        nPlayerID = 0;
        nPos = 0;
        nGoodLevel = 0;
        nGoodIndex = 0;
        ucMount = 0;
        num = 0;
    }
};

public class MSGS2C_NEWROLEQUEST : MSGLOGIC2C
{
    [MemberAttribute(0)]
    public byte msgtype;

    /// <summary>
    /// Quest family with code 23; here the parameterless constructor sets the code and leaves
    /// msgtype at 0, and the byte constructor chains to it and then stores the subtype. This is the
    /// reverse of the other families' chaining, with the same result.
    /// </summary>
    public MSGS2C_NEWROLEQUEST() : base(23)
    {
    }

    public MSGS2C_NEWROLEQUEST(byte type) : this()
    {
        msgtype = type;
    }
};

public class MSGS2C_PLAYERNPCQUESTINFO : MSGS2C_NEWROLEQUEST
{
    /// <summary>
    /// npcname has the size argument 128 and is never set in the constructor, so it is null until
    /// assigned.
    /// </summary>
    [MemberAttribute(0, 128)]
    public string npcname;
    [MemberAttribute(1)]
    public int talk;
    [MemberAttribute(2)]
    public uint npcID;
    /// <summary>
    /// num is a uint whose attribute names QuestData, which links the count to that array; they
    /// start as 0 and null.
    /// </summary>
    [MemberAttribute(3, "QuestData")]
    public uint num;
    [MemberAttribute(4)]
    public QuestInfo[] QuestData;

    public MSGS2C_PLAYERNPCQUESTINFO() : base(1)
    {
        num = 0;
        npcID = 0;
    }
};

public class MSGS2C_QUESTDETAIL : MSGS2C_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public uint groupID;
    [MemberAttribute(1)]
    public uint questID;
    [MemberAttribute(2)]
    public int _name;
    [MemberAttribute(3)]
    public byte _level;
    [MemberAttribute(4)]
    public byte _type;
    [MemberAttribute(5)]
    public byte _state;
    [MemberAttribute(6)]
    public byte _done;
    [MemberAttribute(7)]
    public byte _total;
    [MemberAttribute(8)]
    public int _desc;
    [MemberAttribute(9)]
    public int _dist;
    [MemberAttribute(10)]
    public int _tip;
    [MemberAttribute(11)]
    public int _cannotshelltalk;
    [MemberAttribute(12)]
    public int _canshelltalk;
    /// <summary>
    /// The attribute's 6 matches the constructor's new RewardBasic[6]; because RewardBasic is a
    /// class, the six slots are null references until each is created.
    /// </summary>
    [MemberAttribute(13,6)]
    public RewardBasic[] rewardBasic;
    [MemberAttribute(14)]
    public byte _choosepay;
    [MemberAttribute(15)]
    public uint npcID;
    /// <summary>
    /// Unlike rewardBasic, the rewards array is counted by num and the constructor does not
    /// allocate it.
    /// </summary>
    [MemberAttribute(16, "rewards")]
    public uint num;
    [MemberAttribute(17)]
    public RewardInfo[] rewards;

    public MSGS2C_QUESTDETAIL() : base(2)
    {
        groupID = 0;
        questID = 0;
        _level = 0;
        _type = 0;
        _state = 0;
        _done = 0;
        _total = 0;
        num = 0;
        npcID = 0;
        rewardBasic = new RewardBasic[6];
    }
}

/// <summary>
/// Element type for rewardBasic; its indices start at 0 and its empty constructor leaves _type and
/// _value at their default 0.
/// </summary>
public class RewardBasic
{
    [MemberAttribute(0)]
    public byte _type;
    [MemberAttribute(1)]
    public int _value;

    public RewardBasic()
    {
    }
}

public class RewardInfo
{
    /// <summary>
    /// _name has the same size argument 128 as the message strings and stays null, because the
    /// constructor assigns nothing.
    /// </summary>
    [MemberAttribute(0, 128)]
    public string _name;
    [MemberAttribute(1)]
    public uint num;
    [MemberAttribute(2)]
    public uint index;
    [MemberAttribute(3)]
    public uint isfix;
    [MemberAttribute(4)]
    public uint occupation;

    public RewardInfo()
    {
    }
}

public class QuestInfo
{
    [MemberAttribute(0)]
    public int name;
    [MemberAttribute(1)]
    public byte level;
    [MemberAttribute(2)]
    public byte type;
    [MemberAttribute(3)]
    public byte state;
    /// <summary>
    /// group and _quest are ushort here, while MSGS2C_QUESTDETAIL uses uint groupID and questID;
    /// ushort widens to uint implicitly, but the reverse needs a cast.
    /// </summary>
    [MemberAttribute(4)]
    public ushort group;
    [MemberAttribute(5)]
    public ushort _quest;
    [MemberAttribute(6)]
    public byte done;
    [MemberAttribute(7)]
    public byte _total;

    public QuestInfo()
    {
    }
}

public class MSGS2C_OPENNEWTALKBOX : MSGS2C_NEWROLEQUEST
{
    [MemberAttribute(0)]
    public int nScriptID;
    [MemberAttribute(1)]
    public int nNpcID;
    [MemberAttribute(2)]
    public byte ucStyle;
    [MemberAttribute(3)]
    public uint ucNPCtext;
    [MemberAttribute(4)]
    public uint _talk;
    /// <summary>
    /// _talkParams has the size argument 128 and remains null after construction, while the scalar
    /// fields and num are zeroed.
    /// </summary>
    [MemberAttribute(5, 128)]
    public string _talkParams;
    [MemberAttribute(6, "data")]
    public int num;
    [MemberAttribute(7)]
    public NewQuestInfo[] data;

    public MSGS2C_OPENNEWTALKBOX() : base(5)
    {
        nScriptID = 0;
        nNpcID = 0;
        ucStyle = 0;
        ucNPCtext = 0;
        _talk = 0;
        num = 0;
    }
};

public class MSGS2C_SETSPEED : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nTragType;
    [MemberAttribute(1)]
    public int nTragetID;
    [MemberAttribute(2)]
    public float fSpeed;

    public MSGS2C_SETSPEED() : base(60)
    {
        nTragType = 0;
        nTragetID = 0;
        fSpeed = 0.0f;
    }
}

public class MSGS2C_ADDSHAPEINDEXARROUND : MSGS2C_BASEMSG
{
    /// <summary>
    /// num comes first and its attribute names data, with the sbyte type declared between them; the
    /// indices used are 0, 1 and 3.
    /// </summary>
    [MemberAttribute(0, "data")]
    public uint num;
    [MemberAttribute(1)]
    public sbyte type;
    [MemberAttribute(3)]
    public AroundRole[] data;

    public MSGS2C_ADDSHAPEINDEXARROUND() : base(118)
    {
        num = 0;
        type = 0;
    }
};

public class AroundRole
{
    [MemberAttribute(0)]
    public uint type;
    [MemberAttribute(1)]
    public uint id;

    public AroundRole()
    {

    }

    /// <summary>
    /// Two roles are equal only when both type and id match, e.g. {type 1, id 7} equals {1, 7} but
    /// not {2, 7}. The argument is cast directly to AroundRole, so a null argument throws
    /// NullReferenceException and any other type throws InvalidCastException instead of returning
    /// false.
    /// </summary>
    public override bool Equals(object st)
    {
        if (type == ((AroundRole)st).type && id == ((AroundRole)st).id) return true;
        return false;
    }
}

public class MSGS2C_MOVESTEP : MSGS2C_BASEMSG
{
    /// <summary>
    /// Here the target ID comes before the target type at indices 0 and 1, the opposite order from
    /// MSGS2C_SETPOS, MSGS2C_FORCEMOVE and MSGS2C_CHANGEDIR.
    /// </summary>
    [MemberAttribute(0)]
    public int nTargetID;
    [MemberAttribute(1)]
    public int nTargType;
    [MemberAttribute(2)]
    public float fStartX;
    [MemberAttribute(3)]
    public float fStartZ;
    [MemberAttribute(4)]
    public float fDestX;
    [MemberAttribute(5)]
    public float fDestZ;
    [MemberAttribute(6)]
    public byte cValidate;
    [MemberAttribute(7)]
    public byte cAction;
    [MemberAttribute(8)]
    public uint unTime;

    public MSGS2C_MOVESTEP() : base(13)
    {
        nTargetID = 0;
        nTargType = 0;
        fStartX = 0.0f;
        fStartZ = 0.0f;
        fDestX = 0.0f;
        fDestZ = 0.0f;
        cValidate = 0;
        cAction = 0;
        unTime = 0;
    }
}

public class MSGS2C_SETPOS : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nTargType;
    [MemberAttribute(1)]
    public int nTargetID;
    /// <summary>
    /// nPosX and nPosZ are floats despite their n prefix.
    /// </summary>
    [MemberAttribute(2)]
    public float nPosX;
    [MemberAttribute(3)]
    public float nPosZ;
    [MemberAttribute(4)]
    public int nUseGoods;

    public MSGS2C_SETPOS() : base(11)
    {
        nTargType = 0;
        nTargetID = 0;
        nPosX = 0.0f;
        nPosZ = 0.0f;
        nUseGoods = 0;
    }
}

public class MSGS2C_FORCEMOVE : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nTargType;
    [MemberAttribute(1)]
    public int nTargetID;
    [MemberAttribute(2)]
    public float fStartX;
    /// <summary>
    /// This message names its second coordinate Y where the other movement messages use Z.
    /// </summary>
    [MemberAttribute(3)]
    public float fStartY;
    [MemberAttribute(4)]
    public float fDestX;
    [MemberAttribute(5)]
    public float fDestY;
    [MemberAttribute(6)]
    public uint unTime;
    [MemberAttribute(7)]
    public byte moveIM;

    public MSGS2C_FORCEMOVE() : base(12)
    {
        nTargType = 0;
        nTargetID = 0;
        fStartX = 0.0f;
        fStartY = 0.0f;
        fDestX = 0.0f;
        fDestY = 0.0f;
        unTime = 0;
        moveIM = 0;
    }
}

public class MSGS2C_CHANGEDIR : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public int nTargType;
    [MemberAttribute(1)]
    public int nTargetID;
    [MemberAttribute(2)]
    public float nDir;

    public MSGS2C_CHANGEDIR() : base(10)
    {
        nTargType = 0;
        nTargetID = 0;
        nDir = 0.0f;
    }
}

public class MSGS2C_PLAYERDATAANSWER : MSGS2C_BASEMSG
{
    [MemberAttribute(0)]
    public uint dwCharID;
    [MemberAttribute(1, "data")]
    public int num;
    [MemberAttribute(2)]
    public byte[] data;

    /// <summary>
    /// The constructor is private, so code outside the class cannot create an instance with new; it
    /// passes number 0 to MSGS2C_BASEMSG.
    /// </summary>
    private MSGS2C_PLAYERDATAANSWER()
        : base(0)
    {
        num = 0;
    }
}
