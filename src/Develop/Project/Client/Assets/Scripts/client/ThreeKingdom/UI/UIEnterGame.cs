/*
 * Role-selection screen. The bottom panel shows the selected role's level, occupation icon, name,
 * server and preview model, taken from PlayerManager's base info. The right panel lists up to
 * three roles from NetManager.UserList in fixed slots Role00–Role02, each a UserInfoItem. Clicking
 * a slot makes it the selected user, redraws the bottom panel and saves the choice locally. A
 * rename popup checks a new name and sends it, and UpDateUserInfo changes a slot's name label by
 * user id. Awake must build the slot array before Show or any click uses it.
 */
using UnityEngine;
using LOGIC;

public class UIEnterGame : UIWindow
{
    public UILabel uiLabName;
    public UILabel uiLabLv;
    public UILabel uiLabServer;
    private UnityEngine.GameObject DeltBtn;

    /// <summary>
    /// Fixed at three slots; every loop below runs to 3 and indexes this array.
    /// </summary>
    private UserInfoItem[] InfoItem = new UserInfoItem[3];
    private UISprite Occsp;
    private UIInput Inputname;
    private GameObject ChangeName;
    private bool bInit = false;

    /// <summary>
    /// Builds each slot from child "Right/Role0" + i, giving Role00–Role02, the same names _onclick
    /// switches on. Slots start with UserID 0 and hidden.
    /// </summary>
    private void Awake()
    {
        if (!bInit)
        {
            uiLabLv = transform.Find("Bottom/RoleLevel/label_lv").GetComponent<UILabel>();
            uiLabName = transform.Find("Bottom/RoleName/label_name").GetComponent<UILabel>();
            uiLabServer = transform.Find("Top/ServerInfo/labelServerName").GetComponent<UILabel>();
            DeltBtn = transform.FindChild("TopLeft/Btn_DeltRole").gameObject;
            Occsp = transform.Find("Bottom/RoleName/sprit_zhiye").GetComponent<UISprite>();
            ChangeName = transform.FindChild("Center/ChaneRoleName").gameObject;
            Inputname = ChangeName.transform.FindChild("Input").GetComponent<UIInput>();
            for (int i = 0; i < 3; i++)
            {
                InfoItem[i] = new UserInfoItem();
                InfoItem[i].UserID = 0;
                InfoItem[i].Obj = transform.FindChild("Right/Role0" + i.ToString()).gameObject;
                InfoItem[i].HeadIcon = InfoItem[i].Obj.transform.FindChild("headicon").GetComponent<UISlicedSprite>();
                InfoItem[i].NameLabel = InfoItem[i].Obj.transform.FindChild("NameLabel").GetComponent<UILabel>();
                InfoItem[i].LvAnnOcc = InfoItem[i].Obj.transform.FindChild("OccLabel").GetComponent<UILabel>();
                InfoItem[i].Check = InfoItem[i].Obj.GetComponent<UICheckbox>();
                InfoItem[i].Obj.SetActive(false);
            }
        }
        // Hides all slots, whether or not they were just built.
        for (int i = 0; i < 3; i++)
        {
            InfoItem[i].Obj.SetActive(false);
        }
    }

    /// <summary>
    /// A null info leaves every label and the model as they were.
    /// </summary>
    public void SetBaseInfo(SelectUserInfo info)
    {
        if (info == null)
        {
            return;
        }
        uiLabLv.text = "Lv." + info.Level.ToString() + "  " + UnitySingleton<DataManager>.Instance.GetOccString(info.Occupation);
        // The delete button shows only for roles below level 18, and only while a main user id is
        // set. Level 17 shows it; level 18 hides it.
        if (info.Level >= 18 || UnitySingleton<PlayerManager>.Instance.GetMainUserID() == 0)
        {
            DeltBtn.SetActive(false);
        }
        else
        {
            DeltBtn.SetActive(true);
        }
        // Occupations outside the three professions keep the previous icon.
        switch (info.Occupation)
        {
            case (int)PROFESSION.ARMOR:
                Occsp.spriteName = "Icon_0001";
                break;
            case (int)PROFESSION.HUNTER:
                Occsp.spriteName = "Icon_0002";
                break;
            case (int)PROFESSION.MAGIC:
                Occsp.spriteName = "Icon_0003";
                break;
        }
        Occsp.MakePixelPerfect();
        uiLabName.text = info.CharName;

        // Copies the appearance fields from info into a new PlayerDisplay, so the preview uses the
        // role's saved look.
        PlayerDisplay pd = new PlayerDisplay();
        pd.Sex = info.Gender;
        pd.Occupation = info.Occupation;
        pd.Head = info.nHead;
        pd.Stature = info.nStature;
        pd.Constellation = info.nConstellation;
        pd.UnWings = info.UnWings;
        pd.Wings = info.Wings;
        pd.Fashion = info.Fashion;
        pd.PetModelID = info.petModel;
        pd.PetScale = info.petScale;
        StartCoroutine(UnitySingleton<UIManager>.Instance.ShowCharacter(UnitySingleton<PlayerManager>.Instance.GetSelectEquip(), pd, CONST.SHOW_POS, false));
        string color = string.Empty;
        // The bracketed prefix is string id 100000 plus the max server id; for example, max id 3
        // reads string 100003.
        uiLabServer.text = "["+UnitySingleton<DataManager>.Instance.GetString(100000 + UnitySingleton<GameApp>.Instance.CurChoseMaxServerID)+"] " + UnitySingleton<GameApp>.Instance.CurChoseServerName;
        // Appends the state name in brackets, coloured per state; an unknown state appends
        // nothing.
        switch ((ESERVERSTATE)UnitySingleton<GameApp>.Instance.CurChoseServerState)
        {
            case ESERVERSTATE.ESERVER_CLOSE:
                color = Helper.SetColor("["+UnitySingleton<DataManager>.Instance.GetString(100011) + "]", "[808080]");
                //服务器维护中
                break;
            case ESERVERSTATE.ESERVER_GOOD:
                //服务器正常
                color = Helper.SetColor("["+UnitySingleton<DataManager>.Instance.GetString(100012)+"]", "[00ff00]");
                break;
            case ESERVERSTATE.ESERVER_IDLE:
                //服务器空闲
                color = Helper.SetColor("[" + UnitySingleton<DataManager>.Instance.GetString(100013)+"]", "[00ff00]");
                break;
            case ESERVERSTATE.ESERVER_CON://"服务器繁忙"
                color = Helper.SetColor("[" + UnitySingleton<DataManager>.Instance.GetString(100014) + "]", "[ffff00]");
                break;
            case ESERVERSTATE.ESERVER_FULL://服务器火爆
                color = Helper.SetColor("[" + UnitySingleton<DataManager>.Instance.GetString(100015) + "]", "[ff0000]");
                break;
            default:
                break;
        }

        uiLabServer.text += color;
        // Runs each time the bottom panel is filled, including on slot clicks, so the level is
        // reported on every switch.
        SDKManager.UnityToAndroid(U2SMESSAGE.LoginLog.ToString(), info.Level.ToString());
  
    }

    public override void Show()
    {
        base.Show();
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        SetBaseInfo(UnitySingleton<PlayerManager>.Instance.GetBaseInfo());
        InitRightUser();
        // Closed on each Show, so it opens only through ShowChangeName.
        ChangeName.SetActive(false);
        UnitySingleton<UIManager>.Instance.AddLoginKey(false);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _onclick(name);
                break;
        }
    }

    private void _onclick(string btnname)
    {
        switch (btnname)
        {
            // Clicking the slot already selected does nothing. Otherwise the slot becomes the
            // selected user, and K_LASTUSERID stores the server id and char id joined by "_"
            // (server 5 and char 1234 give "5_1234"). The char id is read back from GetBaseInfo
            // after the selection.
            case "Role00":      //右侧第一个角色 
                if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() != InfoItem[0].UserID)
                {                    
                    UnitySingleton<PlayerManager>.Instance.SetSelectUserInfo(InfoItem[0].userinfo);
                    SetBaseInfo(InfoItem[0].userinfo);
                    LocalSetting.SetString("K_LASTUSERID", UnitySingleton<GameApp>.Instance.CurChoseServerId + "_" + UnitySingleton<PlayerManager>.Instance.GetBaseInfo().CharID.ToString());                  
                }           
                break;
            case "Role01":      //右侧第二个角色
                if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() != InfoItem[1].UserID)
                {
                    UnitySingleton<PlayerManager>.Instance.SetSelectUserInfo(InfoItem[1].userinfo);
                    SetBaseInfo(InfoItem[1].userinfo);
                    LocalSetting.SetString("K_LASTUSERID", UnitySingleton<GameApp>.Instance.CurChoseServerId + "_" + UnitySingleton<PlayerManager>.Instance.GetBaseInfo().CharID.ToString());

                }                

                break;
            case "Role02":      //右侧第三个角色
                if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() != InfoItem[2].UserID)
                {
                    UnitySingleton<PlayerManager>.Instance.SetSelectUserInfo(InfoItem[2].userinfo);
                    SetBaseInfo(InfoItem[2].userinfo);
                    LocalSetting.SetString("K_LASTUSERID", UnitySingleton<GameApp>.Instance.CurChoseServerId + "_" + UnitySingleton<PlayerManager>.Instance.GetBaseInfo().CharID.ToString());

                }             

                break;
            case "Btn_OK":              //改名弹出界面的确认键
                CheckName();
                break;
        }
    }

    /// <summary>
    /// The length limit counts bytes in CONST.MyEncoding, not characters, so names with multi-byte
    /// characters reach it sooner. An empty name passes that test and is caught next.
    /// </summary>
    private void CheckName()
    {
        string otherName = string.Empty;
        if (CONST.MyEncoding.GetByteCount(Inputname.text) > 24)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 90024);
            return;
        }
        if (string.IsNullOrEmpty(Inputname.text))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 90025);
            return;
        }
        if (MySingleton<Helper>.Instance.CheckStrSpecial(Inputname.text) || MySingleton<Helper>.Instance.CheckWords(Inputname.text, out otherName))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 90026);
            return;
        }
        // Nothing changes locally here; slot labels change only through UpDateUserInfo.
        SelectChangeName send = new SelectChangeName();
        send.id = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
        send.name = Inputname.text;
        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(send));
    }

    // 角色改名
    public void ShowChangeName(uint userid)
    {
        // Opens the popup only for the currently selected user id; any other id is logged and
        // ignored.
        if (userid == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            ChangeName.SetActive(true);
        }
        else
        {
            Helper.LogError("角色改名选择错误 userid " + userid + "     ChooseId " + UnitySingleton<PlayerManager>.Instance.GetMainUserID().ToString());
        }
    }

    public void UpDateUserInfo(uint userid,string username)
    {
        // Only the first slot with that user id is renamed, and only its label; the stored
        // userinfo keeps its old name.
        for (int i = 0; i < 3; i++)
        {
            if (InfoItem[i].UserID == userid)
            {
                InfoItem[i].NameLabel.text = username;
                break;
            }
        }
    }

    // 初始化右侧角色信息
    private void InitRightUser()
    {
        // All slots are hidden first, so slots beyond UserList or with CharID 0 stay hidden. Those
        // slots are not refilled, so their UserID keeps any value from an earlier fill.
        for (int i = 0; i < 3; i++)
        {
            InfoItem[i].Obj.SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            if (i < UnitySingleton<NetManager>.Instance.UserList.Count && UnitySingleton<NetManager>.Instance.UserList[i].CharID > 0)
            {
                InfoItem[i].SetInfo(UnitySingleton<NetManager>.Instance.UserList[i]);
                // With a single role, the slot is filled but kept hidden.
                if (UnitySingleton<NetManager>.Instance.UserList.Count > 1)
                {
                    InfoItem[i].Obj.SetActive(true);
                }
                else//只有一个角色时界面右侧不显示
                {
                    InfoItem[i].Obj.SetActive(false);
                }
                // Checks the slot whose CharID equals the base info's CharID and unchecks the
                // others.
                if (UnitySingleton<NetManager>.Instance.UserList[i].CharID == UnitySingleton<PlayerManager>.Instance.GetBaseInfo().CharID)
                    InfoItem[i].Check.isChecked = true;
                else
                    InfoItem[i].Check.isChecked = false;
            }
        }
    }



    /// <summary>
    /// Hides the window before removing the preview model.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        UnitySingleton<UIManager>.Instance.DestroyCharacter();
    }

    //删除角色
    private void DelPlayer()
    {
        // Does nothing while no main user is set; otherwise sends a delete request for that user.
        if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() == 0)
        {
            return;
        }
        stLabelDeleteCharSelectUserCmd send = new stLabelDeleteCharSelectUserCmd();
        send.charid = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(send));
    }

    private void Update()
    {
        // Deletion is reachable here only in the editor, by pressing key 0.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha0))
            DelPlayer();
    }
}

/// <summary>
/// One right-hand slot: its widgets plus the role's id and info, filled by SetInfo.
/// </summary>
public class UserInfoItem
{
    public uint UserID;
    public SelectUserInfo userinfo;
    public UnityEngine.GameObject Obj;
    public UILabel NameLabel;
    public UILabel LvAnnOcc;
    public UISlicedSprite HeadIcon;
    public UICheckbox Check;

    public void SetInfo(SelectUserInfo info)
    {
        UserID = info.CharID;
        userinfo = info;
        NameLabel.text = info.CharName;
        // The occupation text is string id 90003 plus the occupation; for example, occupation 2
        // reads 90005.
        string str = "Lv:" + info.Level.ToString() + " " + UnitySingleton<DataManager>.Instance.GetString(90003 + info.Occupation);
        LvAnnOcc.text = str;
        HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(info.nHead);
    }
}
