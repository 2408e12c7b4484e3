/*
 * Carries one payload field, charNo, which starts at 0, for the select command.
 */
using System;

//选择角色进入游戏
public class LoginSelectUserCmd : NullUserCmd
{
	[Member(0)]
	public UInt32 charNo;

	public LoginSelectUserCmd()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 3;	//LOGIN_SELECT_USERCMD_PARA;
		charNo = 0;
	}
}
