/*
 * Runs the express (escort) window. Server messages arrive through OnMsg, which decodes the body
 * by type and routes it to Show, ShowSelfInfo, SelfEnd, UpdateRobCD, ShowRob or AddResult. Show
 * rebuilds the envoy list and spreads the envoys over randomized rows. FixedUpdate then drives a
 * once-per-second countdown for the player's own express and the robbery cooldown. Button clicks
 * open confirm tips whose index is an EMessageBoxType value, and OnMessageBox turns a confirmed
 * index into the matching request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIExpress : UIWindow
{
    /// <summary>
    /// Top row y; the rows RandomPos builds are UpPos - perY * k for k = 0..4, which gives 160, 60,
    /// -40, -140 and -240.
    /// </summary>
    private const float UpPos = 160f;
    private const float perY = 100f;
    private const int countY = 5;
    /// <summary>
    /// The server's express entries in arrival order; entry i is drawn by envoys[i].
    /// </summary>
    private List<ExpressInfo> listInfo = new List<ExpressInfo>();
    private UIExpressChoose uiChoose;
    private UILabel uiNum;
    private UILabel uiRobNum;
    private UILabel uiRobText;
    private UILabel uiFNum;
    private UILabel uiStep;
    private UILabel uiTime;
    private UILabel uiGem;
    private UILabel uiGold;
    /// <summary>
    /// Base daily express allowance from the last list message; the count left adds the VIP bonus
    /// and purchases and subtracts uses.
    /// </summary>
    private int dayNum;
    private int dayRobNum;
    private bool isDoing;
    /// <summary>
    /// Seconds left on the player's own express, decremented once per UpdateOneSec tick.
    /// </summary>
    private long SelfTime;
    /// <summary>
    /// The envoy showing the main player's express, so SelfEnd can hide it.
    /// </summary>
    private UIEnvoy mine;
    private UIRob uiRob;
    private List<UIEnvoy> envoys = new List<UIEnvoy>();
    private Transform envoysroot;
    private Transform RobTimeTran;
    private bool bInit;
    private float tempTime;
    /// <summary>
    /// Three shuffled row sets, one per duration band: RandomY1 for short, RandomY2 for middle,
    /// RandomY3 for long.
    /// </summary>
    private List<float> RandomY1 = new List<float>(5);
    private List<float> RandomY2 = new List<float>(5);
    private List<float> RandomY3 = new List<float>(5);
    private bool showRobCD;
    /// <summary>
    /// Seconds until robbery is allowed again; it is counted down only while showRobCD is true.
    /// </summary>
    public long robCD;
    /// <summary>
    /// Fight results against the main player, oldest first, capped at MaxResult and shown through
    /// Tips1 and Tips2.
    /// </summary>
    private List<MSGS2C_EXPRESS_ADD_FIGHT_RESULT> results = new List<MSGS2C_EXPRESS_ADD_FIGHT_RESULT>();
    private const int MaxResult = 2;
    private List<GameObject> objTips = new List<GameObject>(2);

    private void Awake()
    {
        this.Init();
    }

    /// <summary>
    /// Caches child components once. OnMsg, UpdateMoney and UpdateNum call it as well, so a message
    /// that arrives before Awake still finds the labels resolved.
    /// </summary>
    private void Init()
    {
        if (this.bInit)
        {
            return;
        }
        this.bInit = true;
        this.uiNum = base.transform.FindChild("LNum").GetComponent<UILabel>();
        this.uiRobNum = base.transform.FindChild("LRobNum").GetComponent<UILabel>();
        this.uiRobText = base.transform.FindChild("lrobnum").GetComponent<UILabel>();
        this.uiStep = base.transform.FindChild("LStep").GetComponent<UILabel>();
        this.uiTime = base.transform.FindChild("LTime").GetComponent<UILabel>();
        this.uiFNum = base.transform.FindChild("LFNum").GetComponent<UILabel>();
        this.uiGem = base.transform.FindChild("LGem").GetComponent<UILabel>();
        this.uiGold = base.transform.FindChild("LGold").GetComponent<UILabel>();
        this.uiChoose = base.transform.FindChild("UIChoose").GetComponent<UIExpressChoose>();
        this.RobTimeTran = base.transform.FindChild("FinishRobTime");
        this.envoysroot = base.transform.FindChild("Envoys");
        this.uiRob = base.transform.FindChild("UIRob").GetComponent<UIRob>();
        this.objTips.Add(base.transform.FindChild("Tips1").gameObject);
        this.objTips.Add(base.transform.FindChild("Tips2").gameObject);
        // Every child of Envoys is one envoy slot, so the child count caps how many express
        // entries can be drawn.
        for (int i = 0; i < this.envoysroot.childCount; i++)
        {
            this.envoys.Add(this.envoysroot.GetChild(i).GetComponent<UIEnvoy>());
        }
    }

    /// <summary>
    /// Rebuilds the whole view from a list message. The rows are reshuffled before ShowModel places
    /// the envoys. isDoing and SelfTime are settled before SetSelfTime toggles the timer controls.
    /// </summary>
    public void Show(MSGS2C_EXPRESS_LIST expressList)
    {
        this.isDoing = false;
        this.listInfo.Clear();
        this.SelfTime = 0L;
        base.Show();
        this.RandomPos(ref this.RandomY1);
        this.RandomPos(ref this.RandomY2);
        this.RandomPos(ref this.RandomY3);
        this.dayNum = expressList.nPerDayRefreshExpressCount;
        this.dayRobNum = expressList.nPerDayRefreshRobberyCount;
        // UpdateMoney and UpdateNum do nothing while showWindow is false, so they are called after
        // base.Show().
        this.UpdateMoney();
        this.UpdateNum();

        for (int i = 0; i < expressList.num; i++)
        {
            this.listInfo.Add(expressList.data[i]);
            // Only the first entry owned by the main player sets the countdown, because the
            // isDoing guard skips any later ones.
            if (!this.isDoing && expressList.data[i].nPlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
            {
                this.isDoing = true;
                // ServerTime divided by 1000 puts it on nEndTime's scale. For example, nEndTime
                // 5000 and a scaled now of 4700 leave 300 seconds.
                this.SelfTime = expressList.data[i].nEndTime - (long)((ulong)UnitySingleton<GameApp>.Instance.ServerTime / 1000L);
                UnitySingleton<UIManager>.Instance.StateExpress = 1;
            }
        }
        this.ShowModel();
        this.SetSelfTime(this.isDoing);
        this.UpdateTips();
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < this.envoys.Count; i++)
        {
            this.envoys[i].Hide();
        }
    }

    /// <summary>
    /// Places each envoy by the time left on its express: more than 480 is long, more than 240 is
    /// middle, and anything else is short. Slots with no entry are hidden.
    /// </summary>
    private void ShowModel()
    {
        int shortCount = 0;
        int middleCount = 0;
        int longCount = 0;
        long now = (long)((ulong)UnitySingleton<GameApp>.Instance.ServerTime / 1000L);
        for (int i = 0; i < this.envoys.Count; i++)
        {
            if (i < this.listInfo.Count)
            {
                if (this.listInfo[i].nPlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
                {
                    this.mine = this.envoys[i];
                }
                int remain = (int)(this.listInfo[i].nEndTime - now);
                float yPos = 0f;
                // Each band counter is incremented before it is used as an index. The first long
                // envoy reads RandomY3[1], the fourth reads RandomY3[4], and the fifth and later
                // keep yPos 0.
                if (remain > 480)
                {
                    longCount++;
                    if (longCount < 5)
                    {
                        yPos = this.RandomY3[longCount];
                    }
                }
                else if (remain > 240)
                {
                    middleCount++;
                    if (middleCount < 5)
                    {
                        yPos = this.RandomY2[middleCount];
                    }
                }
                else
                {
                    shortCount++;
                    if (shortCount < 5)
                    {
                        yPos = this.RandomY1[shortCount];
                    }
                }
                this.envoys[i].Init(yPos, this.listInfo[i], this);
            }
            else
            {
                this.envoys[i].Hide();
            }
        }
    }

    /// <summary>
    /// Applies the server's self state. While the window is open it either shows tip 110031, with
    /// index 1 (IsExpressing), or opens the chooser.
    /// </summary>
    public void ShowSelfInfo(MSGS2C_EXPRESS_SELF_INFO info)
    {
        UnitySingleton<UIManager>.Instance.StateExpress = (int)info.ucIsExpressing;
        if (this.showWindow)
        {
            if (info.ucIsExpressing == 1)
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 1, UnitySingleton<DataManager>.Instance.GetString(110031), this);
            }
            else
            {
                this.uiChoose.Show(info);
            }
        }
    }

    /// <summary>
    /// Results where the main player is not the target are only shown, through OpenAreanResult,
    /// when the main player started the fight; otherwise they are dropped. Results against the main
    /// player are queued.
    /// </summary>
    private void AddResult(MSGS2C_EXPRESS_ADD_FIGHT_RESULT res)
    {
        if (res.nDstPlayerID != UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            if (res.nSrcPlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
            {
                UnitySingleton<UIManager>.Instance.OpenAreanResult(res);
            }
            return;
        }
        // With two results already queued, the oldest is removed so the newest always fits.
        if (this.results.Count < 2)
        {
            this.results.Add(res);
        }
        else
        {
            this.results.RemoveAt(0);
            this.results.Add(res);
        }
        this.UpdateTips();
    }

    /// <summary>
    /// Shows and consumes the queued result behind the clicked tip. ucResult 2 formats gold,
    /// weiwang and the attacker's name, 3 formats the attacker's name, and any other value is only
    /// logged. The entry is removed in every case, so the later result shifts to index 0.
    /// </summary>
    private void ShowResult(int index)
    {
        if (this.results.Count > index)
        {
            if (this.results[index].nDstPlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
            {
                if (this.results[index].ucResult == 2)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 0, string.Format(UnitySingleton<DataManager>.Instance.GetString(110070), this.results[index].nGold, this.results[index].nWeiwang, this.results[index].szSrcName));
                }
                else if (this.results[index].ucResult == 3)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 0, string.Format(UnitySingleton<DataManager>.Instance.GetString(110071), this.results[index].szSrcName));
                }
                else
                {
                    Helper.LogError("平了");
                }
            }
            this.results.RemoveAt(index);
        }
        this.UpdateTips();
    }

    private void UpdateTips()
    {
        // Tips i is active only while a result exists at index i. With one result queued, Tips1
        // shows and Tips2 hides.
        for (int i = 0; i < 2; i++)
        {
            if (i < this.results.Count)
            {
                this.objTips[i].SetActive(true);
            }
            else
            {
                this.objTips[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds a random permutation of the five row positions by drawing slot indices without
    /// replacement, so no two envoys in one band share a row.
    /// </summary>
    private void RandomPos(ref List<float> rand)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            list.Add(i);
        }
        rand.Clear();
        for (int i = 0; i < 5; i++)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            rand.Add(160f - 100f * (float)list[index]);
            list.RemoveAt(index);
        }
    }

    /// <summary>
    /// Calls UpdateOneSec first so the timer label is filled before it becomes visible; while
    /// isDoing this also takes one second off SelfTime. Choose is shown only when the speed-up and
    /// finish controls are hidden.
    /// </summary>
    private void SetSelfTime(bool show)
    {
        this.UpdateOneSec();
        this.uiTime.gameObject.SetActive(show);
        base.transform.FindChild("ltime").gameObject.SetActive(show);
        base.transform.FindChild("AddSpeed").gameObject.SetActive(show);
        base.transform.FindChild("Finish").gameObject.SetActive(show);
        base.transform.FindChild("Choose").gameObject.SetActive(!show);
    }

    /// <summary>
    /// Collects fixed timesteps and fires UpdateOneSec once per second elapsed. Subtracting 1
    /// instead of resetting keeps the leftover fraction so the ticks do not drift.
    /// </summary>
    private void FixedUpdate()
    {
        this.tempTime += Time.fixedDeltaTime;
        if (this.tempTime > 1f)
        {
            this.UpdateOneSec();
            this.tempTime -= 1f;
        }
    }

    private void UpdatePos()
    {
    }

    /// <summary>
    /// Shows the current value and then decrements it. Once robCD reaches 0, UpdateRobCD(0) turns
    /// off the cooldown display and shows the remaining robbery count again.
    /// </summary>
    private void UpdateOneSec()
    {
        if (this.isDoing)
        {
            this.uiTime.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)this.SelfTime, 2);
            this.SelfTime -= 1L;
        }
        if (this.showRobCD)
        {
            if (this.robCD <= 0L)
            {
                this.UpdateRobCD(0u);
            }
            else
            {
                this.uiRobNum.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)this.robCD, 2);
                this.robCD -= 1L;
            }
        }
    }

    /// <summary>
    /// Asks the server for self info only when expresses are left. For example, dayNum 3 + VIP 2 +
    /// bought 1 - used 5 = 1, so the request is sent; at 0 tip 120815 is shown instead.
    /// </summary>
    private void GetSelfInfo()
    {
        int useCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressUseCount_Day");
        int buyCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressBuyCount_Day");
        if (this.dayNum + UnitySingleton<DataManager>.Instance.GetMyVipExpressNum() + buyCount - useCount > 0)
        {
            UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_GET_SELF_INFO>();
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120815));
        }
    }

    /// <summary>
    /// Announces the reward, formatted as gold and weiwang separated by a space, as an in-window
    /// tip when the window is shown and otherwise through ShowExpressTips. It then clears the
    /// running state and hides the player's envoy.
    /// </summary>
    private void SelfEnd(MSGS2C_EXPRESS_END end)
    {
        string text = end.nRewardGold.ToString() + " " + end.nRewardWeiwang;
        text = UnitySingleton<DataManager>.Instance.GetString(110069, new object[]
        {
            text
        });
        if (this.showWindow)
        {
            // StateExpress is reset here only on the shown-window path.
            UnitySingleton<UIManager>.Instance.StateExpress = 0;
            UnitySingleton<UIManager>.Instance.CreateTip(true, 0, text);
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowExpressTips(2, text);
        }
        this.isDoing = false;
        this.SetSelfTime(false);
        if (this.mine != null)
        {
            this.mine.Hide();
            this.mine = null;
        }
    }

    /// <summary>
    /// Converts an absolute next-rob time into seconds from now; 0 means no cooldown. A remainder
    /// above 600 is treated as none. For example, a time 700 past the scaled now gives 0, while 120
    /// past it starts a two-minute countdown.
    /// </summary>
    private void UpdateRobCD(uint time)
    {
        if (time == 0u)
        {
            this.robCD = 0L;
        }
        else
        {
            this.robCD = time - (long)((ulong)UnitySingleton<GameApp>.Instance.ServerTime / 1000L);
        }
        if (this.robCD > 600L)
        {
            this.robCD = 0L;
        }
        if (this.robCD > 0L)
        {
            this.RobTimeTran.gameObject.SetActive(true);
            this.uiRobText.text = UnitySingleton<DataManager>.Instance.GetString(110072);
            this.showRobCD = true;
        }
        else
        {
            this.showRobCD = false;
            this.uiRobText.text = UnitySingleton<DataManager>.Instance.GetString(110039);
            this.uiRobNum.text = (this.dayRobNum - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressRobberyCount_Day")).ToString();
            this.RobTimeTran.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Robberies left today. It can be zero or negative, which _OnClick treats as none left.
    /// </summary>
    public int GetRobCount()
    {
        return this.dayRobNum - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressRobberyCount_Day");
    }

    public void ShowRob(ExpressInfo info)
    {
        if (this.uiRob != null)
        {
            this.uiRob.Show(info, this);
        }
    }

    /// <summary>
    /// Type 1 is the list, 2 self info, 3 speed-up, 4 fight result, 5 express end, 6 robbery
    /// cooldown and 8 the player info used for robbing. Other types are ignored.
    /// </summary>
    public void OnMsg(byte type, CmdInfo cmd)
    {
        this.Init();
        switch (type)
        {
            case 1:
                {
                    MSGS2C_EXPRESS_LIST expressList = MySerializer.Deserialize<MSGS2C_EXPRESS_LIST>(cmd.body);
                    this.Show(expressList);
                    return;
                }
            case 2:
                {
                    MSGS2C_EXPRESS_SELF_INFO info = MySerializer.Deserialize<MSGS2C_EXPRESS_SELF_INFO>(cmd.body);
                    this.ShowSelfInfo(info);
                    return;
                }
            case 3:
                {
                    MSGS2C_EXPRESS_SPEEDUP speedUp = MySerializer.Deserialize<MSGS2C_EXPRESS_SPEEDUP>(cmd.body);
                    return;
                }
            default:
                if (type != 5)
                {
                    if (type == 6)
                    {
                        MSGS2C_EXPRESS_CLEAR_ROBBERY_CD clearRobberyCd = MySerializer.Deserialize<MSGS2C_EXPRESS_CLEAR_ROBBERY_CD>(cmd.body);
                        this.UpdateRobCD(clearRobberyCd.nNextCanRobberyTime);
                    }
                    else if (type == 8)
                    {
                        MSGS2C_EXPRESS_GETPLAYERINFO playerInfo = MySerializer.Deserialize<MSGS2C_EXPRESS_GETPLAYERINFO>(cmd.body);
                        this.ShowRob(playerInfo.data);
                    }
                    else
                    {
                        if (type == 4)
                        {
                            MSGS2C_EXPRESS_ADD_FIGHT_RESULT res = MySerializer.Deserialize<MSGS2C_EXPRESS_ADD_FIGHT_RESULT>(cmd.body);
                            this.AddResult(res);
                        }

                    }
                    break;
                }
                else
                {
                    MSGS2C_EXPRESS_END end = MySerializer.Deserialize<MSGS2C_EXPRESS_END>(cmd.body);
                    this.SelfEnd(end);
                    break;
                }
        }
    }

    /// <summary>
    /// Refreshes the gem and gold labels from the main player; skipped while the window is hidden.
    /// </summary>
    public void UpdateMoney()
    {
        if (!this.showWindow)
        {
            return;
        }
        this.Init();
        this.uiGem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        this.uiGold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
    }

    /// <summary>
    /// Shows expresses left, computed as dayNum + VIP bonus + bought - used, and robberies left,
    /// computed as dayRobNum - robbed. It also passes the same expresses-left count to the chooser.
    /// </summary>
    public void UpdateNum()
    {
        if (!this.showWindow)
        {
            return;
        }
        this.Init();
        int useCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressUseCount_Day");
        int buyCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressBuyCount_Day");
        int robCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressRobberyCount_Day");
        this.uiNum.text = (this.dayNum + UnitySingleton<DataManager>.Instance.GetMyVipExpressNum() + buyCount - useCount).ToString();
        this.uiRobNum.text = (this.dayRobNum - robCount).ToString();
        this.uiChoose.SetNum(this.dayNum + UnitySingleton<DataManager>.Instance.GetMyVipExpressNum() + buyCount - useCount);
    }

    /// <summary>
    /// Acts only on OK. index is the value handed to CreateTip: 3 buys an express, 5 sends a
    /// speed-up with type 1, 4 sends a finish-now with type 2, and 6 clears the robbery cooldown.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            switch ((UIExpress.EMessageBoxType)index)
            {
                case UIExpress.EMessageBoxType.AddNum:
                    UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_BUY_EXPRESS_COUNT>();
                    break;
                case UIExpress.EMessageBoxType.AddSpeed:
                    {
                        MSGC2S_EXPRESS_SPEEDUP speedUp = new MSGC2S_EXPRESS_SPEEDUP();
                        speedUp.type = 1u;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(speedUp));
                        break;
                    }
                case UIExpress.EMessageBoxType.ClearRobTime:
                    UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_CLEAR_ROBBERY_CD>();
                    break;
                case UIExpress.EMessageBoxType.FinishNow:
                    {
                        MSGC2S_EXPRESS_SPEEDUP finishNow = new MSGC2S_EXPRESS_SPEEDUP();
                        finishNow.type = 2u;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(finishNow));
                        break;
                    }
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                this._OnClick(name);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Routes clicks by object name. The cost tips pass the EMessageBoxType value that OnMessageBox
    /// expects back.
    /// </summary>
    private void _OnClick(string name)
    {
        string text = string.Empty;
        switch (name)
        {
            case "Btn_Close":
            case "Cancel":
                this.Hide();
                break;
            case "Choose":
                this.GetSelfInfo();
                break;
            case "AddNum":
                {
                    text = UnitySingleton<DataManager>.Instance.GetString(110032);
                    int buyCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ExpressBuyCount_Day");
                    int buyNum;
                    int gemNum;
                    int listVipDaily;
                    // When GetCountSetting finds no setting for the current buy count, tip 120802
                    // is shown in place of the purchase confirm.
                    if (UnitySingleton<DataManager>.Instance.GetCountSetting(buyCount, out buyNum, out gemNum, out listVipDaily))
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 3, string.Format(text, buyNum, gemNum, listVipDaily), this);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120802));
                    }
                    break;
                }
            case "AddSpeed":
                {
                    text = UnitySingleton<DataManager>.Instance.GetString(110033);
                    EpressSpeedUp speedUpSetting = UnitySingleton<DataManager>.Instance.GetEpressSpeedUp(1);
                    // Speedtime / 60 is integer division, so 600 shows as 10 and 90 shows as 1.
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 5, string.Format(text, speedUpSetting.NeedGem, speedUpSetting.Speedtime / 60), this);
                    break;
                }
            case "Finish":
                {
                    text = UnitySingleton<DataManager>.Instance.GetString(110034);
                    EpressSpeedUp finishSetting = UnitySingleton<DataManager>.Instance.GetEpressSpeedUp(2);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 4, string.Format(text, finishSetting.NeedGem), this);
                    break;
                }
            case "FinishRobTime":
                // With no robberies left the player is told so (120821) rather than offered a paid
                // cooldown clear.
                if (this.GetRobCount() <= 0)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 120821);
                }
                else
                {
                    text = UnitySingleton<DataManager>.Instance.GetString(110035);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 6, string.Format(text, UnitySingleton<DataManager>.Instance.expressRoot.otherGemCost.ClearRobberyCD), this);
                }
                break;
            // Tips1 and Tips2 map to queue indices 0 and 1, matching UpdateTips.
            case "Tips1":
                this.ShowResult(0);
                break;
            case "Tips2":
                this.ShowResult(1);
                break;
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIExpress;
    }

    private static Dictionary<string, int> mf;

    /// <summary>
    /// The numeric values are the tip indices passed to CreateTip and read back in OnMessageBox, so
    /// reordering the members changes which request a confirm sends.
    /// </summary>
    public enum EMessageBoxType
    {
        Unkown,
        IsExpressing,
        Refresh,
        AddNum,
        FinishNow,
        AddSpeed,
        ClearRobTime,
        Rob,
        Bless,
        CallAngel
    }
}
