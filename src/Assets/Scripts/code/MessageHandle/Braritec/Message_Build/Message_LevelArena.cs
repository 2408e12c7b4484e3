/*
 * Define the level-arena messages the server sends to the client. MSGS2C_LEVELARENA always hands
 * 57 to MSGLOGIC2C and keeps the subtype in msgtype, its Member(0). Each subclass picks its
 * subtype, 1 to 8 with none repeated, through base(n). List messages carry a count tagged with the
 * name of an array of nested structs, and each struct's own Member indices order its fields. The
 * info-style messages carry an opaque byte array with an int count instead.
 */
using UnityEngine;


public class MSGS2C_LEVELARENA:MSGLOGIC2C
{
    [Member(0)]
    public byte msgtype;
    public MSGS2C_LEVELARENA(byte type)
        : base(57)
    {
        msgtype = type;
    }
    /// <summary>
    /// Chains to the byte constructor with 0, so a bare MSGS2C_LEVELARENA still reports family 57
    /// with msgtype 0.
    /// </summary>
    public MSGS2C_LEVELARENA()
        : this(0)
    {
    }
}

public class MSGS2C_RETURNLARENALIST : MSGS2C_LEVELARENA
{
    /// TO_BYTE_ARRAY
    [Member(0)]
    public uint nHighRank;
    [Member(1)]
    public uint nCurRank;
    [Member(2)]
    public uint nNextGetRewardTime;
    [Member(3)]
    public byte nPerDayMaxAttackCount;
    [Member(4)]
    public byte nPerDayMaxBuyCount;
    [Member(5)]
    public uint nNextCanAttackTime;
    [Member(6)]
    public uint nRewardRank;
    /// <summary>
    /// nHistoryNum is tagged "data" and counts the History entries; it is a uint, while most counts
    /// in these files are int.
    /// </summary>
    [Member(7, "data")]
    public uint nHistoryNum;
    [Member(8)]
    public History[] data;
    /// <summary>
    /// History is a struct, so copying an element of data into a local copies its values; to change
    /// an entry in place, write through data[i].
    /// </summary>
    public struct History
    {
        [Member(0)]
        public uint		    nOtherPlayerID;
        [Member(1, 128)]
        public string		Playername;
        [Member(2)]
        public byte		    ucIsAttack; // 1 序号 2 发起挑战
        [Member(3)]
        public byte		    ucWin;		// 1胜利 2失败
        [Member(4)]
        public int			ucChange;	// 1 排名上升 2 排名下降 3 保持
        [Member(5)]
        public uint		    nLevel;		// 等级
        [Member(6)]
        public byte		    headID;		// 头像
        [Member(7)]
        public uint		    nTime;		// 挑战时间
    };
    public MSGS2C_RETURNLARENALIST()
        : base(1)
    {
        nHighRank = 0;
        nCurRank = 0;
        nNextGetRewardTime = 0;
        nPerDayMaxAttackCount = 0;
        nPerDayMaxBuyCount = 0;
        nNextCanAttackTime = 0;
        nHistoryNum = 0;
    }
};

public class MSGS2C_LEVELARENA_PLAYER_LIST : MSGS2C_LEVELARENA
{
    /// TO_BYTE_ARRAY
    [Member(0)]
    public uint nType;
    [Member(1)]
    public uint nSelfRank;
    [Member(3, "data")]
    public uint nRanksNum;
    [Member(4)]
    public ArenaRank[] data;
    public struct ArenaRank
    {
        [Member(0)]
        public uint nPlayerID;
        [Member(1, 128)]
        public string sPlayerName;
        [Member(2)]
        public uint nLevel;
        [Member(3)]
        public uint nFightPower;
        [Member(4)]
        public uint nRank;			// 当前区域的竞技场名次 下标1 开始 假如nRank = 666 表示当前区域中第666名,如果没有名次用0xffff0000表示
        [Member(5)]
        public byte Occ;
        [Member(6)]
        public byte sex;
        [Member(7)]
        public byte nHeadPic;
    };
    public MSGS2C_LEVELARENA_PLAYER_LIST()
        : base(2)
    {
        nType = 0;
        nSelfRank = 0;
        nRanksNum = 0;
    }
};

/// <summary>
/// The fields are declared with Member indices in the order 0, 4, 5, 1, 2, 3; keep each index with
/// its field when moving declarations.
/// </summary>
public class MSGS2C_LEVELARENAWARART : MSGS2C_LEVELARENA
{
    [Member(0)]
    public uint playerid;
    [Member(4, "data")]
    public int num;
    [Member(5)]
    public byte[] data;	//MSGINFO
    [Member(1)]
    public byte ucResult;
    [Member(2)]
    public uint nRewardGold;
    [Member(3)]
    public uint nRewardWeiWang;

    public MSGS2C_LEVELARENAWARART()
        : base(3)
    {
        playerid = 0;
        num = 0;
        ucResult = 0;
        nRewardGold = 0;
        nRewardWeiWang = 0;
    }
};

public class MSGS2C_LEVELARENAARENAINFO : MSGS2C_LEVELARENA
{
    /// <summary>
    /// playerid and num are private, so code outside this class can read only data, though num is
    /// still tagged as data's count.
    /// </summary>
    [Member(0)]
    private uint playerid;
    [Member(1, "data")]
    private int num;
    [Member(2)]
    public byte[] data;	//MSGINFO

    public MSGS2C_LEVELARENAARENAINFO()
        : base(8)
    {
        playerid = 0;
        num = 0;
    }
};

public class MSGS2C_LEVELARENA_CLEAR_CD : MSGS2C_LEVELARENA
{
    /// MSGTYPE_ARENA
    [Member(0)]
    public uint nNextCanAttackTime;
    public MSGS2C_LEVELARENA_CLEAR_CD()
        : base(5)
    {
        nNextCanAttackTime = 0;
    }
}

public class MSGS2C_LEVELARENA_PLAYER_INFO : MSGS2C_LEVELARENA
{
    /// MSGTYPE_ARENA
    [Member(0)]
    public uint playerid;
    [Member(1, "data")]
    public int num;
    [Member(2)]
    public byte[] data;	//MSGINFO
    public MSGS2C_LEVELARENA_PLAYER_INFO()
        : base(6)
    {
        playerid = 0;
        num = 0;
    }
}

/// <summary>
/// Shares ucResult, nRewardGold and nRewardWeiWang with MSGS2C_LEVELARENAWARART, subtype 3, and
/// adds the resulting nRank.
/// </summary>
public class MSGS2C_LEVELARENA_RESULT : MSGS2C_LEVELARENA
{
    /// MSGTYPE_ARENA
    [Member(0)]
    public byte ucResult;
    [Member(1)]
    public uint nRank;	// 名次
    [Member(2)]
    public uint nRewardGold;
    [Member(3)]
    public uint nRewardWeiWang;

    public MSGS2C_LEVELARENA_RESULT()
        : base(4)
    {
        ucResult = 0;
        nRank = 0;
        nRewardGold = 0;
        nRewardWeiWang = 0;
    }
};

public class MSGS2C_LEVELARENA_GET_REWARD : MSGS2C_LEVELARENA
{
    [Member(0)]
    public uint nGetGold;
    [Member(1)]
    public uint nGetWeiwang;
    /// <summary>
    /// The same next-reward time also arrives in MSGS2C_RETURNLARENALIST, so either message can
    /// refresh it.
    /// </summary>
    [Member(2)]
    public uint nNextGetRewardTime;

    public MSGS2C_LEVELARENA_GET_REWARD()
        : base(7)
    {
        nGetGold = 0;
        nGetWeiwang = 0;
        nNextGetRewardTime = 0;
    }
};
