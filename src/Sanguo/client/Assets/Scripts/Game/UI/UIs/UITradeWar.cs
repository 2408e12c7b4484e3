/*
 * Drives the trade war window: from a server query result it shows five position slots, the reward
 * goods, and a countdown either to the next start or to the end of the event. Slot 0 also carries
 * the worship count and the winning family details. OpenTradeWarMsg calls Show, which resolves
 * child references once and then resets the slot arrays and timers, so slot data must be written
 * after that reset. Two repeating timers, ChangeTime and ChangeLastTime, hand control to each
 * other through BTime. FixedUpdate runs the click cooldowns, and an empty-slot click by job 1
 * stores Pos so that AppointSuccess later fills that slot.
 */
using System;
using UnityEngine;

public class UITradeWar : UIWindow
{
	/// <summary>
	/// Guards InitCompent so the child lookups run only on the first Show.
	/// </summary>
	private bool bInit = false;
	private UILabel SantoLable_Name = null;
	private UILabel SantoLable_Num = null;
	private GameObject SantoInfo = null;
	private GameObject SantoNoInfo = null;
	private bool IsHaveSanto = false;
	private UILabel SecondSantoLable_Name = null;
	private UILabel Lable_NoInfo = null;
	private GameObject SecondSantoInfo = null;
	private GameObject SecondSantoNoInfo = null;
	private UILabel SecondSanto2Lable_Name = null;
	private UILabel Lable_NoInfo2 = null;
	private GameObject SecondSanto2Info = null;
	private GameObject SecondSanto2NoInfo = null;
	private UILabel ThugsLable_Name = null;
	private UILabel Lable_NoInfo3 = null;
	private GameObject ThugsInfo = null;
	private GameObject ThugsNoInfo = null;
	private UILabel Thugs2Lable_Name = null;
	private UILabel Lable_NoInfo4 = null;
	private GameObject Thugs2Info = null;
	private GameObject Thugs2NoInfo = null;
	private UILabel Lable_WinName = null;
	private UILabel Lable_WinRank = null;
	private UILabel Lable_WinNum = null;
	private UILabel Lable_LastTime = null;
	private UILabel Lable_Desc = null;
	/// <summary>
	/// True while the end countdown (ChangeLastTime) is running and false while the start countdown
	/// (ChangeTime) is running; Hide reads it to know which repeating call to cancel.
	/// </summary>
	private bool BTime = false;
	/// <summary>
	/// Seconds left until the next start, produced by GetSec and decremented once per ChangeTime
	/// tick.
	/// </summary>
	private int allSec;
	/// <summary>
	/// Seconds left until the end, produced by GetLastTime and decremented once per ChangeLastTime
	/// tick.
	/// </summary>
	private int allLastSec;
	private int lasttime;
	private int week;
	private int hour;
	private int minute;
	/// <summary>
	/// Untouched copies of the configured start week, hour and minute; SetTime adds the duration to
	/// week, hour and minute in place, so these copies are how it restores the start time.
	/// </summary>
	private int week1;
	private int hour1;
	private int minute1;
	private byte curJob;
	/// <summary>
	/// Player ids and names indexed by slot position 0 to 4; an id of 0 marks an empty slot, and
	/// InitData clears both arrays on every Show.
	/// </summary>
	private uint[] PlayerId = new uint[5];
	private string[] StrName = new string[5];
	/// <summary>
	/// Slot waiting for an appointment; 5 lies outside the valid slot range and makes
	/// AppointSuccess do nothing.
	/// </summary>
	private byte Pos = 5;
	private const int MaxJobNum = 5;
	private UILabel Lable_Btn1 = null;
	private UITradeWarList uiTradeWarList = null;
	private bool isShow = false;
	private UnityEngine.GameObject HelpObj = null;
	/// <summary>
	/// Remaining cooldown in seconds before another worship request may be sent; FixedUpdate counts
	/// it down while bWish is false.
	/// </summary>
	private float showTime = 1f;
	/// <summary>
	/// Same kind of cooldown for the member list request behind Btn_1, paired with bcheck.
	/// </summary>
	private float showTime1 = 0.8f;
	private UISlicedSprite JoinSpr = null;
	/// <summary>
	/// These flags allow the next click when true; a click sets them false and FixedUpdate sets
	/// them back to true once the matching timer drops below zero.
	/// </summary>
	private bool bWish = true;
	private bool bcheck = true;
	private UISlicedSprite[] GoodsIcon = new UISlicedSprite[2];
	private UISlicedSprite[] Level = new UISlicedSprite[2];
	private UILabel[] NameLable = new UILabel[2];
	private UILabel[] DescLable = new UILabel[2];
	private UILabel buffdesc = null;
	private GameObject buffHelp;

	#region 商团战玩法调整

	/// <summary>
	/// Resolves all child widgets by fixed hierarchy paths and keeps them in fields; every later
	/// method uses these references, so Show always calls this before InitData.
	/// </summary>
	private void InitCompent()
	{
		if (bInit)
		{
			return;
		}

		bInit = true;
		buffHelp = transform.FindChild("HelpBuff").gameObject;
		buffdesc=transform.FindChild("HelpBuff/Desc").GetComponent<UILabel>();
        // The help text takes NetManager.TradeWarCount multiplied by 20 as its format argument;
        // Btn_Buff rebuilds it the same way so a count that has changed since the window opened is
        // shown.
        buffdesc.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(108118), UnitySingleton<NetManager>.Instance.TradeWarCount * 20);
		SantoInfo = transform.FindChild("CityJobs/UISanto/Info").gameObject;
		SantoNoInfo = transform.FindChild("CityJobs/UISanto/NoInfo").gameObject;
		SantoLable_Name = SantoInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		SantoLable_Num = SantoInfo.transform.FindChild("Lab_Num").GetComponent<UILabel>();
		SecondSantoInfo = transform.FindChild("CityJobs/UISecondSanto/Info").gameObject;
		SecondSantoNoInfo = transform.FindChild("CityJobs/UISecondSanto/NoInfo").gameObject;
		SecondSantoLable_Name = SecondSantoInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		Lable_NoInfo = SecondSantoNoInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		SecondSanto2Info = transform.FindChild("CityJobs/UISecondSanto2/Info").gameObject;
		SecondSanto2NoInfo = transform.FindChild("CityJobs/UISecondSanto2/NoInfo").gameObject;
		SecondSanto2Lable_Name = SecondSanto2Info.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		Lable_NoInfo2 = SecondSanto2NoInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		ThugsInfo = transform.FindChild("CityJobs/UIThugs/Info").gameObject;
		ThugsNoInfo = transform.FindChild("CityJobs/UIThugs/NoInfo").gameObject;
		ThugsLable_Name = ThugsInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		Lable_NoInfo3 = ThugsNoInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		Thugs2Info = transform.FindChild("CityJobs/UIThugs2/Info").gameObject;
		Thugs2NoInfo = transform.FindChild("CityJobs/UIThugs2/NoInfo").gameObject;
		Thugs2Lable_Name = Thugs2Info.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		Lable_NoInfo4 = Thugs2NoInfo.transform.FindChild("Lab_Name").GetComponent<UILabel>();
		Lable_WinName = transform.FindChild("CityInfo/Label_winName").GetComponent<UILabel>();
		Lable_WinRank = transform.FindChild("Label_winRank").GetComponent<UILabel>();
		Lable_WinNum = transform.FindChild("CityInfo/Label_winNum").GetComponent<UILabel>();
		Lable_LastTime = transform.FindChild("Label_Time/Label_LastTime").GetComponent<UILabel>();
		Lable_Desc = transform.FindChild("Label_Time/Label").GetComponent<UILabel>();
		// Only Reward0 and Reward1 are looked up, matching the two-element arrays that
		// ShowGoodInfo fills by goods list index.
		for (int i = 0; i < 2; i++)
		{
			GoodsIcon[i] = transform.FindChild("TradeRewards/Reward" + i + "/GoodsIcon").GetComponent<UISlicedSprite>();
			Level[i] = transform.FindChild("TradeRewards/Reward" + i + "/Level").GetComponent<UISlicedSprite>();
			NameLable[i] = transform.FindChild("TradeRewards/Reward" + i + "/NameLabel").GetComponent<UILabel>();
			DescLable[i] = transform.FindChild("TradeRewards/Reward" + i + "/LabDesc").GetComponent<UILabel>();
		}
		Lable_Btn1 = transform.FindChild("Btn/Btn_1/label").GetComponent<UILabel>();
		uiTradeWarList = transform.FindChild("UITradeList").GetComponent<UITradeWarList>();
		HelpObj = transform.FindChild("HelpPanel").gameObject;
		JoinSpr = transform.FindChild("Btn/Btn_JoinWar/bg").GetComponent<UISlicedSprite>();
	}
	/// <summary>
	/// Resets the window for a new opening: reward goods, countdown state, hidden help panel, empty
	/// slots and ready cooldowns. OpenTradeWarMsg writes slot data after Show, and therefore after
	/// this reset.
	/// </summary>
	private void InitData()
	{
		ShowGoodInfo();
		ShowTimeObj();
		HelpObj.SetActive(false);
		for (int i = 0; i < 5; i++)
		{
			PlayerId[i] = 0u;
			StrName[i] = string.Empty;
		}
		bWish = true;
		bcheck = true;
		// Inside the trade war scene the join button is always drawn gray, even if the countdown
		// logic set it otherwise.
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
		{
			JoinSprGray(true);
		}
	}
	/// <summary>
	/// Fills reward slot i from entry i of the trade war goods list. If the list is empty, nothing
	/// is changed and the widgets keep what they showed before.
	/// </summary>
	private void ShowGoodInfo()
	{
		if (UnitySingleton<DataManager>.Instance.tradeWarGoods.TradeGoodsList.Count != 0)
		{
			for (int i = 0; i < UnitySingleton<DataManager>.Instance.tradeWarGoods.TradeGoodsList.Count; i++)
			{
				GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(UnitySingleton<DataManager>.Instance.tradeWarGoods.TradeGoodsList[i].Index);
				if (goods != null)
				{
					Level[i].gameObject.SetActive(true);
					GoodsIcon[i].spriteName = goods.IconName;
					NameLable[i].text = UnitySingleton<DataManager>.Instance.GetString(goods.TextName);
					DescLable[i].text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.tradeWarGoods.TradeGoodsList[i].GoodDescIndex);
					// The level badge appears only for quality above 1; quality 0 or 1 hides it.
					if (goods.Quality > 1)
					{
						Level[i].gameObject.SetActive(true);
						Level[i].spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
					}
					else
					{
						Level[i].gameObject.SetActive(false);
					}
				}
				else
				{
					Level[i].gameObject.SetActive(false);
					GoodsIcon[i].gameObject.SetActive(false);
					NameLable[i].text = string.Empty;
					DescLable[i].text = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Finds the first activity flagged TradeWar == 1, reads its first time entry as the start and
	/// LastTime as the duration in seconds, and then starts one of the two countdowns. If no
	/// activity is flagged, BTime stays false and no timer starts.
	/// </summary>
	private void ShowTimeObj()
	{
		BTime = false;
		for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList.Count; i++)
		{
            if (UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].TradeWar == 1)
			{

				week = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].time.timeinfo[0].Week;
				hour = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].time.timeinfo[0].Hour;
				minute = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].time.timeinfo[0].Min;
				lasttime = UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i].LastTime;
				week1 = week;
				hour1 = hour;
				minute1 = minute;
				// When the helper returns 2, the end countdown is started from start plus
				// duration; any other result starts the countdown to the next start.
				if (MySingleton<Helper>.Instance.BInTime(UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList[i], 1) == 2)
				{
					Lable_Desc.text = UnitySingleton<DataManager>.Instance.GetString(156024);
					BTime = true;

					if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
					{
						JoinSprGray(true);
					}
					else
					{
						JoinSprGray(false);
					}

					// SetTime must run before GetLastTime because it converts week, hour and
					// minute from the start time to the end time.
					SetTime();
					GetLastTime(week, hour, minute, 0);
					// The repeating call runs once a second with no delay, so the label updates at
					// once; Hide or the switch in the tick stops it.
					InvokeRepeating("ChangeLastTime", 0f, 1f);
				}
				else
				{
					Lable_Desc.text = UnitySingleton<DataManager>.Instance.GetString(115471);
					BTime = false;
					JoinSprGray(true);
					SetTime();
					GetSec(week, hour, minute, 0);
					InvokeRepeating("ChangeTime", 0f, 1f);
				}
				break;
			}
		}
	}
	/// <summary>
	/// While BTime is true, adds the duration lasttime to hour and minute to get the end time. For
	/// example, 5400 gives 5400 % 3600 = 1800, so hour += 1, lasttime becomes 1800, and minute +=
	/// 30. While BTime is false, restores the start time from the week1, hour1 and minute1 copies.
	/// </summary>
	private void SetTime()
	{
		if (BTime)
		{
			// An exact number of hours only moves hour; durations under an hour only move minute,
			// and leftover seconds below a minute are dropped.
			if (lasttime % 3600 == 0)
			{
				hour += lasttime / 3600;
			}
			else if (lasttime / 3600 > 0)
			{
				hour += lasttime / 3600;
				// lasttime is reduced in place to the leftover seconds below one hour.
				lasttime %= 3600;
				minute += lasttime / 60;
			}
			else
			{
				minute += lasttime / 60;
			}
		}
		else
		{
            week = week1;
			hour = hour1;
			minute = minute1;
		}
	}
	/// <summary>
	/// Handles the server query result: it asks for the consecutive win count, opens and resets the
	/// window, then places each reported player into its slot by pos and updates every slot's
	/// filled or empty view.
	/// </summary>
	public void OpenTradeWarMsg(MSGS2C_FVF_QUERYINFO msg)
	{
		NetManager mNetManager = UnitySingleton<NetManager>.Instance;
		mNetManager.SendMsg<MSGC2S_FVF_QUERYCONWINTIMES>();
		Show();
		curJob = msg.myJob;
		// Entries whose pos is 5 or higher are skipped, which keeps writes inside the five-element
		// arrays.
		for (int i = 0; i < msg.num; i++)
		{
			if (msg.data[i].pos < 5)
			{
				PlayerId[msg.data[i].pos] = msg.data[i].playerID;
				StrName[msg.data[i].pos] = msg.data[i].name;
			}
		}
		// Family name, rank and win count are shown only when slot 0 is filled; otherwise they are
		// cleared. IsHaveSanto records which case applied for later clicks.
		if (PlayerId[0] != 0u)
		{
			SantoLable_Name.text = StrName[0];
			SantoLable_Num.text = UnitySingleton<DataManager>.Instance.GetString(115478) + msg.worshipNum;
			Lable_WinName.text = msg.familyName;

			Lable_WinRank.text = msg.familyRank.ToString();
			Lable_WinNum.text = msg.winTimes.ToString();
			SantoInfo.SetActive(true);
			SantoNoInfo.SetActive(false);
			IsHaveSanto = true;
		}
		else
		{
			Lable_WinName.text = string.Empty;
			Lable_WinRank.text = string.Empty;
			Lable_WinNum.text = string.Empty;
			SantoInfo.SetActive(false);
			SantoNoInfo.SetActive(true);
			IsHaveSanto = false;
		}
		if (PlayerId[1] != 0u)
		{
			SecondSantoLable_Name.text = StrName[1];
			SecondSantoInfo.SetActive(true);
			SecondSantoNoInfo.SetActive(false);
		}
		else
		{
			// An empty slot shows a different message when slot 0 is filled and the viewer's job
			// is 1, because only that job can fill empty slots through ClickMember.
			if (IsHaveSanto && curJob == 1)
			{
				Lable_NoInfo.text = UnitySingleton<DataManager>.Instance.GetString(115483);
			}
			else
			{
				Lable_NoInfo.text = UnitySingleton<DataManager>.Instance.GetString(160223);
			}
			SecondSantoInfo.SetActive(false);
			SecondSantoNoInfo.SetActive(true);
		}
		if (PlayerId[2] != 0u)
		{
			SecondSanto2Lable_Name.text = StrName[2];
			SecondSanto2Info.SetActive(true);
			SecondSanto2NoInfo.SetActive(false);
		}
		else
		{
			if (IsHaveSanto && curJob == 1)
			{
				Lable_NoInfo2.text = UnitySingleton<DataManager>.Instance.GetString(115483);
			}
			else
			{
				Lable_NoInfo2.text = UnitySingleton<DataManager>.Instance.GetString(160223);
			}
			SecondSanto2Info.SetActive(false);
			SecondSanto2NoInfo.SetActive(true);
		}
		if (PlayerId[3] != 0u)
		{
			ThugsLable_Name.text = StrName[3];
			ThugsInfo.SetActive(true);
			ThugsNoInfo.SetActive(false);
		}
		else
		{
			if (IsHaveSanto && curJob == 1)
			{
				Lable_NoInfo3.text = UnitySingleton<DataManager>.Instance.GetString(115483);
			}
			else
			{
				Lable_NoInfo3.text = UnitySingleton<DataManager>.Instance.GetString(160223);
			}
			ThugsInfo.SetActive(false);
			ThugsNoInfo.SetActive(true);
		}
		if (PlayerId[4] != 0u)
		{
			Thugs2Lable_Name.text = StrName[4];
			Thugs2Info.SetActive(true);
			Thugs2NoInfo.SetActive(false);
		}
		else
		{
			if (IsHaveSanto && curJob == 1)
			{
				Lable_NoInfo4.text = UnitySingleton<DataManager>.Instance.GetString(115483);
			}
			else
			{
				Lable_NoInfo4.text = UnitySingleton<DataManager>.Instance.GetString(160223);
			}
			Thugs2Info.SetActive(false);
			Thugs2NoInfo.SetActive(true);
		}
		Lable_Btn1.text = UnitySingleton<DataManager>.Instance.GetString(160224);
	}

	#endregion
    /// <summary>
    /// Runs the base show first and then the one-time lookups and the data reset; isShow lets
    /// UpdateWorsh skip updates while the window is closed.
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitCompent();
        InitData();
        isShow = true;
    }
    public override void Hide()
    {
        base.Hide();
        isShow = false;
        // Cancels only the repeating call that matches the current BTime value, since at most one
        // of the two countdowns should be running.
        if (!BTime)
        {
            CancelInvoke("ChangeTime");
        }
        else
        {
            CancelInvoke("ChangeLastTime");
        }
        // Closes the member list sub window together with this window.
        if (uiTradeWarList.IsShowUI())
        {
            ShowCityMemberUI(false);
        }
    }
    /// <summary>
    /// Counts down the two click cooldowns. Inside FixedUpdate Unity returns the fixed step from
    /// Time.deltaTime, so the time passing here is a number of physics steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (!bWish)
        {
            showTime -= Time.deltaTime;
            if (showTime < 0f)
            {
                bWish = true;
            }
        }
        if (!bcheck)
        {
            showTime1 -= Time.deltaTime;
            if (showTime1 < 0f)
            {
                bcheck = true;
            }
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
    /// Dispatches clicks by widget name. Names beginning with Reward carry the reward index after
    /// the prefix, and the remaining names go to the switch.
    /// </summary>
    private void _OnClik(string name)
    {
        if (name.StartsWith("Reward"))
        {
            // A bare Reward name has no index and is ignored.
            if (name.Replace("Reward", string.Empty).Equals(string.Empty))
            {
                return;
            }
            // For example, Reward1 gives index 1, and the tooltip shows the goods of
            // TradeGoodsList[1].
            int index = int.Parse(name.Replace("Reward", string.Empty));
            GoodsData goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(UnitySingleton<DataManager>.Instance.tradeWarGoods.TradeGoodsList[index].Index);
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(goodsdata, ShowType.SHOW_OTHER);
        }
        switch (name)
        {
            case "Btn_1":
                {
                    // The member list can be requested only when slot 0 is filled, and no more
                    // often than once per 0.8 s cooldown.
                    if (IsHaveSanto)
                    {
                        if (bcheck)
                        {
                            SendMemberListMsg();
                            bcheck = false;
                            showTime1 = 0.8f;
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(156009));
                    }
                    break;
                }
            case "Btn_GetReward":
                {
                    MSGC2S_FVF_REWARDGIFT mSG = new MSGC2S_FVF_REWARDGIFT();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSG));
                    break;
                }
            case "Btn_Buff":
                {
                    buffHelp.SetActive(true);
                    buffdesc.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(108118), UnitySingleton<NetManager>.Instance.TradeWarCount * 20);
                    break;
                }
            case "Btn_BuffOK":
                {
                    buffHelp.SetActive(false);
                    break;
                }
            case "Btn_Help":
                {
                    HelpObj.SetActive(true);
                    break;
                }
            case "Btn_JoinWar":
                {
                    // Joining works only while the end countdown is running, and clicks are
                    // ignored inside the trade war scene itself.
                    if (BTime)
                    {
                        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
                        {
                            return;
                        }
                        // A player whose tradeID is 0 gets a tip instead of any movement.
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID != 0u)
                        {
                            // Away from map 301 the client sends a transport request with type 5;
                            // on that map it walks to the role named in the other settings. The
                            // window closes in both cases.
                            if (UnitySingleton<SceneManager>.Instance.GetCurMapInfo().MapID != 301)
                            {
                                MSGC2S_MISC_CHUANSONG mSG2 = new MSGC2S_MISC_CHUANSONG();
                                mSG2.type = 5;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSG2));
                                Hide();
                            }
                            else
                            {
                                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(UnitySingleton<DataManager>.Instance.OtherSettingInfo.OriginalNameInfo.OriginalName);
                                Hide();
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(156025));
                        }
                    }
                    break;
                }
            case "Btn_Worship":
                {
                    // Worship requires slot 0 to be filled and a viewer whose job is not 1, and
                    // the bWish cooldown allows one request per second.
                    if (PlayerId[0] != 0u)
                    {
                        if (curJob != 1)
                        {
                            if (bWish)
                            {
                                MSGC2S_FVF_WORSHIP mSG3 = new MSGC2S_FVF_WORSHIP();
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSG3));
                                bWish = false;
                                showTime = 1f;
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(156006));
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(156010));
                    }
                    break;
                }
            case "Btn_Close":
                {
                    Hide();
                    break;
                }
            case "UISanto":
                {
                    // Role details for slot 0 are opened only if it is filled and the viewer's job
                    // is not 1.
                    if (!IsHaveSanto)
                    {
                        return;
                    }
                    if (curJob != 1)
                    {
                        UnitySingleton<NetManager>.Instance.CheckRoleInfo(PlayerId[0]);
                    }
                    else
                    {
                        return;
                    }
                    break;
                }
            case "UISecondSanto":
                {
                    // Both branches pass the slot number; an empty slot passes id 0 so ClickMember
                    // can choose the appointment path.
                    if (PlayerId[1] != 0u)
                    {
                        ClickMember(PlayerId[1], 1);
                    }
                    else
                    {
                        ClickMember(0u, 1);
                    }
                    break;
                }
            case "UISecondSanto2":
                {
                    if (PlayerId[2] != 0u)
                    {
                        ClickMember(PlayerId[2], 2);
                    }
                    else
                    {
                        ClickMember(0u, 2);
                    }
                    break;
                }
            case "UIThugs":
                {
                    if (PlayerId[3] != 0u)
                    {
                        ClickMember(PlayerId[3], 3);
                    }
                    else
                    {
                        ClickMember(0u, 3);
                    }
                    break;
                }
            case "UIThugs2":
                {
                    if (PlayerId[4] != 0u)
                    {
                        ClickMember(PlayerId[4], 4);
                    }
                    else
                    {
                        ClickMember(0u, 4);
                    }
                    break;
                }
            case "Btn_HelpOK":
                {
                    HelpObj.SetActive(false);
                    break;
                }
        }
    }
    /// <summary>
    /// Resolves a slot click. If the slot is empty and the viewer has job 1, it requests the member
    /// list and stores the slot in Pos for AppointSuccess. If the slot is filled with someone else,
    /// it opens that player's role details. Clicks on the viewer's own slot, and empty-slot clicks
    /// by other jobs, do nothing.
    /// </summary>
    private void ClickMember(uint Playerid, byte pos)
    {
        if (Playerid == 0u)
        {
            if (curJob == 1)
            {
                SendMemberListMsg();
                Pos = pos;
            }
            else
            {
                return;
            }
        }
        else if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() != Playerid)
        {
            UnitySingleton<NetManager>.Instance.CheckRoleInfo(Playerid);
        }
        else
        {
            return;
        }
    }
    private void SendMemberListMsg()
    {
        MSGC2S_FVF_QUERYMEMBERLIST mSG = new MSGC2S_FVF_QUERYMEMBERLIST();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSG));
    }
    public byte GetCurJob()
    {
        return curJob;
    }
    public byte GetJobPos()
    {
        return Pos;
    }
    /// <summary>
    /// Lets callers change the pending slot; setting 5 makes the next AppointSuccess do nothing.
    /// </summary>
    public void SetJobPos(byte pos)
    {
        Pos = pos;
    }
    /// <summary>
    /// Does nothing when the list component was never resolved, which happens when Show has not yet
    /// run.
    /// </summary>
    public void ShowCityMemberUI(bool bshow)
    {
        if (uiTradeWarList != null)
        {
            if (bshow)
            {
                uiTradeWarList.Show();
            }
            else
            {
                uiTradeWarList.Hide();
            }
        }
    }
    public void UpdateTradeMember()
    {
        if (uiTradeWarList != null)
        {
            uiTradeWarList.UpdateTradeMember();
        }
    }
    /// <summary>
    /// Writes the appointed player into the slot stored in Pos and switches that slot to its filled
    /// view. Positions 1 to 4 have widget updates, and Pos 5 leaves everything unchanged.
    /// </summary>
    public void AppointSuccess(MemberListInfo info)
    {
        if (Pos != 5)
        {
            PlayerId[Pos] = info.playerID;
            switch (Pos)
            {
                case 1:
                    SecondSantoLable_Name.text = info.name;
                    SecondSantoInfo.SetActive(true);
                    SecondSantoNoInfo.SetActive(false);
                    break;
                case 2:
                    SecondSanto2Lable_Name.text = info.name;
                    SecondSanto2Info.SetActive(true);
                    SecondSanto2NoInfo.SetActive(false);
                    break;
                case 3:
                    ThugsLable_Name.text = info.name;
                    ThugsInfo.SetActive(true);
                    ThugsNoInfo.SetActive(false);
                    break;
                case 4:
                    Thugs2Lable_Name.text = info.name;
                    Thugs2Info.SetActive(true);
                    Thugs2NoInfo.SetActive(false);
                    break;
            }
        }
    }
    /// <summary>
    /// Refreshes the worship count label only while the window is open.
    /// </summary>
    public void UpdateWorsh(uint num)
    {
        if (isShow)
        {
            SantoLable_Num.text = UnitySingleton<DataManager>.Instance.GetString(115478) + num;
        }
    }
    public override EUIType GetUIType()
    {
        return EUIType.UITEADEWAR;
    }
    /// <summary>
    /// Finds the seconds from server time until the next given weekday and time, using DayOfWeek
    /// with Sunday as 0. For example, a target of day 5 at 20:00 seen from day 3 at 18:30:00 gives
    /// 2*86400 + 2*3600 - 30*60 = 178200.
    /// </summary>
    private void GetSec(int week, int hour, int minute, int second)
    {
        DateTime dateTime = Helper.GetServerUTCTime();
        allSec = (week - (int)dateTime.DayOfWeek) * 86400 + (int)(hour - dateTime.Hour) * 3600 + (int)(minute - dateTime.Minute) * 60 + (int)(second - dateTime.Second);
        // A time already passed this week is moved forward by one week of 604800 seconds, so the
        // result is never negative.
        if (allSec < 0)
        {
            allSec += 604800;
        }
    }
    /// <summary>
    /// One tick of the start countdown. It splits allSec into days, hours, minutes and seconds for
    /// the label, then stores allSec minus one. For example, 90061 shows 1 day 1 h 1 min 1 s and
    /// leaves 90060.
    /// </summary>
    private void ChangeTime()
    {
        if (!BTime)
        {
            // The %= steps below overwrite allSec, so the total is saved first and restored after
            // the decrement.
            int num = allSec;
            int num2 = allSec / 86400;
            allSec %= 86400;
            int num3 = allSec / 3600;
            allSec %= 3600;
            int num4 = allSec / 60;
            int num5 = allSec % 60;
            num--;
            allSec = num;
            // When every part is zero or less, the start has been reached: BTime is set, the end
            // time and remaining seconds are computed, and the repeating call switches to
            // ChangeLastTime. The label is still written once from this tick's values.
            if (num2 <= 0 && num3 <= 0 && num4 <= 0 && num5 <= 0)
            {
                Lable_Desc.text = UnitySingleton<DataManager>.Instance.GetString(156024);
                BTime = true;
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
                {
                    JoinSprGray(true);
                }
                else
                {
                    JoinSprGray(false);
                }
                SetTime();
                GetLastTime(week, hour, minute, 0);
                CancelInvoke("ChangeTime");
                InvokeRepeating("ChangeLastTime", 0f, 1f);
            }
            Lable_LastTime.text = UnitySingleton<DataManager>.Instance.GetString(110341, num2.ToString()) + UnitySingleton<DataManager>.Instance.GetString(110342, num3.ToString()) + UnitySingleton<DataManager>.Instance.GetString(160228, num4.ToString()) + UnitySingleton<DataManager>.Instance.GetString(160229, num5.ToString());
        }
    }
    /// <summary>
    /// Same calculation as GetSec, for the end time. A negative result is clamped to 0 instead of
    /// wrapping to next week, so the first ChangeLastTime tick ends the event at once.
    /// </summary>
    private void GetLastTime(int week, int hour, int minute, int second)
    {
        DateTime dateTime = Helper.GetServerUTCTime();
        allLastSec = (week - (int)dateTime.DayOfWeek) * 86400 + (int)(hour - dateTime.Hour) * 3600 + (int)(minute - dateTime.Minute) * 60 + (int)(second - dateTime.Second);
        if (allLastSec < 0)
        {
            allLastSec = 0;
        }
    }
    /// <summary>
    /// One tick of the end countdown. It decrements allLastSec the same way as ChangeTime, but
    /// checks only hours, minutes and seconds, and the label shows only minutes and seconds.
    /// </summary>
    private void ChangeLastTime()
    {
        if (BTime)
        {
            int num = allLastSec;
            int num2 = allLastSec / 86400;
            allLastSec %= 86400;
            int num3 = allLastSec / 3600;
            allLastSec %= 3600;
            int num4 = allLastSec / 60;
            int num5 = allLastSec % 60;
            num--;
            allLastSec = num;
            // On reaching zero it clears BTime, grays the join button, restores the start time
            // through SetTime, computes the seconds until next week's start and switches back to
            // ChangeTime.
            if (num3 <= 0 && num4 <= 0 && num5 <= 0)
            {
                Lable_Desc.text = UnitySingleton<DataManager>.Instance.GetString(115471);
                BTime = false;
                JoinSprGray(true);
                SetTime();
                GetSec(week, hour, minute, 0);
                CancelInvoke("ChangeLastTime");
                InvokeRepeating("ChangeTime", 0f, 1f);
            }
            Lable_LastTime.text = UnitySingleton<DataManager>.Instance.GetString(160337, num4 + " " + num5);
        }
    }
    /// <summary>
    /// Swaps the join button sprite between the gray and normal names; only the look changes, and
    /// Btn_JoinWar checks BTime and the scene itself.
    /// </summary>
    private void JoinSprGray(bool bgray)
    {
        if (bgray)
        {
            JoinSpr.spriteName = "Btn_02_1_gray";
        }
        else
        {
            JoinSpr.spriteName = "Btn_02";
        }
    }
}
