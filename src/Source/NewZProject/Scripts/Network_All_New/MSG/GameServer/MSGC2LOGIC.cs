/*
 * Base message for traffic to the logic server: the parameterless constructor means package 0, and
 * both CRC fields start at zero.
 */
using System;

/// <summary>
/// 客户端发往逻辑服的消息(MSG_C2LOGIC): byParam 为消息包号, 消息头后带 crc 校验.
/// </summary>
public class MSGC2LOGIC : NullUserCmd
{
	[Member(0)]
	public UInt32 crc32;
	[Member(1)]
	public UInt32 crclen;

	public MSGC2LOGIC()
		: this((byte)0)
	{
	}

	public MSGC2LOGIC(byte package)
	{
		byCmd = CMD.MSG_C2LOGIC;
		byParam = package;
		crc32 = 0;
		crclen = 0;
	}
}
