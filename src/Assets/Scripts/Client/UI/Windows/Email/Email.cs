/*
 * Holds one mail record whose numbered MemberAttribute tags set each field's serialization order,
 * with 128 as a second argument on the string fields. GetSendName picks the sender text to
 * display.
 */
using System.Text;
using UnityEngine;


public class Email
{
    [MemberAttribute(0)]
    public uint mailid;				// 邮件 id
    
    [MemberAttribute(1)]
    public uint delTime;				// 邮件在服务器保存截至时间

    [MemberAttribute(2)]
    public int nState;              // 邮件状态

    [MemberAttribute(3)]
    public int nType;				// 邮件类型

    [MemberAttribute(4)]
    public ushort accessory;				// 附件个数

    [MemberAttribute(5)]
    public int titlestrid;               //邮件标题

    [MemberAttribute(6, 128)]
    public string szfromName;	// 发件人的名字

    [MemberAttribute(7, 128)]
    public string szsendtime;			// 邮件发送时间

    [MemberAttribute(8, 128)]
    public string sztitle;			// 邮件标题

    [MemberAttribute(9)]
    public uint fromID;             //发件人ID
      

    public string GetSendName()
    {
        // A zero fromID means the sender name came as plain text in szfromName. Any other value is
        // used as a string-table ID and looked up through DataManager.
        if (fromID == 0)
        {
            return szfromName;
        }
        else
        {
            return UnitySingleton<DataManager>.Instance.GetString((int)fromID);
        }
    }
}
