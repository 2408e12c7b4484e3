/*
 * Command 24, parameter 1. The constructor fills all three slots with new SelectUserInfo objects,
 * so each slot holds an object before data is read in.
 */
using System;

//角色列表 (每个帐号最多 3 个角色, CharID 为 0 表示空位)
public class UserInfoUserCmd : NullUserCmd
{
	[Member(0, 3)]
	public SelectUserInfo[] charInfo;

	public UserInfoUserCmd()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 1;	//USERINFO_SELECT_USERCMD_PARA;
		charInfo = new SelectUserInfo[3];
		for (int i = 0; i < charInfo.Length; i++)
		{
			charInfo[i] = new SelectUserInfo();
		}
	}
}
