/*
 * Carries one family member's ID, name, level, post and fighting power for trade war lists; the
 * Member attribute numbers 0 to 4 fix each field's position.
 */
using System;

//商战家族成员
public class MemberListInfo
{
    [Member(0)]
    public UInt32 playerID = (UInt32)0;
    [Member(1, CONST.MAX_NAMESIZE)]
    public String name = (String)String.Empty;
    [Member(2)]
    public UInt32 level = (UInt32)0;
    //职位
    [Member(3)]
    public Byte job = (Byte)0;
    //战斗力
    [Member(4)]
    public UInt32 fight = (UInt32)0;

    public MemberListInfo()
    {
    }
}
