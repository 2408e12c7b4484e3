/*
 * Lists families from DataManager.tradeInfoList in 28 reusable rows, with a detail pane for one
 * family and a create-family form. Show picks one of two modes: 0 for the family panel and 1 for
 * the family war panel. Clicking a row asks the server for that family's details, which are
 * applied by ShowTradeDetail. Paging through OnUpdatePage re-sorts the list and refills the rows
 * from a start index. Every public entry point returns early unless IsShow is set, so server
 * replies that arrive after Hide change nothing.
 */
using UnityEngine;

public class UITradeList : UIController {

	bool bInit = false;
	bool IsShow = false;

	UIDragControl pageDrag;

	GameObject objCreat;
	GameObject ObjItem;
	UIGrid Grid;

	/// <summary>
	/// A fixed pool built once in InitCompnent; showPage fills it from an offset and hides the rows
	/// it does not need.
	/// </summary>
	Item_TradeList[] ItemTrades = new Item_TradeList[28];

	UIInput inputTradeName;
	UILabel labMoney;

	UILabel labCamp;//阵营显示
	GameObject sprCampBlue;
	GameObject sprCampRed;
	UILabel labCampDis;// 军团说明

	/// <summary>
	/// The id of the family in the detail pane; 0 means none has been shown, and then no join
	/// request is sent.
	/// </summary>
	uint curShowTID;
	UILabel labName;
	UILabel labBoss;
	UILabel labLv;
	UILabel labNums;
	UILabel labNotice;

	UILabel labRank;

	UILabel labMyTradeRank;

	UILabel labBtn1;
	GameObject objGoIn;

	void InitCompnent()
	{
		if(bInit)
			return;
		bInit = true;

		pageDrag = transform.Find("TradeListPanel").GetComponent<UIDragControl>();
		UnityEngine.Transform traGird = pageDrag.transform.FindChild("Grid");
		objCreat = transform.FindChild("CreateTrade").gameObject;
		inputTradeName = objCreat.transform.FindChild("Input_TradeName").GetComponent<UIInput>();
		labMoney = objCreat.transform.FindChild("Label_Money").GetComponent<UILabel>();
		labCamp = objCreat.transform.FindChild("Label_Camp").GetComponent<UILabel>();
		sprCampBlue = objCreat.transform.FindChild("Sprit_CampIcon").gameObject;
		sprCampRed = objCreat.transform.FindChild("Sprit_CampIconRed").gameObject;
		labCampDis = objCreat.transform.FindChild("Label_Camp_dis").GetComponent<UILabel>();

		Transform traDetail = transform.FindChild("TradeDetail");
		labName = traDetail.FindChild("Label_Name").GetComponent<UILabel>();
		labBoss = traDetail.FindChild("Label_Boss").GetComponent<UILabel>();
		labLv = traDetail.FindChild("Label_LV").GetComponent<UILabel>();
		labNums = traDetail.FindChild("Label_PNum").GetComponent<UILabel>();
		labNotice = traDetail.FindChild("Label_Notice").GetComponent<UILabel>();

		labBtn1 = transform.Find("Btn_01/Label").GetComponent<UILabel>();
		labMyTradeRank = transform.FindChild("Label_MyTradeRank").GetComponent<UILabel>();
		objGoIn = traDetail.FindChild("Btn_GoIn").gameObject;

		ObjItem = pageDrag.transform.FindChild("Grid/Item_Trade").gameObject;
		Grid = pageDrag.transform.FindChild("Grid").GetComponent<UIGrid>();
		// The template is made inactive before cloning, so clones start inactive until showPage
		// turns them on. Each clone's name ends in IntToString(i,2), which OnUIEvent parses back
		// into an array index.
		ObjItem.SetActive(false);
		for (int i = 1; i <= 28; i++)
		{
			GameObject goItem = (GameObject)GameObject.Instantiate(ObjItem);
			goItem.transform.parent = Grid.transform;
			goItem.transform.localPosition = Vector3.zero;
			goItem.transform.localScale = Vector3.one;
			goItem.name = "Item_Trade" + Helper.IntToString(i,2);
			ItemTrades[i-1] = goItem.GetComponent<Item_TradeList>();
		}

	}

	public void ShowTradeDetail(MSGS2C_FAMILY_QUESTFAMILYINFO msgInfo)
	{
		if(!IsShow)
			return;

		labBoss.text = msgInfo.szLeaderName;
		labLv.text = msgInfo.level.ToString();
		labName.text = msgInfo.familyName;
		labNums .text = msgInfo.count.ToString() + " / " + msgInfo.maxCount.ToString();
		labNotice.text = msgInfo.szFamilyNotice;
		
		curShowTID = msgInfo.unFamilyID;
	}

	void SendQuestTrade(uint id)
	{
		MSGC2S_QUESTFAMILYINFO msgGet = new MSGC2S_QUESTFAMILYINFO();
		msgGet.familyid = id;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgGet));
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		if(name.StartsWith("Item_Trade"))
		{
			if(envent != EUIEvent.OnClick)
				return;
			// The name suffix is the 1-based row number, so a suffix that parses to 5 selects
			// ItemTrades[4].
			int iclick = int.Parse(name.Replace("Item_Trade",string.Empty));

			uint tradeId;

			tradeId = ItemTrades[iclick-1].GetTradeID();

			// A row with id 0 sends no detail request.
			if(tradeId < 1)
				return;

			SendQuestTrade(tradeId);
			return;
		}

		switch(name)
		{
		case "Btn_CancelCreate":
			objCreat.SetActive(false);
			break;
		case "Btn_Create":
			SendCreateTrade();
			break;
		case "Btn_01":
			// In war mode this sends a create query, and OpenCreate shows the form. In family mode
			// it switches the UI to trade panel type 0.
			if(wShow == 1)
			{
				MSGC2S_FAMILY_CREATE_QUERY msg = new MSGC2S_FAMILY_CREATE_QUERY();
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
			}
			else
				UnitySingleton<UIManager>.Instance.ShowTradeInType(0);
			break;
		case "Btn_GoIn":// 军团面板
		case "Btn_GoBack":// 军团战面板
			// Both buttons share this handler. Mode 0 switches panels, and mode 1 asks to join the
			// family now shown in the detail pane.
			if(wShow == 0)
				UnitySingleton<UIManager>.Instance.ShowTradeInType(0);
			else if(curShowTID != 0)
			{
				MSGC2S_FAMILY_JOIN msgJoin = new MSGC2S_FAMILY_JOIN();
				msgJoin.familyID = curShowTID;
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgJoin));
			}
			break;
		}
	}

	void SendCreateTrade()
	{
		// The limit is measured in bytes of CONST.MyEncoding, not characters, so multi-byte
		// characters use more of the 24. Empty text is 0 bytes and is caught by the next check.
		if(CONST.MyEncoding.GetByteCount(inputTradeName.text) > 24)
		{
			UnitySingleton<UIManager>.Instance.CreateTip(true,90024);
			return;
		}
		if(string.IsNullOrEmpty(inputTradeName.text))
		{
			UnitySingleton<UIManager>.Instance.CreateTip(true,90025);
			return;
		}
		string strOutWord = string.Empty;
		// Text that fails either the special-character check or the word check is rejected with
		// tip 100348, and nothing is sent.
		if(MySingleton<Helper>.Instance.CheckStrSpecial(inputTradeName.text)
		   ||MySingleton<Helper>.Instance.CheckWords(inputTradeName.text,out strOutWord))
		{
			UnitySingleton<UIManager>.Instance.CreateTip(true,100348);
			return;
		}

		MSGC2S_FAMILY_CREATE msgCree = new MSGC2S_FAMILY_CREATE();
		msgCree.szFamilyName = inputTradeName.text;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgCree));
	}

	public void CloseCreate()
	{
		if(!IsShow)
			return;

		objCreat.SetActive(false);
		Hide();
	}

	public void OpenCreate(MSGS2C_FAMILY_CREATEFAMILYQUERY creatM)
	{
		if(!IsShow)
			return;

		objCreat.SetActive(true);

		labMoney.text = creatM.gold.ToString();
		inputTradeName.text = string.Empty;
		// 1-红 2-蓝
		sprCampBlue.SetActive(false);
		sprCampRed.SetActive(false);
		int camp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp;
		// Camp 0 blanks the camp label but leaves labCampDis as it was. Any camp other than 1 or 2
		// leaves both icons hidden.
		if(camp == 0)
		{
			labCamp.text = string.Empty;
		}
		else if(camp > 0)
		{
			if(camp == 1)
			{
				labCamp.text = UnitySingleton<DataManager>.Instance.GetString(100194);
				sprCampRed.SetActive(true);
				labCampDis.text = UnitySingleton<DataManager>.Instance.GetString(115046);
			}
			else if(camp == 2)
			{
				labCamp.text = UnitySingleton<DataManager>.Instance.GetString(100195);
				sprCampBlue.SetActive(true);
				labCampDis.text = UnitySingleton<DataManager>.Instance.GetString(115047);
			}
		}
	}

	/// <summary>
	/// 改变按钮显示 0.军团 1.军团战
	/// </summary>
	int wShow;
	public void Show(int showT)
	{
		if(IsShow)
			return;
		
		wShow = showT;
		InitCompnent();
		IsShow = true;
		gameObject.SetActive(true);

		if(wShow == 0)
		{
			objGoIn.SetActive(false);
			// Ranks above 100 are shown as "100+".
			if(UnitySingleton<DataManager>.Instance.MyTradeInfo.rank > 100)
				labMyTradeRank.text = UnitySingleton<DataManager>.Instance.GetString(110231) + "100+";
			else
				labMyTradeRank.text = UnitySingleton<DataManager>.Instance.GetString(110231) + UnitySingleton<DataManager>.Instance.MyTradeInfo.rank.ToString();
			labBtn1.text = UnitySingleton<DataManager>.Instance.GetString(110229);
		}
		else if(wShow == 1)
		{
			objGoIn.SetActive(true);
			labMyTradeRank.text = string.Empty;
			labBtn1.text = labBtn1.text = UnitySingleton<DataManager>.Instance.GetString(110230);
		}

		// Each Show starts at the first page.
		showPage(0);
	}

	/// <summary>
	/// Compares the trade by rank. 按积分排序
	/// </summary>
	/// <returns>The trade by rank.</returns>
	/// <param name="tA">T.</param>
	/// <param name="tB">T.</param>
	int CompareTradeByRank(TradeInfo tA,TradeInfo tB)
	{
		if(tA.rank < tB.rank)
			return -1;
		return 1;
	}
	/// <summary>
	/// _s the sort trase list.
	/// 满员军团排在后
	/// 按积分排序
	/// </summary>
	/// <returns>The sort trase list.</returns>
	/// <param name="tA">T.</param>
	/// <param name="tB">T.</param>
	int _SortTradeList(TradeInfo tA,TradeInfo tB)
	{
		// Families that still have room come before full ones, and each group is in ascending
		// rank. For example, A with rank 3 that is full and B with rank 7 that has room sort as B
		// before A.
		if(tA.number < tA.maxnumber && tB.number < tB.maxnumber)
		{
			if(tA.rank < tB.rank)
				return -1;
			return 1;
		}
		else if(tA.number < tA.maxnumber && tB.number >= tB.maxnumber)
		{
			return -1;
		}
		else if(tA.number >= tA.maxnumber && tB.number < tB.maxnumber)
		{
			return 1;
		}
		if(tA.rank < tB.rank)
			return -1;
		return 1;
	}

	public void UpdateTradeJoin(MSGS2C_FAMILY_JOIN_RET qtr)
	{
		if(!IsShow)
			return;
		for (int i = 0; i < 28; i++) {
			if(ItemTrades[i].GetTradeID() == qtr.familyID)
			{
				// Only the row already showing this family is refreshed, using the tradeListIndex
				// entry keyed by its id.
				ItemTrades[i].SetData(UnitySingleton<DataManager>.Instance.tradeListIndex[qtr.familyID]);
				break;
			}
		}
	}

	public void UpdateTradeList()
	{
		if(!IsShow)
			return;
		showPage(0);
	}

	void showPage(int startNum)
	{
		// The list is sorted on every page change, so rows always follow the current data.
		UnitySingleton<DataManager>.Instance.tradeInfoList.Sort(_SortTradeList);
		if(startNum < 0)
			startNum = 0;
		for (int i = 0; i < 28; i++) {

			//防止越界
			if(startNum + i < UnitySingleton<DataManager>.Instance.tradeInfoList.Count)
			{
				ItemTrades[i].gameObject.SetActive(true);
				ItemTrades[i].SetData(UnitySingleton<DataManager>.Instance.tradeInfoList[startNum + i]);
			}
			else
			{
				ItemTrades[i].Clear();
				ItemTrades[i].gameObject.SetActive(false);
			}
		}
		// This requests details for the first row on the page, the one at offset startNum, so the
		// detail pane follows the page.
		if(UnitySingleton<DataManager>.Instance.tradeInfoList.Count > 0)
			SendQuestTrade(ItemTrades[0].GetTradeID());

		Grid.repositionNow = true;
		// pageDrag is given the total count and the current start index to lay out paging.
		pageDrag.Init(UnitySingleton<DataManager>.Instance.tradeInfoList.Count,7,startNum);
		pageDrag.ReSetItem();
	}

	public override void OnUpdatePage (int index)
	{
		showPage(index);
	}

	public void Hide()
	{
		if(!IsShow)
			return;
		// IsShow is cleared first, so the update methods ignore any later server replies.
		IsShow = false;
		objCreat.SetActive(false);
		gameObject.SetActive(false);
	}
}
