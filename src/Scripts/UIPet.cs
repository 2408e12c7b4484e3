/*
 * Runs the pet window: it switches among five tab panels (squad, property, skill, upgrade,
 * awakening), manages the result and inspection popups, and sends server pet messages to the right
 * panel. Show must run before the panels are used. InitCompent looks up the children once,
 * InitData resets the tab state, and ShowUI(1) opens the squad tab. Most public methods pass the
 * call on to one panel and return 0, false or null when that panel reference is null. The window
 * also keeps the runes chosen for awakening and a list of the main player's slotted pets.
 */
using Com.Game.UI;
using Cmd;
using Proto;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPet : UIWindow
{
	/// <summary>
	/// Set once the child lookups finish, so InitCompent runs only once. Hide checks it so that it
	/// never touches panels that were never found.
	/// </summary>
	private bool bInit;

	private UICheckbox PropCheck;

	private UICheckbox SquadCheck;

	private UICheckbox SkillCheck;

	private UICheckbox UpCheck;

	private UICheckbox AwakeCheck;

	private UIPetProperty uipetproperty;

	private UIPetSquad uipetsquad;

	private UIPetUpgrade uipetupgrade;

	private UIPetSkills uipetskills;

	private UIPetAwaking uipetawaking;

	private UIPetSuccessChange uipetsuccesschange;

	private UICheckPetSkills uicheckpetskills;

	private UICheckPetProperty uicheckpetprop;

	/// <summary>
	/// Runes chosen for awakening, with their counts. AddRuneList caps this at five distinct runes.
	/// It is cleared on Hide and after a devour result.
	/// </summary>
	public Dictionary<Goods, int> RunsList = new Dictionary<Goods, int>();

	/// <summary>
	/// Nonzero pet ids from the main player's first five curUsePet slots, rebuilt on every tab
	/// switch.
	/// </summary>
	public List<uint> CurUsePetList = new List<uint>();

	/// <summary>
	/// 0 means no tab; 1 to 5 are squad, property, skill, upgrade and awakening, as set by ShowUI.
	/// </summary>
	private byte CurShowType;

	/// <summary>
	/// Each path is relative to this window's transform. A missing child makes GetComponent fail
	/// here, before bInit is set.
	/// </summary>
	private void InitCompent()
	{
		if (bInit)
		{
			return;
		}
		PropCheck = base.transform.FindChild("CheckBtn/CheckProperty").GetComponent<UICheckbox>();
		SquadCheck = base.transform.FindChild("CheckBtn/CheckSquad").GetComponent<UICheckbox>();
		SkillCheck = base.transform.FindChild("CheckBtn/CheckSkill").GetComponent<UICheckbox>();
		UpCheck = base.transform.FindChild("CheckBtn/CheckUp").GetComponent<UICheckbox>();
		AwakeCheck = base.transform.FindChild("CheckBtn/CheckAwakening").GetComponent<UICheckbox>();
		uipetproperty = base.transform.FindChild("UIPetProperty").GetComponent<UIPetProperty>();
		uipetsquad = base.transform.FindChild("UIPetSquad").GetComponent<UIPetSquad>();
		uipetupgrade = base.transform.FindChild("UIPetUpgrade").GetComponent<UIPetUpgrade>();
		uipetskills = base.transform.FindChild("UIPetSkills").GetComponent<UIPetSkills>();
		uipetawaking = base.transform.FindChild("UIPetAwaking").GetComponent<UIPetAwaking>();
		uipetsuccesschange = base.transform.FindChild("UIPetSuccessChange").GetComponent<UIPetSuccessChange>();
		uicheckpetskills = base.transform.FindChild("UICheckPetSkills").GetComponent<UICheckPetSkills>();
		uicheckpetprop = base.transform.FindChild("UICheckPetProperty").GetComponent<UICheckPetProperty>();
		bInit = true;
	}

	/// <summary>
	/// There is no null check here, so this needs Show to have run first.
	/// </summary>
	public void ShowRefreshSkill(MSGS2C_SKILLRECASTPRE sk)
	{
		uipetskills.ShowRefreshSkill(sk);
	}

	private void InitData()
	{
		// Resetting to 0 keeps the equality guard in ShowUI from skipping the ShowUI(1) call that
		// Show makes next.
		CurShowType = 0;
		uipetsuccesschange.Hide();
		uicheckpetskills.Hide();
		uicheckpetprop.Hide();
	}

	public override void Show()
	{
		// The order matters: first find the children, then show the window, then hide the popups,
		// then open the squad tab.
		InitCompent();
		base.Show();
		InitData();
		ShowUI(1);
	}

	public override void Hide()
	{
		base.Hide();
		// Hide can run before Show ever has. The two inspection popups are not hidden here;
		// InitData hides them on the next Show.
		if (bInit)
		{
			uipetproperty.Hide();
			uipetsquad.Hide();
			uipetskills.Hide();
			uipetupgrade.Hide();
			uipetawaking.Hide();
			uipetsuccesschange.Hide();
			RunsList.Clear();
		}
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (envent)
		{
		case EUIEvent.OnClick:
			_OnClik(name);
			break;
		}
	}

	/// <summary>
	/// Maps each checkbox name to a tab number and ignores any other name.
	/// </summary>
	private void _OnClik(string name)
	{
		switch (name)
		{
		case "CheckProperty":
			ShowUI(2);
			break;
		case "CheckSquad":
			ShowUI(1);
			break;
		case "CheckSkill":
			ShowUI(3);
			break;
		case "CheckUp":
			ShowUI(4);
			break;
		case "CheckAwakening":
			ShowUI(5);
			break;
		}
	}

	private void ShowUI(byte type)
	{
		// Clicking the active tab again does nothing, so the pet list and the package refresh are
		// not repeated.
		if (type == CurShowType)
		{
			return;
		}
		CurShowType = type;
		switch (CurShowType)
		{
		case 1:
			// Each case ticks its own checkbox and shows only its own panel.
			SquadCheck.isChecked = true;
			uipetproperty.Hide();
			uipetsquad.Show();
			uipetskills.Hide();
			uipetawaking.Hide();
			uipetupgrade.Hide();
			break;
		case 2:
			PropCheck.isChecked = true;
			uipetproperty.Show();
			uipetsquad.Hide();
			uipetskills.Hide();
			uipetawaking.Hide();
			uipetupgrade.Hide();
			break;
		case 3:
			SkillCheck.isChecked = true;
			uipetproperty.Hide();
			uipetsquad.Hide();
			uipetskills.Show();
			uipetupgrade.Hide();
			uipetawaking.Hide();
			break;
		case 4:
			UpCheck.isChecked = true;
			uipetproperty.Hide();
			uipetsquad.Hide();
			uipetskills.Hide();
			uipetawaking.Hide();
			uipetupgrade.Show();
			break;
		case 5:
			AwakeCheck.isChecked = true;
			uipetproperty.Hide();
			uipetsquad.Hide();
			uipetskills.Hide();
			uipetupgrade.Hide();
			uipetawaking.Show();
			break;
		}
		GetCurUsePetList();
		// Opens the side package list in its UIPETNEW mode on every real tab change.
		UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIPETNEW);
		// On the property or skill tab, if DataManager holds a nonzero pet id for that tab, the
		// package jumps to the page that holds that pet. An id of 0 skips the jump.
		if (CurShowType == 2 && UnitySingleton<DataManager>.Instance.CurProUIPetId != 0)
		{
			UnitySingleton<UIManager>.Instance.ShowPage(UnitySingleton<UIManager>.Instance.GetUIPapkage().GetCurPetPage(UnitySingleton<DataManager>.Instance.CurProUIPetId));
		}
		else if (CurShowType == 3 && UnitySingleton<DataManager>.Instance.CurSkillUIPetId != 0)
		{
			UnitySingleton<UIManager>.Instance.ShowPage(UnitySingleton<UIManager>.Instance.GetUIPapkage().GetCurPetPage(UnitySingleton<DataManager>.Instance.CurSkillUIPetId));
		}
	}

	public byte GetCurPetUIShowType()
	{
		return CurShowType;
	}

	public void ShowPetData(PetData Pd)
	{
		if (uipetproperty != null)
		{
			uipetproperty.ShowPetData(Pd);
		}
	}

	public bool BChoosePet(uint petid)
	{
		if (uipetproperty != null)
		{
			return uipetproperty.BChoosePet(petid);
		}
		return false;
	}

	public void SendPetSquadMsg(uint[] PosId, int type)
	{
		if (uipetsquad != null)
		{
			uipetsquad.SendPetSquadMsg(PosId, type);
		}
	}

	public void SendSetMatMag()
	{
		if (uipetupgrade != null)
		{
			uipetupgrade.SendSetMatMag();
		}
	}

	public void SetUpPetInfo(uint petid)
	{
		if (uipetupgrade != null)
		{
			uipetupgrade.SetUpPetInfo(petid);
		}
	}

	public uint GetCurUpPetId()
	{
		if (uipetupgrade != null)
		{
			return uipetupgrade.GetCurUpPetId();
		}
		return 0u;
	}

	public void ClearUpPetData()
	{
		if (uipetupgrade != null)
		{
			uipetupgrade.ClearUpPetData();
		}
	}

	public uint[] GetPetUpMatId()
	{
		if (uipetupgrade != null)
		{
			return uipetupgrade.GetPetUpMatId();
		}
		return null;
	}

	public void SetChangeBeforeInfo(PetData petdata)
	{
		if (uipetsuccesschange != null)
		{
			uipetsuccesschange.SetChangeBeforeInfo(petdata);
		}
	}

	public void ShowChangeUI(uint petid, int type)
	{
		if (uipetsuccesschange != null)
		{
			uipetsuccesschange.ShowChangeUI(petid, type);
		}
	}

	public void SetAwakingPetInfo(uint petid)
	{
		if (uipetawaking != null)
		{
			uipetawaking.SetAwakingPetInfo(petid);
		}
	}

	/// <summary>
	/// Unlike most forwarders, the skill methods have no null check and need Show to have run.
	/// </summary>
	public void ShowPetSkill(uint petID)
	{
		uipetskills.ShowPetSkill(petID);
	}

	public void ShowPetSkill(uint petID, bool LoseFocus)
	{
		uipetskills.ShowPetSkill(petID, LoseFocus);
	}

	public uint GetUISkillCurPetId()
	{
		return uipetskills.GetUISkillCurPetId();
	}

	public uint GetCurAwakingPetId()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetCurAwakingPetId();
		}
		return 0u;
	}

	public void ClearAwakingPetData()
	{
		if (uipetawaking != null)
		{
			uipetawaking.ClearAwakingPetData();
		}
	}

	public int GetMatPetStarank()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetMatPetStarank();
		}
		return 0;
	}

	public int GetMatPetQuality()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetMatPetQuality();
		}
		return 0;
	}

	public bool GetIsNeedSamePet()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetIsNeedSamePet();
		}
		return false;
	}

	public int GetNeedPetNum()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetNeedPetNum();
		}
		return 0;
	}

	public bool GetBOpenSoul()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetBOpenSoul();
		}
		return false;
	}

	public uint[] GetPetAwakingMatId()
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetPetAwakingMatId();
		}
		return null;
	}

	public void SetAwakingMatPetItem()
	{
		if (uipetawaking != null)
		{
			uipetawaking.SetAwakingMatPetItem();
		}
	}

	/// <summary>
	/// Builds a preview copy for the result popup. Type 1 raises Quality by 1 and maxLevel by 5, so
	/// quality 3 with max 40 becomes quality 4 with max 45. Type 2 raises startRank by 1 and takes
	/// that rank's icon from the star info, leaving IconID at its default if none is found. Any
	/// other type leaves those four fields at their defaults. ID and level are always copied.
	/// </summary>
	public PetData ChangePetdata(PetData orgPet, int type)
	{
		PetData petData = new PetData();
		if (type == 1)
		{
			petData.Quality = orgPet.Quality + 1;
			petData.startRank = orgPet.startRank;
			petData.IconID = orgPet.IconID;
			petData.maxLevel = orgPet.maxLevel + 5;
		}
		else if (type == 2)
		{
			petData.Quality = orgPet.Quality;
			petData.startRank = orgPet.startRank + 1;
			PetSarInfo petStarInfo = UnitySingleton<DataManager>.Instance.GetPetStarInfo(orgPet.Index, petData.startRank);
			if (petStarInfo != null)
			{
				petData.IconID = petStarInfo.IconId;
			}
			petData.maxLevel = orgPet.maxLevel;
		}
		petData.ID = orgPet.ID;
		petData.level = orgPet.level;
		return petData;
	}

	/// <summary>
	/// Does nothing once five distinct runes are held, even for a rune that is already in the list.
	/// The amount comes from the awakening panel: if 3 are needed and num is 5, only 3 are added. A
	/// need of 0 shows a tip instead of adding anything.
	/// </summary>
	public void AddRuneList(Goods goods, int num)
	{
		if (RunsList.Count >= 5)
		{
			return;
		}
		if (uipetawaking.GetNeedRunsNum(goods) > 0)
		{
			if (num <= uipetawaking.GetNeedRunsNum(goods))
			{
				if (!RunsList.ContainsKey(goods))
				{
					RunsList.Add(goods, num);
				}
				else
				{
					RunsList[goods] += num;
				}
			}
			else if (!RunsList.ContainsKey(goods))
			{
				RunsList.Add(goods, uipetawaking.GetNeedRunsNum(goods));
			}
			else
			{
				RunsList[goods] += uipetawaking.GetNeedRunsNum(goods);
			}
			// After any change, the package re-checks its runes and the awakening panel redraws
			// its rune slots.
			UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckGoodsRuns();
			if (uipetawaking != null)
			{
				uipetawaking.SetRuneItem();
			}
		}
		else
		{
			UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192057));
		}
	}

	/// <summary>
	/// If num is at least the held count, the entry is removed; otherwise it is reduced. With 4
	/// held, removing 1 leaves 3 and removing 4 drops the entry. The refresh runs whenever the list
	/// is not empty, even if this rune was not in it.
	/// </summary>
	public void DeletRunList(Goods goods, int num)
	{
		if (RunsList.Count > 0)
		{
			if (RunsList.ContainsKey(goods))
			{
				if (num >= RunsList[goods])
				{
					RunsList.Remove(goods);
				}
				else
				{
					RunsList[goods] -= num;
				}
			}
			UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckGoodsRuns();
			if (uipetawaking != null)
			{
				uipetawaking.SetRuneItem();
			}
		}
	}

	public void CleatRunList()
	{
		RunsList.Clear();
		if (uipetawaking != null)
		{
			uipetawaking.SetRuneItem();
		}
	}

	/// <summary>
	/// Returns the number of open squad slots by main player level: 2 below level 50, 3 for 50–59,
	/// 4 for 60–69 and 5 from level 70.
	/// </summary>
	public int GetOpenSquaNum()
	{
		int result = 2;
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= 50 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < 60)
		{
			result = 3;
		}
		else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= 60 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < 70)
		{
			result = 4;
		}
		else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= 70)
		{
			result = 5;
		}
		return result;
	}

	public bool GetPlayEffect()
	{
		if (uipetsuccesschange != null)
		{
			return uipetsuccesschange.GetPlayEffect();
		}
		return false;
	}

	public int GetCurUpUIType()
	{
		if (uipetupgrade != null)
		{
			return uipetupgrade.GetCurUIType();
		}
		return 0;
	}

	public void ShowCheckSkillUI()
	{
		if (uicheckpetskills != null)
		{
			uicheckpetskills.Show();
		}
	}

	public void ShowCheckPetPropUI(uint id, int state)
	{
		if (uicheckpetprop != null)
		{
			uicheckpetprop.ShowCheckPetPropUI(id, state);
		}
	}

	/// <summary>
	/// Reads exactly five slots, so curUsePet must have at least five entries. Empty slots hold 0
	/// and are skipped.
	/// </summary>
	public void GetCurUsePetList()
	{
		CurUsePetList.Clear();
		for (int i = 0; i < 5; i++)
		{
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i] != 0)
			{
				CurUsePetList.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i]);
			}
		}
	}

	public int GetAddEngery(int curengery)
	{
		if (uipetawaking != null)
		{
			return uipetawaking.GetAddEngery(curengery);
		}
		return 0;
	}

	/// <summary>
	/// Deserializes the body once as MSGS2C_NEWPET only to read PET_MSGTYPE, then again as the
	/// specific type. Most results reach a panel only while it is shown. Type 6 always stores the
	/// squad properties in DataManager, and type 15 always records the skill.
	/// </summary>
	public void SendPetMsg(CmdInfo cmd)
	{
		MSGS2C_NEWPET petMsg = MySerializer.Deserialize<MSGS2C_NEWPET>(cmd.body);
		switch (petMsg.PET_MSGTYPE)
		{
		case 3:
		{
			MSGS2C_PUTOUTNEWPET putOutMsg = MySerializer.Deserialize<MSGS2C_PUTOUTNEWPET>(cmd.body);
			if (uipetsquad != null && uipetsquad.showWindow)
			{
				uipetsquad.ChangePetSquadMsg(putOutMsg);
			}
			break;
		}
		case 6:
		{
			MSGS2C_UPDATEPETPRO updateProMsg = MySerializer.Deserialize<MSGS2C_UPDATEPETPRO>(cmd.body);
			UnitySingleton<DataManager>.Instance.CurPetSquadProMsg = updateProMsg;
			if (uipetsquad != null && uipetsquad.showWindow)
			{
				uipetsquad.PetSquadPropMsg(updateProMsg);
			}
			break;
		}
		case 8:
		{
			MSGS2C_SHOWPETLEVELINFO levelInfoMsg = MySerializer.Deserialize<MSGS2C_SHOWPETLEVELINFO>(cmd.body);
			if (uipetupgrade != null && uipetupgrade.showWindow)
			{
				uipetupgrade.ChangeMatPet(levelInfoMsg);
			}
			break;
		}
		case 7:
		{
			MSGS2C_UPDATEPETALL updateAllMsg = MySerializer.Deserialize<MSGS2C_UPDATEPETALL>(cmd.body);
			// The upgrade success is only played when the upgrade panel's UI type is 1.
			if (uipetupgrade != null && uipetupgrade.showWindow && uipetupgrade.GetCurUIType() == 1)
			{
				uipetupgrade.PetUpgradeSuccess();
			}
			break;
		}
		case 10:
		{
			MSGS2C_EVORESULT evoResult = MySerializer.Deserialize<MSGS2C_EVORESULT>(cmd.body);
			if (evoResult.nResult == 1 && uipetupgrade != null && uipetupgrade.showWindow)
			{
				uipetupgrade.SetEffectInfo(2);
			}
			break;
		}
		case 11:
		{
			MSGS2C_RANKUPRESULT rankUpResult = MySerializer.Deserialize<MSGS2C_RANKUPRESULT>(cmd.body);
			// A result of 1 means success. The player's energy is then replaced by nChangeValue
			// before the effect plays.
			if (rankUpResult.nResult == 1)
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery = rankUpResult.nChangeValue;
				if (uipetawaking != null && uipetawaking.showWindow)
				{
					uipetawaking.PetAwakingSuccessPlayeEffect();
				}
			}
			break;
		}
		case 12:
		{
			MSGS2C_DEVOURRESULT devourResult = MySerializer.Deserialize<MSGS2C_DEVOURRESULT>(cmd.body);
			if (uipetawaking != null && uipetawaking.showWindow)
			{
				uipetawaking.ReshEngery(devourResult.nChangeValue);
				// Devouring uses up the chosen runes, so the selection is emptied and the slots
				// are redrawn.
				CleatRunList();
			}
			break;
		}
		case 15:
		{
			MSGS2C_EVOSKILLRESULT evoSkillResult = MySerializer.Deserialize<MSGS2C_EVOSKILLRESULT>(cmd.body);
			if (uipetsuccesschange != null)
			{
				// Reads only the first entry of data, so the message must carry at least one
				// skill.
				uipetsuccesschange.GetNewSkill(evoSkillResult.data[0].SkillID, evoSkillResult.data[0].SkillLevel);
			}
			UnitySingleton<DataManager>.Instance.AddPetSkill(evoSkillResult);
			break;
		}
		}
	}
}
