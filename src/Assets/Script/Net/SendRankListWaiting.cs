/*
 * Command 24, parameter 18, carrying one UInt32 rank that starts at zero.
 */
using System;

//排队等待进入时, 服务器发来当前排名
public class SendRankListWaiting : NullUserCmd
{
	[Member(0)]
	public UInt32 rank;

	public SendRankListWaiting()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 18;	//SEND_RANKLIST_WHEN_WAITING;
		rank = 0;
	}
}
