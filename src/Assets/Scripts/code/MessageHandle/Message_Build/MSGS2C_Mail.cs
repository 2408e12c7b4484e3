/*
 * Define the mail-record messages. MSGS2C_MAILRECORD sends 6 to MSGLOGIC2C and keeps the subtype
 * in Param, and each subclass picks subtype 1 to 7. Lists and single additions carry Email
 * records, and the content message carries text plus a counted byte payload. The delete, remove,
 * update and send messages carry only IDs, times, flags or a result code.
 */
using UnityEngine;


public class MSGS2C_MAILRECORD:MSGLOGIC2C
{
    [Member(0)]
    public byte Param;
    public MSGS2C_MAILRECORD(byte type)
        : base(6)
    {
        Param = type;
    }
    public MSGS2C_MAILRECORD()
        : this(0)
    {
    }
}

public class MSGS2C_MAILRECORD_LIST : MSGS2C_MAILRECORD
{
    /// TO_BYTE_ARRAY
    [Member(0, "emaillist")]
    public int num;
    [Member(1)]
    public Email[] emaillist;
    public MSGS2C_MAILRECORD_LIST()
        : base(1)
    {
        num = 0;
    }
};

public class MSGS2C_MAILRECORD_ADD : MSGS2C_MAILRECORD
{
    /// MSG_MAILRECORD
    [Member(0)]
    public Email data;
    public MSGS2C_MAILRECORD_ADD()
        : base(2)
    {
    }
};

public class MSGS2C_MAILRECORD_CONTENT : MSGS2C_MAILRECORD
{
    /// MSG_MAILRECORD
    [Member(0)]
    public uint mailid;
    [Member(1)]
    public int nTextStrId;          //邮件字符表id(为0直接读取邮件信息，不为0读取字符表id邮件信息)

    /// <summary>
    /// num, at index 3, counts data at index 4, while sztext sits at index 2 though it is declared
    /// after num; keep these indices when reordering.
    /// </summary>
    [Member(3, "data")]
    public int num;
    [Member(2, 1024)]
    public string sztext;
    [Member(4)]
    public byte[] data;

    public MSGS2C_MAILRECORD_CONTENT()
        : base(3)
    {
        mailid = 0;
        nTextStrId = 0;
    }
};

public class MSGS2C_MAILRECORD_DEL : MSGS2C_MAILRECORD
{
    /// MSG_MAILRECORD
    [Member(0)]
    public uint delType;
    [Member(1)]
    public uint mailid;
    public MSGS2C_MAILRECORD_DEL()
        : base(4)
    {
        delType = 0;
        mailid = 0;
    }
};

public class MSGS2C_MAILRECORD_REMOVE : MSGS2C_MAILRECORD
{
    /// TO_BYTE_ARRAY
    [Member(0)]
    public uint mailid;
    public MSGS2C_MAILRECORD_REMOVE()
        : base(5)
    {
        mailid = 0;
    }
};

public class MSGS2C_MAILRECORD_UPDATE : MSGS2C_MAILRECORD
{
    [Member(0)]
    public uint mailid;
    [Member(1)]
    public uint delTime;           //修改时间，删除时间
    [Member(2)]
    public ushort accessory;		//附件
    [Member(3)]
    public ushort readflag;		//阅读
    public MSGS2C_MAILRECORD_UPDATE()
        : base(6)
    {
        mailid = 0;
        delTime = 0;
        accessory = 0;
        readflag = 0;
    }
};

public class MSGS2C_MAILRECORD_SEND : MSGS2C_MAILRECORD
{
    /// MSG_MAILRECORD
    [Member(0)]
    public byte nResult;

    public MSGS2C_MAILRECORD_SEND()
        : base(7)
    {
        nResult = 0;
    }
};
