/*
 * Define the item-drop message family: MSGS2C_ITEMDROP passes 58 to MSGLOGIC2C and keeps the
 * subtype in msgtype. MSGS2C_ITEMDROPREGION, subtype 1, reports an item ID, an X and Z position,
 * an amount and a counted byte payload.
 */
using UnityEngine;

public class MSGS2C_ITEMDROP:MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_ITEMDROP(byte type)
        : base(58)
    {
        msgtype = type;
    }
    public MSGS2C_ITEMDROP()
        : this(0)
    {
    }
}

public class MSGS2C_ITEMDROPREGION : MSGS2C_ITEMDROP
{
    public MSGS2C_ITEMDROPREGION()
        : base(1)
    {
        nItemID = 0;
        fX = 0;
        fZ = 0;
        nAmount = 0;
        num = 0;
    }
    [Member(0)]
    public int nItemID;
    [Member(1)]
    public float fX;
    [Member(2)]
    public float fZ;
    [Member(3)]
    public int nAmount;
    [Member(4, "data")]
    public int num;
    [Member(5)]
    public byte[] data;
}
