/*
 * A header of three fields tagged Member 0 to 2, all set to zero on construction.
 */
using System;

/// <summary>
/// 所有指令的消息头: 指令号, 参数号, 时间戳(发送时由 BaseNet 填入消息序号).
/// </summary>
public class NullUserCmd
{
	[Member(0)]
	public Byte byCmd;
	[Member(1)]
	public Byte byParam;
	[Member(2)]
	public UInt32 dwTimestamp;

	public NullUserCmd()
	{
		byCmd = 0;		//CMD_NULL
		byParam = 0;	//PARA_NULL
		dwTimestamp = 0;
	}
}
