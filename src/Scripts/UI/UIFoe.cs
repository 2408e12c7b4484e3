/*
 * Shows the current player's foe list in a paged grid of 24 reusable rows, filled from the
 * DataManager singleton, and for online foes it shows a map name in place of the generic online
 * text. Show reads a locally stored flag, builds the rows once with InitCompent, then fills them
 * and sets up the drag control with InitData. Later redraws go through ShowPage, and only while
 * bShow is set. A row click stores CurChosePlayerID and opens the action buttons. Delete confirms
 * through OnMessageBox. Avenge checks the foe's state, the current scene and the map, and then
 * either asks for confirmation through OnCheckMessageTips or sends the move request at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFoe : UIWindow
{
    /// <summary>
    /// Rows per page for the drag control; set to MaxItemNum / 4, which is 6.
    /// </summary>
    private int PageItemNum;

    private UIInput NameInput;
    private GameObject Foepanel;
    private UIGrid Grid;

    /// <summary>
    /// When true, Avenge sends its request without the check dialog. It is loaded from the
    /// "K_FoeAvenge" setting in Show and set when the user ticks the box in that dialog.
    /// </summary>
    private bool checkFoeGem = false;
    private UIDragControl DrageControl;
    private GameObject BtnList;

    /// <summary>
    /// Makes the widget lookup and cloning in InitCompent happen only once.
    /// </summary>
    private bool bInit = false;
    private int MaxItemNum = 24;

    /// <summary>
    /// Id of the last clicked row; 0 when nothing is chosen. Used by every button and dialog
    /// handler.
    /// </summary>
    private uint CurChosePlayerID;
    /// <summary>
    /// Data index in the DataManager foe list that is shown in the first row.
    /// </summary>
    private int FoeShowIndex;

    private GameObject ObjItem;
    /// <summary>
    /// Gates the public refresh methods so they do nothing while the window is hidden.
    /// </summary>
    private bool bShow = false;

    /// <summary>
    /// Row widgets in grid order; position i is the clone whose name ends in the two-digit form of
    /// i.
    /// </summary>
    System.Collections.Generic.List<FriendItem> FoeList = new System.Collections.Generic.List<FriendItem>();


    /// <summary>
    /// Later calls only clear the input, hide the buttons and reset the selection and start index.
    /// The first call finds the widgets and clones the row template MaxItemNum times.
    /// </summary>
    private void InitCompent()
    {
        CurChosePlayerID = 0;
        FoeShowIndex = 0;
        if (bInit)
        {
            NameInput.text = string.Empty;
            BtnList.SetActive(false);
            return;
        }
        bInit = true;

        NameInput = this.transform.FindChild("NameInput").GetComponent<UIInput>();
        Foepanel = this.transform.FindChild("FoePanel").gameObject;
        DrageControl = Foepanel.GetComponent<UIDragControl>();
        Grid = Foepanel.transform.FindChild("Grid").GetComponent<UIGrid>();
        PageItemNum = MaxItemNum / 4;

        BtnList = this.transform.FindChild("BtnList").gameObject;
        BtnList.SetActive(false);

        // Template row; it is cloned and then disabled so that only the clones show in the grid.
        ObjItem = Grid.transform.FindChild("Frend_Item").gameObject;

        for (int i = 0; i < MaxItemNum; i++)
        {
            GameObject clone = GameObject.Instantiate(ObjItem) as GameObject;
            clone.transform.parent = Grid.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            // _Onlick parses this suffix back to an index into FoeList, so the name and the list
            // order must agree.
            clone.name = "Frend_Item" + Helper.IntToString(i, 2);

            FriendItem tem = new FriendItem();
            tem.Check = clone.GetComponent<UICheckbox>();
            tem.playerid = 0;
            tem.CampIcon = clone.transform.FindChild("CampIocn").GetComponent<UISlicedSprite>();
            tem.HeadIcon = clone.transform.FindChild("headicon").GetComponent<UISlicedSprite>();
            tem.NameLabel = clone.transform.FindChild("NameLbabel").GetComponent<UILabel>();
            tem.LevelLabel = clone.transform.FindChild("LevelLbabel").GetComponent<UILabel>();
            tem.LineLabel = clone.transform.FindChild("StateLbabel").GetComponent<UILabel>();
            tem.OccLabel = clone.transform.FindChild("OccLbabel").GetComponent<UILabel>();

            FoeList.Add(tem);
        }
        ObjItem.SetActive(false);
    }
    /// <summary>
    /// Only click events are passed on; every other type is ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _Onlick(name);
                }
                break;
        }
    }

    /// <summary>
    /// Fills rows from the start of the foe data and sets up the drag control for the full count.
    /// Spare rows are hidden when the data is shorter than MaxItemNum. When the data is longer,
    /// only the first MaxItemNum entries are drawn and paging reaches the rest.
    /// </summary>
    void InitData()
    {
        DataManager Mgr = UnitySingleton<DataManager>.Instance;
        FoeShowIndex = 0;
        if (FoeList.Count >= Mgr.FoeList.Count)
        {
            for (int i = 0; i < Mgr.FoeList.Count; i++)
            {
                // 初始化界面
                FriendInfo tem = Mgr.FoeList[i];
                FoeList[i].Check.isChecked = false;
                FoeList[i].Check.gameObject.SetActive(true);

                // 赋值
                FoeList[i].playerid = tem.id;
                // Only a positive camp shows the icon; camp 2 gives the sprite name "Icon_0018".
                if (Mgr.FoeList[i].camp > 0)
                {
                    FoeList[i].CampIcon.spriteName = "Icon_00" + (16 + tem.camp).ToString();
                    FoeList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    FoeList[i].CampIcon.gameObject.SetActive(false);
                }

                FoeList[i].HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)tem.headid);
                FoeList[i].NameLabel.text = tem.szName;
                FoeList[i].LevelLabel.text = "LV." + tem.level;
                FoeList[i].OccLabel.text = Mgr.GetOccString((byte)tem.occupation);
                // For an online foe with a mapid above 1, the localized map name is shown. If that
                // name is empty, or mapid is 0 or 1, the generic online text is used. Offline foes
                // get the offline text and a grey tint.
                if (tem.bLine != 0)
                {
                    if (tem.mapid > 1)
                    {
                        string MapName = Mgr.GetString(UnitySingleton<SceneManager>.Instance.GetMapName((int)tem.mapid));
                        if (!MapName.Equals(string.Empty))
                        {
                            FoeList[i].LineLabel.text = MapName;
                        }
                        else
                        {
                            FoeList[i].LineLabel.text = Mgr.GetString(100156);
                        }
                    }
                    else
                    {
                        FoeList[i].LineLabel.text = Mgr.GetString(100156);
                    }
                    SetColor(i, true);
                }
                else
                {
                    FoeList[i].LineLabel.text = Mgr.GetString(100157);
                    SetColor(i, false);
                }
            }
            // 隐藏
            for (int i = Mgr.FoeList.Count; i < FoeList.Count; ++i)
            {
                FoeList[i].Check.gameObject.SetActive(false);
            }
        }
        else if (FoeList.Count < Mgr.FoeList.Count)
        {
            // More entries than rows: all rows get filled and none are hidden.
            for (int i = 0; i < FoeList.Count; i++)
            {
                // 初始化界面
                FriendInfo tem = Mgr.FoeList[i];
                FoeList[i].Check.isChecked = false;
                FoeList[i].Check.gameObject.SetActive(true);

                // 赋值
                FoeList[i].playerid = tem.id;
                if (tem.camp > 0)
                {
                    FoeList[i].CampIcon.spriteName = "Icon_00" + (16 + tem.camp).ToString();
                    FoeList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    FoeList[i].CampIcon.gameObject.SetActive(false);
                }

                FoeList[i].HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)tem.headid);
                FoeList[i].NameLabel.text = tem.szName;
                FoeList[i].LevelLabel.text = "LV." + tem.level;
                FoeList[i].OccLabel.text = Mgr.GetOccString((byte)tem.occupation);
                if (tem.bLine != 0)
                {
                    if (tem.mapid > 1)
                    {
                        string MapName = Mgr.GetString(UnitySingleton<SceneManager>.Instance.GetMapName((int)tem.mapid));
                        if (!MapName.Equals(string.Empty))
                        {
                            FoeList[i].LineLabel.text = MapName;
                        }
                        else
                        {
                            FoeList[i].LineLabel.text = Mgr.GetString(100156);
                        }
                    }
                    else
                    {
                        FoeList[i].LineLabel.text = Mgr.GetString(100156);
                    }
                    SetColor(i, true);
                }
                else
                {
                    FoeList[i].LineLabel.text = Mgr.GetString(100157);
                    SetColor(i, false);
                }
            }
        }
        // Lays the grid out again after rows have been shown or hidden.
        Grid.repositionNow = true;
        // Paging uses the full foe count with a page size of 6, starting at 0.
        DrageControl.Init(UnitySingleton<DataManager>.Instance.FoeList.Count, PageItemNum, 0);
        DrageControl.ReSetItem();
    }


    // 界面回调
    void _Onlick(string name)
    {
        DataManager Mgr = UnitySingleton<DataManager>.Instance;
        // A click on a row: "Frend_Item12" leaves "12", so row 12 is chosen. The template's bare
        // name leaves an empty string, fails to parse and is ignored.
        if (name.IndexOf("Frend_Item") != -1)     // 选中回调
        {
            int index = 0;
            string str = name.Replace("Frend_Item", string.Empty);
            if (int.TryParse(str, out index))
            {
                CurChosePlayerID = FoeList[index].playerid;
                BtnList.SetActive(true);
            }
            return;
        }

        switch (name)
        {
            case "Btn_CheckInfo":
                {
                    // Asks for the role details of the chosen player.
                    UnitySingleton<NetManager>.Instance.CheckRoleInfo(CurChosePlayerID);
                    BtnList.SetActive(false);
                    break;
                }
            case "Btn_Add":
                {
                    // An empty input shows a tip, and a name over 12 characters shows another;
                    // neither sends anything. A valid name is sent with type 3, the same type used
                    // for deletes in OnMessageBox, and the input is then cleared.
                    if (!NameInput.text.Equals(string.Empty))
                    {
                        if (NameInput.text.Length > 12)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, Mgr.GetString(110345));
                            return;
                        }
                        MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                        msg.nType = 3;
                        msg.szName = NameInput.text;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        NameInput.text = string.Empty;
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, Mgr.GetString(192618));
                    }
                    break;
                }
            case "Btn_Delete":
                {
                    BtnList.SetActive(false);
                    // Deletion is confirmed first; index 1 comes back through OnMessageBox. The
                    // foe is looked up by the chosen id to put its name in the prompt.
                    FriendInfo info = UnitySingleton<DataManager>.Instance.GetFoe(CurChosePlayerID);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(115364, info.szName), this);
                    break;
                }
            case "Btn_CloseBtn":
                {
                    BtnList.SetActive(false);
                    break;
                }
            case "Btn_Avenge":
                {
                    // Avenge is only tried for a foe that is still in the list and has bLine equal
                    // to 1; otherwise a tip is shown.
                    FriendInfo info = UnitySingleton<DataManager>.Instance.GetFoe(CurChosePlayerID);
                    if (info != null && info.bLine == 1)
                    {
                        // Outside a scene of type Normal, only a tip is shown and nothing is sent.
                        if ((ESceneType)UnitySingleton<SceneManager>.Instance.CurSceneType != ESceneType.Normal)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, Mgr.GetString(115367));
                            BtnList.SetActive(false);
                            break;
                        }
                        // For mapid 1501 or any mapid of 2000 or more, only a tip is shown and no
                        // move is requested.
                        if (info.mapid >= 2000 || info.mapid == 1501)
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(true, 115365);
                        }
                        else
                        {
                            // Without the stored flag, a check dialog of type 10 asks first and
                            // OnCheckMessageTips sends the request. With the flag set, the request
                            // is sent here.
                            if (checkFoeGem == false)
                            {
                                UnitySingleton<UIManager>.Instance.CreatCheckTips(10, UnitySingleton<DataManager>.Instance.GetString(115366), this);
                            }
                            else
                            {
                                MSGC2S_NRELATION_REVENGEMOVE msg = new MSGC2S_NRELATION_REVENGEMOVE();
                                msg.id = CurChosePlayerID;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                            }
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, Mgr.GetString(115368));
                    }
                    // The button list closes on every Avenge path except the scene check, which
                    // closes it before its early break.
                    BtnList.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Handles the answer to the type 10 check dialog opened by Avenge; only OK on that type does
    /// anything.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        switch (type)
        {
            case 10:
                {
                    switch (btnType)
                    {
                        case EBtnType.OK:       // 确认
                            {
                                // A ticked box is saved for this window and in the "K_FoeAvenge"
                                // setting, so the next Show skips the dialog.
                                if (bCheck)
                                {
                                    checkFoeGem = true;
                                    LocalSetting.SetOnlineSetting("K_FoeAvenge", 1);
                                }
                                // The move request is sent on OK whether or not the box was
                                // ticked.
                                MSGC2S_NRELATION_REVENGEMOVE msg = new MSGC2S_NRELATION_REVENGEMOVE();
                                msg.id = CurChosePlayerID;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                                break;
                            }
                    }
                }
                break;
        }
    }

    // 消息确认回调
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Only OK is handled. The index is the number that _Onlick passed to CreateTip, and the
        // request uses the stored CurChosePlayerID.
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    switch (index)
                    {
                        // Removes the chosen foe using type 3, the same type Btn_Add uses for this
                        // list.
                        case 1:
                            {
                                MSGC2S_NRELATION_DEL msg = new MSGC2S_NRELATION_DEL();
                                msg.nType = 3;
                                msg.id = CurChosePlayerID;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                            }
                            break;
                        // Cases 2 and 3 look up the foe by id and send nothing if it is gone; no
                        // button in this window opens a dialog with these indexes.
                        case 2:
                            {
                                MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                                msg.nType = 1;
                                FriendInfo info = UnitySingleton<DataManager>.Instance.GetFoe(CurChosePlayerID);
                                if (info != null)
                                {
                                    msg.szName = info.szName;
                                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                                }
                            }
                            break;
                        case 3:
                            {
                                MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                                msg.nType = 3;
                                FriendInfo info = UnitySingleton<DataManager>.Instance.GetFoe(CurChosePlayerID);
                                if (info != null)
                                {
                                    msg.szName = info.szName;
                                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                                }
                            }
                            break;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// The window is activated, the avenge flag is loaded, the rows are built and then filled, and
    /// bShow is set last.
    /// </summary>
    public override void Show()
    {
        base.gameObject.SetActive(true);
        // Any stored value other than 1 clears the flag.
        if (LocalSetting.GetOnlineSetting("K_FoeAvenge") == 1)
        {
            checkFoeGem = true;
        }
        else
        {
            checkFoeGem = false;
        }
        CurChosePlayerID = 0;
        InitCompent();
        InitData();
        bShow = true;
    }

    /// <summary>
    /// Clears the selection and stops the refresh methods until the next Show.
    /// </summary>
    public override void Hide()
    {
        bShow = false;
        CurChosePlayerID = 0;
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws from the current start index, for when entry data changes but the count does not.
    /// </summary>
    public void UpDateInfo()
    {
        if (bShow)
        {
            ShowPage(FoeShowIndex);
        }
    }

    /// <summary>
    /// After a removal, the start index and the drag control's count drop by one only when the
    /// index is above 0. In every case the rows are redrawn from the current start.
    /// </summary>
    public void DeletFoe()
    {
        if (bShow)
        {
            if (FoeShowIndex > 0)
            {
                --FoeShowIndex;
                DrageControl.OnUpdateCount(-1);
            }
            ShowPage(FoeShowIndex);
        }
    }

    /// <summary>
    /// Raises the drag control's count by one, redraws from the current start, and lays the grid
    /// out again so that a row that was hidden can appear.
    /// </summary>
    public void AddFoe()
    {
        if (bShow)
        {
            DrageControl.OnUpdateCount(1);
            ShowPage(FoeShowIndex);
            Grid.repositionNow = true;
        }
    }
    /// <summary>
    /// Receives the first visible data index from the drag control and redraws from it.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        if (bShow)
        {
            ShowPage(index);
        }
    }


    /// <summary>
    /// Draws entries from index onward into the rows in order, and hides the rows past the end of
    /// the data. For example, index 20 with 22 entries fills rows 0 and 1 and hides rows 2 to 23.
    /// </summary>
    void ShowPage(int index)
    {
        FoeShowIndex = index;

        for (int i = 0; i < MaxItemNum; i++)
        {
            if (index < UnitySingleton<DataManager>.Instance.FoeList.Count)
            {
                FriendInfo tem = UnitySingleton<DataManager>.Instance.FoeList[index];
                FoeList[i].Check.isChecked = false;
                FoeList[i].Check.gameObject.SetActive(true);

                FoeList[i].playerid = tem.id;

                // Keeps the chosen player checked across pages, because rows are matched by id and
                // not by position.
                if (tem.id == CurChosePlayerID)
                {
                    FoeList[i].Check.isChecked = true;
                }
                if (tem.camp > 0)
                {
                    FoeList[i].CampIcon.spriteName = "Icon_00" + (16 + tem.camp).ToString();
                    FoeList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    FoeList[i].CampIcon.gameObject.SetActive(false);
                }

                FoeList[i].HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)tem.headid);
                FoeList[i].NameLabel.text = tem.szName;
                FoeList[i].LevelLabel.text = "LV." + tem.level;
                FoeList[i].OccLabel.text = UnitySingleton<DataManager>.Instance.GetOccString((byte)tem.occupation);
                if (tem.bLine != 0)
                {
                    // Online foes on a map above 1 show the map name, with the generic online text
                    // used when that name is empty.
                    if (tem.mapid > 1)
                    {
                        string MapName = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<SceneManager>.Instance.GetMapName((int)tem.mapid));
                        if (!MapName.Equals(string.Empty))
                        {
                            FoeList[i].LineLabel.text = MapName;
                        }
                        else
                        {
                            FoeList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100156);
                        }
                    }
                    else
                    {
                        FoeList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100156);
                    }
                    SetColor(i, true);
                }
                else
                {
                    FoeList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100157);
                    SetColor(i, false);
                }
                // Advances only after a row is filled, so once the data runs out every later row
                // is hidden.
                index++;
            }
            else
            {
                FoeList[i].Check.gameObject.SetActive(false);
            }
        }
        // Lets the drag control refresh its rows after their content and visibility have changed.
        DrageControl.ReSetItem();
    }

    /// <summary>
    /// Tints every part of a row white when true and grey when false. Callers pass true for foes
    /// whose bLine is not 0.
    /// </summary>
    void SetColor(int index, bool bColor)
    {
        Color col = Color.white;
        if (!bColor)
            col = Color.grey;
        // An index outside the row list leaves every row as it is.
        if (index < FoeList.Count)
        {
            FoeList[index].CampIcon.color = col;
            FoeList[index].LevelLabel.color = col;
            FoeList[index].NameLabel.color = col;
            FoeList[index].OccLabel.color = col;
            FoeList[index].HeadIcon.color = col;
            FoeList[index].LineLabel.color = col;
        }
    }
}
