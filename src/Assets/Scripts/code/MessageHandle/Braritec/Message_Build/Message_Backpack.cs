/*
 * Define the backpack and depot messages the server sends to the client. Each class derives from
 * MSGS2C_BACKPACK and passes its own subtype code, 1 to 11 with none repeated, to the base
 * constructor. Its [Member] indices restart at 0 in each class and number its own fields.
 * Variable-length payloads pair a count field, tagged with the name of its array, with the array
 * declared after it, as in MSGS2C_ADDGOOD and MSGS2C_DEPOT_ADDGOOD. A new backpack message needs a
 * code not yet used here.
 */
using UnityEngine;

public class MSGS2C_ADDGOOD : MSGS2C_BACKPACK
{
    /// MSGTYPE_BACKPACK
	[Member(0)]
	public int girdIndex;
	/// <summary>
	/// num carries the name "data" in its attribute, tying it to the byte array below as that
	/// array's count.
	/// </summary>
	[Member(1, "data")]
	public int num;		//MSGS2C_PROPADD
	[Member(2)]
	public byte[] data;
	public MSGS2C_ADDGOOD()
        : base(1)
    {
		girdIndex=0;
		num=0;
    }
}
public class MSGS2C_EQUIP : MSGS2C_BACKPACK
{
    /// MSGTYPE_BACKPACK
	[Member(0)]
	public int nStatus;
	[Member(1)]
	public int nEquipID;
	[Member(2)]
	public int nRemoveBackPackPosIndex;
	[Member(3)]
	public int nEquipPosType;
	[Member(4)]
	public int nUnequipID;
	[Member(5)]
	public int nAddBackPackPosIndex;
	public MSGS2C_EQUIP()
        : base(2)
    {
		nStatus=0;
		nEquipID=0;
		nRemoveBackPackPosIndex=0;
		nEquipPosType=0;
		nUnequipID=0;
		nAddBackPackPosIndex=0;
    }
}
public class MSGS2C_UNEQUIP : MSGS2C_BACKPACK
{
    /// MSGTYPE_BACKPACK
	[Member(0)]
	public int nStatus;
	[Member(1)]
	public int nID;
	[Member(2)]
	public int nPos;
	[Member(3)]
	public int nBackPackIndex;
	/// <summary>
	/// Only nStatus is assigned here; nID, nPos and nBackPackIndex still start at zero because C#
	/// zero-initialises fields.
	/// </summary>
	public MSGS2C_UNEQUIP()
        : base(3)
    {
		nStatus=0;
    }
}

public class MSGS2C_AMOUNTCHANGED : MSGS2C_BACKPACK
{
    /// MSGTYPE_BACKPACK
	[Member(0)]
	public uint nContainerType;
	[Member(1)]
	public uint nID;
	[Member(2)]
	public uint nAmount;
	[Member(3)]
	public byte ucNotShow;
	public MSGS2C_AMOUNTCHANGED()
        : base(4)
    {
		nContainerType=0;
		nID=0;
		nAmount=0;
    }
}
public class MSGS2C_REMOVEGOOD : MSGS2C_BACKPACK
{
    /// MSGTYPE_BACKPACK
	[Member(0)]
	public uint nContainerType;
	[Member(1)]
	public uint nID;
	public MSGS2C_REMOVEGOOD()
        : base(5)
    {
		nContainerType=0;
		nID=0;
    }
}


public class MSGS2C_PICKUP : MSGS2C_BACKPACK
{
	[Member(0)]
	public uint nGoodID;
	[Member(1)]
	public uint nPosIndexInBackPack;			//改为包裹中物品的位置
	[Member(2)]			//消耗品总量
	public uint nAmount;
    /// <summary>
    /// The empty constructor body leaves all three uint fields at their default of zero.
    /// </summary>
    public MSGS2C_PICKUP()
        : base(6)
    {
    } 
}




public class MSGS2C_CONTAINER_SIZE : MSGS2C_BACKPACK
{
    [Member(0)]
    public byte	nType;
    /// <summary>
    /// nMaxPosIndex is a byte, so the largest position index this message can report is 255.
    /// </summary>
    [Member(1)]
    public byte	nMaxPosIndex;

    public MSGS2C_CONTAINER_SIZE():
        base(9)
    {
        nType = 0;
        nMaxPosIndex = 0;
    }
}


public class MSGS2C_CONTAINER_UNLOCKING : MSGS2C_BACKPACK
{
    [Member(0)]
    public byte nType;		// 状态
    [Member(1)]
    public byte nPosIndex;
    [Member(2)]
    public int nEndTime;

    public MSGS2C_CONTAINER_UNLOCKING():
    base(10)
    {
        nType = 0;
        nPosIndex = 0;
        nEndTime = 0;
    }
}






/// <summary>
/// 背包中物品进入仓库
/// </summary>
public class MSGS2C_DEPOT_IN : MSGS2C_BACKPACK
{
    [Member(0)]
    public uint nBackPackGoodID;  //背包物品的id
    [Member(1)]
    public byte nBackPackPosIndex;	//背包位置
    /// <summary>
    /// The per-slot counts on both sides are bytes, so each can report at most 255 items.
    /// </summary>
    [Member(2)]
    public byte nBackPackGoodNum;

    [Member(3)]
    public uint nDepotGoodID;    //仓库物品的id
    [Member(4)]
    public byte nDepotPosIndex;		//仓库位置
    [Member(5)]
    public byte nDepotGoodNum;  //仓库的东西
    public MSGS2C_DEPOT_IN()
        : base(7)
    {
        nBackPackGoodID = 0;
        nBackPackPosIndex = 0;

        nDepotGoodID = 0;
        nDepotPosIndex = 0;
        nDepotGoodNum = 0;
    }
};

/// <summary>
/// 仓库中物品出仓库
/// </summary>
public class MSGS2C_DEPOT_OUT : MSGS2C_BACKPACK
{
    /// <summary>
    /// This mirrors MSGS2C_DEPOT_IN, subtype 7, but puts the depot side at indices 0 to 2 and the
    /// backpack side at 3 to 5.
    /// </summary>
    [Member(0)]
    public uint nDepotGoodID;    //仓库物品的id
    [Member(1)]
    public byte nDepotPosIndex;		//仓库位置
    [Member(2)]
    public byte nDepotGoodNum;  

    [Member(3)]
    public uint nBackPackGoodID;  //背包物品的id
    [Member(4)]
    public byte nBackPackPosIndex;	//背包位置
    [Member(5)]
    public byte nBackPackGoodNum;

    public MSGS2C_DEPOT_OUT()
        : base(8)
    {
        nDepotGoodID = 0;
        nDepotPosIndex = 0;

        nBackPackGoodID = 0;
        nBackPackPosIndex = 0;
        nBackPackGoodNum = 0;
    }
};

public class MSGS2C_DEPOT_ADDGOOD:MSGS2C_BACKPACK
{
	/// <summary>
	/// girdIndex is a uint here, while MSGS2C_ADDGOOD declares its girdIndex as int.
	/// </summary>
	[Member(0)]
	public uint girdIndex;
	[Member(1, "data")]
	public int num;
	[Member(3)]
	public byte[] data;
    public MSGS2C_DEPOT_ADDGOOD()
        : base(11)
    {
        girdIndex = 0;
        num = 0;
    }
}
