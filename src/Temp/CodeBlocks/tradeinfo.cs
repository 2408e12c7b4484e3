/*
 * Plain records. MyTradeInfo holds family trade details, which ClearTrade resets to the same empty
 * values the constructor sets. FightSkillInfo holds a skill's ID, cooldown and use time.
 */
using GameProtocol;
using UnityEngine;

public class MyTradeInfo
{
	public uint tradeID;

	public uint familylevel;

	public string szFamilyName;

	public byte szFamilyJob;

	public string szFamilyAlias;

	public byte CityJob;

	public MyTradeInfo()
	{
		this.szFamilyName = (this.szFamilyAlias = string.Empty);
		this.szFamilyJob = 0;
		this.tradeID = (this.familylevel = 0u);
	}

	public void ClearTrade()
	{
		this.szFamilyName = (this.szFamilyAlias = string.Empty);
		this.szFamilyJob = 0;
		this.tradeID = (this.familylevel = 0u);
	}
}

public class FightSkillInfo
{
	public int skillID;

	public float skillCD;

	public ulong useSkillTime;
}
