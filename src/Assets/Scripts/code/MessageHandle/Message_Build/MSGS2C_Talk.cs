/*
 * Define MSGS2C_NEWCHAT, a chat message passed as 173 to MSGS2C_BASEMSG, carrying sender details,
 * two names and a counted byte payload that strData turns into text.
 */
using System.Text;
using UnityEngine;

public class MSGS2C_NEWCHAT : MSGS2C_BASEMSG
{
    public MSGS2C_NEWCHAT()
        : base(173)
    {
        nType = 0;
        nSenderType = 0;
        nSenderID = 0;
        num = 0;
    }
    [Member(0)]
    public int nType;
    [Member(1)]
    public int nSenderType;
    [Member(2)]
    public int nSenderID;
    [Member(3)]
    public byte nSenderCamp;
    [Member(4)]
    public byte bVipLevel;
    [Member(5)]
    public byte bGm;
    [Member(6, 128)]
    public string strSenderName;
    [Member(7, 128)]
    public string strTargetName;
    [Member(8, "data")]
    public int num;
    [Member(9)]
    public byte[] data;

    public string strData
    {
        get
        {
			// Decodes only the first num bytes with CONST.MyEncoding on each read; data must be
			// set and num must not exceed its length, or GetString throws.
			return CONST.MyEncoding.GetString(data,0,num);
        }
    }
}
