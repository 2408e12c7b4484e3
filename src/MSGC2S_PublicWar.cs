/*
 * Declares the public-war requests under group 73, with subtypes 1 to 5. None carries data beyond
 * msgtype, so the subtype alone identifies each request. The parameterless base constructor gives
 * subtype 0, which no class here uses.
 */
using UnityEngine;
public class MSGC2S_PUBLICWAR : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_PUBLICWAR() : this(0) { }
    public MSGC2S_PUBLICWAR(byte type) : base(73) { msgtype = type; }
};

//参加报名
public class MSGC2S_PUBLICWAR_MATCH : MSGC2S_PUBLICWAR
{
    public MSGC2S_PUBLICWAR_MATCH() : base(1) { }
};

//取消报名
public class MSGC2S_PUBLICWAR_REMOVE : MSGC2S_PUBLICWAR
{
    public MSGC2S_PUBLICWAR_REMOVE() : base(2) { }
};

//离开
public class MSGC2S_PUBLICWAR_LEAVE : MSGC2S_PUBLICWAR
{
    public MSGC2S_PUBLICWAR_LEAVE() : base(3) { }
};

public class MSGC2S_PUBLICWAR_REWARD : MSGC2S_PUBLICWAR
{
    public MSGC2S_PUBLICWAR_REWARD() : base(4) { }
};

//查询上周排行
public class MSGC2S_PUBLICWAR_PREWEEKRANK : MSGC2S_PUBLICWAR
{
    public MSGC2S_PUBLICWAR_PREWEEKRANK() : base(5) { }
};
