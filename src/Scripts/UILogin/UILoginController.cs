/*
 * Hosts the login scene's sub-panels and switches between them by a numeric screen type, so only
 * one is visible at a time. Start binds the panels, shows the login panel, then loads the
 * remembered-account list into UILogin.LoadKey; that order matters because LoadKey uses widgets
 * that InitCompnent binds. Button names from any sub-panel arrive in OnButtonClick, which maps
 * them to screen types or to requests on the game connection. CurShowType records the current
 * screen and gates both the queue display and the shortcut from role creation straight into the
 * game.
 */
using Engine;
using Engine.Utility;
using GameClient;
using UnityEngine;

public class UILoginController : UIWindow
{
    public UICreatRole uiCreat;
    public UILogin uiLogin;
    public UIFindKey uiFind;
    public UILoginServer uiServer;
    public UIReg uiReg;
    public UIEnterGame uiEnterGame;

    public UIRecommend uiRecommend;

    SpinWithMouse spinMouse;

    GameObject objSelcectCharacter;
    GameObject objLogin;
    Transform helpertips;
    /// <summary>
    /// Loaded from LocalSetting and passed to UILogin, which edits it in place.
    /// </summary>
    public RemberK rKey;
    public RKeyList userinfo;

    GameObject ShowEnqueue;
    UILabel LabelNum;//当前排队人数

    /// <summary>
    /// Values as used by ShowByType: 0 login, 1 server list, 2 enter game, 3 create role, 4
    /// register, 5 find key, 6 recommend.
    /// </summary>
    int CurShowType;//正在打开的界面
    /// <summary>
    /// Binding must come before Show and LoadRember, which use the bound panels; with CloseMusic
    /// set, every AudioSource on Camera is muted by setting its volume to zero.
    /// </summary>
    void Start()
    {
        InitConpnent();
        Show();
        LoadRember();
        if (LocalSetting.SysSetting.CloseMusic)//是否屏蔽背景音乐
        {
            AudioSource[] audios = transform.FindChild("Camera").GetComponents<AudioSource>();
            for (int i = 0; i < audios.Length; i++)
            {
                audios[i].volume = 0;
            }
        }
    }

    /// <summary>
    /// The new objects are replaced at once by the LocalSetting results. userinfo is looked up by
    /// the CurUseAcc that LoadKey has just set, so LoadKey must run first.
    /// </summary>
    void LoadRember()
    {
        rKey = new RemberK();
        rKey = LocalSetting.GetRembersConfig();
        uiLogin.LoadKey(rKey);
        userinfo = new RKeyList();
        if (SDKManager.NoPlatform() || SDKManager.IsDuoKulatform())
            userinfo = LocalSetting.GetUserInfo(UnitySingleton<GameApp>.Instance.CurUseAcc);
        else
            userinfo = LocalSetting.GetSDKKey(UnitySingleton<GameApp>.Instance.UserID);
    }

    /// <summary>
    /// Binds sub-panels by path under LoginPanel; the character object is the first child of the
    /// scene object named Creat. UICreatRole and UILogin are initialised here so they are ready
    /// before the first Show.
    /// </summary>
    void InitConpnent()
    {
        Transform tPanel = transform.Find("Camera/Anchor/Panel/LoginPanel");
        uiCreat = tPanel.FindChild("CreatRoleUI").GetComponent<UICreatRole>();
        uiLogin = tPanel.FindChild("Login").GetComponent<UILogin>();
        uiReg = tPanel.FindChild("RegAccount").GetComponent<UIReg>();
        uiServer = tPanel.FindChild("ServerUI").GetComponent<UILoginServer>();
        uiFind = tPanel.FindChild("FindTheKey").GetComponent<UIFindKey>();
        uiEnterGame = tPanel.FindChild("EnterGameUI").GetComponent<UIEnterGame>();
        spinMouse = tPanel.FindChild("Role").GetComponent<SpinWithMouse>();
        objSelcectCharacter = GameObject.Find("Creat");
        objSelcectCharacter = objSelcectCharacter.transform.GetChild(0).gameObject;

        objLogin = GameObject.Find("LoginCamera");

        uiRecommend = tPanel.FindChild("UIRecommend").GetComponent<UIRecommend>();

        uiCreat.InitCompnent();
        uiLogin.InitCompnent();


        ShowEnqueue = tPanel.FindChild("ShowEnqueue").gameObject;

        helpertips = tPanel.FindChild("Wait");
        LabelNum = ShowEnqueue.transform.FindChild("LabelNum").GetComponent<UILabel>();
    }

    public void ChangeOcc(byte occ)
    {
        if (uiCreat != null)
            uiCreat.SetOcc(occ);
    }

    public void ChangeModel()
    {
        if (uiCreat != null)
            uiCreat.ChangeModel();
    }

    public void SetSpinTransform(Transform target)
    {
        spinMouse.target = target;
    }
    /// <summary>
    /// Hide resets every panel and the camera swap, then only the login panel is shown.
    /// </summary>
    public override void Show()
    {
        Hide();
        uiLogin.Show();
    }

    /// <summary>
    /// Any type other than 0 clears IsLoginUI. Asking for type 2 while on 3 does not open the
    /// enter-game panel: it sends the select-character request with a wait indicator, and
    /// CurShowType stays 3.
    /// </summary>
    public void ShowByType(int type)
    {
        if (type != 0)
            UnitySingleton<UIManager>.Instance.IsLoginUI = false;
        if (CurShowType == 3 && type == 2)
        {
            LoginServer();
            UnitySingleton<UIManager>.Instance.ShowServerWait(true);
            return;
        }
        CurShowType = type;
        Hide();
        switch (type)
        {
            // Reopening the login panel reloads the remembered accounts, so changes saved by
            // AddGameKey appear in the dropdown.
            case 0:
                uiLogin.Show();
                LoadRember();
                break;
            case 1:
                uiServer.Show();
                break;
            case 2:
                CloseEnqueue();
                // Types 2 and 3 swap the login camera for the character object; Hide swaps them
                // back.
                objLogin.SetActive(false);
                objSelcectCharacter.SetActive(true);
                uiEnterGame.Show();
                break;
            case 3:
                CloseEnqueue();
                objLogin.SetActive(false);
                objSelcectCharacter.SetActive(true);
                uiCreat.Show();
                break;
            case 4:
                uiReg.Show();
                break;
            case 5:
                uiFind.Show();
                break;
            case 6:
                uiRecommend.Show();//推荐账号密码
                break;
        }
    }

    public int GetCurShowType()
    {
        return CurShowType;
    }

    /// <summary>
    /// The null check covers only the camera swap; the panel calls below need InitConpnent to have
    /// run.
    /// </summary>
    public override void Hide()
    {
        if (null != objLogin)
        {
            objSelcectCharacter.SetActive(false);
            objLogin.SetActive(true);
        }
        uiCreat.Hide();
        uiLogin.Hide();
        uiServer.Hide();
        uiReg.Hide();
        uiFind.Hide();
        uiEnterGame.Hide();
        uiRecommend.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                OnButtonClick(name);
                break;
            case EUIEvent.OnDoubleClick:
                break;
        }
    }

    public void OnButtonClick(string name)
    {
        switch (name)
        {
            case "btn_Fogot":
                ShowByType(5);
                break;
            case "btn_Reg":
                ShowByType(4);
                break;
            case "Btn_EnterGame":
                LoginServer();
                UnitySingleton<UIManager>.Instance.ShowServerWait(true, 4);
                break;
            // With no SDK platform this leaves to the login screen through LoginOut; otherwise it
            // quits the game connection and returns to the server list.
            case "Btn_Return":
                if (SDKManager.NoPlatform())
                {
                    LoginOut();
                }
                else
                {
                    UnitySingleton<NetManager>.Instance.GetGameNet().Quit();
                    ShowByType(1);
                }
                break;
            case "Btn_DeltRole":
                // The delete confirmation appears only when a main user ID is set; OK on message
                // 100291 in OnMessageBox sends the delete request.
                if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() != 0)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100291, this);
                }
                break;
            case "sp_server":
                UnitySingleton<NetManager>.Instance.GetGameNet().Quit();
                ShowByType(1);
                break;
            case "Btn_ReturnServerList":
                UnitySingleton<NetManager>.Instance.GetGameNet().Quit();
                ShowByType(1);
                break;
            case "Btn_Canel":
                CloseEnqueueUI();
                break;
            case "btn_RegReturn":
                ShowByType(0);
                break;
            case "btn_Account_Reg":
                ShowByType(4);
                break;

        }

    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 100291)
                {
                    stLabelDeleteCharSelectUserCmd quest = new stLabelDeleteCharSelectUserCmd();
                    quest.charid = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
                    UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(quest));
                }
                else if (index == 320012)
                {

                }
                break;
            case EBtnType.Cancel:
                if (index == 320012)
                {
                }
                break;
        }

    }

    void LoginOut()
    {
        UnitySingleton<NetManager>.Instance.Quit();
        UnitySingleton<UIManager>.Instance.ShowLogin();
    }

    /// <summary>
    /// Asks the game connection to enter with the current main user ID as charNo.
    /// </summary>
    void LoginServer()
    {
        LoginSelectUserCmd quest = new LoginSelectUserCmd();
        quest.charNo = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(quest));
    }

    /// <summary>
    /// The queue panel only appears on the login or server screens; a count of 0 shows it without
    /// the count label.
    /// </summary>
    public void ShowEnqueueNum(uint num)
    {
        if (CurShowType != 0 && CurShowType != 1)
            return;
        if (ShowEnqueue != null)
        {
            ShowEnqueue.SetActive(true);
            if (num != 0)
            {
                LabelNum.text = UnitySingleton<DataManager>.Instance.GetString(100398, num.ToString());
                LabelNum.gameObject.SetActive(true);
            }
            else
            {
                LabelNum.gameObject.SetActive(false);
            }
        }
    }

    public void CloseEnqueue()
    {
        if (ShowEnqueue != null)
            ShowEnqueue.SetActive(false);
    }

    /// <summary>
    /// Quits both the game and login connections before going back to the login screen.
    /// </summary>
    void CloseEnqueueUI()
    {
        if (ShowEnqueue != null)
            ShowEnqueue.SetActive(false);
        UnitySingleton<NetManager>.Instance.GetGameNet().Quit();
        UnitySingleton<NetManager>.Instance.GetLoginNet().Quit();
        ShowByType(0);
    }

    public void ShowChangeName(uint userid)
    {
        if (uiEnterGame != null)
            uiEnterGame.ShowChangeName(userid);
    }


    public void UpDateUserInfo(uint userid, string username)
    {
        if (uiEnterGame != null)
            uiEnterGame.UpDateUserInfo(userid, username);
    }

    public void ShowServer()
    {
        uiServer.Show();
    }

    public void ObnenixIsLogin(bool klogin, bool glogin)
    {
        uiLogin.ObnenixIsLogin(klogin, glogin);
    }

    /// <summary>
    /// An empty string hides the wait panel; any other text is set on the HelperTips under Label
    /// and the panel is shown. str must not be null, since Equals is called on it.
    /// </summary>
    public void ShowWait(string str)
    {
        if (helpertips != null)
        {
            if (str.Equals(string.Empty))
            {
                helpertips.gameObject.SetActive(false);
                return;
            }
            HelperTips ti = helpertips.FindChild("Label").GetComponent<HelperTips>();
            if (ti != null)
            {
                ti.SetTips(str);
                helpertips.gameObject.SetActive(true);
            }
        }
    }
}
