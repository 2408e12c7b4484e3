/// <summary>
/// Mail requests under MOVE_MAILRECORD, where MAIL_Param is the sub-code byte each derived class
/// fixes at 1 to 4. Sending addresses the recipient by name. Reading, deleting and taking
/// attachments address an existing mail by its uint id.
/// </summary>
public class MSGC2S_MAILRECORD : MSGC2LOGIC
{

    [MemberAttribute(0)]
    public byte MAIL_Param;
    public MSGC2S_MAILRECORD(byte type)
        : base((byte)stMessageGameServerToClient.MOVE_MAILRECORD)
    {
        MAIL_Param = type;
    }

    public MSGC2S_MAILRECORD()
        : this(0)
    {
    }
};
//邮件发送
public class MSGC2S_MAILRECORD_SEND : MSGC2S_MAILRECORD
{
    [MemberAttribute(0)]
    public uint fromID;
    /// <summary>
    /// Recipient and title are limited to CONST.USERNAMELIMIT and the body to
    /// CONST.MAIL_MAXCONTENT. All three strings start null, while the constructor resets fromID to
    /// 0.
    /// </summary>
    [MemberAttribute(1, CONST.USERNAMELIMIT)]
    public string sztoName;
    [MemberAttribute(2, CONST.USERNAMELIMIT)]
    public string sztitle;
    [MemberAttribute(3, CONST.MAIL_MAXCONTENT)]
    public string sztext;
    public MSGC2S_MAILRECORD_SEND()
        : base(1)
    {
        fromID = 0;
    }
};

//邮件内容请求
public class MSGC2S_MAILRECORD_REQUEST : MSGC2S_MAILRECORD
{
    [MemberAttribute(0)]
    public uint mailid;

    public MSGC2S_MAILRECORD_REQUEST()
        : base(2)
    {
        mailid = 0;
    }
};

//删除邮件
public class MSGC2S_MAILRECORD_DELQUEST : MSGC2S_MAILRECORD
{
    [MemberAttribute(0)]
    public uint delType;//1邮件删除  2附件Id文件
    [MemberAttribute(1)]
    public uint mailid;

    public MSGC2S_MAILRECORD_DELQUEST()
        : base(3)
    {
        delType = 0;
        mailid = 0;
    }
};

//提取附件
public class MSGC2S_MAILRECORD_GETITEM : MSGC2S_MAILRECORD
{

    [MemberAttribute(0)]
    public uint mailid;

    public MSGC2S_MAILRECORD_GETITEM()
        : base(4)
    {
        mailid = 0;
    }
};
