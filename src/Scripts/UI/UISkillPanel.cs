/*
 * A window with two tabs, skills and dragon design, switched by a pair of checkboxes. InitCompnent
 * caches the child panels once. Both Show variants open on the skill tab, and OnUIEvent swaps the
 * tabs by button name. Other calls are forwarded to one sub-panel.
 */
using UnityEngine;
using System;

public class UISkillPanel : UIWindow {

	UISkill uiSkill;
	UIDragonDesign uiDragon;
	UICheckbox checkSkill;
	UICheckbox checkDragon;
	bool bInit = false;
	/// <summary>
	/// Set by the Show methods and cleared by Hide.
	/// </summary>
	public bool IsShow = false;
	void InitCompnent()
	{
		if(bInit)
			return;
		bInit = true;
		uiSkill = base.transform.FindChild("UISkill").GetComponent<UISkill>();
		uiDragon = base.transform.FindChild("UIDragonDesign").GetComponent<UIDragonDesign>();
		checkSkill = base.transform.Find("CheckBox_ChaType/Btn_Skill").GetComponent<UICheckbox>();
		checkDragon = base.transform.FindChild("CheckBox_ChaType/Btn_DragonDesign").GetComponent<UICheckbox>();


	}
	public override void Show()
	{
		IsShow = true;
		InitCompnent();
		checkSkill.isChecked = true;
		uiSkill.Show();
		base.Show();
	}

	public void ShowSkillByType(int Type)
	{
		IsShow = true;
		InitCompnent();
		checkSkill.isChecked = true;
		uiSkill.Show(Type);
		base.Show();
	}

	/// <summary>
	/// When FunctionCanUse(3) is false, the skill checkbox is rechecked, so the tab selection
	/// reverts and the skill panel stays up.
	/// </summary>
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch(name)
		{
		case"Btn_DragonDesign":
			if(UnitySingleton<DataManager>.Instance.FunctionCanUse(3))
			{
				uiSkill.Hide();
				uiDragon.Show();
			}
			else
			{
				checkSkill.isChecked = true;
				break;
			}
			break;
		case "Btn_Skill":
			uiDragon.Hide();
			uiSkill.Show();
			break;
		}
	}
	public void ShowDragon()
	{
		uiSkill.Hide();
		checkDragon.isChecked = true;
		uiDragon.Show();
	}

	public void UpdateSkillShow(int sID)
	{
		uiSkill.UpdateSkillShow(sID);
	}

	public void UpdateAllSkillEquip()
	{
		uiSkill.UpdateAllSkillEquipState();
	}

	/// <summary>
	/// Both sub-panels are hidden so neither is left active behind the closed window.
	/// </summary>
	public override void Hide()
	{
		IsShow = false;
		uiSkill.Hide();
		uiDragon.Hide();
		base.Hide();
	}

	public void AtivateGuard()
	{
		uiDragon.AtivateGuard();
	}

	public void DragonUp(MSGS2C_DRAGON_UPGRADE upgrade)
	{
		uiDragon.OnDragonUpgrade(upgrade);
	}
	/// <summary>
	/// The guard lets this message arrive before Show has ever run. The other forwarding methods
	/// assume InitCompnent has already cached the panels.
	/// </summary>
	public void DragonUpEnd(MSGS2C_DRAGON_UPGRADE_END upEnd)
	{
		if(null == uiDragon)
		{
			InitCompnent();
		}
		uiDragon.DragonUpEnd(upEnd);
	}

	public void DragonUpdateValue()
	{
		uiDragon.OnUpdateDragonValue();
	}
}
