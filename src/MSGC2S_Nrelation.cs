/*
 * Declares the relation requests built on MSGC2S_NRELATION, whose constructor takes the subtype
 * byte (5 to 9 here). Two list requests pair an int num with a uint accid array, and the attribute
 * on num names accid. The last five classes declare nothing, so they rely entirely on the base
 * parameterless constructor.
 */
using UnityEngine;


public class MSGC2S_NRELATION_FRIENDMOVE : MSGC2S_NRELATION
{
    [MemberAttribute(0)]
    public uint id;

    public MSGC2S_NRELATION_FRIENDMOVE()
        : base(6)
    {
        this.id = 0;
    }
};

public class MSGC2S_NRELATION_GETKAKAOLIST : MSGC2S_NRELATION
{
    [MemberAttribute(0, "accid")]
    public int num;

    [MemberAttribute(1)]
    public uint[] accid;

    /// <summary>
    /// accid is left null, so the caller assigns the array and sets num with it.
    /// </summary>
    public MSGC2S_NRELATION_GETKAKAOLIST()
        : base(5)
    {
        this.num = 0;
    }
};

public class MSGC2S_NRELATION_GETNMDEMONLIST : MSGC2S_NRELATION
{
    [MemberAttribute(0, "accid")]
    public int num;
    [MemberAttribute(1)]
    public uint[] accid;
    public MSGC2S_NRELATION_GETNMDEMONLIST():base((byte)7)
    {
        this.num = 0;
    }
};

public class MSGC2S_NMDEMON_FRIEND_INVITE_LIST : MSGC2S_NRELATION
{
    [MemberAttribute(0)]
    public int nInviteNum;

    /// <summary>
    /// accountName stays null until the caller sets it.
    /// </summary>
    [MemberAttribute(1, 128)]
    public string accountName;

    public MSGC2S_NMDEMON_FRIEND_INVITE_LIST()
        : base(8)
    {
        this.nInviteNum = 0;
    }
};

public class MSGC2S_NRELATION_RECEIVENMDEMONINVITEREWARD : MSGC2S_NRELATION
{
    public MSGC2S_NRELATION_RECEIVENMDEMONINVITEREWARD()
        : base(9)
    {
    }
};

public class MSGC2S_NRELATION_KAKAOINVITE : MSGC2S_NRELATION
{
};

public class MSG_C2LOGIC_NRELATION_REFUSEKAKAOINVITE : MSGC2S_NRELATION
{
};
public class MSGC2S_NRELATION_GETKAKAOINVITEREWARD : MSGC2S_NRELATION
{
};
public class MSGC2S_NRELATION_CANCELKAKAO : MSGC2S_NRELATION
{
};
public class MSGC2S_NRELATION_UNCANCELKAKAO : MSGC2S_NRELATION
{
};
