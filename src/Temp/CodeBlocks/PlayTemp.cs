/*
 * Plain data holders with constructor defaults: nReward starts at -1, the other numbers start at 0
 * and the name starts empty.
 */
using UnityEngine;

public class TagPlayerAchieves
{
	public int nReward;

	public TagPlayerAchieves()
	{
		this.nReward = -1;
	}
}

public class TempleRewardRecord
{
	public int index;

	public int count;

	public TempleRewardRecord()
	{
		this.index = 0;
		this.count = 0;
	}
}

public class DuelRecod
{
	public string strName;

	public byte ucResult;

	public DuelRecod()
	{
		this.strName = string.Empty;
		this.ucResult = 0;
	}
}

public class stSkillResult
{
	public byte ucDodge;

	public byte ucCt;

	public byte ucHarmabsorb;

	public int nHPHurt;

	public stSkillResult()
	{
		this.ucDodge = 0;
		this.ucCt = 0;
		this.nHPHurt = 0;
	}
}
