using System;

//服务器下发的游戏时间
public class GameTimeTimerUserCmd : NullUserCmd
{
	[Member(0)]
	public UInt64 qwGameTime;
	[Member(1)]
	public UInt64 qwUTCGameTime;

	public GameTimeTimerUserCmd()
	{
		byCmd = 2;		//TIME_USERCMD;
		byParam = 1;	//GAMETIME_TIMER_USERCMD_PARA;
	}
}
