/// <summary>
/// Inventory and depot requests under the MOVE_BACKPACK category. The base writes a one-byte
/// sub-code, and each derived class fixes it through the base constructor, so the class alone
/// decides which operation the receiver sees. Item ids and slot indices are public fields left for
/// the caller to fill after construction. Slot indices declared as bytes can only address positions
/// 0 to 255.
/// </summary>
public class MSGC2S_BACKPACK : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_BACKPACK(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_BACKPACK)
    {
        msgtype = type;
    }

    /// <summary>
    /// Without an argument the sub-code is 0, a value none of the derived classes use.
    /// </summary>
    public MSGC2S_BACKPACK()
        : this(0)
    {
    }
};

public class MSGC2S_EQUIP : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public int nGoodID;
    [MemberAttribute(1)]
    public int nBackPackPosIndex;

    public MSGC2S_EQUIP()
        : base(1)
    {
        nGoodID = 0;
        nBackPackPosIndex = 0;
    }
};

public class MSGC2S_UNEQUIP : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public uint nGoodID;
    [MemberAttribute(1)]
    public uint nPos;

    public MSGC2S_UNEQUIP()
        : base(2)
    {
        nGoodID = 0;
        nPos = 0;
    }
};

public class MSGC2S_CONTAINER_EXPAND : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public byte nType;
    [MemberAttribute(1)]
    public byte nExpandType;
    /// <summary>
    /// All three selectors are bytes, so each value must fit in 0 to 255.
    /// </summary>
    [MemberAttribute(2)]
    public byte nExpandPosIndex;

    public MSGC2S_CONTAINER_EXPAND()
        : base(5)
    {
        nType = 0;
        nExpandType = 0;
        nExpandPosIndex = 0;
    }
};

public class MSGC2S_DEPOT_IN : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public uint nGoodID;
    [MemberAttribute(1)]
    public byte ucAutoFind;
    [MemberAttribute(2)]
    public byte nDepotPosIndex;
	[MemberAttribute(3)]
	public int nNum;
    public MSGC2S_DEPOT_IN()
        : base(3)
    {
        nGoodID = 0;
        ucAutoFind = 0;
        nDepotPosIndex = 0;
		// Quantity defaults to 1, so a deposit names a single item unless the caller raises nNum.
		nNum = 1;
    }
};

public class MSGC2S_DEPOT_OUT : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public uint nGoodID;
    [MemberAttribute(1)]
    public byte ucAutoFind;
    [MemberAttribute(2)]
    public byte nBackPackPosIndex;
    [MemberAttribute(3)]
	public int bNum;
    public MSGC2S_DEPOT_OUT()
        : base(4)
    {
        nGoodID = 0;
        ucAutoFind = 0;
        nBackPackPosIndex = 0;
    }
};

public class MSGC2S_BACKPACK_MOVE : MSGC2S_BACKPACK
{
    [MemberAttribute(0)]
    public uint nType;
    [MemberAttribute(1)]
    public uint nGoodID;
    [MemberAttribute(2)]
    public uint nTargetPos;

    public MSGC2S_BACKPACK_MOVE()
        : base(6)
    {
        nType = 0;
        nGoodID = 0;
        nTargetPos = 0;
    }
};

public class MSGC2S_OPEN_DEPOT : MSGC2S_BACKPACK
{
    public MSGC2S_OPEN_DEPOT()
        : base(7)
    {
    }
};
