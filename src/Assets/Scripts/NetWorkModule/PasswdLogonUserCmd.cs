/*
 * Builds the gateway logon command: a temporary login ID and a user ID, followed by the name and
 * password in fixed 192- and 64-byte fields.
 */
using System;

//连上网关后, 用登录服给的编号登录
public class PasswdLogonUserCmd : NullUserCmd
{
	[Member(0)]
	public UInt32 loginTempID;
	[Member(1)]
	public UInt32 dwUserID;
	[Member(2, 192)]
	public String pstrName;
	[Member(3, 64)]
	public String pstrPassword;

	public PasswdLogonUserCmd()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 5;	//PASSWD_LOGON_USERCMD_PARA;
		pstrName = String.Empty;
		pstrPassword = String.Empty;
	}
}
