/*
 * Drives a side panel with three tabs chosen by showType: tracked quests (0), team members (1) and
 * a view toggled through UIManager.ShowDemonFightInfo (2). Show runs InitCompnent, which finds
 * child objects and creates the item pools once, then rebuilds the quest list from QuestManager's
 * accepted quests plus placeholder rows for quests that can be taken. Each quest row is indexed by
 * group and quest ID in trackIndex. Each row is also named so that OnUIEvent can parse the IDs
 * back out of a click and then call FindRole, open another window or send a network message. Team
 * rows are indexed by user ID in teamIndex, and the selected member's name and ID drive the
 * friend, trade, whisper, kick and leader buttons. Btn_Scale slides the whole panel in or out with
 * two position tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIQuestTrack : UIWindow
{
	/// <summary>
	/// Slides the UIS container; moveGoIn and moveGoOut set its endpoints each time they run.
	/// </summary>
	private TweenPosition tweenUIPos;

	/// <summary>
	/// Slides the Btn_Scale toggle together with tweenUIPos.
	/// </summary>
	private TweenPosition tweenBtnPos;

	/// <summary>
	/// Arrow sprite on the toggle, turned 180 degrees once the panel has slid in and reset when it
	/// comes back out.
	/// </summary>
	private UISlicedSprite sprPos;

	/// <summary>
	/// True once moveGoIn has finished, so the next Btn_Scale click slides the panel back out.
	/// </summary>
	private bool bInLeft;

	/// <summary>
	/// Set while moveGoOut runs; moveUI ignores clicks while it is true.
	/// </summary>
	private bool bInLeftMove;

	/// <summary>
	/// Popup of member actions, shown on a TeamM_ click and hidden by CloseSelect.
	/// </summary>
	private GameObject objSelect;

	private UICheckbox checkQuest;

	private UIGrid tabTrack;

	private UIDragControl dragC;

	private GameObject objTipUp;

	private GameObject objTipDown;

	private UIGrid gridTeam;

	/// <summary>
	/// Active tab: 0 quests, 1 team, 2 demon view. The public team methods do nothing while it is
	/// 0.
	/// </summary>
	private int showType;

	/// <summary>
	/// Guards the one-time lookups and pool creation in InitCompnent.
	/// </summary>
	private bool bInit;

	private SpringPanel panelspring;

	/// <summary>
	/// Start of the slide PanelMove plays on tab switches; topos is its end.
	/// </summary>
	private Vector3 frompos = new Vector3(-500f, -10f, 0f);

	private Vector3 topos = new Vector3(16f, -10f, 0f);

	/// <summary>
	/// Resting position of the scroll panel, recorded in InitCompnent and handed back to the
	/// SpringPanel by PanelMove so the spring pulls the panel back to where it started.
	/// </summary>
	private Vector3 stratpos = Vector3.zero;

	/// <summary>
	/// Selected quest row, held as a quest ID and group ID pair; 0 and 0 means nothing is selected.
	/// </summary>
	private int CurSelectQuestID;

	private int curSelectQuestGroup;

	private GameObject TeamLeaderBtn;

	private GameObject Bg;

	/// <summary>
	/// Name of the selected team member; while it is empty the friend, trade and whisper buttons do
	/// nothing.
	/// </summary>
	private string curSelectName = string.Empty;

	/// <summary>
	/// Quest rows keyed first by group ID, then by quest ID; each pair holds at most one row
	/// because AddIndex ignores duplicates.
	/// </summary>
	private Dictionary<int, Dictionary<int, Item_QuestTrack>> trackIndex;

	/// <summary>
	/// Remaining count of the first unfinished quest variable, written by getKeyQuestString and
	/// passed to FindRole.
	/// </summary>
	private int targetNum;

	/// <summary>
	/// Number of placeholder rows for quests that can be taken but are not accepted; raised in
	/// _showNoAcceptQuest and lowered when AddTrackItem reuses an existing row.
	/// </summary>
	private int curNotGetCount;

	private TweenPosition PanelPosition;

	private GameObject btnTask;

	private GameObject btnDemon;

	private UICheckbox chkDemon;

	/// <summary>
	/// Team rows keyed by user ID, the same ID that follows TeamM_ in each row's name.
	/// </summary>
	private Dictionary<uint, ItemLeftTeam> teamIndex;

	private GameObject objOutTeam;

	/// <summary>
	/// User ID of the selected team member; 0 means none.
	/// </summary>
	private uint curSelectMemberID;

	private static Dictionary<string, int> qs;

	/// <summary>
	/// Only logs, for each indexed row, its parent's name or, when it has no parent, its label
	/// text. Returns at once before InitCompnent has created trackIndex.
	/// </summary>
	private void OnEnable()
	{
		if (trackIndex == null)
		{
			return;
		}
		foreach (KeyValuePair<int, Dictionary<int, Item_QuestTrack>> item in trackIndex)
		{
			foreach (KeyValuePair<int, Item_QuestTrack> item2 in item.Value)
			{
				if (item2.Value.gameObject.transform.parent != null)
				{
					Helper.Log.Invoke("j.Value.gameObject.transform.parent:" + item2.Value.gameObject.transform.parent.name);
				}
				else
				{
					Helper.Log.Invoke(item2.Value.labTip.text + "why not");
				}
			}
		}
	}

	/// <summary>
	/// Adds or refreshes one accepted quest's row. A QUESTTYPE_NEW_COMMON quest becomes the
	/// selection only when nothing is selected yet; every other quest is added unchecked.
	/// Placeholders are then re-added and the grid laid out again.
	/// </summary>
	public void addTrack(Quest quest, bool IsRun)
	{
		if (quest.m_nQuestType == EQuestType.QUESTTYPE_NEW_COMMON && CurSelectQuestID == 0 && curSelectQuestGroup == 0)
		{
			AddTrackItem(quest, true, IsRun);
		}
		else
		{
			AddTrackItem(quest, false, IsRun);
		}
		_showNoAcceptQuest();
		tabTrack.Reposition();
	}

	public void showQuest()
	{
		_showQuest();
	}

	/// <summary>
	/// Looks up the goods named by a string-table entry: the text from the first '#' on has every
	/// '#' removed and must parse as an integer goods ID. For example, "x#1502" gives 1502 and
	/// GoodsManager's entry for it. Returns null when there is no '#', the rest is not a number or
	/// no goods match.
	/// </summary>
	private GoodsData GetQuestGoods(int tragetstrid)
	{
		string orgString = UnitySingleton<DataManager>.Instance.GetOrgString(tragetstrid);
		int num = orgString.IndexOf("#");
		if (num != -1)
		{
			orgString = orgString.Substring(num);
			orgString = orgString.Replace("#", string.Empty);
			int result = 0;
			if (int.TryParse(orgString, out result))
			{
				GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(result);
				if (goods != null)
				{
					return goods;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Deselects and empties the index before destroying rows, so no entry is left pointing at a
	/// row that went back to the pool.
	/// </summary>
	private void ClearQusetTrack()
	{
		CancelSelect();
		trackIndex.Clear();
		curNotGetCount = 0;
		// childCount is read once and child 0 is taken on each pass, so each DestroyMe is expected
		// to take its row out of the grid before the next pass.
		int childCount = tabTrack.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Item_QuestTrack component = tabTrack.transform.GetChild(0).GetComponent<Item_QuestTrack>();
			component.DestroyMe();
		}
	}

	/// <summary>
	/// Rebuilds the quest tab from scratch: rows for the accepted quests in NowQuestList first,
	/// then placeholders, then the drag control and the grid layout.
	/// </summary>
	private void _showQuest()
	{
		ClearQusetTrack();
		for (int i = 0; i < UnitySingleton<QuestManager>.Instance.NowQuestList.Count; i++)
		{
			// A row is added checked when either its group ID or its quest ID equals the current
			// selection; checking a row in AddTrackItem also moves the selection to it.
			if (curSelectQuestGroup != UnitySingleton<QuestManager>.Instance.NowQuestList[i].GroupID && CurSelectQuestID != UnitySingleton<QuestManager>.Instance.NowQuestList[i].m_nQuestID)
			{
				AddTrackItem(UnitySingleton<QuestManager>.Instance.NowQuestList[i], false, true);
			}
			else
			{
				AddTrackItem(UnitySingleton<QuestManager>.Instance.NowQuestList[i], true, true);
			}
		}
		_showNoAcceptQuest();
		// Rows are counted after the placeholders are added, so the drag control covers both
		// kinds.
		dragC.Init(tabTrack.transform.childCount, 3, 0);
		objTipDown.SetActive(true);
		objTipUp.SetActive(true);
		tabTrack.Reposition();
	}

	/// <summary>
	/// Does nothing unless a row exists for the pair. The selection is cleared first if it was this
	/// row, so CancelSelect never reaches a removed entry. The placeholder pass afterwards can
	/// bring back a row for the same quest if QuestManager now lists it as one that can be taken.
	/// </summary>
	public void delTrack(int qID, int gID)
	{
		if (trackIndex.ContainsKey(gID) && trackIndex[gID].ContainsKey(qID))
		{
			if (null == trackIndex[gID][qID])
			{
				return;
			}
			if (qID == CurSelectQuestID && gID == curSelectQuestGroup)
			{
				CurSelectQuestID = 0;
				curSelectQuestGroup = 0;
			}
			trackIndex[gID][qID].DestroyMe();
			trackIndex[gID].Remove(qID);
			_showNoAcceptQuest();
			tabTrack.Reposition();
		}
	}

	/// <summary>
	/// Unchecks the selected row and resets the selection to 0 and 0. If the selection has no row
	/// in the index, the IDs are left as they are.
	/// </summary>
	private void CancelSelect()
	{
		if (curSelectQuestGroup != 0 || CurSelectQuestID != 0)
		{
			if (trackIndex.ContainsKey(curSelectQuestGroup) && trackIndex[curSelectQuestGroup].ContainsKey(CurSelectQuestID))
			{
				if (null == trackIndex[curSelectQuestGroup][CurSelectQuestID])
				{
					return;
				}
				trackIndex[curSelectQuestGroup][CurSelectQuestID].SetCheck(false);
				CurSelectQuestID = 0;
				curSelectQuestGroup = 0;
			}
		}
	}

	/// <summary>
	/// Registers a row under its group and then its quest ID, creating the inner dictionary for a
	/// new group. A second row for the same pair is not stored.
	/// </summary>
	private void AddIndex(int qID, int gID, Item_QuestTrack obj)
	{
		if (trackIndex.ContainsKey(gID))
		{
			if (!trackIndex[gID].ContainsKey(qID))
			{
				trackIndex[gID].Add(qID, obj);
			}
		}
		else
		{
			Dictionary<int, Item_QuestTrack> dictionary = new Dictionary<int, Item_QuestTrack>();
			dictionary.Add(qID, obj);
			trackIndex.Add(gID, dictionary);
		}
	}

	/// <summary>
	/// Returns the indexed row for the pair, or null when either key is missing.
	/// </summary>
	private Item_QuestTrack GetTrack(int qID, int gID)
	{
		if (trackIndex.ContainsKey(gID))
		{
			if (trackIndex[gID].ContainsKey(qID))
			{
				return trackIndex[gID][qID].GetComponent<Item_QuestTrack>();
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Builds the row text: the header from GetCurQuestTypeName, then string-table entries for the
	/// quest variables. An unfinished variable (final above 0 and not equal to current) adds its
	/// description plus a red count, and the first such variable also supplies goods through
	/// GetQuestGoods. A finished or zero-target variable adds the m_strQuestDist entry instead. For
	/// example, current 2 and final 5 append "[ff0000](2/5)[-]".
	/// </summary>
	private string QuestCurInfo(Quest quest, out GoodsData goods)
	{
		Helper.LogError.Invoke("QuestCurInfo");
		string text = string.Empty;
		goods = null;
		QuestGruopInfo groupLimitInfo = UnitySingleton<QuestManager>.Instance.GetGroupLimitInfo(quest.GroupID);
		// A failure while building the header is logged with the quest's name and IDs, and the
		// text continues from an empty header.
		try
		{
			text = GetCurQuestTypeName(quest.m_nQuestType, groupLimitInfo, quest.m_strQuestName, quest.GroupID, quest.m_nQuestLevel);
		}
		catch (Exception)
		{
			Debug.LogError(quest.m_strQuestName + "  gID " + quest.GroupID + " qID " + quest.m_nQuestID);
		}
		int result = 0;
		// With no variables, the m_strQuestDist entry is the whole body. When a number fails to
		// parse, result stays 0 and entry 0 is still appended.
		if (quest.m_mQuestVariable.Count == 0)
		{
			if (!int.TryParse(quest.m_strQuestDist, out result))
			{
				Utility.Log.Error("quest1 : " + quest.GroupID + " groupid : " + quest.m_nQuestID + " questid : " + quest.m_strQuestName);
			}
			text += UnitySingleton<DataManager>.Instance.GetString(result);
		}
		// Each finished variable appends the m_strQuestDist entry again, so a quest with several
		// finished variables repeats it.
		foreach (QuestVariable value in quest.m_mQuestVariable.Values)
		{
			if (value.m_nFinalValue > 0 && value.m_nFinalValue != value.m_nCurrentValue)
			{
				result = 0;
				if (!int.TryParse(value.m_strVarDesc, out result))
				{
					Utility.Log.Error("quest2 : " + quest.GroupID + " groupid : " + quest.m_nQuestID + " questid : " + quest.m_strQuestName);
				}
				text += UnitySingleton<DataManager>.Instance.GetString(result);
				string text2 = text;
				text = text2 + "[ff0000](" + value.m_nCurrentValue + "/" + value.m_nFinalValue + ")[-]";
				if (goods == null)
				{
					result = 0;
					if (!int.TryParse(value.m_strVarDesc, out result))
					{
						Utility.Log.Error("quest3 : " + quest.GroupID + " groupid : " + quest.m_nQuestID + " questid : " + quest.m_strQuestName);
					}
					goods = GetQuestGoods(result);
				}
			}
			if (value.m_nFinalValue == value.m_nCurrentValue || value.m_nFinalValue == 0)
			{
				result = 0;
				if (!int.TryParse(quest.m_strQuestDist, out result))
				{
					Utility.Log.Error("quest4 : " + quest.GroupID + " groupid : " + quest.m_nQuestID + " questid : " + quest.m_strQuestName);
				}
				text += UnitySingleton<DataManager>.Instance.GetString(result);
			}
		}
		return text;
	}

	/// <summary>
	/// Refreshes the text, goods and name of an existing row in place. Does nothing if QuestManager
	/// does not know the quest or it has no row. The name is rebuilt as accepted, which can move
	/// the row in the sorted grid.
	/// </summary>
	public void UpdateTrack(int qID, int gId)
	{
		Helper.LogError.Invoke("UpdateTrack");
		Quest questByID = UnitySingleton<QuestManager>.Instance.GetQuestByID(qID, gId);
		if (questByID == null)
		{
			return;
		}
		Item_QuestTrack track = GetTrack(qID, gId);
		if (track == null)
		{
			Helper.LogError.Invoke("no track in g:" + gId + " q:" + qID);
			return;
		}
		// This object is replaced by QuestCurInfo's out value, which is null when no unfinished
		// variable yields goods.
		GoodsData goods = new GoodsData();
		string text = QuestCurInfo(questByID, out goods);
		SetQuestTrackName(track.transform, questByID.m_nQuestType, questByID.m_nQuestID, questByID.GroupID, true);
		track.Init(text, true, goods);
	}

	/// <summary>
	/// Reuses the quest's existing row, such as a placeholder made by _showNoAcceptQuest, or takes
	/// a new one from the Item_QuestTrack pool. The row is parented to the grid with unit scale and
	/// zero position, named for sorting and click parsing, indexed, filled and shown.
	/// </summary>
	private void AddTrackItem(Quest quest, bool bCheck, bool isRun)
	{
		Helper.LogError.Invoke("AddTrackItem");
		Item_QuestTrack item_QuestTrack = GetTrack(quest.m_nQuestID, quest.GroupID);
		if (item_QuestTrack != null)
		{
			// The reused row no longer counts as a not-accepted placeholder.
			curNotGetCount--;
		}
		else
		{
			item_QuestTrack = UnitySingleton<PoolManager>.Instance.GetPool("Item_QuestTrack").GetObject().GetComponent<Item_QuestTrack>();
		}
		GoodsData goods = new GoodsData();
		string text = QuestCurInfo(quest, out goods);
		item_QuestTrack.transform.parent = tabTrack.transform;
		item_QuestTrack.transform.localScale = Vector3.one;
		item_QuestTrack.transform.localPosition = Vector3.zero;
		SetQuestTrackName(item_QuestTrack.transform, quest.m_nQuestType, quest.m_nQuestID, quest.GroupID, isRun);
		AddIndex(quest.m_nQuestID, quest.GroupID, item_QuestTrack);
		item_QuestTrack.Init(text, bCheck, goods);
		// The previous selection is unchecked first, so only one row is checked at a time.
		if (bCheck)
		{
			CancelSelect();
			CurSelectQuestID = quest.m_nQuestID;
			curSelectQuestGroup = quest.GroupID;
			item_QuestTrack.SetCheck(true);
		}
		else
		{
			item_QuestTrack.SetCheck(false);
		}
		item_QuestTrack.gameObject.SetActive(true);
	}

	/// <summary>
	/// Names a row "QuestTrackItem_&lt;order&gt;_&lt;group&gt;_&lt;quest&gt;_&lt;type number&gt;".
	/// The order is the type's rank, plus 8 for a quest not yet accepted, so with the grid sorted
	/// by name accepted quests come before placeholders. For example, a not-accepted
	/// QUESTTYPE_TRADE quest gets 8 + 2 = 10; an accepted one gets 2.
	/// </summary>
	private void SetQuestTrackName(Transform tranObj, EQuestType type, int qID, int gID, bool IsGet)
	{
		int num = 0;
		if (!IsGet)
		{
			num = 8;
		}
		switch (type)
		{
		// QUESTTYPE_NEW_COMMON resets the order to 0 even for a placeholder, so it always sorts
		// first; a type not listed keeps 0 or 8.
		case EQuestType.QUESTTYPE_NEW_COMMON:
			num = 0;
			break;
		case EQuestType.QUESTTYPE_COMMON:
			num++;
			break;
		case EQuestType.QUESTTYPE_NEW_LOOP2:
			num += 6;
			break;
		case EQuestType.QUESTTYPE_NEW_LOOP:
			num += 3;
			break;
		case EQuestType.QUESTTYPE_CAMP:
		case EQuestType.QUESTTYPE_CAMP_NOLOOP:
		case EQuestType.QUESTTYPE_CAMP_LOOP:
			num += 4;
			break;
		case EQuestType.QUESTTYPE_TRADE:
			num += 2;
			break;
		case EQuestType.QUESTTYPE_ACTIVE:
			num += 5;
			break;
		case EQuestType.QUESTTYPE_LIMIT_LOOP:
			num += 7;
			break;
		}
		// OnUIEvent splits this name on '_' and reads part 2 as the group ID, part 3 as the quest
		// ID and part 4 as the type number.
		tranObj.name = "QuestTrackItem_" + Helper.IntToString(num, 2) + "_" + gID + "_" + qID + "_" + (int)type;
	}

	/// <summary>
	/// Creates a placeholder row for a quest that can be taken. It is named as not accepted,
	/// indexed like an accepted row and given only the prepared text, unchecked.
	/// </summary>
	private void AddTrackItem(int gID, int qID, string qName, EQuestType qType)
	{
		Item_QuestTrack component = UnitySingleton<PoolManager>.Instance.GetPool("Item_QuestTrack").GetObject().GetComponent<Item_QuestTrack>();
		component.transform.parent = tabTrack.transform;
		component.transform.localScale = Vector3.one;
		component.transform.localPosition = Vector3.zero;
		SetQuestTrackName(component.transform, qType, qID, gID, false);
		AddIndex(qID, gID, component);
		component.gameObject.SetActive(true);
		component.Init(qName);
		component.SetCheck(false);
	}

	/// <summary>
	/// Returns the name FindRole should look for, judged from the first variable that is either
	/// unfinished or finished. An unfinished one also sets targetNum to the remaining count; for
	/// example, final 10 and current 3 give 7. Otherwise targetNum keeps its earlier value.
	/// </summary>
	private string getKeyQuestString(Quest quest)
	{
		if (quest.m_mQuestVariable.Count == 0)
		{
			return UnitySingleton<DataManager>.Instance.GetOldName(Helper.ParseInt(quest.m_strQuestDist));
		}
		foreach (QuestVariable value in quest.m_mQuestVariable.Values)
		{
			if (value.m_nFinalValue > 0 && value.m_nFinalValue != value.m_nCurrentValue)
			{
				targetNum = value.m_nFinalValue - value.m_nCurrentValue;
				return UnitySingleton<DataManager>.Instance.GetOldName(Helper.ParseInt(value.m_strVarDesc));
			}
			if (value.m_nFinalValue == value.m_nCurrentValue || value.m_nFinalValue == 0)
			{
				return UnitySingleton<DataManager>.Instance.GetOldName(Helper.ParseInt(quest.m_strQuestDist));
			}
		}
		return null;
	}

	/// <summary>
	/// Builds a row header from a type label in the string table, the quest's own name entry and,
	/// for repeatable types, a run counter. New common quests then get "[-]" and, when the main
	/// player's level is below questLevel, a red level note. Every header ends with a newline, so
	/// the body starts on the next line.
	/// </summary>
	private string GetCurQuestTypeName(EQuestType questType, QuestGruopInfo groupInfo, string questName, int gID, int questLevel)
	{
		string empty = string.Empty;
		switch (questType)
		{
		case EQuestType.QUESTTYPE_NEW_COMMON:
			empty += UnitySingleton<DataManager>.Instance.GetString(110006);
			break;
		case EQuestType.QUESTTYPE_COMMON:
			empty += UnitySingleton<DataManager>.Instance.GetString(110007);
			break;
		case EQuestType.QUESTTYPE_NEW_LOOP2:
			empty += UnitySingleton<DataManager>.Instance.GetString(110273);
			break;
		case EQuestType.QUESTTYPE_NEW_LOOP:
			empty += UnitySingleton<DataManager>.Instance.GetString(110295);
			break;
		case EQuestType.QUESTTYPE_CAMP:
		case EQuestType.QUESTTYPE_CAMP_NOLOOP:
		case EQuestType.QUESTTYPE_CAMP_LOOP:
			empty += UnitySingleton<DataManager>.Instance.GetString(110305);
			break;
		case EQuestType.QUESTTYPE_TRADE:
			empty += UnitySingleton<DataManager>.Instance.GetString(110306);
			break;
		case EQuestType.QUESTTYPE_ACTIVE:
			empty += UnitySingleton<DataManager>.Instance.GetString(110311);
			break;
		case EQuestType.QUESTTYPE_LIMIT_LOOP:
			// QUESTTYPE_LIMIT_LOOP has no fixed label; the group's m_nGroupTag names one, and 0
			// means no label.
			if (groupInfo.m_nGroupTag != 0)
			{
				empty += UnitySingleton<DataManager>.Instance.GetString(groupInfo.m_nGroupTag);
			}
			break;
		}
		empty += UnitySingleton<DataManager>.Instance.GetString(Helper.ParseInt(questName));
		switch (questType)
		{
		case EQuestType.QUESTTYPE_NEW_LOOP:
			// The counter shows the next run: with common_task_count_day at 3, it reads "(4/10)".
			empty = empty + "(" + (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("common_task_count_day") + 1) + "/10)";
			break;
		case EQuestType.QUESTTYPE_TRADE:
			empty = empty + "(" + (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("family_task_count_day") + 1) + "/10)";
			break;
		case EQuestType.QUESTTYPE_LIMIT_LOOP:
			// Limited loops show a counter only when the group has a positive limit; 2 runs done
			// with a limit of 5 reads "(3/5)".
			if (groupInfo.m_nGroupNumLimit > 0)
			{
				empty = empty + "(" + (UnitySingleton<QuestManager>.Instance.GetQuestGroupDoneTime(gID) + 1) + "/" + groupInfo.m_nGroupNumLimit + ")";
			}
			break;
		}
		if (questType == EQuestType.QUESTTYPE_NEW_COMMON)
		{
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= questLevel)
			{
				empty += "[-]\n";
			}
			else
			{
				empty = empty + "[-][ff0000](" + questLevel + UnitySingleton<DataManager>.Instance.GetString(110312) + ")[-]\n";
			}
		}
		else
		{
			empty += "\n";
		}
		return empty;
	}

	/// <summary>
	/// Adds a placeholder row for each quest in QuestCanGetList that has no row yet, so calling it
	/// again after adds or deletes creates no duplicates. GetCanGetList is called before the list
	/// is read. Each placeholder's text is the usual header followed by a fixed string-table entry.
	/// </summary>
	private void _showNoAcceptQuest()
	{
		UnitySingleton<QuestManager>.Instance.GetCanGetList();
		for (int i = 0; i < UnitySingleton<QuestManager>.Instance.QuestCanGetList.Count; i++)
		{
			int questID = UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].QuestID;
			int groupID = UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].groupID;
			EQuestType nQuestType = UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].nQuestType;
			if (GetTrack(questID, groupID) != null)
			{
				continue;
			}
			bool flag = true;
			QuestGruopInfo groupLimitInfo = UnitySingleton<QuestManager>.Instance.GetGroupLimitInfo(groupID);
			string empty = string.Empty;
			empty = GetCurQuestTypeName(nQuestType, groupLimitInfo, UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].questName, groupID, UnitySingleton<QuestManager>.Instance.QuestCanGetList[i].nQuestLevel);
			if (flag)
			{
				curNotGetCount++;
				empty += UnitySingleton<DataManager>.Instance.GetString(110284);
				AddTrackItem(groupID, questID, empty, nQuestType);
			}
		}
	}

	/// <summary>
	/// Rebuilds the team tab from DataManager.teamMember and hides the tip objects that _showQuest
	/// turns on. It must run after showType leaves 0, because addTeam ignores members while it is
	/// 0.
	/// </summary>
	private void showTeam()
	{
		objTipDown.SetActive(false);
		objTipUp.SetActive(false);
		ClearTeam();
		for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; i++)
		{
			addTeam(UnitySingleton<DataManager>.Instance.teamMember[i]);
		}
		gridTeam.Reposition();
		SetOutBtnPos();
	}

	/// <summary>
	/// Shows the leave-team button only while the team grid has rows.
	/// </summary>
	private void SetOutBtnPos()
	{
		Helper.LogError.Invoke("队伍人数" + UnitySingleton<DataManager>.Instance.teamMember.Count);
		if (gridTeam.transform.childCount > 0)
		{
			objOutTeam.SetActive(true);
		}
		else
		{
			objOutTeam.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the selection and the index, then destroys rows from the front until the grid is
	/// empty; the loop ends only because each DestroyMe takes its row out of gridTeam.
	/// </summary>
	private void ClearTeam()
	{
		CloseSelect();
		teamIndex.Clear();
		int num = 0;
		while (num < gridTeam.transform.childCount)
		{
			ItemLeftTeam component = gridTeam.transform.GetChild(0).GetComponent<ItemLeftTeam>();
			component.DestroyMe();
		}
		objOutTeam.SetActive(false);
	}

	/// <summary>
	/// Hides the member popup and forgets the selected member. Most member actions call it when
	/// done; Btn_AddFriend does not, since OnMessageBox still reads curSelectName.
	/// </summary>
	private void CloseSelect()
	{
		objSelect.SetActive(false);
		curSelectName = string.Empty;
		curSelectMemberID = 0u;
	}

	/// <summary>
	/// Adds one member row from the ItemTeam pool while the quest tab is not showing. A user ID
	/// already in teamIndex is logged and skipped, so one ID never gets two rows.
	/// </summary>
	public void addTeam(TeamMemberInfo mem)
	{
		if (showType != 0)
		{
			if (teamIndex.ContainsKey(mem.dwUserID))
			{
				Helper.LogError.Invoke("Team Reapet Add: " + mem.dwUserID);
				return;
			}
			ItemLeftTeam component = UnitySingleton<PoolManager>.Instance.GetPool("ItemTeam").GetObject().GetComponent<ItemLeftTeam>();
			component.transform.parent = gridTeam.transform;
			component.transform.localPosition = Vector3.zero;
			component.transform.localScale = Vector3.one;
			component.InitData(mem);
			component.name = "TeamM_" + mem.dwUserID;
			component.gameObject.SetActive(true);
			teamIndex[mem.dwUserID] = component;
			gridTeam.Reposition();
			SetOutBtnPos();
		}
	}

	/// <summary>
	/// Drops a member's row, closing the popup first if that member was selected; the grid and
	/// leave button are refreshed even for an unknown ID.
	/// </summary>
	public void DelTeamMember(uint uID)
	{
		if (showType != 0)
		{
			if (uID == curSelectMemberID)
			{
				CloseSelect();
			}
			if (teamIndex.ContainsKey(uID))
			{
				teamIndex[uID].DestroyMe();
				teamIndex.Remove(uID);
			}
			gridTeam.Reposition();
			SetOutBtnPos();
		}
	}

	public void TeamDestroy()
	{
		if (showType != 0)
		{
			ClearTeam();
		}
	}

	/// <summary>
	/// Syncs rows with teamMember: known IDs are updated in place and new ones are added. Members
	/// no longer in the list are not removed here; DelTeamMember does that.
	/// </summary>
	public void updateTeamInfo()
	{
		if (showType == 0)
		{
			return;
		}
		for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; i++)
		{
			uint dwUserID = UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID;
			if (teamIndex.ContainsKey(dwUserID))
			{
				teamIndex[dwUserID].UpdateData(UnitySingleton<DataManager>.Instance.teamMember[i]);
			}
			else
			{
				addTeam(UnitySingleton<DataManager>.Instance.teamMember[i]);
				SetOutBtnPos();
			}
		}
	}

	/// <summary>
	/// Slides the panel in: the button moves from x 294 to 40 and the container from x 12 to -320.
	/// The arrow is flipped and bInLeft is set only after the 0.25 s wait.
	/// </summary>
	private IEnumerator moveGoIn()
	{
		tweenBtnPos.from = new Vector3(294f, 137f, 0f);
		tweenBtnPos.to = new Vector3(40f, 137f, 0f);
		tweenUIPos.from = new Vector3(12f, 0f, 0f);
		tweenUIPos.to = new Vector3(-320f, 0f, 0f);
		tweenUIPos.Reset();
		tweenBtnPos.Reset();
		tweenBtnPos.enabled = true;
		tweenUIPos.enabled = true;
		yield return new WaitForSeconds(0.25f);
		sprPos.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		bInLeft = true;
		bInLeftMove = false;
	}

	/// <summary>
	/// Slides back from wherever the tweens currently stand and ends at the same positions moveGoIn
	/// starts from.
	/// </summary>
	private IEnumerator moveGoOut()
	{
		bInLeftMove = true;
		tweenBtnPos.from = tweenBtnPos.transform.localPosition;
		tweenBtnPos.to = new Vector3(294f, 137f, 0f);
		tweenUIPos.from = tweenUIPos.transform.localPosition;
		tweenUIPos.to = new Vector3(12f, 0f, 0f);
		tweenUIPos.Reset();
		tweenBtnPos.Reset();
		tweenBtnPos.enabled = true;
		tweenUIPos.enabled = true;
		yield return new WaitForSeconds(0.25f);
		sprPos.transform.localRotation = Quaternion.identity;
		bInLeftMove = false;
		bInLeft = false;
	}

	/// <summary>
	/// Btn_Scale handler: toggles between slid in and slid out, ignoring the click while moveGoOut
	/// is running.
	/// </summary>
	private void moveUI()
	{
		if (!bInLeftMove)
		{
			if (bInLeft)
			{
				StartCoroutine(moveGoOut());
			}
			else
			{
				StartCoroutine(moveGoIn());
			}
		}
	}

	/// <summary>
	/// Always slides the panel out. If the team tab is showing, it also switches back to quests and
	/// rebuilds them; from the demon view (showType 2), only the slide happens.
	/// </summary>
	public void SetQuestTrackOut()
	{
		StartCoroutine(moveGoOut());
		if (showType == 1)
		{
			showType = 0;
			checkQuest.isChecked = true;
			objOutTeam.SetActive(false);
			tabTrack.gameObject.SetActive(true);
			gridTeam.gameObject.SetActive(false);
			_showQuest();
		}
	}

	/// <summary>
	/// Shows the leave-team button whenever DataManager lists any member, whether or not rows exist
	/// yet.
	/// </summary>
	private void TeamOutMove()
	{
		if (UnitySingleton<DataManager>.Instance.teamMember.Count > 0)
		{
			objOutTeam.SetActive(true);
		}
		else
		{
			objOutTeam.SetActive(false);
		}
	}

	/// <summary>
	/// Points the scroll spring back at the panel's starting position and plays a single 0.3 s
	/// slide from x -500 to x 16.
	/// </summary>
	private void PanelMove()
	{
		panelspring.target = stratpos;
		PanelPosition.from = frompos;
		PanelPosition.to = topos;
		PanelPosition.duration = 0.3f;
		PanelPosition.style = UITweener.Style.Once;
		PanelPosition.Reset();
		PanelPosition.enabled = true;
	}

	/// <summary>
	/// Not shown at all in the ROOM_USAGE_ARENAPUBLIC scene. Otherwise it resets to the quest tab
	/// and rebuilds it; InitCompnent must come first because it creates trackIndex and the grids
	/// that showQuest uses.
	/// </summary>
	public override void Show()
	{
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
		{
			return;
		}
		base.Show();
		InitCompnent();
		tabTrack.gameObject.SetActive(true);
		gridTeam.gameObject.SetActive(false);
		showType = 0;
		curSelectMemberID = 0u;
		curSelectQuestGroup = 0;
		curNotGetCount = 0;
		showQuest();
		checkQuest.isChecked = true;
		objOutTeam.SetActive(false);
	}

	public override void Hide()
	{
		CloseSelect();
		base.Hide();
	}

	/// <summary>
	/// The first call finds children by path, creates both item pools from template rows, hides the
	/// templates and records the scroll panel's start position. Every call then hides both grids
	/// and the demon button and empties both indexes; rows already in the grids are left for
	/// ClearQusetTrack or ClearTeam.
	/// </summary>
	private void InitCompnent()
	{
		if (!bInit)
		{
			bInit = true;
			tweenUIPos = base.transform.FindChild("UIS").GetComponent<TweenPosition>();
			tweenBtnPos = base.transform.FindChild("Btn_Scale").GetComponent<TweenPosition>();
			sprPos = tweenBtnPos.transform.FindChild("Frame_Check").GetComponent<UISlicedSprite>();
			trackIndex = new Dictionary<int, Dictionary<int, Item_QuestTrack>>();
			GameObject gameObject = base.transform.FindChild("UIS/Item_QuestTrack").gameObject;
			UnitySingleton<PoolManager>.Instance.CreatePool("Item_QuestTrack", gameObject, 4, false);
			gameObject.SetActive(false);
			objSelect = base.transform.FindChild("CheckObj").gameObject;
			TeamLeaderBtn = objSelect.transform.FindChild("TeamLeaderBtn").gameObject;
			Bg = objSelect.transform.FindChild("Fream/bg").gameObject;
			PanelPosition = base.transform.FindChild("UIS/Panel").GetComponent<TweenPosition>();
			// A SpringPanel is added to the scroll panel once, and its target is saved as stratpos
			// for PanelMove.
			panelspring = PanelPosition.gameObject.AddComponent<SpringPanel>();
			panelspring.target = PanelPosition.transform.localPosition;
			stratpos = panelspring.target;
			objOutTeam = base.transform.FindChild("UIS/ObjOutTeam").gameObject;
			tabTrack = base.transform.Find("UIS/Panel/Grid").GetComponent<UIGrid>();
			dragC = base.transform.FindChild("UIS/Panel").GetComponent<UIDragControl>();
			objTipUp = base.transform.FindChild("UIS/TipUp").gameObject;
			objTipDown = base.transform.FindChild("UIS/TipDown").gameObject;
			objTipUp.SetActive(false);
			objTipDown.SetActive(false);
			// Sorting by name makes the order prefix from SetQuestTrackName decide where each row
			// sits.
			tabTrack.sorted = true;
			gridTeam = base.transform.Find("UIS/Panel/Grid_Team").GetComponent<UIGrid>();
			GameObject gameObject2 = base.transform.FindChild("UIS/ItemTeam").gameObject;
			gameObject2.SetActive(false);
			UnitySingleton<PoolManager>.Instance.CreatePool("ItemTeam", gameObject2, 2, false);
			teamIndex = new Dictionary<uint, ItemLeftTeam>();
			btnTask = base.transform.FindChild("UIS/btn_Check/Btn_Task").gameObject;
			btnDemon = base.transform.FindChild("UIS/btn_Check/BtnDemon").gameObject;
			chkDemon = btnDemon.GetComponent<UICheckbox>();
		}
		tabTrack.gameObject.SetActive(false);
		gridTeam.gameObject.SetActive(false);
		btnDemon.SetActive(false);
		trackIndex.Clear();
		teamIndex.Clear();
		checkQuest = base.transform.FindChild("UIS/btn_Check/Btn_Task").GetComponent<UICheckbox>();
	}

	/// <summary>
	/// Swaps the quest list for the demon button. Showing it hides the list, the task button and
	/// the tips and checks chkDemon; showType is not changed here.
	/// </summary>
	public void ShowDemon(bool bShow)
	{
		tabTrack.gameObject.SetActive(!bShow);
		btnTask.SetActive(!bShow);
		btnDemon.SetActive(bShow);
		chkDemon.isChecked = bShow;
		objTipDown.SetActive(!bShow);
		objTipUp.SetActive(!bShow);
	}

	/// <summary>
	/// Routes every click in the panel by the clicked object's name: quest rows first, then team
	/// rows, then fixed button names.
	/// </summary>
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		if (name.StartsWith("QuestTrackItem_"))
		{
			string[] array = name.Split('_');
			int num = Helper.ParseInt(array[3]);
			int num2 = Helper.ParseInt(array[2]);
			int num3 = Helper.ParseInt(array[4]);
			Quest questByID = UnitySingleton<QuestManager>.Instance.GetQuestByID(num, num2);
			// A click selects the row, and a click on a different row first unchecks the old one.
			// GetTrack is expected to find the row, since the name came from an indexed row.
			if (CurSelectQuestID == 0 && curSelectQuestGroup == 0)
			{
				CurSelectQuestID = num;
				curSelectQuestGroup = num2;
				GetTrack(CurSelectQuestID, curSelectQuestGroup).SetCheck(true);
			}
			else
			{
				if (CurSelectQuestID != num || curSelectQuestGroup != num2)
				{
					CancelSelect();
					CurSelectQuestID = num;
					curSelectQuestGroup = num2;
				}
				GetTrack(CurSelectQuestID, curSelectQuestGroup).SetCheck(true);
			}
			// For an accepted quest, QuestManager.UIQuest gets the first chance to handle it.
			// Otherwise getKeyQuestString supplies the target name and sets targetNum before
			// FindRole uses it.
			if (questByID != null)
			{
				if (UnitySingleton<QuestManager>.Instance.UIQuest(questByID))
				{
					return;
				}
				string text = getKeyQuestString(questByID);
				if (questByID.m_nQuestType != EQuestType.QUESTTYPE_NEW_LOOP2)
				{
					// QUESTTYPE_CAMP and QUESTTYPE_CAMP_LOOP quests outside the
					// ROOM_USAGE_WORLDTREE scene send MSGC2S_MISC_CHUANSONG with type 3 instead of
					// calling FindRole; QUESTTYPE_CAMP_NOLOOP takes the FindRole path.
					if ((questByID.m_nQuestType == EQuestType.QUESTTYPE_CAMP || questByID.m_nQuestType == EQuestType.QUESTTYPE_CAMP_LOOP) && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_WORLDTREE)
					{
						MSGC2S_MISC_CHUANSONG mSGC2S_MISC_CHUANSONG = new MSGC2S_MISC_CHUANSONG();
						mSGC2S_MISC_CHUANSONG.type = 3;
						UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_MISC_CHUANSONG));
					}
					else
					{
						UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(text, UnitySingleton<DataManager>.Instance.GetOldName(Helper.ParseInt(questByID.m_strQuestDist)), targetNum, questByID.GroupID, questByID.m_nQuestID);
					}
				}
				else
				{
					// A QUESTTYPE_NEW_LOOP2 quest walks its variables. The first unfinished one
					// starts FindRole and ends the loop, while each finished or zero-target one
					// met before it shows the daily tasks window.
					foreach (QuestVariable value in questByID.m_mQuestVariable.Values)
					{
						if (value.m_nFinalValue > 0 && value.m_nFinalValue != value.m_nCurrentValue)
						{
							UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(text, UnitySingleton<DataManager>.Instance.GetOldName(Helper.ParseInt(questByID.m_strQuestDist)), targetNum, questByID.GroupID, questByID.m_nQuestID);
							break;
						}
						if (value.m_nFinalValue == value.m_nCurrentValue || value.m_nFinalValue == 0)
						{
							Helper.LogError.Invoke("Open DailyTasksUI   m_nFinalValue" + value.m_nFinalValue + "  m_nCurrentValue" + value.m_nCurrentValue);
							UnitySingleton<UIManager>.Instance.GetDailyTasksUI().Show();
						}
					}
				}
			}
			else if ((num3 == 8 || num3 == 11) && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_WORLDTREE)
			{
				// A row whose quest QuestManager does not return is a placeholder. For type number
				// 8 or 11 outside ROOM_USAGE_WORLDTREE it sends the same type 3 message; otherwise
				// FindQuestNpcGet names an NPC for FindRole, and nothing happens when that name is
				// empty.
				MSGC2S_MISC_CHUANSONG mSGC2S_MISC_CHUANSONG2 = new MSGC2S_MISC_CHUANSONG();
				mSGC2S_MISC_CHUANSONG2.type = 3;
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_MISC_CHUANSONG2));
			}
			else
			{
				string text2 = UnitySingleton<QuestManager>.Instance.FindQuestNpcGet(num, num2);
				if (!string.IsNullOrEmpty(text2))
				{
					UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(text2);
				}
			}
		}
		// A team row's name is "TeamM_" plus the user ID, so part 1 is the ID; the dictionary
		// indexer throws if that ID is no longer in teamIndex.
		if (name.StartsWith("TeamM_"))
		{
			string[] array2 = name.Split('_');
			curSelectMemberID = uint.Parse(array2[1]);
			curSelectName = teamIndex[curSelectMemberID].getName();
			objSelect.gameObject.SetActive(true);
			// Only the team leader sees TeamLeaderBtn, and the popup background is scaled to 375
			// instead of 260 to make room for it.
			if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
			{
				TeamLeaderBtn.SetActive(true);
				Bg.transform.localScale = new Vector3(190f, 375f, 1f);
			}
			else
			{
				TeamLeaderBtn.SetActive(false);
				Bg.transform.localScale = new Vector3(190f, 260f, 1f);
			}
		}
		switch (name)
		{
		// Tab buttons act only when switching to a different tab, and each sets showType before
		// rebuilding, since the team methods check it.
		case "Btn_Task":
			if (showType != 0)
			{
				showType = 0;
				objOutTeam.SetActive(false);
				tabTrack.gameObject.SetActive(true);
				gridTeam.gameObject.SetActive(false);
				_showQuest();
				PanelMove();
			}
			break;
		case "Btn_Team":
			if (showType != 1)
			{
				showType = 1;
				tabTrack.gameObject.SetActive(false);
				gridTeam.gameObject.SetActive(true);
				showTeam();
				PanelMove();
				TeamOutMove();
				UnitySingleton<UIManager>.Instance.ShowDemonFightInfo(false, 0, 0);
			}
			break;
		case "BtnDemon":
			if (showType != 2)
			{
				showType = 2;
				objOutTeam.SetActive(false);
				gridTeam.gameObject.SetActive(false);
				tabTrack.gameObject.SetActive(false);
				UnitySingleton<UIManager>.Instance.ShowDemonFightInfo(true, 0, 0);
				objTipDown.SetActive(false);
				objTipUp.SetActive(false);
			}
			break;
		case "Btm_OutTeam":
		{
			MSGC2S_LEAVETEAM mSGC2S_LEAVETEAM = new MSGC2S_LEAVETEAM();
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_LEAVETEAM));
			break;
		}
		case "Btn_Scale":
			moveUI();
			break;
		// Asks for confirmation through a tip whose handler is this window; the request itself is
		// sent from OnMessageBox. The selection stays open, so curSelectName is still set when the
		// answer comes.
		case "Btn_AddFriend":
			if (!curSelectName.Equals(string.Empty))
			{
				if (UnitySingleton<DataManager>.Instance.GetFriend(curSelectName) == null)
				{
					string @string = UnitySingleton<DataManager>.Instance.GetString(100193, curSelectName);
					UnitySingleton<UIManager>.Instance.CreateTip(false, 1, @string, this);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120705));
				}
			}
			break;
		case "Btn_InviteTrade":
			// An invite needs a nonzero family ID and a family job of 1 or 2; otherwise a tip is
			// shown. The selection is closed either way.
			if (!curSelectName.Equals(string.Empty))
			{
				if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == 0 || (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob != 1 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob != 2))
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100192));
				}
				else
				{
					MSGC2S_FAMILY_INVITE mSGC2S_FAMILY_INVITE = new MSGC2S_FAMILY_INVITE();
					mSGC2S_FAMILY_INVITE.szName = curSelectName;
					UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_FAMILY_INVITE));
				}
				CloseSelect();
			}
			break;
		case "Btn_Look":
			if (curSelectMemberID != 0)
			{
				UnitySingleton<NetManager>.Instance.CheckRoleInfo(curSelectMemberID);
			}
			CloseSelect();
			break;
		case "Btn_whisper":
			if (!string.IsNullOrEmpty(curSelectName))
			{
				UnitySingleton<UIManager>.Instance.ShowPrivateChat(curSelectName);
			}
			CloseSelect();
			break;
		case "Btn_CloseSelect":
		case "Btn_CancleSelect":
			CloseSelect();
			break;
		// These case labels contain two spaces and must match the button object names exactly. The
		// kick is sent only when the main user is the team leader and a member is selected.
		case "Btn_  DeleteMenber":
			if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID() && curSelectMemberID != 0)
			{
				MSGC2S_KICKFROMTEAM mSGC2S_KICKFROMTEAM = new MSGC2S_KICKFROMTEAM();
				mSGC2S_KICKFROMTEAM.dwUserID = curSelectMemberID;
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_KICKFROMTEAM));
			}
			CloseSelect();
			break;
		// Same leader-and-selection check as the kick, here sending MSGC2S_CHANGELEADER.
		case "Btn_  ChangeLeader":
			if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID() && curSelectMemberID != 0)
			{
				MSGC2S_CHANGELEADER mSGC2S_CHANGELEADER = new MSGC2S_CHANGELEADER();
				mSGC2S_CHANGELEADER.dwUserID = curSelectMemberID;
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_CHANGELEADER));
			}
			CloseSelect();
			break;
		}
	}

	/// <summary>
	/// Receives the answer to the friend tip from Btn_AddFriend. OK sends MSGC2S_NRELATION_ADD for
	/// curSelectName with index as nType, then clears the name; Cancel leaves it unchanged.
	/// </summary>
	public override void OnMessageBox(int index, EBtnType btnType)
	{
		switch (btnType)
		{
		case EBtnType.OK:
		{
			MSGC2S_NRELATION_ADD mSGC2S_NRELATION_ADD = new MSGC2S_NRELATION_ADD();
			mSGC2S_NRELATION_ADD.szName = curSelectName;
			mSGC2S_NRELATION_ADD.nType = index;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_NRELATION_ADD));
			curSelectName = string.Empty;
			break;
		}
		case EBtnType.Cancel:
			break;
		}
	}
}
