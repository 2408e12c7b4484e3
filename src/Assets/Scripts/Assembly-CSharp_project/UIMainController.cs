/*
 * Drives the main in-game HUD. On first use it looks up dozens of child panels under
 * Camera/Anchor/Panel, and from then on other game systems call it to show, hide or refresh those
 * panels. Scene changes go through SetSceneType, which picks a layout (normal, arena, duel, world
 * boss, demon, trade war and so on) by toggling anchors and top-right activity slots. FixedUpdate
 * does nothing until InitCompnent has run; after that it drives the on-screen joystick, the drug
 * cooldown bar, the combat and package-tip timers, the attack value roll-up, the broadcast and
 * world-notice queues kept in DataManager, and the lifetimes of the quest and level-up effects.
 * Clicks arrive through OnUIEvent, and confirmation tips raised with this controller as owner are
 * answered in OnMessageBox, which sends the matching network message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides OnUIEvent and OnMessageBox from UIController. Almost every panel field below stays
/// null until InitCompnent fills it. Public entry points that can run earlier either call
/// InitCompnent first or null-check the panel they use.
/// </summary>
public class UIMainController : UIController
{
    /// <summary>
    /// Seconds left before the quest effects under objQusetTip are destroyed. ShowQuestEffect
    /// resets it to 2 and DelQuestTip counts it down.
    /// </summary>
    float tipdestroytime = 2f;
    /// <summary>
    /// Countdown for the level-up effect. showLevelUpEffect sets it to 2.3 before setting the flag
    /// that DelQuestTip checks, so the starting value of 2 is never read.
    /// </summary>
    float levelupEffectTime = 2f;

    /// <summary>
    /// Seconds the broadcast label needs for the first leg, the 576 units from x=288 to x=-288. It
    /// is also the divisor of the scroll speed: 3 gives 576 / 3 = 192 units per second.
    /// </summary>
    public float broadMoveCenterTime = 3f;
    /// <summary>
    /// SmoothDamp smoothing time for the current leg. It is lowered every tick, so the damping
    /// tightens as the label nears its target.
    /// </summary>
    private float boardMoveTime = 3f; //Board滚动时间
    const float boardMoveStayT = 1f; //Board假装滚在中心的时间
    /// <summary>
    /// Pause still left for the current message at the centre point. ShowBoardcastTip re-arms it
    /// from boardMoveStayT for each new message.
    /// </summary>
    private float boardStayT = 1f; //Board剩余假装时间
    const float acceleration = 1.5f; //加速度
    /// <summary>
    /// Velocity that SmoothDamp updates through ref. Nothing resets it between messages, so each
    /// new message starts with the velocity the previous one ended with.
    /// </summary>
    private Vector3 braodVelocity = Vector3.zero; //broad的运动向量
    /// <summary>
    /// HUD text used for ENOTICE_SYSSUCESS when UIManager has no wing camera. InitCompnent
    /// initialises it with 100 before any tip can reach it.
    /// </summary>
    protected HUDText sysBase = null;
    /// <summary>
    /// Top tip bar used for ENOTICE_SYSBASE when UIManager has no sysWingTopTip, and for every
    /// ENOTICE_TVCAST line.
    /// </summary>
    protected UITopTip uiTopSysBase;

    /// <summary>
    /// HUD text for ENOTICE_SHOWPROPCHANGE, with the same wing-camera fallback rule as sysBase.
    /// </summary>
    protected HUDText showPropChange;

    /// <summary>
    /// Seconds each world notice stays on labWorldTip before updataWorldShow removes it and shows
    /// the next queued one.
    /// </summary>
    float showWorldT = 6;

    /// <summary>
    /// Localized text 90030, read once in InitCompnent.
    /// </summary>
    string AttackValuestr = string.Empty;

    /// <summary>
    /// Set once inside InitCompnent. FixedUpdate is idle while it is false, and the child lookups
    /// run only on the first call.
    /// </summary>
    bool bInit = false;

    #region UI

    Transform Center;           //UI顶层父物体

    MovieScreen moviescreen;    //坐骑的黑屏
    GameObject btnEndStartMovie;//剧情结束按钮

    UINPCTalk uiNpcTalk;  //NPC对话界面

    UIMessageTimeTip uiTimeMessage;
    UIMessageBig uiMessageBig;
    UIMessageMatchTip uiMatchMessage;
    UIGodsCemteryMessage uiGodsCemteryMessage;

    UIDuplicateTeamState uiDuplicate;   //匹配副本状态
    UIMessageMatchInfo uiMessageMatchInfo;  //匹配玩法状态

    UIGodsCemtery uiGodsCemtery;//战神祭坛
    UIGodsRewards uiGodsRewards;//战神祭坛奖励
    UITempleTreasury uiTempleTreasury;//神殿宝库

    UIGodsReward uiGodsReward;  //随机产生的奖励
    UIGodsEnd uiGodsEnd;    //战神祭坛结束

    MenuLeftType leftType;

    UIAutoFight uiAutofight;//自动挂机

    UITopLeft uiTopLeft;   //主界面左上UI
    UITopRight uiTopRight; //主界面右上UI

    UITopInfo uiTop; //主界面上侧UI

    UIChat uiChat;  //主界面聊天UI

    UIPractice uiPractice; //修炼UI

    UIPresentGem uiPresentGem; //超值赠送

    UILearnSkill uiLearnSkill; //技能学习界面

    UIDuelTimeShow uiDuelTimeShow;//决斗开始倒计时

    UIBlackScreen uiBlackScreen;//黑屏出现UI

    UIReach uiReach;//预抵达UI

    UILeft uiLeft;   //主界面左侧UI
    GameObject objBottomLeft; //主界面底部左侧UI
    GameObject objBottomRight;//主界面价格侧底部面板
    GameObject objRight;//主界面右侧面板

    UIBottom uiBottom; //主界面底UI

    UIAccumulateMoney uiAccumulate;//累计消费活动UI

    UILevelUpAward uilevelup;   //升级奖励 升级后会自动获得BUFF globle2 随时间消失

    UIEverQuest uiEverQuest;    //主界面告示牌UI

    UIpingfen uiPingfen;        //评分界面

    UIPayCost uiPayCost;

    UIBossRewardResult uiWorldBossResult;

    UIDailyTasks uiDailyTasks;  //日常任务界面

    UIExercise uiExercise;  //训练功能界面

    UITradeBuffInfo uiTradeBless;   //商会祝福界面

    UITradeInfo uiTradeInfo;    //商会界面

    UIEmail uiEmail;    //邮件界面

    UIDuplicatePass uiDuplicatePass;    //rogue界面

    UIGoodsTips uiGoodsTips; //商品提示界面

    DeathTip uiDeathTip;     //死亡界面

    UIMainMenu uiMainMenu;   //主界面菜单

    UIMap uiMap;             //地图UI

    UIArean uiArean;           //竞技场UI
    UIAreanResult uiAreanResult;   //竞技场比赛结果

    UIProgressBar uiProgressbar;//进度条

    UIDuelTemple uiDuelTemple;//决斗神殿

    UIDuelResult uiDuelResult;//决斗结果

    UISeaSkyGrandBanquet uiSeaSky;//修炼提升的UI

    //技能相关UI
    Item_Skill[] skillItems;
    /// <summary>
    /// Maps a skill ID to its slot index (0 to 4) in skillItems. Cooldown and clear requests arrive
    /// by skill ID and use this map to find the button.
    /// </summary>
    Dictionary<int, int> itemSkillIndex;
    //end

    UIRank uiRank;//好友界面

    UIMapTip uiMaptip;//地图名

    UIMall uiMall;//商城

    UICheckInfo uiCheckInfo;//查看界面

    UIExpress uiExpress;//2000塔界面

    /// <summary>
    /// Bottom express tip button. ShowExpressTips sets it to one of three states, and SetSceneType
    /// hides it in layouts that are not world tree or normal.
    /// </summary>
    GameObject expressTips;
    GameObject objMoraleHelp;
    UILabel expressState;
    TweenScale expressTween;
    /// <summary>
    /// Text kept from the last ShowExpressTips call. OnClickExpressTips shows it when StateExpress
    /// is 2.
    /// </summary>
    string expTips = string.Empty;

    UIRecharge uiRecharge;//充值界面

    UISystemSetting uiSysSetting;//游戏设置界面

    UIFirstCharge uifirstcharge;//首冲界面 被暂时挂起的功能

    UIOnlineReward uionlinereward;//在线奖励界面

    GameObject PowerBtn;
    GameObject EndBtn;
    GameObject HeadUI;
    GameObject ChooseCampBtn;

    GameObject objTradeTipLight;

    UIBuriedTreasure uiBuriedTreasure;//埋宝界面

    UIRoom uiroom;  //匹配场景界面

    UICampWar uicampwar; //战场结束界面

    UIActiveQuick uiActiveQuick;

    UIVip uivip;

    UIGuide uiGuide;

    Transform guideClose;

    UINewFunction uiNewFunction;

    UIRoomInfo uiRoomInfo;  //房间信息界面

    UINewActive uinewactive;    //新的活动界面

    UIGetMoney uigetmoney;  //获得金钱界面

    GameObject objWorldWarActive;   //世界战活动预告特殊界面

    UIDemon uiDemon;    //DOTA界面

    UIDemonLeft uiDemonLeft;

    UIContinueDuplicate objContinueDuplicate;

    UIGetDaimon uigetdaimon;    //获得显示护符界面

    UICharacter uicharacter;//角色界面

    UINotice uiNotice;  //公告界面

    UIAttackValueShow uiattackValueShow;  //战斗力数值界面

    UIEnterTradeTip uiTradeTip;//商会邀请提示

    UICallMonster uiCallMonster;//召唤boss

    UIMorale uiMorale;//士气值

    UIWorldWarReport worldReport;

    UIProtectGood uiProtectGood;

    UIBuy uiBuy;

    GameObject uiBg;

    GameObject DeathSpObj;  //死亡特效

    UITradeWar uiTradeWar;

    UIStrengthActivation uistrengthactivation;//强化活动界面

    UIMonthyFirstCharge uimonthyfirstcharge;//每月首充界面

    UIGoodsOnSale uigoodsonsale;//特惠界面

    UIOnRechargeReward uirechargereward;//充值奖励界面

    #endregion

    Vector3 broadtargetPos;
    /// <summary>
    /// Holder for quest effect prefabs. Its parent is also where the world war report and world war
    /// notice panels are placed.
    /// </summary>
    GameObject objQusetTip;
    /// <summary>
    /// True while a quest effect is showing under objQusetTip. DelQuestTip then counts
    /// tipdestroytime down.
    /// </summary>
    bool bshowQuestTip = false;

    UISlicedSprite DrugIcon;
    UILabel DrugNum;
    UISlider CDBar;
    /// <summary>
    /// True while the drug quick slot is cooling down. CutDOwn then shrinks CDBar, and the drug
    /// button ignores clicks.
    /// </summary>
    bool bCD = false;
    /// <summary>
    /// Goods index of the drug bound to the quick slot. Zero means no drug is bound, and clicking
    /// the drug button then opens the drug list.
    /// </summary>
    int CurDrugIndex = 0;
    /// <summary>
    /// Full cooldown length, taken from the goods cooldown add-on value. It is the denominator of
    /// the CD bar fraction.
    /// </summary>
    float MaxCDTime = 0;
    /// <summary>
    /// Cooldown seconds still left. SetDrug sets it from the owned goods and CutDOwn lowers it
    /// every fixed step.
    /// </summary>
    float NeedCDTime = 0;

    GameObject objLevelUpEffect;
    /// <summary>
    /// Set by showLevelUpEffect. DelQuestTip counts levelupEffectTime down only while it is true.
    /// </summary>
    bool bshowLevelUpEffect = false;

    #region PlayerHead Show
    UIDrugList uidruglist;
    UILabel labBoradcast;
    UILabel labWorldTip;
    bool bShowboard;
    /// <summary>
    /// X position where the second leg ends: -288 minus the label's scaled width.
    /// </summary>
    float broadMoveDistance;
    /// <summary>
    /// Duration of the second leg: the label's scaled width divided by the first-leg speed.
    /// </summary>
    float disboardTime;//预计走过的时间
    /// <summary>
    /// True while the label is paused at x=-288. updataBroadMove then only counts down boardStayT.
    /// </summary>
    bool boardMoveStayCenter = false;
    bool bShowWordTip = false;
    /// <summary>
    /// Seconds the current world notice has left on screen.
    /// </summary>
    float worldshowT;


    Transform TranPlane;

    GameObject ShowPanel;
    Transform attTran;
    TweenPosition tp;
    TweenScale ts;
    UILabel attAdd;
    UILabel attNum;
    /// <summary>
    /// True while the attack value roll-up runs. FixedUpdateChange reads it every fixed step.
    /// </summary>
    bool bShowAttackChange = false;
    float OldAttackValue;
    float CurAttackValue;
    /// <summary>
    /// Change divided by 50, forced to plus or minus 1 when the division gives zero.
    /// </summary>
    int _addNum = 0;
    int addvalue = 0;
    /// <summary>
    /// Seconds since the roll-up started, counted in fixed steps.
    /// </summary>
    float tempTime = 0;
    /// <summary>
    /// minNum and maxNum bound the random digits shown during the first 0.9 seconds.
    /// Helper.GetRangeNum fills them from the new attack value.
    /// </summary>
    int minNum = 0;
    int maxNum = 999;

    UILabel AutoFightLabel;

    GameObject Packagetips;
    bool bshowpackagetips = false;
    /// <summary>
    /// Seconds left before the package tip hides itself. ShowPackageTips resets it to 10 each time
    /// the tip is shown.
    /// </summary>
    float packagetime = 10;
    UILabel LabPackageTip;

    UISprite AutoStateLabel;
    /// <summary>
    /// Public flag for whether the auto-state icon is meant to be shown. SetShowAutoState writes
    /// it.
    /// </summary>
    public bool bShowAutoState = false;

    UILabel CurModelLabel;
    UISlicedSprite ShowChoseModel;
    bool bShowModel = false;

    /// <summary>
    /// Seconds left in the combat state started by SetShowPkState. When it reaches zero, CutDOwn
    /// hides the PK indicator.
    /// </summary>
    float Combattime;
    bool bAttackt = false;

    UICountDown CutDownLabel;
    UICountDown countDownTop;
    /// <summary>
    /// Countdown kind from the last ShowCutDown message. It picks the bottom or the top countdown.
    /// </summary>
    EREGIONCOUNTDIALOGTYPE CutDownType;

    #endregion

    #region Touch

    Transform movTran;                  //移动的小圈子
    /// <summary>
    /// Stored in scaled units: the root's local x and y multiplied by ScreenScale. TouchMove and
    /// SetMovPos compare it directly with Input touch positions.
    /// </summary>
    Vector3 movTranCenter;              //小圈子的中心点
    Transform movRoot;                  //小圈子的父物体
    Vector3 movStartPos;                //移动小圈子的初始位置
    Vector3 movStartCenter;             //小圈子的初始中心
    /// <summary>
    /// Radius around movTranCenter inside which a new touch may grab the stick. InitCompnent
    /// multiplies it by ScreenScale once.
    /// </summary>
    float movWidth = 170;               //小圈子可移动范围
    /// <summary>
    /// Joystick output on the XZ plane, with screen y mapped to z. It is not normalised, so its
    /// length grows with the finger's distance from the centre.
    /// </summary>
    public Vector3 MovDir = Vector3.zero;//移动的方向
    /// <summary>
    /// Armed only by the press event on Btn_Dir. A touch that ends, or that begins outside
    /// movWidth, clears it, and while it is false touches do not steer.
    /// </summary>
    bool bMovTouch = false;             //点击了移动的界面

    #endregion

    GameObject Btn_AutoFight;

    Transform BottomRight;

    GameObject UpFountionBtn;
    UILabel FountionNum;

    GameObject UpEffect;
    GameObject ActiveEffect;
    GameObject PowerEffect;

    /// <summary>
    /// Fly button background. ChangeFlyBg swaps its sprite and returns early while it is still
    /// null.
    /// </summary>
    UISprite Btn_FlyBg = null;
    GameObject Btn_Wing;

    Camera m_ui_camera;

    UITimegoExp uiTimegoExp;

    /// <summary>
    /// Created the first time ShowChosePK runs and reused afterwards.
    /// </summary>
    UIChoisePK uiChosePk = null;

    /// <summary>
    /// Selection frame effect loaded by LoadChooseEffect. It stays null until the download
    /// finishes, and SetPublicCheck does nothing until then.
    /// </summary>
    GameObject ChooseEffectObj;

    bool uishow = true;

    public void UpdateIllusion()
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.UpdateIllusion();
        }
    }

    /// <summary>
    /// Switches the main menu to the ride illusion page, then passes the unlock ID to it. Nothing
    /// happens before InitCompnent has found the menu.
    /// </summary>
    public void IllusionUnlock(uint unlockID)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.ShowbyType(MainMenuType.UIRIDEILLUSION);
            uiMainMenu.IllusionUnlock(unlockID);
        }
    }

    public void ShowQusetAccept()
    {
        ShowQuestEffect(1);
    }

    /// <summary>
    /// Type 1 (accepted), 2 (completed) and 3 (target reached) match the three public wrappers
    /// below. Any effect already under objQusetTip is destroyed first, so repeated calls never
    /// stack effects. The new prefab is centred at unit scale, and removal is armed for 2 seconds
    /// later.
    /// </summary>
    void ShowQuestEffect(int type)
    {
        if (objQusetTip == null)
            return;

        // Restarting the timer gives each new effect the full 2 seconds, even if an older effect
        // was part-way through its countdown.
        tipdestroytime = 2f;
        for (int i = 0; i < objQusetTip.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(objQusetTip.transform.GetChild(i).gameObject);
        }

        string qustName = string.Empty;
        switch (type)
        {
            case 1:
                qustName = "mission_get";
                break;
            case 2:
                qustName = "mission_complet";
                break;
            case 3:
                qustName = "target_complete";
                break;
        }
        // Resources.Load is given the name chosen above, and the loaded prefab is cast to
        // GameObject once instantiated.
        GameObject qustEffect = (GameObject)GameObject.Instantiate(Resources.Load(qustName));
        qustEffect.transform.parent = objQusetTip.transform;
        qustEffect.transform.localScale = Vector3.one;
        qustEffect.transform.localPosition = Vector3.zero;
        bshowQuestTip = true;
    }

    public void ShowQuestTargetReach()
    {
        ShowQuestEffect(3);
    }

    public void ShowQusetComplete()
    {
        ShowQuestEffect(2);
    }

    /// <summary>
    /// Runs from FixedUpdate. Inside FixedUpdate, Time.deltaTime returns the fixed step, so both
    /// countdowns run in fixed-step seconds. The 0.01 threshold ends each timer a fraction early
    /// instead of waiting for an exact zero.
    /// </summary>
    void DelQuestTip()
    {
        if (bshowQuestTip)
        {
            tipdestroytime -= Time.deltaTime;
            if (tipdestroytime <= 0.01f)
            {
                // The child count is read once. Destroy takes effect at the end of the frame, so
                // childCount does not shrink while the loop runs.
                for (int i = 0, size = objQusetTip.transform.childCount; i < size; i++)
                {
                    UnityEngine.Object.Destroy(objQusetTip.transform.GetChild(i).gameObject);
                }
                bshowQuestTip = false;
            }
        }

        if (bshowLevelUpEffect)
        {
            levelupEffectTime -= Time.deltaTime;
            if (levelupEffectTime <= 0.01f)
            {
                bshowLevelUpEffect = false;
                objLevelUpEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the level-up effect for 2.3 seconds. Calling it again while the effect is visible
    /// restarts the countdown instead of stacking.
    /// </summary>
    public void showLevelUpEffect()
    {
        levelupEffectTime = 2.3f;
        bshowLevelUpEffect = true;
        objLevelUpEffect.SetActive(true);
    }

    /// <summary>
    /// Starts the queued broadcast at the head of DataManager.BroadcastTip, but only when nothing
    /// is scrolling. The message stays in the queue until it has scrolled off. Worked example with
    /// broadMoveCenterTime 3 and a label 400 units wide at scale 1: speed = 192, the label starts
    /// at x=288, the first leg targets x=-288, broadMoveDistance = -688, and the second leg lasts
    /// 400 / 192 ≈ 2.08 seconds.
    /// </summary>
    void ShowBoardcastTip()
    {
        if (bShowboard)
            return;
        if (UnitySingleton<DataManager>.Instance.BroadcastTip.Count == 0)
            return;
        // 576 is the span from the start at x=288 to the centre-leg target at x=-288. Covering it
        // in broadMoveCenterTime seconds gives this speed.
        float speed = 576/broadMoveCenterTime;
        //显示
        bShowboard = true;
        boardMoveTime = broadMoveCenterTime;
        labBoradcast.transform.localPosition = new Vector3(288, 0, 0);
        labBoradcast.text = UnitySingleton<DataManager>.Instance.BroadcastTip[0];
        // The end point is the first-leg target pushed further left by the label's scaled width.
        // The label counts as gone once it reaches this x.
        broadMoveDistance = -288 - (labBoradcast.relativeSize.x *labBoradcast.transform.localScale.x);
        broadtargetPos = new Vector3(-288, 0, 0);
        // Dividing the width by the first-leg speed keeps the second leg at roughly the same pace
        // as the first.
        disboardTime = labBoradcast.relativeSize.x * labBoradcast.transform.localScale.x / speed;
        // Re-arms the centre pause. Without this line, every message after the first would skip
        // the pause, because boardStayT is left at or below 0.01 when a pause ends.
        boardStayT = boardMoveStayT;
    }

    /// <summary>
    /// Scrolls the label in three phases: a SmoothDamp to x=-288, a pause of boardStayT seconds,
    /// then a SmoothDamp to broadMoveDistance. After that the head of the queue is dropped and the
    /// next message starts.
    /// </summary>
    void updataBroadMove()
    {
        if (!bShowboard)
            return;
        if (!boardMoveStayCenter)
        {
            // On reaching the centre, the target and smoothing time switch to the second leg and
            // the pause begins. The boardStayT > 0.1 guard makes this happen only once per
            // message, because after the pause boardStayT is at or below 0.01 while x stays at or
            // below -288.
            if (labBoradcast.transform.localPosition.x <= -288 && boardStayT > 0.1f)
            {
                boardMoveStayCenter = true;
                boardMoveTime = disboardTime;
                broadtargetPos = new Vector3(broadMoveDistance, 0, 0);
                return;
            }

            // The 0.05 tolerance counts the label as arrived. The Count check stops RemoveAt from
            // throwing if the queue was emptied elsewhere.
            if (labBoradcast.transform.localPosition.x <= broadMoveDistance + 0.05f)
            {
                labBoradcast.text = string.Empty;
                bShowboard = false;
                if (UnitySingleton<DataManager>.Instance.BroadcastTip.Count > 0)
                    UnitySingleton<DataManager>.Instance.BroadcastTip.RemoveAt(0);
                // ShowBoardcastTip resets the position and target, so the SmoothDamp below already
                // moves the next message in this same tick. If the queue is empty, bShowboard
                // stays false and later ticks return early.
                ShowBoardcastTip();
            }

            // boardMoveTime keeps shrinking, so SmoothDamp closes the remaining gap faster each
            // tick instead of easing in without end.
            boardMoveTime -= Time.deltaTime;
            labBoradcast.transform.localPosition = Vector3.SmoothDamp(labBoradcast.transform.localPosition, broadtargetPos, ref braodVelocity, boardMoveTime);
        }
        else
        {
            boardStayT -= Time.deltaTime;
            if (boardStayT <= 0.01f)
            {
                boardMoveStayCenter = false;
            }
        }
    }

    /// <summary>
    /// Puts the head of DataManager.WorldTips on labWorldTip for showWorldT seconds. It does
    /// nothing while a tip is already showing or the queue is empty. The tip stays queued until
    /// updataWorldShow removes it.
    /// </summary>
    void showWordTip()
    {
        if (bShowWordTip)
            return;
        if (UnitySingleton<DataManager>.Instance.WorldTips.Count == 0)
            return;
        bShowWordTip = true;
        worldshowT = showWorldT;
        labWorldTip.text = UnitySingleton<DataManager>.Instance.WorldTips[0];
    }

    void updataWorldShow()
    {
        if (!bShowWordTip)
            return;
        // When the time is up, the label is cleared, the head of the queue is dropped and the next
        // tip is started. The countdown below still runs in this tick, so a chained tip loses one
        // step of its 6 seconds.
        if (worldshowT <= 0.01)
        {
            labWorldTip.text = string.Empty;
            bShowWordTip = false;
            UnitySingleton<DataManager>.Instance.WorldTips.RemoveAt(0);
            showWordTip();
        }
        worldshowT -= Time.deltaTime;
    }

    public void ShowTip(int type, string str)
    {
        // -1 is passed as the string index. It only matters for ENOTICE_TALKBOX.
        ShowTip(type, str, -1);
    }

    /// <summary>
    /// Routes a message to one display by TIPS_TYPE. The options are the top bar (or UIManager's
    /// wing top tip), a talk-box tip, a system line in chat with a sound, the TV-cast line, the
    /// scrolling broadcast (also echoed to chat), the bottom proceeds line, and two HUD texts that
    /// switch to UIManager's wing displays when a wing camera exists. A null or empty string is
    /// logged and dropped before any lookup, and unknown types do nothing.
    /// </summary>
    public void ShowTip(int type, string str,int strIndex)
    {
	    if (string.IsNullOrEmpty(str))
	    {
		    Helper.LogError("提示消息为空");
	        return;
	    }
        // Tips can arrive before the main scene is set up, so the lookups are forced here. Without
        // them, uiTopSysBase, uiChat and the HUD texts would still be null.
        InitCompnent();
        switch ((TIPS_TYPE)type)
        {
            case TIPS_TYPE.ENOTICE_SYSBASE:
                if (UnitySingleton<UIManager>.Instance.sysWingTopTip != null)
                {
                    UnitySingleton<UIManager>.Instance.sysWingTopTip.ShowTip(str);
                }
                else
                {
                    uiTopSysBase.ShowTip(str);
                }
                break;
            case TIPS_TYPE.ENOTICE_TALKBOX:
                UnitySingleton<UIManager>.Instance.CreateTip(true, strIndex, str);
                break;
            case TIPS_TYPE.ENOTICE_SYSTEM:  //系统变量提示
		        if (!string.IsNullOrEmpty(str))
		        {
		           
		            ChatInfo info = new ChatInfo();
		            info.strData = str;
                    UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound505", false);
		            info.type = ECHATTYPE.CHAT_SYSTEM;
		            uiChat.AddChat(info);
		        }
                break;
            case TIPS_TYPE.ENOTICE_TVCAST:
                uiTopSysBase.ShowWorldTip(str);
                break;
            case TIPS_TYPE.ENOTICE_BOARDCAST:
                if (!string.IsNullOrEmpty(str))
                {
                    // The broadcast is queued first. ShowBoardcastTip starts it at once only when
                    // nothing is scrolling; otherwise it waits its turn in updataBroadMove.
                    UnitySingleton<DataManager>.Instance.BroadcastTip.Add(str);
                    ShowBoardcastTip();
                    ChatInfo info = new ChatInfo();
                    info.strData = str;
                    UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound505", false);
                    info.type = ECHATTYPE.CHAT_SYSTEM;
                    uiChat.AddChat(info);
                }
                break;
            case TIPS_TYPE.ENOTICE_BOTTOM:
                if (!string.IsNullOrEmpty(str))
                {
                    ShowProceeds(str);
                }
                break;

            case TIPS_TYPE.ENOTICE_SYSSUCESS:
                if (UnitySingleton<UIManager>.Instance.tranWingCamera == null)
                {
                    // Shown at the centre in red. The other two arguments are 0 and
                    // ShowHUDType.CENTER.
                    sysBase.Add(str, Color.red, 0, ShowHUDType.CENTER);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowWingSys(str);
                }
                break;
            case TIPS_TYPE.ENOTICE_SHOWPROPCHANGE:
                if (UnitySingleton<UIManager>.Instance.tranWingCamera == null)
                {
                    showPropChange.Add(str, Color.red, 0, ShowHUDType.CENTER);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowWingPropChange(str);
                }
                break;
        }
    }

    public void ShowDeathTip(int sID, int showTime, string killerName, bool showBack,bool showName,int costGem,int costStone)
    {
        // Auto movement is stopped before the death panel opens, so the player does not keep
        // walking behind it.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopAutoMove();

        uiDeathTip.Show(sID, showTime, killerName, showBack,showName,costGem,costStone);
    }

    public void CloseDeath()
    {
        if(uiDeathTip!=null)
            uiDeathTip.CloseTip();
    }

    public void UpdateBossShow(MSGS2C_UPDATELEADERWARREGION hurtInfo)
    {
        if (null == uiLeft)
            return;
        uiLeft.UpdateBossShow(hurtInfo);
    }

    /// <summary>
    /// Runs only if the boss result panel exists. The left panel closes its boss view and the level
    /// finger is shown before the results from hurtInfo are filled in.
    /// </summary>
    public void ShowBossResult(MSGS2C_RANKLEADERWARREGION hurtInfo)
    {
        if (null == uiWorldBossResult)
            return;
        uiLeft.ShowBossResult();
        ShowLevelFiger();
        uiWorldBossResult.ShowBossResult(hurtInfo);
    }

    public void ShowBossResult(bool bShow)
    {
        if (uiTopRight != null)
            uiTopRight.ShowBossReward(bShow);
    }

    public void CloseBossResult()
    {
        if (null == uiWorldBossResult)
            return;
        uiTopRight.CloseBossReward();
        uiWorldBossResult.Hide();
    }

    /// <summary>
    /// Closes the main menu first. The protect panel is created on first use under the centre
    /// anchor at z=500 and reused on later calls, which only pass new values to Show.
    /// </summary>
    public void ShowProtect(int pos, int scriptID, int startH, int lastT)
    {
        UnitySingleton<UIManager>.Instance.CloseUIMain();

        if (uiProtectGood == null)
        {
            GameObject gProtect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI_ProjectGoods"));
            uiProtectGood = gProtect.GetComponent<UIProtectGood>();

            uiProtectGood.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiProtectGood.transform.localPosition = new Vector3(0, 0, 500);
            uiProtectGood.transform.localScale = Vector3.one;
        }

        uiProtectGood.Show(pos, scriptID, startH, lastT);
    }

    public void RefreshProtect(int pos)
    {
        if (uiProtectGood != null)
        {
            uiProtectGood.ReFreshPos(pos);
        }
    }

    public void ShowLevelFiger()
    {
        if (uiTopRight != null)
        {
            uiTopRight.SetLevelRoomFigerShow();
        }
    }

    public MainMenuType getCurOpenUI()
    {
        // Returns MainMenuType.UINULL while the menu has not been looked up, so callers can test
        // this before InitCompnent has run.
        if (uiMainMenu == null)
            return MainMenuType.UINULL;

        return uiMainMenu.GetCurShowUI();
    }

    /// <summary>
    /// Hides both trade panels, then has the main menu leave its trade bless view inside the
    /// character UI. The first two calls expect InitCompnent to have run.
    /// </summary>
    public void hideTradeBless()
    {
        uiTradeBless.Hide();
        uiTradeInfo.Hide();
        //切换到 信仰界面
        if (uiMainMenu != null)
            uiMainMenu.HideUICharacterTradeBless();
    }

    public bool GetUIRideIsOpen()
    {
        // True only when the main menu is open on its pet page.
        if (uiMainMenu != null && uiMainMenu.GetCurShowUI() == MainMenuType.UIPET)
            return true;
        return false;
    }

    /// <summary>
    /// Rebuilds the HUD for a newly entered scene, using looked-up fields without null checks.
    /// Order: anchors shown, leftover dungeon and guide UI closed, camp button decided, bottom and
    /// chat initialised, temporary labels hidden, then wing, exp bar, skills and drug refreshed
    /// from the main player. After that the auto state is restored, the broadcast queue resumed,
    /// the PK label applied and the joystick reset.
    /// </summary>
    public void InitMainScene()
    {
        uiTopLeft.Show();
        uiTopRight.Init();
        uiTopRight.Show();
        uiLeft.Show();

        CloseOtherUI();

        ShowChoseModel.spriteName = "Icon_Peace";
        // The camp choice button is hidden in camp battle, public arena, leader war and level
        // arena scenes. In other scenes it also stays hidden until QuestIsAccept(31, 3) returns
        // true.
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE 
            || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC 
            || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR
            || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA
            || !UnitySingleton<QuestManager>.Instance.QuestIsAccept(31,3))
        {
            ChooseCampBtn.SetActive(false);
        }
        else
        {
            ChooseCampBtn.SetActive(true);
        }
        CurModelLabel.text = UnitySingleton<DataManager>.Instance.GetString(100103);

        uiBottom.init();

        uiChat.Init();

        CutDownLabel.gameObject.SetActive(false);
        uiReach.Hide();

        ShowPanel.SetActive(false);

        AutoStateLabel.gameObject.SetActive(false);
        Packagetips.SetActive(false);

        // Clears NetManager's reconnect flag once the scene HUD has been rebuilt.
        UnitySingleton<NetManager>.Instance.bReConnet = false;

        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsState == 1)
            ChangeFlyBg(true);
        else
            ChangeFlyBg(false);


        uiLearnSkill.gameObject.SetActive(false);

        SetExpBar();
        SetSkill();
        SetDrug();
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AutoState == AUTOSTATE.AUTO_FINDWAY)
            SetShowAutoState(true);
        else
            SetShowAutoState(false);
        // With wings open, the auto-state icon moves up to y=620; otherwise it sits at y=560.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().isWingOpenState)
        {
            ChangePosAutoLabel(1);
        }
        else
        {
            ChangePosAutoLabel(2);
        }

        // Resumes any broadcast still queued from before the scene change. ShowBoardcastTip does
        // nothing if one is already scrolling.
        if (UnitySingleton<DataManager>.Instance.BroadcastTip.Count > 0)
        {
            ShowBoardcastTip();
        }

        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() != null)
        {
            ChangePKState(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAttackModel);
        }

        // Clears any stick offset and movement direction left over from before the scene change.
        MovDir = Vector3.zero;
        bMovTouch = false;
        movTranCenter = movStartCenter;
        movTran.localPosition = Vector3.zero;
        movRoot.localPosition = movStartPos;

        // The selection frame is downloaded only once; later scenes keep using the same instance.
        if (ChooseEffectObj == null)
        {
            StartCoroutine(LoadChooseEffect());
        }
    }

    /// <summary>
    /// Destroys the dungeon result panel, which each ShowDuplicate call creates anew, and tells the
    /// guide to close.
    /// </summary>
    void CloseOtherUI()
    {
        //关闭普通副本menu
        if (uiDuplicatePass != null)
        {
            GameObject.Destroy(uiDuplicatePass.gameObject);
            uiDuplicatePass = null;
        }
        //关闭引导
        if (uiGuide != null)
            uiGuide.CloseGuide();
    }

    public void CloseGuide()
    {
        if (uiGuide != null)
        {
            uiGuide.CloseGuideAfter();
        }
    }

    public void ClearGuideIndex()
    {
        if (uiGuide != null)
        {
            uiGuide.ClearGuideIndex();
        }
    }

    /// <summary>
    /// Runs on every scene change. It hides the continue-dungeon prompt, the morale help and the
    /// morale panel, and destroys the world war notice. Unity treats the destroyed object as null,
    /// so ShowWorldWarActive can create it again later.
    /// </summary>
    public void HideSpecial()
    {
        showContinueDuplicate(false);
        objMoraleHelp.SetActive(false);
        uiMorale.Hide();

        if (objWorldWarActive != null)
            GameObject.Destroy(objWorldWarActive);
    }

    /// <summary>
    /// The report panel is created on first use as a sibling of objQusetTip at z=300 and reused
    /// afterwards.
    /// </summary>
    public void ShowWorldWarReport(int clanValue, int allianceValue)
    {
        if(worldReport == null)
        {
            GameObject prefs = (GameObject)GameObject.Instantiate(Resources.Load("UIWorldWarReport"));
            worldReport = prefs.GetComponent<UIWorldWarReport>();
            worldReport.transform.parent = objQusetTip.transform.parent;
            worldReport.transform.localPosition = new Vector3(0,0, 300);
            worldReport.transform.localScale = Vector3.one;
        }
        worldReport.ShowThis(clanValue, allianceValue);
    }

    /// <summary>
    /// Central switch between scenes. It first resets shared state: special panels, the chat-open
    /// flag and InFightShow. The top right is cleared unless SceneManager's current scene type is
    /// GAME_NONE or the world tree. A layout is then chosen per scene. Scenes without a case, such
    /// as ROOM_USAGE_PET, get the normal display and also reset the dungeon timer and the leader
    /// war and camp fight player lists.
    /// </summary>
    public void SetSceneType(SCENETYPE scene)
    {
        // True only in the layouts where the express tip may show (world tree and default). All
        // other layouts hide it below.
        bool tempbool = false;
        //关闭特殊界面
        HideSpecial();
        //聊天界面状态
        UnitySingleton<GameApp>.Instance.ChatUIIsOpen = false;
        //修炼是否要显示战斗力
        UnitySingleton<SceneManager>.Instance.InFightShow = false;


        if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.GAME_NONE && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_WORLDTREE)
            uiTopRight.ClearAllTopRight();

        // The trade tab highlight is re-evaluated for the new scene before the layout is applied.
        ShowTradeLight();

        switch (scene)
        {
            case SCENETYPE.ROOM_USAGE_LEADERWAR:
                ShowWorldBoss();
                break;
            case SCENETYPE.ROOM_USAGE_ARENAPUBLIC:
                ShowDuel();
                break;
            case SCENETYPE.ROOM_USAGE_LEVELARENA:
                ShowColosseum();
                // InFightShow was cleared above and is turned back on only in the level arena and
                // express scenes.
                UnitySingleton<SceneManager>.Instance.InFightShow = true;
                break;
            case SCENETYPE.ROOM_USAGE_EXPRESS:
                ShowColosseum();
                UnitySingleton<SceneManager>.Instance.InFightShow = true;
                break;
            case SCENETYPE.ROOM_USAGE_WHIRLWIND:
                ShowNormalDisplay();
                // The whirlwind scene turns off touch movement and UICamera touch after
                // ShowNormalDisplay has turned them on. Swapping these lines would leave touch
                // enabled.
                UnitySingleton<DataManager>.Instance.CanTouchMove = false;
                SetTouchLimit(false);
                break;
            case SCENETYPE.ROOM_USAGE_GODCEMETERY:
                ShowGods();
                break;
            case SCENETYPE.ROOM_USAGE_DOTA:
                ShowDemon(true);
                uiTopRight.ShowActiveList(false);
                break;
            case SCENETYPE.ROOM_USAGE_ONEPLAYE:
                // UIManager guide 999 is triggered on entry, before the own-area top right is
                // shown.
                UnitySingleton<UIManager>.Instance.OnGuide(999);
                ShowOwnArea();
                break;
            case SCENETYPE.ROOM_USAGE_FAMILYREGION:
                ShowCallMonster(true);
                break;
            case SCENETYPE.ROOM_USAGE_WORLDTREE:
                ShowNormalDisplay();
                ShowWorldTree();
                //更新精灵活动
                if(uinewactive != null)
                    uinewactive.CheckActiveEffct();

                tempbool = true;
                break;
            case SCENETYPE.ROOM_USAGE_CAMPBATTLE:
                uiTopRight.ShowActiveList(false);
                break;
            case SCENETYPE.ROOM_USAGE_TRADEWAR:
                ShowTradeWar(true);
                break;
            default:
                ShowNormalDisplay();
                //更新精灵活动
                if (uinewactive != null)
                    uinewactive.CheckActiveEffct();

                UnitySingleton<DataManager>.Instance.GoDuplicateTime = 0;
                UnitySingleton<DataManager>.Instance.leaderwarjoinplayers.Clear();
                UnitySingleton<DataManager>.Instance.campFightJoinPlayer.Clear();
                tempbool = true;
                break;

        }

        // Restores the express tip from UIManager.StateExpress through SetExpressState. Other
        // layouts simply hide it.
        if (tempbool)
            UnitySingleton<UIManager>.Instance.SetExpressState(UnitySingleton<UIManager>.Instance.StateExpress);
        else
            expressTips.SetActive(false);

        // ROOM_USAGE_PET gets the default layout above plus the morale panel. The tired button
        // shows only when CurTired is zero or less, and it is hidden in every other scene.
        if (scene == SCENETYPE.ROOM_USAGE_PET)
        {
            if (uiMorale != null)
                uiMorale.Show();

            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurTired <= 0)
            {
                uiBottom.ShowBtnTired(true);
            }
        }
        else
        {
            uiBottom.ShowBtnTired(false);
        }

        // Bottom buttons are laid out again after the tired and express buttons have changed.
        uiBottom.ReSetBottomBtn();
    }

    void ShowWorldTree()
    {
        if (uiMorale != null)
            uiMorale.Show();
    }

    public void UpdateMorale()
    {
        if (uiMorale != null)
            uiMorale.ShowData();
    }

    void ShowOwnArea()
    {
        uiTopRight.ShowOwnArea();
    }

    public void CloseRoomLevelFinger()
    {
        uiTopRight.closeLevelFinger();
    }

    public void ShowDuelTime()
    {
        if (uiDuelTimeShow != null)
            uiDuelTimeShow.EndWait();
    }

    /// <summary>
    /// Creates the world war notice once, next to objQusetTip at z=900. Calls while it exists do
    /// nothing, and HideSpecial destroys it so the next call recreates it.
    /// </summary>
    public void ShowWorldWarActive()
    {
        if (objWorldWarActive != null)
            return;

        objWorldWarActive = (GameObject)GameObject.Instantiate(Resources.Load("UIWorldWarActive"));
        objWorldWarActive.transform.parent = objQusetTip.transform.parent;
        objWorldWarActive.transform.localScale = Vector3.one;
        objWorldWarActive.transform.localPosition = new Vector3(0, 0, 900);
    }

    public void ShowTopDuel(int time)
    {
        if (uiTop != null)
        {
            uiTop.showTopDuel(time);
        }
    }

    /// <summary>
    /// Finds every panel under Camera/Anchor/Panel by fixed child path. If a child has been
    /// renamed, Find returns null and the GetComponent call that follows throws. Later calls skip
    /// all lookups but still hide the death effect and refresh the shield indicator. Public entry
    /// points that may run before the main scene is ready call this first.
    /// </summary>
    public void InitCompnent()
    {
        if (!bInit)
        {
            // The flag is set before the lookups, so if one of them throws, the remaining lookups
            // are never tried again.
            bInit = true;

            TranPlane = transform.Find("Camera/Anchor/Panel");
            objBottomRight = TranPlane.FindChild("Anchor(BottomRight)").gameObject;
            objRight = TranPlane.FindChild("Anchor(Right)").gameObject;

            m_ui_camera = transform.Find("Camera").GetComponent<Camera>();

            uiTop = TranPlane.FindChild("Anchor(Top)").GetComponent<UITopInfo>();
            uiTopSysBase = uiTop.transform.FindChild("UINormalTip").GetComponent<UITopTip>();
            countDownTop = uiTop.transform.FindChild("UI_CountDownTop").GetComponent<UICountDown>();

            uiDuelTimeShow = uiTop.transform.FindChild("UIShowDuelTime").GetComponent<UIDuelTimeShow>();

            Center = TranPlane.FindChild("Anchor(Center)");

            uiPayCost = Center.FindChild("UIPayMoney").GetComponent<UIPayCost>();

            moviescreen = Center.FindChild("MovieStart").GetComponent<MovieScreen>();

            DeathSpObj = Center.FindChild("DeathTipsShow").gameObject;

            objMoraleHelp = Center.FindChild("UIMoraleHelp").gameObject;

            uiActiveQuick = Center.FindChild("UIActiveQuick").GetComponent<UIActiveQuick>();

            #region Special

            GameObject deathsp = DeathSpObj.transform.FindChild("sp").gameObject;
            // Stretches the death sprite to cover the screen at a reference height of 768 units.
            // For example, 1920x1080 gives an X scale of 1920 * 768 / 1080 ≈ 1365.3 and a Y scale
            // of 768.
            deathsp.transform.localScale = new Vector3(Screen.width * (768.0f / Screen.height), 768.0f, 1.0f);

            #endregion

            objQusetTip = Center.Find("Sprit_QusetTip").gameObject;

            objLevelUpEffect = Center.FindChild("EffectLevelUp").gameObject;

            uiMessageBig = Center.FindChild("MessageTip_Big").GetComponent<UIMessageBig>();

            uiTimeMessage = Center.FindChild("MessageTimeTip").GetComponent<UIMessageTimeTip>();

            uiMatchMessage = Center.FindChild("MessageMatchTip").GetComponent<UIMessageMatchTip>();

            uiMessageMatchInfo = Center.FindChild("MessageMatchInfo").GetComponent<UIMessageMatchInfo>();

            uiGodsCemtery = Center.FindChild("UIGodsCemtery").GetComponent<UIGodsCemtery>();

            uiGodsReward = Center.FindChild("UIGodsReward").GetComponent<UIGodsReward>();

            uiGodsEnd = Center.FindChild("UIGodsEnd").GetComponent<UIGodsEnd>();

            uiMainMenu = Center.FindChild("UIMainMenu").GetComponent<UIMainMenu>();

            objTradeTipLight = uiMainMenu.transform.FindChild("CheckButtons/Check_Trade/Light").gameObject;

            uiDeathTip = Center.FindChild("UI_DeathTip").GetComponent<DeathTip>();

            uiMap = Center.FindChild("UIMap").GetComponent<UIMap>();

            uiMaptip = Center.FindChild("MapTip").GetComponent<UIMapTip>();

            uiChat = Center.FindChild("UI_ChatMenu").GetComponent<UIChat>();

            uiRank = Center.FindChild("UIRank").GetComponent<UIRank>();

            uiProgressbar = Center.FindChild("UI_ProgressBar").GetComponent<UIProgressBar>();

            uiDuelTemple = Center.FindChild("UI_DuelTemple").GetComponent<UIDuelTemple>();

            uiDuelResult = Center.FindChild("UIDuelResult").GetComponent<UIDuelResult>();

            uiArean = Center.FindChild("UIArean").GetComponent<UIArean>();

            uiAreanResult = Center.FindChild("SkyFloorResult").GetComponent<UIAreanResult>();

            uiGoodsTips = Center.FindChild("UI_GoodsTips").GetComponent<UIGoodsTips>();

            uiAutofight = Center.FindChild("UIAutoFight").GetComponent<UIAutoFight>();

            uiDailyTasks = Center.FindChild("UIDailyTasks").GetComponent<UIDailyTasks>();

            uiSeaSky = Center.FindChild("UISeaSkyGrandBanquet").GetComponent<UISeaSkyGrandBanquet>();

            uiExercise = Center.FindChild("UIExercise").GetComponent<UIExercise>();

            uiTradeBless = Center.FindChild("UITradeBless").GetComponent<UITradeBuffInfo>();

            uiTradeInfo = Center.FindChild("UITradeInfo").GetComponent<UITradeInfo>();

            uiDuplicate = Center.FindChild("UIDuplicateTeamState").GetComponent<UIDuplicateTeamState>();

            uiEmail = Center.FindChild("UIEmail").GetComponent<UIEmail>();

            uiMall = Center.FindChild("UIMall").GetComponent<UIMall>();

            uiPractice = Center.FindChild("UI_Practice").GetComponent<UIPractice>();

            uiCheckInfo = Center.FindChild("UICheckInfo").GetComponent<UICheckInfo>();

            uiBlackScreen = Center.FindChild("UIBlackScreen").GetComponent<UIBlackScreen>();

            uiWorldBossResult = Center.FindChild("UIBossRewardResult").GetComponent<UIBossRewardResult>();

            sysBase = Center.Find("CommonTips/sysBase").GetComponent<HUDText>();

            showPropChange = Center.Find("CommonTips/showProp").GetComponent<HUDText>();

            // Both HUD texts are initialised with 100 before ShowTip can add anything to them.
            sysBase.Init(100);
            showPropChange.Init(100);

            uiMainMenu.Init();
            labBoradcast = Center.FindChild("Broadcast/Label_Notice").GetComponent<UILabel>();
            labWorldTip = Center.FindChild("Label_WorldNotice").GetComponent<UILabel>();

            uiSysSetting = Center.FindChild("UISystemSetting").GetComponent<UISystemSetting>();

            uiBuriedTreasure = Center.FindChild("UIBuriedTreasure").GetComponent<UIBuriedTreasure>();

            uiroom = Center.FindChild("UIRoom").GetComponent<UIRoom>();

            uicampwar = Center.FindChild("UICampWar").GetComponent<UICampWar>();

            uiGuide = Center.FindChild("UIGuide").GetComponent<UIGuide>();

            uivip = Center.FindChild("UI_VIP").GetComponent<UIVip>();

            uiNewFunction = Center.FindChild("UINewFunction").GetComponent<UINewFunction>();

            uiExpress = Center.FindChild("UIExpress").GetComponent<UIExpress>();

            uinewactive = Center.FindChild("UINewActive").GetComponent<UINewActive>();

            uigetmoney = Center.FindChild("UIGetMoney").GetComponent<UIGetMoney>();

            uiattackValueShow = Center.FindChild("UIAttackValueShow").GetComponent<UIAttackValueShow>();

            uiDemon = Center.FindChild("UIDemon").GetComponent<UIDemon>();

            uigetdaimon = Center.FindChild("UIMainMenu/UI_01Character/UIDaimon/GetMagicUI").GetComponent<UIGetDaimon>();

            uicharacter = Center.FindChild("UIMainMenu/UI_01Character").GetComponent<UICharacter>();

            uiTradeTip = Center.FindChild("UITradeTips").GetComponent<UIEnterTradeTip>();

            uiBuy = Center.FindChild("UIBuy").GetComponent<UIBuy>();

            uiBg = Center.FindChild("UIBg").gameObject;
            // The background starts hidden; ShowUIBg toggles it later.
            uiBg.SetActive(false);

            uifirstcharge = Center.FindChild("UIFirstCharge").GetComponent<UIFirstCharge>();

            uiRecharge = Center.FindChild("UIRecharge").GetComponent<UIRecharge>();



            uiTopLeft = TranPlane.FindChild("Anchor(TopLeft)").GetComponent<UITopLeft>();

            PowerBtn = uiTopLeft.transform.Find("Btn_PowerSplit").gameObject;

            HeadUI = uiTopLeft.transform.FindChild("HeadUI").gameObject;

            ChooseCampBtn = uiTopLeft.transform.FindChild("Btn_ShowChoseModel").gameObject;

            uiTopRight = TranPlane.FindChild("Anchor(TopRight)").GetComponent<UITopRight>();

            uiRoomInfo = uiTopRight.transform.FindChild("UIRoomInfo").GetComponent<UIRoomInfo>();

            guideClose = TranPlane.FindChild("Anchor(TopRight)/GuideClose");

            uiCallMonster = uiTopRight.transform.FindChild("UICallMonster").GetComponent<UICallMonster>();

            btnEndStartMovie = uiTopRight.transform.FindChild("EndMovie").gameObject;

            // ShieldState is declared further down in the class. CheckShieldState, run at the end
            // of every InitCompnent call, needs it to be set here.
            ShieldState = uiTopRight.transform.FindChild("Function/ShieldState").GetComponent<UISlicedSprite>();

            uiLeft = TranPlane.FindChild("Anchor(Left)").GetComponent<UILeft>();

            CurModelLabel = uiTopLeft.transform.Find("Btn_ShowChoseModel/Label").GetComponent<UILabel>();

            ShowChoseModel = uiTopLeft.transform.Find("Btn_ShowChoseModel/Frame_ChoseModel").GetComponent<UISlicedSprite>();

            uiGodsCemteryMessage = uiLeft.transform.FindChild("UIGodsCemteryMessage").GetComponent<UIGodsCemteryMessage>();

            uiDemonLeft = uiLeft.transform.FindChild("UITaskAndTeam/UIS/UIDemonInfo").GetComponent<UIDemonLeft>();

            uiNpcTalk = uiLeft.transform.FindChild("UI_07TaskNPC").GetComponent<UINPCTalk>();

            uiBottom = TranPlane.FindChild("Anchor(Bottom)").GetComponent<UIBottom>();

            objContinueDuplicate = uiBottom.transform.FindChild("UIContinueDuplicate").GetComponent<UIContinueDuplicate>();

            // Hands the bottom Chat node to uiChat as its mini chat view.
            uiChat.SetMiniChat(uiBottom.transform.Find("Chat"));

            CutDownLabel = uiBottom.transform.Find("CutDownLabel").GetComponent<UICountDown>();
            ShowPanel = uiBottom.transform.FindChild("ShowPanel").gameObject;

            attTran = uiBottom.transform.FindChild("ShowPanel/Att");
            attNum = attTran.FindChild("NumSprite").GetComponent<UILabel>();
            attAdd = attTran.FindChild("AttLab").GetComponent<UILabel>();
            tp = attTran.FindChild("AttLab").GetComponent<TweenPosition>();
            ts = attTran.FindChild("AttLab").GetComponent<TweenScale>();

            AutoStateLabel = uiBottom.transform.FindChild("ShowPanel/AutoStateLable").GetComponent<UISprite>();
            // Default position of the auto-state icon. ChangePosAutoLabel moves it to y=620 when
            // wings are open.
            AutoStateLabel.transform.localPosition = new Vector3(0, 560.0f, 400.0f);

            AutoFightLabel = ShowPanel.transform.FindChild("AutoFightLabel").GetComponent<UILabel>();
            // Starts empty and raised; ShowAutoFightInfo fills it in later.
            AutoFightLabel.transform.localPosition = new Vector3(0, 500, 0);
            AutoFightLabel.text = string.Empty;
            AttackValuestr = UnitySingleton<DataManager>.Instance.GetString(90030);

            Packagetips = ShowPanel.transform.FindChild("PackageTip").gameObject;

            LabPackageTip = Packagetips.transform.FindChild("tips").GetComponent<UILabel>();

            expressTips = uiBottom.transform.Find("TableBottom/ExpressTips").gameObject;

            expressState = expressTips.transform.FindChild("lab").GetComponent<UILabel>();

            expressTween = expressTips.transform.FindChild("bg").GetComponent<TweenScale>();

            uiReach = uiBottom.transform.FindChild("UIReach").GetComponent<UIReach>();

            Btn_AutoFight = uiBottom.transform.FindChild("Btn_AutoFight").gameObject;
            
            EndBtn = uiBottom.transform.Find("btnEndArea").gameObject;



            objBottomLeft = TranPlane.FindChild("Anchor(BottomLeft)").gameObject;

            movRoot = objBottomLeft.transform.FindChild("Btn_MoveTouch").transform;

            movTran = movRoot.FindChild("Btn_Dir").transform;
            // Scaled only once, because this block runs only once. Scaling on every call would
            // keep growing the grab radius.
            movWidth *= UnitySingleton<GameApp>.Instance.ScreenScale;
            movStartPos = movRoot.localPosition;
            // The centre is kept in scaled units so TouchMove can compare it with raw touch
            // positions. For example, local (150, 120) with ScreenScale 1.5 gives (225, 180).
            movTranCenter = new Vector3(movRoot.localPosition.x * UnitySingleton<GameApp>.Instance.ScreenScale, movRoot.localPosition.y * UnitySingleton<GameApp>.Instance.ScreenScale, 0);
            // A copy of the starting centre, which ReMovPos restores.
            movStartCenter = movTranCenter;

            UpFountionBtn = uiTopLeft.transform.FindChild("Btn_PowerSplit/PowerNum").gameObject;
            FountionNum = UpFountionBtn.transform.FindChild("Lable").GetComponent<UILabel>();
            UpEffect = uiTopLeft.transform.FindChild("Btn_PowerSplit/fire_effect").gameObject;

            BottomRight = TranPlane.FindChild("Anchor(BottomRight)");
            itemSkillIndex = new Dictionary<int, int>();
            // Five skill buttons. Slots 0 to 4 match HotKey[0] to HotKey[4] in SetSkill.
            skillItems = new Item_Skill[5];

            skillItems[0] = BottomRight.Find("Skills/Item_Skill1").GetComponent<Item_Skill>();
            skillItems[1] = BottomRight.Find("Skills/Item_Skill2").GetComponent<Item_Skill>();
            skillItems[2] = BottomRight.Find("Skills/Item_Skill3").GetComponent<Item_Skill>();
            skillItems[3] = BottomRight.Find("Skills/Item_Skill4").GetComponent<Item_Skill>();
            skillItems[4] = BottomRight.Find("Skills/Item_Skill5").GetComponent<Item_Skill>();

            DrugIcon = BottomRight.Find("Btn_Drug1/sprit_Icon").GetComponent<UISlicedSprite>();
            DrugNum = BottomRight.Find("Btn_Drug1/Lable_Num").GetComponent<UILabel>();
            CDBar = BottomRight.Find("Btn_Drug1/CDBar").GetComponent<UISlider>();

            Btn_FlyBg = BottomRight.Find("Btn_Fly/Bg").GetComponent<UISprite>();
            Btn_Wing = BottomRight.Find("Btn_Fly").gameObject;

            uiLearnSkill = objRight.transform.FindChild("UILearnSkill").GetComponent<UILearnSkill>();

            uiMorale = objRight.transform.FindChild("UIMorale").GetComponent<UIMorale>();

            uidruglist = objRight.transform.FindChild("UIDrugList").GetComponent<UIDrugList>();

            // Looked up from the scene root with GameObject.Find instead of through TranPlane.
            ActiveEffect = GameObject.Find("Anchor(TopRight)").transform.FindChild("ActiveList/BtnList/Btn_Active1/effect_Active_Tip_red").gameObject;
        
            // Runs TimeCallBack now and registers it on a 60-second GameApp timer. Because this is
            // inside the one-time block, the timer is added only once.
            OnTimeChange();
        }

        // Runs on every call, so any entry point that calls InitCompnent also hides the death
        // effect.
        DeathSpObj.SetActive(false);
        CheckShieldState();
    }

    public void ShowTradeLight()
    {
        // Highlights the trade tab only for a player at level 20 or above whose tradeID is 0.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= 20 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID == 0)
        {
            objTradeTipLight.SetActive(true);
        }
        else
        {
            objTradeTipLight.SetActive(false);
        }
    }

    public void ShowUIBg(bool bshow)
    {
        if (uiBg != null)
        {
            uiBg.SetActive(bshow);
        }
    }

    /// <summary>
    /// While shown, the button is moved up to uiTopRight's parent, so it no longer takes its active
    /// state from uiTopRight. When hidden, it goes back under uiTopRight.
    /// </summary>
    public void ShowEndMovieButton(bool show)
    {
        if (btnEndStartMovie != null)
        {
            btnEndStartMovie.SetActive(show);
            if (show)
                btnEndStartMovie.transform.parent = uiTopRight.transform.parent;
            else
                btnEndStartMovie.transform.parent = uiTopRight.transform;
        }
    }

    public void ShowActiveQuick(ActiveInfo act)
    {
        if (uiActiveQuick != null)
        {
            uiActiveQuick.SetData(act);
        }
    }

    public void ClearAllTopRightDymi()
    {
        if(uiTopRight!=null)
            uiTopRight.ClearAllTopRight();
    }

    public void DeathspShow(bool bshow)
    {
        if(DeathSpObj!=null)
            DeathSpObj.SetActive(bshow);
    }

    /// <summary>
    /// Type 1 puts the auto-state icon at y=620 and any other value puts it at y=560. InitMainScene
    /// passes 1 when wings are open.
    /// </summary>
    public void ChangePosAutoLabel(int type)
    {
        if (type == 1)
            AutoStateLabel.transform.localPosition = new Vector3(0, 620.0f, 400.0f);
        else
            AutoStateLabel.transform.localPosition = new Vector3(0, 560.0f, 400.0f);
    }

    public void ShowTimeMessageTip(int sID, float time, string str)
    {
        if (uiTimeMessage != null)
            uiTimeMessage.showMessage(sID, time, str);
    }

    public void ShowMessageBig(int mType, int btnType, string title, string tips, string Sbtn1, string Sbtn2, int time)
    {
        if (uiMessageBig != null)
            uiMessageBig.ShowMsg(mType, btnType, title, tips, Sbtn1, Sbtn2, time);
    }

    public void ShowMatchTip(byte type, CmdInfo cmd)
    {
        if (uiMatchMessage != null)
            uiMatchMessage.ShowMessage(type, cmd);
    }

    public void ShowTradeBless(bool show)
    {
        if (show)
        {
            uiTradeBless.Show();
        }
        else
        {
            uiTradeBless.Hide();
        }
    }

    public void ShowTradeInfo(bool show)
    {
        if (show)
        {
            uiTradeInfo.Show();
        }
        else
        {
            uiTradeInfo.Hide();
        }
    }

    /// <summary>
    /// A bar that is already showing is hidden and restarted with the new parameters instead of
    /// being ignored.
    /// </summary>
    public void ShowProgressBar(float showtime, int strid,int times,bool bshowarms)
    {
        if (!uiProgressbar.IsShow)
            uiProgressbar.Show(showtime, strid,times,bshowarms);
        else
        {
            uiProgressbar.Hide();
            uiProgressbar.Show(showtime, strid,times,bshowarms);
        }
    }

    public void ShowLearnSkill(int skillID)
    {
        if (uiLearnSkill != null)
            uiLearnSkill.ShowSkill(skillID);
    }

    public void ClearLearnList()
    {
        if (uiLearnSkill != null)
            uiLearnSkill.ClearList();
    }

    public void HideProgressbar()
    {
        if (uiProgressbar != null)
            uiProgressbar.Hide();
    }
    public void ChangeFlyBg(bool bOpen)
    {
        // Returns early while the fly button has not been looked up. Otherwise it swaps the sprite
        // between wing_open and wing_close and resizes it to the sprite's own pixel size.
        if (null == Btn_FlyBg)
            return;
        if (bOpen)
            Btn_FlyBg.spriteName = "wing_open";
        else
            Btn_FlyBg.spriteName = "wing_close";
        Btn_FlyBg.MakePixelPerfect();
    }

    public void ShowUIPractice()
    {
        // Only makes sure the lookups have run.
        InitCompnent();
    }

    /// <summary>
    /// 显示Autofight界面
    /// </summary>
    public void ShowAutoFightInfo(string str)
    {
        // Showing the label also makes its parent ShowPanel active.
        ShowPanel.SetActive(true);
        AutoFightLabel.gameObject.SetActive(true);
        AutoFightLabel.text = str;
    }

    public void ShowMapName(string name)
    {
        if (uiMaptip != null)
            uiMaptip.ShowName(name);
    }

    /// <summary>
    /// Starts the attack value roll-up from the main player's old and new values. Example: old 1000
    /// and new 1230 give addvalue 230 and the label "+230", and 230 / 50 gives _addNum 4. A change
    /// of 30 gives 0, which is forced to 1 (or -1 when negative). A zero change shows nothing at
    /// all.
    /// </summary>
    public void SetAttackValueChange()
    {
        CurAttackValue = (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurAttackValue);
        OldAttackValue = (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().OldAttackValue);

        addvalue = (int)(CurAttackValue - OldAttackValue);
        if (addvalue == 0)
            return;

        ShowPanel.SetActive(true);
        attTran.gameObject.SetActive(true);

        bShowAttackChange = true;
        _addNum = addvalue / 50;
        if (_addNum == 0)
        {
            _addNum = addvalue > 0 ? 1 : -1;
        }
        if (addvalue > 0)
            attAdd.text = ("+" + addvalue.ToString());
        else
            attAdd.text = (addvalue.ToString());

        attNum.text = (OldAttackValue.ToString());
        tempTime = 0;

        // tp and ts are reset and re-enabled on every call, so a second change restarts their
        // animation.
        tp.Reset();
        ts.Reset();
        tp.enabled = true;
        ts.enabled = true;
        // The final value is passed in. The resulting range feeds the random numbers shown during
        // the first stage of FixedUpdateChange.
        Helper.GetRangeNum((int)CurAttackValue, out minNum, out maxNum);
    }

    /// <summary>
    /// Three stages, timed in fixed steps: up to 0.9 s a new random number each step, from 0.9 to
    /// 1.6 s the final value, then after 1.6 s the panel hides. ShowPanel also holds the auto-fight
    /// label, the auto-state icon and the package tip, so hiding it hides those too.
    /// </summary>
    void FixedUpdateChange()
    {
        if (bShowAttackChange)
        {
            tempTime += Time.fixedDeltaTime;
            if (tempTime > 1.6f)
            {
                bShowAttackChange = false;
                ShowPanel.SetActive(false);
                attTran.gameObject.SetActive(false);
            }
            else if (tempTime > 0.9f)
            {
                attNum.text = CurAttackValue.ToString();
            }
            else
            {
                // Integer Random.Range never returns maxNum itself.
                attNum.text = (UnityEngine.Random.Range(minNum, maxNum).ToString());
            }
        }
    }

    /// <summary>
    /// Acts only when the requested state differs from the current one, so repeated show calls do
    /// not restart the 10-second timer. Type 1 and type 2 pick the text; any other type keeps the
    /// text that was there before.
    /// </summary>
    public void ShowPackageTips(bool bshow, int type)
    {
        if (bshowpackagetips != bshow)
        {
            bshowpackagetips = bshow;
            if (bshowpackagetips)
            {
                packagetime = 10;
                if (type == 1)
                {
                    LabPackageTip.text = UnitySingleton<DataManager>.Instance.GetString(100138);
                }
                else if (type == 2)
                {
                    LabPackageTip.text = UnitySingleton<DataManager>.Instance.GetString(160393);
                }
                ShowPanel.SetActive(true);
                Packagetips.SetActive(true);
            }
            else
            {
                // Hiding the tip also hides ShowPanel, which holds the attack change and
                // auto-state displays as well.
                ShowPanel.SetActive(false);
                Packagetips.SetActive(false); 
            }
        }
        
    }

    public void ShowCurPower()
    {
        if (uicharacter != null)
            uicharacter.ShowCurPower();
    }

    /// <summary>
    /// Returns the TipIndex of the first TipList entry whose LevelStart to LevelEnd range (both
    /// ends included) contains the player's level, or 0 if none does. For example, at level 25 a 20
    /// to 30 entry listed before a 25 to 40 entry wins.
    /// </summary>
    public int ShowTipMessage()
    {
        int index = 0;

        for (int i = 0; i < UnitySingleton<DataManager>.Instance.tipMessage.TipList.Count; i++)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= UnitySingleton<DataManager>.Instance.tipMessage.TipList[i].LevelStart
                && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel <= UnitySingleton<DataManager>.Instance.tipMessage.TipList[i].LevelEnd)
            {
                index = UnitySingleton<DataManager>.Instance.tipMessage.TipList[i].TipIndex;
                break;
            }
        }

        return index;
    }
    //auto的状态
    public void SetShowAutoState(bool show)
    {
        // Shows or hides the auto-state icon. AUTO_NONE hides it, while find-way and fight each
        // pick their own icon. The player's HUD head is hidden whenever the state is shown. Hiding
        // the state also clears bMiniMapFinWay, and the auto-fight button text is refreshed in
        // both cases.
        InitCompnent();
        bShowAutoState = show;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ShowHUDHead(!show);
        if (bShowAutoState)
        {
            ShowPanel.SetActive(true);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AutoState == AUTOSTATE.AUTO_NONE)
            {
                AutoStateLabel.gameObject.SetActive(false);
            }
            else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AutoState == AUTOSTATE.AUTO_FINDWAY)
            {
                AutoStateLabel.gameObject.SetActive(true);
                AutoStateLabel.spriteName = "Icon_0077";
                AutoStateLabel.MakePixelPerfect();
            }
            else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AutoState == AUTOSTATE.AUTO_FIGHT)
            {
                AutoStateLabel.gameObject.SetActive(true);
                AutoStateLabel.spriteName = "Icon_0078";
                AutoStateLabel.MakePixelPerfect();
            }
        }
        else
        {
            AutoStateLabel.gameObject.SetActive(false);
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bMiniMapFinWay = false;
        }
        SetBtnAutoFightLabel();
    }
    //显示cd
    public void SetSkillTime(int skillID)
    {
        // Skills with no slot, meaning they are missing from itemSkillIndex, are ignored.
        if (itemSkillIndex.ContainsKey(skillID))
        {
            skillItems[itemSkillIndex[skillID]].SetCoolDownTime();
        }
    }

    public void ClearCD(int sID)
    {
        // An sID of 0 means every skill: each skill in mianPlayerSkillIndex that has a slot gets
        // its cooldown cleared.
        if (0 != sID)
        {
            if (itemSkillIndex.ContainsKey(sID))
            {
                skillItems[itemSkillIndex[sID]].ClearCD();
            }
        }
        else
        {
            foreach (var item in UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex.Keys)
            {
                if (itemSkillIndex.ContainsKey(item))
                {
                    skillItems[itemSkillIndex[item]].ClearCD();
                }
            }
        }
    }

    public void UpdataAllSkillItemIcon()
    {
        // Walks the five fixed slots; each button updates its own icon colour.
        for (int i = 0; i < 5; i++)
        {
            skillItems[i].UpdateSkillIconColor();
        }
    }

    public void UpdateAllSkillEquipState()
    {
        uiMainMenu.UpdateAllSkillEquipState();
    }

    public void SetLeftType(MenuLeftType type)
    {
        leftType = type;
    }

    public MenuLeftType GetLeftType()
    {
        return leftType;
    }

    /// <summary>
    /// Rebuilds the five skill buttons from HotKey[0] to HotKey[4]. Every slot is re-initialised.
    /// Each non-zero hotkey loads its skill from mianPlayerSkillIndex and is recorded in
    /// itemSkillIndex as skill ID to slot. Entries here are only added or overwritten, never
    /// removed.
    /// </summary>
    public void SetSkill()
    {
        for (int i = 0; i < 5; i++)
        {
            skillItems[i].Init();
            if (0 != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[i])
            {
                skillItems[i].SetData(UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex[(int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[i]]);
                itemSkillIndex[(int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[i]] = i;
            }
        }
    }

    /// <summary>
    /// Refreshes the drug quick slot from HotKey[18]: the icon, the owned count (greyed out at 0)
    /// and the cooldown. A cooldown still left on the owned goods starts the bar countdown that
    /// CutDOwn runs; otherwise the bar is cleared. An empty hotkey clears the count and hides the
    /// icon, and CurDrugIndex keeps whatever it held before.
    /// </summary>
    public void SetDrug()
    {
        if (0 != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[18])
        {
            GoodsData gd = UnitySingleton<GoodsManager>.Instance.GetGoods((int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[18]);
            if (gd != null)
            {
                CurDrugIndex = gd.GoodIndex;
                DrugIcon.spriteName = gd.IconName;
                DrugIcon.gameObject.SetActive(true);

                int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(gd.GoodsName);
                if (num > 0)
                    DrugIcon.color = Color.white;
                else
                    DrugIcon.color = Color.grey;

                DrugNum.text = (num.ToString());

                Goods mygd = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(gd.GoodsName);
                if (mygd != null)
                {
                    int cd = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoodsCD(mygd);
                    if (cd > 0)
                    {
                        bCD = true;
                        NeedCDTime = (float)cd;
                        // Example: 5 seconds left of a 10-second cooldown starts the bar at 5 / 10
                        // = 0.5.
                        MaxCDTime = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_COOLDOWN);
                    }
                    else
                    {
                        bCD = false;
                        CDBar.sliderValue = 0;
                    }
                }
                else
                {
                    bCD = false;
                    CDBar.sliderValue = 0;
                }
            }
        }
        else
        {
            bCD = false;
            CDBar.sliderValue = 0;
            DrugNum.text = (string.Empty);
            DrugIcon.gameObject.SetActive(false);
        }
    }

    void ChangeDrugNum()
    {
        // Thin wrapper used after goods change, so the drug slot's count and cooldown follow the
        // bag.
        SetDrug();
    }

    public void SetGoodUpInfo(MSGS2C_UPGRADEINFO goods)
    {
        uiMainMenu.ShowStrenth(goods);
    }

    public void UpdateGoodShow(Goods gd)
    {
        // These strength and forging calls reach straight into uiMainMenu and its forging panels
        // without null checks, so InitCompnent must have run first.
        uiMainMenu.uiForging.UpdateGoodShow(gd);
    }

    public void TakeOutStrengh()
    {
        uiMainMenu.uiForging.uiStrengh.TakeOutGood();
    }

    public void TakeLuckStone()
    {
        uiMainMenu.uiForging.uiStrengh.TakeLuckStone();
    }

    public int GetStrengthId()
    {
        return uiMainMenu.uiForging.uiStrengh.GetStrengthId();
    }

    public void PutInGoods(Goods goods)
    {
        uiMainMenu.uiForging.uiStrengh.PutInGoods(goods);
    }

    public void SetStrenghCheck(int gID)
    {
        uiMainMenu.SetStrenghCheck(gID);
    }

    public void SetStrenghCheck()
    {
        uiMainMenu.SetStrenghCheck();
    }

    public void ShowPage(int page)
    {
        uiMainMenu.ShowPage(page);
    }

    public void ShowPackage(MenuLeftType type)
    {
        uiMainMenu.ShowPackage(type);
    }

    public UIPackage GetUIPagkage()
    {
        return uiMainMenu.GetPackage();
    }

    public UI_Forging GetUIForgin()
    {
        return uiMainMenu.GetUIForgin();
    }

    public UISocial GetUISocial()
    {
        return uiMainMenu.GetUISocial();
    }

    public void CreatFlyGoods(string IconName, string levelname)
    {
        uiBottom.CreatFlyGoods(IconName, levelname);
    }

    public void ShowEndAreanQuick(bool bShow)
    {
        uiBottom.ShowEndSkyArean(bShow);
    }

    /// <summary>
    /// Takes a FlySkill from the pool, creating a pool of size 1 on first use. It is placed at
    /// (-100, -50, 50) in objRight's space and then reparented to uiTopLeft. Setting
    /// Transform.parent keeps the world position, so the start point comes from the right panel
    /// before Showskill receives (50, -50, 50).
    /// </summary>
    public void CreateFlySkill(string iconName)
    {
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool("FlySkill"))
        {
            UnitySingleton<PoolManager>.Instance.CreatePool("FlySkill", (GameObject)Resources.Load("FlySkill"), 1, false);
        }
        // Returns quietly if the pool still does not exist after the attempt to create it.
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool("FlySkill")) return;
        FlySkill fs = UnitySingleton<PoolManager>.Instance.GetPool("FlySkill").GetObject().GetComponent<FlySkill>();
        fs.name = "FlySkill";
        fs.gameObject.SetActive(true);
        fs.transform.parent = objRight.transform;
        fs.transform.localScale = Vector3.one;
        fs.transform.localPosition = new Vector3(-100, -50, 50);
        fs.transform.parent = uiTopLeft.transform;
        fs.Showskill(iconName, new Vector3(50, -50, 50));
    }

    /// <summary>
    /// The panel is created on first use under Center at z=300. Each call then shows the tip for
    /// sID and applies the normal layout.
    /// </summary>
    public void ShowTimegoExp(int sID)
    {
        if (uiTimegoExp == null)
        {
            uiTimegoExp = ((GameObject)GameObject.Instantiate(Resources.Load("UITimegoExp"))).GetComponent<UITimegoExp>();
            uiTimegoExp.transform.parent = (Center);
            uiTimegoExp.transform.localScale = Vector3.one;
            uiTimegoExp.transform.localPosition = new Vector3(0, 0, 300);
        }

        if (uiTimegoExp != null)
            uiTimegoExp.ShowTip(sID);

        ShowNormalDisplay();
    }

    /// <summary>
    /// Updates one slot after a hotkey change; positions above 4 are not skill slots and are
    /// ignored. preValue, the skill that was in the slot before, loses its mapping, and the new
    /// HotKey[pos] is mapped to pos. When the new hotkey is empty, the skill the button held is
    /// unmapped and the button is cleared.
    /// </summary>
    public void SetSkill(int pos, int preValue)
    {
        if (pos > 4)
            return;
        uint ID = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[pos];

        if (itemSkillIndex.ContainsKey(preValue))
            itemSkillIndex.Remove(preValue);
        itemSkillIndex[(int)ID] = pos;

        if (ID == 0)
        {
            itemSkillIndex.Remove(skillItems[pos].GetSkillID());
            skillItems[pos].Clear();
        }
        else
        {
            skillItems[pos].SetData(UnitySingleton<DataManager>.Instance.mianPlayerSkillIndex[(int)ID]);
        }
    }

    public override void OnUIEvent(string name, EUIEvent _event)
    {
        // Click events go to onclick and press events to PressBtn, both by widget name. Other
        // event kinds are ignored.
        switch (_event)
        {
            case EUIEvent.OnClick:
                onclick(name);
                break;
            case EUIEvent.OnPress:
                PressBtn(name);
                break;
        }
    }

    private void PressBtn(string name)
    {
        switch (name)
        {
            // Pressing the direction button arms the joystick; TouchMove steers until the touch
            // ends.
            case "Btn_Dir":
                bMovTouch = true;
                break;
        }
    }

    public void SetExpBar()
    {
        uiTopLeft.SetExpBar();
        uiMainMenu.UpdateExpBar();
    }

    /// <summary>
    /// Handles HUD clicks by widget name. Leaving a room, going home and accepting a friend all go
    /// through CreateTip with this controller as owner. The answer comes back to OnMessageBox under
    /// the same tip ID.
    /// </summary>
    private void onclick(string name)
    {
        switch (name)
        {
            case "HeadUI":
                // The character menu is blocked in the public arena and level arena scenes, where
                // tip 100268 is shown instead.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100268));
                }
                else
                {
                    uiMainMenu.Show();
                }
                break;
            case "Btn_EnterFightArea":
                // Asks the server for the arena list; no local UI changes here.
                MSGC2S_QUESTARENALIST msg33 = new MSGC2S_QUESTARENALIST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg33));
                break;
            case "RankBtn":
                break;
            case "Btn_ChangeTarget":
                UnitySingleton<UIManager>.Instance.SwichTarget();
                break;
            // With no drug bound, the drug list opens. A bound drug is used only when it is not
            // cooling down and is still owned, except in the public arena, where a tip is shown
            // instead. A bound drug that is no longer owned opens the list, and during cooldown
            // the click does nothing.
            case "Btn_Drug1":
                if (CurDrugIndex == 0)
                {
                    uidruglist.ShowUIDrugList();
                }
                else if (!bCD && CurDrugIndex != 0)
                {
                    Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(UnitySingleton<GoodsManager>.Instance.GetGoods(CurDrugIndex).GoodsName);
                    if (goods != null)
                    {
                        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100268));
                        }
                        else
                        {
                            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseGoods(goods, 1, true);
                        }
                    }
                    else
                    {
                        uidruglist.ShowUIDrugList();
                    }
                }
                break;
            case "Btn_ShowChoseModel":

                // PK mode cannot be changed in the world tree scene; tip 130026 is shown and the
                // chooser stays closed.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_WORLDTREE)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130026));
                    break;
                }

                ShowChosePK();
                break;
            case "Btn_PeaceModel":
                // Requests PK state 0 from the server; the label is not changed here. Btn_CampMode
                // below does the same with state 1.
                MSGC2S_PKDATA_SETPKSTATE msgpk = new MSGC2S_PKDATA_SETPKSTATE();
                msgpk.cPKState = (byte)0;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgpk));
                bShowModel = false;
                break;
            case "Btn_CampMode":
                MSGC2S_PKDATA_SETPKSTATE campmodemsg = new MSGC2S_PKDATA_SETPKSTATE();
                campmodemsg.cPKState = 1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(campmodemsg));
                bShowModel = false;
                break;
            case "Btn_Chat":
                uiChat.Show();
                break;
            case "btn_tradeInvite":
                //商会邀请提示
                uiBottom.showInviteTip(false);
                UnitySingleton<UIManager>.Instance.showTradeInviteTip();
                break;
            case "ExpressTips":
                OnClickExpressTips();
                break;
            case "btn_TeamInvite":
                //组队邀请提示
                UnitySingleton<UIManager>.Instance.showTeamInviteTip();
                break;
            case "Btn_Fly":
                // Wings can be toggled only when GraphicsID is 0 and FunctionCanUse(11) allows it.
                // If wings are hidden, ShowWingWait is set. The normal-attack target is cleared
                // before the change request is sent.
                if (0 == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GraphicsID
                    && UnitySingleton<DataManager>.Instance.FunctionCanUse(11))
                {
                    if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().animator.isShowWing)
                    {
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().animator.ShowWingWait = true;
                    }
                    UnitySingleton<DataManager>.Instance.bNomalSkill = false;
                    UnitySingleton<DataManager>.Instance.objNormalTarget = null;
                    MSGC2S_CHANGEWINGSTATE msg34 = new MSGC2S_CHANGEWINGSTATE();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg34));
                }
                break;
            case "Btn_Promote":
                break;
            case "Btn_Leaveroom":
                // The tip ID depends on the scene (camp battle, leader war, trade war or any
                // other). OnMessageBox then sends the matching leave message.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100265, UnitySingleton<DataManager>.Instance.GetString(100265), this);
                }
                else if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100347, UnitySingleton<DataManager>.Instance.GetString(100347), this);
                }
                else if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 99635, UnitySingleton<DataManager>.Instance.GetString(99635), this); 
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100213, UnitySingleton<DataManager>.Instance.GetString(100213), this);
                }
                break;
            case "btn_FrendInvite":
                // Asks only about the first pending friend invite; OnMessageBox removes it
                // whatever the answer.
                if (UnitySingleton<DataManager>.Instance.FriendInvite.Count != 0)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100320, UnitySingleton<DataManager>.Instance.GetString(100320, UnitySingleton<DataManager>.Instance.FriendInvite[0]), this);
                }
                break;
            case "Btn_ReturnCity":
                // Return to city is offered only when the player's RState is not STATE_GUAGE.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().RState != RoleState.STATE_GUAGE)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100368, UnitySingleton<DataManager>.Instance.GetString(100368), this);
                }
                break;
            case "Btn_closeMorale":
                objMoraleHelp.SetActive(false);
                break;
            case "UIMorale":
                // In the pet scene the morale button shows tip 108121; elsewhere it opens the
                // morale help panel.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_PET)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 108121);
                }
                else
                {
                    objMoraleHelp.SetActive(true);
                }
                break;
            case "Btn_AutoFight":
                {
                    // Flips auto fight on the player, then refreshes the button's look from the
                    // new value.
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoFight)
                    {
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetAutoFight(false);
                    }
                    else
                    {
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetAutoFight(true);
                    }
                    SetBtnAutoFightLabel();
                }
                break;
            case "Btn_LeaveAreanRoom":
                UnitySingleton<UIManager>.Instance.CreateTip(false, 160196, UnitySingleton<DataManager>.Instance.GetString(160196), this);
                break;
            case "Btn_Arean":
                UnitySingleton<UIManager>.Instance.OpenUI(INTERFACE_TYPE.INTERFACE_TYPE_LEVEL_ARENA);
                break;
        }
    }

    /// <summary>
    /// Handles answers to tips raised in onclick; only the OK button sends anything. 100213 and
    /// 100347 both leave the current room, using the leader war leave message when in that scene.
    /// The other IDs map one to one: camp battle leave, friend add (type 1, first invite's name),
    /// return to city, level arena leave and trade war leave.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            switch (index)
            {
                case 100213:
                case 100347:
                    if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR)
                    {
                        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LEADERWARREGIONLEAVE>();
                    }
                    else
                    {
                        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LEAVECOPYROOM>();
                    }
                    break;
                case 100265:
                    MSGC2S_LEAVECAMPBATTLE msgleavecamp = new MSGC2S_LEAVECAMPBATTLE();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgleavecamp));
                    break;
                case 100320:
                    MSGC2S_NRELATION_ADD msgadd = new MSGC2S_NRELATION_ADD();
                    msgadd.nType = (byte)1;
                    msgadd.szName = (UnitySingleton<DataManager>.Instance.FriendInvite[0]);
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgadd));
                    break;
                case 100368:
                    MSGC2S_MISC_GOHOMECITY msgcity = new MSGC2S_MISC_GOHOMECITY();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgcity));
                    break;
                case 160196:
                    UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_LARENA_LEAVE_ROOM>();
                    break;
                case 99635:
                    UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_FVF_LEAVECOPY>();
                    break;
            }
        }
        // Any answer to a friend invite consumes it and refreshes the bottom invite, so pending
        // invites are handled in order.
        if (index == 100320)
        {
            UnitySingleton<DataManager>.Instance.FriendInvite.RemoveAt(0);
            ShowFriendInvite();
        }
    }

    /// <summary>
    /// Shows the PK indicator for ftime seconds. CutDOwn hides it and clears bAttackState when the
    /// time runs out, and a new call restarts the timer.
    /// </summary>
    public void SetShowPkState(float ftime)
    {
        ShowPsState(true);
        bAttackt = true;
        Combattime = ftime;
    }

    void ShowPsState(bool bshow)
    {
        if (uiTopLeft != null)
            uiTopLeft.ShowPKState(bshow);
    }

    /// <summary>
    /// Picks the pkInfo entry whose State equals the player's bAttackModel, not the argument, and
    /// the last match wins. That entry supplies the icon and name. The state argument then colours
    /// the name with NGUI colour tags: 0 white, 1 yellow, 3 red, 4 green. Other values leave the
    /// previous label text while the icon still changes, and no match changes nothing.
    /// </summary>
    public void ChangePKState(byte state)
    {
        PKState GetInfo = null;
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.pc.pkInfo.Count; i++)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAttackModel == UnitySingleton<DataManager>.Instance.pc.pkInfo[i].State)
            {
                GetInfo = UnitySingleton<DataManager>.Instance.pc.pkInfo[i];
            }
        }
        if (GetInfo != null)
        {
            string Name = UnitySingleton<DataManager>.Instance.GetString(GetInfo.Name);
            ShowChoseModel.spriteName = GetInfo.Icon;
            switch (state)
            {
                case 0:
                    CurModelLabel.text = "[ffffff]" + Name + "[-]";
                    break;
                case 1:
                    CurModelLabel.text = "[ffff00]" + Name + "[-]";
                    break;
                case 3:
                    CurModelLabel.text = "[ff0000]" + Name + "[-]";
                    break;
                case 4:
                    CurModelLabel.text = "[1eff00]" + Name + "[-]";
                    break;
            }
        }
    }

    public void ShowUIMain()
    {
        if (uiMainMenu != null)
            uiMainMenu.Show();
    }

    public void CloseUIMain()
    {
        // Needs uiMainMenu to have been looked up. Any open goods tip is hidden as well.
        if (uiMainMenu.showWindow)
        {
            uiMainMenu.Hide();
        }
        HideGoodsTips();
    }
    void FixedUpdate()
    {
        // Idle until InitCompnent has run. Each fixed step then runs the joystick, the three
        // timers, the attack roll-up, the broadcast and world-notice queues and the effect
        // cleanup, in that order.
        if (!bInit)
            return;
        TouchMove();
        CutDOwn();
        FixedUpdateChange();

        updataBroadMove();

        updataWorldShow();

        DelQuestTip();
    }

    public void ShowCutDown(MSGS2C_SHOWREGIONRECOUNTDIALOG msg)
    {
        // Applies only when the message is for the current map and that map is not 2301.
        // ERCDTYPE_COMMON uses the bottom countdown and ERCDTYPE_LEADERWAR_S the top one; other
        // kinds are ignored.
        if (UnitySingleton<SceneManager>.Instance.CurMapID == msg.mapid && UnitySingleton<SceneManager>.Instance.CurMapID != 2301)
        {
            CutDownType = (EREGIONCOUNTDIALOGTYPE)msg.internalid;
            switch (CutDownType)
            {
                case EREGIONCOUNTDIALOGTYPE.ERCDTYPE_COMMON:
                    CutDownLabel.InitData((float)msg.timeleft, (int)msg.stringid);
                    break;
                case EREGIONCOUNTDIALOGTYPE.ERCDTYPE_LEADERWAR_S:
                    countDownTop.InitData((float)msg.timeleft, (int)msg.stringid);
                    break;
            }
        }


    }

    public void ShowCutDown(float timelast,int strid)
    {
        // Direct bottom countdown, skipped while the label has not been looked up.
        if (CutDownLabel != null)
            CutDownLabel.InitData(timelast, strid);
    }

    /// <summary>
    /// Runs three fixed-step timers: drug cooldown, combat state and package tip. Example:
    /// NeedCDTime 5 with MaxCDTime 10 sets the bar to 0.5, and each step then removes
    /// fixedDeltaTime / 10 from it.
    /// </summary>
    void CutDOwn()
    {
        if (bCD)
        {
            NeedCDTime -= Time.fixedDeltaTime;
            if (NeedCDTime > 0)
            {
                CDBar.sliderValue = NeedCDTime / MaxCDTime;
            }
            else
            {
                bCD = false;
            }
        }

        if (bAttackt)
        {
            Combattime -= Time.fixedDeltaTime;
            if (Combattime <= 0)
            {
                bAttackt = false;
                ShowPsState(false);
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAttackState = false;
            }
        }

        if (bshowpackagetips)
        {
            packagetime -= Time.fixedDeltaTime;
            if (packagetime <= 0)
            {
                // Hiding passes type 1, but the type is only read when showing.
                ShowPackageTips(false,1);
            }
        }
    }

    public Vector3 GetMovDir()
    {
        return MovDir;
    }

    /// <summary>
    /// Moves the knob along the touch direction, capped at 65 units. Example: centre (200, 200) and
    /// touch (300, 200) give a distance of 100, clamped to 65, so the knob sits at (65, 0, 0).
    /// </summary>
    void SetMovPos(Vector2 TouchPos)
    {
        Vector3 subPos = new Vector3(TouchPos.x - movTranCenter.x, TouchPos.y - movTranCenter.y, 0);
        Vector3 TouchPos3 = new Vector3(TouchPos.x, TouchPos.y, 0);
        float dis = Vector3.Distance(TouchPos3, movTranCenter);
        if (dis > 65)
            dis = 65;
        movTran.localPosition = subPos.normalized * dis;
    }

    /// <summary>
    /// Puts the knob, centre and root back at their starting values and zeroes MovDir. It returns
    /// early when everything is already at rest, so calling it on every idle tick costs little.
    /// </summary>
    void ReMovPos()
    {
        if (movTranCenter == movStartCenter && movTran.localPosition == Vector3.zero)
            return;
        movTranCenter = movStartCenter;
        movTran.localPosition = Vector3.zero;
        movRoot.localPosition = movStartPos;
        MovDir = Vector3.zero;
    }

    //触摸移动
    void TouchMove()
    {
        // Runs only in the main scene, and with no touches it resets the stick. Only touches on
        // the left 40% of the screen are examined. One that begins farther than movWidth from the
        // centre is skipped, and one that ends or is cancelled resets the stick. Otherwise, while
        // armed by the Btn_Dir press, MovDir takes the offset from the centre. With several
        // left-side touches, the last one processed sets the final direction.
        if (!UnitySingleton<UIManager>.Instance.IsMainScene)
            return;
        int touchCount = Input.touchCount;
        if (touchCount == 0)
        {
            MovDir = Vector3.zero;
            ReMovPos();
            return;
        }
        for (int i = 0; i < touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 TouchPos = new Vector2(touch.position.x, touch.position.y);
            if (TouchPos.x < Screen.width * 0.4f)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    float tdis = Vector3.Distance(new Vector3(TouchPos.x, TouchPos.y, 0), movTranCenter);
                    // A touch that starts outside the radius disarms the stick and is skipped.
                    if (tdis > movWidth)
                    {
                        bMovTouch = false;
                        continue;
                    }
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    ReMovPos();
                    bMovTouch = false;
                }

                if (!bMovTouch)
                    continue;

                // Not normalised: a finger 100 units to the right of the centre gives (100, 0, 0).
                MovDir = new Vector3(TouchPos.x - movTranCenter.x, 0, TouchPos.y - movTranCenter.y);
                SetMovPos(TouchPos);
            }
        }
    }

    //NPC对话
    public void ShowNpcTalk(MSGS2C_OPENNEWTALKBOX talkInfo, Vector3 pos)
    {
        // Each of these NPC and script talk views also closes any open goods tip.
        uiNpcTalk.ShowFirst(talkInfo, pos);

        HideGoodsTips();
    }

    public void ShowScriptTalk(MSGS2C_OPENNEWTALKBOX talkInfo)
    {
        uiNpcTalk.ShowFirst(talkInfo, Vector3.zero);

        HideGoodsTips();
    }

    public void ShowTalkDetail(MSGS2C_QUESTDETAIL detail)
    {
        uiNpcTalk.ShowSecond(detail);

        HideGoodsTips();
    }

    public void UpdateHpBar()
    {
        // uiMainMenu comes from the same InitCompnent pass as uiTopLeft, so this check covers
        // both.
        if (uiTopLeft != null)
        {
            uiTopLeft.UpdateHpBar();
            uiMainMenu.UpdateHpBar();
        }
    }

    public void UpdataVipIcon()
    {
        if (uiTopLeft != null)
        {
            uiTopLeft.UpdataVipIcon();
        }
    }

    public void UpdateGoldAndGem()
    {
        if (uiTopLeft != null)
        {
            uiTopLeft.UpdateGoldAndGem();
        }
    }

    public void UpdateHeadTeamLeader()
    {
        if (uiTopLeft != null)
        {
            uiTopLeft.UpdateTeamState();
        }
    }

    public void UpdateMpBar()
    {
        if (uiTopLeft != null)
        {
            uiTopLeft.UpdateMpBar();
            uiMainMenu.UpdateMpBar();
        }
    }

    public void ChangeLevel(int curvalue)
    {
        if (uiTopLeft != null)
        {
            uiTopLeft.ChangeLevel(curvalue);
        }
    }

    public void ShowSelectHead()
    {
        if (uiTop != null)
        {
            uiTop.Show();
            uiTop.ShowSelectHeadInfo();
        }
    }

    public void HideSelectHead()
    {
        if (uiTop != null)
            uiTop.Hide();
    }

    public void UpdataTopBar()
    {
        if (uiTop != null)
            uiTop.UpdateHp();
    }

    public void ShowQuestTrack()
    {
        if (uiLeft != null)
            uiLeft.ShowQuestTrack();
    }

    public void FoceShowQuestTrack()
    {
        if (uiLeft != null)
            uiLeft.FoceShowQuest();
    }

    public void QuestTrackUpdate(int qID, int gID)
    {
        if (uiLeft != null)
            uiLeft.QuestTrackUpdate(qID, gID);
    }

    public void QuestTrackAdd(Quest quest)
    {
        if (uiLeft != null)
            uiLeft.QuestTrackAdd(quest);
    }

    public void QuestTrackDel(int qID, int gID)
    {
        if (uiLeft != null)
            uiLeft.QuestTrackDel(qID, gID);
    }

    public void TeamDestroy()
    {
        // The team panels are updated on the left first, then in the social page when the main
        // menu provides one.
        uiLeft.TeamDestroy();

        if (GetUISocial() != null)
            GetUISocial().TeamDestroy();
    }

    public void OutTeam(uint uID)
    {
        uiLeft.OutTeam(uID);

        if (GetUISocial() != null)
            GetUISocial().OutTeam();
    }

    public void UpdateTeam()
    {
        uiLeft.UpdateTeam();
    }

    public void AddTeam(TeamMemberInfo mem)
    {
        if (GetUISocial() != null)
            GetUISocial().UpdateTeam();

        uiLeft.AddTeam(mem);
    }

    public void ShowPayMoney()
    {
        if (uiPayCost != null)
            uiPayCost.Show();
    }

    public void UpdateUIVIPShow()
    {
        if (uivip != null)
        {
            uivip.UpdateVipShow();
        }
    }

    public void VipRewardGet(int rewardLv)
    {
        if (uivip != null)
        {
            uivip.rewardGet(rewardLv);
        }
    }

    public void showDuelTemple()
    {
        // Logs and returns when the duel temple panel was not found in InitCompnent.
        if (uiDuelTemple == null)
        {
            Helper.LogError("Not Find UI DuelTemple");
            return;
        }
        uiDuelTemple.Show();
    }

    public void ShowDuelTempleRewards(MSGS2C_PUBLICWAR_PREWEEKRANK rankrewards)
    {
        if (uiRank != null)
        {
            uiRank.ShowRankRewards(rankrewards);
        }
    }

    public void ShowTempleTreasury()
    {
        // Created on first use under the centre anchor at z=900 and reused afterwards.
        if (uiTempleTreasury != null)
            uiTempleTreasury.Show();
        else
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UITempleTreasury")));
            uiTempleTreasury = go.GetComponent<UITempleTreasury>();
            uiTempleTreasury.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiTempleTreasury.transform.localPosition = new Vector3(0, 0, 900);
            uiTempleTreasury.transform.localScale = Vector3.one;

            uiTempleTreasury.Show();
        }
    }

    public void ShowPresent(int price)
    {
        // The present panel follows the same create-once pattern at z=900; each call passes the
        // price through initDate.
        if (uiPresentGem != null)
        {
            uiPresentGem.initDate(price);
        }
        else
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIPresentGem")));
            uiPresentGem = go.GetComponent<UIPresentGem>();
            uiPresentGem.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiPresentGem.transform.localPosition = new Vector3(0, 0, 900);
            uiPresentGem.transform.localScale = Vector3.one;

            uiPresentGem.initDate(price);
        }
    }

    public void ShowTemDrawResult(int id)
    {
        if (uiTempleTreasury != null)
            uiTempleTreasury.Begin(id);
    }

    public void AddTempleRecord()
    {
        if (uiTempleTreasury != null)
            uiTempleTreasury.AddRecord();
    }

    public void ShowTemplePack(CmdInfo cmd)
    {
        // After the pack is shown, the drug quick slot is refreshed from the bag.
        if (uiTempleTreasury != null)
        {
            uiTempleTreasury.ShowPack(cmd);
            ChangeDrugNum();
        }
    }

    public void showDuelResult(MSGS2C_PUBLICWAR_RESULT duelResult)
    {
        if (uiDuelTemple == null)
        {
            Helper.LogError("Not Find UI DuelTemple");
            return;
        }
        uiDuelResult.ShowResult(duelResult);
    }

    public void MateSucess(MSGS2C_PUBLICWAR_SUCCES mateMsg)
    {
        if (uiDuelTemple == null)
        {
            Helper.LogError("Not Find UI DuelTemple");
            return;
        }
        uiDuelTemple.MateSucess(mateMsg);
    }

    public void EndDuelMate()
    {
        if (uiDuelTemple == null)
        {
            Helper.LogError("Not Find UI DuelTemple");
            return;
        }
        uiDuelTemple.EndMate();
    }

    /// <summary>
    /// Instantiates a new result panel on every call, next to uiExercise at z=300, and keeps it in
    /// uiDuplicatePass for the select and all-goods updates. CloseOtherUI destroys it, and
    /// UIManager's level finger is shown afterwards.
    /// </summary>
    public void ShowDuplicate(MSGS2C_ROOMSTATISINFO roomInfo)
    {
        GameObject objDuplicateResult = (GameObject)GameObject.Instantiate(Resources.Load("UIDuplicateResult"));
        uiDuplicatePass = objDuplicateResult.GetComponent<UIDuplicatePass>();

        uiDuplicatePass.transform.parent = uiExercise.transform.parent;
        uiDuplicatePass.transform.localScale = Vector3.one;
        uiDuplicatePass.transform.localPosition = new Vector3(0, 0, 300);

        uiDuplicatePass.Show(roomInfo);

        UnitySingleton<UIManager>.Instance.ShowLevelFiger();
    }

    public void ShowDuplicateSelect(MSGS2C_ROOMSTATISSELECT selMsg)
    {
        // Expects ShowDuplicate to have run first; uiDuplicatePass is null before that.
        uiDuplicatePass.ShowDuplicateSelect(selMsg);
    }

    public void ShowAllGoods(MSGS2C_ROOMSTATISS_ALLGOODS allgoods)
    {
        uiDuplicatePass.ShowAllGoods(allgoods);
    }

    public void ShowShopUI(MSGS2C_SHOPOPEN msg)
    {
        if (uiMainMenu != null)
            uiMainMenu.ShowShopUI(msg);
    }

    public void HideSell(bool bshow)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.HideSell(bshow);
        }
    }

    #region 龙装备
    public void OnDragonUpdateValue()
    {
        uiMainMenu.OnDragonUpdateValue();
    }

    public void OnDragonUpgrade(MSGS2C_DRAGON_UPGRADE upgrade)
    {
        uiMainMenu.OnDragonUpgrade(upgrade);
    }

    public void AtivateGuard()
    {
        uiMainMenu.AtivateGuard();
    }

    public void DragonUpEnd(MSGS2C_DRAGON_UPGRADE_END upEnd)
    {
        uiMainMenu.DragonUpEnd(upEnd);
    }
    #endregion

    public void SetTradeInvite(MSGS2C_FAMILY_INVITE2JOINFAMILY info)
    {
        uiBottom.showInviteTip(true);
        UnitySingleton<DataManager>.Instance.waitInviteInfos.Add(info);
    }

    public void UpdateTradeDeedForGod()
    {
        uiMainMenu.UpdateTradeDeedForGod();
    }

    public UITrade GetTrade()
    {
        return uiMainMenu.GetTrade();
    }

    public UITradeManage GetTradeManage()
    {
        return uiMainMenu.GetTradeManage();
    }

    /// <summary>
    /// Copies the server chat fields into a new ChatInfo, casting the sender ID to uint and the
    /// type to ECHATTYPE, and adds it to the chat log.
    /// </summary>
    public void OnChat(MSGS2C_NEWCHAT chat)
    {
        ChatInfo info = new ChatInfo();
        info.nSenderCamp = chat.nSenderCamp;
        info.nSenderID = (uint)chat.nSenderID;
        info.strData = chat.strData;
        info.bVipLevel = chat.bVipLevel;
        info.bGM = chat.bGm;
        info.strSenderName = chat.strSenderName;
        info.strTargetName = chat.strTargetName;
        info.type = (ECHATTYPE)chat.nType;

        uiChat.AddChat(info);

        info = null;
    }

    public void ShowChatBtnList(uint PlayerID, string playername, int index)
    {
        if (uiChat != null)
            uiChat.ShowBtnList(PlayerID, playername, index);
    }

    public void ClearChatData()
    {
        // The stored chat data is cleared first, then the chat view and the mini chat are redrawn
        // from it.
        UnitySingleton<DataManager>.Instance.ClearChatData();
        if (uiChat != null)
        {
            uiChat.Clear();
            uiChat.UpdateMiniChat();
        }
    }

    public void UpdateUITeamState()
    {

        InitCompnent();
        if (GetUISocial() != null)
            GetUISocial().UpdateTeam();
    }

    public void UpdateLeftTeam()
    {
        // Only makes sure the lookups have run.
        InitCompnent();
    }

    public void OpenUIPractice(bool open)
    {
        if (uiPractice != null)
        {
            if (open)
                uiPractice.Show();
            else
                uiPractice.Hide();
        }
    }

    //地平线
    public void OpenSeaSky(int exp, int lifeexp)
    {
        if (uiSeaSky != null)
        {
            uiSeaSky.ShowThis(exp, lifeexp);
        }
    }

    public void UpdatePracticeTime(MSGS2C_SITDOWN_TOTAL_TIME time)
    {
        if (uiPractice != null)
            uiPractice.UpdateSitTime(time);
    }

    public void UpdatePracticeData(MSGS2C_SITDOWN_VALUE Data)
    {
        if (uiPractice != null)
            uiPractice.UpdateData(Data);
    }

    public bool ShowByType(MainMenuType type)
    {
        return uiMainMenu.ShowbyType(type);
    }

    public void ShowSkillInType(int type)
    {
        uiMainMenu.ShowSkillInType(type);
    }

    public void ShowCheckInfo(Player role)
    {
        if (null == uiCheckInfo)
            return;
        uiCheckInfo.ShowRoleInfo(role);
    }

    public void GetSquadProMsg(MSGS2C_USERFORMATIONPRO msg)
    {

    }

    public void ShowChoseCamp(int sID, bool show, int commend)
    {
        // Instantiates a new camp choice panel on every call, at z=400 under the centre anchor,
        // and keeps no reference to it.
        GameObject objDuelStatePanel = (GameObject)GameObject.Instantiate(Resources.Load("UI_ChoiseCamp"));
        UIChoseCamp uiChoiseCamp = objDuelStatePanel.GetComponent<UIChoseCamp>();

        uiChoiseCamp.transform.parent = TranPlane.FindChild("Anchor(Center)");
        uiChoiseCamp.transform.localPosition = new Vector3(0, 0, 400);
        uiChoiseCamp.transform.localScale = Vector3.one;

        uiChoiseCamp.Show(sID, show, commend);
    }

    public void ShowChosePK()
    {
        // Created on first use under the top-left anchor at (334, -154, 800); later calls only
        // show it again.
        if (uiChosePk == null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI_ChoisePKState"));
            uiChosePk = go.GetComponent<UIChoisePK>();
            uiChosePk.transform.parent = TranPlane.FindChild("Anchor(TopLeft)");
            uiChosePk.transform.localPosition = new Vector3(334, -154, 800);
            uiChosePk.transform.localScale = Vector3.one;
            uiChosePk.Show();
        }
        else
        {
            uiChosePk.Show();
        }
    }

    public void ShowAutoFight()
    {
        uiAutofight.Show();
    }

    public void ShowGoodsTips(Goods goods, ShowType type)
    {
        uiGoodsTips.ShowGoodsTips(goods, type);
    }

    public void ShowGoodsTips(GoodsData goods, ShowType type)
    {
        if (uiGoodsTips != null)
            uiGoodsTips.ShowGoodsTips(goods, type);
    }

    //商店镶嵌
    public void ShowGoodsTips(ShopGoods shopgoods, ShowType type, int Shoptype, bool bshow, int num)
    {
        if (uiGoodsTips != null)
            uiGoodsTips.ShowGoodsTips(shopgoods, type, Shoptype, bshow, num);
    }

    public void HideGoodsTips()
    {
        if (uiGoodsTips != null && uiGoodsTips.showWindow)
            uiGoodsTips.Hide();
    }

    public void EquipEquipment(int pos)
    {
        uiMainMenu.EquipEquipment(pos);
    }

    public void ChangeGoods(Goods goods, int type)
    {
        uiMainMenu.ChangeGoods(goods, type);
        ChangeDrugNum();
    }

    public void DeletDrugList()
    {
        if (uidruglist != null)
        {
            uidruglist.DeletDrugList();
        }
    }

    public void UpShowData()
    {
        uiMainMenu.UpShowData();
    }

    public void UpTradeData()
    {
        uiMainMenu.UpTradeData();
    }

    public void AddCDTime(int Cdtype, string IDType, ulong usetime)
    {
        // The drug slot is refreshed afterwards so a newly added cooldown appears on the bar.
        uiMainMenu.AddCDTime(Cdtype, IDType, usetime);

        SetDrug();
    }

    public void UpChaterInfo()
    {
        uiMainMenu.UpChaerInfo();
    }

    public void ShowArean(MSGS2C_RETURNLARENALIST msg)
    {
        if (uiArean != null)
            uiArean.Open(msg);
    }

    public void InitRight(MSGS2C_LEVELARENA_PLAYER_LIST msg)
    {
        uiArean.InitRight(msg);
    }

    public void InitSkyRank(MSGS2C_LEVELARENA_PLAYER_LIST msg)
    {
        uiArean.InitSkyRank(msg);
    }

    //开放更新技能
    public void UpdateSkillShow(int sID)
    {
        uiMainMenu.UpdateSkillShow(sID);
    }

    public void ShowQuestDetail(Quest qD)
    {
        uiMainMenu.ShowQusetDetail(qD);
    }

    public void GetReward(MSGS2C_LEVELARENA_GET_REWARD msg)
    {
        uiArean.GetReward(msg);
    }

    public void ChangeCount(int curConnt)
    {
        uiArean.ChangeCount(curConnt);
    }

    public void UpdateEnterCheck(MSGS2C_MATCHROOM_UPDATEENTERCHECK msg)
    {
        uiDuplicate.ShowMessage(msg);
    }

    public void HideEnterCheck(int type)
    {
        // 0 hides the dungeon team state, 1 hides the match info, 2 hides both; other values do
        // nothing.
        if (type == 0)
        {
            uiDuplicate.Hide();
        }
        if (type == 1)
        {
            uiMessageMatchInfo.Hide();
        }
        if (type == 2)
        {
            uiDuplicate.Hide();
            uiMessageMatchInfo.Hide();
        }
    }

    public void HideMatchAllUI()
    {
        uiDuplicate.Hide();
        uiMessageMatchInfo.Hide();
        uiMessageMatchInfo.Hide();
    }

    public void ShowMatchInfo()
    {
        uiMessageMatchInfo.Show();
    }

    public void UpdateAchievement(int scriptIdx, int idx)
    {
        if (uiExercise != null)
            uiExercise.UpdateAchievement(scriptIdx, idx);
    }

    public void UpdateActive(int scriptIdx, int type)
    {
        if (uiExercise != null)
            uiExercise.UpdateActive(scriptIdx, type);
    }

    public void ReshSignCount(byte count, byte type)
    {
        if (uiExercise != null)
            uiExercise.ReshSignCount(count, type);
    }

    public void UpdateSignBtnState()
    {
        if (uiExercise != null)
            uiExercise.UpdateSignBtnState();
    }

    public void UpdateSignNum()
    {
        if (uiExercise != null)
            uiExercise.UpdateSignNum();
    }

    //更新额外奖励状态
    public void UpdateExtraRewardState(byte count, byte isget)
    {
        if (uiExercise != null)
            uiExercise.UpdateExtraRewardState(count, isget);
    }

    public void ShowReach(int type, string name)
    {
        if (uiReach != null)
            uiReach.InitData(type, name, true, false);
    }

    public void BtnShow(int index, bool bShow)
    {
        if (uiExercise != null)
            uiExercise.BtnShow(index, bShow);
    }

    public void UpdateActiveStep()
    {
        if (uiExercise != null)
            uiExercise.UpdateActiveStep();
    }

    public void ChangeNum(int curNum)
    {
        uigetmoney.ChangeNum(curNum);
    }

    public void ChangeNum_(int curNum)
    {
        uigetmoney.ChangeNum_(curNum);
    }

    public void ChangeDaimonGemNum(int curNum)
    {
        uigetdaimon.ChangeGemNum(curNum);
    }

    public void OpenAreanResult(MSGS2C_LEVELARENA_RESULT msg)
    {
        uiAreanResult.Open(msg);
    }

    public void OpenAreanResult(MSGS2C_EXPRESS_ADD_FIGHT_RESULT msg)
    {
        uiAreanResult.Open(msg);
    }

    public void ShowEmailNewNum()
    {
        uiTopRight.ShowEmailNum();
    }

    public void ShowEverQuest(bool bshow)
    {
        uiTopRight.ShowEverQuest(bshow);
    }

    public void ShowEverQuestNum()
    {
        uiTopRight.ShowEverQuestNum();
    }

    public void ClearNextTime()
    {
        uiArean.ClearNextTime();
    }

    public void ClickMap(Vector2 pos)
    {
        uiMap.ClickMap(pos);
    }

    public void HidePackage()
    {
        uiMainMenu.HidePackage();
    }

    public void ShowMakeInfo(MSGS2C_MACHININGINFO msg)
    {
        if (uiMainMenu != null)
            uiMainMenu.ShowMakeInfo(msg);
    }

    public void ClearMakeInfo()
    {
        if (uiMainMenu != null)
            uiMainMenu.ClearMakeInfo();
    }

    public void ShowForgeEffect()
    {
        if (uiMainMenu != null)
            uiMainMenu.ShowForgeEffect();
    }

    #region 显示状态

    public void ShowColosseum()  //显示竞技场状态
    {
        // Arena layout. After the lookups, the top right, bottom and top switch to their colosseum
        // views, and the bottom-left, joystick, bottom-right, left and right panels are hidden.
        InitCompnent();

        uiTopRight.ShowColosseum();
        uiBottom.ShowColosseum();
        uiTop.ShowColosseum();

        objBottomLeft.SetActive(false);
        movRoot.gameObject.SetActive(false);
        objBottomRight.SetActive(false);
        uiLeft.gameObject.SetActive(false);
        objRight.SetActive(false);
    }

    void ShowNormalDisplay()    //显示默认状态
    {
        // Default layout, which also undoes the special ones. It restores the panels, turns off
        // the demon, call-monster and trade war extras, and re-enables touch movement. The wing
        // button shows only when m_WingLv is above 0, and a pending movie is handled. It then runs
        // the popups that appear once: sale guide, recharge reward, ever quest and sign-in reward.
        InitCompnent();

        HideBtnShow(true);
        ShowDemon(false);
        ShowCallMonster(false);
        ShowTradeWar(false);
        uiTopRight.ShowNormal();
        uiBottom.ShowNormal();
        uiTop.ShowNormal();
        countDownTop.gameObject.SetActive(false);
        objBottomLeft.SetActive(true);
        movRoot.gameObject.SetActive(true);
        objBottomRight.SetActive(true);
        uiLeft.gameObject.SetActive(true);
        objRight.SetActive(true);
        uiDuelTimeShow.gameObject.SetActive(false);

        UnitySingleton<DataManager>.Instance.CanTouchMove = true;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv > 0)
            Btn_Wing.SetActive(true);
        else
            Btn_Wing.SetActive(false);

        SetTouchLimit(true);
        if (UnitySingleton<GameApp>.Instance.NeedPlayMovie == true)
        {
            // When a movie is pending, the HUD is hidden and the black screen shown, but the
            // bottom-right anchor is switched back on.
            ShieldUI(false);
            ShowMovieBlack();
            objBottomRight.SetActive(true);
        }

        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().IsShowFlySprite(true);

        BShowUI();

        BShowRechargeRewardUI();

        //首次进入游戏时调用
        if (UnitySingleton<DataManager>.Instance.HaveEverQuest == true && UnitySingleton<DataManager>.Instance.EevrQuestMSG != null)
        {
            // Quest data is loaded into the panel whenever both flags are present, but the panel
            // only opens for players not flagged as new.
            ShowEverQuest(UnitySingleton<DataManager>.Instance.EevrQuestMSG);

            if (!UnitySingleton<DataManager>.Instance.isNewPlayer)
            { 
                ShowEverQuest();
            }           
        }

        // The top-right ever-quest button follows HaveEverQuest.
        ShowEverQuest(UnitySingleton<DataManager>.Instance.HaveEverQuest);

        if (UnitySingleton<DataManager>.Instance.SignMsg != null)
        {
            // The sign-in reward opens at most once per session. It needs sign data,
            // NewMonthSignFlag_DAY equal to 0 or MonthSign_ExtraCount above 0, a player not
            // flagged as new, and bFirstShowSignInUI, which is then cleared.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("NewMonthSignFlag_DAY") == 0 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("MonthSign_ExtraCount") > 0)
            {
                if (!UnitySingleton<DataManager>.Instance.isNewPlayer)
                {
                    if (UnitySingleton<GameApp>.Instance.bFirstShowSignInUI)
                    {
                        UnitySingleton<UIManager>.Instance.ShowReward();
                        UnitySingleton<GameApp>.Instance.bFirstShowSignInUI = false;
                    }
                }
            }
        }
    }

    //世界BOSS显示状态
    public void ShowWorldBoss()
    {
        // World boss layout on the left and top right. It then builds an NMLoger record (time,
        // level, camp, attack value, money) and sends it through SDKManager.NMLog with 102 and
        // 106.
        InitCompnent();

        uiLeft.ShowworldBoss();
        uiTopRight.ShowWorldBoss();

        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        MySingleton<NMLoger>.Instance.MyLevel();
        MySingleton<NMLoger>.Instance.MyCamp();
        MySingleton<NMLoger>.Instance.Add("AttackValue", UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetAtckValue().ToString());
        MySingleton<NMLoger>.Instance.MyMoney();
        SDKManager.Instance.NMLog(102, 106, MySingleton<NMLoger>.Instance.Logs);
    }

    //战神祭坛显示状态
    public void ShowGods()
    {
        // Gods layout: the left panel switches view and top-right activity slots 6 to 11 are
        // hidden.
        InitCompnent();

        uiLeft.ShowGods();
        uiTopRight.ShowActiveByState(11, false);
        uiTopRight.ShowActiveByState(6, false);
        uiTopRight.ShowActiveByState(7, false);
        uiTopRight.ShowActiveByState(8, false);
        uiTopRight.ShowActiveByState(9, false);
        uiTopRight.ShowActiveByState(10, false);
    }

    public void SetTouchLimit(bool btouch)
    {
        // Looks up this HUD's UICamera on every call and turns its touch input on or off.
        transform.FindChild("Camera").GetComponent<UICamera>().useTouch = btouch;
    }

    //单挑显示状态
    public void ShowDuel()
    {
        // Duel layout: touch movement and UICamera touch are turned off, the bottom, left and
        // right panels hidden, the top views switched, and the duel time display started.
        InitCompnent();

        UnitySingleton<DataManager>.Instance.CanTouchMove = false;
        SetTouchLimit(false);

        uiBottom.gameObject.SetActive(false);
        uiLeft.gameObject.SetActive(false);
        objRight.SetActive(false);
        uiTopRight.ShowDuel();
        uiTop.ShowDuel();

        uiDuelTimeShow.Show();
    }

    public void HideTopTime()
    {
        uiTop.HideTopTime();
    }

    //邀请组队显示状态
    public void ShowTeamInvite()
    {
        InitCompnent();
        uiBottom.showTeamInvite();
    }

    //显示组队任务显示状态
    public void ShowTeamQuest()
    {
        InitCompnent();
        uiBottom.ShowTeamQuest();
    }

    //商会问题
    public void ShowTreadQuest()
    {
        InitCompnent();
        uiBottom.ShowTreadQuest();
    }

    //set friendInvite
    public void ShowFriendInvite()
    {
        InitCompnent();
        uiBottom.ShowFriendInvite();
    }

    public void showFoeAdd()
    {
        InitCompnent();
        uiBottom.showFoeAdd();
    }

    public void CloseBottomCutTime()
    {
        CutDownLabel.gameObject.SetActive(false);
    }

    public void showContinueDuplicate(bool bshow)
    {
        if (objContinueDuplicate != null)
        {
            if (bshow)
            {
                objContinueDuplicate.Show();
            }
            else 
            {
                objContinueDuplicate.Hide();
            }
        }
    }

    public void UpdateOtherHp()
    {
        uiTopRight.otherHead.UpdateHpBar();
    }

    public void UpdateOTherMp()
    {
        uiTopRight.otherHead.UpdateMpBar();
    }

    public void InitOtherHeadUI(Player p)
    {
        if (uiTopRight.otherHead != null)
        {
            uiTopRight.otherHead.gameObject.SetActive(true);
            uiTopRight.otherHead.InitOther(p);
        }
    }

    public void HideOtherHeadUI()
    {
        if (uiTopRight.otherHead != null)
        {
            uiTopRight.otherHead.gameObject.SetActive(false);
        }
    }

    public void HideBtnShow(bool bshow)
    {
        // Despite the name, true shows the power button and head and false hides them.
        if (bshow)
        {
            PowerBtn.SetActive(true);
            HeadUI.SetActive(true);
        }
        else
        {
            PowerBtn.SetActive(false);
            HeadUI.SetActive(false);
        }
    }

    public void ShowArean(bool bshow)
    {
        if (uiArean != null)
        {

            if (bshow)
                uiArean.Show();
            else
                uiArean.Hide();
        }
    }

    public void ShowAreanBtn(bool bshow)
    {
        if (uiTopRight != null)
        {
            uiTopRight.ShowAreanBtn(bshow);
        }
    }

    public void ShowMapUI(Texture texture)
    {
        uiMap.Init(texture);
    }

    public void UpdateBuffCount()
    {
        uiTopLeft.UpdateBuffCount();
        uiTop.UpdateBuffCount();
    }

    public void ShowPrivateChat(string _name)
    {
        uiChat.ShowPrivate(_name);
    }

    public UIDailyTasks GetDailyTasksUI()
    {
        if (uiDailyTasks != null)
            return uiDailyTasks;
        return null;
    }

    public void ShowRoomInfo(int num)
    {
        if (uiRoomInfo != null)
        {
            uiRoomInfo.SetData(num);
        }
    }

    public void OnActivitesMsg(CmdInfo cmd)
    {
        if (uiDailyTasks != null)
            uiDailyTasks.OnUIMessage(cmd);
    }

    public void UpShowQuestData(int index)
    {
        if (uiDailyTasks != null)
            uiDailyTasks.UpDataShowQuest(index);
    }

    public UIEmail GetEmailUI()
    {
        if (uiEmail != null)
            return uiEmail;
        return null;
    }

    public void ShowRank(RelationUserListCmd info)
    {
        uiRank.Show(info);
    }

    public void ShowFamilyInfo(MSGS2C_FAMILY_QUESTFAMILYINFO msgInfo)
    {
        if (uiRank.showWindow)
            uiRank.ShowFamilyInfo(msgInfo);
    }

    #region Mall
    //商城
    public void ShowUIMall(MSGS2C_INCREMENTSHOPOPEN msg)
    {
        if (uiMall != null)
            uiMall.Open(msg);
    }

    public void SetChoseIndex(byte index, int Itemindex)
    {
        if (uiMall != null)
            uiMall.SetChoseIndex(index, Itemindex);
    }

    public byte GetChoseIndex()
    {
        if (uiMall != null)
            return uiMall.GetChoseIndex();
        return 0;
    }

    public MallGoods GetChoseGoods()
    {
        if (uiMall != null)
            return uiMall.GetChoseGoods();
        return null;
    }

    public void UpdateEmallMoney()
    {
        if (uiMall != null)
            uiMall.UpdateMoney();
    }

    public void HideUIMall()
    {
        if (uiMall != null)
            uiMall.Hide();
    }
    #endregion
    #endregion

    public void SetDefaultUI(bool bShow)
    {
        // Finds TranPlane itself so it works before InitCompnent. Btn_AutoFight is looked up
        // directly under this transform, not under the panel.
        TranPlane = transform.Find("Camera/Anchor/Panel");
        Transform temp = TranPlane.FindChild("Anchor(Bottom)");
        temp.FindChild("Bar_Exp").gameObject.SetActive(bShow);

        temp.FindChild("Chat").gameObject.SetActive(bShow);

        temp.FindChild("PanelChat").gameObject.SetActive(bShow);

        temp.FindChild("zudang").gameObject.SetActive(bShow);

        temp = TranPlane.FindChild("Anchor(BottomLeft)");
        temp.FindChild("Btn_MoveTouch").gameObject.SetActive(bShow);

        transform.FindChild("Btn_AutoFight").gameObject.SetActive(bShow);

        temp = TranPlane.FindChild("Anchor(BottomRight)");
        temp.FindChild("Btn_Drug1").gameObject.SetActive(bShow);
        temp.FindChild("Skills").gameObject.SetActive(bShow);


        temp = TranPlane.FindChild("Anchor(Left)");
        temp.FindChild("UITaskAndTeam").gameObject.SetActive(bShow);

        temp = TranPlane.FindChild("Anchor(TopLeft)");
        temp.FindChild("Btn_EnterFightArea").gameObject.SetActive(bShow);
        temp.FindChild("HeadUI").gameObject.SetActive(bShow);

        temp = TranPlane.FindChild("Anchor(TopRight)");
        temp.FindChild("ActiveList").gameObject.SetActive(bShow);
        temp.FindChild("Function/Btn_AutoFight").gameObject.SetActive(bShow);
        temp.FindChild("Function").gameObject.SetActive(bShow);

        temp.FindChild("MapUI").gameObject.SetActive(bShow);
    }

    /// <summary>
    /// 出售界面相关函数
    /// </summary>

    public bool AddSellGoods(Goods goods)
    {
        if (uiMainMenu != null)
            return uiMainMenu.AddSellGoods(goods);
        else
            return false;
    }

    public void SellClear()
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.SellClear();
        }
    }


    public void RefreshGoodsNum(uint goodsindex, int num)
    {//花费物品时更新图中物品数量
        if (uiMainMenu != null)
        {
            uiMainMenu.RefreshGoodsNum(goodsindex, num);
        }
    }

    public void UpDateGoodsNum(uint goodsid, int num)
    {//刷新背包的物品数量
        if (uiMainMenu != null)
        {
            uiMainMenu.UpDateGoodsNum(goodsid, num);
        }
    }

    /// </summary>
    /// 出售界面相关函数
    /// </summary>

    public void OnExpress(byte type, CmdInfo cmd)
    {
        if (uiExpress != null)
            uiExpress.OnMsg(type, cmd);
    }

    public void UpdateMoneyExpress()
    {
        uiExpress.UpdateMoney();
    }
    
    public void UpdateNumExpress()
    {
        uiExpress.UpdateNum();
    }

    public void ShowExpressTips(int state,string tips)
    {
        // State 0 hides the tip. State 1 shows a still icon at scale 72 with text 100591, and
        // state 2 the animated icon with text 100592. tips is kept for a later click, and the
        // bottom buttons are laid out again.
        expTips = tips;
        switch (state)
        {
            case 0:
                expressTips.SetActive(false);
                break;
            case 1:
                expressState.text = UnitySingleton<DataManager>.Instance.GetString(100591);
                expressTween.enabled = false;
                expressTween.transform.localScale = new Vector3(72, 72, 1);
                expressTips.SetActive(true);
                break;
            case 2:
                expressTween.enabled = true;
                expressState.text = UnitySingleton<DataManager>.Instance.GetString(100592);
                expressTips.SetActive(true);
                break;
        }
        uiBottom.ReSetBottomBtn();
    }

    public void OnClickExpressTips()
    {
        // StateExpress 2 shows the stored text, hides the tip and resets the state to 0. State 1
        // requests the express list, and any other value is logged.
        if (UnitySingleton<UIManager>.Instance.StateExpress == 2)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 0, expTips);
            expressTips.SetActive(false);
            UnitySingleton<UIManager>.Instance.StateExpress = 0;
        }
        else if (UnitySingleton<UIManager>.Instance.StateExpress == 1)
        {
            UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_GET_LIST>();
        }
        else
        {
            Helper.LogError("express state is error!!! state:" + UnitySingleton<UIManager>.Instance.StateExpress);
        }
    }

    public void ShowTitleUI()
    {
        uiMainMenu.ShowTitleUI();
    }

    public void bShowTime(bool _bshow)
    {
        uiMainMenu.bShowTime(_bshow);

    }

    public void ShowShock(int nFrequency, int nSecond)
    {
        StartCoroutine(DoShock(nFrequency, nSecond));
    }

    /// <summary>
    /// Splits nSecond / 1000 seconds into 0.1-second shakes with a base offset of nFrequency / 100
    /// plus a random 0.01 to 0.1. Example: nSecond 1500 and nFrequency 50 give 15 shakes of between
    /// ±0.51 and ±0.6. The loop stops at 100 shakes. Each step waits 0.1 s plus two more frames, so
    /// the real duration runs longer than requested.
    /// </summary>
    IEnumerator DoShock(int nFrequency, int nSecond)
    {
        float time = nSecond * 1.0f / 1000.0f;
        float baseOffset = 1.0f * nFrequency / 100.0f;
        int count = (int)(time / 0.1f);
        for (int i = 0; i < 100; i++)
        {
            if (i >= count)
            {
                break;  
            }
            float rOffset = UnityEngine.Random.Range(0.01f, 0.1f);
            // Integer Random.Range leaves out the upper bound, so the shake type is 1, 2 or 3.
            int sType = UnityEngine.Random.Range(1, 4);
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetShake(-baseOffset - rOffset, baseOffset + rOffset, 0.1f, -1, (EShakeType)sType);
            yield return new WaitForSeconds(0.1f);
            yield return 1;
            yield return 1;
        }
    }

    #region 仓库开启功能

    public void StorageMsg(CmdInfo cmd)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.StorageMsg(cmd);
        }
    }
    #endregion
    #region 魔墙功能，开放新镶嵌功能后就废弃
    //更新魔墙UI主要就是显示已放入的物品
    public void UIMagicCubeMsg(CmdInfo cmd)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.MagicCubeMsg(cmd);
        }
    }
    #endregion
    #region 结婚镶嵌功能
    //结婚镶嵌
    //放入物品
    //1表示放入结婚戒指，
    public void UIInlayPutIn(Goods goods,int type)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.PutInGoods(goods, type);
        }

    }
    //取出物品
    public void UIInlayPutOut(int type)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.PutOutGoods(type);
        }

    }
    //获得目标的物品ID
    public uint GetInlayGoodsID()
    {
        if (uiMainMenu != null)
        {
            return uiMainMenu.GetInlayGoodsID();

        }
        return 0;
    }
    //获得选择框选中index
    public int GetInlayChoseIndex()
    {
        if (uiMainMenu != null)
        {
            return uiMainMenu.GetChoseIndex();

        }
        return -1;
    }
    #endregion

    #region

    public void ShowWing()
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.ShowWing();
        }
    }

    public void WingExpChange()
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.WingExpChange();
        }
    }
    #endregion
    #region 系统设置
    public void ShowSysSetting()
    {
        if (uiSysSetting != null)
        {
            uiSysSetting.Show();
        }
    }

    public void UpdateSysSettingShow()
    {
        if (uiSysSetting != null)
        {
            uiSysSetting.UpdateShow();
        }
    }
    #region 埋宝系统

    public void UIBuriedMsg(CmdInfo cmd)
    {
        if (uiBuriedTreasure != null)
        {
            uiBuriedTreasure.UIBuriedMsg(cmd);
        }
    }
    #endregion
    #endregion

    public void BShowBtn(bool bshow)
    {
        if (uiBottom != null)
        {
            uiBottom.BShowBtn(bshow);
        }
    }

    public void LevelUpAwardShowBtn()
    {
        if (uiBottom != null)
        {
            uiBottom.LevelUpAwardShowBtn(true);
        }
    }

    #region 打坐
    public void MeditationMsg(CmdInfo cmd)
    {
        if (uiBottom != null)
        {
            uiBottom.MeditationMsg(cmd);
        }

    }
    #endregion

    public void ShowUIRoom(int showtype)
    {
        if (uiroom != null)
        {
            if (UnitySingleton<DataManager>.Instance.matchState == 0)  //未入队
            {
                uiroom.ShowUIByType(showtype);
            }
            else if (UnitySingleton<DataManager>.Instance.matchState == 1) //入队匹配中
            {
                uiDuplicate.Show();
            }
            else if (UnitySingleton<DataManager>.Instance.matchState == 2)  //已成功进入匹配
            {
                //根据类型进判断开启界面
                if (showtype == 1 && UnitySingleton<DataManager>.Instance.MatchType != 1)
                {
                    uiroom.ShowUIByType(showtype);
                }
                else if (showtype == 2 && UnitySingleton<DataManager>.Instance.MatchType != 2)
                {
                    uiroom.ShowUIByType(showtype);
                }
                else
                {
                    uiMessageMatchInfo.Show();
                }
            }
        }
    }

    public void SetRoomPosition(int type,int roomid)
    {
        if (uiroom != null)
        {
            uiroom.SetRoomPosition(type,roomid);
        }
    }

    public void UpPowerShow()
    {
        if (uiroom != null)
            uiroom.UpPowerShow();
    }

    public void ShowUINewActive()
    {
        if (uinewactive != null)
            uinewactive.Show();
    }

    #region 活动时间计时器 用来改变精灵显示状态,以及 精灵小点动态时间方案

    void OnTimeChange()
    {
        // Called once from InitCompnent: refreshes the activity effects now and every 60 seconds
        // after that.
        TimeCallBack();
        UnitySingleton<GameApp>.Instance.AddTimer(60.0f, new GameApp.OnTimer(TimeCallBack));
    }

    public void showActiveRight(ActiveInfo act,int state)
    {
        if (uiTopRight != null)
        {
            uiTopRight.ShowActiveByState(act, state);
        }
    }

    public void ShowTradeWarEffect(int state)
    {
        if (uiTopRight != null)
        {
            uiTopRight.ShowTradeWarEffect(state);
        }
    }

    public void showActiveRight(int type,bool bshow)
    {
        if (uiTopRight != null)
        {
            uiTopRight.ShowActiveByState(type, bshow);
        }
    }

    public void DynammicShowActive(ActiveInfo act)
    {
        if (uinewactive != null)
        {
            StartCoroutine(uinewactive.DynammicShowActive(act));
        }
    }

    public void CheckActiveState()
    {
        if (null != uinewactive)
        {
            uinewactive.CheckActiveEffct();
        }
    }

    void TimeCallBack()
    {
        // Runs only in the main scene. When an activity effect is due, the red dot shows only if
        // the top-right list is expanded, and the item effects turn on. Otherwise everything turns
        // off, though items still light up when BShowActiveVar is true.
        if (UnitySingleton<UIManager>.Instance.IsMainScene)
        {
            if (uinewactive != null)
            {
                if (uinewactive.CheckActiveEffct())
                {
                    if (uiTopRight.GetShowBtnlist())
                    {
                        ActiveEffect.SetActive(true);
                    }
                    else
                    {
                        ActiveEffect.SetActive(false);
                    }
                    uiTopRight.bshowActive = true;
                    uinewactive.SetItemEffect(true);
                }
                else
                {
                    ActiveEffect.SetActive(false);
                    uiTopRight.bshowActive = false;
                    uinewactive.SetItemEffect(false);
                    if (uinewactive.BShowActiveVar())
                    {
                        uinewactive.SetItemEffect(true);
                    }
                }
            }
        }
    }
    #endregion

    //获得金钱
    public void ShowUIGetMoney()
    {
        if (uigetmoney != null)
        {
            uigetmoney.Show();
        }
    }

    #region 阵营战

    public void CampWarMsg(CmdInfo cmd)
    {
        if (null != uiLeft)
        {
            uiLeft.CampWarMsg( cmd);
        }
    }

    public void ShowCampWarUI(MSGS2C_RESULTCAMPBATTLE msg,int camp1killnum,int camp2killnum, MSGS2C_PERSONALREWARDCAMPBATTLE resmsg)
    {
        if (uicampwar != null)
        {
            uicampwar.Open(msg, camp1killnum, camp2killnum, resmsg);
        }
    }
    #endregion

    public void ShowVipUI()
    {
        if (uivip != null)
        {
            uivip.Show();
        }
    }

    #region 战神祭坛
    public void ShowGodsCemtery( MSGS2C_MISC_OPEN_GODCEMETERY msg)
    {
        if(uiGodsCemtery != null)
        {
            uiGodsCemtery._Show(msg);
        }
    }

    public void HideGodsCemtery()
    {
        if(uiGodsCemtery != null)
        {
            uiGodsCemtery.Hide();
        }
    }

    public void ShowGodsReward(int ID, int time)
    {
        // The reward is shown only when both the cemetery panel and its message panel were found,
        // even though neither is used in the call.
        if (uiGodsCemtery != null && uiGodsCemteryMessage != null)
        {
            uiGodsReward.SetInfo(ID, time);
        }
    }

    public void ShowGodsEnd(int ID)
    {
        if (uiGodsEnd != null)
        {
            uiGodsEnd.SetInfo(ID);
        }
    }

    public void UpdateGodsCemtery()
    {
        if(uiGodsReward != null)
        {
            uiGodsReward.Hide();
        }
    }

    public void GodsMessage(MSGS2C_SHOWREGIONRECOUNTDIALOG msg)
    {
        if (null != uiLeft)
        {
            uiLeft.UpdateGodsShow(msg);
        }
    }
    #endregion

    public void ShowGodsRewards(int index)
    {
        if (uiGodsRewards != null)
        {
            uiGodsRewards.Show(index);
        }
        else
        {
            // Created on first use under the centre anchor at (0, 30, 500), then reused.
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIGodsRewards")));
            uiGodsRewards = go.GetComponent<UIGodsRewards>();
            uiGodsRewards.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiGodsRewards.transform.localPosition = new Vector3(0, 30, 500);
            uiGodsRewards.transform.localScale = Vector3.one;

            uiGodsRewards.Show(index);
        }
    }

    public void UpdateBuff()
    {
        if (null != uiLeft)
        {
            uiLeft.UpdateBuff();
        }
    }

    public void GodsMessageHide()
    {
        if (uiGodsCemteryMessage != null)
            uiGodsCemteryMessage.Hide();
    }

    #region 黑屏

    public void ShowBlack(float time,bool bCanClick)
    {
        if (uiBlackScreen != null)
        {
            // These black, white and blank screen calls all run ShowBlackUI(false) before the
            // screen effect; ShowBlackUI has an empty body.
            ShowBlackUI(false);
            uiBlackScreen.ShowBlack(time,bCanClick);
        }
    }

    public void ShowWhite(float time, bool bCanClick)
    {
        if (uiBlackScreen != null)
        {
            ShowBlackUI(false);
            uiBlackScreen.ShowWhite(time, bCanClick);
        }
    }

    public void ShowUIBlackEnd()
    {
        if (uiBlackScreen != null)
        {
            uiBlackScreen.ShowEnd();
        }
    }

    public void ShowBlack()
    {
        if (uiBlackScreen != null)
        {
            ShowBlackUI(false);
            uiBlackScreen.ShowBlack();
        }
    }
    #endregion

    public void ShowBlackUI(bool bshow)
    {
    }

    public void ShowGuide(GuideData gData)
    {
        // A null guide is ignored. Type 1 turns forced guiding on, type 2 turns it off, and other
        // types leave it as it was. The auto NPC and skill flags are true when their config value
        // is 0. An empty Pos shows the guide with no target.
        if (null == gData)
            return;
        
        if (uiGuide != null)
        {
            //需要强制引导
            if (gData.Type == 1)
            {
                UnitySingleton<UIManager>.Instance.IsShowGuide = true;
            }
            else if(gData.Type == 2)
            {
                UnitySingleton<UIManager>.Instance.IsShowGuide = false;
            }

            UnitySingleton<UIManager>.Instance.AutoOpenNPC = gData.AutoOpenNPC==0;
            UnitySingleton<UIManager>.Instance.AutoMoveNPC = gData.AutoMoveNPC==0;
            UnitySingleton<UIManager>.Instance.AutoUseSkill = gData.AutoUseSkill==0;
            if (string.IsNullOrEmpty(gData.Pos))
            {
                uiGuide.Show(gData, null);
                return;
            }
            // The '@' form is "@auto@id": splitting "@abc@12" gives ["", "abc", "12"], so auto is
            // "abc" and id is 12. Any other part count logs a config error and uses id 0, and a
            // failed parse also leaves 0.
            if (gData.Pos[0] == '@')
            {
                int id = 0;
                string auto = string.Empty;
                string[] sss = gData.Pos.Split('@');
                if (sss.Length == 3)
                {
                    int.TryParse(sss[2], out id);
                    auto = sss[1];
                }
                else
                {
                    Helper.LogError("引导 配置错误：" + gData.Index);
                }
                
                uiNewFunction.Init(id,auto,gData);
                uiGuide.Show(gData, id);
            }
            else if (gData.Pos[0] == '#')
            {
                uiGuide.Show(gData);
            }
            else
            {
                // A plain path may not exist yet, so a coroutine waits for it.
                StartCoroutine(WaitForShow(gData));
            }
            // The close button shows only for forced guides. For a waited path it is set before
            // the guide actually appears.
            if(guideClose!=null)
                guideClose.gameObject.SetActive(gData.Type == 1);
        }
    }
    IEnumerator WaitForShow(GuideData gData)
    {
        // Checks up to 20 frames for the path under TranPlane; yield return 5 only waits one
        // frame. If the path never appears, Show receives null.
        for (int i = 0; i < 20;i++ )
 	    {
            if (TranPlane.FindChild(gData.Pos) == null)
            {
                yield return 5;
            }
            else
                break;
 	    }
        // Quest-track targets force the quest track open first. ActiveList targets expand the
        // button list and wait 0.5 s so the button is in place.
        if (gData.Pos.IndexOf("UIS/Panel/Grid") != -1)
        {
            UnitySingleton<UIManager>.Instance.ForceShowQuestTrack();
        }
        if (gData.Pos.IndexOf("ActiveList") != -1)
        {
            ShowBtnList();
            yield return new WaitForSeconds(0.5f);
        }
        uiGuide.Show(gData, TranPlane.FindChild(gData.Pos));
    }

    public void HideGuideBtn()
    {
        if (guideClose!=null)
        {
            guideClose.gameObject.SetActive(false);
        }
    }

    public void HideGuide()
    {
        if (uiGuide != null)
        {
            uiGuide.Hide();
        }
        HideGuideBtn();
    }

    public void HideLastGuide()
    {
        if (uiGuide != null)
        {
            uiGuide.HideBtn();
            uiGuide.SetAlpha();
        }
        HideGuideBtn();
    }

    public void DestroyTips(int index)
    {
        if (uiGuide != null)
            uiGuide.DestroyTips(index);
    }

    public void HideTips()
    {
    }

    public Transform GetRootTran(EPOS pos)
    {
        // Maps each EPOS value to its anchor under TranPlane; any other value returns null.
        switch (pos)
        {
            case EPOS.TOP:
                return TranPlane.FindChild("Anchor(Top)");
            case EPOS.TOP_LEFT:
                return TranPlane.FindChild("Anchor(TopLeft)");
            case EPOS.TOP_RIGHT:
                return TranPlane.Find("Anchor(TopRight)");
            case EPOS.LEFT:
                return TranPlane.FindChild("Anchor(Left)");
            case EPOS.RIGHT:
                return TranPlane.FindChild("Anchor(Right)");
            case EPOS.BOTTOM:
                return TranPlane.FindChild("Anchor(Bottom)");
            case EPOS.BOTTOM_LEFT:
                return TranPlane.FindChild("Anchor(BottomLeft)");
            case EPOS.BOTTOM_RIGHT:
                return TranPlane.FindChild("Anchor(BottomRight)");
        }
        return null;
    }

    /// <summary>
    ///  更好装备提示
    /// </summary>
    /// <param name="goods"></param>
    public void BetterEquipTips(Goods goods)
    {
        if (uiBottom != null)
        {
            uiBottom.AddNewGoods(goods);
        }
    }

    public void ShowReward()
    {
        if (uiExercise != null)
        {
            uiExercise.Show4();
        }
    }

    public void _ShowReward()
    {
        if (uiExercise != null)
        {
            uiExercise.Show1();
        }
    }

    public void ShowExercise(int type)
    {
        if (uiExercise != null)
        {
            uiExercise.UpdateRewardNum(type);
        }
    }

    public void HideUIExercise()
    {
        if (uiExercise != null)
        {
            uiExercise.Hide();
        }
    }

    /// <summary>
    /// 累计消费活动
    /// </summary>
    /// <param name="nId"></param>
    public void UpDateAccumulate(int nId)
    {
        if (uiAccumulate != null)
        {
            uiAccumulate.UpDateAccumulate(nId);
        }
    }

    public void ShowMoneyAccumulate()
    {
        // Instantiates a new panel on each call at z=500 under Center. UpDateAccumulate updates
        // the most recently created one.
        uiAccumulate = ((GameObject)GameObject.Instantiate(Resources.Load("UIAccumulateMoney"))).GetComponent<UIAccumulateMoney>();
        uiAccumulate.transform.parent = Center.transform;
        uiAccumulate.transform.localScale = Vector3.one;
        uiAccumulate.transform.localPosition = new Vector3(0, 0, 500);
        uiAccumulate.Show();
    }

    public void ShowSpecialBtn(int type)
    {
        // Type 5 shows the camp choice button; every other type is passed to the top right.
        if (type == 5)
            ChooseCampBtn.gameObject.SetActive(true);
        else
        {
            if (uiTopRight != null)
                uiTopRight.ShowSpecialBtn(type);
        }
    }

    public void ShowBtnList()
    {
        if (uiTopRight != null)
            uiTopRight.ShowBtnList();
    }

    public void ShowRewardNum()
    {
        if (uiTopRight != null)
            uiTopRight.ShowRewardNum();
    }

    public void ShowDrawNum()
    {
        if (uiTopRight != null)
            uiTopRight.ShowDrawNum();
    }

    public void ChangeShowNum(int num)
    {
        // The count button and its effect show only for a count above 0 outside the public arena,
        // level arena and express scenes; otherwise both are hidden.
        if (num > 0 
            && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC
            && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA
            && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
        {
            UpFountionBtn.SetActive(true);
            FountionNum.text = num.ToString();
            UpEffect.SetActive(true);
        }
        else
        {
            UpFountionBtn.SetActive(false);
            UpEffect.SetActive(false);
        }
    }

    public UIDaimon GetUIDaimon()
    {
        if (uiMainMenu != null)
        {
            return uiMainMenu.GetUIDaimon();
        }
        return null;
    }

    #region DOTA

    public void OnDemonChange(int id,int value)
    {
        if (uiDemonLeft != null)
        {
            uiDemonLeft.OnChange(id, value);
        }
    }

    public void ShowDemonFightInfo(bool bShow,int id,int value)
    {
        if (uiDemonLeft != null)
        {
            uiDemonLeft.ShowInfo(bShow,id, value);
        }
    }

    public void ShowDemonTopRight(bool bShow)
    {
        if (uiDemonLeft != null)
            uiDemonLeft.ShowDemonTopRight(bShow);
    }

    public void ShowDemon(int script, int level, int nTime)
    {
        if (uiDemon != null)
        {
            uiDemon.Init(script, level, nTime);
        }
    }

    public void ShowDemon(bool bShow)
    {
        // Slots 7 and 8 hide while the demon view is on. Slot 9 follows the same rule unless trade
        // war is configured off, in which case it stays hidden.
        InitCompnent();
        uiLeft.ShowDemon(bShow);
        uiTopRight.ShowFirstCharge();
        uiTopRight.ShowActiveByState(7,!bShow);
        uiTopRight.ShowActiveByState(8, !bShow);
        if (!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.TradeWarOff)
        {
            uiTopRight.ShowActiveByState(9, !bShow);
        }
        else
        {
            uiTopRight.ShowActiveByState(9, false);
        }

        ShowDemonTopRight(bShow);
        ShowDemonFightInfo(bShow,0,0);
    }

    public void DemonUpdateBuff()
    {
        if (null != uiDemonLeft)
        {
            uiDemonLeft.UpdateBuff();
        }
    }

    #endregion

    public void EndAnimation(int type)
    {
        // Type 0 picks the failure effect, and 1 or any other value the default. The instance
        // plays its animation and is destroyed after 2 seconds.
        string resName = "effect_fubentongguan";
        switch (type)
        {
            case 0:
                resName = "effect_fubenshibai";
                break;
            case 1:
                resName = "effect_fubentongguan";
                break;
        }
        GameObject _effect = (GameObject)GameObject.Instantiate(Resources.Load(resName));
        _effect.transform.parent = TranPlane.FindChild("Anchor(Center)");
        _effect.transform.localScale = new Vector3(500, 500, 1f);
        _effect.transform.localPosition = new Vector3(0, 230f, 1000f);
        _effect.transform.GetComponent<Animation>().Play();
        UnityEngine.Object.Destroy(_effect, 2);
    }

    #region 28签到

    public void ShowSignInAndLog()
    {
    }

    public void UpSignInReward()
    {
    }
    #endregion

    #region 公告

    /// <summary>
    /// 确保场景中已经添加UINotice组件
    /// </summary>
    public void ShowUINotice()
    {
        // The first call loads the notice, parents it at z=600 and deactivates it before Show. If
        // the resource is missing, nothing happens and uiNotice stays null.
        if (uiNotice == null)
        {
            UnityEngine.GameObject obj = (UnityEngine.GameObject)Resources.Load("UINotice");
            if (obj != null)
            {
                //添加
                UnityEngine.GameObject uiObj = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate(obj);
                uiObj.transform.parent = (TranPlane.FindChild("Anchor(Center)")).transform;
                uiObj.transform.localPosition = (new UnityEngine.Vector3(0, 0, 600));
                uiObj.transform.localScale = (UnityEngine.Vector3.one);
                uiObj.SetActive(false);

                uiNotice = uiObj.GetComponent<UINotice>();
                uiNotice.Show();
            }
        }
        else
        {
            uiNotice.Show();
        }
    }
    #endregion



    public void OnUpPowerValue(MSGS2C_GETFIGHTPOWER msg)
    {
        if (uiattackValueShow != null)
        {
            uiattackValueShow.OpenByMsg(msg);
        }
    }

    public IEnumerator ShowWingEffect()
    {
        // Touch is blocked during the reveal. The effect is downloaded, placed on the wing button
        // and looped, and its asset handle is cleared with 5. The button scales from 0.1 to 1 over
        // one second; after 1.1 s the tween is removed, touch is restored and guide 910 starts.
        UnitySingleton<UIManager>.Instance.TouchLimit(false);
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_jinglian", AssetType.Effect));
        GameObject effectobj = (GameObject)GameObject.Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_jinglian", AssetType.Effect));
        UnitySingleton<AssetManager>.Instance.Clear("effect_jinglian", AssetType.Effect, 5);
        
        effectobj.transform.parent = Btn_Wing.transform.parent;
        effectobj.transform.localPosition = Btn_Wing.transform.localPosition;
        effectobj.transform.localScale = Vector3.one;
        Animation effectA = effectobj.GetComponent<Animation>();
        if (null != effectA)
        {
            effectA.wrapMode = WrapMode.Loop;
        }
        TweenScale WingTs = Btn_Wing.AddComponent<TweenScale>();
        if (null != WingTs)
        {
            WingTs.duration = 1.0f;
            WingTs.delay = 0;
            WingTs.from = new Vector3(0.1f, 0.1f, 0.1f);
            WingTs.to = Vector3.one;
        }
        Btn_Wing.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Btn_Wing.gameObject.SetActive(true);
        WingTs.enabled = true;
        // The effect is destroyed after 1.2 s, just after the 1.1 s wait ends.
        GameObject.DestroyObject(effectobj, 1.2f);
        yield return new WaitForSeconds(1.1f);
        if (null != WingTs)
        {
            Destroy(WingTs);
        }
        UnitySingleton<UIManager>.Instance.TouchLimit(true);
        UnitySingleton<UIManager>.Instance.OnGuide(910);
    }

    void ShowCallMonster(bool bShow)
    {
        // Slot 6 is shown only when first-charge display is on and either RechargeCount is 0 or
        // the first reward has not been taken. The trade tip follows bShow even when the top right
        // is missing.
        if (uiCallMonster != null && uiTopRight != null)
        {
            uiCallMonster.ShowUI(bShow);
            uiTopRight.transform.FindChild("MapUI").gameObject.SetActive(!bShow);
            uiTopRight.transform.FindChild("ActiveList/BtnList/Btn_Postion").gameObject.SetActive(!bShow);
            uiTopRight.ShowActiveByState(11, !bShow);
            if (!GameApp.gameShows.ChargeFirstOff)
            {
                int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("RechargeCount");
                int get = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GetFirstRechargeReward");
                if (num == 0 || (num > 0 && get == 0))
                {
                    uiTopRight.ShowActiveByState(6, !bShow);
                }
                else
                    uiTopRight.ShowActiveByState(6, false);
            }
            uiTopRight.ShowActiveByState(7, !bShow);
            uiTopRight.ShowActiveByState(8, !bShow);
            if (!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.TradeWarOff)
            {
                uiTopRight.ShowActiveByState(9, !bShow);
            }
            else
            {
                uiTopRight.ShowActiveByState(9, false);
            }
            uiTopRight.ShowActiveByState(10, !bShow);
        }

        if (uiTradeTip != null)
        {
            uiTradeTip.ShowTipUI(bShow);
        }
    }

    void ShowTradeWar(bool bShow)
    {
        // Uses uiLeft inside the uiTopRight check. The auto-fight button is turned off for the
        // whole trade war.
        if (uiTopRight != null)
        {
            uiLeft.ShowTradeWarLeftInfo(bShow);
            uiLeft.SendMsg(bShow);
            uiTopRight.ShowActiveByState(11, !bShow);
            if (!GameApp.gameShows.ChargeFirstOff)
            {
                int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("RechargeCount");
                int get = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GetFirstRechargeReward");
                if (num == 0 || (num > 0 && get == 0))
                {
                    uiTopRight.ShowActiveByState(6, !bShow);
                }
                else
                    uiTopRight.ShowActiveByState(6, false);
            }
            uiTopRight.ShowActiveByState(7, !bShow);
            uiTopRight.ShowActiveByState(8, !bShow);
            uiTopRight.ShowActiveByState(10, !bShow);
            UnitySingleton<UIManager>.Instance.SetAutoFightState(!bShow);
        }
    }

    public void ChangeBossNum(int num,int type)
    {
        if (uiCallMonster != null)
            uiCallMonster.ChangeNum(num, type);

    }

    #region 阵营战的选择
    public void SetPublicCheck(Transform ItemTrans)
    {
        // Moves the selection frame onto the item, 20 units closer in z, at scale 55. Before
        // LoadChooseEffect finishes, nothing happens.
        if (ChooseEffectObj != null)
        {
            Vector3 temppos = ItemTrans.localPosition;

            ChooseEffectObj.transform.parent = ItemTrans.parent;
            ChooseEffectObj.transform.localPosition = new Vector3(temppos.x, temppos.y,temppos.z-20);
            ChooseEffectObj.transform.localScale = new Vector3(55, 55, 1);
            ChooseEffectObj.SetActive(true);
        }
    }

    public void CancelPublicChoose()
    {
        if (ChooseEffectObj != null)
        {
            ChooseEffectObj.SetActive(false);
        }
    }

    float waveTime;

    UISlicedSprite ShieldState;

    public void CheckShieldState()
    {
        // The shield indicator shows whenever the system setting reports that something is
        // shielded.
        if (LocalSetting.SysSetting.bSheildSomething())
        {
            ShieldState.gameObject.SetActive(true);
        }
        else
        {
            ShieldState.gameObject.SetActive(false);
        }
    }

    IEnumerator LoadChooseEffect()
    {
        // Downloads the frame effect, instantiates it, clears the asset handle with 5, and keeps
        // it inactive until SetPublicCheck needs it.
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("select_UIkuang", AssetType.Effect));
        ChooseEffectObj = (GameObject)GameObject.Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("select_UIkuang", AssetType.Effect));
        UnitySingleton<AssetManager>.Instance.Clear("select_UIkuang", AssetType.Effect, 5);

        ChooseEffectObj.SetActive(false);
    }

    bool bfirstOneKey = true;

    void WaveDevices()
    {
        
    }

    void OnWave()
    {
        // Alternates one-key shielding: the first call passes true and the next false, then the
        // indicator is refreshed.
        LocalSetting.SysSetting.OneKeyShield(bfirstOneKey);
        bfirstOneKey = !bfirstOneKey;
        CheckShieldState();
    }


    #endregion

    public Vector3 GetFountBtnPostion(int fountionindex)
    {
        if (uiTopRight != null)
        {
            return uiTopRight.GetFountBtnPostion(fountionindex);
        }
        return Vector3.zero;
    }

    public void ReachEffectFly()
    {
        if (uiTopRight != null)
            uiTopRight.ReachEffectFly();
    }


    #region 播放剧情的界面
    public void DoMoiveEnd()
    {
        if (moviescreen != null)
        {
            moviescreen.DoMoiveEnd();
            moviescreen.changeCameraNormal();
        }
    }

    public void ShowMovieLab(bool bshow)
    {
        if (moviescreen != null)
        {
            moviescreen.ShowLab(bshow);
        }
    }

    public void ShowMovieBlack()
    {
        if (moviescreen != null)
        {
            moviescreen.showBlack();
        }
    }
    #endregion

    public void ShieldUI(bool bshow)
    {
        // Shows or hides the whole HUD: the top right by its own Show and Hide, every other anchor
        // by setting it active, including the skill and drug buttons.
        if (bshow)
            uiTopRight.Show();
        else
            uiTopRight.Hide();
        uiTop.gameObject.SetActive(bshow);
        uiTopLeft.gameObject.SetActive(bshow);
        uiLeft.gameObject.SetActive(bshow);
        uiBottom.gameObject.SetActive(bshow);
        movRoot.gameObject.SetActive(bshow);
        BottomRight.gameObject.SetActive(bshow);
        BottomRight.Find("Skills").gameObject.SetActive(bshow);
        BottomRight.Find("Btn_Drug1").gameObject.SetActive(bshow);
        Btn_AutoFight.SetActive(bshow);

    }

    public void OnTired(int tired)
    {
        //打坐大厅出现的提示
        if (uiBottom != null)
        {
            // The tired button shows at zero tired or below. The morale panel gets the raw value.
            uiBottom.ShowBtnTired(tired <= 0);
        }

        if (uiMorale != null)
            uiMorale.ShowPetTired(tired);
    }

    public void ShowProceeds(string str)
    {
        if (uiBottom != null)
            uiBottom.ShowProceeds(str);
    }

    public void SetExpBar(float val)
    {
        if (uiBottom != null)
            uiBottom.SetExpBar(val);
    }

    public void RoomSysMsg(string name,int id, int matchid)
    {
        if (uiChat != null)
            uiChat.RoomSysMsg(name,id,matchid);
    }

    public void HideChatUI()
    {
        if (uiChat != null)
            uiChat.HidChatUI();
    }

    public void RoomLifeTime()
    {
        uiTopRight.RoomLifeTime();
    }

    #region 宝箱
    public void TreasureInfo(MSGS2C_TREASURE_CALLMONSTERNOTIFY msg)
    {
        if (uiChat != null)
            uiChat.TreasureInfo(msg);
    }
    #endregion

    #region 购买
    public void BuyInMall(MallGoods mallgoods)
    {
        if (uiBuy != null)
        {
            uiBuy.ShowBuy(mallgoods);
        }
    }

    public void BuyInShop(ShopGoods shopgoods, int shoptype)
    {
        if (uiBuy != null)
        {
            uiBuy.ShowBuy(shopgoods, shoptype);
        }
    }
    #endregion

    public bool ShowCampBoss()
    {
        if (uinewactive != null)
        {
            return uinewactive.ShowCampBoss();
        }
        return false;
    }

    public void SendResult(EventLogSuggestResult info)
    {
        if (uiSysSetting != null)
        {
            uiSysSetting.SendResult(info);
        }
    }

    public void SetBtnAutoFightLabel()
    {
        // The button's children are found by name on every call. Auto fight on shows the checked
        // background, the spinner and text 100337; off shows the plain background and text 100336.
        UILabel lab = Btn_AutoFight.transform.FindChild("Label").GetComponent<UILabel>();
        Spin spin = Btn_AutoFight.transform.FindChild("check").GetComponent<Spin>();
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoFight)
        {
            Btn_AutoFight.transform.FindChild("bg").gameObject.SetActive(false);
            Btn_AutoFight.transform.FindChild("bg_check").gameObject.SetActive(true);
            spin.gameObject.SetActive(true);
            lab.text = UnitySingleton<DataManager>.Instance.GetString(100337);
        }
        else
        {
            Btn_AutoFight.transform.FindChild("bg").gameObject.SetActive(true);
            Btn_AutoFight.transform.FindChild("bg_check").gameObject.SetActive(false);
            spin.gameObject.SetActive(false);
            lab.text = UnitySingleton<DataManager>.Instance.GetString(100336);
        }
    }

    public void SetAutoFightState(bool bshow)
    {
        Btn_AutoFight.SetActive(bshow);
    }

    public void ChangeRewardState(int num)
    {
        if (uifirstcharge != null)
        {
            uifirstcharge.ChangeRewardCount(num);
        }
    }

    public void ShowChargeUI()
    {
        if (uifirstcharge != null)
        {
           uifirstcharge.Show();
        }
    }

    public void ShowFirstCharge()
    {
        if (uiTopRight != null)
        {
            uiTopRight.ShowFirstCharge();
        }
    }


    public void ShowOnlineRewardUI()
    {
        if (uiExercise != null)
            uiExercise.UpdateOnlineShow();
    }

    public void ChangeId(int id)
    {
        if (uiExercise != null)
            uiExercise.OnlineChangeId(id);
    }

    public void ChangeTime(int time)
    {
        if (uiExercise != null)
            uiExercise.OnlineChangeTime(time);
    }

    public void ShowOnlineReward()
    {
        if (uiExercise != null)
        {
            if(uiExercise.bInit)
                uiExercise.ShowOnlineReward();
            UnitySingleton<UIManager>.Instance.ShowRewardNum();
        }
    }

    public void ChangeTopLeftPower(int power)
    {
        if (uiTopLeft != null)
        {
            uiTopLeft.ChangeAttackValue(power);
        }
    }

    public void ShowRechargeUI()
    {
        // The recharge panel opens only when SDKManager.NoPlatform() is false.
        if (!SDKManager.NoPlatform())
            uiRecharge.Show();
    }

    public void ShowRechargeUI(int defualtNUm)
    {

    }

    /// <summary>
    /// 显示大厅Dota按钮
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowDemonBtn(bool bShow)
    {
        if (uiBottom != null)
        {
            uiBottom.ShowDemonBtn(bShow);
        }
    }

    #region 阵营战相关UI
    public void ShowCamWarTime(uint time)
    {
        if (uiTopRight != null)
        {
            uiTopRight.SetCampWarTime(time);
        }
    }
    #endregion

    #region 商会争夺战
    public void ShowTtradeWar(MSGS2C_FVF_QUERYINFO msg)
    {
        // The trade war panel is created on first use under Center at z=600; later messages reuse
        // it.
        if (null == uiTradeWar)
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UITradeWar")));
            uiTradeWar = go.GetComponent<UITradeWar>();
            uiTradeWar.transform.parent = Center;
            uiTradeWar.transform.localScale = Vector3.one;
            uiTradeWar.transform.localPosition = new Vector3(0, 0, 600);
        }
        uiTradeWar.OpenTradeWarMsg(msg);
    }

    public byte GetCurJob()
    {
        if (null != uiTradeWar)
        {
            return uiTradeWar.GetCurJob();
        }
        return 0;
    }

    public void ShowCityMemberUI(bool bshow)
    {
        if (null != uiTradeWar)
        {
            uiTradeWar.ShowCityMemberUI(bshow);
        }
    }

    public void UpdateTradeMember()
    {
        if (null != uiTradeWar)
        {
            uiTradeWar.UpdateTradeMember();
        }
    }

    public void AppointSuccess(MemberListInfo info)
    {
        if (null != uiTradeWar)
        {
            uiTradeWar.AppointSuccess(info);
        }
    }

    public void UpdateWorsh(uint num)
    {
        if (null != uiTradeWar)
        {
            uiTradeWar.UpdateWorsh(num);
        }
    }

    public byte GetJobPos()
    {
        if (null != uiTradeWar)
        {
            return uiTradeWar.GetJobPos();
        }
        // 5 is returned when the trade war panel has never been opened.
        return 5;
    }

    public void SetJobPos(byte pos)
    {
        if (null != uiTradeWar)
        {
            uiTradeWar.SetJobPos(pos);
        }
    }

    public void GetMonsterNum(uint count)
    {
        if (uiLeft != null)
            uiLeft.GetMonsterNum(count);
    }

    public void TradeWarLifeTime(long time)
    {
        if (uiLeft != null)
            uiLeft.TradeWarLifeTime(time);
    }

    public void GetNewTradeOccupy(MSGS2C_FVF_FAMILYOCCUPY data)
    {
        if (uiLeft != null)
            uiLeft.GetNewTradeOccupy(data);
    }
    #endregion

    //商会强化活动
    public void ShowStrenActUI()
    {
        // Created on first use under Center at z=200 and reused afterwards.
        if (null == uistrengthactivation)
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIStrengthActivation")));
            uistrengthactivation = go.GetComponent<UIStrengthActivation>();
            uistrengthactivation.transform.parent = Center;
            uistrengthactivation.transform.localScale = Vector3.one;
            uistrengthactivation.transform.localPosition = new Vector3(0, 0, 200);
        }
        uistrengthactivation.OpenUI();
    }

    //置菜目标
    public void SetSmeltGoods(Goods SmeltGoods)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.SetSmeltGoods( SmeltGoods);
        }
    }
    //更新置菜信息
    //type=15代表宝石
    //type=1代表道具合成
    public void UpSmeltInfo(int suitindex, uint goodsid)
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.UpSmeltInfo(suitindex, goodsid);
        }
    }

    //停止置菜活动
    public void ClearSmeltInfo()
    {
        if (uiMainMenu != null)
        {
            uiMainMenu.ClearSmeltInfo();
        }
    }
    //活动右上角 显示倍数
    public void SetRoomData(int typeid, int strid, int num)
    {
        if (uiTopRight != null)
        {
            uiTopRight.SetRoomData(typeid, strid, num);
        }
    }

    //修炼医庄
    public void ShowExpUI()
    {
        if (uiExercise != null)
        {
            uiExercise.ShowExpUI();
        }
    }

    public void SetMateState(bool bShow)
    {
        if (uiTopRight != null)
        {
            uiTopRight.SetMateState(bShow);
        }
    }

    public void ShowMonthyFirstChargeUI(MSGS2C_MISC_FIRSTRECHARGE_PERMONTH msg)
    {
        // The monthly charge, sale and recharge reward panels below follow the same create-once
        // pattern under Center, at z=500, 500 and 400.
        if (null == uimonthyfirstcharge)
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIMonthyFirstCharge")));
            uimonthyfirstcharge = go.GetComponent<UIMonthyFirstCharge>();
            uimonthyfirstcharge.transform.parent = Center;
            uimonthyfirstcharge.transform.localScale = Vector3.one;
            uimonthyfirstcharge.transform.localPosition = new Vector3(0, 0, 500);
        }
        uimonthyfirstcharge.OpenUI(msg);
    }

    public void ShowGoodsonsale()
    {
        if (uigoodsonsale == null)
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIGoodsOnSale")));
            uigoodsonsale = go.GetComponent<UIGoodsOnSale>();
            uigoodsonsale.transform.parent = Center;
            uigoodsonsale.transform.localScale = Vector3.one;
            uigoodsonsale.transform.localPosition = new Vector3(0, 0, 500);
        }
        uigoodsonsale.OpenUI();
    }

    public void BShowUI()
    {
        // Opens the sale panel once. It needs UIManager's charge guide flag, a stored ChargeMsg
        // and _FunctionCanUse(50, false), and both stored values are cleared afterwards.
        if (UnitySingleton<UIManager>.Instance.bShowChargeGuide && null != UnitySingleton<UIManager>.Instance.ChargeMsg
            && UnitySingleton<DataManager>.Instance._FunctionCanUse(50, false))
        {
            ShowGoodsonsale();
            UnitySingleton<UIManager>.Instance.bShowChargeGuide = false;
            UnitySingleton<UIManager>.Instance.ChargeMsg = null;
        }
    }

    public void HideGoodsonsaleUI()
    {
        if (null != uigoodsonsale)
        {
            uigoodsonsale.Hide();
        }
    }

    public void ShowRechargeReward()
    {
        if (null == uirechargereward)
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIRechargeReward")));
            uirechargereward = go.GetComponent<UIOnRechargeReward>();
            uirechargereward.transform.parent = Center;
            uirechargereward.transform.localScale = Vector3.one;
            uirechargereward.transform.localPosition = new Vector3(0, 0, 400);
        }
        uirechargereward.OpenUI();
    }

    public void BShowRechargeRewardUI()
    {
        // A stored RewardMsg opens the recharge reward panel once and is then cleared.
        if (null != UnitySingleton<UIManager>.Instance.RewardMsg)
        {
            ShowRechargeReward();
            UnitySingleton<UIManager>.Instance.RewardMsg = null;
        }
    }

    public void UpdateRecharge(uint nRecharge, int nRecCount)
    {
        if (null != uirechargereward)
        {
            uirechargereward.UpdateRecharge(nRecharge, nRecCount);
        }
    }

    public void UpdateDollarStr()
    {
        if (null != uirechargereward)
        {
            uirechargereward.UpdateDollarStr();
        }
    }

    public void ShowLevelUpAward(bool bShow)
    {
        // Created once, but reparented and repositioned at z=400 on every call before being shown
        // or hidden.
        if (uilevelup == null)
        {
            uilevelup = ((GameObject)GameObject.Instantiate(Resources.Load("UI_LevelUpAward"))).GetComponent<UILevelUpAward>();
        }
        uilevelup.transform.parent = TranPlane.FindChild("Anchor(Center)");
        uilevelup.transform.localPosition = new Vector3(0, 0, 400);
        uilevelup.transform.localScale = Vector3.one;

        if (bShow)
            uilevelup.Show();
        else
            uilevelup.Hide();
    }

    public UIPet GetUIPet()
    {
        if (uiMainMenu != null)
        {
            return uiMainMenu.GetUIPet();
        }
        return null;
    }

    #region 告示牌 每日任务
    //告示牌每日任务
    public void ShowEverQuest()
    {
        // The panel is created at (0, 50, 300) by whichever ShowEverQuest overload runs first;
        // later calls reuse it.
        if (uiEverQuest != null)
        {
            uiEverQuest.Show();
        }
        else
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIEverQuest")));
            uiEverQuest = go.GetComponent<UIEverQuest>();
            uiEverQuest.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiEverQuest.transform.localPosition = new Vector3(0, 50, 300);
            uiEverQuest.transform.localScale = Vector3.one;
            uiEverQuest.Show();
        }
    }
    //设置每日任务
    public void ShowEverQuest(MSGS2C_PRE_SPECIALQUESTLIST msg)
    {
        if (uiEverQuest != null)
        {
            uiEverQuest.UpdateQuest(msg);
        }
        else
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIEverQuest")));
            uiEverQuest = go.GetComponent<UIEverQuest>();
            uiEverQuest.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiEverQuest.transform.localPosition = new Vector3(0, 50, 300);
            uiEverQuest.transform.localScale = Vector3.one;
            uiEverQuest.UpdateQuest(msg);
        }
    }
    //更新每日任务
    public void UpDateEverQuest(MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY msg)
    {
        if (uiEverQuest != null)
        {
            uiEverQuest.UpdateQuest(msg);
        }
    }
    //更新每日任务奖励
    public void UpDateEverQuest(MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE msg)
    {
        if (uiEverQuest != null)
        {
            uiEverQuest.UpdateQuest(msg);
        }
    }
    //隐藏
    public void HideEverQuest()
    {
        if (uiEverQuest != null)
        {
            uiEverQuest.Hide();
        }
    }
    #endregion

    #region 评分提示界面
    public void ShowPingFen(int id)
    {
        // Created on first use under the centre anchor at z=100; each call shows the rating for
        // id.
        if (uiPingfen != null)
        {
            uiPingfen.ShowPingFen(id);
        }
        else 
        {
            GameObject go = ((GameObject)GameObject.Instantiate(Resources.Load("UIpingfen")));
            uiPingfen = go.GetComponent<UIpingfen>();
            
            uiPingfen.transform.parent = TranPlane.FindChild("Anchor(Center)");
            uiPingfen.transform.localPosition = new Vector3(0, 0, 100);
            uiPingfen.transform.localScale = Vector3.one;
            uiPingfen.ShowPingFen(id);
        }
    }
    #endregion

    public void UpdatePlatformStatus()
    {
        Utility.Log.Debug("UIMainController.UpdatePlatformStatus");
        if (uiSysSetting != null)
            uiSysSetting.UpdatePlatformStatus();
    }

    public void SetPushState(bool bshow)
    {
        if (null != uiSysSetting)
            uiSysSetting.SetPushState(bshow);
    }
    public void CloseToLogin()
    {
        if (null != uiSysSetting)
        {
            uiSysSetting.CloseToLogin();
        }
    }
}
