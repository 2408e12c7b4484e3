/*
 * Message tagged command 24, parameter 15, carrying one Int32 step that starts at zero.
 */
using System;

//服务器通知登录进行到的步骤 (LoginStep)
public class LoginStepSelectUserCmd : NullUserCmd
{
	[Member(0)]
	public Int32 step;

	public LoginStepSelectUserCmd()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 15;	//LOGIN_STEP_SELECT_USERCMD_S;
		step = 0;
	}
}
