/*
 * Declares the shop requests on MSGC2S_BASEMSG. Each has its own code (24, 25, 28, 48 or 49) and
 * no subtype byte. Watch the field order: MSGC2S_SHOPBUY puts the item index at slot 2 and the
 * amount at 3, while MSGC2S_INCREMENTSHOPBUY puts the amount at 2 and the index at 3.
 */
using UnityEngine;


public class MSGC2S_INCREMENTSHOPOPEN : MSGC2S_BASEMSG
{

    public MSGC2S_INCREMENTSHOPOPEN()
        : base(48)
    {
    }
};


public class MSGC2S_INCREMENTSHOPBUY : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public int nType;
    [MemberAttribute(1)]
    public byte posindex;
    [MemberAttribute(2)]
    public uint unAmount;
    [MemberAttribute(3)]
    public uint dwIndex;

    public MSGC2S_INCREMENTSHOPBUY()
        : base(49)
    {
        this.nType = 0;
        this.unAmount = 0;
        this.dwIndex = 0;
    }
};

public class MSGC2S_SHOPBUY : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public int nNpcID;
    [MemberAttribute(1)]
    public byte posindex;
    [MemberAttribute(2)]
    public uint dwIdx;
    [MemberAttribute(3)]
    public uint unAmount;

    public MSGC2S_SHOPBUY()
        : base(24)
    {
        this.nNpcID = 0;
        this.dwIdx = 0;
        this.unAmount = 0;
    }
};

public class MSGC2S_SHOPSELL : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public int nNpcID;

    [MemberAttribute(1, 12)]
    public uint[] GoodsID;

    public MSGC2S_SHOPSELL()
        : base(25)
    {
        this.nNpcID = 0;
        // Allocates all 12 slots to match the 12 in the attribute; unused entries stay 0.
        this.GoodsID = new uint[12];
    }
};

public class MSGC2S_SHOPOPEN : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public int nNpcID;

    public MSGC2S_SHOPOPEN()
        : base(28)
    {
        this.nNpcID = 0;
    }
};
