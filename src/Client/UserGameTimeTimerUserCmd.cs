using System;

//服务器请求时, 客户端回报自己的游戏时间
public class UserGameTimeTimerUserCmd : NullUserCmd
{
	[Member(0)]
	public UInt64 qwGameTime;

	public UserGameTimeTimerUserCmd()
	{
		byCmd = 2;		//TIME_USERCMD;
		byParam = 3;	//USERGAMETIME_TIMER_USERCMD_PARA;
	}
}
