/*
 * Two friend role records, identical through index 10, with each public field numbered by a
 * MemberAttribute; the Facebook record adds powerscore at 11.
 */
using Pragma;
using UnityEngine;

public class GameFriendInfoObnenix
{
    [MemberAttribute(0)]
    public uint accid;
    [MemberAttribute(1)]
    public uint roleid;
    /// <summary>
    /// Only the string fields, here and at index 8, pass 128 as a second attribute argument.
    /// </summary>
    [MemberAttribute(2, 128)]
    public string szName;
    [MemberAttribute(3)]
    public uint level;
    [MemberAttribute(4)]
    public byte camp;
    [MemberAttribute(5)]
    public byte gender;
    [MemberAttribute(6)]
    public byte headPic;
    [MemberAttribute(7)]
    public byte occupation;
    [MemberAttribute(8, 128)]
    public string servername;
    [MemberAttribute(9)]
    public byte isonline;
    [MemberAttribute(10)]
    public uint offlinetime;
}

public class GameFriendInfoFacebook
{
    [MemberAttribute(0)]
    public uint accid;
    [MemberAttribute(1)]
    public uint roleid;
    [MemberAttribute(2, 128)]
    public string szName;
    [MemberAttribute(3)]
    public uint level;
    [MemberAttribute(4)]
    public byte camp;
    [MemberAttribute(5)]
    public byte gender;
    [MemberAttribute(6)]
    public byte headPic;
    [MemberAttribute(7)]
    public byte occupation;
    [MemberAttribute(8, 128)]
    public string servername;
    [MemberAttribute(9)]
    public byte isonline;
    [MemberAttribute(10)]
    public uint offlinetime;
    /// <summary>
    /// This is the one field GameFriendInfoObnenix lacks, numbered next after offlinetime's 10.
    /// </summary>
    [MemberAttribute(11)]
    public int powerscore;
}
