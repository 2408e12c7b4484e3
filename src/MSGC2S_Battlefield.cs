/*
 * Declares the camp-battle requests. Both pass 75 to MSGC2LOGIC, and only the subtype byte tells
 * the countdown query (1) from leaving (2).
 */
using UnityEngine;


public class MSGC2S_CAMPBATTLE : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_CAMPBATTLE(byte type) : base(75) { msgtype = type; }
    public MSGC2S_CAMPBATTLE() : this(0) { }
};

public class MSGC2S_QUERYCOUNTDOWNCAMPBATTLE : MSGC2S_CAMPBATTLE
{
    public MSGC2S_QUERYCOUNTDOWNCAMPBATTLE() : base(1) { }
}

public class MSGC2S_LEAVECAMPBATTLE : MSGC2S_CAMPBATTLE
{
    public MSGC2S_LEAVECAMPBATTLE() : base(2) { }
}
