/*
 * Builds the account registration command, with the name and password in fixed 192- and 64-byte
 * fields.
 */
using System;

//注册帐号
public class UserLoginRegisterCmd : NullUserCmd
{
	[Member(0, 192)]
	public String pstrName;
	[Member(1, 64)]
	public String pstrPassword;

	public UserLoginRegisterCmd()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 37;	//USER_LOGININ_REGISTER_PARA;
		pstrName = String.Empty;
		pstrPassword = String.Empty;
	}
}
