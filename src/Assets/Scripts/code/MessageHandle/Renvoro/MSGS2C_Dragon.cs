/*
 * Define the dragon messages: MSGS2C_DRAGON passes 62 to MSGLOGIC2C and stores the subtype in
 * msgtype. Subtype 1 starts an upgrade with its end time, subtype 2 ends it with the new level,
 * and subtype 3 carries a fight-value change as a counted byte payload.
 */
using UnityEngine;
public class MSGS2C_DRAGON : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_DRAGON()
        : this(0)
    {
    }
    public MSGS2C_DRAGON(byte type)
        : base(62)
    {
        msgtype = type;
    }
}
public class MSGS2C_DRAGON_UPGRADE : MSGS2C_DRAGON
{
    [Member(0)]
    public int nDragonID;
    [Member(1)]
    public int nCurLevel;
    [Member(2)]
    public int nEndTime;
    public MSGS2C_DRAGON_UPGRADE()
        : base(1)
    {
        nDragonID = 0;
        nCurLevel = 0;
        nEndTime = 0;
    }
};

public class MSGS2C_DRAGON_UPGRADE_END : MSGS2C_DRAGON
{
    [Member(0)]
    public int nDragonID;
    [Member(1)]
    public int nNewLevel;
    public MSGS2C_DRAGON_UPGRADE_END()
        : base(2)
    {
        nDragonID = 0;
        nNewLevel = 0;
    }
};

public class MSGS2C_DRAGON_FIGHT_VALUE_CHANGE : MSGS2C_DRAGON
{
    [Member(0, "data")]
    public uint num;
    [Member(1)]
    public byte[] data;
    public MSGS2C_DRAGON_FIGHT_VALUE_CHANGE()
        : base(3)
    {
        num = 0;
    }
};
