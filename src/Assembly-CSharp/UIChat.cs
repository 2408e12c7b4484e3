/*
 * Runs the chat window. It keeps the shared chat history in DataManager, draws a filtered,
 * newest-first view of it into a table of reused rows, and copies the latest entries that are not
 * on the blacklist into a three-line mini chat elsewhere on screen. New entries arrive through
 * AddChat, RoomSysMsg and TreasureInfo, which append to DataManager.ChatList and ChatBottomList
 * and then redraw both views. Two channel states drive the window: displayType filters what is
 * shown, and curType picks where typed text is sent. Init must run before any view work, and
 * SetMiniChat must supply the mini rows before UpdateMiniChat can draw. Clicking a row selects a
 * player, and that selection feeds the relation, team and family requests, with OnMessageBox
 * finishing a relation add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIChat : UIWindow
{
	/// <summary>
	/// Pairs a friend row's checkbox with its name label; entries in FriendName line up by position
	/// with the cloned rows under FriendGrid.
	/// </summary>
	public struct ChatFriend
	{
		public UICheckbox Check;

		public UILabel NameLabel;
	}

	private UILabel labPrivateName;

	private string strTargetName;

	/// <summary>
	/// Maps a ChatInfo.index to the row showing it. It is rebuilt on every UpdateDisChannel, so a
	/// lookup only hits entries that were visible in the last redraw.
	/// </summary>
	private Dictionary<int, UIChatItem> uiChats = new Dictionary<int, UIChatItem>();

	/// <summary>
	/// Indices of entries that came in through AddChat. It only grows, and UpdateDisChannel uses
	/// membership to choose Init over InitSpecialData.
	/// </summary>
	private List<int> ChatIndexList = new List<int>();

	private UIInput uiInputPrivateName;

	private UIInput uiInputChat;

	private UILabel uiLabType;

	private UITable uiTab;

	private UIScrollBar uiScroll;

	private UIChatItem chatItem;

	/// <summary>
	/// Filter for the big list; CHAT_ALL shows every type allowed by DataManager.allChannelSelect.
	/// </summary>
	private ECHATTYPE displayType = ECHATTYPE.CHAT_ALL;

	/// <summary>
	/// Channel that Send uses. It is kept apart from displayType, so the view can show everything
	/// while typing into one channel.
	/// </summary>
	private ECHATTYPE curType = ECHATTYPE.CHAT_WORLD;

	private UIDraggablePanel uiDrag;

	private UIChatItem miniChat1;

	private UIChatItem miniChat2;

	private UIChatItem miniChat3;

	private UITable miniChatTab;

	private UICheckbox allChannel;

	private UICheckbox cheGuild;

	private UICheckbox cheCamp;

	private UICheckbox cheHorn;

	private UICheckbox chePrivate;

	private UICheckbox cheTeam;

	private UICheckbox cheWorld;

	private GameObject FriendList;

	private SpringPanel FriendSpring;

	private UIGrid FriendGrid;

	private GameObject FriendObj;

	private bool bShowFriend;

	/// <summary>
	/// Position in FriendName of the currently ticked friend, or -1 when none; reset each time the
	/// list opens.
	/// </summary>
	private int OldChoseIndex = -1;

	private List<ChatFriend> FriendName = new List<ChatFriend>();

	private GameObject BtnList;

	/// <summary>
	/// Player picked from a chat row through ShowBtnList. An empty name or a zero ID means no
	/// selection.
	/// </summary>
	private string CurChosePlayerName = string.Empty;

	private uint CurChosePlayerID;

	/// <summary>
	/// Maps each of the five ECHATTYPE keys set in Init to its checkbox in ChooseList; used to edit
	/// allChannelSelect.
	/// </summary>
	private Hashtable chooseCheck = new Hashtable();

	private bool bInit;

	/// <summary>
	/// Pre-incremented before use, so stored entries get indices 1, 2, 3 and so on. Index 0 never
	/// names an entry, which lets CurChoseItemIndex use 0 as "none".
	/// </summary>
	private int itemIndex;

	private const int MaxList = 255;

	private const int MaxShow = 50;

	private GameObject objChannelsSelect;

	private GameObject objChatPrivate;

	private GameObject btnChoose;

	private GameObject objChooseList;

	private void Awake()
	{
		// Runs the one-time lookup as soon as the object wakes; later Init calls from Show, Clear
		// or UpdateDisChannel return at once.
		Init();
	}

	public void Init()
	{
		// Guards against running the finds and the 30 row clones a second time.
		if (bInit)
		{
			return;
		}
		bInit = true;
		labPrivateName = base.transform.FindChild("Label_privateName").GetComponent<UILabel>();
		objChannelsSelect = base.transform.FindChild("ChannelsSelect").gameObject;
		objChatPrivate = base.transform.FindChild("ChatPrivate").gameObject;
		uiInputPrivateName = objChatPrivate.transform.FindChild("InputPrivate").GetComponent<UIInput>();
		uiInputChat = base.transform.FindChild("Input").GetComponent<UIInput>();
		uiLabType = base.transform.Find("Channel/Label").GetComponent<UILabel>();
		uiTab = base.transform.Find("ChatList/Tabel").GetComponent<UITable>();
		uiScroll = base.transform.Find("ChatList/ScrollBar").GetComponent<UIScrollBar>();
		chatItem = base.transform.Find("ChatList/ChatItem").GetComponent<UIChatItem>();
		uiDrag = base.transform.FindChild("ChatList").GetComponent<UIDraggablePanel>();
		allChannel = base.transform.FindChild("Chiose_Channel/C01_All").GetComponent<UICheckbox>();
		cheGuild = objChannelsSelect.transform.FindChild("C_Guild").GetComponent<UICheckbox>();
		cheCamp = objChannelsSelect.transform.FindChild("C_Camp").GetComponent<UICheckbox>();
		cheHorn = objChannelsSelect.transform.FindChild("C_Horn").GetComponent<UICheckbox>();
		chePrivate = objChannelsSelect.transform.FindChild("C_Private").GetComponent<UICheckbox>();
		cheTeam = objChannelsSelect.transform.FindChild("C_Team").GetComponent<UICheckbox>();
		cheWorld = objChannelsSelect.transform.FindChild("C_World").GetComponent<UICheckbox>();
		FriendList = base.transform.FindChild("FrendList").gameObject;
		FriendSpring = FriendList.transform.FindChild("List").GetComponent<SpringPanel>();
		FriendGrid = FriendSpring.transform.FindChild("Grid").GetComponent<UIGrid>();
		FriendObj = FriendGrid.transform.FindChild("FrendItem").gameObject;
		BtnList = base.transform.FindChild("BtnList").gameObject;
		btnChoose = base.transform.FindChild("Btn_Choose").gameObject;
		objChooseList = base.transform.FindChild("ChooseList").gameObject;
		// The checkboxes are keyed by chat type so ShowAllChannelSel, AllChanneChooseOK and
		// InitChoose can loop over types instead of names.
		chooseCheck[ECHATTYPE.CHAT_FAMILY] = objChooseList.transform.FindChild("CH_Guild").GetComponent<UICheckbox>();
		chooseCheck[ECHATTYPE.CHAT_UNION] = objChooseList.transform.FindChild("CH_Camp").GetComponent<UICheckbox>();
		chooseCheck[ECHATTYPE.CHAT_WORLD] = objChooseList.transform.FindChild("CH_World").GetComponent<UICheckbox>();
		chooseCheck[ECHATTYPE.CHAT_PRIVATE] = objChooseList.transform.FindChild("CH_Private").GetComponent<UICheckbox>();
		chooseCheck[ECHATTYPE.CHAT_TEAM] = objChooseList.transform.FindChild("CH_Team").GetComponent<UICheckbox>();
		InitItem();
		BtnList.SetActive(false);
		bShowFriend = false;
		FriendList.SetActive(false);
		// Starts the channel label on the world text in orange, matching curType's initial
		// CHAT_WORLD.
		uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100126), "FF8000");
		// Copies the checkboxes' starting states into allChannelSelect; this needs chooseCheck to
		// be filled first.
		InitChoose();
	}

	private void InitItem()
	{
		// Pre-creates 30 hidden rows named 00 to 29. UpdateDisChannel reuses them by child
		// position and only instantiates more when over 30 entries pass its filters.
		for (int i = 0; i < 30; i++)
		{
			UIChatItem uIChatItem = (UIChatItem)UnityEngine.Object.Instantiate(chatItem);
			uIChatItem.gameObject.SetActive(false);
			uIChatItem.gameObject.name = $"{i:00}";
			uIChatItem.transform.parent = uiTab.transform;
			uIChatItem.transform.localPosition = new Vector3(0f, 0f, -20f);
			uIChatItem.transform.localScale = Vector3.one;
		}
	}

	public void SetMiniChat(Transform chat)
	{
		// Expects a "Tabel" child holding Chat1 to Chat3; UpdateMiniChat writes into these three
		// rows.
		miniChatTab = chat.FindChild("Tabel").GetComponent<UITable>();
		miniChat1 = miniChatTab.transform.FindChild("Chat1").GetComponent<UIChatItem>();
		miniChat2 = miniChatTab.transform.FindChild("Chat2").GetComponent<UIChatItem>();
		miniChat3 = miniChatTab.transform.FindChild("Chat3").GetComponent<UIChatItem>();
	}

	public override void Show()
	{
		// Show can run before Awake has set things up, so Init is called here too.
		Init();
		base.Show();
		// Each opening starts in the All view with no player selected and the choose list closed.
		// ChangeSelChannel(curType) restores the last send channel's label and closes the
		// selector.
		allChannel.isChecked = true;
		CloseBtnList();
		CloseOthetBtnList();
		objChooseList.SetActive(false);
		ChangeDisChannel(ECHATTYPE.CHAT_ALL);
		ChangeSelChannel(curType);
		// Set here and cleared in Hide, so the flag tracks whether the window is open.
		UnitySingleton<GameApp>.Instance.ChatUIIsOpen = true;
	}

	/// <summary>
	/// Returns to a plain world-channel state: no private target, empty input, and world both shown
	/// and selected.
	/// </summary>
	public void Clear()
	{
		Init();
		strTargetName = string.Empty;
		uiInputChat.text = string.Empty;
		labPrivateName.text = string.Empty;
		uiInputChat.SetOhterLab();
		ChangeDisChannel(ECHATTYPE.CHAT_WORLD);
		ChangeSelChannel(ECHATTYPE.CHAT_WORLD);
		HidePrivatePanel();
		HideChannelsSelect();
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (envent)
		{
		case EUIEvent.OnClick:
			_OnClick(name);
			break;
		}
	}

	/// <summary>
	/// Acts as a toggle: a second call hides the list and returns without rebuilding it.
	/// </summary>
	private void ShowFriendList()
	{
		if (bShowFriend)
		{
			FriendList.SetActive(false);
			bShowFriend = false;
			return;
		}
		bShowFriend = true;
		FriendList.SetActive(true);
		// Springs the list back to its origin so a reopened list starts at the top.
		FriendSpring.target = Vector3.zero;
		FriendSpring.enabled = true;
		OldChoseIndex = -1;
		SetFriendList();
	}

	/// <summary>
	/// The grid's children include the FrendItem template, so childCount - 1 is the number of
	/// cloned rows, and FriendName is assumed to hold one entry per clone. With 3 clones and 5
	/// friends, rows 0 to 2 are refilled and rows 3 and 4 are created. With 5 clones and 3 friends,
	/// rows 0 to 2 are filled and rows 3 and 4 are hidden and blanked.
	/// </summary>
	private void SetFriendList()
	{
		if (UnitySingleton<DataManager>.Instance.FriendList.Count != 0)
		{
			// When friends exist the template stays hidden; it only shows, with a placeholder
			// text, when the list is empty.
			FriendObj.SetActive(false);
			if (FriendGrid.transform.childCount - 1 <= UnitySingleton<DataManager>.Instance.FriendList.Count)
			{
				for (int i = 0; i < FriendGrid.transform.childCount - 1; i++)
				{
					FriendName[i].NameLabel.text = UnitySingleton<DataManager>.Instance.FriendList[i].szName;
					FriendName[i].Check.isChecked = false;
					FriendName[i].Check.gameObject.SetActive(true);
				}
				for (int j = FriendGrid.transform.childCount - 1; j < UnitySingleton<DataManager>.Instance.FriendList.Count; j++)
				{
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(FriendObj);
					gameObject.SetActive(true);
					gameObject.transform.parent = FriendGrid.transform;
					// The suffix after "FrendItem" is what _OnClick parses back into the
					// FriendName position, so the name must keep that form.
					gameObject.transform.name = "FrendItem" + Helper.IntToString(j, 2);
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					ChatFriend chatFriend = default(ChatFriend);
					chatFriend.Check = gameObject.GetComponent<UICheckbox>();
					chatFriend.Check.isChecked = false;
					chatFriend.NameLabel = gameObject.transform.FindChild("NameLabel").GetComponent<UILabel>();
					chatFriend.NameLabel.text = UnitySingleton<DataManager>.Instance.FriendList[j].szName;
					FriendName.Add(chatFriend);
				}
			}
			else
			{
				for (int k = 0; k < UnitySingleton<DataManager>.Instance.FriendList.Count; k++)
				{
					FriendName[k].NameLabel.text = UnitySingleton<DataManager>.Instance.FriendList[k].szName;
					FriendName[k].Check.isChecked = false;
					FriendName[k].Check.gameObject.SetActive(true);
				}
				for (int l = UnitySingleton<DataManager>.Instance.FriendList.Count; l < FriendGrid.transform.childCount - 1; l++)
				{
					FriendName[l].Check.gameObject.SetActive(false);
					FriendName[l].NameLabel.text = string.Empty;
				}
			}
			// Sorting by name puts rows back in order, since reused rows keep their names and new
			// clones are appended at the end.
			FriendGrid.sorted = true;
			FriendGrid.Reposition();
		}
		else
		{
			FriendObj.SetActive(true);
			FriendObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = UnitySingleton<DataManager>.Instance.GetString(100190);
		}
	}

	private void _OnClick(string name)
	{
		// Any name containing "FrendItem" is a friend row, except the template itself. For
		// "FrendItem03" the parsed position is 3, and a position past FriendName.Count is ignored.
		if (name.IndexOf("FrendItem") != -1 && !name.Equals("FrendItem"))
		{
			int num = int.Parse(name.Replace("FrendItem", string.Empty));
			if (num < FriendName.Count)
			{
				// Unticks the previous choice so only one friend is ticked at a time.
				if (OldChoseIndex != -1)
				{
					FriendName[OldChoseIndex].Check.isChecked = false;
				}
				OldChoseIndex = num;
				// Puts the friend's name into the private-name input; BtnOk then sends it for a
				// relation check.
				uiInputPrivateName.text = FriendName[num].NameLabel.text;
				FriendName[num].Check.isChecked = true;
			}
			return;
		}
		switch (name)
		{
		case "Btn_Close":
			CloseBtnList();
			Hide();
			// Closing throws away unconfirmed ticks in the choose list by restoring them from
			// allChannelSelect.
			AllChanneChooseOK(bOk: false);
			break;
		case "Channel":
			ShowChannelsSelect();
			break;
		case "Cancel":
			HideChannelsSelect();
			break;
		case "Btn_SendMess":
			Send();
			break;
		case "BtnOk":
			// An empty name does nothing. Your own name gets a tip, and any other name is sent to
			// the server for a check. The friend list closes in every case.
			if (!uiInputPrivateName.text.Equals(string.Empty))
			{
				if (uiInputPrivateName.text.Equals(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName))
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120902));
				}
				else
				{
					MSGC2S_NRELATION_CHECK mSGC2S_NRELATION_CHECK = new MSGC2S_NRELATION_CHECK();
					mSGC2S_NRELATION_CHECK.strname = uiInputPrivateName.text;
					UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_NRELATION_CHECK));
				}
			}
			FriendList.SetActive(false);
			bShowFriend = false;
			break;
		case "BtnFreind":
			ShowFriendList();
			break;
		case "Btn_CheckInfo":
			// Needs a selected player; CloseBtnList and OnMessageBox reset the ID to 0.
			if (CurChosePlayerID != 0)
			{
				UnitySingleton<NetManager>.Instance.CheckRoleInfo(CurChosePlayerID);
				Hide();
			}
			break;
		case "C_Guild":
			ChangeSelChannel(ECHATTYPE.CHAT_FAMILY);
			break;
		case "C_Camp":
			ChangeSelChannel(ECHATTYPE.CHAT_UNION);
			break;
		case "C_Horn":
			uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100132), "FF0000");
			break;
		case "C_Private":
			ChangeSelChannel(ECHATTYPE.CHAT_PRIVATE);
			break;
		case "C_Team":
			ChangeSelChannel(ECHATTYPE.CHAT_TEAM);
			break;
		case "C_World":
			ChangeSelChannel(ECHATTYPE.CHAT_WORLD);
			break;
		// The All view keeps the current send channel; ChangeSelChannel is re-run to refresh its
		// label and close the selector.
		case "C01_All":
			ChangeDisChannel(ECHATTYPE.CHAT_ALL);
			ChangeSelChannel(curType);
			break;
		case "C02_World":
			ChangeDisChannel(ECHATTYPE.CHAT_WORLD);
			ChangeSelChannel(ECHATTYPE.CHAT_WORLD);
			break;
		// System only changes the view because there is no system send channel.
		case "C03_System":
			ChangeDisChannel(ECHATTYPE.CHAT_SYSTEM);
			break;
		case "C04_Guild":
			ChangeDisChannel(ECHATTYPE.CHAT_FAMILY);
			ChangeSelChannel(ECHATTYPE.CHAT_FAMILY);
			break;
		case "C05_Camp":
			ChangeDisChannel(ECHATTYPE.CHAT_UNION);
			ChangeSelChannel(ECHATTYPE.CHAT_UNION);
			break;
		case "C06_Team":
			ChangeDisChannel(ECHATTYPE.CHAT_TEAM);
			ChangeSelChannel(ECHATTYPE.CHAT_TEAM);
			break;
		case "C07_Private":
			ChangeDisChannel(ECHATTYPE.CHAT_PRIVATE);
			ChangeSelChannel(ECHATTYPE.CHAT_PRIVATE);
			break;
		case "Btn_Chat":
			// CloseBtnList runs even without a selection, so the action list always closes.
			if (!CurChosePlayerName.Equals(string.Empty))
			{
				ShowPrivate(CurChosePlayerName);
			}
			CloseBtnList();
			break;
		case "Btn_Black":
			if (!CurChosePlayerName.Equals(string.Empty))
			{
				// The tip's numeric type (2 here, 3 for foe, 1 for friend) comes back as
				// OnMessageBox's index and is sent as the relation type. CloseOthetBtnList is used
				// so CurChosePlayerName survives until the box is answered.
				if (UnitySingleton<DataManager>.Instance.GetBlack(CurChosePlayerName) == null)
				{
					string info = UnitySingleton<DataManager>.Instance.GetString(100177, CurChosePlayerName);
					UnitySingleton<UIManager>.Instance.CreateTip(false, 2, info, this);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120706));
				}
			}
			CloseOthetBtnList();
			break;
		case "Btn_Foe":
			if (!CurChosePlayerName.Equals(string.Empty))
			{
				if (UnitySingleton<DataManager>.Instance.GetFoe(CurChosePlayerName) == null)
				{
					string info = UnitySingleton<DataManager>.Instance.GetString(110318, CurChosePlayerName);
					UnitySingleton<UIManager>.Instance.CreateTip(false, 3, info, this);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120706));
				}
			}
			CloseOthetBtnList();
			break;
		case "Btn_CloseBtn":
			CloseBtnList();
			break;
		case "Btn_Friend":
			if (!CurChosePlayerName.Equals(string.Empty))
			{
				if (UnitySingleton<DataManager>.Instance.GetFriend(CurChosePlayerName) == null)
				{
					string info = UnitySingleton<DataManager>.Instance.GetString(100193, CurChosePlayerName);
					UnitySingleton<UIManager>.Instance.CreateTip(false, 1, info, this);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120705));
				}
			}
			CloseOthetBtnList();
			break;
		case "Btn_Trade":
			if (!CurChosePlayerName.Equals(string.Empty))
			{
				// The invite is sent only when the player has a family and their family job value
				// is 1 or 2; otherwise a tip is shown.
				if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == 0 || (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob != 1 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob != 2))
				{
					UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100192));
				}
				else
				{
					MSGC2S_FAMILY_INVITE mSGC2S_FAMILY_INVITE = new MSGC2S_FAMILY_INVITE();
					mSGC2S_FAMILY_INVITE.szName = CurChosePlayerName;
					UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_FAMILY_INVITE));
				}
			}
			CloseBtnList();
			break;
		case "Btn_Group":
		{
			FriendInfo friend = UnitySingleton<DataManager>.Instance.GetFriend(CurChosePlayerID);
			// Sends a team invite by the selected name, then closes the action list.
			MSGC2S_INVITE2TEAM mSGC2S_INVITE2TEAM = new MSGC2S_INVITE2TEAM();
			mSGC2S_INVITE2TEAM.szName = CurChosePlayerName;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_INVITE2TEAM));
			BtnList.SetActive(false);
			CloseBtnList();
			break;
		}
		case "Btn_Choose":
			ShowAllChannelSel();
			break;
		case "ChooseList":
			AllChanneChooseOK(bOk: false);
			break;
		case "ChooseOK":
			AllChanneChooseOK(bOk: true);
			break;
		}
	}

	/// <summary>
	/// OK sends a relation add for the selected name, with index as the type. Either answer clears
	/// the selection, which ends the flow started by the friend, black or foe buttons.
	/// </summary>
	public override void OnMessageBox(int index, EBtnType btnType)
	{
		if (btnType == EBtnType.OK)
		{
			MSGC2S_NRELATION_ADD mSGC2S_NRELATION_ADD = new MSGC2S_NRELATION_ADD();
			mSGC2S_NRELATION_ADD.szName = CurChosePlayerName;
			mSGC2S_NRELATION_ADD.nType = index;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_NRELATION_ADD));
		}
		CurChosePlayerName = string.Empty;
		CurChosePlayerID = 0u;
	}

	/// <summary>
	/// Loads the saved choices into the checkboxes before showing the list, so it opens with the
	/// last confirmed state, not with unconfirmed edits.
	/// </summary>
	private void ShowAllChannelSel()
	{
		foreach (ECHATTYPE current in chooseCheck.Keys)
		{
			((UICheckbox)chooseCheck[current]).isChecked = (bool)UnitySingleton<DataManager>.Instance.allChannelSelect[current];
		}
		objChooseList.SetActive(true);
	}

	/// <summary>
	/// OK commits the checkbox states to allChannelSelect and redraws. Cancel rolls the checkboxes
	/// back from allChannelSelect, which keeps the two in step either way.
	/// </summary>
	private void AllChanneChooseOK(bool bOk)
	{
		if (bOk)
		{
			// Cleared before rewriting so only the chooseCheck types remain as keys.
			UnitySingleton<DataManager>.Instance.allChannelSelect.Clear();
			foreach (ECHATTYPE current in chooseCheck.Keys)
			{
				UnitySingleton<DataManager>.Instance.allChannelSelect[current] = ((UICheckbox)chooseCheck[current]).isChecked;
			}
			UpdateDisChannel();
		}
		else
		{
			foreach (ECHATTYPE current2 in UnitySingleton<DataManager>.Instance.allChannelSelect.Keys)
			{
				((UICheckbox)chooseCheck[current2]).isChecked = (bool)UnitySingleton<DataManager>.Instance.allChannelSelect[current2];
			}
		}
		objChooseList.SetActive(false);
	}

	private void InitChoose()
	{
		foreach (ECHATTYPE current in chooseCheck.Keys)
		{
			UnitySingleton<DataManager>.Instance.allChannelSelect[current] = ((UICheckbox)chooseCheck[current]).isChecked;
		}
	}

	/// <summary>
	/// Closing the private panel also closes the friend list opened from it and resets its toggle
	/// flag.
	/// </summary>
	private void HidePrivatePanel()
	{
		objChatPrivate.SetActive(false);
		FriendList.SetActive(false);
		bShowFriend = false;
	}

	private void ShowPrivatePanel()
	{
		// Re-applies a stored target so the label and input are set again when the panel
		// reappears.
		if (!string.IsNullOrEmpty(strTargetName))
		{
			SetPrivateName(strTargetName);
		}
		objChatPrivate.SetActive(true);
	}

	private void HideChannelsSelect()
	{
		objChannelsSelect.SetActive(false);
		// With a private send channel the target panel is shown. Any other channel drops the
		// private label and gives the input its full-width layout back.
		if (curType == ECHATTYPE.CHAT_PRIVATE)
		{
			ShowPrivatePanel();
			return;
		}
		HidePrivatePanel();
		labPrivateName.text = string.Empty;
		uiInputChat.label.transform.localPosition = new Vector3(9f, 0f, -20f);
		uiInputChat.label.lineWidth = 480;
		uiInputChat.SetOhterLab();
	}

	/// <summary>
	/// Marks the checkbox of the current send channel so the selector opens on it; the horn option
	/// has no case here.
	/// </summary>
	private void ShowChannelsSelect()
	{
		objChannelsSelect.SetActive(true);
		switch (curType)
		{
		case ECHATTYPE.CHAT_PRIVATE:
			chePrivate.NeedSetTrue = true;
			break;
		case ECHATTYPE.CHAT_FAMILY:
			cheGuild.NeedSetTrue = true;
			break;
		case ECHATTYPE.CHAT_UNION:
			cheCamp.NeedSetTrue = true;
			break;
		case ECHATTYPE.CHAT_TEAM:
			cheTeam.NeedSetTrue = true;
			break;
		case ECHATTYPE.CHAT_WORLD:
			cheWorld.NeedSetTrue = true;
			break;
		}
	}

	private void ChangeDisChannel(ECHATTYPE type)
	{
		displayType = type;
		UpdateDisChannel();
		// The Btn_Choose filter only acts in the All view, so the button is shown only there.
		if (displayType == ECHATTYPE.CHAT_ALL)
		{
			btnChoose.SetActive(value: true);
		}
		else
		{
			btnChoose.SetActive(value: false);
		}
	}

	private void ChangeSelChannel(ECHATTYPE type)
	{
		// Changing channel always clears typed text. It also closes the selector, which through
		// HideChannelsSelect shows the private panel only for private chat.
		curType = type;
		switch (type)
		{
		case ECHATTYPE.CHAT_FAMILY:
			uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100128), "00FF00");
			break;
		case ECHATTYPE.CHAT_UNION:
			uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100129), "FFFF00");
			break;
		case ECHATTYPE.CHAT_PRIVATE:
			uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100131), "FF00FF");
			break;
		case ECHATTYPE.CHAT_TEAM:
			uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100130), "00FFFF");
			break;
		case ECHATTYPE.CHAT_WORLD:
			uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100126), "FF8000");
			break;
		}
		uiInputChat.text = string.Empty;
		HideChannelsSelect();
	}

	/// <summary>
	/// Rebuilds the big list from DataManager.ChatList, newest first. While the window is hidden it
	/// does nothing; Show redraws through ChangeDisChannel, so entries that came in meanwhile
	/// appear on opening.
	/// </summary>
	private void UpdateDisChannel()
	{
		if (!showWindow)
		{
			return;
		}
		Init();
		uiChats.Clear();
		int shown = 0;
		for (int i = UnitySingleton<DataManager>.Instance.ChatList.Count - 1; i >= 0; i--)
		{
			ChatInfo chat = UnitySingleton<DataManager>.Instance.ChatList[i];
			if (UnitySingleton<DataManager>.Instance.IsMyBlcak(chat.nSenderID))
			{
				continue;
			}
			ECHATTYPE type = chat.type;
			if (type != displayType && displayType != ECHATTYPE.CHAT_ALL)
			{
				continue;
			}
			// Stops the walk once the row count passes MaxShow; older entries are not drawn.
			if (shown > MaxShow)
			{
				break;
			}
			// In the All view a type is skipped only if allChannelSelect holds it with false, and
			// system messages are never skipped. Types missing from the table, such as
			// CHAT_ROOMSYSTEM or CHAT_TREASURE, always pass.
			if (displayType == ECHATTYPE.CHAT_ALL && UnitySingleton<DataManager>.Instance.allChannelSelect.Contains(type) && !(bool)UnitySingleton<DataManager>.Instance.allChannelSelect[type] && type != ECHATTYPE.CHAT_SYSTEM)
			{
				continue;
			}
			// True only for entries added by AddChat. Room and treasure notices are not in
			// ChatIndexList, so they are drawn through InitSpecialData.
			bool ownMessage = ChatIndexList.Contains(chat.index);
			UIChatItem item;
			// Reuses the row at child position shown when one exists. Only a newly instantiated
			// row is given the table as parent.
			if (uiTab.transform.childCount > shown)
			{
				item = uiTab.transform.GetChild(shown).GetComponent<UIChatItem>();
				if (ownMessage)
				{
					item.Init(chat, null, shown);
				}
				else
				{
					item.InitSpecialData(chat, null, shown);
				}
			}
			else
			{
				item = (UIChatItem)UnityEngine.Object.Instantiate(chatItem);
				if (ownMessage)
				{
					item.Init(chat, uiTab.transform, shown);
				}
				else
				{
					item.InitSpecialData(chat, uiTab.transform, shown);
				}
			}
			shown++;
			uiChats[chat.index] = item;
		}
		// Rows past the last filled one are hidden, so a shorter result leaves no stale entries on
		// screen.
		for (int j = shown; j < uiTab.transform.childCount; j++)
		{
			uiTab.transform.GetChild(j).gameObject.SetActive(false);
		}
		uiTab.Reposition();
		uiDrag.ResetPosition();
		// A bar under 0.99 means the content overflows the view, so scroll goes to 1; otherwise it
		// goes to 0.
		if (uiScroll.barSize < 0.99f)
		{
			uiScroll.scrollValue = 1f;
		}
		else
		{
			uiScroll.scrollValue = 0f;
		}
		Vector3 dragPosition = uiDrag.transform.localPosition;
		// Pins the panel's x after ResetPosition while keeping its y and z.
		uiDrag.transform.localPosition = new Vector3(-151.2f, dragPosition.y, dragPosition.z);
	}

	public void UpdateMiniChat()
	{
		if (!bInit)
		{
			return;
		}
		int count = 0;
		int first = -1;
		int second = -1;
		int third = -1;
		// Walks ChatBottomList from the newest entry and skips blacklisted senders, collecting up
		// to three positions. With five entries where position 3 is blacklisted: first is 4,
		// second is 2, third is 1, and count is 3.
		for (int i = UnitySingleton<DataManager>.Instance.ChatBottomList.Count - 1; i >= 0; i--)
		{
			if (!UnitySingleton<DataManager>.Instance.IsMyBlcak(UnitySingleton<DataManager>.Instance.ChatBottomList[i].nSenderID))
			{
				count++;
				if (first == -1)
				{
					first = i;
				}
				else if (first != -1 && second == -1)
				{
					second = i;
				}
				else if (first != -1 && second != -1 && third == -1)
				{
					third = i;
					break;
				}
			}
		}
		// count never goes past 3 because of the break, so each branch fills that many rows,
		// newest in miniChat1, and hides the rest.
		if (count >= 3)
		{
			miniChat1.InitMiniChat(UnitySingleton<DataManager>.Instance.ChatBottomList[first]);
			miniChat2.InitMiniChat(UnitySingleton<DataManager>.Instance.ChatBottomList[second]);
			miniChat3.InitMiniChat(UnitySingleton<DataManager>.Instance.ChatBottomList[third]);
		}
		else if (count == 2)
		{
			miniChat1.InitMiniChat(UnitySingleton<DataManager>.Instance.ChatBottomList[first]);
			miniChat2.InitMiniChat(UnitySingleton<DataManager>.Instance.ChatBottomList[second]);
			miniChat3.Hide();
		}
		else if (count == 1)
		{
			miniChat1.InitMiniChat(UnitySingleton<DataManager>.Instance.ChatBottomList[first]);
			miniChat2.Hide();
			miniChat3.Hide();
		}
		else
		{
			miniChat1.Hide();
			miniChat2.Hide();
			miniChat3.Hide();
		}
		// Asks the table to re-layout and resets its y to 34, keeping x and z.
		miniChatTab.repositionNow = true;
		Vector3 localPosition = miniChatTab.transform.localPosition;
		miniChatTab.transform.localPosition = new Vector3(localPosition.x, 34f, localPosition.z);
	}

	public void AddChat(ChatInfo info)
	{
		// In these two scene types, incoming chat is dropped entirely and is not stored.
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS)
		{
			return;
		}
		// CHAT_BOTTOM entries go only to the mini list and get no index.
		if (info.type != ECHATTYPE.CHAT_BOTTOM)
		{
			// One item is removed before adding when the count is over 255, so the list tops out
			// at 256 entries.
			if (UnitySingleton<DataManager>.Instance.ChatList.Count > 255)
			{
				UnitySingleton<DataManager>.Instance.ChatList.RemoveAt(0);
			}
			info.index = ++itemIndex;
			UnitySingleton<DataManager>.Instance.ChatList.Add(info);
			ChatIndexList.Add(info.index);
			// Redraws only when the new entry could appear in the current view.
			if (info.type == displayType || displayType == ECHATTYPE.CHAT_ALL)
			{
				UpdateDisChannel();
			}
		}
		// Same cap pattern for the bottom list: over 5 drops the oldest, so at most 6 entries
		// remain, and the mini chat uses the newest three.
		if (UnitySingleton<DataManager>.Instance.ChatBottomList.Count > 5)
		{
			UnitySingleton<DataManager>.Instance.ChatBottomList.RemoveAt(0);
		}
		UnitySingleton<DataManager>.Instance.ChatBottomList.Add(info);
		UpdateMiniChat();
	}

	public void UpdateChatPanel()
	{
	}

	/// <summary>
	/// Stores the send target, formats the prompt label from a text template, clears both inputs
	/// and attaches the label to the chat input with a width of 584. It then hides the picker
	/// panel, since a target is now chosen.
	/// </summary>
	public void SetPrivateName(string _name)
	{
		strTargetName = _name;
		string format = UnitySingleton<DataManager>.Instance.GetString(100175);
		uiInputPrivateName.text = string.Empty;
		labPrivateName.text = string.Format(format, _name);
		uiInputChat.text = string.Empty;
		uiInputChat.SetOhterLab(labPrivateName, labPrivateName.text, 584);
		HidePrivatePanel();
	}

	public void ShowPrivate(string _name)
	{
		// If the window is open, only the channel and target change; the channel label is
		// rewritten because ChangeSelChannel is skipped when already private.
		if (showWindow)
		{
			if (curType != ECHATTYPE.CHAT_PRIVATE)
			{
				ChangeSelChannel(ECHATTYPE.CHAT_PRIVATE);
				uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100131), "FF00FF");
			}
			SetPrivateName(_name);
			return;
		}
		Show();
		// SetPrivateName runs after ChangeSelChannel because ChangeSelChannel can reopen the panel
		// with the old target. Calling SetPrivateName last makes the new name win and leaves the
		// panel hidden.
		ChangeSelChannel(ECHATTYPE.CHAT_PRIVATE);
		SetPrivateName(_name);
		uiLabType.text = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(100131), "FF00FF");
	}

	private void Send()
	{
		// Text starting with "//" is sent as a run-script message without the length check.
		// "//abc" is sent as "abc" plus a null terminator.
		if (uiInputChat.text.StartsWith("//"))
		{
			MSGC2S_RUNSCRIPT mSGC2S_RUNSCRIPT = new MSGC2S_RUNSCRIPT();
			mSGC2S_RUNSCRIPT.szContent = uiInputChat.text.Substring(2) + "\0";
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_RUNSCRIPT));
			uiInputChat.text = string.Empty;
			return;
		}
		// Over-long text is refused but kept in the input so it can be edited. The channel checks
		// below clear the input instead.
		if (uiInputChat.text.Length > 30)
		{
			UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110345));
			return;
		}
		if (curType == ECHATTYPE.CHAT_FAMILY && UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == 0)
		{
			uiInputChat.text = string.Empty;
			UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110330));
			return;
		}
		if (curType == ECHATTYPE.CHAT_TEAM && UnitySingleton<DataManager>.Instance.teamMember.Count == 0)
		{
			uiInputChat.text = string.Empty;
			UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110329));
			return;
		}
		if (curType == ECHATTYPE.CHAT_UNION && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == 0)
		{
			uiInputChat.text = string.Empty;
			UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110331));
			return;
		}
		MSGC2S_NEWCHAT mSGC2S_NEWCHAT = new MSGC2S_NEWCHAT();
		mSGC2S_NEWCHAT.nType = (int)curType;
		mSGC2S_NEWCHAT.nSenderType = 100;
		mSGC2S_NEWCHAT.nSenderID = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ID;
		// String fields are sent with a trailing "\0".
		mSGC2S_NEWCHAT.strSenderName = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName + "\0";
		mSGC2S_NEWCHAT.strTargetNam = strTargetName + "\0";
		if (curType == ECHATTYPE.CHAT_PRIVATE)
		{
			// A private message needs a target set through SetPrivateName; without one the input
			// is cleared and a tip is shown.
			if (!string.IsNullOrEmpty(strTargetName))
			{
				mSGC2S_NEWCHAT.strData = uiInputChat.text + "\0";
			}
			else
			{
				Helper.LogError("私聊格式错误...");
				UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120901));
				uiInputChat.text = string.Empty;
				return;
			}
		}
		else
		{
			mSGC2S_NEWCHAT.strData = uiInputChat.text + "\0";
		}
		if (mSGC2S_NEWCHAT.num <= 4)
		{
			return;
		}
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_NEWCHAT));
		uiInputChat.text = string.Empty;
	}

	/// <summary>
	/// Stores the row index in DataManager.CurChoseItemIndex and highlights the row, so
	/// CloseBtnList can remove the highlight later.
	/// </summary>
	public void ShowBtnList(uint PlayerID, string playername, int index)
	{
		UnitySingleton<DataManager>.Instance.CurChoseItemIndex = index;
		if (uiChats.ContainsKey(index))
		{
			uiChats[index].SetColor(true);
		}
		CurChosePlayerID = PlayerID;
		CurChosePlayerName = playername;
		BtnList.SetActive(value: true);
		HidePrivatePanel();
	}

	/// <summary>
	/// Removes the highlight and clears both the row index and the selected player.
	/// </summary>
	private void CloseBtnList()
	{
		if (uiChats.ContainsKey(UnitySingleton<DataManager>.Instance.CurChoseItemIndex))
		{
			uiChats[UnitySingleton<DataManager>.Instance.CurChoseItemIndex].SetColor(false);
		}
		UnitySingleton<DataManager>.Instance.CurChoseItemIndex = 0;
		CurChosePlayerID = 0u;
		CurChosePlayerName = string.Empty;
		BtnList.SetActive(value: false);
	}

	/// <summary>
	/// Removes the highlight but keeps CurChosePlayerName and the ID, which a pending confirmation
	/// box still needs in OnMessageBox.
	/// </summary>
	private void CloseOthetBtnList()
	{
		if (uiChats.ContainsKey(UnitySingleton<DataManager>.Instance.CurChoseItemIndex))
		{
			uiChats[UnitySingleton<DataManager>.Instance.CurChoseItemIndex].SetColor(false);
		}
		UnitySingleton<DataManager>.Instance.CurChoseItemIndex = 0;
		BtnList.SetActive(value: false);
	}

	public override EUIType GetUIType()
	{
		return EUIType.UIChat;
	}

	/// <summary>
	/// Finds the room by id and builds the notice from one of two templates: one when Roomtype is
	/// 3, the other otherwise. If no room matches, an entry with empty text is still added.
	/// </summary>
	public void RoomSysMsg(string name, int id, int matchid)
	{
		string text = string.Empty;
		int i = 0;
		for (int count = UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count; i < count; i++)
		{
			RoomShow roomShow = UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i];
			if (id == roomShow.RoomID)
			{
				text = ((roomShow.Roomtype != 3) ? UnitySingleton<DataManager>.Instance.GetString(160109, name + " " + UnitySingleton<DataManager>.Instance.GetString(roomShow.NameIndex)) : UnitySingleton<DataManager>.Instance.GetString(160226, name + " " + UnitySingleton<DataManager>.Instance.GetString(roomShow.NameIndex)));
				break;
			}
		}
		ChatInfo chatInfo = new ChatInfo();
		// Uses the same counter as AddChat, so indices stay unique across all sources.
		chatInfo.index = ++itemIndex;
		chatInfo.strData = text;
		chatInfo.type = ECHATTYPE.CHAT_ROOMSYSTEM;
		chatInfo.value1 = id;
		chatInfo.value2 = matchid;
		chatInfo.typeValue = 1;
		UnitySingleton<DataManager>.Instance.ChatList.Add(chatInfo);
		UnitySingleton<DataManager>.Instance.ChatBottomList.Add(chatInfo);
		UpdateDisChannel();
		UpdateMiniChat();
	}

	public void TreasureInfo(MSGS2C_TREASURE_CALLMONSTERNOTIFY msg)
	{
		// Nothing is added when the monster is unknown. An unknown map just leaves the map name
		// empty in the notice.
		MonsterBase monster = UnitySingleton<DataManager>.Instance.GetMonster(msg.szMonsterName);
		if (monster != null)
		{
			string monsterName = UnitySingleton<DataManager>.Instance.GetString(monster.baseProperty.nDisName);
			string mapName = string.Empty;
			MapRegion mapInfoByID = UnitySingleton<SceneManager>.Instance.GetMapInfoByID((int)msg.nMapID);
			if (mapInfoByID != null)
			{
				mapName = UnitySingleton<DataManager>.Instance.GetString(mapInfoByID.MapName);
			}
			string strData = string.Format(UnitySingleton<DataManager>.Instance.GetString(155054), msg.szPlayerName, mapName, monsterName);
			ChatInfo chatInfo = new ChatInfo();
			chatInfo.index = ++itemIndex;
			chatInfo.strData = strData;
			chatInfo.type = ECHATTYPE.CHAT_TREASURE;
			chatInfo.value1 = (int)msg.nParam2;
			chatInfo.value2 = (int)msg.nParam3;
			chatInfo.typeValue = (int)msg.nParam1;
			UnitySingleton<DataManager>.Instance.ChatList.Add(chatInfo);
			UnitySingleton<DataManager>.Instance.ChatBottomList.Add(chatInfo);
			UpdateDisChannel();
			UpdateMiniChat();
		}
	}

	public override void Hide()
	{
		// Clears the open flag that Show set before the base hide runs.
		UnitySingleton<GameApp>.Instance.ChatUIIsOpen = false;
		base.Hide();
	}

	/// <summary>
	/// Hides the window and restores the choose-list checkboxes from allChannelSelect, dropping
	/// unconfirmed changes.
	/// </summary>
	public void HidChatUI()
	{
		Hide();
		AllChanneChooseOK(bOk: false);
	}
}
