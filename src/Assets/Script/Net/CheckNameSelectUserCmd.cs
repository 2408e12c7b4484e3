/*
 * Fields carry Member indices 0 to 3. The constructor stamps command 24 with parameter 6 and
 * clears every field.
 */
using System;

//检查角色名 (创建角色前), 服务器原样返回并填 err_code: 0 可用, 1 重复, 2 含关键字, 10 ...
public class CheckNameSelectUserCmd : NullUserCmd
{
	[Member(0)]
	public Int32 type;
	[Member(1, 128)]
	public String name;
	[Member(2)]
	public UInt32 id;
	[Member(3)]
	public Int32 err_code;

	public CheckNameSelectUserCmd()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 6;	//CHECKNAME_SELECT_USERCMD_PARA;
		type = 0;
		name = String.Empty;
		id = 0;
		err_code = 0;
	}
}
