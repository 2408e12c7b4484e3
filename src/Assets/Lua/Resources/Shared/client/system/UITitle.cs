/*
 * Runs a title window that lists every title from DataManager.AllTitleInfo, shows the player's
 * current title and one other title in detail, and lets the player request an upgrade or claim a
 * daily reward. Show builds the widgets once, including a pool of list slots cloned from a
 * template, then InitList picks a start index, fills the slots through ShowUpdate and configures
 * the drag control, which later calls OnUpdatePage with new start indices. CurShowIndex links
 * slots to list entries, so a click on slot i refers to entry CurShowIndex + i. Title IDs are
 * one-based while the list is zero-based, so title ID n is entry n - 1. A countdown driven by
 * Update replaces the claim button until the next reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITitle : UIWindow {

    GameObject CurTitle;
    UILabel CurTitleLabel;
    UILabel CurPrestigeLabel;
    UILabel CurMoneyLabel;
    UILabel CurExpericeLabel;
    UILabel CurProplabel;
    UILabel CurTotalExploit;
    UISlicedSprite CurIcon;

    GameObject CheckTitle;
    UILabel CheckLabel;
    UILabel CheckTitleLabel;
    UILabel CheckPrestigeLabel;
    UILabel CheckMoneyLabel;
    UILabel CheckExpericeLabel;
    UILabel CheckTotalExploit;
    UILabel CheckProplabel;
    UISlicedSprite CheckIcon;

    GameObject HelpPanel;
    GameObject TitleList;
    UIDragControl DragControl;
    UIGrid Grid;
    /// <summary>
    /// Slot index of the currently checked list item, kept so a later click can uncheck it.
    /// </summary>
    int OldCheckIndex = 0;

    UILabel labMyTotalExploit;

    /// <summary>
    /// Widget references for one pooled list slot, stored in TitleItemList in the same order as the
    /// clones' slot numbers.
    /// </summary>
    public struct TitleItem
    {
        public UICheckbox Check;
        public UILabel NameLabel;
        public UISlicedSprite Icon;
    }
    List<TitleItem> TitleItemList = new List<TitleItem>();
    /// <summary>
    /// Number of slots cloned from the template; InitCompent derives PageNum from it as 24 / 4 = 6,
    /// replacing the initial value.
    /// </summary>
    int MaxItenNum = 24;
    int PageNum = 6;

    UILabel ShowPrestigeLabel;
    GameObject TimeShow;
    UILabel TimeLabel;
    GameObject GetBtn;
    UISlicedSprite UpBtn;
    GameObject ItemObj;

    /// <summary>
    /// Set only by InitList; the UpBtn handler sends an upgrade request only while it is true.
    /// </summary>
    bool CanUp = false;
    /// <summary>
    /// While true, Update counts lasttime down and redraws the timer text.
    /// </summary>
    bool bShowTime = false;
    public bool bShow = false;

    /// <summary>
    /// List index shown in slot 0, set by ShowUpdate and used to map clicked slots back to list
    /// entries.
    /// </summary>
    int CurShowIndex = 0;

	/// <summary>
	/// Guarded by bInit so it runs once per instance; bShowLastTime may call it before any Show.
	/// </summary>
	void InitCompent()
	{
		if(bInit)
		{
			return;
		}
		bInit = true;
		CurTitle = transform.FindChild("CurTitle").gameObject;
		CurTitleLabel = CurTitle.transform.FindChild("titlelabel").GetComponent<UILabel>();
		CurPrestigeLabel = CurTitle.transform.FindChild("prestigelabel").GetComponent<UILabel>();
		CurMoneyLabel = CurTitle.transform.FindChild("moneylabel").GetComponent<UILabel>();
		CurExpericeLabel = CurTitle.transform.FindChild("expericelabel").GetComponent<UILabel>();
		CurProplabel = CurTitle.transform.FindChild("proplabel").GetComponent<UILabel>();
		CurTotalExploit = CurTitle.transform.FindChild("label_feat").GetComponent<UILabel>();
		CurIcon = CurTitle.transform.FindChild("TitleIcon").GetComponent<UISlicedSprite>();

		labMyTotalExploit = transform.FindChild ("Label_MyFeat").GetComponent<UILabel>();

		CheckTitle = transform.FindChild("CheckTitle").gameObject;
		CheckLabel = CheckTitle.transform.FindChild("Desclabel").GetComponent<UILabel>();
		CheckTitleLabel = CheckTitle.transform.FindChild("titlelabel").GetComponent<UILabel>();
		CheckTotalExploit = CheckTitle.transform.FindChild("label_feat").GetComponent<UILabel>();
		CheckPrestigeLabel = CheckTitle.transform.FindChild("prestigelabel").GetComponent<UILabel>();
		CheckMoneyLabel = CheckTitle.transform.FindChild("moneylabel").GetComponent<UILabel>();
		CheckExpericeLabel = CheckTitle.transform.FindChild("expericelabel").GetComponent<UILabel>();
		CheckProplabel = CheckTitle.transform.FindChild("proplabel").GetComponent<UILabel>();
		CheckIcon = CheckTitle.transform.FindChild("TitleIcon").GetComponent<UISlicedSprite>();

		HelpPanel = transform.FindChild("HelpPanel").gameObject;
		TitleList = transform.FindChild("TitleList").gameObject;

		DragControl = TitleList.transform.FindChild("TitlePanel").GetComponent<UIDragControl>();
		Grid = DragControl.transform.FindChild("Grid").GetComponent<UIGrid>();

		PageNum = MaxItenNum/4;

		// The template stays inactive and is only copied, so it never appears as a list entry
		// itself.
		ItemObj = Grid.transform.FindChild("TitleItem").gameObject;
		ItemObj.SetActive(false);
		for(int i = 0 ; i < MaxItenNum ; i++)
		{
			GameObject TempObj = (GameObject)GameObject.Instantiate(ItemObj);
			// The clone's name carries its slot number; _OnClick strips the TitleItem prefix and
			// parses the rest as the slot index, so this naming must parse back to i.
			TempObj.name = "TitleItem"+Helper.IntToString(i,2);
			// Each clone is parented to the grid with zero position and unit scale; the grid lays
			// them out when repositionNow is set.
			TempObj.transform.parent = Grid.transform;
			TempObj.transform.localPosition = Vector3.zero;
			TempObj.transform.localScale = Vector3.one;
			TitleItem Temp = new TitleItem();
			Temp.NameLabel = TempObj.transform.FindChild("Label").GetComponent<UILabel>();
			Temp.Check = TempObj.GetComponent<UICheckbox>();
			Temp.Icon = TempObj.transform.FindChild("TitleIcon").GetComponent<UISlicedSprite>();
			TitleItemList.Add(Temp);
			TempObj = null;
		}

		ShowPrestigeLabel = transform.FindChild("PresLabel").GetComponent<UILabel>();
		TimeShow = transform.FindChild("Time").gameObject;
		TimeLabel = transform.FindChild("Time/TimeLabel").GetComponent<UILabel>();
		
		GetBtn = transform.FindChild("GetBtn").gameObject;
		UpBtn = transform.FindChild("UpBtn/bg").GetComponent<UISlicedSprite>();
	}

	public override void Show()
	{
        bShow = true;
		base.Show();
        // OldCheckIndex is reset before InitList, which sets it again to the slot of the current
        // title when that slot is filled.
        OldCheckIndex = 0;
		
		InitCompent();
		InitList();
	}
	
	public override void Hide()
	{
        base.Hide();
        bShow = false;
	}

    /// <summary>
    /// Only clicks are handled; every other event type is ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
            	_OnClick(name);
				break;
        }
    }

    void _OnClick(string btnName)
    {
        // List slots are recognised by their name prefix; any other name is treated as a button.
        if (btnName.StartsWith("TitleItem"))
        {
            int Index = 0;
            if (int.TryParse(btnName.Replace("TitleItem", string.Empty), out Index))
            {
                if (OldCheckIndex != 0)
                    TitleItemList[OldCheckIndex].Check.isChecked = false;
                TitleItemList[Index].Check.isChecked = true;
                OldCheckIndex = Index;
                // Slot Index maps to list entry CurShowIndex + Index; with a start of 13, slot 2
                // shows entry 15, which is title ID 16.
                if (CurShowIndex + Index < UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList.Count)
                    SetCheckInfo(UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + Index], true);
            }
        }
        else
        {
            switch (btnName)
            {
                case "HelpBtn":
                    HelpPanel.SetActive(true);
                    break;
                case "OkBtn":
                    HelpPanel.SetActive(false);
                    break;
                case "UpBtn":        //升级
                    if (CanUp)
                    {
                        // The request is sent without any local change; CanUp and the button state
                        // are only recomputed when InitList runs again.
                        MSGC2S_UPGRADETITLE Msg = new MSGC2S_UPGRADETITLE();
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(Msg));
                    }
                    break;
                case "GetBtn":     //领取
                    // Claiming closes the main UI and opens the reward screen through UIManager;
                    // no state in this window changes here.
                    UnitySingleton<UIManager>.Instance.CloseUIMain();
                    UnitySingleton<UIManager>.Instance._ShowReward();
                    break;
            }
        }
    }
    /// <summary>
    /// Chooses a start index that brings the current title into view, then fills the counters, the
    /// reward countdown and the upgrade eligibility.
    /// </summary>
    void InitList()
    {
        int CurTitle = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID;
        int ListCount = UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList.Count;
        // StartIndex begins at the current title's entry (ID - 1) and is pulled back when fewer
        // than PageNum entries would follow: with 20 titles and title 18, 17 + 6 >= 20 so it
        // becomes 20 - 7 = 13; with title 5 it stays 4; with only 5 titles, 5 - 7 = -2 is raised
        // to 0.
        int StartIndex = CurTitle-1;
        if (CurTitle == ListCount || (StartIndex + PageNum) >= ListCount)
            StartIndex = ListCount - (PageNum + 1);
        if (StartIndex < 0)
            StartIndex = 0;
        ShowUpdate(StartIndex,true);
        
        Grid.repositionNow = true;
        // The drag control gets the total count, page size and start, so its paging matches the
        // slots just filled.
        DragControl.Init(ListCount,PageNum,StartIndex);
        ShowPrestigeLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Prestige.ToString();
        labMyTotalExploit.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pTotalExploit.ToString ();
        //倒计时
        string RewardCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("title_reward_count_day");
        // An empty value leaves the button and timer as they were; 0 shows the claim button; any
        // other value is parsed as a ulong and WorldTime / 1000 is subtracted from it to give the
        // remaining time for the countdown.
        if (!RewardCount.Equals(string.Empty))
        {
            if (int.Parse(RewardCount) == 0)
            {
                GetBtn.SetActive(true);
                TimeShow.SetActive(false);
                bShowTime = false;
            }
            else
            {
                GetBtn.SetActive(false);
                TimeShow.SetActive(true);
                bShowTime = true;
                lasttime = (float)(ulong.Parse(RewardCount) - UnitySingleton<GameApp>.Instance.WorldTime / 1000);
            }
        }

        // Because IDs are one-based, TitleList[CurTitle] is the entry after the current title, and
        // an upgrade needs the player's prestige and total exploit to reach both of its
        // requirements. At the last title there is no next entry, so the button gets the alternate
        // style (third argument true) and CanUp is false.
        if (ListCount >= CurTitle)
        {
            if (CurTitle == ListCount)
            {
                Helper.SetBtnSprite(UpBtn, EBTN_TYPE.BTN_GREEN, true);
                CanUp = false;
            }
            else
            {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Prestige >= UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurTitle].Prestige
                    && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pTotalExploit >= UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurTitle].totalExploit)
                {
                    Helper.SetBtnSprite(UpBtn, EBTN_TYPE.BTN_GREEN);
                    CanUp = true;
                }
                else
                {
                    Helper.SetBtnSprite(UpBtn, EBTN_TYPE.BTN_GREEN, true);
                    CanUp = false;
                }
            }
        }
        else
        {
            Helper.SetBtnSprite(UpBtn, EBTN_TYPE.BTN_GREEN, true);
            CanUp = false;
        }
    }

    /// <summary>
    /// Fills every pooled slot from list entry index + i and hides slots past the end of the list.
    /// Entries below CurTitle, which are the titles up to and including the current one, get grey
    /// text and a grey icon, later ones white; with title 3, entries 0 to 2 are grey. All check
    /// marks are cleared before the current slot is rechecked.
    /// </summary>
    void ShowUpdate(int index,bool binit)
    {
        CurShowIndex = index;
        int CurTitle = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID;
		for (int i = 0; i < MaxItenNum; i++)
		{
            if (CurShowIndex + i < UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList.Count)
            {
                TitleItemList[i].Check.gameObject.SetActive(true);
                TitleItemList[i].Check.isChecked = false;
                TitleItemList[i].Icon.spriteName = UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + i].IconName;
                if (CurShowIndex + i < CurTitle)
                {
                    TitleItemList[i].NameLabel.text = "[6F6F6F]"+ UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + i].NameIdx) + "[-]";
                    TitleItemList[i].Icon.color = Color.grey;
                }
                else
                {
                    TitleItemList[i].NameLabel.text = "[ffffff]" + UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + i].NameIdx) + "[-]";
                    TitleItemList[i].Icon.color = Color.white;
                }
                // Only the initial fill touches the detail panels: the slot whose entry + 1 equals
                // TitleID fills the current panel, and the check panel shows the next title, or
                // the current one again when it is the last entry.
                if (binit)
                {
                    if (CurShowIndex + i + 1 == (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID)
                    {
                        SetCurInfo(UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + i]);
                        if (CurShowIndex + i + 1 < UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList.Count)
                            SetCheckInfo(UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + i + 1], false);
                        else
                            SetCheckInfo(UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[CurShowIndex + i], false);
                        TitleItemList[i].Check.isChecked = true;
                        OldCheckIndex = i;
                    }
                }
            }
            else
                TitleItemList[i].Check.gameObject.SetActive(false);
		}
        // After refilling, the grid is told to lay out again and the drag control resets its
        // items.
        Grid.repositionNow = true;
        DragControl.ReSetItem();

    }

    /// <summary>
    /// Called with the new start index when the list is paged; passing false leaves the current and
    /// check panels as they are.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        ShowUpdate(index, false);
    }
    /// <summary>
    /// Each bonus line is a localized name for a known property key followed by its value; an
    /// unknown key yields just the value on its own line.
    /// </summary>
    void SetCurInfo(TitleInfo info)
    {
        CurTitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIdx);
        CurPrestigeLabel.text = info.Prestige.ToString();
        CurMoneyLabel.text = info.RewardGold.ToString();
        CurExpericeLabel.text = info.RewardLilian.ToString();
        CurTotalExploit.text = info.totalExploit.ToString();
        CurProplabel.text = string.Empty;
        CurIcon.spriteName = info.IconName;
        for(int i = 0 ; i < info.Prop.Count ; i++)
        {
            string name = string.Empty;
            switch (info.Prop[i].name)
            {
                case "EGAP_TITLE_HP_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100059);
                    break;
                case "EGAP_TITLE_ATK_PHY_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100141);
                    break;
                case "EGAP_TITLE_ATK_ELE_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100142);
                    break;
                case "EGAP_TITLE_ARMOR_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100063);
                    break;
                case "EGAP_TITLE_RESIST_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100064);
                    break;
            }
            CurProplabel.text += name + info.Prop[i].Value + "\n";
        }
    }
    /// <summary>
    /// Same layout as SetCurInfo for the inspected title. The heading string depends on whether the
    /// player clicked a slot (bCheck) or the panel was filled on open, and a third string replaces
    /// both when info.Index equals the current TitleID.
    /// </summary>
    void SetCheckInfo(TitleInfo info,bool bCheck)
    {
        if (!bCheck)
        {
            CheckLabel.text = UnitySingleton<DataManager>.Instance.GetString(100196);
        }
        else
        {
            CheckLabel.text = UnitySingleton<DataManager>.Instance.GetString(100197);
        }
        if (info.Index == (long)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID)
        {
            CheckLabel.text = UnitySingleton<DataManager>.Instance.GetString(100198);
        }
        CheckTitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIdx);
        CheckPrestigeLabel.text = info.Prestige.ToString();
        CheckTotalExploit.text = info.totalExploit.ToString();
        CheckMoneyLabel.text = info.RewardGold.ToString();
        CheckExpericeLabel.text = info.RewardLilian.ToString();
        CheckProplabel.text = string.Empty;
        CheckIcon.spriteName = info.IconName;
        for (int i = 0; i < info.Prop.Count; i++)
        {
            string name = string.Empty;
            switch (info.Prop[i].name)
            {
                case "EGAP_TITLE_HP_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100059);
                    break;
                case "EGAP_TITLE_ATK_PHY_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100141);
                    break;
                case "EGAP_TITLE_ATK_ELE_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100142);
                    break;
                case "EGAP_TITLE_ARMOR_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100063);
                    break;
                case "EGAP_TITLE_RESIST_VALUE_ADD":
                    name = UnitySingleton<DataManager>.Instance.GetString(100064);
                    break;
            }
            CheckProplabel.text += name + info.Prop[i].Value + "\n";
        }
    }
    /// <summary>
    /// Counts down by frame time in seconds: lasttime 3725 shows as 01:02:05 (1 hour, 2 minutes, 5
    /// seconds). Once it drops below 0 the timer hides and the claim button comes back.
    /// </summary>
    void Update()
    {
        if (bShowTime)
        {
            int hour = (int)(lasttime)/3600;
            int minute = ((int)(lasttime)-3600*hour)/60;
            int second = (int)(lasttime) - hour * 3600 - minute * 60;
            TimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second); 
            lasttime -=Time.deltaTime;

            if (lasttime < 0)
            {
                bShowTime = false;
                GetBtn.SetActive(true);
                TimeShow.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Remaining countdown, written by InitList and bShowLastTime and reduced every frame by
    /// Update.
    /// </summary>
    float lasttime = 0.0f;
    /// <summary>
    /// Lets outside code switch between the countdown and the claim button, even before the window
    /// is shown, since it calls InitCompent first. With true, the reward script value must hold a
    /// number, because here it is parsed without the empty check that InitList makes.
    /// </summary>
    public void bShowLastTime(bool bshow)
    {
        InitCompent();
        if (bshow)
        {
            string RewardCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("title_reward_count_day");
            lasttime = (float)(ulong.Parse(RewardCount) - UnitySingleton<GameApp>.Instance.WorldTime / 1000);
            bShowTime = true;
            GetBtn.SetActive(false);
            TimeShow.SetActive(true);
        }
        else
        {
            GetBtn.SetActive(true);
            TimeShow.SetActive(false);
            bShowTime = false;
        }
    }

    /// <summary>
    /// Set by InitCompent so the component lookups and the slot cloning happen only once; a second
    /// run would clone another full set of slots.
    /// </summary>
    private bool bInit = false;
}
