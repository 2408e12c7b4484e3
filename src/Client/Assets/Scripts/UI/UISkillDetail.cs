/*
 * Fills the skill detail panel for one skill id: the level count, the current level's description,
 * and the next level's mana cost, cooldown, level, gold and lilian needs, plus the learn button's
 * state. ShowSkillInfo reads the player's learned skill and the skill's level table.
 * replaceSkillExplain builds each description from a string-table entry, filling $n$ markers and
 * {n} format slots from damage and buff data.
 */
using UnityEngine;

public class UISkillDetail : MonoBehaviour 
{
	
	private UILabel labCurSkill;//当前技能描述
	private UILabel labNeedLv,labNext,labCostMp,labCD,labNextCostMoney,labNextCostLifeExp;
	private UILabel labSkillLvs;
	
	private BoxCollider objLevelUp;
	private UISlicedSprite sprLevelUp;
	
	private bool bInit=false;
	
	private GameObject objNext;
	
	
	void InitCompent()
	{
		if(bInit) return;
		bInit=true;
		labCurSkill=transform.FindChild("SkillLabel_Group/Label_Description").GetComponent<UILabel>();
		
		Transform LvLabs = transform.FindChild("NextLvLabs");
		labNeedLv=LvLabs.FindChild("Label_UpLv").GetComponent<UILabel>();
		labNext=LvLabs.FindChild("Label_NextDescription").GetComponent<UILabel>();
		labCostMp=LvLabs.FindChild("Label_UpCost").GetComponent<UILabel>();
		labCD=LvLabs.FindChild("Label_UpCD").GetComponent<UILabel>();
		labSkillLvs=transform.FindChild("Lab_SkllLv").GetComponent<UILabel>();
		labNextCostMoney=LvLabs.FindChild("Label_UpGold").GetComponent<UILabel>();
		labNextCostLifeExp=LvLabs.FindChild("Label_UpLifeExp").GetComponent<UILabel>();
		objLevelUp = transform.FindChild("Btn_LevelUp").GetComponent<BoxCollider>();
		sprLevelUp=objLevelUp.transform.FindChild("Bg").GetComponent<UISlicedSprite>();
		objNext=LvLabs.gameObject;
	}

	
	//更新自身技能
	public void ShowSkillInfo(int skillID)
	{
		SkillInfo HaveSkill = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(skillID);
		InitCompent();
		SkillOne tmpSkill = UnitySingleton<DataManager>.Instance.GetSkillByID(skillID);
		// An unlearned skill shows 0 as its level and previews level 1, the table's first entry,
		// as the next step; the button stays disabled.
		if (HaveSkill == null)//没有该技能
		{
			//升级按钮,如果没有就要设置为不可用
			SetButtonLvState(false);
			objNext.SetActive(true);
			labSkillLvs.text = "0/"+tmpSkill.skilllvSet.skill_lv.Count.ToString();
			
			Skill_Lv lv1 = UnitySingleton<DataManager>.Instance.GetSkillByID(skillID).skilllvSet.skill_lv[0];
			labCurSkill.text = UnitySingleton<DataManager>.Instance.GetString(110303);//当前未学习该技能
			labCostMp.text = lv1.sConst.constMP.MValue.ToString();
			// Cooldown is stored in milliseconds, so 1500 shows as 1.5s.
			labCD.text = (lv1.CoolDownTime/1000.0f).ToString()+"s";
			labNext.text = replaceSkillExplain(lv1);
			
			Player mainP = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
			// Each requirement is tagged green when the player meets it and red when not, then
			// closed with [-]; for example, LevelLimit 20 at player level 18 shows a red 20.
			if(mainP.byLevel >= lv1.LevelLimit)
				labNeedLv.text = "[00ff00]";
			else
				labNeedLv.text = "[ff0000]";
			labNeedLv.text += lv1.LevelLimit.ToString()+"[-]";
			
			if(mainP.pMoney >= lv1.MoneyCost)
				labNextCostMoney.text = "[00ff00]";
			else
				labNextCostMoney.text = "[ff0000]";
			labNextCostMoney.text += lv1.MoneyCost.ToString()+"[-]";
			
			if(mainP.LifeExp >= lv1.LilianCost)
				labNextCostLifeExp.text = "[00ff00]";
			else
				labNextCostLifeExp.text = "[ff0000]";
			labNextCostLifeExp.text += lv1.LilianCost.ToString()+"[-]";
			mainP = null;
		}else{//明明有该技能
			labSkillLvs.text = HaveSkill.SkillLv.ToString()+"/"+tmpSkill.skilllvSet.skill_lv.Count.ToString();
			SetButtonLvState(false);
			// SkillLv is 1-based: at level 3 of 5 the label reads 3/5, this entry is skill_lv[2]
			// and the next is skill_lv[3].
			Skill_Lv thisskillLv = tmpSkill.skilllvSet.skill_lv[HaveSkill.SkillLv-1];
			labCurSkill.text = replaceSkillExplain(thisskillLv);
			
			Skill_Lv lvNext = new Skill_Lv();
			// When SkillLv equals the table size the skill is maxed: current-level mana and
			// cooldown are shown, the other costs read 0, and the method returns with the button
			// still disabled.
			if(HaveSkill.SkillLv < tmpSkill.skilllvSet.skill_lv.Count)
			{
				lvNext = tmpSkill.skilllvSet.skill_lv[HaveSkill.SkillLv];//本来是少一个的
				objNext.SetActive(true);
			}else{//已满级
				lvNext = null;
				objNext.SetActive(true);
				labCostMp.text = thisskillLv.sConst.constMP.MValue.ToString();
				labNext.text = UnitySingleton<DataManager>.Instance.GetString(110304);//该技能已经满级无法提升
				labNextCostLifeExp.text = "0";
				labNextCostMoney.text = "0";
				labNeedLv.text = "0";
				labCD.text = (thisskillLv.CoolDownTime/1000.0f).ToString()+"s";
				return;
			}
			
			labCostMp.text = lvNext.sConst.constMP.MValue.ToString();
			labCD.text = (lvNext.CoolDownTime/1000.0f).ToString()+"s";
			
			Player mainP = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
			if(mainP.byLevel >= lvNext.LevelLimit)
				labNeedLv.text = "[00ff00]";
			else
				labNeedLv.text = "[ff0000]";
			labNeedLv.text += lvNext.LevelLimit.ToString()+"[-]";
			
			if(mainP.pMoney >= lvNext.MoneyCost)
				labNextCostMoney.text = "[00ff00]";
			else
				labNextCostMoney.text = "[ff0000]";
			labNextCostMoney.text += lvNext.MoneyCost.ToString()+"[-]";
			
			if(mainP.LifeExp >= lvNext.LilianCost)
				labNextCostLifeExp.text = "[00ff00]";
			else
				labNextCostLifeExp.text = "[ff0000]";
			labNextCostLifeExp.text += lvNext.LilianCost.ToString()+"[-]";
			
			// The button is enabled only when SkillCanLevelUp accepts lvNext for the main player.
			SetButtonLvState(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SkillCanLevelUp(lvNext));
			labNext.text = replaceSkillExplain(lvNext);
			
			HaveSkill = null;
			tmpSkill = null;
			mainP = null;
			lvNext = null;
		}
	}
	
	void SetButtonLvState(bool bshow)
	{
		// Disabling the collider blocks clicks; the extra true argument selects the other sprite
		// variant of the same button type.
		objLevelUp.enabled  = bshow;
		if(bshow)
		{
			Helper.SetBtnSprite(sprLevelUp,EBTN_TYPE.BTN_BULE_FRAME);
		}else{
			Helper.SetBtnSprite(sprLevelUp,EBTN_TYPE.BTN_BULE_FRAME,true);
		}
	}
	
	string replaceSkillExplain(Skill_Lv sLv)//自身技能描述
	{
		string res = string.Empty;
		// LevelDesc holds a string-table id as text; when LevelDescTrue is false, $1$ to $5$ take
		// damage values, $1$ as a percentage, so AtkProp 0.25 gives 25.
		res = UnitySingleton<DataManager>.Instance.GetString(int.Parse(sLv.LevelDesc));
		if(sLv.LevelDescTrue == false)
		{
			SkillHurtResult hurt = sLv.skillState.skillHurtInfo.skillResult.sufferResult.skillHuit;
			res = res.Replace("$1$",(hurt.AtkProp*100).ToString());
			res = res.Replace("$2$",hurt.AtkAddValue.ToString());
			res = res.Replace("$3$",hurt.AtkHitValue.ToString());
			res = res.Replace("$4$",hurt.AtkCtPowerValue.ToString());
			res = res.Replace("$5$",hurt.AtkCtValue.ToString());
		}
		
		SkillCasterResult result = sLv.skillState.skillHurtInfo.skillResult.skillCastResult;
		// With no cast result only the $n$ substitutions apply and no {n} formatting is done.
		if(result == null)
			return res;
		
		
		System.Collections.Generic.List<float> nums = new System.Collections.Generic.List<float>();
		for(int i = 0 ; i < result.skillBuffs.Count ; i ++)
		{
			BuffData data = UnitySingleton<DataManager>.Instance.GetBuffData(result.skillBuffs[i].BuffID);
			
			
			if(data == null)
				continue;
			// BuffLevel is 1-based: level 2 reads entry 1, and a level beyond the list skips that
			// buff.
			if(result.skillBuffs[i].BuffLevel-1 >= data.BuffLevelList.Count)
				continue;
			BuffLevel level = data.BuffLevelList[result.skillBuffs[i].BuffLevel-1];
			
			bool m = false;
			for(int j = 0 ; j < level.buffValues.Count ; j ++)
			{
				// $6$ becomes the buff duration in seconds, LastTime 5000 giving 5; the first buff
				// with values fills it, because later replaces find no marker left.
				res = res.Replace("$6$",(level.LastTime/1000.0f).ToString());
				switch(level.buffValues[j].BuffType)
				{
				case BuffTYPE.BUFF_PRO_PHYMINATK:
					if(!m){m=true;nums.Add(level.buffValues[j].AmendValue);}
					break;
				case BuffTYPE.BUFF_PRO_PHYMAXATK:
					if(!m){m=true;nums.Add(level.buffValues[j].AmendValue);}
					break;
				case BuffTYPE.BUFF_PRO_ELEMINATK:
					if(!m){m=true;nums.Add(level.buffValues[j].AmendValue);}
					break;
				case BuffTYPE.BUFF_PRO_ELEMAXATK:
					if(!m){m=true;nums.Add(level.buffValues[j].AmendValue);}
					break;
				case BuffTYPE.BUFF_PRO_IMMUNE_DEBUFF:
					
					break;
				default:
					nums.Add(level.buffValues[j].AmendValue);
					break;
				}
			}
		}
		
		// The collected values fill {0} to {4} in order; with none, or more than five, the text is
		// returned without string.Format.
		if(nums.Count==1)
			res = string.Format(res,nums[0]);
		if(nums.Count==2)
			res = string.Format(res,nums[0],nums[1]);
		if(nums.Count==3)
			res = string.Format(res,nums[0],nums[1],nums[2]);
		if(nums.Count==4)
			res = string.Format(res,nums[0],nums[1],nums[2],nums[3]);
		if(nums.Count==5)
			res = string.Format(res,nums[0],nums[1],nums[2],nums[3],nums[4]);
		
		return res;
	}
} 
