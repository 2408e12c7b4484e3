/*
 * Runs the in-game mail window, which has an inbox panel for reading mail and a compose panel for
 * writing mail. On first use it builds fixed pools of 24 mail rows and 32 friend rows by cloning
 * template objects. Each row is later filled from DataManager's email and friend lists, starting
 * at a scroll offset. Clicks arrive as widget names and are turned into network requests: read,
 * delete, collect attachment or send. Server replies come back through SetEmailInfo, DeleteOne,
 * AddEmail, RemoveGoods and UpDateEmail, which repaint rows and the detail area. Those methods
 * share CurReadEmailID, bCanGet, showgoods and TipsType, and most of them do nothing while the
 * window is hidden (bShow false).
 */
using Cmd;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIEmail : UIWindow
{
    /// <summary>
    /// Number of pooled inbox row objects; the rows never grow beyond this, and paging reuses them.
    /// </summary>
    int MaxItemNum = 24;
	/// <summary>
	/// Page size handed to the inbox drag control, computed in InitCompent as MaxItemNum/4, so 24/4
	/// = 6.
	/// </summary>
	int EmailPageItemNum;

	int MaxFrendItemNum = 32;
	int FrendPageItemNum;
	UICheckbox ReadCheck;
	GameObject ReadPanel;
	UILabel R_NumLabel;
	UILabel R_NameLabel;
	UILabel R_TitelLable;
	UILabel R_DescLabel;
	UILabel R_TimeLabel;
	GameObject GoodsBtn;
	UISlicedSprite GoodsIcon;
	UISlicedSprite GoodsLevel;
	UILabel NumLabel;

	UISlicedSprite DeletBtnBg;
	UISlicedSprite DeletAllBtnBg;
	UISlicedSprite GetBtnBg;
	UISlicedSprite DeletMailBtnBg;
	UIGrid ReadGrid;
	UIDragControl ReadDrag;
	
	GameObject WritePanel;
	UIInput NameInput;
	UIInput TitelInput;
	UIInput DescInput;
	UILabel LimitNumLabel;
	UIGrid WriteGrid;
	UIDragControl WriteDrag;
	
	GameObject Tips;
	UILabel DescLabel;
	Vector3 ReadPanelStrat = Vector3.zero;
	Vector3 FrendPanelStrat = Vector3.zero;
	/// <summary>
	/// Pooled inbox rows in grid order; slot i holds the mail at data index EmailBeginIndex + i, or
	/// EmailID 0 when the slot is hidden.
	/// </summary>
	List<EmailInfo> EmailList = new List<EmailInfo>();
	/// <summary>
	/// Pooled friend rows in grid order, filled from DataManager.Instance.FriendList.
	/// </summary>
	List<EmailFrendItem> FrendList = new List<EmailFrendItem>();
	byte CurPanel = 1; //1收件箱 2寄件箱

	/// <summary>
	/// Attachment parsed from the last mail content reply; null means Btn_Goods shows no tips.
	/// </summary>
	Goods showgoods =null;
    bool bInit = false;
    /// <summary>
    /// Id of the mail whose details are shown; 0 means none, and Btn_DeleteOne then does nothing.
    /// </summary>
    UInt32 CurReadEmailID;
    /// <summary>
    /// True only after a content reply with a non-zero item count; it gates the collect request
    /// sent by Btn_Get.
    /// </summary>
    bool bCanGet = false;
	/// <summary>
	/// Set by Show and cleared by Hide; the server callbacks check it so they skip repainting
	/// widgets of a closed window.
	/// </summary>
	bool bShow = false;

    /// <summary>
    /// Selects which action Btn_OK performs: 1 delete all, 2 delete read, 3 delete the current
    /// mail, and 4 or 5 the second confirmation of 1 or 2 when attachments are present.
    /// </summary>
    int TipsType;

	/// <summary>
	/// EmailBeginIndex is the data index drawn in inbox slot 0 and moves with paging and deletions;
	/// FrendBeginIndex is the same for the friend list.
	/// </summary>
	int EmailBeginIndex = 0, FrendBeginIndex;
	GameObject Emailobj, Frendobj;
	/// <summary>
	/// Slot index of the last clicked mail row, kept so that row's checkbox can be cleared when
	/// another row is clicked.
	/// </summary>
	int OldEmailChoseIndex;
	void InitCompent()
	{
        // Later calls only reset the shown state and return, because the widgets are already
        // looked up and the row pools already exist.
        if (bInit)
        {
            bCanGet = false;
			showgoods = null;
            CurReadEmailID = 0;
            ReadPanel.SetActive(true);
            WritePanel.SetActive(false);
            CurPanel = 1;
			EmailBeginIndex = 0;
            LimitNumLabel.text = DescInput.text = TitelInput.text = NameInput.text = R_TimeLabel.text = R_DescLabel.text = R_TitelLable.text = R_NameLabel.text = DescLabel.text = string.Empty;
            Tips.SetActive(false);
            ChangeBtnBg();
            return;
        }
        // First call: every widget is found by child path, so these paths must match the window's
        // object hierarchy or GetComponent will fail.
        bInit = true;
        showgoods = null;
        ReadCheck = transform.FindChild("ReadCheck").GetComponent<UICheckbox>();
        ReadPanel = transform.FindChild("ReadEmailInfo").gameObject;
        ReadGrid = ReadPanel.transform.FindChild("EmailPanel/Grid").GetComponent<UIGrid>();
		// The friend pool uses the same divide-by-four rule below: 32/4 = 8 rows per page.
		EmailPageItemNum = MaxItemNum/4;
        ReadDrag = ReadPanel.transform.FindChild("EmailPanel").GetComponent<UIDragControl>();
        ReadPanelStrat = ReadPanel.transform.FindChild("EmailPanel").transform.localPosition;
        R_NumLabel = ReadPanel.transform.FindChild("NumLabel").GetComponent<UILabel>();
        R_NameLabel = ReadPanel.transform.FindChild("ReadInfo/NameLable").GetComponent<UILabel>();
        R_TitelLable = ReadPanel.transform.FindChild("ReadInfo/TitelLable").GetComponent<UILabel>();
        R_DescLabel = ReadPanel.transform.FindChild("ReadInfo/DescLabel").GetComponent<UILabel>();
        R_TimeLabel = ReadPanel.transform.FindChild("ReadInfo/TimeLable").GetComponent<UILabel>();
        GoodsBtn = ReadPanel.transform.FindChild("ReadInfo/Btn_Goods").gameObject;
        GoodsIcon = GoodsBtn.transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        GoodsLevel = GoodsBtn.transform.FindChild("bg").GetComponent<UISlicedSprite>();
        NumLabel = GoodsBtn.transform.FindChild("NumLable").GetComponent<UILabel>();
        DeletBtnBg = ReadPanel.transform.Find("Btn_DeleteRead/bg").GetComponent<UISlicedSprite>();
        DeletAllBtnBg = ReadPanel.transform.Find("Btn_DeleteAll/bg").GetComponent<UISlicedSprite>();
        GetBtnBg = ReadPanel.transform.Find("ReadInfo/Btn_Get/bg").GetComponent<UISlicedSprite>();
        DeletMailBtnBg = ReadPanel.transform.Find("ReadInfo/Btn_DeleteOne/bg").GetComponent<UISlicedSprite>();

        WritePanel = transform.FindChild("WriteEmail").gameObject;
        WriteGrid = WritePanel.transform.FindChild("FrendPanel/Grid").GetComponent<UIGrid>();
		FrendPageItemNum = MaxFrendItemNum/4;
        WriteDrag = WritePanel.transform.FindChild("FrendPanel").GetComponent<UIDragControl>();
        FrendPanelStrat = WritePanel.transform.FindChild("FrendPanel").transform.localPosition;
        NameInput = WritePanel.transform.FindChild("NameInput").GetComponent<UIInput>();
        TitelInput = WritePanel.transform.FindChild("TitelInput").GetComponent<UIInput>();
        DescInput = WritePanel.transform.FindChild("DescInput").GetComponent<UIInput>();
        LimitNumLabel = WritePanel.transform.FindChild("NumLabel").GetComponent<UILabel>();

        Tips = transform.FindChild("Tips").gameObject;
        Tips.SetActive(false);
        DescLabel = Tips.transform.FindChild("DescLabel").GetComponent<UILabel>();
		
        LimitNumLabel.text = DescInput.text = TitelInput.text = NameInput.text = R_TimeLabel.text = R_DescLabel.text = R_TitelLable.text = R_NameLabel.text = DescLabel.text = string.Empty;
		
		// The template row is hidden and only its clones are used, so the template never appears
		// as an empty row.
		Emailobj = ReadGrid.transform.FindChild("EmailItem").gameObject;
		Emailobj.SetActive(false);
		if(Emailobj!=null)
		{
			for (int i = 0; i < MaxItemNum; ++i)
			{
				GameObject go = (GameObject)GameObject.Instantiate(Emailobj);
				// The numeric suffix is what _OnClick parses back with int.TryParse to find the
				// row, so clone names must keep this prefix plus the list index.
				go.name = "EmailItem" + Helper.IntToString(i, 2);
				go.transform.parent = ReadGrid.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
	
				// Slots are added in creation order, so EmailList[i] corresponds to the clone
				// whose name ends in i.
				EmailInfo e = new EmailInfo();
				e.EmailID = 0;
				e.Check = go.GetComponent<UICheckbox>();
				e.StateIcon = go.transform.FindChild("Icon").GetComponent<UISlicedSprite>();
				e.NameLabel = go.transform.FindChild("NameLabel").GetComponent<UILabel>();
				e.TitelLabel = go.transform.FindChild("DescLabel").GetComponent<UILabel>();
				e.Sp = go.transform.FindChild("sp").gameObject;
				e.Sp.SetActive(false);
				EmailList.Add(e);
			}
		}
		Frendobj = WriteGrid.transform.FindChild("FrendItem").gameObject;
		Frendobj.SetActive(false);
		if(Frendobj!=null)
		{
			for (int i = 0; i < MaxFrendItemNum; ++i)
			{
				GameObject go = (GameObject)GameObject.Instantiate(Frendobj);
				go.name = "FrendItem" + Helper.IntToString(i, 2);
				go.transform.parent = WriteGrid.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				EmailFrendItem f = new EmailFrendItem();
				f.PlayerID = 0;
				f.Check = go.GetComponent<UICheckbox>();
				f.NameLabel = go.transform.FindChild("NameLabel").GetComponent<UILabel>();
				f.LevelLabel = go.transform.FindChild("LevelLabel").GetComponent<UILabel>();
				f.OccLabel = go.transform.FindChild("OccLabel").GetComponent<UILabel>();
				f.LineLabel = go.transform.FindChild("LineLabel").GetComponent<UILabel>();
				FrendList.Add(f);
			}
		}
		EmailBeginIndex = 0;
        ChangeBtnBg();
	}
	
	/// <summary>
	/// bShow is set before InitEmail, because InitEmail returns early while the window counts as
	/// hidden.
	/// </summary>
	public override void Show()
	{
		bShow = true;
		InitCompent();
		
		// Sorting comes before InitEmail so that slot 0 and the automatic content request of
		// InitEmail(true) use the first mail in sorted order.
		DataManager.Instance.SortEmail();
		InitEmail(true);
        // Selects the read tab to match CurPanel = 1, which InitCompent set.
        ReadCheck.isChecked = true;
		base.Show();
		
	}
	/// <summary>
	/// Resets the selection and attachment state, so Btn_Get and Btn_Goods do nothing until fresh
	/// content arrives after the window is reopened.
	/// </summary>
	public override void Hide()
	{
		bShow = false;
		CurReadEmailID = 0;
		showgoods = null;
        bCanGet = false;
		base.Hide();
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
	/// <summary>
	/// Row clicks are recognised by name prefix before the fixed button names; for example
	/// "EmailItem07" loses its prefix, parses to 7 and selects EmailList[7].
	/// </summary>
	private void _OnClick(string name)
	{
		if (name.IndexOf("EmailItem") != -1)
		{
			// If the rest of the name is not a number, handling falls through to the button switch
			// below, which matches nothing for a row name.
			string numStr = name.Replace("EmailItem", string.Empty);
			int i = 0;
			if (int.TryParse(numStr, out i))
			{
                // Unchecks the previously chosen row so only one row stays checked; a previous
                // index of 0 is never unchecked here.
                if(OldEmailChoseIndex != 0 && OldEmailChoseIndex != i)
				{
					EmailList[OldEmailChoseIndex].Check.isChecked = false;
				}
				OldEmailChoseIndex = i;
				EmailList[i].Check.isChecked = true;
				MSGC2S_MAILRECORD_REQUEST msg = new MSGC2S_MAILRECORD_REQUEST();
				msg.mailid = EmailList[i].EmailID;
                if (EmailList[i].EmailID == 0)
                {
                    Helper.LogError("Email id is 0");
                }
                NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
				return;
			}
		}
		// A friend row click copies that friend's name into the recipient field, and only while
		// the compose panel is active.
		if (name.IndexOf("FrendItem") != -1)
		{
			string numStr = name.Replace("FrendItem", string.Empty);
			int i = 0;
			if (int.TryParse(numStr, out i))
			{
				if (CurPanel == 2)
				{
					NameInput.text = FrendList[i].NameLabel.text;
				}
				return;
			} 
		}
		switch (name)
		{
			// Switching tabs repaints the target panel; InitEmail(true) also requests the content
			// of the first mail again.
			case "ReadCheck":
				CurPanel = 1;
				ReadPanel.SetActive(true);
				WritePanel.SetActive(false);
                InitEmail(true);
				break;
			case "WriteCheck":
				CurPanel = 2;
				ReadPanel.SetActive(false);
				WritePanel.SetActive(true);
				InitFrend();
				break;
			// Both bulk deletes only open the confirmation panel and send nothing yet; the request
			// goes out from DeleteOK when Btn_OK is pressed.
			case "Btn_DeleteRead":
				if (DataManager.Instance.EmailList.Count > 0)
				{
					TipsType = 2;
					DescLabel.text = DataManager.Instance.GetString(100158);
					Tips.SetActive(true);
				}
				break;
			case "Btn_DeleteAll":
                if (DataManager.Instance.EmailList.Count > 0)
                {
                    TipsType = 1;
                    DescLabel.text = DataManager.Instance.GetString(100159);
                    Tips.SetActive(true);
                }
				break;
			// A mail flagged with accessory 1 needs confirmation through TipsType 3; any other
			// mail is deleted at once with delType 3.
			case "Btn_DeleteOne":
                if (CurReadEmailID == 0)
                {
                    return;
                }
                if (DataManager.Instance.GetEmail(CurReadEmailID).accessory == 1)
                {
                    TipsType = 3;
                    DescLabel.text = DataManager.Instance.GetString(100160);
                    Tips.SetActive(true);
                }
				else
				{
					MSGC2S_MAILRECORD_DELQUEST msg = new MSGC2S_MAILRECORD_DELQUEST();
					msg.delType = 3;
					msg.mailid = CurReadEmailID;
					NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
				}
				break;
			// bCanGet is true only after a content reply that listed items, so a click with no
			// attachment sends nothing.
			case "Btn_Get":
                if (bCanGet)
                {
                    MSGC2S_MAILRECORD_GETITEM msg = new MSGC2S_MAILRECORD_GETITEM();
                    msg.mailid = CurReadEmailID;
                    NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
				break;
			case "Btn_Goods":
				if (showgoods != null)
				{
					UIManager.Instance.ShowGoodsTips(showgoods,ShowType.SHOW_QUEST);
				}
               
				break; 
			case "Btn_Close":
				Hide();
				break;
			// Btn_OK and Btn_Cacel belong to the shared confirmation panel whose action TipsType
			// selects.
			case "Btn_OK":
				DeleteOK();
                break;
			case "Btn_Cacel":
				Tips.gameObject.SetActive(false);
                break;
			case "Btn_Send":
				CheckSend();
				break;
		}
	}
	/// <summary>
	/// Validates the compose fields in a fixed order and shows the tip for the first failure only;
	/// for example, an empty name is reported even when the title is also too long.
	/// </summary>
	void CheckSend()
	{
        // Recipient name must be non-empty; it is sent as typed and must match a player name,
        // since the friend list only fills this field.
        if (NameInput.text.Equals(string.Empty))
        {
			UIManager.Instance.CreateTip(true,100161);
            return;
        }
        // Length limits are in string characters: an 11-character title or a 199-character body is
        // rejected.
        if (TitelInput.text.Length > 10)
        {
			UIManager.Instance.CreateTip(true,100162);
            return;
        }
        if (DescInput.text.Length > 198)
        {
			UIManager.Instance.CreateTip(true,100163);
            return;
        }
		if (TitelInput.text.Equals(string.Empty))
		{
			UIManager.Instance.CreateTip(true,100164);
			return;
		}
        if (DescInput.text.Equals(string.Empty))
        {
			UIManager.Instance.CreateTip(true,100165);
            return;
        }
		// The inputs are not cleared after sending; only ClearWrite, called from InitFrend,
		// empties them.
		MSGC2S_MAILRECORD_SEND msg = new MSGC2S_MAILRECORD_SEND();
		msg.fromID = PlayerManager.Instance.GetMainUserID();
        msg.sztoName = NameInput.text;
		msg.sztitle = TitelInput.text;
		msg.sztext = DescInput.text;
		NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
	}
	/// <summary>
	/// Two-step confirmation: the first OK on delete-all or delete-read checks HaveGoods. If that
	/// is true, it swaps the prompt text and turns TipsType into 4 or 5 without closing the panel,
	/// and the second OK sends the request.
	/// </summary>
	void DeleteOK()
	{
		// Example: TipsType 1 with HaveGoods(1) true gives 4 on the first OK and returns; on the
		// next OK the TipsType != 4 test fails and delType 1 is sent.
		if(TipsType == 1 || TipsType == 4)
		{
			if (DataManager.Instance.HaveGoods(1) && TipsType != 4 )
			{
				TipsType = 4;
				DescLabel.text = DataManager.Instance.GetString(100160);
				return;
			}
			MSGC2S_MAILRECORD_DELQUEST msg = new MSGC2S_MAILRECORD_DELQUEST();
			msg.delType = 1;
			NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
		}
		else if (TipsType == 2 || TipsType == 5) 
		{
			if (DataManager.Instance.HaveGoods(2) && TipsType != 5)
			{
				TipsType = 5;
				DescLabel.text = DataManager.Instance.GetString(100160);
				return;
			}
			MSGC2S_MAILRECORD_DELQUEST msg = new MSGC2S_MAILRECORD_DELQUEST();
			msg.delType = 2;
			NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
		} 
		else if (TipsType == 3) 
		{
			// Confirmed single delete of the mail currently shown, chosen through Btn_DeleteOne
			// when the mail carried accessory 1.
			MSGC2S_MAILRECORD_DELQUEST msg = new MSGC2S_MAILRECORD_DELQUEST();
			msg.delType = 3;
			msg.mailid = CurReadEmailID;
			NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
		}
		// Reached only when a request was sent or TipsType matched nothing, so the early returns
		// above keep the panel open for the second prompt.
		Tips.gameObject.SetActive(false);
	}
	/// <summary>
	/// Empties the detail area and clears the current id and collect flag, so follow-up buttons act
	/// on nothing until new content arrives.
	/// </summary>
	void ClearEmailInfo()
	{
        CurReadEmailID = 0;
        R_TimeLabel.text = R_DescLabel.text = R_TitelLable.text = R_NameLabel.text = string.Empty;
		GoodsBtn.SetActive(false);
		Helper.SetBtnSprite(GetBtnBg, EBTN_TYPE.BTN_BULE, true);
        bCanGet = false;
	}
	/// <summary>
	/// Server reply to a content request: marks the matching visible row with the same sprite used
	/// for state 2, then fills the sender, title, body, expiry and attachment of the detail area.
	/// </summary>
	public void SetEmailInfo(MSGS2C_MAILRECORD_CONTENT msg)
	{
	    if( !bShow )
	    {
	        return;
	    }
        // Only rows on the current page can match; a mail that is off-page only updates the detail
        // area.
        for (int j = 0; j < EmailList.Count; j++)
        {
            if (EmailList[j].EmailID == msg.mailid)
            {
                EmailList[j].StateIcon.spriteName = "Icon_0061";
                break;
            }
        }
        CurReadEmailID = msg.mailid;
        // The header fields come from the cached list entry and the body comes from the message;
        // this assumes the id is still present in DataManager's list.
        Email e = DataManager.Instance.GetEmail(msg.mailid);
        R_NameLabel.text = DataManager.Instance.GetString(100153) + e.GetSendName();
        string Text = string.Empty;
        // A non-zero string id means the title is a localised template formatted with sztitle;
        // otherwise sztitle is shown as is.
        if (e.titlestrid != 0)
        {
            Text = DataManager.Instance.GetString(e.titlestrid, e.sztitle);
        }
        else
        {
            Text = e.sztitle;
        }
		// CheckWords replaces the title with its filtered result through the out parameter; the
		// body is filtered too unless the mail type is EmailType_SystemDlg.
		MySingleton<Helper>.Instance.CheckWords(Text, out Text);
        R_TitelLable.text = Text;
        if (msg.nTextStrId != 0)
        {
            Text = DataManager.Instance.GetString(msg.nTextStrId, msg.sztext);
        }
        else
        {
            Text = msg.sztext;
        }

		if (e.nType != (int)EmailType.EmailType_SystemDlg)
		{
			MySingleton<Helper>.Instance.CheckWords(Text, out Text);
		}
        R_DescLabel.text = Text;
        Text = null;
        // ServerTime is divided by 1000 before subtracting from delTime, and the day count is
        // rounded up: 90000 seconds left gives 90000/86400 ≈ 1.04, so 2 days, while zero or less
        // hides the label.
        int day = Mathf.CeilToInt((float)(e.delTime - GameApp.Instance.ServerTime/1000) / (3600 * 24));
        if (day > 0)
        {
            R_TimeLabel.text = DataManager.Instance.GetString(100154,day.ToString());
        }
        else
        {
            R_TimeLabel.text = string.Empty;
        }

        // A non-zero num enables collecting and decodes msg.data as an item count followed by that
        // many item entries.
        if (msg.num != 0)
        {
            bCanGet = true;
            GoodsBtn.SetActive(true);
			Helper.SetBtnSprite(GetBtnBg, EBTN_TYPE.BTN_BULE);
			// Each entry starts with two ints, which must be read so that SetBaseInfo then starts
			// at the item's own data.
			BinarySerializer br = new BinarySerializer(msg.data);
			int count = br.ReadInt();
			for(int l = 0; l < count; ++l)
			{
				int ItemType = 0;
				int ItemID   = 0;
				
				ItemType = br.ReadInt();
				ItemID   = br.ReadInt();
				
                // Each loop pass replaces showgoods, so with several entries only the last one is
                // kept for the icon and the tips.
                showgoods = new Goods();
                showgoods.SetBaseInfo(br);
			}

		    if(showgoods != null)
		    {
		        GoodsData gd = GoodsManager.Instance.GetGoods(showgoods.OrgName);
		        if (gd != null)
		        {
		            GoodsIcon.spriteName = gd.IconName;
		            // A quality above 1 shows a frame sprite chosen by quality; quality 1 or below
		            // hides it.
		            if (gd.Quality > 1)
		            {
		                GoodsLevel.gameObject.SetActive(true);
		                GoodsLevel.spriteName = GoodsManager.Instance.GetLevelIconName(gd.Quality);
		            }
		            else
		            {
		                GoodsLevel.gameObject.SetActive(false);
		            }
		        }
		        // The count label is shown only for stacks bigger than one, so a single item shows
		        // no number.
		        if (showgoods.Amount > 1)
		        {
		            NumLabel.text = showgoods.Amount.ToString();
		        }
		        else
		        {
		            NumLabel.text = string.Empty;
		        }
		    }
            
        }
        else
        {
            // No attachment: the button background goes back to the same look ClearEmailInfo uses,
            // and collecting is disabled.
            GoodsBtn.SetActive(false);
            Helper.SetBtnSprite(GetBtnBg, EBTN_TYPE.BTN_BULE, true);
            bCanGet = false;
        }
	}
	/// <summary>
	/// Called by the drag control when the first visible index changes; it routes the new index to
	/// whichever tab is active.
	/// </summary>
	public override void OnUpdatePage(int index)
	{
		if (CurPanel == 1)
		{
			ShowEmailPage(index);
		}
		else if (CurPanel == 2)
		{
			ShowFrendPage(index);
		}
	}
	/// <summary>
	/// Refills all 24 slots from data index `index` onward; for example, index 5 with 10 mails
	/// fills slots 0-4 with mails 5-9 and hides slots 5-23.
	/// </summary>
	void ShowEmailPage(int index)
	{
		EmailBeginIndex = index;
		for (int i = 0; i < MaxItemNum; ++i)
		{
			if (index < DataManager.Instance.EmailList.Count)
			{
				EmailList[i].Check.gameObject.SetActive(true);
				if (DataManager.Instance.EmailList[index].nState == 2)
				{
					EmailList[i].StateIcon.spriteName = "Icon_0061";
				}
				else
				{
					EmailList[i].StateIcon.spriteName = "Icon_0060";
				}
				// The row keeps its check mark only if it now shows the mail in the detail area,
				// since rows are reused for different mails while paging.
				EmailList[i].EmailID = DataManager.Instance.EmailList[index].mailid;
				if (EmailList[i].EmailID == CurReadEmailID)
				{
					EmailList[i].Check.isChecked = true;
				}
				else
				{
					EmailList[i].Check.isChecked = false;
				}
				EmailList[i].NameLabel.text = DataManager.Instance.EmailList[index].GetSendName();
				if (DataManager.Instance.EmailList[index].titlestrid != 0)
				{
					EmailList[i].TitelLabel.text = DataManager.Instance.GetString(DataManager.Instance.EmailList[index].titlestrid, DataManager.Instance.EmailList[index].sztitle);
				}
				else
				{
					EmailList[i].TitelLabel.text = DataManager.Instance.EmailList[index].sztitle;
				}
				string title = EmailList[i].TitelLabel.text;
				MySingleton<Helper>.Instance.CheckWords(title, out title);
				EmailList[i].TitelLabel.text = title;
				if (DataManager.Instance.EmailList[index].accessory == 1)
				{
					EmailList[i].Sp.SetActive(true);
				}
				else
				{
					EmailList[i].Sp.SetActive(false);
				}
				EmailInfo h = EmailList[i];
				h.EmailID = DataManager.Instance.EmailList[index].mailid;
				EmailList[i] = h;
				++index;
			}
			else
			{
				// Hidden slots get id 0 so that id lookups in SetEmailInfo, UpDateEmail and
				// RemoveGoods cannot match a stale row.
				EmailList[i].Check.gameObject.SetActive(false);
				EmailList[i].EmailID = 0;
			}	
		}
		// Asks the grid to lay out the rows again, then resets the drag control's items to fit the
		// refilled rows.
		ReadGrid.repositionNow = true;
        ReadDrag.ReSetItem();
	}
	/// <summary>
	/// Rebuilds the inbox from the start of the list; when bchose is true it also requests the
	/// content of the first mail and checks slot 0.
	/// </summary>
	public void InitEmail(bool bchose)
	{
		// Runs before the bShow test, so the button backgrounds follow the mail count even while
		// the window is hidden.
		ChangeBtnBg();
	    if( !bShow )
	    {
	        return;
	    }
        // ClearEmailInfo already empties these labels; the bchose branch repeats that and hides
        // the goods button.
        ClearEmailInfo();
        if (bchose)
        {
            R_TimeLabel.text = R_DescLabel.text = R_TitelLable.text = R_NameLabel.text = string.Empty;
			GoodsBtn.SetActive(false);
        }
        // With no more mails than slots, every mail gets a row and the leftover slots are hidden.
        // With more mails, only the first 24 are drawn and the rest are reached by paging.
        if (DataManager.Instance.EmailList.Count <= EmailList.Count)
        {
			for (int i = 0; i < DataManager.Instance.EmailList.Count; ++i)
			{
				EmailList[i].Check.gameObject.SetActive(true);
				if (DataManager.Instance.EmailList[i].nState == 2)
				{
                    EmailList[i].StateIcon.spriteName = "Icon_0061";
				}
				else
				{
					EmailList[i].StateIcon.spriteName = "Icon_0060";
				}
				EmailList[i].EmailID = DataManager.Instance.EmailList[i].mailid;
				EmailList[i].NameLabel.text = DataManager.Instance.EmailList[i].GetSendName();
				string title = string.Empty;
				if (DataManager.Instance.EmailList[i].titlestrid != 0)
				{
					title = DataManager.Instance.GetString(DataManager.Instance.EmailList[i].titlestrid, DataManager.Instance.EmailList[i].sztitle);
				}
				else
				{
					title = DataManager.Instance.EmailList[i].sztitle;
				}
				MySingleton<Helper>.Instance.CheckWords(title, out title);
				EmailList[i].TitelLabel.text = title;
				if (DataManager.Instance.EmailList[i].accessory == 1)
				{
					EmailList[i].Sp.SetActive(true);
				}
				else
				{
					EmailList[i].Sp.SetActive(false);
				}
			}
			for (int j = DataManager.Instance.EmailList.Count; j < EmailList.Count; ++j)
			{
				EmailList[j].Check.gameObject.SetActive(false);
			}
        }
        else if (DataManager.Instance.EmailList.Count > EmailList.Count)
        {
            // In this branch every slot is filled from the first MaxItemNum mails; paging later
            // shifts them through ShowEmailPage.
            int num = 0;
            for (int i = 0; i < EmailList.Count; ++i)
            {
				num++;
				EmailList[i].Check.gameObject.SetActive(true);
				if (DataManager.Instance.EmailList[i].nState == 2)
				{
                    EmailList[i].StateIcon.spriteName = "Icon_0061";
				}
				else
				{
					EmailList[i].StateIcon.spriteName = "Icon_0060";
				}
				EmailList[i].EmailID = DataManager.Instance.EmailList[i].mailid;
				EmailList[i].NameLabel.text = DataManager.Instance.EmailList[i].GetSendName();
				string title = string.Empty;
				if (DataManager.Instance.EmailList[i].titlestrid != 0)
				{
					title = DataManager.Instance.GetString(DataManager.Instance.EmailList[i].titlestrid, DataManager.Instance.EmailList[i].sztitle);
				}
				else
				{
					title = DataManager.Instance.EmailList[i].sztitle;
				}
				MySingleton<Helper>.Instance.CheckWords(title, out title);
				EmailList[i].TitelLabel.text = title;
				if (DataManager.Instance.EmailList[i].accessory == 1)
				{
					EmailList[i].Sp.SetActive(true);
				}
				else
				{
					EmailList[i].Sp.SetActive(false);
				}
            }
        }
        // The first mail's content is requested only if the list is non-empty, so an empty inbox
        // sends nothing.
        if (bchose && DataManager.Instance.EmailList.Count != 0)
        {
            MSGC2S_MAILRECORD_REQUEST msg = new MSGC2S_MAILRECORD_REQUEST();
            msg.mailid = DataManager.Instance.EmailList[0].mailid;
            if (DataManager.Instance.EmailList[0].mailid == 0)
            {
                Helper.LogError("Email Id Is 0");
            }
            NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
			EmailList[0].Check.isChecked = true;
        }
		ReadGrid.repositionNow = true;
        // Tells the drag control the total count and the page size of 6, starting at index 0,
        // which matches the slots just drawn from the start.
        ReadDrag.Init(DataManager.Instance.EmailList.Count,EmailPageItemNum,0);
        // Shows a localised prefix followed by the total number of mails, not the number visible.
        R_NumLabel.text = DataManager.Instance.GetString(100155) + DataManager.Instance.EmailList.Count.ToString();
	}
	/// <summary>
	/// Server notice that a mail was removed; this assumes DataManager's list has already dropped
	/// it, since the page is redrawn from that list.
	/// </summary>
	public void DeleteOne(UInt32 emalid)
	{
	    if( !bShow )
	    {
	        return;
	    }
        // If the removed mail was being read, the detail area is cleared and the total count label
        // refreshed.
        if (CurReadEmailID == emalid)
        {
            R_NumLabel.text = DataManager.Instance.GetString(100155) + DataManager.Instance.EmailList.Count.ToString();
            ClearEmailInfo();
        }
        // While scrolled, the offset moves back by one and the drag control's count drops by one,
        // so the page stays filled after the list shrinks.
        if (EmailBeginIndex > 0)
        {
            EmailBeginIndex--;
            ReadDrag.OnUpdateCount(-1);
        }
        bool bSend = false;
        // Notes whether the removed mail sat in slot 0 before the redraw, so the mail that
        // replaces it there can be opened automatically.
        if (EmailList.Count > 1 && EmailList[0].EmailID == emalid)
        {
            bSend = true;
        }
        // The redraw can move a different mail into slot 0, which is the one requested below.
        ShowEmailPage(EmailBeginIndex);
        // A slot-0 id of 0 means the page is now empty, so no request is sent.
        if (bSend && EmailList.Count > 0 && EmailList[0].EmailID != 0)
        {
            MSGC2S_MAILRECORD_REQUEST msg = new MSGC2S_MAILRECORD_REQUEST();
            msg.mailid = EmailList[0].EmailID;
            NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            EmailList[0].Check.isChecked = true;
        }
		ChangeBtnBg();

	}
	/// <summary>
	/// Server notice of a new mail: redraws the page at the current offset and raises the drag
	/// control's count by one.
	/// </summary>
	public void AddEmail()
	{
	    if( !bShow )
	    {
	        return;
	    }
        ShowEmailPage(EmailBeginIndex);
        // The count changes by exactly one, so this expects one call per added mail.
        ReadDrag.OnUpdateCount(1);
        ChangeBtnBg();
	}
	/// <summary>
	/// Called after an attachment is collected: if it came from the mail in view, the goods button
	/// and the row's attachment marker are hidden. The button backgrounds are refreshed in every
	/// case.
	/// </summary>
	public void RemoveGoods(UInt32 emailid)
	{
		if (CurReadEmailID == emailid && bInit)
		{
			showgoods = null;
			GoodsBtn.gameObject.SetActive(false);
            // Creates a tip that names this window and index 1; OnMessageBox answers OK on index 1
            // by deleting the current mail.
            UIManager.Instance.CreateTip(false, 1, DataManager.Instance.GetString(100284),this);
			for (int i = 0; i < EmailList.Count; ++i)
			{
				if (EmailList[i].EmailID == emailid)
				{
					EmailList[i].Sp.SetActive(false);
					break;
				}
			}
		}
		ChangeBtnBg();
	}
	/// <summary>
	/// Server status change for one mail: only the matching visible row is repainted, readflag 2
	/// choosing the same sprite as nState 2 and accessory 1 showing the attachment marker.
	/// </summary>
	public void UpDateEmail(MSGS2C_MAILRECORD_UPDATE msg)
	{
        for (int i = 0; i < EmailList.Count; ++i)
        {
            if (EmailList[i].EmailID == msg.mailid)
            {
                if (msg.readflag == 2)
                {
                    EmailList[i].StateIcon.spriteName = "Icon_0061";
                }
                else
                {
                    EmailList[i].StateIcon.spriteName = "Icon_0060";
                }
                if (msg.accessory == 1)
                {
                    EmailList[i].Sp.SetActive(true);
                }
                else
                {
                    EmailList[i].Sp.SetActive(false);
                }
                break;
            }
        }
		ChangeBtnBg();
	}
	/// <summary>
	/// All three delete buttons get the extra true argument when the list is empty and the red
	/// style otherwise, matching the checks that skip delete requests on an empty list.
	/// </summary>
	public void ChangeBtnBg()
	{
		if (DataManager.Instance.EmailList.Count == 0)
		{
			Helper.SetBtnSprite(DeletBtnBg, EBTN_TYPE.BTN_BULE, true);
			Helper.SetBtnSprite(DeletAllBtnBg, EBTN_TYPE.BTN_BULE, true);
			Helper.SetBtnSprite(DeletMailBtnBg, EBTN_TYPE.BTN_BULE, true);
		}
		else
		{
			Helper.SetBtnSprite(DeletBtnBg, EBTN_TYPE.BTN_RED);
			Helper.SetBtnSprite(DeletAllBtnBg, EBTN_TYPE.BTN_RED);
			Helper.SetBtnSprite(DeletMailBtnBg, EBTN_TYPE.BTN_RED);
		}
	}
	/// <summary>
	/// Fills the friend rows from the start of the list after clearing the compose inputs, then
	/// sets the drag control up for 8 rows per page.
	/// </summary>
	void InitFrend()
	{
		ClearWrite();
        // The same split as in InitEmail: more friends than 32 rows means only the first 32 are
        // drawn until paging.
        if (DataManager.Instance.FriendList.Count <= FrendList.Count)
        {
			for (int i = 0; i < DataManager.Instance.FriendList.Count; ++i)
			{
				FrendList[i].Check.gameObject.SetActive(true);
				FrendList[i].PlayerID = DataManager.Instance.FriendList[i].id;
                FrendList[i].Check.isChecked = false;
                FrendList[i].NameLabel.text = DataManager.Instance.FriendList[i].szName;
                FrendList[i].LevelLabel.text = DataManager.Instance.FriendList[i].level.ToString() + DataManager.Instance.GetString(100021);
				// The job text is a localised string whose id is 90003 plus the occupation value;
				// ShowFrendPage uses GetOccString and an "LV." prefix instead.
				FrendList[i].OccLabel.text = DataManager.Instance.GetString(90003+DataManager.Instance.FriendList[i].occupation);
				if (DataManager.Instance.FriendList[i].bLine == 0)
				{//对方不在线
					FrendList[i].LineLabel.text = DataManager.Instance.GetString(100157);
				}
				else
				{
					FrendList[i].LineLabel.text = DataManager.Instance.GetString(100156);
				}
			}
			// Unused friend slots are hidden; unlike the mail slots, their ids are left as they
			// were.
			for (int j = DataManager.Instance.FriendList.Count; j < FrendList.Count; ++j)
			{
				FrendList[j].Check.gameObject.SetActive(false);
			}
        }
        else if (DataManager.Instance.FriendList.Count > FrendList.Count)
        {
			for (int i = 0; i < FrendList.Count; ++i)
			{
				FrendList[i].Check.gameObject.SetActive(true);
                FrendList[i].Check.isChecked = false;
				FrendList[i].PlayerID = DataManager.Instance.FriendList[i].id;
				FrendList[i].NameLabel.text = DataManager.Instance.FriendList[i].szName;
				FrendList[i].LevelLabel.text = DataManager.Instance.FriendList[i].level.ToString() + DataManager.Instance.GetString(100021);
				FrendList[i].OccLabel.text = DataManager.Instance.GetString(90003+DataManager.Instance.FriendList[i].occupation);
				if (DataManager.Instance.FriendList[i].bLine == 0)
				{//对方不在线
					FrendList[i].LineLabel.text = DataManager.Instance.GetString(100157);
				}
				else
				{
					FrendList[i].LineLabel.text = DataManager.Instance.GetString(100156);
				}
			}
        }
        // Index 0 matches the rows just drawn from the start of the list.
        WriteDrag.Init(DataManager.Instance.FriendList.Count, FrendPageItemNum,0);
	}
	/// <summary>
	/// Paging version of the friend fill: slot i shows friend index + i, and slots past the end of
	/// the list are hidden.
	/// </summary>
	void ShowFrendPage(int index)
	{
		FrendBeginIndex = index;
		for (int i = 0; i < MaxFrendItemNum; ++i)
		{
			if (index < DataManager.Instance.FriendList.Count)
			{
				FrendList[i].Check.isChecked = false;
				FrendList[i].Check.gameObject.SetActive(true);
				FrendList[i].PlayerID = DataManager.Instance.FriendList[index].id;
				FrendList[i].NameLabel.text = DataManager.Instance.FriendList[index].szName;
				// Paging formats the level and job differently from InitFrend, so the same friend
				// can be labelled differently before and after scrolling.
				FrendList[i].LevelLabel.text = "LV." + DataManager.Instance.FriendList[index].level;
				FrendList[i].OccLabel.text = DataManager.Instance.GetOccString((byte)DataManager.Instance.FriendList[index].occupation);
				if (DataManager.Instance.FriendList[index].bLine != 0)
				{
                    FrendList[i].LineLabel.text = DataManager.Instance.GetString(100156);
				}
				else
				{
					FrendList[i].LineLabel.text = DataManager.Instance.GetString(100157);
				}
				++index;
			}
			else
			{
				FrendList[i].Check.gameObject.SetActive(false);
			}
		}
		WriteDrag.ReSetItem();
	}
	/// <summary>
	/// Empties only the three compose inputs; the limit label is reset only by InitCompent.
	/// </summary>
	public void ClearWrite()
	{
        NameInput.text = TitelInput.text = DescInput.text = string.Empty;
	}

	public override EUIType GetUIType()
	{
		return EUIType.UIEmail;
	}

    /// <summary>
    /// Reply to the tip that RemoveGoods creates: OK with index 1 sends a single delete for
    /// whatever CurReadEmailID holds at the time of the click.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
	    switch( btnType )
	    {
	    case EBtnType.OK:
	            {
	                if( index == 1 )
	                {
                        MSGC2S_MAILRECORD_DELQUEST msg = new MSGC2S_MAILRECORD_DELQUEST();
                        msg.delType = 3;
                        msg.mailid = CurReadEmailID;
                        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
	                }
	                break;
	            }
		}
	}
}
