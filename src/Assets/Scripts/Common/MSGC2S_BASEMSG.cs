/*
 * Parameterless construction chains to the byte constructor with type 0, and both build on command
 * MSG_C2LOGIC_BASEMSG.
 */
using System;

/// <summary>
/// 客户端发往逻辑服的基础消息包(MSG_C2LOGIC_BASEMSG), byType 为子消息号(stMessageGameServerToClient).
/// </summary>
public class MSGC2S_BASEMSG : MSGC2LOGIC
{
	[Member(0)]
	public Byte byType;

	public MSGC2S_BASEMSG()
		: this((byte)0)
	{
	}

	public MSGC2S_BASEMSG(byte type)
		: base(CMD.MSG_C2LOGIC_BASEMSG)
	{
		byType = type;
	}
}
