/*
 * Base for logic-server messages: it sets command MSG_LOGIC2C and takes the package number as the
 * parameter, defaulting to package 0.
 */
using System;

/// <summary>
/// 逻辑服发给客户端的消息(MSG_LOGIC2C): byParam 为消息包号(MSG2PACKAGE / LOGICMSG).
/// </summary>
public class MSGLOGIC2C : NullUserCmd
{
	public MSGLOGIC2C()
		: this((byte)0)
	{
	}

	public MSGLOGIC2C(byte package)
	{
		byCmd = CMD.MSG_LOGIC2C;
		byParam = package;
	}
}
