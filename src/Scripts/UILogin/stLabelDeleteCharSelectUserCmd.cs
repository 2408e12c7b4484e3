/*
 * Sends a charid under the same command number as character selection, with param 4.
 */
using System;

//标记删除角色
public class stLabelDeleteCharSelectUserCmd : NullUserCmd
{
	[Member(0)]
	public UInt32 charid;

	public stLabelDeleteCharSelectUserCmd()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 4;	//LABELDELETE_USECMD_PARA;
		charid = 0;
	}
}
