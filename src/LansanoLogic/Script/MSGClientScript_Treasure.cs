/// <summary>
/// Defines the server-to-client treasure messages. A shared base passes one fixed number to
/// MSGLOGIC2C, and subclasses use msgtype 1 to 5 for a move target, the full goods table, a pick
/// result, a move state and a monster-summon notice. The goods table pairs six cost entries with
/// six slot entries. The move and move-state messages both carry a goods creation id.
/// </summary>
public class MSGS2C_TREASURE : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_TREASURE(byte type)
        : base(71)
    {
        msgtype = type;
    }
    public MSGS2C_TREASURE()
        : this(0)
    {
    }
}
public class MSGS2C_TREASURE_MOVE : MSGS2C_TREASURE
{
    [Member(0)]
    public int nDestMapID;
    [Member(1)]
    public int nDestX;
    [Member(2)]
    public int nDestZ;

    [Member(3)]
    public ulong goodscreateid;

    public MSGS2C_TREASURE_MOVE()
        : base(1)
    {
        nDestMapID = 0;
        nDestX = 0;
        nDestZ = 0;
        goodscreateid = 0;
    }
}
public class MSGS2C_TREASURE_ALLGOODS : MSGS2C_TREASURE
{
    [Member(0)]
    public byte nMaxCount;
    [Member(1, 6)]
    public StructCost[] CostInfo;
    [Member(2, 6)]
    public PosGoods[] posGoods;

    public MSGS2C_TREASURE_ALLGOODS() :
        base(2)
    {
        nMaxCount = 0;
        // Both arrays get six slots to match the attribute length of 6, but every element starts
        // null until the sender fills it.
        CostInfo = new StructCost[6];
        posGoods = new PosGoods[6];
    }
}
public class StructCost
{
    [Member(0)]
    public byte nCount;
    [Member(1)]
    public byte nCostType;
    [Member(2)]
    public uint nCostValue;
    public StructCost() { }
}
public class PosGoods
{
    [Member(0)]
    public byte nPos;
    [Member(1)]
    public int nGoodsIndex;
    [Member(2)]
    public int nNum;
    public PosGoods() { }
}
public class MSGS2C_TREASURE_SELECT_RESULT : MSGS2C_TREASURE
{
    /// <summary>
    /// nPos, nGoodsIndex and nNum use the same fields as PosGoods. nExp is not set here and
    /// defaults to 0.
    /// </summary>
    [Member(0)]
    public byte nPos;
    [Member(1)]
    public int nGoodsIndex;
    [Member(2)]
    public int nNum;
    [Member(3)]
    public int nExp;//额外给予的经验值
    public MSGS2C_TREASURE_SELECT_RESULT()
        : base(3)
    {
        nPos = 0;
        nGoodsIndex = 0;
        nNum = 0;
    }
}

public class MSGS2C_TREASURE_MOVE_STATE : MSGS2C_TREASURE
{
    [Member(0)]
    public ulong goodscreateid;

    public MSGS2C_TREASURE_MOVE_STATE()
        : base(4)
    {
        goodscreateid = 0;
    }
}

public class MSGS2C_TREASURE_CALLMONSTERNOTIFY : MSGS2C_TREASURE
{
    /// <summary>
    /// Both names start null, since the constructor does not set them.
    /// </summary>
    [Member(0, 128)]
    public string szPlayerName;//玩家名称

    [Member(1, 128)]
    public string szMonsterName;//怪物名称

    [Member(2)]
    public uint nMapID;//地图ID

    [Member(3)]
    public uint nParam1;//任意类型数据

    [Member(4)]
    public uint nParam2;//任意类型数据

    [Member(5)]
    public uint nParam3;//任意类型数据

    public MSGS2C_TREASURE_CALLMONSTERNOTIFY()
        : base(5)
    {
        nMapID = 0;
        nParam1 = 0;
        nParam2 = 0;
        nParam3 = 0;
    }
}
