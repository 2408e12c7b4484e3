/*
 * Base message from the logic server with a one-byte sub-type. Every constructor funnels into the
 * byte one, which sets the package ID. The int overload keeps only the low byte, so 300 becomes
 * 44.
 */
using System;

/// <summary>
/// 逻辑服发给客户端的基础消息包(ID_MSG_BASE), byType 为子消息号(MSG_BODYLENTABLE).
/// </summary>
public class MSGS2C_BASEMSG : MSGLOGIC2C
{
	[Member(0)]
	public Byte byType;

	public MSGS2C_BASEMSG()
		: this((byte)0)
	{
	}

	public MSGS2C_BASEMSG(byte type)
		: base((byte)MSG2PACKAGE.ID_MSG_BASE)
	{
		byType = type;
	}

	public MSGS2C_BASEMSG(int type)
		: this((byte)type)
	{
	}

	public MSGS2C_BASEMSG(MSG_BODYLENTABLE type)
		: this((byte)type)
	{
	}
}
