/// <summary>
/// Defines family messages from server to client and the records they carry. Each message passes
/// its FAMILYMSG code to MSGS2C_FAMILY. The record classes TradeMemberInfo, TradeInviteInfo,
/// TradeInfo and AuditTradePlayer have no constructors and are filled field by field. List messages
/// pair a count with the array named in its attribute, while the join-list messages add or remove a
/// single applicant. Many constructors are private, so outside code can create those messages only
/// through reflection. eFamilyExpType takes the implicit values 0 to 3.
/// </summary>
public enum eFamilyExpType
{
    eFamilyExp_Upgrade,
    eFamilyExp_Donate,
    eFamilyExp_RobberyDebuf,
    eFamilyExp_Orther,
}
// 家族成员信息
public class TradeMemberInfo
{
    [Member(0)]
    public uint charid;
    [Member(1)]
    public int level;
    [Member(2)]
    public uint uFamilyContribute;
    [Member(3)]
    public uint nFightPower;
    [Member(4)]
    public uint nRank;
    [Member(5)]
    public byte byOnline;
    [Member(6)]
    public byte Occupation;
    [Member(7, 128)]
    public string szAlias;
    [Member(8)]
    public byte byJob;
    [Member(9, 128)]
    public string szCharName;
}
//发送家族成员信息
public class MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO : MSGS2C_FAMILY
{
    private MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO()
		: base((byte)FAMILYMSG.FAMILYMSG_REFRESHINFOOFMEMBERS)
	{
	}

    [Member(0)]
    public TradeMemberInfo Info;
}



// 家族信息
public class MSGS2C_FAMILY_REFRESHFAMILYINFO : MSGS2C_FAMILY
{
	/// <summary>
	/// Zeroes most numeric fields. maxCredit is not assigned here and keeps its field default of 0,
	/// while the strings stay null until filled.
	/// </summary>
	public MSGS2C_FAMILY_REFRESHFAMILYINFO()
		: base((byte)FAMILYMSG.FAMILYMSG_REFRESHFAMILYINFO)
	{
		this.money=0;
		this.credit=0;
		this.contribute=0;
        this.leaderid = 0;
        this.unFamilyID = 0;
		this.level=0;
		this.maxCount=0;
		this.rank=0;
	}

    [Member(0)]
    public uint money;

    [Member(1)]
    public uint credit;

    [Member(2)]
    public uint contribute;

    [Member(3)]
    public uint leaderid;

    [Member(4)]
    public int level;

    [Member(5)]
    public int maxCount;

    [Member(6)]
    public int maxCredit;

    [Member(7)]
    public int rank;

    [Member(8)]
    public uint unFamilyID;

    [Member(9, 128)]
    public string szLeaderName;

    [Member(10, 128)]
    //家族名字
    public string familyName;

    [Member(11, 1024)]
    public string szFamilyNotice;
}


// 解散家族
public class MSGS2C_FAMILY_DESTROYFAMILY : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_DESTROYFAMILY()
		: base((byte)FAMILYMSG.FAMILYMSG_DESTROYFAMILY)
	{
	}
}


//通知家族推荐列表
public class MSGS2C_FAMILY_RECOMMENDLIST : MSGS2C_FAMILY
{
    public MSGS2C_FAMILY_RECOMMENDLIST()
    : base((byte)FAMILYMSG.FAMILYMSG_RECOMMENDLIST)
    {
        num = 0;
    }
    /// <summary>
    /// num counts the TradeInviteInfo entries in info.
    /// </summary>
    [Member(0, "info")]
    public int num;
    [Member(1)]
    public TradeInviteInfo[] info;
}

public class TradeInviteInfo
{
    [Member(0)]
    public uint charid;
    [Member(1)]
    public uint level;
    [Member(2)]
    public uint nFightPower;
    [Member(3)]
    public uint nRank;
    [Member(4, 128)]
    //玩家名字
    public string szCharName;
}

// 收到家族邀请
public class MSGS2C_FAMILY_INVITE2JOINFAMILY : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_INVITE2JOINFAMILY()
		: base((byte)FAMILYMSG.FAMILYMSG_INVITE2JOINFAMILY)
	{
        familyid = 0;
        inviterid = 0;
 	}

    [Member(0)]
    public int familyid;

    [Member(1)]
    public int inviterid;

    [Member(2)]
    public int familyRank;

    [Member(3)]
    public int familyLevel;

    [Member(4, 128)]
    //家族名字
    public string familyname;

    [Member(5, 128)]
    //玩家名字
    public string invitername;
}


// 成员上线
public class MSGS2C_FAMILY_MEMBERONLINE : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_MEMBERONLINE()
		: base((byte)FAMILYMSG.FAMILYMSG_MEMBERONLINE)
	{
	}

    [Member(0)]
    public uint charid;
}


// 成员下线
public class MSGS2C_FAMILY_MEMBEROFFLINE : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_MEMBEROFFLINE()
		: base((byte)FAMILYMSG.FAMILYMSG_MEMBEROFFLINE)
	{
	}

    [Member(0)]
    public int charid;
}



// 成员退出家族
public class MSGS2C_FAMILY_REMOVEMEMBER : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_REMOVEMEMBER()
		: base((byte)FAMILYMSG.FAMILYMSG_REMOVEMEMBER)
	{
		playerid=0;
	}

	[Member(0)]
	public uint playerid;
}




//增加家族列表
public class MSGS2C_FAMILY_ADDFAMILYLIST : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_ADDFAMILYLIST()
		: base((byte)FAMILYMSG.FAMILYMSG_ADDFAMILYLIST)
	{
		num=0;
	}
	/// <summary>
	/// num counts the TradeInfo entries in trades.
	/// </summary>
	[Member(0, "trades")]
	public int num;
	[Member(1)]
	public TradeInfo [] trades;
}

public class TradeInfo
{
	[Member(0)] 
	public uint familyid;
	[Member(1)]          
	public int  familylevel;
	[Member(2)] 
	public int  rank;
	[Member(3, 128)]       
	public string familyName; 
	[Member(4)]
	public uint number;
	[Member(5)]
	public uint maxnumber;
	[Member(6)]
	public uint camp;
	[Member(7)]
	public int  IsApplay;
}


// 请求加入家族
public class MSGS2C_FAMILY_QUESTJOIN : MSGS2C_FAMILY
{
	private MSGS2C_FAMILY_QUESTJOIN()
		: base((byte)FAMILYMSG.FAMILYMSG_QUESTJOIN)
	{
	}

    [Member(0, 128)]
    //玩家名字
    public string szName;
}



// 家族信息
public class MSGS2C_FAMILY_QUESTFAMILYINFO : MSGS2C_FAMILY
{
	/// <summary>
	/// The text fields start as string.Empty rather than null, so a message built locally never
	/// holds null names or notice.
	/// </summary>
	public MSGS2C_FAMILY_QUESTFAMILYINFO()
		: base((byte)FAMILYMSG.FAMILYMSG_ANSWERFAMILYINFO)
	{
		this.level=0;
        this.count = 0;
        this.maxCount = 0;
        this.unFamilyID = 0;
        this.credit = 0;
        this.maxCredit = 0;
        this.szLeaderName = string.Empty;
        this.familyName = string.Empty;
        this.szFamilyNotice = string.Empty;
		
	}

    [Member(0)]
    public int level;

    [Member(1)]
    public int count;

    [Member(2)]
    public int maxCount;

    [Member(3)]
    public uint unFamilyID;

    [Member(4)]
    public int credit;

    [Member(5)]
    public int maxCredit;

    [Member(6, 128)]
    public string szLeaderName;

    [Member(7, 128)]
    //家族名字
    public string familyName;

    [Member(8, 1024)]
    public string szFamilyNotice;
}



// 增加申请里表
public class MSGS2C_FAMILY_ADDFAMILYAPPLYLIST : MSGS2C_FAMILY
{
	public MSGS2C_FAMILY_ADDFAMILYAPPLYLIST()
		: base((byte)FAMILYMSG.FAMILYMSG_ADDFAMILYAPPLYLIST)
	{
		num=0;
	}
	/// <summary>
	/// num counts the AuditTradePlayer entries in data.
	/// </summary>
	[Member(0, "data")]
	public int num;

	[Member(1)]
	public  AuditTradePlayer [] data;
}


/// <summary>
/// Has no numeric ID, and szApplyerName is the only identifying field.
/// MSGS2C_FAMILY_REMOVE_JOINLIST likewise carries just a name.
/// </summary>
public class AuditTradePlayer
{
	[Member(0)]
	public int level;
	[Member(1)]
	public uint nFightPower;
	[Member(2)]
	public uint nRank;
	[Member(3, 128)]
	//玩家名字
	public string szApplyerName;
}


// 增加申请者
public class MSGS2C_FAMILY_ADD_JOINLIST : MSGS2C_FAMILY
{
	public MSGS2C_FAMILY_ADD_JOINLIST()
		: base((byte)FAMILYMSG.FAMILYMSG_ADD_JOINLIST)
	{ 
	}

	/// <summary>
	/// Adds a single applicant, whereas MSGS2C_FAMILY_ADDFAMILYAPPLYLIST sends a counted array of
	/// them.
	/// </summary>
	[Member(0)]
	public AuditTradePlayer audit;
}

// 移除申请者
public class MSGS2C_FAMILY_REMOVE_JOINLIST : MSGS2C_FAMILY
{
	public MSGS2C_FAMILY_REMOVE_JOINLIST()
		: base((byte)FAMILYMSG.FAMILYMSG_REMOVE_JOINLIST)
	{ 
	}

	[Member(0, 128)]
	public string szName;
}
