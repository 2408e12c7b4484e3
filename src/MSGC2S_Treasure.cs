/*
 * Declares the treasure requests under group 71. Subtype 1 picks a reward slot by byte nPos.
 * Subtype 2 sends three uint params at slots 0 to 2, all zero by default.
 */
using UnityEngine;
public class MSGC2S_TREASURE : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_TREASURE(byte type) : base(71) { msgtype = type; }
    public MSGC2S_TREASURE() : this(0) { }
};

public class MSGC2S_TREASURE_SELECT_REWARD : MSGC2S_TREASURE
{
    /// <summary>
    /// A byte position limits the choice to 0 to 255.
    /// </summary>
    [MemberAttribute(0)]
    public byte nPos;
    public MSGC2S_TREASURE_SELECT_REWARD() : base(1)
    {
        this.nPos = 0;
    }
}

public class MSGC2S_TREASURE_CHUANSONG : MSGC2S_TREASURE
{
    [MemberAttribute(0)]
    public uint nParam1;
    [MemberAttribute(1)]
    public uint nParam2;
    [MemberAttribute(2)]
    public uint nParam3;

    public MSGC2S_TREASURE_CHUANSONG()
        : base(2)
    {
        this.nParam1 = 0;
        this.nParam2 = 0;
        this.nParam3 = 0;
    }
};
