/*
 * Runs the settings window. It copies LocalSetting.SysSetting into checkboxes, a slider and
 * quality buttons, writes each click back into that shared object, and saves it through
 * LocalSetting.SaveSysSetting when the window hides. Show, and UpdateShow while the window is
 * open, first look up child widgets by path and then fill them. OnUIEvent passes clicks to
 * _OnClick. That method changes single settings; some are also passed to SetSystemSetValue with a
 * fixed slot, and one is sent to the server as hotkey 17. A save cooldown in seconds comes from
 * lastSettingTime minus server time, and Update counts it down on the save button label. Account,
 * push and customer-service actions go to native code through SDKManager.UnityToAndroid.
 */
using System;
using UnityEngine;

/////////////////////////////////////////////////////
/// 描述: 游戏设置界面
/////////////////////////////////////////////////////

public class UISystemSetting : UIWindow
{
    UICheckbox hideOtherCamp = null; //隐藏他国玩家
    UICheckbox hideSameCamp = null;  //隐藏同帮阵营玩家
    UICheckbox hideSameFamily = null;//隐藏同家族玩家
    UICheckbox hideNotFriend = null; //隐藏非好友玩家
    UICheckbox hideHeadShow = null;
    UICheckbox hideOtherEffect = null; //隐藏他人聊天信息图
    UICheckbox closeMusic = null;   //屏蔽背景音乐
    UICheckbox closeLight = null;   //关闭灯光
    UICheckbox closeflux = null; //宠物特效
    UICheckbox hideOtherPet = null; //隐藏他人宠物
    /// <summary>
    /// Check mark under the push button. Show sets its visibility from DataManager.bOffPush, and
    /// SetPushState keeps it in step.
    /// </summary>
    GameObject Recivepush = null;

    /// <summary>
    /// The slider position is MaxShowNum divided by 20, and _OnChangeNum multiplies by 20 again, so
    /// positions 0..1 map to 0..20 players.
    /// </summary>
    UISlider maxShowNum = null;     //附近玩家显示最大数量
    UILabel maxShowNumLab = null;   //附近玩家显示数量显示
    UILabel obnenixID = null;
    UILabel version = null;

    GameObject btn_facebook = null;
    GameObject btn_GoogleOrGameCenter = null;
    GameObject btn_Achievement = null;
    UILabel lab_facebook = null;
    UILabel lab_GoogleOrGameCenter = null;
    UISlicedSprite bg_facebook = null;
    UISlicedSprite bg_GoogleOrGameCenter = null;

    /// <summary>
    /// Quality radio buttons. Q1, Q2 and Q3 store Quality values 0, 1 and 3, and the same three
    /// values select them on display.
    /// </summary>
    UICheckbox quality1 = null;
    UICheckbox quality2 = null;
    UICheckbox quality3 = null;

    UILabel btnToSave = null;
    private string Localid;

    /// <summary>
    /// True while a countdown runs. It lets Update write the ready text once when lastCD reaches
    /// zero, instead of every frame.
    /// </summary>
    bool bSetCD = true;     //是否提交减CD时间计时
    /// <summary>
    /// Frame time gathered toward the next whole second of the cooldown.
    /// </summary>
    float tempTime = 0.0f;

    UIFeedBack uifeedback;
    /// <summary>
    /// Seconds left before saving is allowed. Show and UpdateShow recompute it, and Update
    /// decrements it.
    /// </summary>
    long lastCD = 0;       //系统设置保存上CD

    GameObject Coupon = null;
    GameObject Customer = null;
    GameObject Policy = null;
    GameObject Promotion = null;
    GameObject push = null;
    UILabel PlayerID = null;
    UILabel Versionlabel = null;

    /// <summary>
    /// Runs every lookup on each call, with no guard, so both Show and UpdateShow repeat them. If a
    /// child is renamed in the prefab, the chained GetComponent call throws.
    /// </summary>
    void Init()
    {
        hideOtherCamp = transform.FindChild("HOC").GetComponent<UICheckbox>();
        hideSameCamp = transform.FindChild("HSC").GetComponent<UICheckbox>();
        hideSameFamily = transform.FindChild("HSF").GetComponent<UICheckbox>();//隐藏同家族玩家
        hideNotFriend = transform.FindChild("HNF").GetComponent<UICheckbox>();//隐藏非好友玩家
        hideHeadShow = transform.FindChild("HHS").GetComponent<UICheckbox>();
        hideOtherEffect = transform.FindChild("HOE").GetComponent<UICheckbox>();//隐藏他人聊天信息图
        closeMusic = transform.FindChild("CM").GetComponent<UICheckbox>();
        closeLight = transform.FindChild("CL").GetComponent<UICheckbox>();
        closeflux = transform.FindChild("CR").GetComponent<UICheckbox>();
        maxShowNum = transform.FindChild("MSN").GetComponent<UISlider>();
        // Find takes a nested path here, reaching the Label under the MSN slider.
        maxShowNumLab = transform.Find("MSN/Label").GetComponent<UILabel>();
        hideOtherPet = transform.FindChild("HP").GetComponent<UICheckbox>();
        Recivepush = transform.FindChild("push/check").gameObject;
        obnenixID = transform.FindChild("Bg/kakaoid").GetComponent<UILabel>();
        version = transform.FindChild("Bg/version").GetComponent<UILabel>();
        PlayerID = transform.FindChild("PlayerIDlabel").GetComponent<UILabel>(); 
        Versionlabel = transform.FindChild("Versionlabel").GetComponent<UILabel>(); 
        quality1        = transform.Find("Quality/Q1").GetComponent<UICheckbox>();
        quality2        = transform.Find("Quality/Q2").GetComponent<UICheckbox>();
        quality3        = transform.Find("Quality/Q3").GetComponent<UICheckbox>();

        btnToSave = transform.Find("BtnToSave/label").GetComponent<UILabel>();

        uifeedback = transform.FindChild("UIFeedBack").GetComponent<UIFeedBack>();

        btn_facebook = transform.FindChild("BtnFacebookIn").gameObject;
        btn_GoogleOrGameCenter = transform.FindChild("BtnGoogleAndGameCenterIn").gameObject;
        lab_facebook = btn_facebook.transform.FindChild("label").GetComponent<UILabel>();
        lab_GoogleOrGameCenter = btn_GoogleOrGameCenter.transform.FindChild("label").GetComponent<UILabel>();
        bg_facebook = btn_facebook.transform.FindChild("bg").GetComponent<UISlicedSprite>();
        bg_GoogleOrGameCenter = btn_GoogleOrGameCenter.transform.FindChild("bg").GetComponent<UISlicedSprite>();

        btn_Achievement = transform.FindChild("BtnAchievement").gameObject;

        Customer        = transform.FindChild("BtnKeFu").gameObject;
        push            = transform.FindChild("push").gameObject;

    }
    /// <summary>
    /// Refreshes the widgets from LocalSetting, but only while the window is shown. The push check,
    /// version, IDs and button visibility are set only by Show.
    /// </summary>
    public void UpdateShow()
    {
        if (showWindow == false)
            return;
        Init();
        hideOtherCamp.isChecked = LocalSetting.SysSetting.HideOtherCamp;
        hideSameCamp.isChecked = LocalSetting.SysSetting.HideSameCamp;
        hideSameFamily.isChecked = LocalSetting.SysSetting.HideSameFamily;
        hideNotFriend.isChecked = LocalSetting.SysSetting.HideNotFriend;
        hideHeadShow.isChecked = LocalSetting.SysSetting.HideHeadShow;
        hideOtherEffect.isChecked = LocalSetting.SysSetting.HideOtherEffect;
        closeMusic.isChecked = LocalSetting.SysSetting.CloseMusic;
        closeLight.isChecked = LocalSetting.SysSetting.OffLight;
        hideOtherPet.isChecked = LocalSetting.SysSetting.HideOtherPet;
        // String 100242 is a format that receives MaxShowNum, for example 10 players.
        maxShowNumLab.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100242), LocalSetting.SysSetting.MaxShowNum);
        // MaxShowNum 10 gives slider position 0.5.
        maxShowNum.sliderValue = LocalSetting.SysSetting.MaxShowNum / 20f;
        // The pet-effect box reads the main player's hotkey slot 17, the value the CR click sends
        // to the server, not a LocalSetting field.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[17] == (int)1)
        {
            closeflux.isChecked = true;
        }
        else
        {
            closeflux.isChecked = false;
        }

        // Only the matching option gets NeedSetTrue. A Quality value other than 0, 1 or 3 leaves
        // all three options untouched.
        switch (LocalSetting.SysSetting.Quality)
        {
            case 0:
                quality1.NeedSetTrue = true;
                break;
            case 1:
                quality2.NeedSetTrue = true;
                break;
            case 3:
                quality3.NeedSetTrue = true;
                break;
        }
        // ServerTime is divided by 1000 to compare with lastSettingTime. For example,
        // lastSettingTime 1000 and ServerTime 940000 give 1000 - 940 = 60 seconds left.
        lastCD = LocalSetting.SysSetting.lastSettingTime - (long)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
        if (lastCD > 0)
        {
            // Shows the remaining seconds through Helper.SetLastTimeShow with mode 2. With no time
            // left, string 100245 is shown instead.
            btnToSave.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)lastCD, 2);
        }
        else
        {
            btnToSave.text = UnitySingleton<DataManager>.Instance.GetString(100245);
        }
    }

    public override void Show()
    {
        // Init must run before the widgets are used. This method then fills everything UpdateShow
        // fills, plus the push check, version, IDs and the two optional buttons.
        Init();
        base.Show();
        
        //推送按钮
        Recivepush.SetActive(UnitySingleton<DataManager>.Instance.bOffPush);

        hideOtherCamp.isChecked = LocalSetting.SysSetting.HideOtherCamp;
        hideSameCamp.isChecked = LocalSetting.SysSetting.HideSameCamp;
        hideSameFamily.isChecked = LocalSetting.SysSetting.HideSameFamily;
        hideNotFriend.isChecked = LocalSetting.SysSetting.HideNotFriend;
        hideHeadShow.isChecked = LocalSetting.SysSetting.HideHeadShow;
        hideOtherEffect.isChecked = LocalSetting.SysSetting.HideOtherEffect;
        closeMusic.isChecked = LocalSetting.SysSetting.CloseMusic;
        closeLight.isChecked = LocalSetting.SysSetting.OffLight;
        hideOtherPet.isChecked = LocalSetting.SysSetting.HideOtherPet;
        maxShowNumLab.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100242), LocalSetting.SysSetting.MaxShowNum);
        maxShowNum.sliderValue = LocalSetting.SysSetting.MaxShowNum / 20f;

        version.text = UnitySingleton<DataManager>.Instance.GetString(320017) + NativeUtility.Version.VersionStr;
        obnenixID.text = UnitySingleton<DataManager>.Instance.GetString(320016) + SDKManager.Instance.obnenix_id;
       
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[17] == (int)1)
        {
            closeflux.isChecked = true;
        }
        else
        {
            closeflux.isChecked = false;
        }

        switch (LocalSetting.SysSetting.Quality)
        {
            case 0:
                quality1.NeedSetTrue = true;
                break;
            case 1:
                quality2.NeedSetTrue = true;
                break;
            case 3:
                quality3.NeedSetTrue = true;
                break;
        }
        lastCD = LocalSetting.SysSetting.lastSettingTime - (long)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
        if (lastCD > 0)
        {
            btnToSave.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)lastCD, 2);
        }
        else
        {
            btnToSave.text = UnitySingleton<DataManager>.Instance.GetString(100245);
        }

        // The CustomerOff and PushOff flags in GameApp.gameShows hide these entries entirely.
        Customer.SetActive(!GameApp.gameShows.CustomerOff);
        push.SetActive(!GameApp.gameShows.PushOff);

        PlayerID.text = UnitySingleton<DataManager>.Instance.GetString(901630) + UnitySingleton<GameApp>.Instance.PlayerID;
        Versionlabel.text = "v " + NativeUtility.Version.VersionStr;

        // Asks the native layer for channel status and push status each time the window opens.
        SDKManager.UnityToAndroid(U2SMESSAGE.QueryChannelStatus.ToString(), "end");
        SDKManager.UnityToAndroid(U2SMESSAGE.gameGetPush.ToString(), "end");
    }

    /// <summary>
    /// Opens the same confirmation tip as BtnToLogin. An OK answer comes back in OnMessageBox with
    /// index 100392.
    /// </summary>
    public void CloseToLogin( )
    {
        UnitySingleton<UIManager>.Instance.CreateTip(false, 100392, UnitySingleton<DataManager>.Instance.GetString(100392),this);
    }
    /// <summary>
    /// Each button shows string 160450 with the _01 sprite when its account is connected, and
    /// 160451 with the _02 sprite when it is not. The Google Play flag also drives the button named
    /// for Game Center.
    /// </summary>
    public void UpdatePlatformStatus()
    {
        Utility.Log.Debug("UIMainController.UpdatePlatformStatus");
        if (UnitySingleton<GameApp>.Instance.IsFacebookConnected)
        {
            lab_facebook.text = UnitySingleton<DataManager>.Instance.GetString(160450);
            bg_facebook.spriteName = "fb_01";
        }
        else
        {
            lab_facebook.text = UnitySingleton<DataManager>.Instance.GetString(160451);
            bg_facebook.spriteName = "fb_02";
        }

        if (UnitySingleton<GameApp>.Instance.IsGooglePlayConnected)
        {
            lab_GoogleOrGameCenter.text = UnitySingleton<DataManager>.Instance.GetString(160450);
            bg_GoogleOrGameCenter.spriteName = "google_01";
        }
        else
        {
            lab_GoogleOrGameCenter.text = UnitySingleton<DataManager>.Instance.GetString(160451);
            bg_GoogleOrGameCenter.spriteName = "google_02";
        }
    }

    /// <summary>
    /// 设置推送状态
    /// </summary>
    public void SetPushState(bool bshow)
    {
        Debug.Log("SetPushState :" + bshow);
        Recivepush.SetActive(bshow);
        // Storing the flag decides which request the next push click sends.
        UnitySingleton<DataManager>.Instance.bOffPush = bshow;
    }

    /// <summary>
    /// Saves before base.Hide, so every close path, including BtnClose and BtnUpLog, keeps the
    /// changes made since Show.
    /// </summary>
    public override void Hide()
    {
        LocalSetting.SaveSysSetting();
        base.Hide();
    }

    /// <summary>
    /// Only clicks are handled; all other event types are ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The widget name selects the action. Checkbox cases copy the box's current isChecked value
    /// into the settings.
    /// </summary>
    private void _OnClick(string name)
    {
        switch (name)
        {
            case "BtnClose":
                Hide();
                UnitySingleton<UIManager>.Instance.CheckShieldState();
                break;
            case "BtnToLogin":
                UnitySingleton<UIManager>.Instance.CreateTip(false, 100392, UnitySingleton<DataManager>.Instance.GetString(100392),this);
                break;
            case "BtnToSave":
                // Saving sends an empty message to the server; nothing here resets lastCD.
                UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_ESCAPESYSSETTING>();
                break;
            case "HOC":
                // Each visibility toggle sets its field and calls SetSystemSetValue with a fixed
                // slot: HOC 0, HSC 1, HSF 2, HNF 3, HHS 4, HOE 5, HP 6. Keep these slots matched
                // to their fields.
                LocalSetting.SysSetting.HideOtherCamp = hideOtherCamp.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(0,hideOtherCamp.isChecked);
                break;
            case "HSC":
                LocalSetting.SysSetting.HideSameCamp = hideSameCamp.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(1, hideSameCamp.isChecked);
                break;
            case "HSF":
                LocalSetting.SysSetting.HideSameFamily = hideSameFamily.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(2, hideSameFamily.isChecked);
                break;
            case "HHS":
                LocalSetting.SysSetting.HideHeadShow = hideHeadShow.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(4, hideHeadShow.isChecked);
                break;
            case "HNF":
                LocalSetting.SysSetting.HideNotFriend = hideNotFriend.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(3, hideNotFriend.isChecked);
                break;
            case "HOE":
                LocalSetting.SysSetting.HideOtherEffect = hideOtherEffect.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(5, hideOtherEffect.isChecked);
                break;
            case "HP":
                LocalSetting.SysSetting.HideOtherPet = hideOtherPet.isChecked;
                LocalSetting.SysSetting.SetSystemSetValue(6, hideOtherPet.isChecked);
                break;
            case "CM":
                // Music, quality and light change only the local setting, which Hide writes out.
                LocalSetting.SysSetting.CloseMusic = closeMusic.isChecked;
                break;
            case "Q1":
                LocalSetting.SysSetting.Quality = 0;
                break;
            case "Q2":
                LocalSetting.SysSetting.Quality = 1;
                break;
            case "Q3":
                LocalSetting.SysSetting.Quality = 3;
                break;
            case "CL":
                LocalSetting.SysSetting.OffLight = closeLight.isChecked;
                break;
            case "CR":
                // The pet-effect choice is stored on the server as hotkey slot 17: 1 when checked,
                // 0 when not. Show reads the same slot back.
                MSGC2S_SETHOTKEY qq = new MSGC2S_SETHOTKEY();
                qq.ucIndex = 17;
                qq.unKeyVal = (uint)(closeflux.isChecked ? 1 : 0);
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(qq));
                break;
            case "BtnUpLog":
                // Hides first so the settings are saved before the notice opens.
                Hide();
                UnitySingleton<UIManager>.Instance.ShowUINotice();
                break;
            case "BtnGM":
                uifeedback.Show();
                break;
            case "BtnServerList":
                UnitySingleton<UIManager>.Instance.CreateTip(false, 100392, UnitySingleton<DataManager>.Instance.GetString(100392),this);
                break;
            case "BtnForum":
                // The forum, terms and privacy buttons open web pages through the native layer,
                // with flag 1.
                SDKManager.UnityToAndroid("openWeb", "http://www.mobirum.com/dragonguard", 1);
                break;
            case "BtnFacebookIn":
                Helper.Log("initCallBack MSG=>BtnFacebookIn");
                // changeAccount gets "1" for Facebook and "2" for Google Play or Game Center.
                SDKManager.UnityToAndroid(U2SMESSAGE.changeAccount.ToString(), "1");
                break;
            case "BtnGoogleAndGameCenterIn":
                Helper.Log("initCallBack MSG=>BtnGoogleAndGameCenterIn");
                SDKManager.UnityToAndroid(U2SMESSAGE.changeAccount.ToString(), "2");
                break;
            case "BtnTermsOfService":
                SDKManager.UnityToAndroid("openWeb", "http://help.publisher.example/policy/terms_of_service.asp", 1);
                break;
            case "BtnPrivacyPolicy":
                SDKManager.UnityToAndroid("openWeb", "http://help.publisher.example/policy/privacy_policy.asp", 1);
                break;
            case "BtnUnregister":
                break;
            case "BtnKeFu":
                // The current server id is put in a one-element array and turned into a string by
                // arrToStr for the native call.
                string[] ServerId = { UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString()};
                SDKManager.UnityToAndroid(U2SMESSAGE.gameCustomerSupport.ToString(), SDKManager.Instance.arrToStr(ServerId));
                break;
            case "BtnPromotion":
                string[] ServerId2 = { UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString() };
                SDKManager.UnityToAndroid(U2SMESSAGE.gameActivity.ToString(), SDKManager.Instance.arrToStr(ServerId2));
                break;
            case "push":
                // Sends "bad" when bOffPush is true and "good" when it is false. The check mark
                // only changes when SetPushState is called.
                if(UnitySingleton<DataManager>.Instance.bOffPush)
                {
                    string[] pushTo = { "bad" };
                    SDKManager.UnityToAndroid(U2SMESSAGE.gamePushSet.ToString(),SDKManager.Instance.arrToStr(pushTo));
                }
                else
                {
                    string[] pushTo = { "good" };
                    SDKManager.UnityToAndroid(U2SMESSAGE.gamePushSet.ToString(), SDKManager.Instance.arrToStr(pushTo));
                }
                break;
            case "Achievement":
                break;
        }
    }

    /// <summary>
    /// Slider callback. For example, value 0.5 gives DoubleToInt(10.0), stored as a byte, and the
    /// label is redrawn with it.
    /// </summary>
    private void _OnChangeNum(float value)
    {
        LocalSetting.SysSetting.MaxShowNum = (byte)Helper.DoubleToInt(value * 20);
        maxShowNumLab.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100242), LocalSetting.SysSetting.MaxShowNum);
    }

    /// <summary>
    /// Each second of gathered frame time lowers lastCD by one. Subtracting 1 instead of zeroing
    /// keeps the leftover fraction, so tempTime 1.03 becomes 0.03.
    /// </summary>
    private void Update()
    {
        if (lastCD > 0)
        {
            bSetCD = true;

            tempTime = tempTime + Time.deltaTime;

            if (tempTime >= 1)
            {
                tempTime = tempTime - 1;
                lastCD--;
                btnToSave.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)lastCD, 2);
            }
        }
        else
        {
            if (bSetCD == true)
            {
                // Runs on the first frame after the countdown ends. bSetCD then stays false until
                // a new cooldown starts.
                btnToSave.text = UnitySingleton<DataManager>.Instance.GetString(100245);
            }
            bSetCD = false;
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UISYSTEMSETTING;
    }
    /// <summary>
    /// Handles only OK answers. Tip 100392 hides all windows and returns to login, then logs player
    /// stats with NMLog(1, 3). Tip 320013 logs only the time, with NMLog(1, 4).
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 100392)
                {
                    if (SDKManager.NoPlatform())
                    {
                        UnitySingleton<UIManager>.Instance.HideAll();
                        UnitySingleton<GameApp>.Instance.ReturnLogin();
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.HideAll();
                        UnitySingleton<GameApp>.Instance.ReturnLogin();
                    }
                    // Init is called before the stat calls, and Logs is read only after all of
                    // them.
                    MySingleton<NMLoger>.Instance.Init();
                    MySingleton<NMLoger>.Instance.Now();
                    MySingleton<NMLoger>.Instance.MyLevel();
                    MySingleton<NMLoger>.Instance.MyGem();
                    MySingleton<NMLoger>.Instance.MyMoney();
                    MySingleton<NMLoger>.Instance.MyCamp();
                    MySingleton<NMLoger>.Instance.MyHonor();
                    MySingleton<NMLoger>.Instance.MyStrength();
                    MySingleton<NMLoger>.Instance.MyExperience();
                    MySingleton<NMLoger>.Instance.MyExploit();
                    SDKManager.Instance.NMLog(1, 3, MySingleton<NMLoger>.Instance.Logs);
                }

                else if (index == 320013)
                {
                    MySingleton<NMLoger>.Instance.Init();
                    MySingleton<NMLoger>.Instance.Now();
                    SDKManager.Instance.NMLog(1, 4, MySingleton<NMLoger>.Instance.Logs);
                }

                break;
        }
    }
    /// <summary>
    /// Passes the server's feedback reply to the embedded UIFeedBack panel.
    /// </summary>
    public void SendResult(EventLogSuggestResult info)
    {
        uifeedback.SendResult(info);
    }
}
