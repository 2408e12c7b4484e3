/// <summary>
/// Defines the relation messages the server sends to the client, together with their subtype codes.
/// Each message class passes one emNRelationMsg value to the MSGS2C_NRELATION constructor, which
/// stores it in Param, and the outer category is always LOGICMSG_NRELATION. The enum starts at 256,
/// so the value is narrowed to a byte and only its low eight bits end up in Param. The Member
/// indexes number the fields of each message. A count field whose attribute names an array holds
/// that array's element count.
/// </summary>
public enum emNRelationMsg
{
    NRELATION_ERROR   = 256,
    NRELATION_LIST    = 257,
    NRELATION_UPDATE  = 258,
    NRELATION_ADD     = 259,
    NRELATION_REMOVE  = 260,
    NRELATION_CHECK   = 261,
    NRELATION_BEADDNOTIFY = 262,
    NRELATION_ENEMYATTACK = 263,  //被杀死通知

    NMDEMONLIST = 264,
    NMDEMONLISTREWARD = 265,
    NMDEMONINVITELIST = 266,
}

public class MSGS2C_NRELATION : MSGLOGIC2C
{


    public MSGS2C_NRELATION(byte type)
        : base((byte)LOGICMSG.LOGICMSG_NRELATION)
    {
        Param = type;
    }
    /// <summary>
    /// The parameterless form passes 0, which is also the value NRELATION_ERROR (256) narrows to.
    /// </summary>
    public MSGS2C_NRELATION()
        : this(0)
    {
    }

    [Member(0)]
    public byte Param;
}

//关系列表
public class MSGS2C_NRELATION_LIST : MSGS2C_NRELATION
{
    /// <summary>
    /// unchecked is needed because 257 does not fit in a byte, and a constant conversion would
    /// otherwise fail to compile. Keeping the low eight bits turns NRELATION_LIST into 1, and
    /// NMDEMONINVITELIST (266) into 10.
    /// </summary>
    public MSGS2C_NRELATION_LIST()
		: base(unchecked((byte)emNRelationMsg.NRELATION_LIST))
	{
        nType=0;
		num=0;
	}
	[Member(0)]
	public int nType;
	/// <summary>
	/// num is the element count of the data array named in the attribute.
	/// </summary>
	[Member(1, "data")]
	public int num;
	[Member(2)] 
	public FriendInfo [] data;
}

//更新玩家信息
public class MSGS2C_NRELATION_UPDATE : MSGS2C_NRELATION
{
	public MSGS2C_NRELATION_UPDATE()
		: base(unchecked((byte)emNRelationMsg.NRELATION_UPDATE))
	{
        id=0;
		level=0;
		occupation=0;
		camp=0;
        mapid = 0;
        bCancelObnenix = 0;
    }
	[Member(0)] 
	public  uint id;
	[Member(1)]   
	public  uint level;
	[Member(2)] 
	public  ushort  occupation;
	[Member(3)] 
	public  uint camp;
	[Member(4)] 
	public  uint mapid;
	[Member(5)] 
	public byte bLine;
	[Member(6)] 
	public byte bCancelObnenix;
}

//增加关系
public class MSGS2C_NRELATION_ADD:MSGS2C_NRELATION
{
	public MSGS2C_NRELATION_ADD()
		: base(unchecked((byte)emNRelationMsg.NRELATION_ADD))
	{
        nType = 0;
	}
    [Member(0)]
    public int nType;

    [Member(1)]
	public FriendInfo  data;

}

//删除关系
public class MSGS2C_NRELATION_REMOVE : MSGS2C_NRELATION
{
	public MSGS2C_NRELATION_REMOVE()
		: base(unchecked((byte)emNRelationMsg.NRELATION_REMOVE))
	{
        nType = 0;
        id = 0;
    }

	[Member(0)] 
	public int nType;
	[Member(1)]   
	public  uint id;
}

//检查用户名
public class MSGS2C_NRELATION_CHECK : MSGS2C_NRELATION
{
	public MSGS2C_NRELATION_CHECK()
		: base(unchecked((byte)emNRelationMsg.NRELATION_CHECK))
	{
	}
    [Member(0, 128)]
    public string strname;
}

//被添加通知
public class MSGS2C_NRELATION_BEADDNOTIFY : MSGS2C_NRELATION
{
    public MSGS2C_NRELATION_BEADDNOTIFY()
        : base(unchecked((byte)emNRelationMsg.NRELATION_BEADDNOTIFY))
    {
        nType=0;
    }
    [Member(0)]
    public int nType;

    [Member(1, 128)]    
    public string szName;
}

//被便杀死通知
public class MSGS2C_ENEMYATTACK : MSGS2C_NRELATION
{
    public MSGS2C_ENEMYATTACK()
        : base(unchecked((byte)emNRelationMsg.NRELATION_ENEMYATTACK))
    {
    }
    [Member(0, 128)]    
    public string szName;
}

public class MSGS2C_NRELATION_NMDEMONLIST : MSGS2C_NRELATION
{
    public MSGS2C_NRELATION_NMDEMONLIST()
        : base(unchecked((byte)emNRelationMsg.NMDEMONLIST))
    {
        num = 0;
    }

    [Member(0)]
    public byte flag;  // 0:好友 1:成就

    /// <summary>
    /// num is the element count of infos, which the attribute names.
    /// </summary>
    [Member(1, "infos")]
    public int num;
    [Member(2)] 
    public GameFriendInfoFacebook [] infos;
}

public class MSGS2C_NRELATION_GETLISTREWARDRESULT : MSGS2C_NRELATION
{
    public MSGS2C_NRELATION_GETLISTREWARDRESULT()
        : base(unchecked((byte)emNRelationMsg.NMDEMONLISTREWARD))
    {
        result = 0;
    }

    [Member(0)]
    public byte result; // 0:成功 1:等级不足 2:时间不足
}

public class MSGS2C_NRELATTION_NMDEMON_INVITED_LIST : MSGS2C_NRELATION
{
    public MSGS2C_NRELATTION_NMDEMON_INVITED_LIST()
        : base(unchecked((byte)emNRelationMsg.NMDEMONINVITELIST))
    {
        num = 0;
    }

    [Member(0)]
    public int num;

    [Member(1, 128)]
    public string IDName;
}
