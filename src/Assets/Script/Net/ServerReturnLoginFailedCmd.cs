/*
 * Command 104, parameter 3, carrying a single byte return code that defaults to zero.
 */
using System;

//登录失败, byReturnCode 为 LOGIN_RETURN
public class ServerReturnLoginFailedCmd : NullUserCmd
{
	[Member(0)]
	public Byte byReturnCode;

	public ServerReturnLoginFailedCmd()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 3;	//SERVER_RETURN_LOGIN_FAILED;
		byReturnCode = 0;
	}
}
