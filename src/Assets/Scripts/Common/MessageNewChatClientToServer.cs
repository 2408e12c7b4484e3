/*
 * Builds a chat message whose text travels as a byte array with a separate length field. The
 * System.Text import backs the encoding done in strData.
 */
using System.Text;

public class MSGC2S_NEWCHAT : MSGC2S_BASEMSG
{
    [MemberAttribute(0)]
    public int nType;			//类型
    [MemberAttribute(1)]
    public int nSenderType;		//发送者类型
    [MemberAttribute(2)]
    public int nSenderID;		//发送者id
    [MemberAttribute(3)]
    public byte bVipLevel;
    [MemberAttribute(4)]
    public byte bGm;			// 是否为Gm
    [MemberAttribute(5, CONST.USERNAMELIMIT)]
    public string strSenderName;
    [MemberAttribute(6, CONST.USERNAMELIMIT)]
    public string strTargetNam;	//对应的目标名字
    [MemberAttribute(7, "data")]
    public int num;				//消息长度
    [MemberAttribute(8)]
    public byte[] data;			//消息

    public MSGC2S_NEWCHAT() : base((byte)(stMessageGameServerToClient.REQ_CHAT_NEW)) 
    {
        nType = 0;
        nSenderType = 0;
        nSenderID = 0;
        num = 0;
        bVipLevel = 0;
        bGm = 0;
    }

    /// <summary>
    /// Write-only: assigning text encodes it with CONST.MyEncoding and stores the byte count in
    /// num. Text set this way keeps num equal to data.Length, and num counts bytes, not characters.
    /// </summary>
    public string strData
    {
        set
        {
            data = CONST.MyEncoding.GetBytes(value);
            num = data.Length;
        }
    }
};
