/*
 * Drives the quest window by filling three section tables (main, side and a third for all other
 * types) with pooled list items. The items come either from the current quest list or from the
 * list of quests that can be accepted, and a UIQuestDetail panel follows whichever item is
 * selected. Each item's name encodes its group and quest IDs, and ShowDetail parses that name to
 * choose what the panel shows or, for acceptable quests, to send a detail query. The flag
 * nowShowCur records which list is shown, and the Check_Accept and Check_NoAccept toggles flip it.
 * Clicks arrive through OnUIEvent, where the Go button opens another UI, sends a MISC_CHUANSONG
 * message or starts a role search.
 */
using UnityEngine;

public class UIQuest : UIWindow
{
	private GameObject objDetail;

	/// <summary>
	/// Both selected IDs are reset to 0 before a list is rebuilt, so ShowDetail always treats the
	/// first item as a new selection.
	/// </summary>
	private int SelecQuestID;

	private int SelecGroupID;

	private UICheckbox checkRecived;

	/// <summary>
	/// True between Show and Hide; ShowDetail(Quest) ignores incoming details while this is false.
	/// </summary>
	private bool IsShow = false;

	private GameObject objList;

	private UITable tabMainQ;

	private UITable tabSideQ;

	private UITable tabDayQ;

	private UITable tabQuestList;

	private ItemQuestList objQuestListItem;

	private UIQuestDetail uiQuestDetail;

	/// <summary>
	/// True while the current-quest list is shown, false while the acceptable-quest list is shown.
	/// </summary>
	private bool nowShowCur = true;

	private bool bInit = false;

	/// <summary>
	/// The detail panel must be initialised before showCurQuest, because selecting the first item
	/// calls into the panel, and the panel finds its controls only in its Init. Ticking
	/// checkRecived keeps the toggle matched to the forced current-list mode.
	/// </summary>
	public override void Show()
	{
		IsShow = true;
		nowShowCur = true;
		base.Show();
		uiQuestDetail.Init();
		showCurQuest();
		checkRecived.isChecked = true;
	}

	/// <summary>
	/// The template item is hidden after the pool is created from it, so only pooled copies appear
	/// in the tables.
	/// </summary>
	public void Init()
	{
		InitCompnent();
		objQuestListItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Guarded by bInit, so the child lookups and the ItemQList pool are created once however many
	/// times Init runs.
	/// </summary>
	public void InitCompnent()
	{
		if (bInit)
		{
			return;
		}
		Transform transform = base.transform;
		objDetail = transform.FindChild("QuestDetail").gameObject;
		objList = transform.FindChild("QuestList").gameObject;
		tabQuestList = transform.Find("QuestList/Panel_Task/Table").GetComponent<UITable>();
		tabMainQ = tabQuestList.transform.Find("Quest1/Tabel").GetComponent<UITable>();
		tabSideQ = tabQuestList.transform.Find("Quest2/Tabel").GetComponent<UITable>();
		objQuestListItem = transform.Find("QuestList/QuestItem").GetComponent<ItemQuestList>();
		tabDayQ = tabQuestList.transform.Find("Quest3/Tabel").GetComponent<UITable>();
		checkRecived = objList.transform.Find("Chose/Check_Accept").GetComponent<UICheckbox>();
		uiQuestDetail = transform.FindChild("QuestDetail").GetComponent<UIQuestDetail>();
		UnitySingleton<PoolManager>.Instance.CreatePool("ItemQList", objQuestListItem.gameObject, 2, false);
		bInit = true;
	}

	/// <summary>
	/// Rebuilds the tables from QuestManager.NowQuestList. Each item comes from the pool, is
	/// parented by quest type (NEW_COMMON to main, NEW_LOOP to side, any other type to the third
	/// table) and is named QuestListItem_group_quest. The first item of the first non-empty table
	/// is then checked and shown, and the tables are laid out. An empty list returns right after
	/// clearing and never reaches ResposAll.
	/// </summary>
	private void showCurQuest()
	{
		SelecQuestID = (SelecGroupID = 0);
		CleanQuestList();
		if (UnitySingleton<QuestManager>.Instance.NowQuestList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < UnitySingleton<QuestManager>.Instance.NowQuestList.Count; i++)
		{
			Quest quest = UnitySingleton<QuestManager>.Instance.NowQuestList[i];
			ItemQuestList component = UnitySingleton<PoolManager>.Instance.GetPool("ItemQList").GetObject().GetComponent<ItemQuestList>();
			component.gameObject.SetActive(true);
			component.cancelCheck();
			if (UnitySingleton<QuestManager>.Instance.NowQuestList[i].m_nQuestType == EQuestType.QUESTTYPE_NEW_COMMON)
			{
				component.transform.parent = tabMainQ.transform;
			}
			else if (UnitySingleton<QuestManager>.Instance.NowQuestList[i].m_nQuestType == EQuestType.QUESTTYPE_NEW_LOOP)
			{
				component.transform.parent = tabSideQ.transform;
			}
			else
			{
				component.transform.parent = tabDayQ.transform;
			}
			component.transform.localScale = Vector3.one;
			component.transform.localPosition = Vector3.zero;
			component.init();
			// The quest name is a numeric string ID; a failed parse leaves 0, which is logged, and
			// the lookup still goes ahead with 0.
			int result = 0;
			int.TryParse(quest.m_strQuestName, out result);
			if (result == 0)
			{
				Helper.LogError($"Quset NameIDString Error {quest.m_strQuestName} qID {quest.m_nQuestID} groupID  {quest.GroupID}");
			}
			string text = UnitySingleton<DataManager>.Instance.GetString(result);
			// Daily counters add one for the run about to be done, so a count of 3 shows "(4/10)";
			// NEW_LOOP uses common_task_count_day and TRADE uses family_task_count_day.
			switch (UnitySingleton<QuestManager>.Instance.NowQuestList[i].m_nQuestType)
			{
			case EQuestType.QUESTTYPE_NEW_LOOP:
				text = text + "(" + (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("common_task_count_day") + 1).ToString() + "/10)";
				break;
			case EQuestType.QUESTTYPE_TRADE:
				text = text + "(" + (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("family_task_count_day") + 1).ToString() + "/10)";
				break;
			}
			component.SetData(text, quest.mQuestState, quest.m_nQuestID);
			// This name is the only link from a clicked item back to its quest; ShowDetail splits
			// it on '_' and expects the group at index 1 and the quest at index 2.
			component.name = "QuestListItem_" + quest.GroupID + "_" + quest.m_nQuestID;
		}
		// The order of these checks sets the default selection: main first, then side, then the
		// third table.
		if (tabMainQ.transform.childCount > 0)
		{
			tabMainQ.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
			ShowDetail(tabMainQ.transform.GetChild(0).name, isclick: false);
		}
		else if (tabSideQ.transform.childCount > 0)
		{
			tabSideQ.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
			ShowDetail(tabSideQ.transform.GetChild(0).name, isclick: false);
		}
		else if (tabDayQ.transform.childCount > 0)
		{
			tabDayQ.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
			ShowDetail(tabDayQ.transform.GetChild(0).name, isclick: false);
		}
		ResposAll();
	}

	/// <summary>
	/// Follows the same flow as showCurQuest, but uses QuestManager.QuestCanGetList, which
	/// GetCanGetList refreshes first. Items get QUEST_STATE_NONE and the QuestReciveListItem_
	/// prefix, so selecting one sends a detail query instead of reading a local quest. The name
	/// here goes through int.Parse, which throws on a non-numeric name instead of logging.
	/// </summary>
	private void showCanReciveQuest()
	{
		SelecQuestID = (SelecGroupID = 0);
		UnitySingleton<QuestManager>.Instance.GetCanGetList();
		CleanQuestList();
		if (UnitySingleton<QuestManager>.Instance.QuestCanGetList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < UnitySingleton<QuestManager>.Instance.QuestCanGetList.Count; i++)
		{
			_NpcQuestInfo nQuest = UnitySingleton<QuestManager>.Instance.QuestCanGetList[i];
			ItemQuestList component = UnitySingleton<PoolManager>.Instance.GetPool("ItemQList").GetObject().GetComponent<ItemQuestList>();
			component.gameObject.SetActive(true);
			component.cancelCheck();
			if (UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].nQuestType == EQuestType.QUESTTYPE_NEW_COMMON)
			{
				component.transform.parent = tabMainQ.transform;
			}
			else if (UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].nQuestType == EQuestType.QUESTTYPE_NEW_LOOP)
			{
				component.transform.parent = tabSideQ.transform;
			}
			else
			{
				component.transform.parent = tabDayQ.transform;
			}
			component.transform.localScale = Vector3.one;
			component.transform.localPosition = Vector3.zero;
			component.init();
			string text = UnitySingleton<DataManager>.Instance.GetString(int.Parse(nQuest.questName));
			switch (UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].nQuestType)
			{
			case EQuestType.QUESTTYPE_NEW_LOOP:
				text = text + "(" + (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("common_task_count_day") + 1).ToString() + "/10)";
				break;
			case EQuestType.QUESTTYPE_TRADE:
				text = text + "(" + (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("family_task_count_day") + 1).ToString() + "/10)";
				break;
			}
			component.SetData(text, EQuestState.QUEST_STATE_NONE, nQuest.QuestID);
			component.name = "QuestReciveListItem_" + nQuest.groupID + "_" + nQuest.QuestID;
		}
		if (tabMainQ.transform.childCount > 0)
		{
			tabMainQ.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
			ShowDetail(tabMainQ.transform.GetChild(0).name, isclick: false);
		}
		else if (tabSideQ.transform.childCount > 0)
		{
			tabSideQ.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
			ShowDetail(tabSideQ.transform.GetChild(0).name, isclick: false);
		}
		else if (tabDayQ.transform.childCount > 0)
		{
			tabDayQ.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
			ShowDetail(tabDayQ.transform.GetChild(0).name, isclick: false);
		}
		ResposAll();
	}

	/// <summary>
	/// Section visibility is set at once, while the final position reset and the outer table layout
	/// wait in a coroutine.
	/// </summary>
	private void ResposAll()
	{
		titleShow();
		StartCoroutine(_Respos());
	}

	/// <summary>
	/// Each yield of a plain value waits one frame, so the inner tables get a frame to apply their
	/// Reposition before the outer table repositions. Between the two waits, all three inner tables
	/// are set to the same fixed local position.
	/// </summary>
	private System.Collections.IEnumerator _Respos()
	{
		yield return 2;
		tabDayQ.transform.localPosition = new Vector3(-192f, -14.6f, 0f);
		tabSideQ.transform.localPosition = new Vector3(-192f, -14.6f, 0f);
		tabMainQ.transform.localPosition = new Vector3(-192f, -14.6f, 0f);
		yield return 2;
		tabQuestList.Reposition();
	}

	/// <summary>
	/// Hides the parent section of each empty table and repositions each non-empty one.
	/// </summary>
	private void titleShow()
	{
		if (tabMainQ.transform.childCount <= 0)
		{
			tabMainQ.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			tabMainQ.transform.parent.gameObject.SetActive(true);
			tabMainQ.Reposition();
		}
		if (tabSideQ.transform.childCount <= 0)
		{
			tabSideQ.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			tabSideQ.transform.parent.gameObject.SetActive(true);
			tabSideQ.Reposition();
		}
		if (tabDayQ.transform.childCount <= 0)
		{
			tabDayQ.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			tabDayQ.transform.parent.gameObject.SetActive(true);
			tabDayQ.Reposition();
		}
	}

	private void FixedUpdate()
	{
	}

	/// <summary>
	/// Each pass hands the current first child back to the ItemQList pool. Because the loops test
	/// the child count, they end only once BackPool has taken every object out of its table.
	/// </summary>
	private void CleanQuestList()
	{
		while (tabMainQ.transform.childCount > 0)
		{
			UnitySingleton<PoolManager>.Instance.BackPool("ItemQList", tabMainQ.transform.GetChild(0).gameObject);
		}
		while (tabDayQ.transform.childCount > 0)
		{
			UnitySingleton<PoolManager>.Instance.BackPool("ItemQList", tabDayQ.transform.GetChild(0).gameObject);
		}
		while (tabSideQ.transform.childCount > 0)
		{
			UnitySingleton<PoolManager>.Instance.BackPool("ItemQList", tabSideQ.transform.GetChild(0).gameObject);
		}
		titleShow();
	}

	/// <summary>
	/// Items go back to the pool before the window hides, so the next Show starts from empty
	/// tables.
	/// </summary>
	public override void Hide()
	{
		IsShow = false;
		CleanQuestList();
		base.Hide();
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		if (envent == EUIEvent.OnClick)
		{
			OnClick(name);
		}
	}

	/// <summary>
	/// Parses a name such as "QuestListItem_5_102" into group 5 and quest 102. Names without either
	/// item prefix, such as button names, return at once, and reselecting the same pair does
	/// nothing. Otherwise a current-list item loads its detail from the local quest, and an
	/// acceptable-list item sends a server query.
	/// </summary>
	private void ShowDetail(string name, bool isclick)
	{
		if (!name.StartsWith("QuestListItem_") && !name.StartsWith("QuestReciveListItem_"))
		{
			return;
		}
		string[] array = name.Split('_');
		int num = int.Parse(array[2]);
		int num2 = int.Parse(array[1]);
		if (num == SelecQuestID && num2 == SelecGroupID)
		{
			return;
		}
		SelecQuestID = num;
		SelecGroupID = num2;
		if (name.StartsWith("QuestListItem_"))
		{
			uiQuestDetail.InitCurData(SelecQuestID, SelecGroupID);
		}
		else if (name.StartsWith("QuestReciveListItem_"))
		{
			SendRequestDetail(SelecGroupID, SelecQuestID);
		}
	}

	/// <summary>
	/// The IDs are cast to uint and npcID is sent as 0.
	/// </summary>
	private void SendRequestDetail(int gID, int qID)
	{
		MSGC2S_QUERYQUESTDETAIL mSGC2S_QUERYQUESTDETAIL = new MSGC2S_QUERYQUESTDETAIL();
		mSGC2S_QUERYQUESTDETAIL.groupID = (uint)gID;
		mSGC2S_QUERYQUESTDETAIL.questID = (uint)qID;
		mSGC2S_QUERYQUESTDETAIL.npcID = 0u;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_QUERYQUESTDETAIL));
	}

	/// <summary>
	/// Forwards a quest detail only while the window is open in acceptable-quest mode. A detail
	/// that arrives after switching back to the current list, or after hiding, is dropped.
	/// </summary>
	public void ShowDetail(Quest qDetail)
	{
		if (IsShow && !nowShowCur)
		{
			uiQuestDetail.ShowDeatail(qDetail);
		}
	}

	/// <summary>
	/// Uses the stored selection, so it disbands whichever quest was last picked in the list.
	/// </summary>
	private void SendGiveUpQuest()
	{
		MSGC2S_QUESTDISBAND mSGC2S_QUESTDISBAND = new MSGC2S_QUESTDISBAND();
		mSGC2S_QUESTDISBAND.nQuestID = SelecQuestID;
		mSGC2S_QUESTDISBAND.nGroupID = SelecGroupID;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_QUESTDISBAND));
	}

	/// <summary>
	/// Every click first goes through ShowDetail, which ignores names that are not list items, and
	/// then the switch handles buttons and toggles.
	/// </summary>
	private void OnClick(string name)
	{
		ShowDetail(name, isclick: true);
		switch (name)
		{
		case "Btn_GiveUp":
			SendGiveUpQuest();
			break;
		case "Btn_Go":
			if (nowShowCur)
			{
				// In current-list mode the destination name comes from Curstrid while the quest is
				// active and from Tragetstrid when it can be delivered. Any other state leaves the
				// name empty, and nothing happens.
				string text = string.Empty;
				if (uiQuestDetail.GetQuestState() == EQuestState.QUEST_STATE_ACTIVE)
				{
					text = UnitySingleton<DataManager>.Instance.GetOldName(uiQuestDetail.Curstrid);
				}
				else if (uiQuestDetail.GetQuestState() == EQuestState.QUEST_STATE_CANDILIVER)
				{
					text = UnitySingleton<DataManager>.Instance.GetOldName(uiQuestDetail.Tragetstrid);
				}
				if (!text.Equals(string.Empty))
				{
					Quest questByID = UnitySingleton<QuestManager>.Instance.GetQuestByID(uiQuestDetail.QuestID, uiQuestDetail.GruopID);
					if (questByID != null)
					{
						// When QuestManager.UIQuest returns true, only the main UI is closed and
						// the switch ends.
						if (UnitySingleton<QuestManager>.Instance.UIQuest(questByID))
						{
							UnitySingleton<UIManager>.Instance.CloseUIMain();
							break;
						}
						// A NEW_LOOP2 quest that can be delivered opens the daily tasks UI instead
						// of searching for a role.
						if (questByID.m_nQuestType != EQuestType.QUESTTYPE_NEW_LOOP2 || uiQuestDetail.GetQuestState() != EQuestState.QUEST_STATE_CANDILIVER)
						{
							// Camp and camp-loop quests outside the WORLDTREE scene send a
							// MISC_CHUANSONG message with type 3 instead of searching for a role.
							if ((uiQuestDetail.curShowQuestType == EQuestType.QUESTTYPE_CAMP || uiQuestDetail.curShowQuestType == EQuestType.QUESTTYPE_CAMP_LOOP) && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_WORLDTREE)
							{
								MSGC2S_MISC_CHUANSONG mSGC2S_MISC_CHUANSONG = new MSGC2S_MISC_CHUANSONG();
								mSGC2S_MISC_CHUANSONG.type = 3;
								UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_MISC_CHUANSONG));
							}
							else
							{
								string oldName = UnitySingleton<DataManager>.Instance.GetOldName(uiQuestDetail.Tragetstrid);
								UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(text, oldName, uiQuestDetail.TragetNum, uiQuestDetail.GruopID, uiQuestDetail.QuestID);
							}
						}
						else
						{
							UnitySingleton<UIManager>.Instance.GetDailyTasksUI().Show();
						}
						UnitySingleton<UIManager>.Instance.CloseUIMain();
					}
				}
			}
			else
			{
				// In acceptable-quest mode, Go searches for the NPC that gives the quest; an empty
				// NPC name returns without closing the main UI.
				if ((uiQuestDetail.curShowQuestType == EQuestType.QUESTTYPE_CAMP || uiQuestDetail.curShowQuestType == EQuestType.QUESTTYPE_CAMP_LOOP) && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_WORLDTREE)
				{
					MSGC2S_MISC_CHUANSONG mSGC2S_MISC_CHUANSONG2 = new MSGC2S_MISC_CHUANSONG();
					mSGC2S_MISC_CHUANSONG2.type = 3;
					UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_MISC_CHUANSONG2));
					break;
				}
				string reciveNpcName = uiQuestDetail.getReciveNpcName();
				if (string.Empty.Equals(reciveNpcName))
				{
					return;
				}
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(reciveNpcName);
				UnitySingleton<UIManager>.Instance.CloseUIMain();
			}
			break;
		// The toggles rebuild the list only when the mode actually changes, and they clear the
		// detail panel first.
		case "Check_Accept":
			if (!nowShowCur)
			{
				nowShowCur = true;
				uiQuestDetail.Init();
				showCurQuest();
			}
			break;
		case "Check_NoAccept":
			if (nowShowCur)
			{
				nowShowCur = false;
				uiQuestDetail.Init();
				showCanReciveQuest();
			}
			break;
		// The reward slot buttons Item_good1 to Item_good4 map onto detail slots 0 to 3.
		case "Item_good1":
			uiQuestDetail.ShowGoods(0);
			break;
		case "Item_good2":
			uiQuestDetail.ShowGoods(1);
			break;
		case "Item_good3":
			uiQuestDetail.ShowGoods(2);
			break;
		case "Item_good4":
			uiQuestDetail.ShowGoods(3);
			break;
		}
	}
}
