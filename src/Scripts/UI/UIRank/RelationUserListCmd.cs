/*
 * Declares the rank list command and its wire layout, with field order fixed by the Member
 * indexes. num is tagged with the name of data, and the constructor starts data as an empty array
 * rather than null.
 */
using System;

//排行榜: 客户端填 nType (ERANKLIST) 请求, 服务器返回自己的名次与列表
public class RelationUserListCmd : NullUserCmd
{
	[Member(0)]
	public Int32 nType;
	[Member(1, 128)]
	public String szName;
	[Member(2)]
	public Int32 rank;
	[Member(3, "data")]
	public Int32 num;
	[Member(4)]
	public UserRankList[] data;

	public RelationUserListCmd()
	{
		byCmd = 59;		//RANK_USERCMD;
		byParam = 1;	//RELATIONUSER_RANKLIST_PARA_S;
		nType = 0;
		szName = String.Empty;
		rank = 0;
		num = 0;
		data = new UserRankList[0];
	}
}
