/*
 * Two friend-list windows that recycle a fixed pool of cloned row cells: UIFriend shows the game's
 * own friends held by DataManager, and UIKFriend shows social-platform friends supplied by
 * SDKManager. Show must run first, since it calls InitCompent to build the cells once, then
 * SetData to fill ShowList and InitData to draw the first rows and set up the drag control. After
 * that, OnUpdatePage and the UpDateInfo, DeletFrend and AddFrend hooks redraw the cells from an
 * entry offset, and they only act while bShow is set. In UIFriend, clicking a row stores its
 * player id, and the action buttons use that id. Those actions either send a network message
 * straight away or open a confirmation tip, and the tip's answer comes back through OnMessageBox
 * or OnCheckMessageTips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// Window for the game's own friend list: a name box for adding friends, an online-only filter, a
/// pool of 24 row cells, and a popup action menu (BtnList) for the selected friend.
/// </summary>
public class UIFriend : UIWindow
{
    /// <summary>
    /// Size of the cell pool, 6 * 4 = 24; ShowPage can fill at most this many rows at once.
    /// </summary>
    private const int MaxItemNum = 6 * 4;
    /// <summary>
    /// Set to MaxItemNum / 4 = 6 in InitCompent and passed to the drag control as its per-page
    /// count.
    /// </summary>
    private int PageItemNum;

    private UIInput    NameInput;
    private UILabel    NumLabel;
    private GameObject Friendpanel;
    private UIGrid    Grid;
    private UICheckbox CheckLine;

    /// <summary>
    /// When true, SetData keeps only friends whose bLine is non-zero; Show restores it from hotkey
    /// slot 13 and the Checkline click changes it.
    /// </summary>
    private bool   bShowLine = false;
    /// <summary>
    /// When true, Btn_Help sends the move request without asking first; it is loaded from the local
    /// setting K_FriendAvenge in Show and set by OnCheckMessageTips.
    /// </summary>
    private bool   checkFriendGem = false;

    private UIDragControl DrageControl;

    private GameObject BtnList;
    /// <summary>
    /// One FriendItem per cloned cell, in the same order as the clone names, so the number parsed
    /// from a clicked cell name indexes straight into this list.
    /// </summary>
    private List< FriendItem > FriendList = new List< FriendItem >();

    private bool bInit = false;

    /// <summary>
    /// Player id of the row last clicked; every action button and OnMessageBox branch works on this
    /// id, and Show, Hide and InitCompent reset it to 0.
    /// </summary>
    private uint CurChosePlayerID = 0;
    /// <summary>
    /// Index into ShowList of the entry drawn in cell 0; DeletFrend and UpDateInfo redraw from it.
    /// </summary>
    private int FriendShowIndex = 0;

    private TweenAlpha                   DescObj;
    /// <summary>
    /// Filtered working copy of the friend list, rebuilt by SetData; entries removed here never
    /// touch DataManager's own list.
    /// </summary>
    private List<FriendInfo>        ShowList = new List< FriendInfo >();

    private GameObject ObjItem;
    private bool       bShow = false;

    /// <summary>
    /// The cell pool is built only on the first call, guarded by bInit. Every call clears the name
    /// box, closes the action menu, clears the selection and page offset, and shows the empty-list
    /// hint when DataManager has no friends.
    /// </summary>
    private void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            NameInput = transform.FindChild("NameInput").GetComponent< UIInput >();
            NumLabel = transform.FindChild("NumLabel").GetComponent< UILabel >();
            Friendpanel = transform.FindChild("FrendPanel").gameObject;
            DrageControl = Friendpanel.GetComponent< UIDragControl >();
            Grid = Friendpanel.transform.FindChild("Grid").GetComponent< UIGrid >();
            CheckLine = transform.FindChild("Checkline").GetComponent< UICheckbox >();
            BtnList = transform.FindChild("BtnList").gameObject;

            PageItemNum = MaxItemNum / 4;
            DescObj = transform.FindChild("DescLabel").GetComponent< TweenAlpha >();

            //Item
            ObjItem = Grid.transform.FindChild("Frend_Item").gameObject;
            // Each clone's name ends in Helper.IntToString(i, 2), and _Onlick parses that suffix
            // back into a FriendList index, so the name format and the list order must stay
            // matched.
            for (int i = 0; i < MaxItemNum; i++)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(ObjItem);
                obj.transform.parent = Grid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.name = "Frend_Item" + Helper.IntToString(i, 2);

                FriendItem item = new FriendItem();

                item.Check = obj.GetComponent< UICheckbox >();
                item.playerid = 0;
                item.CampIcon = obj.transform.FindChild("CampIocn").GetComponent< UISlicedSprite >();
                item.HeadIcon = obj.transform.FindChild("headicon").GetComponent< UISlicedSprite >();
                item.NameLabel = obj.transform.FindChild("NameLbabel").GetComponent< UILabel >();
                item.LevelLabel = obj.transform.FindChild("LevelLbabel").GetComponent< UILabel >();
                item.LineLabel = obj.transform.FindChild("StateLbabel").GetComponent< UILabel >();
                item.OccLabel = obj.transform.FindChild("OccLbabel").GetComponent< UILabel >();

                FriendList.Add(item);
            }
        }
        NameInput.text = string.Empty;
        BtnList.SetActive(false);
        CurChosePlayerID = 0;
        FriendShowIndex = 0;
        if (UnitySingleton< DataManager >.Instance.FriendList.Count == 0)
        {
            // Resets the tween before showing the hint, so the fade plays again each time the list
            // is found empty.
            DescObj.Reset();
            DescObj.gameObject.SetActive(true);
        }
        else
        {
            DescObj.gameObject.SetActive(false);
        }
        // The template was active while it was cloned, so the clones start active; the template
        // itself is hidden afterwards so it is not drawn as an extra row.
        ObjItem.SetActive(false);
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _Onlick(name);
                break;
        }
    }

    /// <summary>
    /// Rebuilds ShowList from DataManager, applying the online filter and then dropping entries
    /// whose bCancelObnenix is 1, and writes the friend count minus the dropped entries, followed
    /// by the fixed text "/50". It does not touch the cells; InitData or ShowPage must be called
    /// afterwards to draw them.
    /// </summary>
    public void SetData()
    {
        ShowList.Clear();
        int num = 0;

        NumLabel.text = UnitySingleton< DataManager >.Instance.FriendList.Count.ToString() + "/50";
        if ( !bShowLine )
        {
            // Copies through ToArray into a new list, so the removals below change only ShowList.
            ShowList = new List< FriendInfo >(UnitySingleton< DataManager >.Instance.FriendList.ToArray());
        }
        else
        {
            for ( int i = 0; i < UnitySingleton< DataManager >.Instance.FriendList.Count; ++i )
            {
                if ( UnitySingleton< DataManager >.Instance.FriendList[i].bLine != 0 )
                {
                    ShowList.Add(UnitySingleton< DataManager >.Instance.FriendList[i]);
                }
            }
        }
        //排除平台好友
        for (int i = 0; i < ShowList.Count ; ++i)
        {
            Helper.Log("id" + i + "====bcancel:" + ShowList[i].bCancelObnenix);
            if (ShowList[i].bCancelObnenix == 1)
            {
                ShowList.RemoveAt(i);
                num++;
                i--;
            }
        }

        // The count is taken from the whole DataManager list minus the removed entries, so it does
        // not shrink when the online filter hides friends.
        NumLabel.text = (UnitySingleton< DataManager >.Instance.FriendList.Count - num).ToString() + "/50";
        Grid.repositionNow = true;
    }

    /// <summary>
    /// Draws the first rows of ShowList into cells from index 0, up to the pool size, and hides
    /// unused cells. It then writes the unfiltered total friend count over the label SetData set
    /// and re-initialises the drag control.
    /// </summary>
    private void InitData()
    {
        if (FriendList.Count >= ShowList.Count)
        {
            for (int i = 0; i < ShowList.Count; ++i)
            {
                FriendList[i].Check.isChecked = false;
                FriendList[i].Check.gameObject.SetActive(true);
                FriendList[i].playerid = ShowList[i].id;
                if (ShowList[i].camp > 0)
                {
                    // The sprite name is built from the camp value plus 16; for example, camp 1
                    // gives "Icon_0017" and camp 3 gives "Icon_0019". A camp of 0 or less hides
                    // the icon.
                    FriendList[i].CampIcon.spriteName = "Icon_00" + (16 + ShowList[i].camp).ToString();
                    FriendList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    FriendList[i].CampIcon.gameObject.SetActive(false);
                }
                FriendList[i].HeadIcon.spriteName = MySingleton< Helper >.Instance.GetHeadIcon((byte)ShowList[i].headid);
                FriendList[i].NameLabel.text = ShowList[i].szName;
                FriendList[i].LevelLabel.text = "LV." + ShowList[i].level;
                FriendList[i].OccLabel.text = UnitySingleton< DataManager >.Instance.GetOccString((byte)ShowList[i].occupation);
                if (ShowList[i].bLine != 0)
                {
                    // In this branch, a mapid of 0 or 1 and an empty map-name string both fall
                    // back to string 100156.
                    if (ShowList[i].mapid > 1)
                    {
                        string ss = UnitySingleton< DataManager >.Instance.GetString(UnitySingleton< SceneManager >.Instance.GetMapName((int)ShowList[i].mapid));
                        if (!ss.Equals(string.Empty))
                        {
                            FriendList[i].LineLabel.text = ss;
                        }
                        else
                        {
                            FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100156);
                        }
                    }
                    else
                    {
                        FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100156);
                    }

                    SetColor(i, true);
                }
                else
                {
                    FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100157);
                    SetColor(i, false);
                }
           }
            // Hides the cells left over once every ShowList entry has a cell, so rows from an
            // earlier, longer list do not stay visible.
            for (int i = ShowList.Count; i < FriendList.Count; ++i)
            {
                FriendList[i].Check.gameObject.SetActive(false);
            }
        }
        else if (FriendList.Count < ShowList.Count)
        {
            for (int i = 0; i < FriendList.Count; ++i)
            {
                FriendList[i].Check.isChecked = false;
                FriendList[i].Check.gameObject.SetActive(true);
                FriendList[i].playerid = ShowList[i].id;
                if (ShowList[i].camp > 0)
                {
                    FriendList[i].CampIcon.spriteName = "Icon_00" + (16 + ShowList[i].camp).ToString();
                    FriendList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    FriendList[i].CampIcon.gameObject.SetActive(false);
                }
                FriendList[i].HeadIcon.spriteName = MySingleton< Helper >.Instance.GetHeadIcon((byte)ShowList[i].headid);
                FriendList[i].NameLabel.text = ShowList[i].szName;
                FriendList[i].LevelLabel.text = "LV." + ShowList[i].level;
                FriendList[i].OccLabel.text = UnitySingleton< DataManager >.Instance.GetOccString((byte)ShowList[i].occupation);
                if (ShowList[i].bLine != 0)
                {
                    // This branch only tests mapid != 0 and uses the map-name string even when it
                    // is empty.
                    if (ShowList[i].mapid != 0)
                    {
                        FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(UnitySingleton< SceneManager >.Instance.GetMapName((int)ShowList[i].mapid));
                    }
                    else
                    {
                        FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100156);
                    }
                    SetColor(i, true);
                }
                else
                {
                    FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100157);
                    SetColor(i, false);
                }
            }
        }
        NumLabel.text = UnitySingleton< DataManager >.Instance.FriendList.Count.ToString() + "/50";

        Grid.repositionNow = true;

        // Passes the full DataManager friend count and the per-page size of 6, then resets the
        // items the control manages.
        DrageControl.Init(UnitySingleton< DataManager >.Instance.FriendList.Count, PageItemNum, 0);
        DrageControl.ReSetItem();
    }

    /// <summary>
    /// Row clicks arrive as "Frend_Item" plus the index suffix: "Frend_Item05" becomes "05", which
    /// parses to 5 and selects FriendList[5].playerid before opening the action menu. Any other
    /// name is handled as a button.
    /// </summary>
    private void _Onlick(string name)
    {
        if (name.IndexOf("Frend_Item") != -1)
        {
            int nIndex = 0;
            string ss = name.Replace("Frend_Item", string.Empty);
            if (int.TryParse(ss, out nIndex))
            {
                CurChosePlayerID = FriendList[nIndex].playerid;
                BtnList.SetActive(true);
            }
            return;
        }
        switch (name)
        {
            case "Btn_Add":
                {
                    if (!NameInput.text.Equals(string.Empty))
                    {
                        // Names longer than 12 characters are rejected with a tip before any
                        // request is made; an empty name gets its own tip.
                        if (NameInput.text.Length > 12)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton< DataManager >.Instance.GetString(110345));
                        }
                        else
                        {
                            // Tip type 3 pairs with the index 3 branch of OnMessageBox, which
                            // sends the add request for NameInput's text once OK is pressed.
                            UnitySingleton< UIManager >.Instance.CreateTip(false, 3, UnitySingleton< DataManager >.Instance.GetString(100193, NameInput.text), this);
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton< DataManager >.Instance.GetString(192618));
                    }
                    break;
                }
            case "Checkline":
                {
                    //记录
                    MSGC2S_SETHOTKEY msg = new MSGC2S_SETHOTKEY();
                    // Stores the online-only choice in hotkey slot 13 on the server as 1 or 0;
                    // Show reads the same slot back to restore the checkbox.
                    msg.ucIndex = 13;
                    msg.unKeyVal = (uint)(CheckLine.isChecked ? 1 : 0);
                    UnitySingleton< NetManager >.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    if ( CheckLine.isChecked )
                    {
                        bShowLine = true;
                        // Calls UpdateShow in both branches, so the list is rebuilt from the new
                        // filter and the view goes back to the first entry.
                        UpdateShow();
                    }
                    else
                    {
                        bShowLine = false;
                        UpdateShow();
                    }
                    break;
                }
            case "Btn_Black":
                {
                    BtnList.SetActive(false);

                    FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);

                    // Tip type 2 pairs with the index 2 branch of OnMessageBox, which sends an add
                    // request with nType 2 for this friend's name.
                    UnitySingleton< UIManager >.Instance.CreateTip(false, 2, UnitySingleton< DataManager >.Instance.GetString(100177, tempInfo.szName), this);
                    break;
                }
            case "Btn_BeFoe":
                {
                    BtnList.SetActive(false);

                    FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);

                    // Tip type 4 pairs with the index 4 branch of OnMessageBox, which sends an add
                    // request with nType 3.
                    UnitySingleton< UIManager >.Instance.CreateTip(false, 4, UnitySingleton< DataManager >.Instance.GetString(110318, tempInfo.szName), this);
                    break;
                }
            case "Btn_Chat":
                {
                    BtnList.SetActive(false);
                    FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);
                    if (tempInfo != null)
                    {
                        UnitySingleton< UIManager >.Instance.ShowPrivateChat(tempInfo.szName);
                        // The private chat is opened by the friend's name, and the main UI is
                        // closed right after; nothing happens if the id no longer matches a
                        // friend.
                        UnitySingleton< UIManager >.Instance.CloseUIMain();
                    }
                    break;
                }
            case "Btn_CheckInfo":
                {
                    UnitySingleton< NetManager >.Instance.CheckRoleInfo(CurChosePlayerID);
                    BtnList.SetActive(false);
                    break;
                }
            case "Btn_Delete":
                {
                    BtnList.SetActive(false);

                    FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);
                    // Tip type 1 pairs with the index 1 branch of OnMessageBox, which sends the
                    // delete request by player id.
                    UnitySingleton< UIManager >.Instance.CreateTip(false, 1, UnitySingleton< DataManager >.Instance.GetString(100176, tempInfo.szName), this);
                    break;
                }
            case "Btn_Group":
                {
                    FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);
                    // The team invite is addressed by the friend's name, not by their id.
                    MSGC2S_INVITE2TEAM msg = new MSGC2S_INVITE2TEAM
                    {
                        szName = tempInfo.szName,
                    };
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    BtnList.SetActive(false);
                    break;
                }
            case "Btn_CloseBtn":
                {
                    BtnList.SetActive(false);
                    break;
                }
            case "Btn_Help":
                {
                    FriendInfo tempInfo = UnitySingleton<DataManager>.Instance.GetFriend(CurChosePlayerID);
                    // This action needs bLine to equal exactly 1, while the list display treats
                    // any non-zero bLine as online.
                    if (tempInfo != null && tempInfo.bLine == 1)
                    {
                        ESceneLogicType logicType = (ESceneLogicType)UnitySingleton<SceneManager>.Instance.CurSceneType;
                        // Only allowed while the current scene's logic type is Common; otherwise a
                        // tip is shown and the menu closes, and the break leaves the switch.
                        if (logicType != ESceneLogicType.Common)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160357));
                            BtnList.SetActive(false);
                            break;
                        }

                        // For these map ids, only a tip is shown and no move request is sent.
                        if (tempInfo.mapid >= 2000 || tempInfo.mapid == 1501)
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(true, 160358);
                        }
                        else if(!checkFriendGem)
                        {
                           // Check tip type 10 is answered in OnCheckMessageTips, which sends the
                           // move request itself once OK is pressed.
                           UnitySingleton<UIManager>.Instance.CreatCheckTips(10, UnitySingleton<DataManager>.Instance.GetString(160359), this);
                        }
                        else
                        {
                            MSGC2S_NRELATION_FRIENDMOVE msg = new MSGC2S_NRELATION_FRIENDMOVE();
                            msg.id = CurChosePlayerID;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160356));
                    }
                    BtnList.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Handles the answer to the Btn_Help confirmation. On OK, the move request is sent whether or
    /// not the box was ticked, and a ticked box also saves K_FriendAvenge = 1, so Show loads
    /// checkFriendGem as true and later requests skip the prompt.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        if (type == 10 && btnType == EBtnType.OK)
        {
            if (bCheck)
            {
                checkFriendGem = true;
                LocalSetting.SetOnlineSetting("K_FriendAvenge", 1);
            }

            MSGC2S_NRELATION_FRIENDMOVE msg = new MSGC2S_NRELATION_FRIENDMOVE();
            msg.id = CurChosePlayerID;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }

    /// <summary>
    /// Runs the request matching the tip that was confirmed: 1 deletes by id, 2 and 4 send add
    /// requests with nType 2 and 3 by the selected friend's name, and 3 adds the name typed in
    /// NameInput with nType 1. Every answer other than OK is ignored.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            if (index == 1)
            {
                MSGC2S_NRELATION_DEL msg = new MSGC2S_NRELATION_DEL();
                msg.nType = 1;
                msg.id = CurChosePlayerID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
            else if (index == 2)
            {
                MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                msg.nType = 2;
                FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);
                if (tempInfo != null)
                {
                    msg.szName = tempInfo.szName;
                    UnitySingleton< NetManager >.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
            }
            else if (index == 3)
            {
                MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                msg.nType = 1;
                msg.szName = NameInput.text;
                UnitySingleton< NetManager >.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
            else if (index == 4)
            {
                MSGC2S_NRELATION_ADD msg = new MSGC2S_NRELATION_ADD();
                msg.nType = 3;
                FriendInfo tempInfo = UnitySingleton< DataManager >.Instance.GetFriend(CurChosePlayerID);
                if (tempInfo != null)
                {
                    msg.szName = tempInfo.szName;
                    UnitySingleton< NetManager >.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
            }
        }
    }

    /// <summary>
    /// Ignored while the window is hidden, because ShowList is only rebuilt while it is shown.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        if (bShow)
        {
            ShowPage(index);
        }
    }

    /// <summary>
    /// Treats index as the ShowList entry for cell 0 and fills the cells in order until ShowList
    /// runs out, hiding the rest. For example, with index 6 and 10 entries, cells 0–3 show entries
    /// 6–9 and cells 4–23 are hidden.
    /// </summary>
    private void ShowPage(int index)
    {
        FriendShowIndex = index;
        for (int i = 0; i < MaxItemNum; ++i)
        {
            if (index < ShowList.Count)
            {
                FriendList[i].Check.isChecked = false;
                FriendList[i].Check.gameObject.SetActive(true);
                FriendList[i].playerid = ShowList[index].id;
                // Ticks the cell again if it holds the selected player, so the selection survives
                // paging.
                if (ShowList[index].id == CurChosePlayerID)
                {
                    FriendList[i].Check.isChecked = true;
                }
                if (ShowList[index].camp > 0)
                {
                    FriendList[i].CampIcon.spriteName = "Icon_00" + (16 + ShowList[index].camp).ToString();
                    FriendList[i].CampIcon.gameObject.SetActive(true);
                }
                else
                {
                    FriendList[i].CampIcon.gameObject.SetActive(false);
                }
                FriendList[i].HeadIcon.spriteName = MySingleton< Helper >.Instance.GetHeadIcon((byte)ShowList[index].headid);
                FriendList[i].NameLabel.text = ShowList[index].szName;
                FriendList[i].LevelLabel.text = "LV." + ShowList[index].level;
                FriendList[i].OccLabel.text = UnitySingleton< DataManager >.Instance.GetOccString((byte)ShowList[index].occupation);
                if (ShowList[index].bLine != 0)
                {
                    if (ShowList[index].mapid != 0)
                    {
                        FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(UnitySingleton< SceneManager >.Instance.GetMapName((int)ShowList[index].mapid));
                    }
                    else
                    {
                        FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100156);
                    }

                    SetColor(i, true);
                }
                else
                {
                    FriendList[i].LineLabel.text = UnitySingleton< DataManager >.Instance.GetString(100157);
                    SetColor(i, false);
                }
                index++;
            }
            else
            {
                FriendList[i].Check.gameObject.SetActive(false);
            }
        }
        DrageControl.ReSetItem();
    }

    /// <summary>
    /// Order matters: InitCompent must resolve the widgets before CheckLine is set, both filter
    /// flags must be restored before SetData reads them, and bShow is set last so the update hooks
    /// only run once the cells have been drawn.
    /// </summary>
    public override void Show()
    {
        gameObject.SetActive(true);
        InitCompent();

        if ( UnitySingleton< PlayerManager >.Instance.GetMainPlayer().HotKey[13] == 1 )
        {
            bShowLine = true;
            CheckLine.isChecked = true;
        }
        else
        {
            CheckLine.isChecked = false;
            bShowLine = false;
        }

        if(LocalSetting.GetOnlineSetting("K_FriendAvenge") == 1)
        {
            checkFriendGem = true;
        }else
        {
            checkFriendGem = false;
        }

        CurChosePlayerID = 0;
        SetData();
        InitData();
        bShow = true;
    }

    /// <summary>
    /// Rebuilds from the current filter without changing bShow; InitCompent also resets the
    /// selection and the page offset to 0.
    /// </summary>
    public void UpdateShow()
    {
        InitCompent();
        SetData();
        InitData();
    }

    /// <summary>
    /// Clearing bShow makes OnUpdatePage and the friend update hooks do nothing until Show runs
    /// again.
    /// </summary>
    public override void Hide()
    {
        bShow = false;
        CurChosePlayerID = 0;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the data and redraws from the current offset without re-initialising the drag
    /// control.
    /// </summary>
    public void UpDateInfo()
    {
        if (bShow)
        {
            SetData();
            ShowPage(FriendShowIndex);
        }
    }

    /// <summary>
    /// When the view is not at the first entry, the offset moves back by one and the drag control's
    /// count drops by one, so the page does not start past the end of the shorter list. For
    /// example, an offset of 6 becomes 5.
    /// </summary>
    public void DeletFrend()
    {
        if (bShow)
        {
            SetData();
            if (FriendShowIndex > 0)
            {
                FriendShowIndex--;
                DrageControl.OnUpdateCount(-1);
            }
            
            ShowPage(FriendShowIndex);
            if (UnitySingleton< DataManager >.Instance.FriendList.Count == 0)
            {
                DescObj.Reset();
                DescObj.gameObject.SetActive(true);
            }
            else
            {
                DescObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Keeps the current offset and raises the drag control's count by one before the empty-list
    /// hint is updated.
    /// </summary>
    public void AddFrend()
    {
        if (bShow)
        {
            SetData();
            ShowPage(FriendShowIndex);
            DrageControl.OnUpdateCount(1);
            if (UnitySingleton< DataManager >.Instance.FriendList.Count == 0)
            {
                DescObj.Reset();
                DescObj.gameObject.SetActive(true);
            }
            else
            {
                DescObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Online rows are white with a green status label; offline rows, including the status label,
    /// are grey. Indexes outside the pool are ignored.
    /// </summary>
    void SetColor(int index, bool bColor)
    {
        Color color = Color.white;
        if (!bColor)
        {
            color = Color.grey;
        }
        if (index < FriendList.Count)
        {
            FriendList[index].CampIcon.color = color;
            FriendList[index].LevelLabel.color = color;
            FriendList[index].NameLabel.color = color;
            FriendList[index].OccLabel.color = color;
            FriendList[index].HeadIcon.color = color;
            if (!bColor)
            {
                FriendList[index].LineLabel.color = color;
            }
            else
            {
                FriendList[index].LineLabel.color = Color.green;
            }
        }
    }
}

/// <summary>
/// Widget references for one cloned row cell, plus the player id currently drawn in it, which
/// _Onlick reads when the row is clicked.
/// </summary>
public class FriendItem
{
    public uint playerid;
    public UICheckbox Check;
    public UISlicedSprite CampIcon;
    public UISlicedSprite HeadIcon;
    public UILabel    NameLabel;
    public UILabel    LevelLabel;
    public UILabel    OccLabel;
    public UILabel    LineLabel;
}

/// <summary>
/// Window listing social-platform friends from SDKManager in a pool of 16 Item_FacebookFriend
/// cells, sorted by offline time, with an invite or account-switch button.
/// </summary>
public class UIKFriend : UIWindow
{
    private int PageItemNum;
 
    private GameObject Friendpanel;
    private UIGrid    Grid;
    private UICheckbox CheckLine;
    private GameObject desobj;

    private UIDragControl DrageControl;

    private bool bInit = false;

    private uint CurChosePlayerID = 0;
    private int FriendShowIndex = 0;
    /// <summary>
    /// Pool size, 4 * 4 = 16, which gives a per-page count of 4.
    /// </summary>
    private const int MaxItemNum = 4 * 4;
    private List<Item_FacebookFriend> FriendList = new List<Item_FacebookFriend>();
    private List<Facebook_FriendsInfo> ShowList = new List<Facebook_FriendsInfo>();

     
    private GameObject ObjItem;
    private bool       bShow = false;

    private void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            desobj = transform.FindChild("DescLabel").gameObject;
            Friendpanel = transform.FindChild("FrendPanel").gameObject;
            DrageControl = Friendpanel.GetComponent<UIDragControl>();
            Grid = Friendpanel.transform.FindChild("Grid").GetComponent<UIGrid>();

            PageItemNum = MaxItemNum / 4;

            //Item
            ObjItem = Grid.transform.FindChild("Frend_Item").gameObject;
            // The template is hidden before cloning, so every clone starts inactive, and InitData
            // shows only the cells it fills.
            ObjItem.SetActive(false);
            for (int i = 0; i < MaxItemNum; i++)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(ObjItem);
                obj.transform.parent = Grid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.name = "Frend_Item" + Helper.IntToString(i, 2);

                // The cell's own Item_FacebookFriend component draws the row, so this window only
                // calls Show, Hide and InitData on it.
                Item_FacebookFriend item = obj.GetComponent<Item_FacebookFriend>();
                FriendList.Add(item);
            }
        }
        CurChosePlayerID = 0;
        FriendShowIndex = 0;
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _Onlick(name);
                break;
        }
    }

    /// <summary>
    /// Copies the SDK friend list and fills in offlinetime from DataManager's matching record by
    /// user_id. It then sorts the list and notifies the Android side with gameFbFriends "end".
    /// </summary>
    public void SetData()
    {
        ShowList.Clear();
        ShowList = new List<Facebook_FriendsInfo>(SDKManager.Instance.facebookfriends_in.ToArray());

        for (int i = 0; i < ShowList.Count; i++)
        {
            GameFriendInfoFacebook finfo = UnitySingleton<DataManager>.Instance.GetFriendsFacebook(ShowList[i].user_id);
            if (finfo != null)
            {
                // This writes onto the entry objects themselves, which the copied list shares with
                // SDKManager's list, so the SDK list sees the offline times too.
                ShowList[i].offlinetime = finfo.offlinetime;
            }
        }
        ShowList.Sort(CompareForTime);
        Grid.repositionNow = true;
        Debug.Log("ShowList count:" + ShowList.Count);

        SDKManager.UnityToAndroid(U2SMESSAGE.gameFbFriends.ToString(), "end");

    }

    /// <summary>
    /// Returns 1 when A's offlinetime is less than or equal to B's, so larger offline times sort
    /// first. For example, A = 100 and B = 200 returns 1, and A is placed after B. The method never
    /// returns 0.
    /// </summary>
    private int CompareForTime(Facebook_FriendsInfo fA, Facebook_FriendsInfo fB)
    {
        if (fA.offlinetime <= fB.offlinetime)
        {
            return 1;
        }
        return -1;
    }
    /// <summary>
    /// Hides every cell, then shows and fills the first rows from ShowList up to the pool size. It
    /// passes ShowList's own count to the drag control.
    /// </summary>
    private void InitData()
    {

        for (int i = 0; i < FriendList.Count; i++)
        {
            if (FriendList[i] != null)
            {
                FriendList[i].Hide();
            }
        }
        if (FriendList.Count >= ShowList.Count)
        {
            for (int i = 0; i < ShowList.Count; ++i)
            {
                FriendList[i].Show();
                FriendList[i].InitData(ShowList[i]);
            }

            for (int i = ShowList.Count; i < FriendList.Count; ++i)
            {
                if (FriendList[i] != null)
                {
                    FriendList[i].Hide();
                }
            }
        }
        else if (FriendList.Count < ShowList.Count)
        {
            for (int i = 0; i < FriendList.Count; ++i)
            {
                FriendList[i].Show();
                FriendList[i].InitData(ShowList[i]);
            }
        }

        Grid.repositionNow = true;

        DrageControl.Init(ShowList.Count, PageItemNum, 0);
        DrageControl.ReSetItem();
    }

    /// <summary>
    /// A row click only records that cell's playerid, because this window has no action menu.
    /// </summary>
    private void _Onlick(string name)
    {
        if (name.IndexOf("Frend_Item") != -1)
        {
            int nIndex = 0;
            string ss = name.Replace("Frend_Item", string.Empty);
            if (int.TryParse(ss, out nIndex))
            {
                CurChosePlayerID = FriendList[nIndex].playerid;
            }
            return;
        }
        switch (name)
        {
            case "Btn_FriendInfo":
                {
                    // Without a connected platform account, an account change is requested with
                    // "1"; otherwise the invite flow is started.
                    if (!UnitySingleton<GameApp>.Instance.IsFacebookConnected)
                    {
                        SDKManager.UnityToAndroid(U2SMESSAGE.changeAccount.ToString(), "1");
                    }
                    else
                    {
                        SDKManager.UnityToAndroid(U2SMESSAGE.gameFbInvite.ToString(), "end");
                    }
                    break;
                }
        }
    }

    public override void OnUpdatePage(int index)
    {
        if (bShow)
        {
            ShowPage(index);
        }
    }

    /// <summary>
    /// Same paging rule as UIFriend.ShowPage: index is the ShowList entry drawn in cell 0, and the
    /// cells after the last entry are hidden.
    /// </summary>
    private void ShowPage(int index)
    {

        FriendShowIndex = index;
        for (int i = 0; i < MaxItemNum; ++i)
        {
            if (index < ShowList.Count)
            {
                FriendList[i].Show();
                FriendList[i].InitData(ShowList[index]);
                index++;
            }
            else
            {
                FriendList[i].Hide();
            }
        }
        DrageControl.ReSetItem();
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        InitCompent();
        CurChosePlayerID = 0;
        // The description object is always hidden here, whatever the list size.
        desobj.SetActive(false);
        SetData();
        InitData();
        bShow = true;
    }

    public void UpdateShow()
    {
        InitCompent();
        SetData();
        InitData();
    }

    public override void Hide()
    {
        bShow = false;
        CurChosePlayerID = 0;
        gameObject.SetActive(false);
    }

    public void UpDateInfo()
    {
        if (bShow)
        {
            SetData();
            ShowPage(FriendShowIndex);
        }
    }

    /// <summary>
    /// Steps the offset back by one when it is above 0 and lowers the drag control's count to
    /// match.
    /// </summary>
    public void DeletFrend()
    {
        if (bShow)
        {
            SetData();
            if (FriendShowIndex > 0)
            {
                FriendShowIndex--;
                DrageControl.OnUpdateCount(-1);
            }

            ShowPage(FriendShowIndex);
        }
    }

    /// <summary>
    /// Keeps the current offset and raises the drag control's count by one.
    /// </summary>
    public void AddFrend()
    {
        if (bShow)
        {
            SetData();
            ShowPage(FriendShowIndex);
            DrageControl.OnUpdateCount(1);
        }
    }

    void SetColor(int index, bool bColor)
    {
        Color color = Color.white;
        if (!bColor)
        {
            color = Color.grey;
        }
    }
}

public class UIKFriend_out : UIWindow
{
}
