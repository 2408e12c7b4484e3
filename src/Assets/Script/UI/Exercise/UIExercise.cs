/*
 * Hosts a tabbed window with five child panels (reward, active, online, sign and CDK), and
 * ShowType shows one of them at a time when a tab checkbox is clicked. Initcompent has to cache
 * the child objects before anything uses them, so each public entry point calls it first, and
 * bInit keeps the lookups to a single pass. The Update*Num methods recount the red badge numbers
 * from DataManager and the main player's int data, and they also leave a preferred tab in
 * needshowtype for Show4 to open. FixedUpdate runs a one-second countdown for the online reward
 * button, and ShowOnlineReward seeds it.
 */
using UnityEngine;
using Main;
using ExitGames.Client.Photon;
using LitJson;

public class UIExercise : UIWindow
{
    /// <summary>
    /// Set once Initcompent has cached the child components, so later calls return at once.
    /// </summary>
    public bool bInit;

    private UIReward uiReward;
    private UIActive uiActive;
    private UISignReward uiSign;
    private UIOnlineReward uiOnline;
    private UI_CDK uiCDK;

    //CheckBox
    private UICheckbox checkActive;
    private UICheckbox checkReward;
    private UICheckbox checkSign;
    private GameObject checkOnline;
    private UICheckbox checkCDK;


    private GameObject reward;
    private GameObject active;

    private GameObject giftBag;

    //通知
    private GameObject numBgR;
    private GameObject numBgS;
    private GameObject numBgA;
    private UILabel numLabR;
    private UILabel numLabS;
    private UILabel numLabA;

    //当前页面
    private int CurType = 0;


    //在线领取计时器
    private bool timeGo = false;        // 时钟开始标志
    /// <summary>
    /// Seconds left on the online reward countdown. FixedUpdate lowers it by one roughly each
    /// second.
    /// </summary>
    int RewardTime = 0;                 // 倒计时时间
    /// <summary>
    /// Adds up fixed-step time. Each time it passes one second it goes back to 0 and RewardTime
    /// drops by one.
    /// </summary>
    private float ShowTime = 0;         // 计时器
    private bool bGet = false;          // 是否可以领取

    /// <summary>
    /// The tab Show4 opens. Show4 sets it to 1, then UpdateActivesNum can change it to 2 and
    /// UpdateSignNum to 4 when their counts are above zero, so sign wins over active, and active
    /// over reward.
    /// </summary>
    int needshowtype = 1;
    /// <summary>
    /// Passes the step refresh to the active panel, then recounts the active badge, which can also
    /// set needshowtype to 2.
    /// </summary>
    public void UpdateActiveStep()
    {
        if( uiActive != null )
        {
            uiActive.UpdateActiveStep();
        }
        UpdateActivesNum();
    }

    void Initcompent()
    {
        if (bInit)
            return;

        bInit = true;

        uiReward = transform.FindChild("Reward").GetComponent<UIReward>();
        uiActive = transform.FindChild("Active").GetComponent<UIActive>();
        uiOnline = transform.FindChild("OnlineReward").GetComponent<UIOnlineReward>();
        uiSign = transform.FindChild("Sign").GetComponent<UISignReward>();
        uiCDK = transform.FindChild("CDK").GetComponent<UI_CDK>();

        checkActive = transform.FindChild("CheckBox/btn_Active").GetComponent<UICheckbox>();
        checkReward = transform.FindChild("CheckBox/btn_Reward").GetComponent<UICheckbox>();
        checkSign = transform.FindChild("CheckBox/btn_Sign").GetComponent<UICheckbox>();
        checkCDK = transform.FindChild("CheckBox/btn_CDK").GetComponent<UICheckbox>();
        checkOnline = transform.FindChild("CheckBox/btn_online").gameObject;

        numLabR = transform.FindChild("CheckBox/btn_Reward/LabelRewardNum").GetComponent<UILabel>();
        numBgR = transform.FindChild("CheckBox/btn_Reward/IconSpr").gameObject;
        numLabA = transform.FindChild("CheckBox/btn_Active/LabelRewardNum").GetComponent<UILabel>();
        numBgA = transform.FindChild("CheckBox/btn_Active/IconSpr").gameObject;
        numLabS = transform.FindChild("CheckBox/btn_Sign/LabelRewardNum").GetComponent<UILabel>();
        numBgS = transform.FindChild("CheckBox/btn_Sign/IconSpr").gameObject;

        // Radio grouping is taken off and every checkbox is unchecked, so no tab looks selected
        // until ShowType checks one and attaches the group root again.
        uiActive.gameObject.SetActive(false);
        checkActive.radioButtonRoot = null;
        checkReward.radioButtonRoot = null;
        checkSign.radioButtonRoot = null;
        checkCDK.radioButtonRoot = null;

        checkSign.isChecked = false;
        checkActive.isChecked = false;
        checkReward.isChecked = false;
        checkCDK.isChecked = false;
    }

    //单例界面打开
    public override void Show()
    {

        // Must run before the badge updates below, because they write to the cached labels and
        // badge objects.
        Initcompent();

        base.Show();
        // The order matters for Show4: UpdateActivesNum and then UpdateSignNum can each overwrite
        // needshowtype, so a pending sign reward takes priority over active rewards.
        UpdateActivesNum();
        UpdateSignNum();
        UpdateRewardNum();
       

        // A true KEYOff flag shows the CDK tab button, and false hides it.
        if (UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.KEYOff)
        {
            checkCDK.gameObject.SetActive(true);
        }
        else
        {
            checkCDK.gameObject.SetActive(false);
        }

        // ShowOnlineReward, called just below, can override this and hide the button when
        // OnlineRewardID is 5.
        if (GameApp.gameShows.RewardOnlineOff)
        {
            checkOnline.SetActive(false);
        }
        else
        {
            checkOnline.SetActive(true);
        }
        ShowOnlineReward();
    }

    /// <summary>
    /// Opens whichever tab the badge state picks. needshowtype is reset to 1 before Show() so an
    /// older value doesn't carry over, and then Show() recounts the badges. Example: no sign reward
    /// but 3 pending actives gives needshowtype 2, which opens the active tab.
    /// </summary>
    public void Show4()
    {
        Initcompent();
        InitShow();
        needshowtype = 1;
        Show();
        ShowType(needshowtype);
    }

    /// <summary>
    /// Always opens the reward tab. ShowType runs before Show here, so the reward panel is already
    /// visible when the badges refresh.
    /// </summary>
    public void Show1()
    {
        Initcompent();
        InitShow();
        ShowType(1);
        Show();
    }

    /// <summary>
    /// Sets the reward badge from NotAllReward whether or not the window is showing, which the
    /// private UpdateRewardNum does not do.
    /// </summary>
    void InitShow()
    {
        int rewardnum = UnitySingleton<DataManager>.Instance.NotAllReward();
        if (rewardnum > 0)
        {
            numBgR.SetActive(true);
            numLabR.gameObject.SetActive(true);
            numLabR.text = rewardnum.ToString();
        }
        else
        {
            numBgR.SetActive(false);
            numLabR.gameObject.SetActive(false);
        }
    }


    //更新奖励数量提示
    private void UpdateRewardNum()
    {
        // Skipped while the window is hidden. Show calls it after base.Show, so it runs at that
        // point.
        if (showWindow)
        {
            int rewardnum = UnitySingleton<DataManager>.Instance.NotAllReward();
            bool bshow = rewardnum > 0;
            numBgR.SetActive(bshow);
            numLabR.gameObject.SetActive(bshow);
            if (bshow)
            {
                numLabR.text = rewardnum.ToString();
            }
        }
    }

    /// <summary>
    /// Unlike the private overload, this one runs while the window is hidden, makes reward the
    /// preferred tab when its badge shows, and passes type on to the reward panel.
    /// </summary>
    public void UpdateRewardNum(int type)
    {
        Initcompent();
        int rewardnum = UnitySingleton<DataManager>.Instance.NotAllReward();

        bool bshow = rewardnum > 0;
        numBgR.SetActive(bshow);
        numLabR.gameObject.SetActive(bshow);
        if (bshow)
        {
            numLabR.text = rewardnum.ToString();
            needshowtype = 1;
        }

        if (uiReward != null)
        {
            uiReward.UpdateRewardNum(type);
        }
    }

    //更新活跃可领取数量
    public void UpdateActivesNum()
    {
        Initcompent();
        // A count above zero shows the badge and makes active the preferred tab. Zero hides the
        // badge and leaves needshowtype unchanged.
        int actives = UnitySingleton<DataManager>.Instance.GetActivesNum();
        bool bshow = actives > 0;
        numBgA.SetActive(bshow);
        numLabA.gameObject.SetActive(bshow);
        if (bshow)
        {
            needshowtype = 2;
            numLabA.text = actives.ToString();
        }
    }


    //更新签到数量提示
    public void UpdateSignNum()
    {
        if( !bInit )
        {
            Initcompent();
        }
        // Stays 0 when SignMsg is null. Otherwise it is 1 when NewMonthSignFlag_DAY is 0 and
        // ucSignCount is below ucMaxSignCount, plus MonthSign_ExtraCount. For example, flag 0,
        // count 10 of a max of 30 and an extra count of 2 give 3.
        int signnum = 0;
        if (UnitySingleton<DataManager>.Instance.SignMsg != null)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("NewMonthSignFlag_DAY") == 0
                && UnitySingleton<DataManager>.Instance.SignMsg.ucSignCount < UnitySingleton<DataManager>.Instance.SignMsg.ucMaxSignCount)
            {
                signnum = 1;
            }
            else
            {
                signnum = 0;
            }
            signnum += UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("MonthSign_ExtraCount");
        }

        bool bshow = signnum > 0;
        numBgS.SetActive(bshow);
        numLabS.gameObject.SetActive(bshow);

        if (bshow)
        {
            needshowtype = 4;
            numLabS.text = signnum.ToString();
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIACTIVEANDACHIEVE;
    }

    //关闭
    public override void Hide()
    {
        // Every sub-panel is hidden before the window itself so none stays visible on the next
        // Show, and UIManager.ShowRewardNum runs on every close.
        uiActive.Hide();
        uiReward.Hide();
        uiSign.Hide();
        uiCDK.Hide();
        uiOnline.Hide();
        UnitySingleton<UIManager>.Instance.ShowRewardNum();
        base.Hide();
    }

    //弹出界面
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch ( envent )
        {
            case EUIEvent.OnClick:
                OnClick(name);
                break;
            default:
                break;
        }
    }

    //UI的点击事件
    void OnClick(string name)
    {
        // Item buttons carry an index in their names after a prefix: Item_Reward3 selects task
        // category 3, Item_Target5 goes to grid entry 5, and reward2 shows goods at zero-based
        // index 1. The suffix must be a plain integer for int.Parse.
        if (name.StartsWith("Item_Reward"))
        {
            int index = int.Parse(name.Replace("Item_Reward", string.Empty));
            uiReward.SetGridTask(index);
        }

        if (name.StartsWith("Item_Target"))
        {
            int index = int.Parse(name.Replace("Item_Target", string.Empty));
            uiActive.SetGridActive(index);
        }

        if (name.StartsWith("reward"))
        {
            int index = int.Parse(name.Replace("reward", string.Empty));
            uiActive.ShowGoods(index - 1);
        }

        switch( name )
        {
            case "btn_Close":
                Hide();
                break;
            case "btn_Reward":
                ShowType(1);

                break;
            case "btn_Active":
                ShowType(2);
                break;
            case "btn_Sign":
                // Without SignMsg the sign tab cannot open. showCurCheck checks the current tab's
                // box again to undo the radio switch the click made, and a tip is shown instead.
                if (UnitySingleton<DataManager>.Instance.SignMsg != null)
                {
                    ShowType(4);
                }
                else
                {
                    showCurCheck();
                    UnitySingleton<UIManager>.Instance.ShowTip(UIManager.PopTipType.Tip, UnitySingleton<DataManager>.Instance.GetString(90344));
                }
                break;
            case "btn_GiftBag":
                UnitySingleton<UIManager>.Instance.ShowTip(UIManager.PopTipType.Tip, UnitySingleton<DataManager>.Instance.GetString(90344));
                break;
            case "btn_Get":
                break;
            case "btn_CDK":
                ShowType(5);
                break;
            case "btn_online":
                ShowType(3);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the one panel that matches type and hides the rest. Types 1, 2, 4 and 5 also check
    /// their tab and record CurType. Type 3 (online) does neither, so CurType keeps the previous
    /// tab. Any other value changes no panel.
    /// </summary>
    private void ShowType( int type )
    {
        switch (type)
        {
            case 1:
                checkReward.isChecked = true;
                uiActive.Hide();
                uiReward.Show();
                uiSign.Hide();
                uiCDK.Hide();
                uiOnline.Hide();
                CurType = 1;
                break;
               
            case 2:
                checkActive.isChecked = true;
                uiReward.Hide();
                uiActive.Show();
                uiSign.Hide();
                uiCDK.Hide();
                uiOnline.Hide();
                CurType = 2;
                break;

            case 3:
                uiReward.Hide();
                uiActive.Hide();
                uiSign.Hide();
                uiCDK.Hide();
                uiOnline.Show();
                break;

            case 4:
                uiReward.Hide();
                uiActive.Hide();
                uiSign.Show();
                uiCDK.Hide();
                uiOnline.Hide();
                checkSign.isChecked = true;
                CurType = 4;
                break;
            case 5:
                uiReward.Hide();
                uiActive.Hide();
                uiSign.Hide();
                uiCDK.Show();
                uiOnline.Hide();
                checkCDK.isChecked = true;
                CurType = 5;
                break;
                
        }

        // Radio grouping under the CheckBox node is attached again after every switch, so from the
        // first switch on, checking one tab unchecks the others.
        checkActive.radioButtonRoot = transform.FindChild("CheckBox").transform;
        checkReward.radioButtonRoot = transform.FindChild("CheckBox").transform;
        checkSign.radioButtonRoot = transform.FindChild("CheckBox").transform;
        checkCDK.radioButtonRoot = transform.FindChild("CheckBox").transform;
    }

    /// <summary>
    /// Checks the box for CurType again. While CurType is still 0, nothing changes.
    /// </summary>
    private void showCurCheck()
    {
        switch (CurType)
        {
            case 1:
                checkReward.isChecked = true;
                break;

            case 2:
                checkActive.isChecked = true;
                break;

            case 4:
                checkSign.isChecked = true;
                break;
            case 5:
                checkCDK.isChecked = true;
                break;

        }
    }




    //兑换CDK返回消息
    public void UpdateAchievementCDkey(MSGS2C_ACHIEVEMENT_CDKEY msg)
    {
        // The server's error id is also the string table key for the tip text.
        int nErrorID = msg.nErrorID;
        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.PopTipType.Tip, UnitySingleton<DataManager>.Instance.GetString(nErrorID));
    }




    //×掉会滑动按钮显示隐藏
    //index(当前显示的界面) bShow(显示还是隐藏)
    public void BtnShow(int index, bool bShow)
    {
        // uiReward is null until Initcompent has run, and calls made before then are dropped.
        if( uiReward != null )
        {
            uiReward.BtnShow(index, bShow);
        }
    }

    //×掉更新成就
    //scriptIdx成就index idx项目index
    public void UpdateAchievement(int scriptIdx, int idx)
    {
        if( uiReward != null )
        {
            uiReward.UpdateAchievement(scriptIdx, idx);
        }
    }

    //更新活跃
    public void UpdateActive(int scriptIdx, int type)
    {
        // The active badge is recounted even when uiActive is not cached yet, because
        // UpdateActivesNum runs Initcompent itself.
        if ( uiActive != null )
        {
            uiActive.UpdateActive(scriptIdx, type);
        }
        UpdateActivesNum();
    }

    //动态签名奖励补签更新
    public void ReshSignCount(byte count, byte type)
    {
        if (uiSign != null)
        {
            uiSign.ReshSignCount(count, type);
        }
    }

    //刷新签到btn状态
    public void UpdateSignBtnState()
    {
        if( uiSign != null )
        {
            uiSign.UpdateSignBtnState();
        }
    }

    //刷新累签状态
    public void UpdateExtraRewardState(byte count,byte isget)
    {
        if( uiSign != null )
        {
            uiSign.UpdateExtraRewardState(count, isget);
        }
    }


    public void UpdateOnlineShow()
    {
        if( uiOnline != null )
        {
            // Shows the online panel directly, without ShowType, so the other panels and the
            // checkboxes stay as they are.
            uiOnline.Show();
        }
    }

    public void OnlineChangeId( int id )
    {
        if( uiOnline != null )
        {
            uiOnline.ChangeId(id);
        }
    }

    public void OnlineChangeTime( int time )
    {
        if( uiOnline != null )
        {
            uiOnline.ChangeTime(time);
        }
    }

    public void ShowExpUI()
    {

        Show();
        ShowType(2); //不知道为什么点击成就按钮，不能切换到活动界面  这里强制跳转
    }



    //在线领取计时器
    void FixedUpdate()
    {
        // When RewardTime reaches 0, the timer stops, bGet is set and the red tip on the online
        // button appears. Example: with RewardTime 3, this takes a little over three seconds of
        // fixed steps.
        if (timeGo)
        {
            if (RewardTime > 0)
            {
                ShowTime += Time.fixedDeltaTime;
                // Any time past one second is thrown away on reset, so each tick lasts slightly
                // longer than a second.
                if (ShowTime > 1)
                {
                    RewardTime--;
                    ShowTime = 0;
                }
            }
            else
            {
                timeGo = false;
                bGet = true;
                transform.FindChild("CheckBox/btn_online/Tip_red").gameObject.SetActive(true);
            }
        }
    }


    public void ShowOnlineReward()
    {
        // Nothing is reset when online rewards are switched off, so FixedUpdate keeps any
        // countdown already running.
        if (GameApp.gameShows.RewardOnlineOff)
            return;
        bGet = false;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID") != 5)
        {
            // Remaining time is the table Time for the current OnlineRewardID minus the player's
            // OnlineRewardTime. For example, 300 and 120 give a 180-second countdown.
            RewardTime = UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID")].Time -
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardTime");

            checkOnline.SetActive(true);
        }
        else
        {
            // In this branch RewardTime is not recomputed and keeps its earlier value.
            checkOnline.SetActive(false);
        }

        // bGet was cleared just above, so this always restarts the countdown and hides the red tip
        // until the count reaches 0 again.
        if (!bGet)
        {
            timeGo = true;
            transform.FindChild("CheckBox/btn_online/Tip_red").gameObject.SetActive(false);
        }
    }

}
