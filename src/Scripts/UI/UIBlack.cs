/*
 * Shows the current player's black list as a scrolling grid of 24 reusable row widgets, filled
 * from the list held by the DataManager singleton, and lets the user add a name, delete an entry,
 * or move an entry to the friend or foe list. Show must run first: InitCompent builds the widgets
 * once, then InitData fills them and sets up the drag control. After that, OnUpdatePage,
 * UpDateInfo, AddBlack and DeletBlack redraw through ShowPage, but only while bShow is set. A row
 * click stores CurChosePlayerID and opens BtnList. The button handlers ask for confirmation with
 * CreateTip, and OnMessageBox sends the matching network request using that stored id.
 */
using UnityEngine;

public class UIBlack : UIWindow
{
    /// <summary>
    /// Rows per page handed to the drag control; InitCompent sets it to MaxItemNum / 4, which is 6.
    /// </summary>
    private int PageItemNum;

    private UIInput NameInput;
    private GameObject Blackpanel;
    private UIGrid Grid;

    /// <summary>
    /// Scroll control on the panel; it is told the total entry count and page size, and it reports
    /// page changes back through OnUpdatePage.
    /// </summary>
    private UIDragControl DrageControl;
    /// <summary>
    /// Action buttons for the chosen row; hidden until a row is clicked and hidden again by each
    /// action.
    /// </summary>
    private GameObject BtnList;

    /// <summary>
    /// Set by the first InitCompent so that the widgets are looked up and cloned only once per
    /// window object.
    /// </summary>
    private bool bInit = false;
    /// <summary>
    /// Number of row widgets cloned; the grid never shows more entries than this at once.
    /// </summary>
    private int MaxItemNum = 24;

    /// <summary>
    /// Id of the row last clicked; 0 means none. Reset by Show and Hide, and read by the button and
    /// confirmation handlers.
    /// </summary>
    private uint CurChosePlayerID;
    /// <summary>
    /// Index in the DataManager black list of the entry drawn in the first row.
    /// </summary>
    private int BlackShowIndex;

    private GameObject ObjItem;
    /// <summary>
    /// True between Show and Hide; the public refresh methods do nothing while it is false.
    /// </summary>
    private bool bShow = false;

    /// <summary>
    /// Row widgets in grid order, where position i matches the clone named Frend_Item plus the
    /// two-digit form of i.
    /// </summary>
    System.Collections.Generic.List<FriendItem> BlackList = new System.Collections.Generic.List<FriendItem>();



    /// <summary>
    /// On later calls it only clears the input and hides the buttons. The first call finds the
    /// child widgets and clones the row template MaxItemNum times.
    /// </summary>
    private void InitCompent()
    {
        CurChosePlayerID = 0;
        BlackShowIndex = 0;
        if (bInit)
        {
            NameInput.text = string.Empty;
            BtnList.SetActive(false);
            return;
        }
        bInit = true;


        NameInput = this.transform.FindChild("NameInput").GetComponent<UIInput>();

        Blackpanel = this.transform.FindChild("BlackPanel").gameObject;
        DrageControl = Blackpanel.GetComponent<UIDragControl>();
        Grid = Blackpanel.transform.FindChild("Grid").GetComponent<UIGrid>();
        // With MaxItemNum 24 this gives 6.
        PageItemNum = MaxItemNum / 4;

        BtnList = this.transform.FindChild("BtnList").gameObject;
        BtnList.SetActive(false);

        // Template row; it is cloned and then disabled so that only the clones appear in the grid.
        ObjItem = Grid.transform.FindChild("Frend_Item").gameObject;

        for (int i = 0; i < MaxItemNum; i++)
        {
            GameObject clone = GameObject.Instantiate(ObjItem) as GameObject;
            clone.transform.parent = Grid.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            // The numeric suffix is what _Onlick parses back into a BlackList index, so the name
            // format and the list order must stay in step.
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

            BlackList.Add(tem);
        }
        // Hidden after cloning, because the clones are made from it while it is still active.
        ObjItem.SetActive(false);
        
    }

    /// <summary>
    /// Only clicks are handled; every other event type is ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
            {
                _Onlick(name);
                break;
            }
        }
    }

    /// <summary>
    /// Fills the rows from the start of the DataManager black list and sets up the drag control for
    /// the full count. When the data has fewer entries than there are rows, the spare rows are
    /// hidden. When it has more, only the first MaxItemNum entries are drawn and the rest are
    /// reached through paging.
    /// </summary>
    void InitData()
    {
        BlackShowIndex = 0;
        if (BlackList.Count >= UnitySingleton<DataManager>.Instance.BlackList.Count)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.BlackList.Count; i++)
            {
                // 初始化界面
                BlackList[i].Check.isChecked = false;
                BlackList[i].Check.gameObject.SetActive(true);

                // 赋值
                BlackList[i].playerid = UnitySingleton<DataManager>.Instance.BlackList[i].id;
                // The camp icon is only shown for a positive camp; for camp 1 the sprite name is
                // "Icon_00" + 17, that is "Icon_0017".
                if (UnitySingleton<DataManager>.Instance.BlackList[i].camp > 0)
                {
                    BlackList[i].CampIcon.spriteName = "Icon_00" + (16 + UnitySingleton<DataManager>.Instance.BlackList[i].camp).ToString();
                    BlackList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    BlackList[i].CampIcon.gameObject.SetActive(false);
                }

                BlackList[i].HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)UnitySingleton<DataManager>.Instance.BlackList[i].headid);
                BlackList[i].NameLabel.text = UnitySingleton<DataManager>.Instance.BlackList[i].szName;
                BlackList[i].LevelLabel.text = "LV." + UnitySingleton<DataManager>.Instance.BlackList[i].level;
                BlackList[i].OccLabel.text = UnitySingleton<DataManager>.Instance.GetOccString((byte)UnitySingleton<DataManager>.Instance.BlackList[i].occupation);
                if (UnitySingleton<DataManager>.Instance.BlackList[i].bLine != 0)
                {
                    BlackList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100156);
                    // SetColor uses the same index i, so it tints the row that was just filled.
                    SetColor(i, true);
                }
                else
                {
                    BlackList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100157);
                    SetColor(i, false);
                }

            }
            // 隐藏
            for (int i = UnitySingleton<DataManager>.Instance.BlackList.Count; i < BlackList.Count; ++i)
            {
                // Rows past the end of the data are hidden, so an empty black list leaves every
                // row hidden.
                BlackList[i].Check.gameObject.SetActive(false);
            }
        }
        else if (BlackList.Count < UnitySingleton<DataManager>.Instance.BlackList.Count)
        {
            // More entries than rows: every row gets filled and none are hidden.
            for (int i = 0; i < BlackList.Count; i++)
            {
                // 初始化界面
                BlackList[i].Check.isChecked = false;
                BlackList[i].Check.gameObject.SetActive(true);

                // 赋值
                BlackList[i].playerid = UnitySingleton<DataManager>.Instance.BlackList[i].id;
                if (UnitySingleton<DataManager>.Instance.BlackList[i].camp > 0)
                {
                    BlackList[i].CampIcon.spriteName = "Icon_00" + (16 + UnitySingleton<DataManager>.Instance.BlackList[i].camp).ToString();
                    BlackList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    BlackList[i].CampIcon.gameObject.SetActive(false);
                }

                BlackList[i].HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)UnitySingleton<DataManager>.Instance.BlackList[i].headid);
                BlackList[i].NameLabel.text = UnitySingleton<DataManager>.Instance.BlackList[i].szName;
                BlackList[i].LevelLabel.text = "LV." + UnitySingleton<DataManager>.Instance.BlackList[i].level;
                BlackList[i].OccLabel.text = UnitySingleton<DataManager>.Instance.GetOccString((byte)UnitySingleton<DataManager>.Instance.BlackList[i].occupation);
                if (UnitySingleton<DataManager>.Instance.BlackList[i].bLine != 0)
                {
                    BlackList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100156);
                    SetColor(i, true);
                }
                else
                {
                    BlackList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100157);
                    SetColor(i, false);
                }

            }
        }
        // The grid lays its children out again on its next update, after rows have been shown or
        // hidden.
        Grid.repositionNow = true;
        // Sets the total entry count and a page size of 6, starting at 0, so that paging covers
        // the whole list and not only the visible rows.
        DrageControl.Init(UnitySingleton<DataManager>.Instance.BlackList.Count, PageItemNum, 0);
        DrageControl.ReSetItem();
    }


    // 界面回调
    void _Onlick(string name)
    {
        // Any name containing the row prefix is treated as a row click; "Frend_Item07" leaves
        // "07", which parses to 7.
        if (name.IndexOf("Frend_Item") != -1)     // 选中回调
        {
            int index = 0;
            string str = name.Replace("Frend_Item", string.Empty);
            // The template's own name leaves an empty string, which fails to parse, so the click
            // is ignored.
            if (int.TryParse(str, out index))
            {
                CurChosePlayerID = BlackList[index].playerid;
                BtnList.SetActive(true);
            }

            return;
        }

        switch (name)
        {
            case "Btn_Add":
                {
                    // An empty input does nothing here. Names longer than 12 characters only show
                    // a tip and send nothing.
                    if (!NameInput.text.Equals(string.Empty))
                    {
                        if (NameInput.text.Length > 12)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110345));
                            return;
                        }
                        // Type 2 is the same type used when deleting from this list in
                        // OnMessageBox.
                        MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                        msg.nType = 2;
                        msg.szName = NameInput.text;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    break;
                }
            case "Btn_AddFrend":
                {
                    BtnList.SetActive(false);
                    // Each action asks for confirmation first. The second argument of CreateTip
                    // comes back as the index in OnMessageBox, where 1, 2 and 3 select the request
                    // that is sent.
                    FriendInfo info = UnitySingleton<DataManager>.Instance.GetBlack(CurChosePlayerID);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 2, UnitySingleton<DataManager>.Instance.GetString(100193, info.szName), this);
                    break;
                }
            case "Btn_BeFoe":
                {
                    BtnList.SetActive(false);
                    FriendInfo info = UnitySingleton<DataManager>.Instance.GetBlack(CurChosePlayerID);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 3, UnitySingleton<DataManager>.Instance.GetString(110318, info.szName), this);
                    break;
                }
            case "Btn_Delete":
                {
                    BtnList.SetActive(false);
                    FriendInfo info = UnitySingleton<DataManager>.Instance.GetBlack(CurChosePlayerID);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(100322, info.szName), this);
                    break;
                }
            case "Btn_CloseBtn":
                {
                    BtnList.SetActive(false);
                    break;
                }
        }
    }

    // 消息确认回调
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Only OK is handled. The request uses CurChosePlayerID, so it acts on the row chosen
        // before the dialog opened.
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    if (index == 1)        // 删除
                    {
                        MSGC2S_NRELATION_DEL msg = new MSGC2S_NRELATION_DEL();
                        msg.nType = 2;
                        msg.id = CurChosePlayerID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else if (index == 2)    // 移除黑名单，添加到好友
                    {
                        // Type 1 is requested with the entry's name, looked up by id, and the send
                        // is skipped if the id is no longer in the black list.
                        MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                        msg.nType = 1;
                        FriendInfo info = UnitySingleton<DataManager>.Instance.GetBlack(CurChosePlayerID);
                        if (info == null)
                            break;
                        msg.szName = info.szName;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else if (index == 3)    // 移除黑名单，添加到仇敌
                    {
                        // Same as the index 2 case, but with type 3.
                        MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                        msg.nType = 3;
                        FriendInfo info = UnitySingleton<DataManager>.Instance.GetBlack(CurChosePlayerID);
                        if (info == null)
                            break;
                        msg.szName = info.szName;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// The window is activated before the widgets are looked up and filled, and bShow is set last,
    /// so refresh calls before this point do nothing.
    /// </summary>
    public override void Show()
    {
        base.gameObject.SetActive(true);
        CurChosePlayerID = 0;
        InitCompent();
        InitData();
        bShow = true;
    }

    /// <summary>
    /// Clears the selection so that a later Show starts with no row chosen.
    /// </summary>
    public override void Hide()
    {
        bShow = false;
        CurChosePlayerID = 0;
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws from the current start index without moving it, for when entry data changes but the
    /// count stays the same.
    /// </summary>
    public void UpDateInfo()
    {
        if (bShow)
        {
            ShowPage(BlackShowIndex);
        }
    }

    /// <summary>
    /// After a removal, the start index moves back one when it is above 0, and the drag control's
    /// count is lowered by one. At 0 the rows are only redrawn.
    /// </summary>
    public void DeletBlack()
    {
        if (bShow)
        {
            if (BlackShowIndex > 0)
            {
                --BlackShowIndex;
                DrageControl.OnUpdateCount(-1);
            }
            ShowPage(BlackShowIndex);
        }
    }

    /// <summary>
    /// Raises the drag control's count by one and redraws from the current start index. Then the
    /// grid is laid out again, because a newly filled row may have been hidden before.
    /// </summary>
    public void AddBlack()
    {
        if (bShow)
        {
            DrageControl.OnUpdateCount(1);
            ShowPage(BlackShowIndex);
            Grid.repositionNow = true;
        }
    }
    /// <summary>
    /// The drag control passes the data index of the first visible entry, and it becomes the new
    /// start.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        if (bShow)
        {
            ShowPage(index);
        }
    }


    /// <summary>
    /// Draws entries from index onward into rows 0 to MaxItemNum - 1, and hides the rows that run
    /// past the end of the data. For example, index 3 with 10 entries fills rows 0 to 6 with
    /// entries 3 to 9 and hides rows 7 to 23.
    /// </summary>
    void ShowPage(int index)
    {
        BlackShowIndex = index;

        for (int i = 0; i < MaxItemNum; i++)
        {
            if (index < UnitySingleton<DataManager>.Instance.BlackList.Count)
            {
                BlackList[i].Check.isChecked = false;
                BlackList[i].Check.gameObject.SetActive(true);

                BlackList[i].playerid = UnitySingleton<DataManager>.Instance.BlackList[index].id;

                // Keeps the highlight on the chosen player across page changes, because rows are
                // matched by id and not by position.
                if (UnitySingleton<DataManager>.Instance.BlackList[index].id == CurChosePlayerID)
                {
                    BlackList[i].Check.isChecked = true;
                }
                if (UnitySingleton<DataManager>.Instance.BlackList[index].camp > 0)
                {
                    BlackList[i].CampIcon.spriteName = "Icon_00" + (16 + UnitySingleton<DataManager>.Instance.BlackList[index].camp).ToString();
                    BlackList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    BlackList[i].CampIcon.gameObject.SetActive(false);
                }

                BlackList[i].HeadIcon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)UnitySingleton<DataManager>.Instance.BlackList[index].headid);
                BlackList[i].NameLabel.text = UnitySingleton<DataManager>.Instance.BlackList[index].szName;
                BlackList[i].LevelLabel.text = "LV." + UnitySingleton<DataManager>.Instance.BlackList[index].level;
                BlackList[i].OccLabel.text = UnitySingleton<DataManager>.Instance.GetOccString((byte)UnitySingleton<DataManager>.Instance.BlackList[index].occupation);
                if (UnitySingleton<DataManager>.Instance.BlackList[index].bLine != 0)
                {
                    BlackList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100156);
                    SetColor(i, true);
                }
                else
                {
                    BlackList[i].LineLabel.text = UnitySingleton<DataManager>.Instance.GetString(100157);
                    SetColor(i, false);
                }
                // Moves to the next entry only when a row was filled, so once index passes the end
                // it stays there.
                index++;
            }
            else
            {
                BlackList[i].Check.gameObject.SetActive(false);
            }
        }
        // Lets the drag control refresh its rows after their content and visibility have changed.
        DrageControl.ReSetItem();
    }

    /// <summary>
    /// Tints every part of one row white when true and grey when false. Callers pass true when
    /// bLine is not 0.
    /// </summary>
    void SetColor(int index, bool bColor)
    {
        Color col = Color.white;
        if (!bColor)
            col = Color.grey;

        // An index outside the row list is ignored.
        if (index < BlackList.Count)
        {
            BlackList[index].CampIcon.color = col;
            BlackList[index].LevelLabel.color = col;
            BlackList[index].NameLabel.color = col;
            BlackList[index].OccLabel.color = col;
            BlackList[index].HeadIcon.color = col;
            BlackList[index].LineLabel.color = col;
        }
    }

}
