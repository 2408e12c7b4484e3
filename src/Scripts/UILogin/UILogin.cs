/*
 * Drives the account login panel: it binds its child widgets once, fills the account dropdown and
 * the input fields from the remembered-account list, and turns clicks into either a login-server
 * request or a message to the SDK layer. LoadKey must run before InputEnd, OnPopChange or
 * AddGameKey, because those read rKey and remenberKey, which only LoadKey creates. rKey is the
 * same object UILoginController loads from LocalSetting; AddGameKey edits its keyList in place and
 * saves it back. Login state such as bFastLogin, bSavePassword and CurUseAcc lives on the GameApp
 * singleton, so other screens see what this panel sets.
 */
using Engine;
using Engine.Utility;
using GameClient;
using ProtoBuf;
using Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILogin : UIWindow
{
    UIAgreement uiAgree;
    UIInput inputID;
    UIInput inputKey;
    UILabel labReg;
    UILabel labLogin;
    UIPopupList popMyIDs;
    GameObject objTip;
    /// <summary>
    /// Guards InitCompnent so the widget lookups run once, even though Show calls it every time the
    /// panel opens.
    /// </summary>
    bool bInit = false;
    string CurUseAcc;
    /// <summary>
    /// Maps each remembered account name to its stored key; rebuilt by LoadKey, extended by
    /// AddGameKey, and read by GetGameKey to fill the key field.
    /// </summary>
    Dictionary<string, string> remenberKey;
    /// <summary>
    /// The list handed in by LoadKey; the controller holds the same object, so edits made here are
    /// visible there.
    /// </summary>
    RemberK rKey;
    UINotice uinotice;
    GameObject LastZone;//最近进入的区
    UILabel LastName;//最近进入的区名字
    UILabel VLabel;//版本信息
    UICheckbox checkbox;
    GameObject FreamObj;

    GameObject sp_btn;
    GameObject FastBtn;
    GameObject RegBtn;

    GameObject FacebookLoginBtn;
    GameObject GameCenterLoginBtn;
    GameObject GameGoogleLoginBtn;



    /// <summary>
    /// Sets IsLoginUI on every call, then on the first call only binds widgets by path; a child
    /// renamed in the prefab makes FindChild return null and the GetComponent after it throw.
    /// </summary>
    public void InitCompnent()
    {
        //进入登陆不关闭
        UnitySingleton<UIManager>.Instance.IsLoginUI = true;
        // Everything below runs once per instance; later calls from Show stop here.
        if (bInit)
            return;

        inputID = transform.FindChild("Center/Input_ID").GetComponent<UIInput>();
        inputKey = transform.FindChild("Center/Input_Key").GetComponent<UIInput>();
        popMyIDs = transform.FindChild("Center/Pop_CheckID").GetComponent<UIPopupList>();
        LastZone = transform.FindChild("Center/LastZone").gameObject;
        LastName = LastZone.transform.FindChild("LabelName").GetComponent<UILabel>();
        checkbox = transform.FindChild("Center/Checkbox").GetComponent<UICheckbox>();
        LastZone.SetActive(false);
        objTip = transform.FindChild("Center/Label_Tip").gameObject;
        VLabel = transform.FindChild("TopLeft/VLabel").GetComponent<UILabel>();

        FastBtn = transform.Find("BottomLeft/btn_FastLogin").gameObject;
        RegBtn = transform.Find("BottomLeft/btn_Account_Reg").gameObject;

        FreamObj = transform.FindChild("Center/Fream").gameObject;

        sp_btn = transform.FindChild("Center/spr_bg").gameObject;

        labLogin = transform.FindChild("Center/btn_GameLogin2/Label_GameLogin").GetComponent<UILabel>();
        labReg = transform.FindChild("BottomLeft/btn_Account_Reg/Label_Account_Reg").GetComponent<UILabel>();
        uiAgree = transform.FindChild("AgreementTips").GetComponent<UIAgreement>();

        transform.FindChild("Center/btn_GameLogin").gameObject.SetActive(true);
        transform.FindChild("Center/btn_GameLogin1").gameObject.SetActive(true);

        FacebookLoginBtn = transform.FindChild("Center/btn_FacebookLogin").gameObject;
        GameCenterLoginBtn = transform.FindChild("Center/btn_GameCenterLogin").gameObject;
        GameGoogleLoginBtn = transform.FindChild("Center/btn_GoogleLogin").gameObject;

        FacebookLoginBtn.SetActive(false);
        GameCenterLoginBtn.SetActive(false);
        GameGoogleLoginBtn.SetActive(false);

        bInit = true;

        VLabel.text = "v " + NativeUtility.Version.VersionStr;

        checkbox.isChecked = true;

        // These settings override the ones above, so the final state hides btn_GameLogin,
        // btn_GameLogin1, btn_obnenixLogin and btn_GameLogin2, shows the Facebook and Google
        // buttons, and leaves the Game Center button hidden.
        transform.FindChild("Center/btn_GameLogin").gameObject.SetActive(false);
        transform.FindChild("Center/btn_GameLogin1").gameObject.SetActive(false);
        transform.FindChild("Center/btn_obnenixLogin").gameObject.SetActive(false);
        transform.FindChild("Center/btn_GameLogin2").gameObject.SetActive(true);

        // The tip label is shown unless the game-show settings turn it off.
        objTip.SetActive(!GameApp.gameShows.LoginTipOff);

        FacebookLoginBtn.SetActive(true);
        GameGoogleLoginBtn.SetActive(true);
        transform.FindChild("Center/btn_GameLogin2").gameObject.SetActive(false);

        // The fast-login button is hidden when guest login is switched off in the game
        // configuration.
        FastBtn.SetActive(!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.GuestOff);
    }

    /// <summary>
    /// When SDKManager.PlatformID is non-zero, hides the account and key inputs, the save checkbox,
    /// the fast-login and register buttons, the frame, the background button and LastZone; with
    /// PlatformID 0 nothing changes.
    /// </summary>
    void InitPlatformUI()
    {
        bool bPlatform = false;

        if (SDKManager.PlatformID != 0)
        {
            if (!bPlatform)
            {
                inputID.gameObject.SetActive(false);
                inputKey.gameObject.SetActive(false);
                checkbox.gameObject.SetActive(false);
                FastBtn.SetActive(false);
                RegBtn.SetActive(false);
                FreamObj.SetActive(false);
                sp_btn.SetActive(false);
                LastZone.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Resets the dropdown, the inputs and LastZone, then walks keyList in order, so for duplicate
    /// names the later entry's key wins in remenberKey.
    /// </summary>
    public void LoadKey(RemberK rkey)
    {
        popMyIDs.items.Clear();
        rKey = rkey;
        remenberKey = new Dictionary<string, string>();
        LastZone.SetActive(false);
        inputID.text = string.Empty;
        inputKey.text = string.Empty;
        for (int i = 0; i < rKey.keyList.Count; i++)
        {
            string keyname = rKey.keyList[i].name;
            string keykey = rKey.keyList[i].key;
            // The entry flagged Last restores the previous session; its flag is cleared in memory
            // here, and AddGameKey sets it again on the next save.
            if (rKey.keyList[i].Last)
            {
                // An entry named with Helper.GetMacStr() is the fast-login account, so instead of
                // filling the inputs it only turns bFastLogin on.
                if (!rKey.keyList[i].name.Equals(Helper.GetMacStr()))
                {
                    popMyIDs.selection = keyname;
                    inputID.text = keyname;
                    UnitySingleton<GameApp>.Instance.CurUseAcc = keyname;
                    inputKey.text = keykey;
                    inputID.SetDefaultText(string.Empty);
                    CurUseAcc = rKey.keyList[i].name;
                }
                else
                {
                    UnitySingleton<GameApp>.Instance.bFastLogin = true;
                }
                rKey.keyList[i].Last = false;
                LastZone.SetActive(true);
                // Shows the stored server name followed by message 100395 inside an NGUI colour
                // tag; InputEnd builds the same text.
                LastName.text = rKey.keyList[i].ShowServerName + "[00ff00]" + UnitySingleton<DataManager>.Instance.GetString(100395) + "[-]";
            }
            // Only the last five entries with a non-empty key reach the dropdown; with 8 entries,
            // only indices 3 to 7 qualify. AddGameKey moves each used account to the end, so these
            // are the most recently used ones.
            if (i >= rKey.keyList.Count - 5 && popMyIDs.items.Count <= 5 && rKey.keyList[i].key != string.Empty)
            {
                popMyIDs.items.Add(keyname);
            }
            // Indexer assignment, so a repeated name overwrites rather than throws.
            remenberKey[keyname] = keykey;
        }

        // Runs last so that, on an SDK platform, LastZone is hidden again even if the loop showed
        // it.
        InitPlatformUI();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                OnClick(name);
                break;
            case EUIEvent.OnPopSelect:
                OnPopChange(name);
                break;
        }
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            switch (index)
            {
                case 320056:
                    break;
            }
        }
        else if (btnType == EBtnType.Cancel)
        {
            switch (index)
            {
                case 320056:
                    break;
            }
        }
    }

    /// <summary>
    /// Every click first sets CurLoginType to 1; only the LastZone case changes it afterwards, to
    /// 2.
    /// </summary>
    void OnClick(string name)
    {
        UnitySingleton<GameApp>.Instance.CurLoginType = 1;
        switch (name)
        {
            case "btn_GameLogin":
                UnitySingleton<GameApp>.Instance.bFastLogin = false;
                LoginServer(0);
                break;
            case "btn_GameLogin1":
                UnitySingleton<UIManager>.Instance.ShowServerWait(true, 1);
                break;

            case "btn_GameLogin2":
                // Without an SDK platform this logs in with the typed account as type 1; otherwise
                // the SDK login UI opens, a wait indicator appears and a login message with "end"
                // goes out through UnityToAndroid.
                if (SDKManager.NoPlatform())
                {
                    UnitySingleton<GameApp>.Instance.bFastLogin = false;
                    LoginServer(1);
                }
                else
                {
                    SDKManager.ShowLoginUI();
                    UnitySingleton<UIManager>.Instance.ShowServerWait(true);
                    SDKManager.UnityToAndroid(U2SMESSAGE.login.ToString(), "end");
                }
                break;
            case "btn_obnenixLogin":
                break;
            case "btn_Notice":
                if (uinotice != null)
                    uinotice.Show();
                break;
            case "LastZone":
                // A non-empty ID clears bFastLogin; with an empty ID the flag keeps the value
                // LoadKey set, so a fast-login account skips the empty-field check in LoginServer.
                if (!inputID.text.Equals(string.Empty))
                {
                    UnitySingleton<GameApp>.Instance.bFastLogin = false;
                }
                LoginServer(1);
                UnitySingleton<GameApp>.Instance.CurLoginType = 2;
                break;
            case "btn_FastLogin":
                break;
            case "Checkbox":
                // Mirrors the checkbox into bSavePassword, which AddGameKey reads to decide
                // whether the key is stored.
                if (checkbox.isChecked)
                {
                    UnitySingleton<GameApp>.Instance.bSavePassword = true;
                }
                else
                {
                    UnitySingleton<GameApp>.Instance.bSavePassword = false;
                }
                break;
            case "btn_FacebookLogin":
                UnitySingleton<UIManager>.Instance.ShowServerWait(true);
                // The second argument selects the provider: "1" here, "2" for btn_GoogleLogin.
                SDKManager.UnityToAndroid(U2SMESSAGE.gameLogin.ToString(), "1");
                break;
            case "btn_GameCenterLogin":

                break;
            case "btn_GoogleLogin":
                UnitySingleton<UIManager>.Instance.ShowServerWait(true);

                SDKManager.UnityToAndroid(U2SMESSAGE.gameLogin.ToString(), "2");
                break;
            case "btn_GustLogin":
                UnitySingleton<UIManager>.Instance.ShowServerWait(true);

                SDKManager.UnityToAndroid(U2SMESSAGE.login.ToString(), "end");
                break;
        }
    }

    /// <summary>
    /// The argument is the selected item, used as the account name; InputEnd then refreshes
    /// LastZone and fills the key field again.
    /// </summary>
    void OnPopChange(string name)
    {
        inputID.text = name;
        inputKey.text = GetGameKey(name);
        InputEnd();
    }

    /// <summary>
    /// Unknown accounts give an empty key, so the key field clears instead of throwing.
    /// </summary>
    string GetGameKey(string key)
    {
        if (!remenberKey.ContainsKey(key))
        {
            return string.Empty;
        }
        else
            return remenberKey[key];
    }

    /// <summary>
    /// After a registration, copies the new account and password into the inputs and stores them
    /// through AddGameKey(true), which leaves the server fields of an existing entry untouched.
    /// </summary>
    public void SetLoginOnRegister()
    {
        if (UnitySingleton<GameApp>.Instance.nowIsReg)
        {
            inputID.text = UnitySingleton<GameApp>.Instance.regAcc;
            inputKey.text = UnitySingleton<GameApp>.Instance.regPW;
            UnitySingleton<GameApp>.Instance.bFastLogin = false;
            AddGameKey(true);
        }
    }

    /// <summary>
    /// Removes the first entry named ID from both keyList and remenberKey and reports whether one
    /// was found.
    /// </summary>
    bool DelSameKey(string ID)
    {
        for (int i = 0; i < rKey.keyList.Count; i++)
        {
            if (ID == rKey.keyList[i].name)
            {
                remenberKey.Remove(ID);
                rKey.keyList.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Remembers the typed ID (with the key only when bSavePassword is on), or Helper.GetMacStr()
    /// with an empty key for fast login. Unless NoPlatform or IsDuoKulatform holds, the record is
    /// keyed by GameApp.UserID and passed to LocalSetting.AddSDKKey; otherwise keyList is updated
    /// and saved. ClearOnlineSetting runs on both paths.
    /// </summary>
    public void AddGameKey(bool bLogin)
    {
        string IDstr = string.Empty;
        string KeyStr = string.Empty;
        if (!UnitySingleton<GameApp>.Instance.bFastLogin)
        {
            IDstr = inputID.text;
            if (UnitySingleton<GameApp>.Instance.bSavePassword)
            {
                KeyStr = inputKey.text;
            }
        }
        else
        {
            IDstr = Helper.GetMacStr();
        }
        CurUseAcc = IDstr;
        UnitySingleton<GameApp>.Instance.CurUseAcc = IDstr;

        if (!SDKManager.NoPlatform() && !SDKManager.IsDuoKulatform())
        {

            // remenberKey gains the UserID only when LocalSetting has no user info stored for it.
            if (LocalSetting.GetUserInfo(UnitySingleton<GameApp>.Instance.UserID) == null)
            {
                remenberKey[UnitySingleton<GameApp>.Instance.UserID] = KeyStr;
            }

            LocalSetting.AddSDKKey(new RKeyList()
            {
                name = UnitySingleton<GameApp>.Instance.UserID,
                Last = true,
                key = KeyStr,
                MaxServerID = UnitySingleton<GameApp>.Instance.CurChoseMaxServerID,
                ServerID = UnitySingleton<GameApp>.Instance.CurChoseServerId,
                ServerName = Helper.EncryptDES(UnitySingleton<GameApp>.Instance.CurChoseServerName)
            }, bLogin);
        }
        else
        {
            bool bSameID = false;
            // Entries with other names lose their Last flag; only the first entry with this name
            // is updated.
            for (int i = 0; i < rKey.keyList.Count; i++)
            {
                if (!rKey.keyList[i].name.Equals(IDstr))
                {
                    rKey.keyList[i].Last = false;
                }
                else if (!bSameID)
                {
                    bSameID = true;
                    rKey.keyList[i].Last = true;
                    rKey.keyList[i].name = IDstr;
                    rKey.keyList[i].key = KeyStr;
                    // bLogin false copies the current server choice into the entry; bLogin true
                    // keeps what was stored.
                    if (!bLogin)
                    {
                        rKey.keyList[i].MaxServerID = UnitySingleton<GameApp>.Instance.CurChoseMaxServerID;
                        rKey.keyList[i].ServerID = UnitySingleton<GameApp>.Instance.CurChoseServerId;
                        rKey.keyList[i].ServerName = Helper.EncryptDES(UnitySingleton<GameApp>.Instance.CurChoseServerName);
                    }
                    //移到最下
                    RKeyList r = new RKeyList();
                    r = rKey.keyList[i];
                    rKey.keyList.RemoveAt(i);
                    rKey.keyList.Add(r);
                }
            }
            // A new account starts with zero server IDs and an empty server name.
            if (!bSameID)
            {
                popMyIDs.items.Add(inputID.text);
                RKeyList r = new RKeyList();
                r.name = IDstr;
                r.key = KeyStr;
                r.Last = true;
                r.MaxServerID = 0;
                r.ServerID = 0;
                r.ServerName = string.Empty;
                rKey.keyList.Add(r);
            }
            if (!bSameID)
            {
                remenberKey.Add(IDstr, KeyStr);
            }

            // Only this branch saves rKey; the SDK branch stores through AddSDKKey instead.
            LocalSetting.SaveRemeberkey(rKey);
        }
        LocalSetting.ClearOnlineSetting();
    }

    /// <summary>
    /// Without fast login, both inputs must be filled or tip 110314 appears and nothing is sent. A
    /// send state that is already set blocks a second request with tip 100434; otherwise it is set
    /// before the login coroutine starts.
    /// </summary>
    void LoginServer(int type)
    {
        string ID = string.Empty;
        string Key = string.Empty;

        if (!UnitySingleton<GameApp>.Instance.bFastLogin)
        {
            if (string.IsNullOrEmpty(inputID.text) || string.IsNullOrEmpty(inputKey.text))
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 110314);
                return;
            }
        }

        if (!UnitySingleton<NetManager>.Instance.GetSendState())
        {
            UnitySingleton<NetManager>.Instance.SetSendState();


            // The type (0 or 1 from OnClick) is recorded on GameApp before the request goes out.
            UnitySingleton<GameApp>.Instance.CurNetType = type;

            StartCoroutine(UnitySingleton<NetManager>.Instance.LoginLoginServer(inputID.text, inputKey.text, type));
        }
        else
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 100434);
        }
    }

    void LoginServerTest()
    {
        UnitySingleton<SceneManager>.Instance.LoadScene("Test1");
    }
    /// <summary>
    /// Each time the panel opens it clears the wait indicator and the current server choice, so
    /// AddGameKey(false) cannot save a server picked in an earlier session, then makes sure the
    /// widgets are bound.
    /// </summary>
    public override void Show()
    {
        base.Show();
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = 0;
        UnitySingleton<GameApp>.Instance.CurChoseServerId = 0;
        UnitySingleton<GameApp>.Instance.CurChoseServerName = string.Empty;

        InitCompnent();
    }

    /// <summary>
    /// LastZone appears only when the typed ID matches a remembered name and no SDK platform is
    /// active; the key field is then filled from remenberKey, or cleared.
    /// </summary>
    public void InputEnd()
    {
        LastZone.SetActive(false);
        for (int i = 0; i < rKey.keyList.Count; i++)
        {
            if (rKey.keyList[i].name.Equals(inputID.text) && SDKManager.NoPlatform())
            {
                LastZone.SetActive(true);
                LastName.text = rKey.keyList[i].ShowServerName + "[00ff00]" + UnitySingleton<DataManager>.Instance.GetString(100395) + "[-]";
                break;
            }
        }
        inputKey.text = GetGameKey(inputID.text);
    }

    public override void Hide()
    {

        base.Hide();
    }

    /// <summary>
    /// Sets the two buttons' visibility directly, overriding what InitCompnent left.
    /// </summary>
    public void ObnenixIsLogin(bool klogin, bool glogin)
    {
        transform.FindChild("Center/btn_obnenixLogin").gameObject.SetActive(klogin);
        transform.FindChild("Center/btn_GameLogin2").gameObject.SetActive(glogin);

    }


}
