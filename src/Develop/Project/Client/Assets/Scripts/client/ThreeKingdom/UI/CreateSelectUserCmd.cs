using System;

//创建角色
public class CreateSelectUserCmd : NullUserCmd
{
	[Member(0, 128)]
	public String szRoleName;
	[Member(1)]
	public SByte nSex;
	[Member(2)]
	public SByte nOccupation;
	[Member(3)]
	public Byte btCountry;
	[Member(4)]
	public Byte nHead;
	[Member(5)]
	public Byte nStature;
	[Member(6)]
	public Byte nConstellation;
	[Member(7)]
	public UInt32 roleid;

	public CreateSelectUserCmd()
	{
		byCmd = 24;		//SELECT_USERCMD;
		byParam = 2;	//CREATE_SELECT_USERCMD_PARA;
		szRoleName = String.Empty;
	}
}
