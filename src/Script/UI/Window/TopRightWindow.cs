/*
 * Drives the top-right corner of the in-game HUD: the minimap, the leave-room and return-city
 * buttons, a collapsible grid of feature and activity buttons, a pop-out function panel, and
 * several badge counters. InitComponent must run before the other methods because it looks up
 * every child object once and fills the button grid. listActive holds the grid in order, and each
 * entry's index picks its slot through GetActivePosition. The ShowActiveByState overloads add and
 * remove buttons in that list, and ResetTopRightPos or the tween code then moves them. FixedUpdate
 * runs three timers: the unlock after the grid slides, the online-reward countdown and the
 * camp-war countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Message;
using System;
using GameUtils;

public class UITopRight : UIWindow
{
    /// <summary>
    /// Guards the one-time child lookup in InitComponent; ShowTradeWarEffect also reads it to
    /// ignore calls made before that lookup.
    /// </summary>
    private bool bInit;

    private UIMiniMap minimap;
    public UIPlayerInfo otherHead;

    private GameObject obj_eq;           //至尊任务
    private GameObject eq_bg;
    private UILabel eq_numLab;

    /// <summary>
    /// Two copies of the same badge: index 0 sits on Btn_Function in the collapsible grid, and
    /// index 1 on Btn_Email inside the function panel.
    /// </summary>
    private GameObject[] EmailNumBg = new GameObject[2];
    private UILabel[] EmailNumLabel = new UILabel[2];
    private GameObject FunctionBtn;
    private GameObject Btn_Leaveroom;
    private GameObject Btn_ReturnCity;
    private GameObject objShop;
    private GameObject objShopEffect;
    private GameObject objFigher;
    private UIRoomInfo objRoomInfo;
    private UINightmareRoomInfo objnightmareRoomInfo;
    private GameObject objFunction;
    private GameObject objBossReward;
    private GameObject objGrandInfo;
    private GameObject objDraw;
    private GameObject objCoupon;
    private GameObject drawbg;
    private UILabel drawlab;
    private GameObject objActiveList;
    private GameObject CampWarTimeObj;
    private UILabel WarTimeLabel;
    /// <summary>
    /// True while the function panel (FunctionBtn) is open; ShowFountion flips it.
    /// </summary>
    private bool bShowBtn;

    private GameObject reachEffectObj;
    private GameObject rewardNumBg;
    private UILabel rewardNumLab;
    /// <summary>
    /// Cleared while the grid is sliding, so most click handlers ignore taps until FixedUpdate
    /// restores it.
    /// </summary>
    private bool bCanClick = true;

    /// <summary>
    /// True while BtnListMove's animation runs; it is counted down by moveTime in FixedUpdate.
    /// </summary>
    private bool bmoveing;
    public bool bshowActive;
    private bool bshowReward;
    private bool bshowWorldboss;
    private bool bshowGrandInfo;
    private bool bshowDraw;
    public bool bshowPower;
    /// <summary>
    /// Starts true, meaning the grid starts expanded; buttons added while it is false are placed
    /// collapsed at slot 0 with zero scale.
    /// </summary>
    private bool bShowBtnlist = true;

    private GameObject btnList;
    private UISlicedSprite OpnSpr;
    private GameObject Btn_Control;
    private GameObject Btn_Active;
    private GameObject Btn_CopyRoom;
    private GameObject MateState;
    private GameObject Btn_Reward;
    private GameObject Eff_Reward;
    private GameObject numBg;
    private UILabel numLabel;
    private TweenRotation tweenR_Position;
    private GameObject objActive;
    private GameObject Btn_SpaceKey;
    private GameObject Btn_FirstCharge;
    private GameObject AreanObj;

    private GameObject Btn_TradeWar;

    private GameObject TradeWarEffect;
    private GameObject TradeWarState;

    private Vector3 Openpos = new Vector3(-16f, 0f, -5f);
    private Vector3 Closepos = new Vector3(370f, 0f, -5f);
    private string WarTimeStr = string.Empty;
    private bool bShowWarTime = false;
    private float Wartime = 0.0f;
    private bool bShow;
    private bool LableBShow;
    private bool bGet;
    private int RewardTime;
    private bool timeGo;
    private float ShowTime;
    private float moveTime = 0.5f;

    /// <summary>
    /// Ordered button grid; the position in this list is the grid slot. Index 0 is the
    /// expand/collapse button Btn_Control, which stays put while the other entries collapse onto
    /// it. Entries named with the Btn_Act_ prefix are clones made at runtime and are destroyed on
    /// removal.
    /// </summary>
    public List<GameObject> listActive = new List<GameObject>();

    /// <summary>
    /// Static, so the achievement coroutine in Show starts once per run of the game, not once per
    /// window instance.
    /// </summary>
    private static bool Setach = true;

    /// <summary>
    /// Hides the boss-reward button only if InitComponent has already found it, and clears the flag
    /// that ShowTip uses to restore its effect.
    /// </summary>
    public void CloseBossReward()
    {
        if (objBossReward != null)
        {
            ShowActiveByState(1, false);
            bshowWorldboss = false;
        }
    }

    /// <summary>
    /// 显示关卡挑战的手指
    /// </summary>
    public void SetLevelRoomFigerShow()
    {
        // The finger hint shows only while GoDuplicateTime is 0 or 1.
        if (UnitySingleton<DataManager>.Instance.GoDuplicateTime <= 1)
        {
            objFigher.SetActive(true);
        }
        else
        {
            objFigher.SetActive(false);
        }
    }

    /// <summary>
    /// Calls InitComponent first so objActiveList is set even if the window has not been
    /// initialised yet.
    /// </summary>
    public void ShowActiveList(bool bShow)
    {
        InitComponent();
        objActiveList.SetActive(bShow);
    }

    /// <summary>
    /// 关闭是否显示关卡的手指
    /// </summary>
    public void closeLevelFinger()
    {
        objFigher.SetActive(false);
    }

    /// <summary>
    /// Sets the exit buttons for the current scene type and closes the function panel. Every room
    /// type listed below gets the leave-room button and loses the return-city button and finger.
    /// Any other scene shows return-city only from player level 15.
    /// </summary>
    public void Init()
    {
        InitComponent();
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_WHIRLWIND ||
            UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_FAMILYREGION
                || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_GODCEMETERY || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_DOTA || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
        {
            Btn_Leaveroom.SetActive(true);
            Btn_ReturnCity.SetActive(false);
            objFigher.SetActive(false);

            // Only the camp-battle room swaps the activity grid for the war-time counter; the
            // label is blanked until SetCampWarTime gives FixedUpdate a time to count down.
            if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE)
            {
                objActiveList.SetActive(false);
                CampWarTimeObj.SetActive(true);
                WarTimeLabel.text = string.Empty;
            }
            else
            {
                CampWarTimeObj.SetActive(false);
            }

            // The public arena is in the room list above but still hides the leave button, so no
            // exit button shows there.
            if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
            {
                Btn_Leaveroom.SetActive(false);
            }
        }
        else
        {
            Btn_Leaveroom.SetActive(false);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= 15)
            {
                Btn_ReturnCity.SetActive(true);
            }
            else
            {
                Btn_ReturnCity.SetActive(false);
            }
        }
        bShowBtn = false;
        bCanClick = true;
        FunctionBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// The block inside the guard runs once and caches every child by hierarchy path; a missing
    /// path throws here. The code after the guard runs on every call: it refreshes the boss-reward
    /// button from player data, re-lays out the grid, updates the auto-fight label and hides the
    /// arena button.
    /// </summary>
    public void InitComponent()
    {
        if (!bInit)
        {
            bShowBtn = false;
            bInit = true;

            minimap = transform.FindChild("MapUI").GetComponent<UIMiniMap>();

            otherHead = transform.FindChild("OtherHeadUI").GetComponent<UIPlayerInfo>();

            FunctionBtn = transform.Find("Function/BtnList").gameObject;

            objRoomInfo = this.transform.FindChild("UIRoomInfo").GetComponent<UIRoomInfo>();

            objnightmareRoomInfo = this.transform.FindChild("UINightmareRoom").GetComponent<UINightmareRoomInfo>();

            objActiveList = transform.Find("ActiveList").gameObject;
            EmailNumBg[0] = transform.Find("ActiveList/BtnList/Btn_Function/bg1").gameObject;
            EmailNumBg[1] = FunctionBtn.transform.Find("Btn_Email/bg1").gameObject;
            EmailNumLabel[0] = transform.Find("ActiveList/BtnList/Btn_Function/NumLable").GetComponent<UILabel>();
            EmailNumLabel[1] = FunctionBtn.transform.Find("Btn_Email/NumLable").GetComponent<UILabel>();
            Btn_Leaveroom = transform.FindChild("Function/Btn_Leaveroom").gameObject;
            objFigher = Btn_Leaveroom.transform.FindChild("finger").gameObject;
            Btn_ReturnCity = transform.FindChild("Function/Btn_ReturnCity").gameObject;
            btnList = transform.Find("ActiveList/BtnList").gameObject;
            OpnSpr = transform.Find("ActiveList/BtnList/Btn_Postion/icon_").GetComponent<UISlicedSprite>();
            // The sprite name and scale set here match the expanded look that BtnListMove uses, to
            // agree with bShowBtnlist starting true.
            OpnSpr.spriteName = "Icon_-";
            OpnSpr.transform.localScale = new Vector3(59, 19, 1);
            Btn_Control = transform.FindChild("ActiveList/BtnList/Btn_Postion").gameObject;
            tweenR_Position = Btn_Control.GetComponent<TweenRotation>();

            Btn_Active = btnList.transform.FindChild("Btn_Active1").gameObject;
            Btn_CopyRoom = btnList.transform.FindChild("Btn_Room").gameObject;
            MateState = Btn_CopyRoom.transform.FindChild("Label_state").gameObject;
            objFunction = btnList.transform.FindChild("Btn_Function").gameObject;
            objShop = btnList.transform.FindChild("Btn_Shop").gameObject;
            objShopEffect = objShop.transform.FindChild("particle01").gameObject;
            Btn_Reward = btnList.transform.FindChild("Btn_Reward").gameObject;

            Eff_Reward = Btn_Reward.transform.FindChild("effect_Active_Tip_blue").gameObject;
            objBossReward = btnList.transform.FindChild("Btn_GetBossReward").gameObject;
            rewardNumBg = btnList.transform.FindChild("Btn_Reward/bg1").gameObject;
            rewardNumLab = btnList.transform.FindChild("Btn_Reward/NumLable").GetComponent<UILabel>();
            Btn_SpaceKey = btnList.transform.FindChild("Btn_SpaceKey").gameObject;
            Btn_FirstCharge = btnList.transform.FindChild("Btn_FirstChargeReward").gameObject;

            Btn_TradeWar = btnList.transform.FindChild("Btn_TradeWar").gameObject;
            Btn_TradeWar.gameObject.SetActive(false);
            TradeWarEffect = Btn_TradeWar.transform.FindChild("effect_Active_Tip_red").gameObject;
            TradeWarState = Btn_TradeWar.transform.FindChild("Label_State").gameObject;

            //五周年庆 至尊任务
            obj_eq = FunctionBtn.transform.Find("Btn_EverQuest").gameObject;
            eq_bg = obj_eq.transform.Find("bg1").gameObject;
            eq_numLab = obj_eq.transform.Find("NumLable").GetComponent<UILabel>();

            objDraw = FunctionBtn.transform.FindChild("Btn_Draw").gameObject;
            drawbg = objDraw.transform.FindChild("bg1").gameObject;
            drawlab = objDraw.transform.FindChild("NumLable").GetComponent<UILabel>();

            objCoupon = FunctionBtn.transform.FindChild("Btn_Coupon").gameObject;

            AreanObj = transform.FindChild("AreanBtn").gameObject;

            numBg = Btn_Reward.transform.FindChild("bg1").gameObject;
            numLabel = Btn_Reward.transform.FindChild("NumLable").GetComponent<UILabel>();

            CampWarTimeObj = transform.FindChild("UICampWarInfo").gameObject;
            WarTimeLabel = CampWarTimeObj.transform.FindChild("Label").GetComponent<UILabel>();
            reachEffectObj = Btn_Reward.transform.FindChild("EffectReach").gameObject;

            // Types 3, 4 and 5 must be added first: into an empty list they land at indices 0 to
            // 2, which makes Btn_Control index 0, the slot the rest collapse onto.
            ShowActiveByState(3, true);
            ShowActiveByState(4, true);
            ShowActiveByState(5, true);

            // ShowFirstCharge returns early when first-charge is switched off, so the explicit
            // hide of type 6 below covers that case.
            ShowFirstCharge();

            ShowActiveByState(11, true);
            if (GameApp.gameShows.ChargeFirstOff)
            {
                ShowActiveByState(6, false);
            }
            // When bLimitFunction is false, both buttons always show; otherwise each depends on
            // its own quest check.
            if (!UnitySingleton<DataManager>.Instance.bLimitFunction)
            {
                ShowActiveByState(7, true);
                ShowActiveByState(8, true);
            }
            else
            {
                ShowActiveByState(7, UnitySingleton<QuestManager>.Instance.QuestIsAccept(14, 2));
                ShowActiveByState(8, UnitySingleton<QuestManager>.Instance.QuestIsAccept(3, 5));
            }
            ShowActiveByState(9, !UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.TradeWarOff);

            ShowActiveByState(10, true);
        }
        //五周年庆 初始化时要判断
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("leaderwar_reward") > 0)
        {
            ShowBossReward(true);
        }
        else
        {
            ShowBossReward(false);
        }


        ResetTopRightPos();
        UnitySingleton<UIManager>.Instance.SetBtnAutoFightLabel();
        ShowAreanBtn(false);
    }

    /// <summary>
    /// Sets the boss-reward button, its blue tip effect and the bshowWorldboss flag together, so a
    /// later expand through ShowTip restores the same effect state.
    /// </summary>
    public void ShowBossReward(bool bShow)
    {
        ShowActiveByState(1, bShow);
        objBossReward.transform.FindChild("effect_Active_Tip_blue").gameObject.SetActive(bShow);
        bshowWorldboss = bShow;

    }

    public void ShowAreanBtn(bool bshow)
    {
        AreanObj.SetActive(bshow);
    }

    /// <summary>
    /// The format text is fetched once and cached in WarTimeStr. Each call restarts the countdown
    /// from the given number of seconds, which FixedUpdate turns into a minutes and seconds label.
    /// </summary>
    public void SetCampWarTime(uint time)
    {
        if (WarTimeStr.Equals(string.Empty))
        {
            WarTimeStr = UnitySingleton<DataManager>.Instance.GetString(100455);
        }
        bShowWarTime = true;
        Wartime = (float)time;
    }

    /// <summary>
    /// Shows the first-charge button when the player has never recharged, or has recharged but not
    /// claimed the reward. The extra label shows only in the second case. Example: RechargeCount 2
    /// and GetFirstRechargeReward 0 give both button and label; RechargeCount 2 and
    /// GetFirstRechargeReward 1 hide the button.
    /// </summary>
    public void ShowFirstCharge()
    {
        if (GameApp.gameShows.ChargeFirstOff)
        {
            return;
        }
        bShow = false;
        LableBShow = false;

        int bRecharge = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("RechargeCount");
        int getRecharge = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GetFirstRechargeReward");
        if (bRecharge == 0 || (bRecharge > 0 && getRecharge == 0))
        {
            bShow = true;
        }

        if (bRecharge > 0 && getRecharge == 0)
        {
            LableBShow = true;
        }

        ShowActiveByState(6, bShow);

        Btn_FirstCharge.transform.FindChild("Label_").gameObject.SetActive(LableBShow);
    }

    /// <summary>
    /// Returns how much the online reward adds to the reward badge, 0 or 1. It returns 0 when the
    /// feature is off, in the excluded room types, or when OnlineRewardID is 5. Otherwise it sets
    /// RewardTime to the configured time for the current ID minus the recorded online time and
    /// starts the countdown. Example: configured Time 300 and OnlineRewardTime 120 give RewardTime
    /// 180 and a return of 0; an elapsed 300 or more gives 1.
    /// </summary>
    public int ShowOnlineReward()
    {
        if (GameApp.gameShows.RewardOnlineOff)
        {
            return 0;
        }
        bGet = false;

        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE ||
            UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_GODCEMETERY ||
            UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_FAMILYREGION ||
            UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR ||
            UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
        {
            return 0;
        }
        OnlineRewardConfing reward = UnitySingleton<DataManager>.Instance.OnlineReward;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID") != 5)
        {
            // OnlineRewardID indexes the onlinereward config array directly, so IDs other than 5
            // must be valid indices.
            RewardTime = reward.onlinereward[UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID")].Time -
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardTime");
        }
        else
        {
            return 0;
        }
        if (!bGet)
        {

            timeGo = true;
            if (RewardTime <= 0)
            {
                return 1;
            }
            return 0;
        }
        timeGo = false;
        return 1;

    }

    /// <summary>
    /// Toggles the grid between expanded and collapsed with tweens. It locks clicks and starts a
    /// 0.5 s timer that FixedUpdate ends with BtnListMoveEnd, longer than the 0.2 s button tweens.
    /// Index 0 is skipped in both loops, so Btn_Control stays in place and only rotates.
    /// </summary>
    private void BtnListMove()
    {
        bCanClick = false;
        moveTime = 0.5f;
        bmoveing = true;
        if (!bShowBtnlist)
        {
            bShowBtnlist = true;
            // The tip effects come back 0.6 s later, after the buttons have finished growing into
            // place.
            StartCoroutine(ShowTip(0.6f, true));
            tweenR_Position.to = new Vector3(0f, 0, -180f);
            tweenR_Position.from = Vector3.zero;
            tweenR_Position.Reset();
            tweenR_Position.enabled = true;
            OpnSpr.spriteName = "Icon_-";
            OpnSpr.transform.localScale = new Vector3(51, 19, 1);
            // Each button tweens from where it is now to its slot and from zero scale to full.
            // Colliders are turned back on so the buttons accept taps again.
            for (int i = 1; i < listActive.Count; ++i)
            {
                TweenPosition tp = listActive[i].GetComponent<TweenPosition>();
                tp.from = tp.transform.localPosition;
                tp.to = GetActivePosition(i);
                TweenScale ts = listActive[i].GetComponent<TweenScale>();
                ts.from = Vector3.zero;
                ts.to = Vector3.one;
                listActive[i].GetComponent<BoxCollider>().enabled = true;
                tp.duration = ts.duration = 0.2f;
                if (listActive[i].name.StartsWith("Btn_Act_")) listActive[i].GetComponent<Item_ActiveDymic>().ShowEffect(true);
                tp.Reset();
                ts.Reset();
                tp.enabled = true;
                ts.enabled = true;
            }
            ShowNightRoomUI(true);
        }
        else
        {
            StartCoroutine(ShowTip(0f, false));
            tweenR_Position.to = Vector3.zero;
            tweenR_Position.from = new Vector3(0f, 0f, -180f);
            tweenR_Position.Reset();
            tweenR_Position.enabled = true;
            OpnSpr.spriteName = "ICON_+";
            OpnSpr.transform.localScale = new Vector3(51, 51, 1);
            bShowBtnlist = false;
            bShowBtn = false;
            FunctionBtn.gameObject.SetActive(false);
            // Collapsing sends every button to slot 0, under Btn_Control, scales it to zero and
            // disables its collider so hidden buttons can't be tapped.
            Vector3 to = GetActivePosition(0);
            for (int i = 1; i < listActive.Count; ++i)
            {
                if (listActive[i].name.StartsWith("Btn_Act_")) listActive[i].GetComponent<Item_ActiveDymic>().ShowEffect(false);
                TweenPosition tp = listActive[i].GetComponent<TweenPosition>();
                tp.from = tp.transform.localPosition;
                tp.to = to;
                listActive[i].GetComponent<BoxCollider>().enabled = false;
                TweenScale ts = listActive[i].GetComponent<TweenScale>();
                ts.to = Vector3.zero;
                ts.from = Vector3.one;
                tp.duration = ts.duration = 0.2f;
                ts.Reset();
                tp.Reset();
                ts.enabled = true;
                tp.enabled = true;
            }
            // The nightmare room panel follows the grid, so it is hidden while the grid is
            // collapsed.
            ShowNightRoomUI(false);
        }
    }

    /// <summary>
    /// 显示噩梦房UI
    /// </summary>
    private void ShowNightRoomUI(bool bshow)
    {
        // Acts only in single-player rooms whose current map ID matches a room config entry of
        // nightmare type; the first match wins.
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count; i++)
            {
                if ((int)UnitySingleton<SceneManager>.Instance.CurMapID == UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].RoomID &&
                    UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].Roomtype == (int)ROOM_TYPE.RL_Nightmare)       //噩梦房
                {
                    objnightmareRoomInfo.gameObject.SetActive(bshow);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Collapses the grid at once, without tweens or the click lock, by snapping rotation,
    /// positions and scales to their collapsed values.
    /// </summary>
    private void AllButtonGoIn()
    {
        StartCoroutine(ShowTip(0f, false));
        bShowBtnlist = false;
        tweenR_Position.transform.localRotation = Quaternion.identity;
        OpnSpr.spriteName = "ICON_+";
        OpnSpr.transform.localScale = new Vector3(51, 51, 1);
        Vector3 to = GetActivePosition(0);
        for (int i = 1; i < listActive.Count; ++i)
        {
            listActive[i].transform.localPosition = to;
            listActive[i].transform.localScale = Vector3.zero;
            if (listActive[i].name.StartsWith("Btn_Act_")) listActive[i].GetComponent<Item_ActiveDymic>().ShowEffect(false);
        }
    }

    /// <summary>
    /// Only expands; if the grid is already open nothing happens.
    /// </summary>
    public void ShowBtnList()
    {
        if (!bShowBtnlist)
        {
            BtnListMove();
        }
    }

    private void BtnListMoveEnd()
    {
        bCanClick = true;
        bmoveing = false;
    }

    /// <summary>
    /// FixedUpdate runs three independent timers. In Unity, Time.deltaTime returns the fixed step
    /// inside FixedUpdate, so all three advance by the same amount.
    /// </summary>
    void FixedUpdate()
    {
        if (bmoveing)
        {
            moveTime -= Time.deltaTime;
            if (moveTime <= 0.01f)
            {
                BtnListMoveEnd();
            }
        }
        if (timeGo)
        {
            // ShowTime collects fixed steps and takes one off RewardTime each time it passes one
            // second. When RewardTime reaches 0 the countdown stops and bGet is set.
            if (RewardTime > 0)
            {
                ShowTime += Time.fixedDeltaTime;
                if (ShowTime > 1)
                {
                    --RewardTime;
                    ShowTime = 0;
                }
            }
            else
            {
                timeGo = false;
                bGet = true;
            }
        }
        if (bShowWarTime)
        {
            Wartime -= Time.fixedDeltaTime;
            if (Wartime > 0)
            {
                // Splits the remaining seconds into minutes and seconds for the cached format; for
                // example 125.4 gives W_M 2 and W_S 5.
                int W_M = (int)(Wartime / 60);
                int W_S = (int)(Wartime - W_M * 60);
                if (W_S < 0)
                {
                    W_S = 0;
                }
                WarTimeLabel.text = string.Format(WarTimeStr, W_M, W_S);
            }
            else
            {
                // The label keeps its last text once the countdown ends; only the updates stop.
                bShowWarTime = false;
            }
        }
    }

    #region strongPoint显示
    /// <summary>
    /// 显示特殊的辅助按钮
    /// </summary>
    /// <param name="type"></param>
    public void ShowSpecialBtn(int type)
    {
        // Type 1 shows the button behind state type 8 and type 2 the one behind type 7; other
        // values do nothing.
        switch (type)
        {
            case 1://战区按钮
                ShowActiveByState(8, true);
                break;
            case 2://时空抉择按钮
                ShowActiveByState(7, true);
                break;
        }
    }

    /// <summary>
    /// Hides the minimap, the function bar and the activity grid.
    /// </summary>
    public void ShowColosseum()
    {
        InitComponent();
        minimap.gameObject.SetActive(false);
        transform.FindChild("Function").gameObject.SetActive(false);
        objActiveList.SetActive(false);
    }

    /// <summary>
    /// Sets up the room panels and auto-fight, then hides the optional fixed buttons. AllButtonGoIn
    /// collapses the grid at once, before the last two buttons are removed.
    /// </summary>
    public void ShowOwnArea()
    {
        RoomLifeTime();
        RoomMonsterTarget();
        UnitySingleton<UIManager>.Instance.SetAutoFightState(true);
        UnitySingleton<UIManager>.Instance.SetBtnAutoFightLabel();
        ShowActiveByState(11, false);
        ShowActiveByState(6, false);
        ShowActiveByState(7, false);
        ShowActiveByState(8, false);
        AllButtonGoIn();
        ShowActiveByState(9, false);
        ShowActiveByState(10, false);
    }

    /// <summary>
    /// Only single-player rooms use the room panel. The room time shows unless the map's region
    /// info has IsShow equal to 1, and the monster count shows unless IsShowNum equals 1.
    /// </summary>
    public void RoomLifeTime()
    {
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE)//单人房间
        {
            objRoomInfo.gameObject.SetActive(true);

            if (UnitySingleton<SceneManager>.Instance.GetMapInfoByID((int)UnitySingleton<SceneManager>.Instance.CurMapID).Rlist.regioninfo.IsShow != 1)
            {
                objRoomInfo.ShowRoomTime(true);
                objRoomInfo.RoomLifeTime(UnitySingleton<UIManager>.Instance.LifeTime);
            }
            else
            {
                objRoomInfo.ShowRoomTime(false);
            }

            if (UnitySingleton<SceneManager>.Instance.GetMapInfoByID((int)UnitySingleton<SceneManager>.Instance.CurMapID).Rlist.regioninfo.IsShowNum != 1)
            {
                objRoomInfo.ShowMonsterNum(true);
            }
            else
            {
                objRoomInfo.ShowMonsterNum(false);
            }
        }
    }

    /// <summary>
    /// 显示右上所有按钮
    /// </summary>
    public void ShowTopRightActives(bool bshow)
    {
        InitComponent();
        objActiveList.SetActive(bshow);
    }

    /// <summary>
    /// Puts the normal scene layout back: minimap, function bar and grid visible, and room,
    /// nightmare and camp-war panels hidden. The optional buttons are then shown again under the
    /// same rules as in InitComponent.
    /// </summary>
    public void ShowNormal()
    {
        InitComponent();
        minimap.gameObject.SetActive(true);
        otherHead.gameObject.SetActive(false);
        objRoomInfo.gameObject.SetActive(false);
        objnightmareRoomInfo.ShowRoomInfoUI(false);
        CampWarTimeObj.SetActive(false);
        transform.FindChild("Function").gameObject.SetActive(true);
        objActiveList.SetActive(true);

        if (UnitySingleton<DataManager>.Instance.HaveEverQuest)
        {

            obj_eq.SetActive(true);
        }
        else
        {
            obj_eq.SetActive(false);
        }

        if (!UnitySingleton<DataManager>.Instance.bLimitFunction)
        {
            ShowActiveByState(7, true);
            ShowActiveByState(8, true);
        }
        else
        {
            ShowActiveByState(7, UnitySingleton<QuestManager>.Instance.QuestIsAccept(14, 2));
            ShowActiveByState(8, UnitySingleton<QuestManager>.Instance.QuestIsAccept(3, 5));
        }

        UnitySingleton<UIManager>.Instance.SetAutoFightState(true);
        UnitySingleton<UIManager>.Instance.SetBtnAutoFightLabel();

        ShowActiveByState(9, !UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.TradeWarOff);

        ShowActiveByState(10, true);
    }

    /// <summary>
    /// Hides only the minimap and the grid; the function bar keeps its current state.
    /// </summary>
    public void ShowDuel()
    {
        InitComponent();
        minimap.gameObject.SetActive(false);
        objActiveList.SetActive(false);
    }

    /// <summary>
    /// ClearAllTopRight destroys every runtime activity button before the optional fixed buttons
    /// are hidden, leaving only the core buttons and any boss reward.
    /// </summary>
    public void ShowWorldBoss()
    {
        InitComponent();
        ClearAllTopRight();
        UnitySingleton<UIManager>.Instance.SetAutoFightState(true);
        UnitySingleton<UIManager>.Instance.SetBtnAutoFightLabel();
        ShowActiveByState(11, false);
        ShowActiveByState(6, false);
        ShowActiveByState(7, false);
        ShowActiveByState(8, false);
        UnitySingleton<UIManager>.Instance.SetBtnAutoFightLabel();
        ShowActiveByState(9, false);
        ShowActiveByState(10, false);

        ResetTopRightPos();
    }
    #endregion

    #region 共有接口
    /// <summary>
    /// Each time the window opens, the function panel flag is reset, the minimap is loaded and all
    /// badge counts are recomputed. The achievement coroutine starts only on the first Show of the
    /// run.
    /// </summary>
    public override void Show()
    {
        base.Show();
        bShowBtn = false;
        StartCoroutine(ShowMiniMap());
        ShowEverQuestNum();
        ShowEmailNum();
        ShowRewardNum();
        ShowDrawNum();
        if (Setach)
        {
            Setach = false;
            StartCoroutine(SetAchievement());
        }
    }
    /// <summary>
    /// Ends at once without doing anything; Show still starts it the first time.
    /// </summary>
    public IEnumerator SetAchievement()
    {
        yield break;
    }

    /// <summary>
    /// Only click events are handled; the event name is the clicked button's object name.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _Onclick(name);
                break;
            default:
                break;
        }
    }

    #endregion

    #region 初始化

    /// <summary>
    /// Waits until the asset manager has downloaded the current scene's texture, then binds it to
    /// the minimap with the main player's transform to track. The texture is unloaded once the
    /// minimap has been initialised. Any exception is logged together with the scene name rather
    /// than thrown.
    /// </summary>
    IEnumerator ShowMiniMap()
    {
        string mapName = UnitySingleton<SceneManager>.Instance.CurrentScene;
        yield return UnitySingleton<AssetManager>.Instance.StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(mapName, AssetType.Texture));
        try
        {
            Texture map = (Texture)UnitySingleton<AssetManager>.Instance.GetResource(mapName, AssetType.Texture);
            minimap.Init(map, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().transform);
            minimap.SetMapName(UnitySingleton<SceneManager>.Instance.GetMapName((int)UnitySingleton<SceneManager>.Instance.CurMapID));
            // The map tip pops up only in the plain scene and world-tree scene types.
            if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_SCENE || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_WORLDTREE)
            {
                UnitySingleton<UIManager>.Instance.ShowMapTip(UnitySingleton<SceneManager>.Instance.GetMapTipName((int)UnitySingleton<SceneManager>.Instance.CurMapID));
            }
            map = null;
            UnitySingleton<AssetManager>.Instance.Unload(mapName, AssetType.Texture);
        }
        catch (Exception e)
        {
            Helper.LogError(e);
            Helper.LogError(UnitySingleton<SceneManager>.Instance.CurrentScene);
        }
    }


    #endregion

    #region 按钮响应

    /// <summary>
    /// Routes a click by button object name. Most cases check bCanClick so taps during a grid slide
    /// are dropped. Several also call ShowFountion, which closes the function panel when it is
    /// open.
    /// </summary>
    void _Onclick(string name)
    {
        switch (name)
        {
            case "Btn_Reward":
                if (bCanClick)
                {
                    UnitySingleton<UIManager>.Instance.ShowReward();
                }
                break;
            case "Btn_Draw":
                if (bCanClick)
                {
                    // ShowFountion runs first here, so the panel that holds Btn_Draw closes before
                    // the treasury UI opens.
                    ShowFountion();
                    UnitySingleton<UIManager>.Instance.ShowTempleTreasury();
                }
                break;
            case "Btn_Active1":
                {
                    if (bCanClick)
                    {
                        if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)UNLOCK_TYPE.NLT_ActiveUnLock))
                        {
                            UnitySingleton<UIManager>.Instance.ShowUINewActive();
                        }
                    }
                }
                break;
            case "Btn_Coupon":
                {
                    if (bCanClick)
                    {
                        // The selected server ID is the only field passed to the Android SDK call.
                        string[] s = { GameApp.Instance.CurChoseServerId.ToString() };
                        SDKManager.UnityToAndroid(U2SMESSAGE.gameCoupon.ToString(), SDKManager.Instance.arrToStr(s));
                    }
                }
                break;
            case "Btn_Function":
                {
                    if (bCanClick)
                    {
                        ShowFountion();
                    }
                }
                break;
            case "Btn_Email":
                {
                    // IsInSpecilScene shows its own tip when it blocks, so no else branch is
                    // needed.
                    if (IsInSpecilScene() && bCanClick)
                    {
                        UnitySingleton<UIManager>.Instance.GetEmailUI().Show();
                        ShowFountion();
                    }
                }
                break;
            case "Btn_Rank":
                {
                    if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)UNLOCK_TYPE.NLT_RankUnLock) && IsInSpecilScene() && bCanClick)
                    {
                        RelationUserListCmd msg = new RelationUserListCmd();
                        msg.nType = (int)RELATION_TYPE.RELATION_STARTING1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(msg));
                        ShowFountion();
                    }
                }
                break;
            case "Btn_Shop":
                {
                    // The first shop open as a guest, with the local "shop" setting still -1,
                    // records the setting as 1 before sending the open request. Later opens send
                    // the request directly. Both branches refuse in the public arena, or while
                    // clicks are locked, with the same tip.
                    if (UnitySingleton<GameApp>.Instance.bGuestLogin && LocalSetting.GetOnlineSetting("shop") == -1)
                    {
                        if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC && bCanClick)
                        {
                            LocalSetting.SetOnlineSetting("shop", 1);
                            MSGC2S_INCREMENTSHOPOPEN msg = new MSGC2S_INCREMENTSHOPOPEN();
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(ECheckType.CENTER_NONE, UnitySingleton<DataManager>.Instance.GetString(100268));
                        }
                    }
                    else
                    {
                        if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC && bCanClick)
                        {
                            MSGC2S_INCREMENTSHOPOPEN msg = new MSGC2S_INCREMENTSHOPOPEN();
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(ECheckType.CENTER_NONE, UnitySingleton<DataManager>.Instance.GetString(100268));
                        }
                    }
                    // This runs in every branch, even when the shop request was refused.
                    string[] s = { GameApp.Instance.CurChoseServerId.ToString() };
                    SDKManager.UnityToAndroid(U2SMESSAGE.chaxunachievement.ToString(), SDKManager.Instance.arrToStr(s));

                }
                break;
            case "BtnClose":
                if (bCanClick)
                {
                    ShowFountion();
                }
                break;
            case "Btn_Setting":
                {
                    if (bCanClick)
                    {
                        UnitySingleton<UIManager>.Instance.ShowSysSetting();
                        ShowFountion();
                    }
                }
                break;
            case "Btn_Room":
                if (bCanClick)
                {
                    UnitySingleton<UIManager>.Instance.ShowUIRoom(EUIRoomType.UIROOM_ALL);
                }
                break;
            case "Btn_Close":
                {
                    if (bCanClick)
                    {
                        ShowFountion();
                    }
                }
                break;
            case "Btn_Vip":
                {
                    if (bCanClick)
                    {
                        ShowFountion();
                        UnitySingleton<UIManager>.Instance.ShowVipUI();
                    }
                }
                break;
            // Uses bmoveing instead of bCanClick; both change together in BtnListMove and
            // BtnListMoveEnd.
            case "Btn_Postion":
                {
                    if (bmoveing)
                    {
                        return;
                    }
                    BtnListMove();

                }
                break;
            case "Btn_GetMoney":
                if (bCanClick)
                {
                    if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)UNLOCK_TYPE.NLT_ImpUnLock))
                    {
                        UnitySingleton<UIManager>.Instance.ShowUIGetMoney();
                    }
                }
                break;
            case "Btn_AutoFightSet":
                if (bCanClick)
                {
                    UnitySingleton<UIManager>.Instance.ShowAutoFight();
                    ShowFountion();
                }
                break;
            // This case sends the request without checking bCanClick.
            case "Btn_GetBossReward":
                MSGC2S_MISC_LEADERWARREGIONRANK msgReward = new MSGC2S_MISC_LEADERWARREGIONRANK();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgReward));
                break;
            case "Btn_SignIn":
                if (bCanClick)
                {
                    UnitySingleton<UIManager>.Instance.ShowSignInAndLog();
                }
                break;
            case "Btn_Notice":
                {
                    if (bCanClick)
                    {
                        UnitySingleton<UIManager>.Instance.ShowUINotice();
                        ShowFountion();
                    }
                }
                break;
            case "Btn_PowerSplit":
                if (bCanClick)
                {
                    if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
                    {
                        MSGC2S_GETFIGHTPOWER sendMsg = new MSGC2S_GETFIGHTPOWER();
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(sendMsg));
                    }
                }
                break;
            case "Btn_SpaceKey":
                {
                    // The space key is refused on the map600 scene. Elsewhere, players below level
                    // 40 use one key item and players at 40 or above use the other. Either way, a
                    // missing item shows the same tip.
                    if (UnitySingleton<SceneManager>.Instance.CurrentScene == "map600")
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 1, UnitySingleton<DataManager>.Instance.GetString(99380));
                        return;
                    }
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < 40)
                    {
                        Goods item = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("33时空之匙");
                        if (item != null)
                        {
                            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseGoods(item, 1, true);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(true, 1, UnitySingleton<DataManager>.Instance.GetString(155083));
                        }
                    }
                    else
                    {
                        Goods item = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("41时空之匙");
                        if (item != null)
                        {
                            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseGoods(item, 1, true);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(true, 1, UnitySingleton<DataManager>.Instance.GetString(155083));
                        }
                    }
                }
                break;
            case "Btn_FirstChargeReward":
                UnitySingleton<UIManager>.Instance.ShowChargeUI();
                break;
            case "UserCenter":
                break;
            case "Btn_TradeWar":
                {
                    if (bCanClick)
                    {
                        MSGC2S_FVF_QUERYINFO querymsg = new MSGC2S_FVF_QUERYINFO();
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(querymsg));
                    }
                }
                break;
            case "Btn_EverQuest":
                {
                    UnitySingleton<UIManager>.Instance.ShowEverQuest();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the OK button of message box 320057 is handled. It repeats the guest first-open shop
    /// path: it marks the "shop" setting and sends the open request, unless in the public arena or
    /// while clicks are locked.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {

        switch (btnType)
        {
            case EBtnType.OK:
                {
                    if (index == 320057)
                    {
                        if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC && bCanClick)
                        {
                            LocalSetting.SetOnlineSetting("shop", 1);
                            MSGC2S_INCREMENTSHOPOPEN msg = new MSGC2S_INCREMENTSHOPOPEN();
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(ECheckType.CENTER_NONE, UnitySingleton<DataManager>.Instance.GetString(100268));
                        }
                    }
                    break;
                }
            default:
                break;
        }
    }
    /// <summary>
    /// Toggles the function panel. Opening it re-checks whether the draw button should show, which
    /// also needs a quest check, and whether the coupon button should show, each under its game
    /// switch.
    /// </summary>
    private void ShowFountion()
    {
        if (bShowBtn)
        {
            bShowBtn = false;
            FunctionBtn.gameObject.SetActive(false);
        }
        else
        {
            bShowBtn = true;
            FunctionBtn.gameObject.SetActive(true);
            if (!GameApp.gameShows.DrawOff)
            {
                objDraw.SetActive(UnitySingleton<QuestManager>.Instance.QuestIsAccept(42, 6));
            }
            else
            {
                objDraw.SetActive(false);
            }
            if (GameApp.gameShows.CouponOff)
            {
                objCoupon.SetActive(false);
            }
            else
            {
                objCoupon.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Restores clicks and makes sure the panel is hidden if its flag says closed.
    /// </summary>
    private void FountionMoveEnd()
    {
        bCanClick = true;
        if (!bShowBtn)
        {
            FunctionBtn.gameObject.SetActive(false);
        }
    }
    #endregion

    public bool GetShowBtnlist()
    {
        return bShowBtnlist;
    }

    /// <summary>
    /// 判断是否在特殊的场景中不能使用某些功能
    /// </summary>
    /// <returns>true既特殊场景</returns>
    private bool IsInSpecilScene()
    {
        // Despite its name, returns true when the action is allowed. In the public arena or leader
        // war it shows a tip and returns false, so callers go ahead only on true.
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR)
        {
            UnitySingleton<UIManager>.Instance.ShowTip(ECheckType.CENTER_NONE, UnitySingleton<DataManager>.Instance.GetString(100268));
            return false;
        }
        return true;
    }
    /// <summary>
    /// 显示/隐藏 至尊任务 按钮
    /// </summary>
    public void ShowEverQuest(bool bshow)
    {
        obj_eq.SetActive(bshow);
    }
    /// <summary>
    /// 显示 至尊任务 奖励数量
    /// </summary>
    public void ShowEverQuestNum()
    {
        // The email badge includes this count, so ShowEmailNum is called again at the end to keep
        // both badges in step.
        int num = UnitySingleton<DataManager>.Instance.RewardNum_EQ();
        if (num != 0)
        {
            eq_bg.SetActive(true);
            eq_numLab.gameObject.SetActive(true);
            eq_numLab.text = num.ToString();
        }
        else
        {
            eq_bg.SetActive(false);
            eq_numLab.gameObject.SetActive(false);
        }
        ShowEmailNum();
    }

    /// <summary>
    /// 显示邮箱奖励数量and圣殿奖励
    /// </summary>
    public void ShowEmailNum()
    {
        int newEmailNum = UnitySingleton<DataManager>.Instance.GetNewEmailNum(); //邮件
        int reardNum = UnitySingleton<DataManager>.Instance.RewardNum_EQ();  //至尊
        // Token items count only when draw is enabled and the same quest check that shows the draw
        // button passes.
        if (!GameApp.gameShows.DrawOff && UnitySingleton<QuestManager>.Instance.QuestIsAccept(42, 6))
        {
            reardNum += UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("圣殿令牌");  //圣殿
        }

        if (newEmailNum != 0)
        {
            if (reardNum == 0)                      //邮箱按钮隐藏，主界面显示，一起显示
            {
                for (int i = 0; i < 2; i++)
                {
                    EmailNumBg[i].SetActive(true);
                    EmailNumLabel[i].gameObject.SetActive(true);
                    EmailNumLabel[i].text = newEmailNum.ToString();
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    EmailNumBg[i].SetActive(true);
                    EmailNumLabel[i].gameObject.SetActive(true);
                    if (i == 0)
                    {
                        EmailNumLabel[i].text = (newEmailNum + reardNum).ToString();
                    }
                    else
                    {
                        EmailNumLabel[i].text = newEmailNum.ToString();
                    }
                }
            }
        }
        else
        {
            EmailNumBg[1].SetActive(false);
            EmailNumLabel[1].text = string.Empty;
            if (reardNum == 0)
            {
                EmailNumBg[0].SetActive(false);
                EmailNumLabel[0].text = string.Empty;
            }
            else
            {
                EmailNumBg[0].SetActive(true);
                EmailNumLabel[0].gameObject.SetActive(true);
                EmailNumLabel[0].text = reardNum.ToString();
            }
        }
    }
    /// <summary>
    /// After the delay, showing restores each tip effect from its flag and turns the shop effect
    /// on; hiding turns all four off. BtnListMove starts this coroutine and it runs separately from
    /// the tweens.
    /// </summary>
    private IEnumerator ShowTip(float time, bool isShow)
    {
        if (isShow)
        {
            yield return new WaitForSeconds(time);
            Btn_Active.transform.FindChild("effect_Active_Tip_red").gameObject.SetActive(bshowActive);
            Eff_Reward.SetActive(bshowReward);
            objBossReward.transform.FindChild("effect_Active_Tip_blue").gameObject.SetActive(bshowWorldboss);
            objShopEffect.SetActive(isShow);
        }
        else
        {
            yield return new WaitForSeconds(time);
            Btn_Active.transform.FindChild("effect_Active_Tip_red").gameObject.SetActive(isShow);
            Eff_Reward.SetActive(isShow);
            objBossReward.transform.FindChild("effect_Active_Tip_blue").gameObject.SetActive(isShow);
            objShopEffect.SetActive(isShow);
        }
    }

    /// <summary>
    /// The badge count is the number of token items the player holds; the badge hides at zero and
    /// then keeps its old text.
    /// </summary>
    public void ShowDrawNum()
    {
        int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("圣殿令牌");
        bshowDraw = num > 0;
        drawbg.SetActive(bshowDraw);
        drawlab.gameObject.SetActive(bshowDraw);
        if (bshowDraw)
        {
            drawlab.text = num.ToString();
        }
    }

    public void ShowRewardNum()
    {

        // The reward badge total is: unclaimed rewards, plus 1 if today's sign-in isn't done and
        // signs remain, plus the extra sign count, plus the activity count, plus 0 or 1 from the
        // online reward. The sign terms are skipped while SignMsg is null.
        int num = UnitySingleton<DataManager>.Instance.NotAllReward();
        if (UnitySingleton<DataManager>.Instance.SignMsg != null)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("NewMonthSignFlag_DAY") == 0 && UnitySingleton<DataManager>.Instance.SignMsg.ucSignCount < UnitySingleton<DataManager>.Instance.SignMsg.ucMaxSignCount)
            {
                num++;
            }
            num += UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("MonthSign_ExtraCount");
        }

        //活动
        num += UnitySingleton<DataManager>.Instance.GetActivesNum();
        num += ShowOnlineReward();
        // The blue tip is set straight away, and bshowReward lets ShowTip restore it after a
        // collapse and expand.
        bshowReward = num > 0;
        Eff_Reward.SetActive(bshowReward);
        rewardNumBg.SetActive(bshowReward);
        rewardNumLab.gameObject.SetActive(bshowReward);
        if (bshowReward)
        {
            rewardNumLab.text = num.ToString();
        }
    }

    /// <summary>
    /// Adds up the local positions of the button, the grid and the grid's parent, giving a position
    /// in the grid parent's parent space. Only the activity and copy-room unlock types are mapped;
    /// any other gets Vector3.zero.
    /// </summary>
    public Vector3 GetFountBtnPostion(int fountionindex)
    {
        switch (fountionindex)
        {
            case (int)UNLOCK_TYPE.NLT_ActiveUnLock:
                {
                    return Btn_Active.transform.localPosition + btnList.transform.localPosition + btnList.transform.parent.localPosition;
                }
            case (int)UNLOCK_TYPE.NLT_CopyUnLock:
                {
                    return Btn_CopyRoom.transform.localPosition + btnList.transform.localPosition + btnList.transform.parent.localPosition;
                }
            default:
                {
                    return Vector3.zero;
                }
        }
    }

    /// <summary>
    /// State 2 shows both the red effect and the state label; any other state hides both. Calls
    /// made before InitComponent are ignored.
    /// </summary>
    public void ShowTradeWarEffect(int state)
    {
        if (bInit && TradeWarEffect != null)
        {
            if (state == 2)
            {
                TradeWarEffect.SetActive(true);
                TradeWarState.SetActive(true);
            }
            else
            {
                TradeWarEffect.SetActive(false);
                TradeWarState.SetActive(false);
            }
        }
    }

    #region 右上小按钮基本接口
    /// <summary>
    /// 显示右上设置按钮
    /// </summary>
    /// <param name="act"></param>
    public void ShowActiveByState(ActiveInfo act, int state)
    {
        if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_SCENE && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_WORLDTREE)
        {
            return;
        }
        if (objActive == null)
        {

            // The hidden template button is found lazily and cloned for each new activity.
            objActive = transform.FindChild("ActiveList/BtnList/Btn_Act").gameObject;
        }
        GameObject obj = checkActive("Btn_Act_" + act.ID);
        // When BShow is 1, a nonzero country state stored for this activity ID hides the button.
        if (act.BShow == 1 && UnitySingleton<UIManager>.Instance.CountryStateValue.ContainsKey((int)act.ID) && UnitySingleton<UIManager>.Instance.CountryStateValue[(int)act.ID] != 0)
        {
            state = 0;
        }

        // For BaoKu 14, the button hides once the player's script variable equals its Max plus the
        // value of CameState().
        if (act.BaoKu == 14 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(act.scripvar.Name) == (act.scripvar.Max + UnitySingleton<UIManager>.Instance.CameState()))
        {
            state = 0;
        }

        if (state == 0)
        {
            if (obj != null)
            {
                DelActiveInList(obj);
            }
        }
        else if (obj == null)
        {
            // A new clone goes at the end of the list. If the grid is collapsed, it starts at slot
            // 0 with zero scale and no effect, to match the other hidden buttons.
            obj = (GameObject)Instantiate(objActive);
            obj.SetActive(true);
            obj.transform.parent = objActive.transform.parent;
            obj.transform.localPosition = GetActivePosition(listActive.Count);
            obj.transform.localScale = Vector3.one;
            obj.name = "Btn_Act_" + act.ID;
            obj.GetComponent<Item_ActiveDymic>().SetData(act, state);
            if (bShowBtnlist)
            {
                obj.transform.localPosition = GetActivePosition(listActive.Count);
            }
            else
            {
                obj.transform.localPosition = GetActivePosition(0);
                obj.transform.localScale = Vector3.zero;
                obj.GetComponent<Item_ActiveDymic>().ShowEffect(false);
            }

            listActive.Add(obj);
        }
        else
        {
            obj.GetComponent<Item_ActiveDymic>().SetData(act, state);
        }
    }

    /// <summary>
    /// 显示右上设置按钮
    /// </summary>
    public void ShowActiveByState(int type, bool bshow)
    {

        switch (type)
        {
            case 1:
                SetOtherBtnInRight(objBossReward, bshow);
                break;
            case 2:
                SetOtherBtnInRight(objGrandInfo, bshow);
                break;
            case 3:
                SetOtherBtnInRight(Btn_Control, bshow, 0);
                break;
            case 4:
                SetOtherBtnInRight(objFunction, bshow, 1);
                break;
            case 5:
                SetOtherBtnInRight(objShop, bshow, 2);
                break;
            case 11:
                int n_LV = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;
                if (n_LV >= 37 && n_LV < 50 && bshow)
                {
                    SetOtherBtnInRight(Btn_SpaceKey, true, 3);
                }
                else
                {
                    SetOtherBtnInRight(Btn_SpaceKey, false, 3);
                }
                break;
            case 6:
                SetOtherBtnInRight(Btn_FirstCharge, bshow, 4);
                break;
            case 7:
                SetOtherBtnInRight(Btn_CopyRoom, bshow, 5);
                break;
            case 8:
                SetOtherBtnInRight(Btn_Active, bshow, 6);
                break;
            case 9:
                SetOtherBtnInRight(Btn_TradeWar, bshow && !(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < 20), 7);
                break;
            case 10:
                SetOtherBtnInRight(Btn_Reward, bshow, 8);
                break;
        }
        ResetTopRightPos();
    }

    /// <summary>
    /// Shows or hides a fixed button that has a preferred slot. A new entry goes in at its
    /// preferred slot, but never after the first runtime activity button, so fixed buttons stay
    /// ahead of them. Example: in [Control, Function, Shop, Btn_Act_3], a button with slot 8 goes
    /// in at index 3.
    /// </summary>
    private void SetOtherBtnInRight(GameObject obj, bool bshow, int pos)
    {
        GameObject tmp_obj = null;
        if (obj == null)
        {
            return;
        }
        obj.SetActive(bshow);
        tmp_obj = checkActive(obj.name);
        if (bshow)
        {
            obj.transform.localScale = Vector3.one;
            // This position is provisional; the ResetTopRightPos call made by ShowActiveByState
            // then places the button by its real index.
            obj.transform.localPosition = GetActivePosition(pos);
            if (tmp_obj == null)
            {
                bool b_notFound = false;
                for (int i = 0; i < listActive.Count; ++i)
                {
                    if (listActive[i].name.StartsWith("Btn_Act_"))
                    {
                        b_notFound = true;
                        listActive.Insert(i > pos ? pos : i, obj);
                        break;
                    }
                }
                if (!b_notFound)
                {
                    // With no activity buttons, a slot beyond the list end appends, so indices
                    // stay contiguous.
                    if (pos < listActive.Count)
                    {
                        listActive.Insert(pos, obj);
                    }
                    else
                    {
                        listActive.Add(obj);
                    }
                }
            }
        }
        else
        {
            // Hiding sets scale to zero and removes the entry from the list. Fixed buttons are
            // only taken out of the list, never destroyed.
            obj.transform.localScale = Vector3.zero;
            if (tmp_obj != null)
            {
                DelActiveInList(tmp_obj);
            }
        }
    }

    /// <summary>
    /// The variant without a slot always appends at the end and places the button at that new
    /// index.
    /// </summary>
    private void SetOtherBtnInRight(GameObject obj, bool bshow)
    {
        GameObject tmp_obj = null;
        if (obj == null)
        {
            return;
        }
        obj.SetActive(bshow);
        tmp_obj = checkActive(obj.name);
        if (bshow)
        {
            obj.transform.localScale = Vector3.one;
            if (tmp_obj == null)
            {
                obj.transform.localPosition = GetActivePosition(listActive.Count);
                listActive.Add(obj);
            }
        }
        else
        {
            obj.transform.localScale = Vector3.zero;
            if (tmp_obj != null)
            {
                DelActiveInList(tmp_obj);
            }
        }
    }
    /// <summary>
    /// 返回按钮坐标
    /// </summary>
    /// <param name="pos">坐标序号</param>
    /// <returns>坐标</returns>
    private Vector3 GetActivePosition(int pos)
    {
        // Lays slots out in rows of four that grow leftward and downward from the top-right.
        // Example: slot 5 is column 1, row 1, giving (-297, -103, 0); slot 0 is (-215, -18, 0).
        int x = pos % 4;
        int y = pos / 4;
        Vector3 tmppos = new Vector3(-215 - 82 * x, -18 - 85 * y, 0);
        return tmppos;
    }

    /// <summary>
    /// 移除所有有活动的按钮
    /// </summary>
    public void ClearAllTopRight()
    {
        // Destroys and removes only runtime activity entries. The index steps back after each
        // removal so the entry that shifts into slot i is not skipped.
        for (int i = 0; i < listActive.Count; ++i)
        {
            if (listActive[i] != null && listActive[i].name.StartsWith("Btn_Act_"))
            {
                Destroy(listActive[i]);
                listActive.Remove(listActive[i]);
                --i;
            }
        }
    }

    /// <summary>
    /// 移除指定活动按钮
    /// </summary>
    /// <param name="obj"></param>
    private void DelActiveInList(GameObject obj)
    {
        // Finds the entry by name. Every later entry is moved one slot back before removal,
        // closing the gap while the list still holds the old indices. Only runtime activity clones
        // are destroyed; a name not found changes nothing.
        int tmp = -1;
        for (int i = 0; i < listActive.Count; ++i)
        {
            if (listActive[i].name == obj.name)
            {
                tmp = i;
            }
            if (tmp != -1 && i > tmp)
            {
                int n = i - 1;
                listActive[i].transform.localPosition = GetActivePosition(n);
            }
        }
        if (tmp != -1)
        {
            listActive.Remove(obj);
            if (obj != null && obj.name.StartsWith("Btn_Act_"))
            {
                Destroy(obj);
            }
        }
    }
    /// <summary>
    /// 检测右上按钮是否存在
    /// </summary>
    /// <param name="aname"></param>
    /// <returns></returns>
    private GameObject checkActive(string aname)
    {
        // Linear search by object name that returns the first match and skips null entries, so
        // names are expected to be unique in the list.
        for (int i = 0; i < listActive.Count; ++i)
        {
            if (listActive[i] != null && listActive[i].name == aname)
            {
                return listActive[i];
            }
        }
        return null;
    }



    /// <summary>
    /// 重新设置右上按钮坐标
    /// </summary>
    public void ResetTopRightPos()
    {
        Vector3 tmp = GetActivePosition(0);
        for (int i = 1; i < listActive.Count; ++i)
        {
            if (listActive[i] != null)
            {
                if (bShowBtnlist)
                {
                    listActive[i].transform.localPosition = GetActivePosition(i);
                }
                else
                {
                    listActive[i].transform.localPosition = tmp;
                    listActive[i].transform.localScale = Vector3.zero;
                    if (listActive[i].name.StartsWith("Btn_Act_"))
                        listActive[i].GetComponent<Item_ActiveDymic>().ShowEffect(false);
                }

            }

        }
    }
    #endregion

    /// <summary>
    /// 条件达成飞来后触发
    /// </summary>
    public void ReachEffectFly()
    {
        // Expands the grid first so the reward button is visible, then places a fresh copy of the
        // reach effect under it at a fixed offset.
        ShowBtnList();
        GameObject effectobj = (GameObject)Instantiate(reachEffectObj);
        effectobj.transform.parent = Btn_Reward.transform;
        effectobj.transform.localPosition = new Vector3(-245f, -530f, -100f);
        effectobj.transform.localScale = Vector3.one;
        effectobj.SetActive(true);
    }

    /// <summary>
    /// Turns on the nightmare room panel for single-player rooms whose map is a nightmare-type room
    /// in the room config.
    /// </summary>
    private void RoomMonsterTarget()
    {
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count; i++)
            {
                if ((int)UnitySingleton<SceneManager>.Instance.CurMapID == UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].RoomID &&
                    UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].Roomtype == (int)ROOM_TYPE.RL_Nightmare)       //噩梦房
                {
                    objnightmareRoomInfo.ShowRoomInfoUI(true);
                    break;
                }
            }
        }
    }

    public void SetRoomData(int typeid, int strid, int num)
    {
        // Data arriving before InitComponent has found the panel is ignored.
        if (objnightmareRoomInfo != null)
        {
            objnightmareRoomInfo.SetData(typeid, strid, num);
        }
    }

    public void SetMateState(bool bShow)
    {
        MateState.SetActive(bShow);
    }
}
