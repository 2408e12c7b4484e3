/*
 * Plain per-skill record of ID, level, cooldown and last-use time, all starting at zero.
 */
using UnityEngine;

public class SkillInfo {
	public int SkillID;
	public int SkillLv;
	public int SkillCoolDownTime;
	public ulong SkillLastTime;

	public SkillInfo (){
		SkillID = 0;
		SkillLv = 0;
		SkillCoolDownTime = 0;
		SkillLastTime = 0;
	}
}
