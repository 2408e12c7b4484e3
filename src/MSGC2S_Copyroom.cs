/*
 * Declares the copy-room requests under group value 74, with subtypes 1 to 3. Only
 * MSGC2S_COPYROOM_ENTER carries data: an int index at slot 0 that defaults to 0. The other two
 * send msgtype alone.
 */
using UnityEngine;


public class MSGC2S_COPYROOM : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_COPYROOM(byte type) : base(74) { msgtype = type; }
    public MSGC2S_COPYROOM() : this(0) { }
};

public class MSGC2S_COPYROOM_ENTER : MSGC2S_COPYROOM
{
    [MemberAttribute(0)]
    public int index;
    public MSGC2S_COPYROOM_ENTER()
        : base(1)
    {
        this.index = 0;
    }
}

public class MSGC2S_COPYROOM_BUY_STRENGTH : MSGC2S_COPYROOM
{
    public MSGC2S_COPYROOM_BUY_STRENGTH() : base(2) { }
}


public class MSGC2S_COPYROOM_REENTER : MSGC2S_COPYROOM
{
    public MSGC2S_COPYROOM_REENTER() : base(3) { }
}
