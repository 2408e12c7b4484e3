/*
 * Drives one skill entry in a skill list. SetData binds a skill ID and slot position, then fills
 * the icon, name, MP cost and cooldown from the skill definition and the main player's learned
 * level. Unlearned skills are greyed out and show their first level's requirement. A level-up
 * marker appears only when a next level exists and the main player can take it. UpdateState
 * redraws the already-bound ID, and SetButtonState sets the equip button's label and sprite. Both
 * rely on SetData having set SkillID first, because InitCompnent leaves it at 0.
 */
using UnityEngine;

public class Item_CheckSkill : UIController {

	int SkillID;
	UISlicedSprite sprIcon;
	GameObject spritLevelUp;
	GameObject objEquip;
	/// <summary>
	/// Learned level plus one; when a next level exists, it is the 1-based index into skill_lv for
	/// that level.
	/// </summary>
	int nextLv;
	SkillOne ski;
	UICheckbox check;
	UILabel labName;
	UILabel labCost;
	UILabel labCD;
	UILabel labBtn;
	
	GameObject objIsEquip;
	/// <summary>
	/// Only SetButtonState writes this, so GetSkillState returns whatever that call last saw.
	/// </summary>
	bool IsEquiped;
	/// <summary>
	/// Makes InitCompnent run once, so the repeated Init calls from SetData and UpdateState cost
	/// nothing after the first.
	/// </summary>
	bool bInit = false;
	UILabel labLearnLv;
	GameObject objNewLearn;
	UISlicedSprite bgBtn;

	public void Init()
	{
		InitCompnent();
	}

	/// <summary>
	/// Reading the ID also hides the new-learn marker, so calling it counts as the entry having
	/// been seen.
	/// </summary>
	public int GetSkillID()
	{
		SetLearnShow(false);
		return SkillID;
	}
	
	public bool GetSkillState()
	{
		return IsEquiped;
	}

	/// <summary>
	/// Every child looked up here must exist under this transform; a missing one fails at its
	/// GetComponent or gameObject access.
	/// </summary>
	void InitCompnent()
	{
		if(bInit)
			return;
		bInit = true;
		sprIcon = transform.FindChild("sprIcon").GetComponent<UISlicedSprite>();
		spritLevelUp = transform.FindChild("Sprit_LevelUp").gameObject;
		check = this.GetComponent<UICheckbox>();
		labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
		labCost = transform.FindChild("Label_Cost").GetComponent<UILabel>();
		objIsEquip = transform.FindChild("isEquip").gameObject;
		labCD = transform.FindChild("Label_CD").GetComponent<UILabel>();
		labLearnLv = transform.FindChild("Label_LearnLv").GetComponent<UILabel>();
		// Starting at 0 keeps SetButtonState from doing anything until SetData assigns a real ID.
		SkillID = 0;
		objEquip = transform.FindChild("Btn_Equip").gameObject;
		objNewLearn = transform.FindChild("ObjIsNew").gameObject;
		labBtn = objEquip.transform.FindChild("Labe").GetComponent<UILabel>();
		bgBtn = objEquip.transform.FindChild("bg").GetComponent<UISlicedSprite>();
	}

	public void SetLearnShow(bool bshow)
	{
		objNewLearn.SetActive(bshow);
	}
	public void CheckMe(bool bcheck)
	{
		check.isChecked = bcheck;
	}


	/// <summary>
	/// Redraws for the current SkillID without changing the binding. If the definition lookup
	/// fails, only the level-up marker is hidden and every other label keeps its old text.
	/// </summary>
	public void UpdateState()
	{
		Init();
		ski = UnitySingleton<DataManager>.Instance.GetSkillByID(SkillID);
		if(ski == null)
		{
			spritLevelUp.gameObject.SetActive(false);
			return;

		}
		sprIcon.spriteName = ski.IconName;
		// A skill missing from the player's index is unlearned, so the first level's numbers are
		// shown. CoolDownTime is divided by 1000, so 2500 becomes "2.5s".
		if(!UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex.ContainsKey(SkillID))
		{
			Skill_Lv lv = ski.skilllvSet.skill_lv[0];
			objIsEquip.SetActive(false);
			spritLevelUp.gameObject.SetActive(false);
			labCost.text = lv.sConst.constMP.MValue.ToString();
			labCD.text = (lv.CoolDownTime/1000.0f).ToString() + "s";
			labName.text = UnitySingleton<DataManager>.Instance.GetString(ski.SkillName);
			labLearnLv.text = UnitySingleton<DataManager>.Instance.GetString(110302,lv.LevelLimit.ToString());
			sprIcon.color = Color.grey;
			return ;
		}
		int level = UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex[SkillID].SkillLv;
		labLearnLv.text = string.Empty;
		// Levels are 1-based. A level above the definition's count is logged and the labels keep
		// their previous text.
		if(level > ski.skilllvSet.skill_lv.Count)
		{
			Helper.LogError.Invoke("技能等级错了");
			return;
		}
		Skill_Lv nlv = ski.skilllvSet.skill_lv[level - 1];
		labCost.text = nlv.sConst.constMP.MValue.ToString();
		labCD.text = (nlv.CoolDownTime/1000.0f).ToString() + "s";
		// The name gets the level and the maximum, for example level 3 of 5 shows "[3/5]".
		labName.text = UnitySingleton<DataManager>.Instance.GetString(ski.SkillName) + "[" + level.ToString() + "/" + ski.skilllvSet.skill_lv.Count.ToString() + "]";
		if(ski.SkillType != 5)//skilltype  = 5 means普攻
		{
			objEquip.SetActive(true);
		}
		else
		{
			objEquip.SetActive(false);
		}
		sprIcon.color = Color.white;
		// At level 3 of 5, nextLv is 4 and skill_lv[3] is tested. At level 5, nextLv is 6, which
		// exceeds the count, so the marker stays hidden.
		nextLv = UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex[SkillID].SkillLv + 1;
		Skill_Lv cal = new Skill_Lv();
		if(ski.skilllvSet.skill_lv.Count >= nextLv)
		{
			cal = ski.skilllvSet.skill_lv[nextLv - 1];
			if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SkillCanLevelUp(cal))
			{
				spritLevelUp.gameObject.SetActive(true);
			}
			else
			{
				spritLevelUp.gameObject.SetActive(false);
			}
		}
		else
		{
			spritLevelUp.gameObject.SetActive(false);
		}

		

	}

	/// <summary>
	/// Does nothing while SkillID is 0. The equipped and unequipped branches each set the marker,
	/// the localized text and the button sprite together.
	/// </summary>
	public void SetButtonState()
	{
		if(SkillID > 0)
		{
			if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SkillIsEquip((uint)SkillID))//是否装备
			{
				IsEquiped = true;
				objIsEquip.SetActive(true);
				labBtn.text =UnitySingleton<DataManager>.Instance.GetString(100029);
				bgBtn.spriteName = "Btn_01";
			}
			else
			{
				IsEquiped = false;
				objIsEquip.SetActive(false);
				labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100028);
				bgBtn.spriteName = "Btn_02_1";
			}
		}
	}

	/// <summary>
	/// On a failed lookup SkillID keeps its previous value. The pos value only goes into the equip
	/// button's name, so the button's name carries the slot position.
	/// </summary>
	public void SetData(int sID,int pos)
	{
		Init();
		ski = UnitySingleton<DataManager>.Instance.GetSkillByID(sID);
		if(ski == null)
		{
			spritLevelUp.gameObject.SetActive(false);
			return;
			
		}
		SkillID = sID;
		objEquip.name = "EquipS_"+pos;
		SetButtonState();//按钮显示
		sprIcon.spriteName = ski.IconName;
		// Unlike UpdateState, this branch also hides the equip button for unlearned skills.
		if(!UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex.ContainsKey(sID))
		{
			Skill_Lv cal = ski.skilllvSet.skill_lv[0];
			spritLevelUp.gameObject.SetActive(false);
			labCost.text = cal.sConst.constMP.MValue.ToString();
			labCD.text = (cal.CoolDownTime/1000.0f).ToString() + "s";
			labName.text = UnitySingleton<DataManager>.Instance.GetString(ski.SkillName);
			labLearnLv.text = UnitySingleton<DataManager>.Instance.GetString(110302,cal.LevelLimit.ToString());
			objEquip.SetActive(false);

			sprIcon.color = Color.grey;
			return ;
		}
		int level = UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex[sID].SkillLv;
		if(level > ski.skilllvSet.skill_lv.Count)
		{
			Helper.LogError.Invoke("技能等级错了");
			return ;
		}
		Skill_Lv cal2 = ski.skilllvSet.skill_lv[level-1];
		labCost.text = cal2.sConst.constMP.MValue.ToString();
		labCD.text = (cal2.CoolDownTime/1000.0f).ToString() + "s";
		labLearnLv.text = string.Empty;
		labName.text = UnitySingleton<DataManager>.Instance.GetString(ski.SkillName) + "[" + level.ToString() + "/" + ski.skilllvSet.skill_lv.Count.ToString() + "]";
		if(ski.SkillType != 5)//skilltype  = 5 means普攻
		{
			objEquip.SetActive(true);
		}
		else
		{
			objEquip.SetActive(false);
		}

		sprIcon.color = Color.white;
		nextLv =UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex[sID].SkillLv+ 1;
		// The same next-level test as UpdateState, run with the freshly bound sID.
		if(ski.skilllvSet.skill_lv.Count >= nextLv)//有下一等级  不是满级的情况
		{
			Skill_Lv cal =new Skill_Lv();
			cal = ski.skilllvSet.skill_lv[nextLv-1];
			if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SkillCanLevelUp(cal))
			{
				spritLevelUp.gameObject.SetActive(true);
			}
			else
			{
				spritLevelUp.gameObject.SetActive(false);
			}
		}
		else//满级的时候
		{
			spritLevelUp.gameObject.SetActive(false);
		}
	}
}
