/*
 * Carries one 4-byte result after any inherited [Member] fields; the constructor fixes command
 * 104, parameter 38.
 */
using System;

//注册结果, result 为 REGTYPE
public class UserRegisterResultCmd : NullUserCmd
{
	[Member(0)]
	public Int32 result;

	public UserRegisterResultCmd()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 38;	//USER_LOGININ_REGISTER_RETURN_PARA;
		result = 0;
	}
}
