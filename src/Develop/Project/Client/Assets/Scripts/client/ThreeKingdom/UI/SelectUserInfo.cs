using System;

//选择角色界面的一个角色
public class SelectUserInfo
{
	[Member(0)]
	public UInt32 CharID;
	[Member(1, 128)]
	public String CharName;
	[Member(2)]
	public Int32 Level;
	[Member(3)]
	public Byte Occupation;
	[Member(4)]
	public Byte Gender;
	[Member(5)]
	public Byte nHead;
	[Member(6)]
	public Byte nStature;
	[Member(7)]
	public Byte nConstellation;
	[Member(8)]
	public UInt32 Fashion;
	[Member(9)]
	public UInt32 Wings;
	[Member(10)]
	public UInt32 UnWings;
	[Member(11)]
	public UInt32 petModel;
	[Member(12)]
	public UInt32 petScale;
	[Member(13)]
	public Equipment CharEquip;

	public SelectUserInfo()
	{
		CharID = 0;
		CharName = String.Empty;
		Level = 0;
		CharEquip = new Equipment();
	}
}
