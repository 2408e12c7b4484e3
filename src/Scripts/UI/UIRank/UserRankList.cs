/*
 * Describes one rank row, with wire order set by the Member indexes. Both name fields carry 128 in
 * their attribute, and the constructor sets only the two strings, to empty.
 */
using System;

//排行榜的一行
public class UserRankList
{
	[Member(0)]
	public Int32 nRank;
	[Member(1)]
	public Int32 up_down;
	[Member(2)]
	public UInt32 accid;
	[Member(3, 128)]
	public String szRoleName;
	[Member(4, 128)]
	public String szFamilyName;
	[Member(5)]
	public UInt32 nLevel;
	[Member(6)]
	public Byte camp;
	[Member(7)]
	public Byte occ;
	[Member(8)]
	public UInt32 dwValue;
	[Member(9)]
	public UInt32 dwValue2;
	[Member(10)]
	public UInt32 nFamilyPlayerNum;
	[Member(11)]
	public UInt32 nFamilyTotalPlayerNum;

	public UserRankList()
	{
		szRoleName = String.Empty;
		szFamilyName = String.Empty;
	}
}
