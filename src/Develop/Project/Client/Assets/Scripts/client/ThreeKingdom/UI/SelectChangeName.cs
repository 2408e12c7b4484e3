using System;

//角色改名
public class SelectChangeName : NullUserCmd
{
	[Member(0)]
	public UInt32 id;
	[Member(1, 128)]
	public String name;

	public SelectChangeName()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 22;	//SELECT_SERVER_CHANGENAME;
		id = 0;
		name = String.Empty;
	}
}
