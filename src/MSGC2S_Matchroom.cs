/*
 * Declares the match-room requests under group 67. Most carry an index plus a matchindex, both
 * ints defaulting to 0; create sends only the index. Subtypes do not follow declaration order:
 * agree is 2, enter-ack 3, cancel 4, enter-single 5 and join 6. Match on the numbers, not on the
 * order in the file.
 */
using UnityEngine;
public class MSGC2S_MATCHROOM : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    /// <summary>
    /// No parameterless constructor exists, so every subclass must supply a subtype.
    /// </summary>
    public MSGC2S_MATCHROOM(byte type) : base(67) { msgtype = type; }
};

///创建
public class MSGC2S_CREATEMATCH : MSGC2S_MATCHROOM
{
    [MemberAttribute(0)]
    public int index;
    public MSGC2S_CREATEMATCH()
        : base(1)
    {
        this.index = 0;
    }
};

public class MSGC2S_MATCHROOM_AGREE : MSGC2S_MATCHROOM
{
    [MemberAttribute(0)]
    public int index;
    [MemberAttribute(1)]
    public int matchindex;
    public MSGC2S_MATCHROOM_AGREE()
        : base(2)
    {
        this.index = 0;
        this.matchindex = 0;
    }
};

public class MSGC2S_MATCHROOM_JOIN : MSGC2S_MATCHROOM
{
    [MemberAttribute(0)]
    public int index;
    [MemberAttribute(1)]
    public int matchindex;
    public MSGC2S_MATCHROOM_JOIN()
        : base(6)
    {
        this.index = 0;
        this.matchindex = 0;
    }

}
public class MSGC2S_MATCHROOM_CANCEL : MSGC2S_MATCHROOM
{
    [MemberAttribute(0)]
    public int index;
    ///匹配队ID
    [MemberAttribute(1)]
    public int matchindex;
    public MSGC2S_MATCHROOM_CANCEL()
        : base(4)
    {
        this.index = 0;
        this.matchindex = 0;
    }
};

//回应进入
public class MSGC2S_MATCHROOM_ENTER_ACK : MSGC2S_MATCHROOM
{
    [MemberAttribute(0)]
    public int index;
    [MemberAttribute(1)]
    public int matchindex;
    //同意还是拒绝
    [MemberAttribute(2)]
    public int result; //0:同意 1:拒绝 
    public MSGC2S_MATCHROOM_ENTER_ACK()
        : base(3)
    {
        this.index = 0;
        this.matchindex = 0;
        // Because 0 means agree, an acknowledgement sent without setting result accepts.
        this.result = 0;
    }

}
public class MSGC2S_MATCHROOM_ENTER_SINGLE : MSGC2S_MATCHROOM
{
    [MemberAttribute(0)]
    public int index;
    [MemberAttribute(1)]
    public int matchindex;
    [MemberAttribute(2)]
    public int oper;
    public MSGC2S_MATCHROOM_ENTER_SINGLE()
        : base(5)
    {
        this.index = 0;
        this.matchindex = 0;
        this.oper = 0;
    }
}
