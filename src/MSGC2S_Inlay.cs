/*
 * Declares the gem-socket requests under group 15, with subtypes 1 to 6. Punching, removing and
 * upgrading all send the same pair: a uint equipment ID at slot 0 and a byte hole position at slot
 * 1. Inlaying adds a uint stone ID at slot 2. Composing and transforming instead name stones by
 * base prop index and give a ushort count.
 */
using UnityEngine;


public class MSGC2S_INLAY : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;

    public MSGC2S_INLAY(byte type)
        : base(15)
    {
        msgtype = type;
    }
    public MSGC2S_INLAY()
        : this(0)
    { }
};

//打孔操作
public class MSGC2S_PUNCHHOLE : MSGC2S_INLAY
{
    [MemberAttribute(0)]
    public uint nEquipID; //装备GoodsID
    [MemberAttribute(1)]
    public byte nHolePos; //孔位置

    public MSGC2S_PUNCHHOLE()
        : base(1)
    {
        this.nEquipID = 0;
        this.nHolePos = 0;
    }
}

//镶嵌宝石
public class MSGC2S_INLAYSTONE : MSGC2S_INLAY
{
    [MemberAttribute(0)]
    public uint nEquipID; //装备ID
    [MemberAttribute(1)]
    public byte nHolePos; //镶嵌宝石的孔位置
    [MemberAttribute(2)]
    public uint nStoneID; //宝石索引
    public MSGC2S_INLAYSTONE()
        : base(2)
    {
        this.nEquipID = 0;
        this.nHolePos = 0;
        this.nStoneID = 0;
    }
};

//摘除宝石
public class MSGC2S_EXTIRSTONE : MSGC2S_INLAY
{
    [MemberAttribute(0)]
    public uint nEquipID; //装备ID
    [MemberAttribute(1)]
    public byte nHolePos; //镶嵌宝石的孔位置
    public MSGC2S_EXTIRSTONE()
        : base(3)
    {
        this.nEquipID = 0;
        this.nHolePos = 0;
    }
};

//合成宝石
public class MSGC2S_COMPOSESTONE : MSGC2S_INLAY
{
    [MemberAttribute(0)]
    public uint nBasePropIndex; //宝石基础ID
    [MemberAttribute(1)]
    public ushort nNum;
    public MSGC2S_COMPOSESTONE()
        : base(4)
    {
        // nBasePropIndex is not set here, so it keeps the uint default of 0.
        this.nNum = 0;
    }
};

public class MSGC2S_UPGRADESTONE : MSGC2S_INLAY
{
    [MemberAttribute(0)]
    public uint nEquipID; //装备ID
    [MemberAttribute(1)]
    public byte nHolePos; //镶嵌宝石的孔位置
    public MSGC2S_UPGRADESTONE()
        : base(5)
    {
        this.nEquipID = 0;
        this.nHolePos = 0;
    }
};

//灌注宝石
public class MSGC2S_TRANSFORMSTONE : MSGC2S_INLAY
{
    [MemberAttribute(0)]
    public uint nSrcBasePropIndex;//源宝石spropID
    [MemberAttribute(1)]
    public uint nTargetBasePropIndex;//目标宝石ID
    /// <summary>
    /// The count is a ushort, so one request can name at most 65535 stones.
    /// </summary>
    [MemberAttribute(2)]
    public ushort nNum;//宝石数量
    public MSGC2S_TRANSFORMSTONE()
        : base(6)
    {
        this.nSrcBasePropIndex = 0;
        this.nTargetBasePropIndex = 0;
        this.nNum = 0;
    }
};
