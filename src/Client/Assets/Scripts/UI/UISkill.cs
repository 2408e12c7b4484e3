/*
 * Drives the skill window: it lists the main player's active, state or passive skills in a pooled
 * grid, shows the selected one through UISkillDetail, sends learn requests and edits the five
 * hotkey slots. Show opens the window and builds a tab, OnUIEvent routes clicks by widget name,
 * and Hide resets the tab and the slot panel so the next Show rebuilds. Slot edits live only in
 * equipPos until Btn_SureEquip, when SendEquipPos sends whatever differs from the player's HotKey
 * array.
 */
using UnityEngine;
using System.Collections.Generic;
public class UISkill : UIController 
{
	UISkillDetail  uiDetail;
	
	/// <summary>
	/// Working copy of the five hotkey slots, each a skill id or 0 for empty; ShowEquip reloads it
	/// from HotKey.
	/// </summary>
	private int[] equipPos = new int[5]; 
	private UISlicedSprite[] spritSkill = new UISlicedSprite[5];
	private int curSelectSkill;//目前选中的技能
	private GameObject objEquip;
	private GameObject[] EquipCheck = new GameObject[5];
	/// <summary>
	/// Slot whose skill was picked up by clicking it, or -1 when the held skill came from the list
	/// or nothing is held.
	/// </summary>
	private int CheckEPos=-1; //选中的孔位
	
	private UILabel CurGold,CurLiLian;
	
	/// <summary>
	/// Cached occupation: init rebuilds the player skill lists only when the main player's
	/// occupation differs from it, so the first call compares against EOCC_NUMS.
	/// </summary>
	private EOCCUPATION curOccType = EOCCUPATION.EOCC_NUMS; 
	
	private int curUIShowType = -1;//-1代表什么位置都没选中
	
	private int InitSkillID = 0;//主角初始ID
	
	private bool showEquip;
	/// <summary>
	/// Skill id waiting to be dropped into a slot, or 0 when none is held.
	/// </summary>
	private int selectEquipID;
	private List<Item_CheckSkill> skillShowList = new List<Item_CheckSkill>();
	private bool IsShow = false;
	private bool  bInit=false;
	private UICheckbox checkAtk,CheckOther,CheckState;
	private UIGrid gridP;
	
	void init()
	{
		InitCompent();
		if((int)curOccType != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation)
		{
			curOccType = (EOCCUPATION)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation;
			UnitySingleton<DataManager>.Instance.InitPlayerSkillList();
		}
		CurGold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
		CurLiLian.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().LifeExp.ToString();
	}
	
	public void UpdateSkillShow(int sID)
	{
		// Ignored while the window is closed; otherwise refreshes the gold and lilian labels,
		// every item's state and the detail panel for sID.
		if(IsShow==false)	return;
		init();
		UpdateAllSkill();
		uiDetail.ShowSkillInfo(sID);
		
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(8);
	}
	
	public void UpdateAllSkillEquipState()
	{
		if(IsShow==false)	return;
		for(int i = 0 ; i < skillShowList.Count ; i ++)
			skillShowList[i].SetButtonState();
	}
	
	void InitCompent()
	{
		if(bInit) return;
		bInit=true;
		uiDetail = transform.FindChild("Skill_Detail").GetComponent<UISkillDetail>();
		checkAtk=transform.FindChild("CheckBtn/CheckAtk").GetComponent<UICheckbox>();
		CheckOther=transform.FindChild("CheckBtn/CheckOther").GetComponent<UICheckbox>();
		CheckState=transform.FindChild("CheckBtn/CheckState").GetComponent<UICheckbox>();
		gridP=transform.transform.FindChild("SkillNewPanel/Grid").GetComponent<UIGrid>();
		CurGold = transform.FindChild("CurGold").GetComponent<UILabel>();
		CurLiLian = transform.FindChild("CurLiLian").GetComponent<UILabel>();
		
		Transform tSkillPanel = transform.FindChild("Skill_Panel");
		
		GameObject goSkillItem = transform.FindChild("ItemSkill").gameObject;
		goSkillItem.SetActive(false);
		// The template item is hidden and registered as the ItemSkill pool with 5 objects;
		// CreateSkillItem takes from it and ClearItem returns to it.
		UnitySingleton<PoolManager>.Instance.CreatePool("ItemSkill",goSkillItem,5,false);
		
		objEquip = transform.FindChild("SkillEquip").gameObject;
		for(int i=0;i<5;i++)
		{
			EquipCheck[i]=objEquip.transform.FindChild("Equip_Skill"+(i+1).ToString()+"/Bg_Check").gameObject;
			spritSkill[i] = objEquip.transform.FindChild("Equip_Skill"+(i+1).ToString()+"/Sprit_Icon").GetComponent<UISlicedSprite>();
		}
	}
	
	public void Show()
	{
		_Show(0);
	}
	
	public void Show(int showT)
	{
		// A closed window is opened on tab showT; an open one only switches tab, which
		// ShowSkillByType skips when the tab is unchanged.
		if (IsShow==false)
		{
			_Show(showT);
			return;
		}
		ShowSkillByType(showT);
	}
	
	void _Show(int showT)
	{
		if (IsShow==true)
			return;
		IsShow = true;
		init();
		checkAtk.isChecked = true;
		UpdateAllSkill();
		
		// A pending upgrade skill from UIManager is used once and its flag cleared; otherwise
		// InitSkillID is used, and 0 skips the detail update. ShowSkillByType below then selects
		// the first item of any tab it builds.
		if(UnitySingleton<UIManager>.Instance.NeedShowSkillUP && UnitySingleton<UIManager>.Instance.CanUpSkillID != 0)
		{
			curSelectSkill = UnitySingleton<UIManager>.Instance.CanUpSkillID;
			UnitySingleton<UIManager>.Instance.NeedShowSkillUP = false;
		}
		else
		{
			curSelectSkill = InitSkillID;
		}
		
		if(curSelectSkill != 0)
		{
			int pos = UnitySingleton<DataManager>.Instance.SkillPos(curSelectSkill);
			uiDetail.ShowSkillInfo(curSelectSkill);
		}
		
		gameObject.SetActive(true);
		
		//打开脚本,判断是主动技能还是被动
		ShowSkillByType(showT);
	
	}
	
	public void Hide()
	{
		if (IsShow==false)	return;
		IsShow = false;
		gameObject.SetActive(false);
		objEquip.SetActive(false);
		// Resetting curUIShowType to -1 makes the next Show rebuild its tab even when it asks for
		// the same one.
		curUIShowType = -1;
		showEquip = false;
	}
	
	void SendEquipPos()
	{
		for(int i = 0 ; i < equipPos.Length ; i++)
		{
			// Only slots that differ from the player's HotKey are sent, one MSGC2S_SETHOTKEY each;
			// a cleared slot is sent as 0.
			if(equipPos[i] != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[i])//位置不一样
			{
				MSGC2S_SETHOTKEY sendMsg = new MSGC2S_SETHOTKEY();
				sendMsg.ucIndex = (byte)i;
				sendMsg.unKeyVal = (uint)equipPos[i];
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(sendMsg));
			}
		}
	}
	
	void ShowEquip()
	{
		objEquip.SetActive(true);
		showEquip = true;
		CheckEPos=-1;
		// Reloads equipPos from HotKey and clears all highlights, so unsaved slot edits are
		// dropped each time the panel opens.
		for(int i = 0 ; i < 5 ; i += 1)//整理缓存中的技能
		{
			EquipCheck[i].SetActive(false);
			equipPos[i]=0;
			if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[i] != 0)
			{
				int pos = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[i];
				equipPos[i]=pos;
				spritSkill[i].gameObject.SetActive(true);
				spritSkill[i].spriteName = UnitySingleton<DataManager>.Instance.GetSkillByID(pos).IconName;
			}
			else
			{
				spritSkill[i].gameObject.SetActive(false);
			}
		}
	}
	
	void UpdateAllSkill()
	{
		for(int i = 0 ; i < skillShowList.Count ; i ++)
			skillShowList[i].UpdateState();
	}
	
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch(envent)
		{
			case EUIEvent.OnClick:
				OnClick(name);
				break;
		}
	}
	
	private int EquipOrUnEquip = 1;
	void OnClick(string name)
	{
		// A name such as ItemSkill_3 splits into index 3 of skillShowList, which must still match
		// the grid built by the last ShowSkillByType.
		if(name.StartsWith("ItemSkill_"))
		{
			string[] strs = name.Split('_');
			int pos = (int.Parse(strs[1]));
			int skillID = skillShowList[pos].GetSkillID();
			uiDetail.ShowSkillInfo(skillID); 
			curSelectSkill = skillID;
		}
		
		if(name.StartsWith("EquipS_"))
		{
			string[] strs = name.Split('_');
			int pos = (int.Parse(strs[1]));
			bool IsEquiped = skillShowList[pos].GetSkillState();
			// An equipped skill opens the slot panel in unequip mode; an unequipped one opens it
			// holding that skill, but only if SkillCanEquip allows it.
			if(IsEquiped)
			{
				// Mode 2 makes every slot click clear that slot instead of placing a skill.
				EquipOrUnEquip = 2;
				ShowEquip();
			}
			else
			{
				EquipOrUnEquip = 1;
				int skillID = skillShowList[pos].GetSkillID();
				if(SkillCanEquip(skillID))
				{
					ShowEquip();
					selectEquipID = skillID;
				}
			}
		}
		
		// Tab names map to ShowSkillByType codes: CheckAtk 0 for active, CheckState 1 for state,
		// CheckOther 2 for passive.
		switch(name)
		{
			case "Equip_Skill1":
				EquipSkill(0);
				break;
			case "Equip_Skill2":
				EquipSkill(1);
				break;
			case "Equip_Skill3":
				EquipSkill(2);
				break;
			case "Equip_Skill4":
				EquipSkill(3);
				break;
			case "Equip_Skill5":
				EquipSkill(4);
				break;
			case "Btn_SureEquip"://保存当前技能
				showEquip = false;
				objEquip.SetActive(false);
				SendEquipPos();
				break;
			case "Btn_LevelUp":
				SendSkillUp();
				break;
			
			case "CheckAtk":
				ShowSkillByType(0);
				break;
			case "CheckOther":
				ShowSkillByType(2);
				break;
			case "CheckState":
				ShowSkillByType(1);
				break;
		}
	}
	
	void SendSkillUp()
	{
		MSGC2S_LEARN_SKILL sendMsg = new MSGC2S_LEARN_SKILL();
		sendMsg.nSkillID = curSelectSkill;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(sendMsg));
	}
	
	void EquipSkill(int pos)
	{
		// Unequip mode clears only the local slot; the server sees the change when Btn_SureEquip
		// sends that slot as 0.
		if(EquipOrUnEquip == 2)
		{
			EquipCheck[pos].SetActive(false);
			spritSkill[pos].gameObject.SetActive(false);
			equipPos[pos]=0;
			return;
		}
		
		// With nothing held, clicking a filled slot picks up its skill and highlights it; an empty
		// slot copies 0, so nothing becomes held.
		if(selectEquipID == 0)
		{
			selectEquipID = equipPos[pos];
			EquipCheck[pos].SetActive(true);
			if(equipPos[pos] == 0)//点到了空格
			{
				EquipCheck[pos].SetActive(false);
			}
			else//证明点到的是一个有装备的位置
			{
				CheckEPos = pos;
				EquipCheck[pos].SetActive(true);
			}
		}
		else //有技能,则把技能放到当前位置
		{
			int oldPos = UnitySingleton<DataManager>.Instance.SkillPos(selectEquipID);
			// Example, slots [A,B,0,0,0] holding A picked from slot 0: clicking slot 1 finds A at
			// 0, moves B there and puts A in slot 1, giving [B,A,0,0,0]; clicking slot 2 instead
			// gives [0,B,A,0,0] with slot 0's icon hidden.
			if(equipPos[pos] == 0 || equipPos[pos] != selectEquipID)
			{
				int newPos = findSkillPos(selectEquipID);
				// The held skill sits in no slot, so it is placed here, overwriting any skill this
				// slot held.
				if(newPos == -1)//表示原来没装备过
				{
					equipPos[pos] = selectEquipID;
					if(CheckEPos!=-1)
					{
						EquipCheck[CheckEPos].SetActive(false);
					}
					spritSkill[pos].gameObject.SetActive(true);
					spritSkill[pos].spriteName = UnitySingleton<DataManager>.Instance.GetSkillByID(selectEquipID).IconName;
					CheckEPos = -1;
					selectEquipID = 0;
				}
				else
				{
					equipPos[newPos] = equipPos[pos];
					if(equipPos[pos] != 0)
					{
						spritSkill[newPos].spriteName = UnitySingleton<DataManager>.Instance.GetSkillByID(equipPos[pos]).IconName;
					}
					else
					{
						spritSkill[newPos].gameObject.SetActive(false);
					}
					equipPos[pos] = selectEquipID;
					spritSkill[pos].gameObject.SetActive(true);
					spritSkill[pos].spriteName = UnitySingleton<DataManager>.Instance.GetSkillByID(selectEquipID).IconName;
					selectEquipID = 0;
					if(CheckEPos!=-1)
					{
						EquipCheck[CheckEPos].SetActive(false);
					}
					CheckEPos = -1;
				}
			}
			else //点到自己所在的孔位
			{
				// Clicking the slot the held skill was picked from drops it; a skill held from the
				// list stays held.
				if(equipPos[pos] == selectEquipID && CheckEPos != -1)
				{
					selectEquipID = 0;
					if(CheckEPos!=-1)
					{
						EquipCheck[CheckEPos].SetActive(false);
					}
					CheckEPos=-1;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the last slot holding sID, or -1 when none does.
	/// </summary>
	int findSkillPos(int sID )
	{
		int pos = -1;
		for(int i = 0 ; i < 5 ; i ++)
		{
			if(equipPos[i] == sID)
				pos = i;
		}
		return pos;
	}
	
	bool SkillCanEquip(int sID)
	{
		SkillInfo skill = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(sID);
		SkillOne skillData = UnitySingleton<DataManager>.Instance.GetSkillByID(sID);
		if( skill == null || skillData == null || skillData.SkillType == 5)//被动技能不能装备
			return false;
		else
			return true;
	}
	
	bool SkillHas(int sID)
	{
		SkillInfo skill = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(sID);
		if(skill == null)
			return false;
		else
			return true;
	}
	
	void ShowSkillByType(int type)
	{
		// The grid is rebuilt only when the tab changes; old items go back to the pool before the
		// list is cleared, so item indices restart at 0.
		if(curUIShowType == type)//点到的skill子标签没有改变则不变
			return;
		curUIShowType = type;
		ClearItem();
		skillShowList.Clear();
		if(curUIShowType == 0)//自身技能skill
		{
			checkAtk.isChecked = true;
			for(int i = 0 ; i < UnitySingleton<DataManager>.Instance.SkillPlayerActive.Count ; i ++)
				CreateSkillItem(UnitySingleton<DataManager>.Instance.SkillPlayerActive[i],i);
		}
		else if(curUIShowType == 1)//状态skill
		{
			CheckState.isChecked = true;
			for(int i = 0 ; i < UnitySingleton<DataManager>.Instance.SkillPlayerState.Count ; i ++)
				CreateSkillItem(UnitySingleton<DataManager>.Instance.SkillPlayerState[i],i);
		}
		else if(curUIShowType == 2)//被动skill
		{
			CheckOther.isChecked = true;
			for(int i = 0 ; i < UnitySingleton<DataManager>.Instance.SkillPlayerPassivity.Count ; i ++)
				CreateSkillItem(UnitySingleton<DataManager>.Instance.SkillPlayerPassivity[i],i);
		}
		
		// The first item of the new tab becomes the selection and fills the detail panel.
		curSelectSkill = skillShowList[0].GetSkillID();
		skillShowList[0].CheckMe(true);
		uiDetail.ShowSkillInfo(skillShowList[0].GetSkillID());
		
		
		// Puts the grid back at a fixed local position and disables any SpringPosition so it
		// cannot move the grid away from there.
		gridP.transform.localPosition = new Vector3(10, 178, -15f);
		gridP.repositionNow = true; 
		
		if(gridP.GetComponent<SpringPosition>() != null)
		{
			gridP.GetComponent<SpringPosition>().enabled=false;
		}
	}
	
	void ClearItem()
	{
		// The index never advances; the loop ends only when returning child 0 to the pool lowers
		// the grid's childCount.
		for(int i = 0 ; i < gridP.transform.childCount ;)
		{
			UnitySingleton<PoolManager>.Instance.BackPool("ItemSkill",gridP.transform.GetChild(0).gameObject);
		}
	}
	
	void CreateSkillItem(int sID,int pos)
	{
		Item_CheckSkill item = UnitySingleton<PoolManager>.Instance.GetPool("ItemSkill").GetObject().GetComponent<Item_CheckSkill>();
		item.SetData(sID,pos);
		item.transform.parent = gridP.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		item.gameObject.SetActive(true);
		// The name carries pos so OnClick can parse it back into an index of skillShowList.
		item.name = "ItemSkill_"+pos.ToString();
		skillShowList.Add(item);
		
		//设置该技能是否点亮--------
		if(UnitySingleton<DataManager>.Instance.SkillNewLearn.Contains(sID))
		{
			item.SetLearnShow(true);
			UnitySingleton<DataManager>.Instance.SkillNewLearn.Remove(sID);
		}else{
			item.SetLearnShow(false);
		}
		//------------------
		  
	}
}
