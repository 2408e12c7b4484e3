/*
 * Declares the title requests under group 66. Upgrade is subtype 1 and reward is subtype 2;
 * neither sends data beyond msgtype.
 */
using UnityEngine;


public class MSGC2S_TITLE : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_TITLE(byte type) : base(66) { msgtype = type; }
    public MSGC2S_TITLE() : this(0) { }
};

public class MSGC2S_UPGRADETITLE : MSGC2S_TITLE
{
    public MSGC2S_UPGRADETITLE() : base(1) { }
};

public class MSGC2S_REWARDTITLE : MSGC2S_TITLE
{
    public MSGC2S_REWARDTITLE() : base(2) { }
};
