/*
 * Builds the quick-login command, carrying a fixed 64-byte mac field that stays zero-filled until
 * set.
 */
using System;

//快速登录 (以本机 mac 为帐号)
public class stUserQuickLoginInLoginCmd : NullUserCmd
{
	[Member(0, 64)]
	public Byte[] mac;

	public stUserQuickLoginInLoginCmd()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 35;	//USER_LOGININ_LOGIN_QUICK_PARA;
		mac = new Byte[64];
	}
}
