/*
 * Define three buff messages on MSGS2C_BASEMSG, numbered 83, 84 and 85 for add, delete and
 * time-out. All three share their first five fields in the same Member order: target type, target
 * ID, buff type, buff ID and buff level. A handler can therefore identify the buff the same way in
 * each. Only MSGS2C_ADDBUFF adds a multiple and a remaining value.
 */
using UnityEngine;

/// <summary>
/// 以BUFF方式发给客户端 
/// 比如说 为了让客户端几面上显示一个倒计时的东西，包括图标 中文名称 效果描述  剩余时间等等
/// 那么可以考虑用BUFF的方式 发给客户端
/// </summary>

public class MSGS2C_ADDBUFF : MSGS2C_BASEMSG
{
    [Member(0)]
    public int nTragType;
    [Member(1)]
    public int nTragetID;
    [Member(2)]
    public int nBuffType;		//Buff类别
    [Member(3)]
    public int nBuffID;		//Buffid
    [Member(4)]
    public int nBuffLevel;		//Buff等级
    [Member(5)]
    public int nMultiple;		//倍数
    /// <summary>
    /// ulRemain is the only 64-bit field in these messages; every other field is a 32-bit int.
    /// </summary>
    [Member(6)]
    public ulong ulRemain;
    public MSGS2C_ADDBUFF()
        : base(83)
    {
        nTragType = 0;
        nTragetID = 0;
        nBuffType = 0;
        nBuffID = 0;
        nBuffLevel = 0;
        nMultiple = 0;
        ulRemain = 0;
    }
}
public class MSGS2C_DELBUFF : MSGS2C_BASEMSG
{
    [Member(0)]
    public int nTragType;
    [Member(1)]
    public int nTragetID;
    [Member(2)]
    public int nBuffType;		//Buff类别
    [Member(3)]
    public int nBuffID;		//Buffid
    [Member(4)]
    public int nBuffLevel;		//Buff等级
    public MSGS2C_DELBUFF()
        : base(84)
    {
        nTragType = 0;
        nTragetID = 0;
        nBuffType = 0;
        nBuffID = 0;
        nBuffLevel = 0;
    }

}
public class MSGS2C_BUFFTIMEOUT : MSGS2C_BASEMSG
{
    [Member(0)]
    public int nTragType;
    [Member(1)]
    public int nTragetID;
    [Member(2)]
    public int nBuffType;		//Buff类别
    [Member(3)]
    public int nBuffID;		//Buffid
    [Member(4)]
    public int nBuffLevel;		//Buff等级
    public MSGS2C_BUFFTIMEOUT()
        : base(85)
    {
        nTragType = 0;
        nTragetID = 0;
        nBuffType = 0;
        nBuffID = 0;
        nBuffLevel = 0;
    }
}
