/// <summary>
/// Family requests under the MOVE_FAMILY category. The base writes msgsubtype as its first field,
/// and every derived class fixes that sub-code with a constant passed up the constructor chain. The
/// codes run from 1 to 27 with gaps and do not follow file order, so the number, not the class or
/// its position, identifies the request. String fields carry a length limit as the attribute's
/// second argument. They start null unless assigned.
/// </summary>
public class MSGC2S_FAMILY : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgsubtype;

    public MSGC2S_FAMILY() : this(0)
    {
    }
    public MSGC2S_FAMILY(byte utype)
        : base((byte)stMessageGameServerToClient.MOVE_FAMILY)
    {
        msgsubtype = utype;
    }
}

public class MSGC2S_FAMILY_CREATE_QUERY : MSGC2S_FAMILY
{
    public MSGC2S_FAMILY_CREATE_QUERY()
        : base(1)
    {
    }
}

//军团请求
public class MSGC2S_FCLOGQUEST : MSGC2S_FAMILY
{
    public MSGC2S_FCLOGQUEST()
        : base(23)
    {
    }
}

//进入本军团信息
public class MSGC2S_FAMILY_ENTERRSELFEGION : MSGC2S_FAMILY
{
    public MSGC2S_FAMILY_ENTERRSELFEGION()
        : base(27)
    {
    }
}

//请求进入军团祈福房
public class MSGC2S_FAMILY_PRAY : MSGC2S_FAMILY
{
    [MemberAttribute(0)]
    public byte prayType;     //祈福类型  1:进入  2: 退出
    public MSGC2S_FAMILY_PRAY()
        : base(26)
    {
        prayType = 0;
    }
}
//请求军团信息
public class MSGC2S_QUESTFAMILYINFO : MSGC2S_FAMILY
{
    [MemberAttribute(0)]
    public uint familyid;
    public MSGC2S_QUESTFAMILYINFO()
        : base(24)
    {
        familyid = 0;
    }
};

//创建
public class MSGC2S_FAMILY_CREATE : MSGC2S_FAMILY
{
    /// <summary>
    /// Limited to CONST.USERNAMELIMIT by the attribute's second argument. The constructor sets
    /// nothing, so the name stays null until the caller assigns it.
    /// </summary>
    [MemberAttribute(0, CONST.USERNAMELIMIT)]
    public string szFamilyName;

    public MSGC2S_FAMILY_CREATE()
        : base(2)
    {
    }
}

//修改军团公告
public class MSGC2S_FAMILY_NOTICE : MSGC2S_FAMILY
{
    [MemberAttribute(0, CONST.MIL_NOTICE)]
    public string data;



    public MSGC2S_FAMILY_NOTICE()
        : base(9)
    {
    }
};

//邀请
public class MSGC2S_FAMILY_INVITE : MSGC2S_FAMILY
{
    [MemberAttribute(0, CONST.USERNAMELIMIT)]
    public string szName;		// inviteename

    public MSGC2S_FAMILY_INVITE()
        : base(3)
    {
    }
}

//回答邀请
public class MSGC2S_FAMILY_ANSWER : MSGC2S_FAMILY
{

    /// <summary>
    /// These defaults come from field initialisers instead of the constructor. The effect is the
    /// same: all three start at 0 when the object is ready.
    /// </summary>
    [MemberAttribute(0)]
    public byte ucAgreed = 0;
    [MemberAttribute(1)]
    public int inviterid = 0;
    [MemberAttribute(2)]
    public int familyid = 0;

    public MSGC2S_FAMILY_ANSWER()
        : base(4)
    {
    }
}

//离开
public class MSGC2S_FAMILY_LEAVE : MSGC2S_FAMILY
{
    public MSGC2S_FAMILY_LEAVE()
        : base(5)
    {
    }
}

//踢出
public class MSGC2S_FAMILY_KICKMEMBER : MSGC2S_FAMILY
{
    [MemberAttribute(0)]
    public uint playerid;

    public MSGC2S_FAMILY_KICKMEMBER()
        : base(6)
    {
        playerid = 0;
    }
}

//人事任免
public class MSGC2S_FAMILY_DEPUTE : MSGC2S_FAMILY
{
    [MemberAttribute(0)]
    public uint playerid;
    [MemberAttribute(1)]
    public int nPost;

    public MSGC2S_FAMILY_DEPUTE()
        : base(7)
    {
        playerid = 0;
        nPost = 0;
    }
}


//申请加入
public class MSGC2S_FAMILY_JOIN : MSGC2S_FAMILY
{
    /// <summary>
    /// The constructor leaves this at the default 0, so the caller must set the target family id.
    /// </summary>
    [MemberAttribute(0)]
    public uint familyID;

    public MSGC2S_FAMILY_JOIN()
        : base(12)
    {
    }
}

//回答加入申请
public class MSGC2S_FAMILY_JOINANSWER : MSGC2S_FAMILY
{
    [MemberAttribute(0)]
    public byte ucAgreed;
    [MemberAttribute(1, CONST.USERNAMELIMIT)]
    public string szName;
		

    public MSGC2S_FAMILY_JOINANSWER()
        : base(13)
    {
        ucAgreed = 0;
    }
}

//军团推荐列表
public class MSGC2S_QUESTFAMILYRECOMMENDLIST : MSGC2S_FAMILY
{
    public MSGC2S_QUESTFAMILYRECOMMENDLIST()
        : base(25)
    {           
    }
}

//军团申请列表
public class MSGC2S_QUESTAPPLYLIST : MSGC2S_FAMILY
{
    public MSGC2S_QUESTAPPLYLIST()
        : base(22)
    {
    }
}

//军团申请列表
public class MSGC2S_QUESTJOINLIST: MSGC2S_FAMILY
{
    /// <summary>
    /// Shares its comment with MSGC2S_QUESTAPPLYLIST but sends sub-code 19 instead of 22, so the
    /// two are distinct requests.
    /// </summary>
    public MSGC2S_QUESTJOINLIST()
        : base(19)
    {
    }
}

//升级
public class MSGC2S_UPFAMILYLEVEL: MSGC2S_FAMILY
{    
    public MSGC2S_UPFAMILYLEVEL()
        : base(20)
    {
    }
}
