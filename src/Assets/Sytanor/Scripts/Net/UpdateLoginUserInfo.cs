/*
 * After any inherited [Member] fields, MySerializer lays this out as a 4-byte server id, one level
 * byte, then a 128-byte zero-padded name.
 */
using System;

//登录界面显示的各服角色信息
public class UpdateLoginUserInfo : NullUserCmd
{
	[Member(0)]
	public Int32 serverid;
	[Member(1)]
	public Byte userlevel;
	[Member(2, 128)]
	public String szUserName;

	public UpdateLoginUserInfo()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 34;	//SERVER_LOGINUSER_UPDATEINFO_PARA;
		szUserName = String.Empty;
	}
}
