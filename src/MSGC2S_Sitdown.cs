/*
 * Declares the sit-down reward request: group 72, subtype 1, with a byte nGetType defaulting to 0.
 * The group base has no parameterless constructor.
 */
using UnityEngine;
public class MSGC2S_SITDOWN : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_SITDOWN(byte type) : base(72) { msgtype = type; }
};

public class MSGC2S_SITDOWN_GET_REWARD : MSGC2S_SITDOWN
{
    [MemberAttribute(0)]
    public byte nGetType;
    public MSGC2S_SITDOWN_GET_REWARD()
        : base(1)
    {
        nGetType = 0;
    }
};
