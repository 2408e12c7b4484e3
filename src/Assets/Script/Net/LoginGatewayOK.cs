/*
 * Gateway-login success message with command 104 and parameter 24. The constructor allocates the
 * 16-byte key buffer and zeroes both offsets.
 */
using System;

//登录网关成功: 带来之后收发所用的异或密钥 (key 中 keyOffset 处的 4 字节) 与消息序号起点
//客户端原样回发一次作为确认
public class LoginGatewayOK : NullUserCmd
{
	[Member(0, 16)]
	public Byte[] key;
	[Member(1)]
	public UInt32 keyOffset;
	[Member(2)]
	public UInt32 msgOffset;

	public LoginGatewayOK()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 24;	//CLIENT_LOGINGATEWAY_OK;
		key = new Byte[16];
		keyOffset = 0;
		msgOffset = 0;
	}
}
