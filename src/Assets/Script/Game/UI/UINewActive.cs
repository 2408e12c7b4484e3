/*
 * Activity list window. The first Show builds one ActiveItem row per Type 1 activity in
 * DataManager.ActivitiesInfo. Each Show then refills those rows in one of two modes. "Usable"
 * keeps only activities that the player's level allows, that are open (BInTime == 2) and that no
 * country state excludes. "All" lists every row. Picking a row routes through GetInfo to SetInfo,
 * which fills the detail pane and sets curShowActiveId, and JoinActive acts on that id.
 * CheckActiveEffct is called from outside and rebuilds ids and ActivedVar, which ShowLableTrue
 * then reads to decide the bubble text on each row. A clock label is seeded from server UTC time
 * and then advances locally once per second.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
/// <summary>
/// 活动UILogic
/// </summary>
/// 
public class UINewActive : UIWindow
{
    bool bInit = false;

    UIDragControl uiDragControl;//拖拽控件

    UIGrid uiGrid;//Grid
    UILabel inforLable_;
    UILabel rewardLable_;
    UILabel tipLable_;
    UILabel activeName;//活动名称
    UISlicedSprite SprActive;
    Transform onePanel;//双面板切换
    List<ActiveItem> ItemList = new List<ActiveItem>();//活动条目
    ItemQuestRewardGoods[] goodsItem = new ItemQuestRewardGoods[5];//单个活动奖励
    Vector3 GridPos;//原始位置
    GameObject Table;//内容
    GameObject activeObj;//活动条目预设
    UICheckbox useActiveCheck;//可用活动
    int curShowActiveId;//当前活动条目显示的活动
    /// <summary>
    /// Selects which ShowActiveType branch last filled ItemList; clicking a check box rebuilds the
    /// rows only when this value changes.
    /// </summary>
    int curType = 1;//1为可用活动2为全部活动

    /// <summary>
    /// Ids of activities that are open and carry a nonzero CountryStateValue; CheckActiveEffct
    /// rebuilds it and BShowActiveVar reads it.
    /// </summary>
    Dictionary<int, int> ActivedVar = new Dictionary<int, int>();

    private bool bShow;//是否显示条目脉冲效果

    /// <summary>
    /// Number of rows that usable mode filled. DynammicShowActive searches only this many rows.
    /// </summary>
    private int ActNum;

    /// <summary>
    /// Count of open, tip-needing activities without a country state, as found by the last
    /// CheckActiveEffct call.
    /// </summary>
    private int needCount;

	UILabel CurTimeLable;

	DateTime dt;
	int second=0;
	int minute=0;
	int hour=0;
	private void InitCompent()
	{
		if (!bInit)
		{
			// Everything in this block runs only on the first Show. The row list is therefore
			// built once from the activity list as it was at that moment.
			uiDragControl = transform.FindChild("TwoPanel").GetComponent<UIDragControl>();
			Table = transform.Find("OnePanel/Table").gameObject;
			inforLable_ = Table.transform.FindChild("LabelIntroduce1").GetComponent<UILabel>();
			rewardLable_ = Table.transform.FindChild("LabelReward1").GetComponent<UILabel>();
			tipLable_ = Table.transform.FindChild("LabeTips1").GetComponent<UILabel>();
			activeName = transform.FindChild("background/LabeName_").GetComponent<UILabel>();
			SprActive = transform.FindChild("background/SprName_").GetComponent<UISlicedSprite>();

			useActiveCheck = transform.FindChild("UsableActiveCheck").GetComponent<UICheckbox>();
			uiGrid = transform.Find("TwoPanel/Grid").GetComponent<UIGrid>();
			activeObj = uiGrid.transform.FindChild("Spr_Active").gameObject;
			CurTimeLable = transform.FindChild("CurTime").GetComponent<UILabel>();
			//初始化奖励物品
			for (int i = 0; i < 5; i++)
			{
				goodsItem[i] = Table.transform.FindChild("Goods/goods" + i).GetComponent<ItemQuestRewardGoods>();
				goodsItem[i].gameObject.SetActive(false);
			}
			bInit = true;
			//获取Grid原始位置
			GridPos = uiGrid.transform.localPosition;

			InitLis();
		}
		// Needs at least one row from InitLis. This pre-checks the first row on every Show before
		// ShowActiveType picks again.
		ItemList[0].Check.isChecked = true;
		ActNum = 0;
		// Copies the server clock into separate h/m/s fields; from here on ShowTime advances them
		// without asking the server again.
		dt = Helper.GetServerUTCTime();
		minute=dt.Minute;
		second=dt.Second;
		hour=dt.Hour;
		CurTimeLable.text=string.Format("{0:00}:{1:00}:{2:00}",hour,minute,second);

	}

	/// <summary>
	/// 界面显示
	/// </summary>
	public override void Show()
	{
		InitCompent();
			ShowActiveType(1);
		UnitySingleton<UIManager>.Instance.CountryActiveState();
		ShowLableTrue();
		useActiveCheck.isChecked = true;
		// The first tick is delayed by second/60 seconds, for example 0.5 s when second is 30, and
		// then repeats every second. Hide cancels it.
		InvokeRepeating("ShowTime",second/60f, 1);

		base.Show();
	}

	/// <summary>
	/// 界面类型
	/// </summary>
	/// <returns></returns>
	public override EUIType GetUIType()
	{
		return EUIType.UIActivies;
	}
	public override void Hide()
	{
		ShowLableFalse();
		CancelInvoke("ShowTime");
		base.Hide();
	}
	void ShowTime()
	{
		// Carries seconds into minutes and minutes into hours, and wraps the hour at 24. Example:
		// 23:59:59 becomes 00:00:00.
		second+=1;
		if(second>=60)
		{
			minute+=1;
			second=0;
			if(minute>=60)
			{
				hour+=1;
				minute=0;
				if(hour>=24)
				{
					hour=0;
				}
			}

		}
		CurTimeLable.text=string.Format("{0:00}:{1:00}:{2:00}",hour,minute,second);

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

	private void _OnClik(string name)
	{
		
		// Row objects are named "Spr_Active" plus a suffix from InitLis, and that suffix is parsed
		// back as the ItemList index. An object named "Spr_Active" alone has an empty suffix, and
		// the method returns before parsing it.
		if (name.StartsWith("Spr_Active"))
		{
			if (name.Replace("Spr_Active", string.Empty).Equals(string.Empty)) return;
			int index = int.Parse(name.Replace("Spr_Active", string.Empty));
			ItemList[index].Check.isChecked = true;
			GetInfo(ItemList[index].activeid);
		}
		switch (name)
		{
			case "ALLActiveCheck"://全部活动
				if (curType != 2)
				{
					// The bubbles are cleared and redrawn because the rows now hold different
					// activities.
					ShowActiveType(2);
					ShowLableFalse();
					ShowLableTrue();
				}
				break;
			case "UsableActiveCheck"://可用活动
				if (curType != 1)
				{
					ShowActiveType(1);
					ShowLableFalse();
					ShowLableTrue();
				}
				break;
			case "Btn_Close":
				Hide();
				break;
			case "JoinActiveCheck":
				JoinActive();
				break;
		}
	}

	/// <summary>
	/// 前往进行活动 
	/// </summary>
	private void JoinActive()
	{

		// Uses only the first Type 1 activity whose ID equals the shown id. Each check that fails
		// shows a tip and stops, so the level and open-time checks both gate every kind of
		// joining.
		if (curShowActiveId > 0)
		{
			for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
			{
				if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].Type == 1)
				{
					if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID == curShowActiveId)
					{
						int k = PlayerManager.Instance.GetMainPlayer().byLevel;
						int j = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].LevelLimit;
						if (k < j)//判断是否满足等级要求
						{
							UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130407));
							return;
						}
						if (this.BInTime(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i]) != 2)//判断活动是否开启
						{
							UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130406));
							return;
						}
						if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName != null)
						{
							//判断是否为传送
							if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].OpenType == 3)
							{
								if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].BTransfer == 1)
								{
									if (UnitySingleton<SceneManager>.Instance.GetCurMapInfo().MapID != UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].MapId)
									{
										MSGC2S_MISC_CHUANSONG transferMsg = new MSGC2S_MISC_CHUANSONG();
										transferMsg.type = (byte)UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TransferType;
										UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(transferMsg));
										this.Hide();
									}
									else
									{
										if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == 1)
										{
											UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName);
										}
										else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == 2)
										{
											if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName1 != null)
											{
												UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName1);
											}
										}
										else
										{
											UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160121));
										}
										this.Hide();
									}
								}
							}
							else if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].OpenType == 2)
							{
								// OpenType 2 treats TragetName as the name of an INTERFACE_TYPE
								// member. Enum.Parse throws ArgumentException for a name that is
								// not a member.
								INTERFACE_TYPE eType = (INTERFACE_TYPE)Enum.Parse(typeof(INTERFACE_TYPE), UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName);
								UnitySingleton<UIManager>.Instance.OpenUI(eType);
								this.Hide();
							}
							else if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].OpenType == 1)
							{
								// OpenType 1 uses the VIP transport to MapId only when a VIP limit
								// is set and the player meets it. Otherwise the player walks to
								// TragetName.
								int NeedVip = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].VipLimite;
								if (NeedVip > 0)
								{
									if (PlayerManager.Instance.GetMainPlayer().VipLevel >= NeedVip)
									{
										MSGC2S_VIP_FBTRANSPROT VipMsg = new MSGC2S_VIP_FBTRANSPROT();
										VipMsg.nMapID = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].MapId;
										UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(VipMsg));
									}
									else
									{
										UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName);
									}
								}
								else
								{
									UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TragetName);
								}
								this.Hide();
							}
						}
						
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// 条目样式
	/// </summary>
	/// <param name="type"></param>
	private void ShowActiveType(int type)
	{
		ActNum = 0;
		curType = type;
		switch (curType)
		{
			case 1:
				int count_ = 0;
				for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
				{
					// The rows are packed from index 0 in list order, counting only activities
					// that pass the filter. Open activities with BShow 1 and a nonzero
					// CountryStateValue are skipped. Rows past count_ are hidden, so a row's index
					// matches its name only up to count_.
					if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].Type != 1) continue;
					int myLevel = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;
					int needLevel = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].LevelLimit;
					if (myLevel >= needLevel && BInTime(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i]) == 2)
					{
						if(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].BShow==1&&UnitySingleton<UIManager>.Instance.CountryStateValue.ContainsKey(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID)
							&&UnitySingleton<UIManager>.Instance.CountryStateValue[UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID]!=0)
						{
							continue;
						}
						ItemList[count_].SetInfo(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i]);
						ItemList[count_].Check.gameObject.SetActive(true);
						count_++;
						ActNum++;
					}
				}
				for (int i = count_; i < ItemList.Count; i++)
				{
					ItemList[i].Check.gameObject.SetActive(false);
				}
				if (count_ != 0)
				{
					ItemList[0].Check.isChecked = true;
					GetInfo(ItemList[0].activeid);
				}
				break;
			// All mode puts every Type 1 activity back into the rows, up to ItemList.Count, and
			// turns them visible. ActNum stays 0 here, so DynammicShowActive scrolls only after
			// usable mode has run.
			case 2:
				int count = 0;
				for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
				{
					if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].Type != 1) continue;
					if (count >= ItemList.Count) break;
					ItemList[count].SetInfo(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i]);
					ItemList[count].Check.gameObject.SetActive(true);
					count++;
				}
				if (count != 0)
				{
					ItemList[0].Check.isChecked = true;
					GetInfo(ItemList[0].activeid);
				}
				break;
		}
		// Relayouts the grid and springs it back to GridPos, so a rebuilt list always starts
		// scrolled to the top.
		uiGrid.repositionNow = true;
		if( uiGrid.transform.GetComponent<SpringPosition>() == null )
		{
			uiGrid.transform.gameObject.AddComponent<SpringPosition>();
		}
		uiGrid.transform.GetComponent<SpringPosition>().target = GridPos;
		uiDragControl.Init(ItemList.Count, 5, 0);
		uiDragControl.ReSetItem();
	}
	/// <summary>
	/// 初始化条目
	/// </summary>
	private void InitLis()
	{
		if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count != 0)
		{
			int count = 0;
			for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
			{
				if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].Type != 1) continue;
				GameObject obj = (GameObject)Instantiate(activeObj);
				// The suffix of this name is what _OnClik parses back into the row index, so it
				// must stay in step with the order of ItemList.
				obj.name = "Spr_Active" + Helper.IntToString(count, 2);
				obj.transform.parent = uiGrid.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.SetActive(true);
				ActiveItem item = new ActiveItem();
				item.Check = obj.GetComponent<UICheckbox>();
				item.IconName = obj.transform.FindChild("ActiveIcon").GetComponent<UISlicedSprite>();
				item.activeName = obj.transform.FindChild("NameLabel").GetComponent<UILabel>();
				item.levelLable = obj.transform.FindChild("LableContent/LabelLevel").GetComponent<UILabel>();
				item.timeLable = obj.transform.FindChild("LableContent/LabelTime").GetComponent<UILabel>();
				item.numLable = obj.transform.FindChild("LableContent/LabelCount").GetComponent<UILabel>();
				item.openActiveLable = obj.transform.FindChild("Lable").GetComponent<UILabel>();
				item.openActiveLable.gameObject.SetActive(true);
				item.SetInfo(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i]);
				ItemList.Add(item);
				obj = null;
				item = null;
				count++;
			}
			// The detail pane starts on the first activity, matching the row that InitCompent
			// checks afterwards.
			GetInfo(ItemList[0].activeid);
			uiGrid.repositionNow = true;
			if( uiGrid.transform.GetComponent<SpringPosition>() == null )
			{
				uiGrid.transform.gameObject.AddComponent<SpringPosition>();
			}
			uiGrid.transform.GetComponent<SpringPosition>().target = GridPos;
			uiDragControl.Init(ItemList.Count, 5, 0);
			uiDragControl.ReSetItem();
		}
	}
	/// <summary>
	/// 根据ID设置简介与奖励信息
	/// </summary>
	/// <param name="info"></param>
	private void SetInfo(ActiveInfo info)
	{
		//简介
		inforLable_.text = UnitySingleton<DataManager>.Instance.GetString(info.DescIndex);
		tipLable_.text = UnitySingleton<DataManager>.Instance.GetString(info.TipsIndex);
		activeName.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);
		SprActive.spriteName = info.IconName;
		//奖励
		if (info.rewardgoods.goodsitem.Count != 0)
		{
			for (int i = 0; i < info.rewardgoods.goodsitem.Count; i++)
			{
				goodsItem[i].Init(info.rewardgoods.goodsitem[i].Index, UnitySingleton<DataManager>.Instance.GetString(info.rewardgoods.goodsitem[i].GoodsStrIndex));
				goodsItem[i].gameObject.SetActive(true);
			}
			for (int j = info.rewardgoods.goodsitem.Count; j < 5; j++)
			{
				goodsItem[j].ClearInfo();
				goodsItem[j].gameObject.SetActive(false);
			}
		}else
        {
			for (int j = 0; j < 5; j++)
			{
				goodsItem[j].ClearInfo();
				goodsItem[j].gameObject.SetActive(false);
			}
        }
	}
	/// <summary>
	/// 根据ID获取详细简介
	/// </summary>
	/// <param name="id"></param>
	private void GetInfo(int id)
	{
		// First match by ID. An id that matches nothing leaves the pane and curShowActiveId
		// unchanged.
		for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
		{
			if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID == id)
			{
				SetInfo(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i]);
				curShowActiveId = id;
				break;
			}
		}
	}

	/// <summary>
	/// 判断活动知否在开放时间段中
	/// </summary>
	/// <param name="info"></param>
	/// <returns> 1--表示在开启时间内并且不用气泡显示  2 --表示在开启时间内并且用气泡显示  3--表示不在开启时间内</returns>
	private int BInTime(ActiveInfo info)
	{
		// Passes 0 as the second argument; CheckActiveEffct passes 1 when it queries the same
		// helper.
		return MySingleton<Helper>.Instance.BInTime(info, 0);
	}

	/// <summary>
	/// For each activity that needs tips and that the player's level allows, the open state goes to
	/// either the trade-war effect or the right-side indicator. Activities that are open (2) enter
	/// ids and are then split: a nonzero CountryStateValue sends the id to ActivedVar, and anything
	/// else adds to needCount. The method returns true when needCount &gt; 0. Dictionary.Add on
	/// ActivedVar throws if two such entries share an ID. Without a main player every entry is
	/// skipped and the result is false.
	/// </summary>
	public bool CheckActiveEffct()
	{
		needCount = 0;
		ids.Clear();
		ActivedVar.Clear();
		for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
		{
			if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].NeedTips == 1)
			{
				if (PlayerManager.Instance.GetMainPlayer() == null) continue;
				if (PlayerManager.Instance.GetMainPlayer().byLevel < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].LevelLimit) continue;
				int InTime = MySingleton<Helper>.Instance.BInTime(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i], 1);
				if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TradeWar == 1)
				{
					UnitySingleton<UIManager>.Instance.ShowTradeWarEffect(InTime);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.showActiveRight(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i], InTime);
				}
				if(MySingleton<Helper>.Instance.BInTime(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i],1)==2)
				{
					ids[UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID]=1;
					//判断是否为需要显示到国家活动状态条件上的活动如果是则不显示在活动动态图标上
					if(UnitySingleton<UIManager>.Instance.CountryStateValue.ContainsKey(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID)
						&&UnitySingleton<UIManager>.Instance.CountryStateValue[UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID]!=0)
					{
						ActivedVar.Add(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID,1);
					}
					else
					{
						needCount++;
					}
				}
				
			}
		}
		if (needCount == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public bool BShowActiveVar()
	{
		if(ActivedVar.Count>0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	
	Dictionary<int,int> ids = new Dictionary<int,int>();
	/// <summary>
	/// True when the last CheckActiveEffct call found this activity open and needing tips.
	/// </summary>
	public bool NeedShowEffect(int id)
	{
		return ids.ContainsKey(id);
	}
	/// <summary>
	/// Checked by ShowLableTrue; while it is false, every row's bubble stays hidden.
	/// </summary>
	public void SetItemEffect(bool bshow)
	{
		bShow = bshow;
	}
	/// <summary>
	/// Bubble text for each row, in order of priority. A nonzero CountryStateValue uses TimeTips1.
	/// BaoKu 14 with a BaoKuValue of 1 or 2 uses TimeTips2 or TimeTips3. Everything else uses
	/// TimeTips. Any other nonzero BaoKuValue keeps the label's earlier text and still enables it.
	/// </summary>
	void ShowLableTrue()
	{
		for(int i=0;i<ItemList.Count;i++)
		{
			if(bShow)
			{
				if (NeedShowEffect(ItemList[i].activeid))
				{

					if(UnitySingleton<UIManager>.Instance.CountryStateValue.ContainsKey(ItemList[i].activeid)
						&&UnitySingleton<UIManager>.Instance.CountryStateValue[ItemList[i].activeid]!=0)
					{
						ItemList[i].openActiveLable.text=UnitySingleton<DataManager>.Instance.GetString(ItemList[i].TimeTips1);
						
					}
					else if(ItemList[i].BaoKu==14&&UnitySingleton<UIManager>.Instance.BaoKuValue!=0)
					{
						if(UnitySingleton<UIManager>.Instance.BaoKuValue==1)
						{
							ItemList[i].openActiveLable.text=UnitySingleton<DataManager>.Instance.GetString(ItemList[i].TimeTips2);
						}else if(UnitySingleton<UIManager>.Instance.BaoKuValue==2)
						{
							ItemList[i].openActiveLable.text=UnitySingleton<DataManager>.Instance.GetString(ItemList[i].TimeTips3);
						}
					}
					else
					{
						ItemList[i].openActiveLable.text=UnitySingleton<DataManager>.Instance.GetString(ItemList[i].TimeTips);
					}
					ItemList[i].openActiveLable.enabled = true;
				}
				else
				{
					ItemList[i].openActiveLable.enabled = false;
				}
			}
			else
			{
				ItemList[i].openActiveLable.enabled = false;
			}
		}
	}
	void ShowLableFalse()
	{
		for (int i = 0; i < ItemList.Count; i++)
		{
			ItemList[i].openActiveLable.enabled = false;
		}
	}

	/// <summary>
	/// 跨服BOSS是否开启
	/// </summary>
	/// <returns></returns>
	public bool ShowCampBoss()
	{
		// Looks only at the first activity with BaoKu 13, because the loop breaks whether or not
		// the checks pass. The result is true only when the player is on that activity's map, the
		// activity is open, the level is met, and CountryStateValue holds this ID with value 0. A
		// missing key gives false.
		bool CampBoss = false;
		for(int i=0;i<UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count;i++)
		{
			if(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].BaoKu==13)
			{
				if(UnitySingleton<SceneManager>.Instance.GetCurMapInfo().MapID==UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].MapId)
				{
					if(this.BInTime(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i])==2
						&&PlayerManager.Instance.GetMainPlayer().byLevel>=UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].LevelLimit
						&&UnitySingleton<UIManager>.Instance.CountryStateValue.ContainsKey(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID)
						&&UnitySingleton<UIManager>.Instance.CountryStateValue[UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].ID]==0)
					{
						CampBoss=true;
					}
				}
				break;
			}
		}
		return CampBoss;
	}


	public IEnumerator DynammicShowActive(ActiveInfo info)
	{
		// A short wait before touching the grid. The method runs as a coroutine, so the caller
		// must start it with StartCoroutine.
		yield return new WaitForSeconds(0.0001f);
		float PosY = 0;
		for (int i = 0; i < ActNum; i++)
		{
			if (info.ID == ItemList[i].activeid)
			{
				// Scrolls only when more than 4 rows exist, and clamps so the last 4 rows stay in
				// view. Example: ActNum 10 and cellHeight 80 give i=2 → 174+160=334 and i=8 →
				// clamped to 174+80×6=654.
				if (ActNum > 4)
				{
					if (i < ActNum - 4)
					{
						PosY = 174 + uiGrid.cellHeight * i;
					}
					else
					{
						PosY = 174 + uiGrid.cellHeight * (ActNum - 4);
					}
					uiGrid.transform.localPosition = new Vector3(uiGrid.transform.localPosition.x, PosY, 0);
				}
				ItemList[i].Check.isChecked = true;
				GetInfo(info.ID);
				break;
			}
		}
	}
}

/// <summary>
/// View model for one list row. It holds the row's widgets together with the activity id and bubble
/// string ids copied from ActiveInfo by SetInfo.
/// </summary>
public class ActiveItem
{
	public int activeid;
	public UICheckbox Check;
	public UISlicedSprite IconName;
	public UILabel activeName;
	public UILabel levelLable;
	public UILabel timeLable;
	public UILabel numLable;
	public UILabel openActiveLable;//气泡显示
	public int NeedTips=0;
	public int TimeTips=0;//正常气泡
	public int TimeTips1=0;//旗子大战正常气泡
	public int TimeTips2=0;//保卫宝库胜利
	public int TimeTips3=0;//保卫宝库失败
	public int BaoKu=0;//是否是保卫宝库
	
	/// <summary>
	/// Copies the ids used by ShowLableTrue and fills the widgets. The check box is cleared, so the
	/// caller must tick the row it wants selected after calling this.
	/// </summary>
	public void SetInfo(ActiveInfo info)
	{
		this.TimeTips = info.TimeTips;
		this.TimeTips1 = info.TimeTips1;
		this.TimeTips2 = info.TimeTips2;
		this.TimeTips3 = info.TimeTips3;
		this.activeid = info.ID;
		this.NeedTips=info.NeedTips;
		this.BaoKu=info.BaoKu;
		IconName.spriteName = info.IconName;
		activeName.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);
		levelLable.text = info.LevelLimit.ToString();
		timeLable.text = UnitySingleton<DataManager>.Instance.GetString(info.TimeDesc);
		// No script variable (empty name and Max 0) shows a fixed string instead of a count.
		// Otherwise the label shows the player's current value over Max, and Max may gain a VIP or
		// state bonus.
		if (info.scripvar.Name.Equals(string.Empty) && info.scripvar.Max == 0)
		{
			numLable.text = UnitySingleton<DataManager>.Instance.GetString(100262);
		}
		else
		{
			int value = PlayerManager.Instance.GetMainPlayer().GetIntData(info.scripvar.Name);
			if (info.Vip == 9)//如果是远征VIP有免费加成，活动VIP+9属性免费加成
			{
				numLable.text = value.ToString() + "/" + (info.scripvar.Max + UnitySingleton<DataManager>.Instance.GetMyVipExpressNum()).ToString();
			}
			else if (info.Vip == 1)//冲榜的VIP属性有加成
			{
				// The SkyFight bonus counts five times. Example: Max 3 with a bonus of 2 shows
				// "value/13".
				numLable.text = value.ToString() + "/" + (info.scripvar.Max + UnitySingleton<DataManager>.Instance.GetMyVipSkyFightNum() * 5).ToString();
			}
			else if (info.Vip == 5)//炼金术加成
			{
				numLable.text = value.ToString() + "/" + (info.scripvar.Max + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum()).ToString();
			}
			else if(info.BaoKu==14)//保卫宝库
			{
				numLable.text = value.ToString() + "/" + (info.scripvar.Max + UnitySingleton<UIManager>.Instance.CameState()).ToString();  
			}
			else
			{
				numLable.text = value.ToString() + "/" + info.scripvar.Max.ToString();
			}
		}
		
		Check.isChecked = false;
	}
}
