/*
 * Declares the team requests. Every class passes 3 to MSGC2LOGIC and stores its subtype, 3 to 10,
 * in byType. Kick and change-leader identify a player by uint user ID. Invite sends only a name,
 * and the join request sends both an ID and a name. The two answer messages share one layout: a
 * byte bAgreed at slot 0 and the requester's uint ID at slot 1.
 */
using UnityEngine;


public class MSGC2S_TEAM : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte byType; /* 队伍类型 */
    public MSGC2S_TEAM(byte type) : base(3) { byType = type; }
}

public class MSGC2S_KICKFROMTEAM : MSGC2S_TEAM
{
    /// <summary>
    /// Subtype 3 here equals the group value 3 that MSGC2S_TEAM passes on.
    /// </summary>
    public MSGC2S_KICKFROMTEAM() : base(3)
    {
        this.dwUserID = 0;
    }
    [MemberAttribute(0)]
    public uint dwUserID;
};

public class MSGC2S_LEAVETEAM : MSGC2S_TEAM
{
    public MSGC2S_LEAVETEAM() : base(4) { }
};

public class MSGC2S_CHANGELEADER : MSGC2S_TEAM
{
    public MSGC2S_CHANGELEADER() : base(6) { }
    [MemberAttribute(0)]
    public uint dwUserID;
};

public class MSGC2S_INVITE2TEAM : MSGC2S_TEAM
{
    public MSGC2S_INVITE2TEAM() : base(7) { }
    [MemberAttribute(0, 128)]
    public string szName;
};

public class MSGC2S_REQUESTJOINTEAM : MSGC2S_TEAM
{
    public MSGC2S_REQUESTJOINTEAM() : base(8)
    {
        this.dwBeReqUserID = 0;
    }
    [MemberAttribute(0)]
    public uint dwBeReqUserID;
    [MemberAttribute(1, 128)]
    public string szName;
};

public class MSGC2S_ANSWERINVITE2TEAM : MSGC2S_TEAM
{
    public MSGC2S_ANSWERINVITE2TEAM() : base(9) { }
    [MemberAttribute(0)]
    public byte bAgreed;
    [MemberAttribute(1)]
    public uint dwReqUserID;
};

public class MSGC2S_ANSWERREQUESTJOINTEAM : MSGC2S_TEAM
{
    public MSGC2S_ANSWERREQUESTJOINTEAM() : base(10) { }

    [MemberAttribute(0)]
    public byte bAgreed;
    /* 表示收到的请求消息中的，由 MSGC2S_REQUESTJOINTEAM 指定, 而MSGC2S_ANSWERINVITE2TEAM则需要添加DWORD dwReqUserID; */
    [MemberAttribute(1)]
    public uint dwReqUserID;
};
