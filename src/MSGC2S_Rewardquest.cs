/*
 * Declares the reward-quest requests under group 70, with subtypes 1 to 7. Only accept (2) and
 * detail query (3) carry data. They share the same one-field layout, an int nPosID at slot 0. The
 * other requests send msgtype alone.
 */
using UnityEngine;
public class MSGC2S_REWARDQUEST : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_REWARDQUEST(byte type) : base(70) { msgtype = type; }
    public MSGC2S_REWARDQUEST() : this(0) { }
};

public class MSGC2S_QUERYREWARDQUESTLIST : MSGC2S_REWARDQUEST
{
    public MSGC2S_QUERYREWARDQUESTLIST() : base(1) { }
};

public class MSGC2S_ACCEPTREWARDQUEST : MSGC2S_REWARDQUEST
{
    [MemberAttribute(0)]
    public int nPosID;
    public MSGC2S_ACCEPTREWARDQUEST() : base(2) { this.nPosID = 0; }
};

public class MSGC2S_QUERYREWARDQUESTDETAIL : MSGC2S_REWARDQUEST
{
    [MemberAttribute(0)]
    public int nPosID;
    public MSGC2S_QUERYREWARDQUESTDETAIL()
        : base(3)
    {
        this.nPosID = 0;
    }
};

public class MSGC2S_SHELLOUTREWARDQUEST : MSGC2S_REWARDQUEST
{
    public MSGC2S_SHELLOUTREWARDQUEST() : base(4) { }
};

public class MSGC2S_SHELLOUTREWARDQUESTEXTRA : MSGC2S_REWARDQUEST
{
    public MSGC2S_SHELLOUTREWARDQUESTEXTRA() : base(5) { }
};

public class MSGC2S_REFRESHREWARDQUESTLIST : MSGC2S_REWARDQUEST
{
    public MSGC2S_REFRESHREWARDQUESTLIST() : base(6) { }
};

/// <summary>
/// Subtype 7 carries no quest position, unlike accept and detail query.
/// </summary>
public class MSGC2S_QFINSHREWARDQUEST : MSGC2S_REWARDQUEST
{
    public MSGC2S_QFINSHREWARDQUEST() : base(7) { }
};
