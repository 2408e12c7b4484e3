/// <summary>
/// Defines the server-to-client bounty quest messages, plus ActivitiesQuest, the client record of
/// one quest slot. Each message shares a fixed base number and sets msgtype 1 to 9. The list,
/// detail and position refresh messages carry a raw byte buffer with its count, while the others
/// report a slot position, a success byte or reward totals. ActivitiesQuest reads its slot fields
/// from a BinarySerializer and, once a Quest is attached, takes variable updates.
/// </summary>
public class MSGS2C_REWARDQUEST : MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_REWARDQUEST(byte type)
        : base(70)
    {
        msgtype = type;
    }
    public MSGS2C_REWARDQUEST()
        : this(0)
    {

    }
}
public class MSGS2C_QUERYREWARDQUESTLIST : MSGS2C_REWARDQUEST
{
    [Member(0, "data")]
    public int num;
    [Member(1)]
    public byte[] data;
    public MSGS2C_QUERYREWARDQUESTLIST()
        : base(1)
    {
        num = 0;
    }
}
public class ActivitiesQuest
{
    public int Pos;//位置索引
    public byte Quality;//品质
    public uint nGroupID;
    public uint nQuestID;
    public byte nState;
    public Quest quest;
    public float nRate;
    public int nQfinshGems;
    public float extrarate;
    /// <summary>
    /// extrarate is not assigned here, but like the fields set explicitly it starts at 0 by
    /// default.
    /// </summary>
    public ActivitiesQuest()
    {
        Pos = 0;
        Quality = 0;
        nGroupID = 0;
        nQuestID = 0;
        nState = 0;
        quest = null;
        nRate = 0;
        nQfinshGems = 0;
    }
    /// <summary>
    /// Reads five fields in a fixed order, int, byte, uint, uint, byte, so the buffer must hold
    /// them in exactly that order. quest, nRate, nQfinshGems and extrarate are not read and keep
    /// their current values.
    /// </summary>
    public void Deserialize(BinarySerializer bin)
    {
        Pos = bin.ReadInt();
        Quality = bin.ReadByte();
        nGroupID = bin.ReadUInt();
        nQuestID = bin.ReadUInt();
        nState = bin.ReadByte();
    }
    /// <summary>
    /// Does nothing while quest is null. Otherwise it looks up the variable named szValName in
    /// quest's variable map and overwrites its current value with nValue.
    /// </summary>
    public void UpQuest(MSGS2C_UPDATEQUESTVAR updateValue)
    {
        if (quest != null)
        {
            quest.m_mQuestVariable[updateValue.szValName].m_nCurrentValue = updateValue.nValue;
        }
    }
}
public class MSGS2C_ACCEPTREWARDQUEST : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public int nPosID;
    [Member(1)]
    public byte ret;//是否成功接
    public MSGS2C_ACCEPTREWARDQUEST()
        : base(2)
    {
        nPosID = 0;
        ret = 0;
    }
}
public class MSGS2C_QUERYREWARDQUESTDETAIL : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public int nPosID;//位置索引
    [Member(1)]
    public uint nGroupID;
    [Member(2)]
    public uint nQuestID;
    [Member(3)]
    public float nRate;
    [Member(4)]
    public float extrarate;//额外奖励比例
    [Member(5)]
    public int nQfinshGems;
    /// <summary>
    /// This count is bound to data, which stays null until a sender fills it.
    /// </summary>
    [Member(6, "data")]
    public int num;
    [Member(7)]
    public byte[] data;
    public MSGS2C_QUERYREWARDQUESTDETAIL()
        : base(3)
    {
        nPosID = 0;
        nGroupID = 0;
        nQuestID = 0;
        num = 0;
    }
}
public class MSGS2C_SHELLOUTREWARDQUEST : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public int nPosID;
    public MSGS2C_SHELLOUTREWARDQUEST()
        : base(4)
    {
        nPosID = 0;
    }
}
public class MSGS2C_SHELLOUTREWARDQUESTEXTRA : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public byte ret;//是否成功接
    public MSGS2C_SHELLOUTREWARDQUESTEXTRA()
        : base(5)
    {
        ret = 0;
    }
}
public class MSGS2C_REFRESHREWARDQUESTLIST : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public byte ret;//是否成功接
    public MSGS2C_REFRESHREWARDQUESTLIST()
        : base(6)
    {
        ret = 0;
    }
}
public class MSGS2C_QUERYREWARDQUESTEXTRA : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public uint nExp;
    [Member(1)]
    public uint nGold;
    [Member(2)]
    public uint nLilian;
    public MSGS2C_QUERYREWARDQUESTEXTRA()
        : base(7)
    {
        nExp = 0;
        nGold = 0;
        nLilian = 0;
    }
}
public class MSGS2C_QFINSHREWARDQUEST : MSGS2C_REWARDQUEST
{
    [Member(0)]
    public int nPosID;
    public MSGS2C_QFINSHREWARDQUEST()
        : base(8)
    {
        nPosID = 0;
    }
}
public class MSGS2C_REFRESHREWARDQUESTPOS : MSGS2C_REWARDQUEST//活动
{
    [Member(0)]
    public int count;
    [Member(1, "data")]
    public int num;
    [Member(2)]
    public byte[] data;
    public MSGS2C_REFRESHREWARDQUESTPOS()
        : base(9)
    {
        count = 0;
        num = 0;
    }
}
