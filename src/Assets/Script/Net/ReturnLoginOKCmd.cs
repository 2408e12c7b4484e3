/*
 * Command 104 with parameter 33. The constructor sets only pstrIP, so the numeric fields keep
 * their default of zero.
 */
using System;

//选服成功: 网关地址与登录临时编号
public class ReturnLoginOKCmd : NullUserCmd
{
	[Member(0)]
	public UInt32 dwUserID;
	[Member(1)]
	public UInt32 loginTempID;
	[Member(2, 64)]
	public String pstrIP;
	[Member(3)]
	public UInt16 wdPort;

	public ReturnLoginOKCmd()
	{
		byCmd = 104;	//LOGON_USERCMD;
		byParam = 33;	//SERVER_LOGINOK_RETURN_PARA;
		pstrIP = String.Empty;
	}
}
