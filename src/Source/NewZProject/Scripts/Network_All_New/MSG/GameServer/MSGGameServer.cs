/// <summary>
/// Defines client-to-server request messages as plain classes whose public fields carry
/// MemberAttribute indices. Most groups follow one pattern: a group base passes a fixed group code
/// to MSGC2LOGIC and keeps a byte subtype, and each request in the group passes its own subtype up
/// through that base's byte constructor, so every request carries both numbers. Requests built on
/// MSGC2S_DAIMON, MSGC2S_BACKPACK, MSGC2S_WINGS and MSGC2S_MISC only pass a number to their base
/// constructor. The recharge messages instead set the byCmd and byParam fields they inherit from
/// NullUserCmd. Constructors zero scalar fields but never allocate array fields, so arrays stay
/// null until a caller assigns them.
/// </summary>
public class MSGC2S_DAIMON_EQUIP : MSGC2S_DAIMON
{
    /// <summary>
    /// MemberAttribute indices restart at 0 in each class rather than continuing from the fields
    /// the base class declares.
    /// </summary>
    [MemberAttribute(0)]
    public int id;

    /// <summary>
    /// Passes 1 as the number for the MSGC2S_DAIMON base; the sibling requests below pass 2 through
    /// 7, one distinct number each.
    /// </summary>
    public MSGC2S_DAIMON_EQUIP() : base(1)
    {
        id = 0;
    }
};

public class MSGC2S_DAIMON_UNEQUIP : MSGC2S_DAIMON
{
    [MemberAttribute(0)]
    public int id;

    public MSGC2S_DAIMON_UNEQUIP() : base(2)
    {
        id = 0;
    }
};

public class MSGC2S_DAIMON_BUYSPACE : MSGC2S_DAIMON
{
    /// <summary>
    /// Has no fields of its own, so only the number 3 given to the base tells it apart from the
    /// other daimon requests.
    /// </summary>
    public MSGC2S_DAIMON_BUYSPACE() : base(3)
    {
    }
};

public class MSGC2S_DAIMON_SETPROTECT : MSGC2S_DAIMON
{
    [MemberAttribute(0)]
    public int id;
    [MemberAttribute(1)]
    public byte state;

    public MSGC2S_DAIMON_SETPROTECT() : base(4)
    {
        id = 0;
        state = 0;
    }
};

public class MSGC2S_DAIMON_GET : MSGC2S_DAIMON
{
    [MemberAttribute(0)]
    public byte gettype;

    public MSGC2S_DAIMON_GET() : base(5)
    {
        gettype = 0;
    }
};

public class MSGC2S_DAIMON_COMPOSE : MSGC2S_DAIMON
{
    [MemberAttribute(0)]
    public int nMainID;
    /// <summary>
    /// The attribute names the data field, which links this count to that array by name; num keeps
    /// its default 0 and data stays null after construction, so both start empty.
    /// </summary>
    [MemberAttribute(1, "data")]
    public int num;
    [MemberAttribute(2)]
    public int[] data;

    public MSGC2S_DAIMON_COMPOSE() : base(6)
    {
        nMainID = 0;
    }
};

public class MSGC2S_DAIMON_EXCHANGE : MSGC2S_DAIMON
{
    [MemberAttribute(0)]
    public int nIndex;

    public MSGC2S_DAIMON_EXCHANGE() : base(7)
    {
        nIndex = 0;
    }
};

/// <summary>
/// Group base with code 14: MSGC2LOGIC receives 14 and msgtype holds the subtype; the parameterless
/// constructor chains to the byte overload with subtype 0.
/// </summary>
public class MSGC2S_REDUCE : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_REDUCE() : this((byte)0)
    {
    }

    /// <summary>
    /// Subclasses call this overload with their subtype, e.g. MSGC2S_REDUCE_BEGIN passes 2, which
    /// gives code 14 with msgtype 2.
    /// </summary>
    public MSGC2S_REDUCE(byte type) : base(14)
    {
        msgtype = type;
    }
};

public class MSGC2S_REDUCE_BEGIN : MSGC2S_REDUCE
{
    [MemberAttribute(0)]
    public int nGoodID;

    public MSGC2S_REDUCE_BEGIN() : base(2)
    {
        nGoodID = 0;
    }
};

public class MSGC2S_COUNTRY : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_COUNTRY() : this((byte)0)
    {
    }

    public MSGC2S_COUNTRY(byte type) : base(19)
    {
        msgtype = type;
    }
};

public class MSGC2S_COUNTRY_GETVAR : MSGC2S_COUNTRY
{
    [MemberAttribute(0)]
    public int countryid;
    /// <summary>
    /// szVarName carries the size argument 128 and is never assigned in the constructor, so it is
    /// null until set, unlike MSGC2S_CHANGENEWPETNAME, which starts its string as empty.
    /// </summary>
    [MemberAttribute(1, 128)]
    public string szVarName;

    /// <summary>
    /// Passes 19 as its subtype, so for this request both the group code and msgtype are 19.
    /// </summary>
    public MSGC2S_COUNTRY_GETVAR() : base(19)
    {
        countryid = 0;
    }
}

public class stUserRecharge : NullUserCmd
{
    public stUserRecharge()
    {
        // Writes 0x55 into the inherited byCmd; base constructors run first, so each subclass's
        // byParam assignment always follows this one.
        byCmd = 0x55;
    }
}

public class stUserRechargeAddOrder : stUserRecharge
{
    [MemberAttribute(0)]
    public byte platForm;
    [MemberAttribute(1)]
    public byte moneyID;

    public stUserRechargeAddOrder()
    {
        // Sub-command 1; the result, verify and state messages below use 2, 3 and 4 under the same
        // byCmd.
        byParam = 1;
        platForm = 0;
        moneyID = 0;
    }
};

public class stUserRechargeAddOrderResult : stUserRecharge
{
    [MemberAttribute(0)]
    public byte platForm;
    [MemberAttribute(1)]
    public byte moneyID;
    [MemberAttribute(2)]
    public uint orderID;

    public stUserRechargeAddOrderResult()
    {
        byParam = 2;
        platForm = 0;
        moneyID = 0;
        orderID = 0;
    }
};

public class stUserRechargeVerify : stUserRecharge
{
    [MemberAttribute(0)]
    public byte platForm;
    [MemberAttribute(1)]
    public uint orderID;
    [MemberAttribute(2, "data")]
    public int num;
    [MemberAttribute(3)]
    public byte[] data;

    public stUserRechargeVerify()
    {
        // The constructor sets num to 0 but never allocates the data byte array that num's
        // attribute names.
        byParam = 3;
        platForm = 0;
        orderID = 0;
        num = 0;
    }
};

public class stUserRechargeState : stUserRecharge
{
    [MemberAttribute(0)]
    public uint orderID;
    [MemberAttribute(1)]
    public byte state;

    public stUserRechargeState()
    {
        byParam = 4;
        orderID = 0;
        state = 0;
    }
};

public class MSGC2S_OPEN_REWARDPACKET : MSGC2S_BACKPACK
{
    /// <summary>
    /// Numbers 8, 9 and 10 go to the MSGC2S_BACKPACK base; of the three, only the single-pick
    /// request carries a good ID.
    /// </summary>
    public MSGC2S_OPEN_REWARDPACKET() : base(8)
    {
    }
};

public class MSGC2S_LOTTERYPACK_GETSINGLE : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public int nGoodID;

    public MSGC2S_LOTTERYPACK_GETSINGLE() : base(9)
    {
        nGoodID = 0;
    }
};

public class MSGC2S_LOTTERYPACK_GETALL : MSGC2S_BACKPACK
{
    public MSGC2S_LOTTERYPACK_GETALL() : base(10)
    {
    }
};

public class MSGC2S_WINGSILLUSION_REBUY : MSGC2S_WINGS
{
    [MemberAttribute(0)]
    public uint nIllusionID;

    /// <summary>
    /// Rebuy passes 4 and the plain illusion request passes 5; both carry only a uint illusion ID.
    /// </summary>
    public MSGC2S_WINGSILLUSION_REBUY() : base(4)
    {
        nIllusionID = 0;
    }
};

public class MSGC2S_WINGSILLUSION : MSGC2S_WINGS
{
    [MemberAttribute(0)]
    public uint nIllusionID;

    public MSGC2S_WINGSILLUSION() : base(5)
    {
        nIllusionID = 0;
    }
};


/// <summary>
/// Group with code 82; of its eight subtypes, only the appoint request (subtype 3) carries fields,
/// and the rest are told apart by subtype alone.
/// </summary>
public class MSGC2S_FVF : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_FVF() : this((byte)0)
    {
    }

    public MSGC2S_FVF(byte type) : base(82)
    {
        msgtype = type;
    }
};

public class MSGC2S_FVF_QUERYINFO : MSGC2S_FVF
{
    public MSGC2S_FVF_QUERYINFO() : base(1)
    {
    }
};

public class MSGC2S_FVF_QUERYMEMBERLIST : MSGC2S_FVF
{
    public MSGC2S_FVF_QUERYMEMBERLIST() : base(2)
    {
    }
};

public class MSGC2S_FVF_APPOINT : MSGC2S_FVF
{
    [MemberAttribute(0)]
    public uint playerID;
    [MemberAttribute(1)]
    public byte pos;

    public MSGC2S_FVF_APPOINT() : base(3)
    {
        playerID = 0;
        pos = 0;
    }
};

public class MSGC2S_FVF_WORSHIP : MSGC2S_FVF
{
    public MSGC2S_FVF_WORSHIP() : base(4)
    {
    }
};

public class MSGC2S_FVF_REWARDGIFT : MSGC2S_FVF
{
    public MSGC2S_FVF_REWARDGIFT() : base(5)
    {
    }
};

public class MSGC2S_FVF_LEAVECOPY : MSGC2S_FVF
{
    public MSGC2S_FVF_LEAVECOPY() : base(6)
    {
    }
};

public class MSGC2S_FVF_GOTOKINGCITY : MSGC2S_FVF
{
    public MSGC2S_FVF_GOTOKINGCITY() : base(7)
    {
    }
};

public class MSGC2S_FVF_LEFTTIME : MSGC2S_FVF
{
    public MSGC2S_FVF_LEFTTIME() : base(8)
    {
    }
}


public class MSGC2S_SUIT : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_SUIT(byte type) : base(83)
    {
        msgtype = type;
    }

    /// <summary>
    /// Same pattern as the other groups with code 83; the constructors are declared in the other
    /// order, which changes nothing because the parameterless one still chains with subtype 0.
    /// </summary>
    public MSGC2S_SUIT() : this((byte)0)
    {
    }
};

public class MSGC2S_SUIT_RECAST : MSGC2S_SUIT
{
    [MemberAttribute(0)]
    public uint nGoodID;

    public MSGC2S_SUIT_RECAST() : base(1)
    {
        nGoodID = 0;
    }
};



/// <summary>
/// Group with code 84, used by subtypes 1, 2 and 3 below.
/// </summary>
public class MSGC2S_PRE : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_PRE() : this((byte)0)
    {
    }

    public MSGC2S_PRE(byte type) : base(84)
    {
        msgtype = type;
    }
};

public class MSGC2S_PRE_GETCUMURECHARGEREWARD : MSGC2S_PRE
{
    [MemberAttribute(0)]
    public int nID;

    public MSGC2S_PRE_GETCUMURECHARGEREWARD() : base(1)
    {
        nID = 0;
    }
};

public class MSGC2S_MISC_TIPSUCCESS : MSGC2S_MISC
{
    [MemberAttribute(0)]
    public byte type;

    /// <summary>
    /// Belongs to the MSGC2S_MISC family with number 26, not to the MSGC2S_PRE group declared
    /// around it.
    /// </summary>
    public MSGC2S_MISC_TIPSUCCESS() : base(26)
    {
        type = 0;
    }
};

public class MSGC2S_PRE_SPECIALQUEST_GETREWARD : MSGC2S_PRE
{
    [MemberAttribute(0)]
    public int nID;
    [MemberAttribute(1)]
    public int nQuestID;

    public MSGC2S_PRE_SPECIALQUEST_GETREWARD() : base(2)
    {
        nID = 0;
        nQuestID = 0;
    }
};

public class MSGC2S_PRE_SPECIALQUEST_GETTOTALREWARD : MSGC2S_PRE
{
    [MemberAttribute(0)]
    public int nID;

    public MSGC2S_PRE_SPECIALQUEST_GETTOTALREWARD() : base(3)
    {
        nID = 0;
    }
};

public class MSGC2S_NEWPET : MSGC2LOGIC
{
    /// <summary>
    /// Fills the role msgtype has in the other groups under a different name; the group code is 85.
    /// </summary>
    [MemberAttribute(0)]
    public byte PET_MSGTYPE;

    /// <summary>
    /// The literal 0 is a constant that fits in a byte, so it converts implicitly and selects the
    /// byte overload.
    /// </summary>
    public MSGC2S_NEWPET()
        : this(0)
    {
    }

    public MSGC2S_NEWPET(byte utype)
        : base(85)
    {
        PET_MSGTYPE = utype;
    }
};

public class MSGC2S_QUESTNEWPETINFO : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;

    public MSGC2S_QUESTNEWPETINFO()
        : base(1)
    {
        nPetID = 0;
    }
}

public class MSGC2S_NEWDELPET : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;

    public MSGC2S_NEWDELPET()
        : base(2)
    {
        nPetID = 0;
    }
};

public class MSGC2S_PUTOUTPET : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public int nOpt;
    /// <summary>
    /// The attribute gives pos a size argument of 5, but the constructor does not allocate the
    /// array, so it is null until assigned.
    /// </summary>
    [MemberAttribute(1, 5)]
    public uint[] pos;

    public MSGC2S_PUTOUTPET()
        : base(3)
    {
        nOpt = 0;
    }
};

public class MSGC2S_CHANGENEWPETNAME : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;
    [MemberAttribute(1, 128)]
    public string szPetName;

    public MSGC2S_CHANGENEWPETNAME()
        : base(4)
    {
        szPetName = string.Empty;
        nPetID = 0;
    }
};

public class MSGC2S_SHOWPETLEVELINFO : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;
    /// <summary>
    /// Size argument 8, as in MSGC2S_PETLEVELUP and MSGC2S_PETRANKUP; none of these constructors
    /// allocate the array.
    /// </summary>
    [MemberAttribute(1,8)]
    public uint[] nDEPetID;

    public MSGC2S_SHOWPETLEVELINFO()
        : base(5)
    {
        nPetID = 0;
    }
};

public class MSGC2S_PETLEVELUP : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;
    [MemberAttribute(1, 8)]
    public uint[] nDEPetID;

    public MSGC2S_PETLEVELUP()
        : base(6)
    {
        nPetID = 0;
    }
};

public class MSGC2S_PETEVOLUTION : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;

    public MSGC2S_PETEVOLUTION()
        : base(7)
    {
        nPetID = 0;
    }
};

public class MSGC2S_PETRANKUP : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;
    [MemberAttribute(1,8)]
    public uint[] PetList;

    public MSGC2S_PETRANKUP()
        : base(8)
    {
        nPetID = 0;
    }
};

public class MSGC2S_PETEXPAND : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public int nDestCell;

    public MSGC2S_PETEXPAND()
        : base(9)
    {
        nDestCell = 0;
    }
};

public class MSGC2S_PETSKILLRECAST : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;
    [MemberAttribute(1)]
    public uint nOldSkillID;
    [MemberAttribute(2)]
    public uint nRecastType;
    [MemberAttribute(3)]
    public uint nSkillType;

    /// <summary>
    /// Subtypes in this group do not follow declaration order: recast is 13, its confirmation is 16
    /// and the stone request is 10.
    /// </summary>
    public MSGC2S_PETSKILLRECAST()
        : base(13)
    {
        nPetID = 0;
        nOldSkillID = 0;
        nRecastType = 0;
        nSkillType = 0;
    }
}

public class MSGC2S_PETSKILLRECASTSURE : MSGC2S_NEWPET
{
    public MSGC2S_PETSKILLRECASTSURE()
        : base(16)
    {
    }
}

public class MSGC2S_DEVOURSTONE : MSGC2S_NEWPET
{
    [MemberAttribute(0)]
    public uint nPetID;
    [MemberAttribute(1, "data")]
    public int num;
    /// <summary>
    /// RunesInfo elements, counted by num through the attribute's link by name; both start as 0 and
    /// null.
    /// </summary>
    [MemberAttribute(2)]
    public RunesInfo[] data;

    public MSGC2S_DEVOURSTONE()
        : base(10)
    {
        nPetID = 0;
        num = 0;
    }
};

/// <summary>
/// Group with code 49; the requests below use subtypes 3, 4 and 5.
/// </summary>
public class MSGC2S_SIGN : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_SIGN() : this((byte)0)
    {
    }

    public MSGC2S_SIGN(byte type) : base(49)
    {
        msgtype = type;
    }
}

public class MSGC2S_MONTHSIGH_GETINFO : MSGC2S_SIGN
{
    public MSGC2S_MONTHSIGH_GETINFO() : base(3)
    {
    }
}

public class MSGC2S_MONTHSIGN_DO : MSGC2S_SIGN
{
    [MemberAttribute(0)]
    public byte ucType;

    public MSGC2S_MONTHSIGN_DO() : base(4)
    {
        ucType = 0;
    }
};

public class MSGC2S_MONTHSIGN_GETEXTRAREWARD : MSGC2S_SIGN
{
    [MemberAttribute(0)]
    public byte ucCount;

    public MSGC2S_MONTHSIGN_GETEXTRAREWARD() : base(5)
    {
        ucCount = 0;
    }
}
