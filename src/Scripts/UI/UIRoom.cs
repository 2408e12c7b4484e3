/*
 * Drives a window that lists the configured rooms of one Roomtype, shows the selected room's
 * details, and sends enter or match requests to the server. Show or ShowUIByType first runs
 * InitCompent, which caches child widgets once. ShowByType then fills a pooled list of RoomItem
 * rows and selects the first row through SetRoomInfo, which fills either the room panel or the war
 * panel, depending on RoomType. Clicks come in through OnUIEvent and _OnClick. Most actions open a
 * message box, and its OK button comes back through OnMessageBox, keyed by the same index.
 * CurShowRoomID, PowerValue and levelLimit carry the current selection between these steps.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;


/// <summary>
/// Copy申请信息UI
/// </summary>
public class UIRoom : UIWindow
{
    //人物信息面板
    private const int MaxStrength = 60;
    private GameObject RoomObj;
    private UILabel PowerLabel;
    private UISlider PowerBar;
    private UIGrid LeftGrid;
    private UIDragControl LeftDrageControl;
    private UIGrid RightGrid;
    private UIDragControl RightDrageControl;
    private GameObject RoomIObj;
    private GameObject GoodsObj;
    private GameObject btn_Enter;
    private GameObject btn_Cancel;
    private GameObject btn_Team;
    private UILabel TemLabel;
    private UILabel NeedValue;
    private UILabel TimeLabel;
    private UILabel RoleNeedNum;
    private UILabel EnterNumLabel;
    private UILabel CostPower;
    private UILabel _EnterNumlab;

    private UILabel EnterLvl;

    private UISlicedSprite HuangGuanObj;
    private UISlicedSprite StartObj1;
    private UISlicedSprite StartObj2;
    private UISlicedSprite StartObj3;
    private GameObject bg;
    private GameObject HuanGuaneffect;

    /// <summary>
    /// Rooms from the room config whose Roomtype matches CurType, in config order; indexes line up
    /// with the active entries of RoomList.
    /// </summary>
    private List<RoomInfo> ShowRoomInfo = new List<RoomInfo>();
    /// <summary>
    /// Pooled row widgets that are only ever added to, never removed. Rows past ShowRoomInfo.Count
    /// are deactivated instead of destroyed, so row i always belongs to the GameObject named with
    /// index i.
    /// </summary>
    private List<RoomItem> RoomList = new List<RoomItem>();
    /// <summary>
    /// Pooled reward widgets for the selected room, grown and hidden the same way as RoomList.
    /// </summary>
    private List<ProductItem> GoodsList = new List<ProductItem>();
    /// <summary>
    /// Five star objects under RoomInfo; SetRoomInfo turns on the first info.star of them.
    /// </summary>
    private GameObject[] Strat = new GameObject[5];
    /// <summary>
    /// Local position of the room grid, recorded at first init so ShowByType can spring the list
    /// back to the top.
    /// </summary>
    private Vector3 LeftV3 = Vector3.zero;
    private UICheckbox nomalcheck;
    private UICheckbox creamCheck;
    private UICheckbox IncubusCheck;
    private int isSingle;
    /// <summary>
    /// Roomtype currently listed; the check toggles compare against it so they skip re-listing the
    /// same type.
    /// </summary>
    private int CurType = 1;
    /// <summary>
    /// Selects which panel SetRoomInfo fills: 1 for the room panel, 2 for the war panel; it is set
    /// by ShowUIByType.
    /// </summary>
    private int RoomType = 1;
    private bool bInit = false;
    private bool islevel = false;
    /// <summary>
    /// Power requirement checked by the enter buttons; set by ShowByType and SetRoomInfo.
    /// </summary>
    private int PowerValue = 0;
    /// <summary>
    /// Level requirement checked by every enter button; taken from the selected RoomItem row.
    /// </summary>
    private int levelLimit;
    //公会战面板
    private GameObject WarObj;
    private UILabel LevelLabel;
    private UILabel RoleNumLabel;
    private UILabel JoinNumLabel;
    private UILabel LastTimeLabel;
    private UILabel OpenTimeLabel;
    private UILabel WinLabel;
    private UILabel LoseLabel;
    private UILabel WarDesLabe;
    private UITexture texture;

    private UILabel TitleLabel;
    private UILabel Namelabel;
    public UIRoom()
    {
        
    }
    /// <summary>
    /// On the first call, finds and caches every child widget, builds the star array, records
    /// LeftV3 and sets bInit. Later calls only re-check the normal toggle, refresh the strength
    /// display and reapply the EquipOff visibility of the VeneryCheck toggle. It must run before
    /// anything touches the cached fields, which is why Show and _SetRoomPosition call it first.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            nomalcheck.isChecked = true;
            // Strength is shown against the fixed cap of 60: with PhyStrength 30 the label reads
            // 30/60 and the slider sits at 0.5.
            PowerLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength.ToString() + "/" + MaxStrength.ToString();
            PowerBar.sliderValue = ((float)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength / 60f);

            // When the game config has EquipOff set, the type 3 toggle is hidden, so that room
            // type can't be chosen by click.
            if (UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.EquipOff == true)
            {
                IncubusCheck.gameObject.SetActive(false);
            }
            else
            {
                IncubusCheck.gameObject.SetActive(true);
            }
            return;
        }
        else
        {
            bInit = true;
            PowerLabel = transform.FindChild("RoomInfo/Numlabel").GetComponent<UILabel>();
            PowerBar = transform.FindChild("RoomInfo/PowerBar").GetComponent<UISlider>();
            LeftGrid = transform.Find("RoomPanel/Grid").GetComponent<UIGrid>();
            RoomIObj = LeftGrid.transform.FindChild("RoomItem").gameObject;
            LeftDrageControl = transform.FindChild("RoomPanel").GetComponent<UIDragControl>();
            RightGrid = transform.Find("RoomInfo/GoodsPanel/Grid").GetComponent<UIGrid>();
            GoodsObj = RightGrid.transform.FindChild("GoodsItem").gameObject;
            RightDrageControl = transform.Find("RoomInfo/GoodsPanel").GetComponent<UIDragControl>();
            Namelabel = transform.Find("RoomNameLabel").GetComponent<UILabel>();
            NeedValue = transform.Find("RoomInfo/RecommendLabel").GetComponent<UILabel>();
            RoleNeedNum = transform.Find("RoomInfo/NeedRoleNum").GetComponent<UILabel>();
            EnterNumLabel = transform.Find("RoomInfo/EnterNumLable").GetComponent<UILabel>();
            _EnterNumlab = transform.Find("RoomInfo/Label_EnterNum").GetComponent<UILabel>();
            CostPower = transform.Find("RoomInfo/CostLable").GetComponent<UILabel>();
            EnterLvl = transform.Find("RoomInfo/EnterLvl").GetComponent<UILabel>();
            btn_Enter = transform.FindChild("RoomInfo/Btn_EnterRoom").gameObject;
            btn_Cancel = transform.FindChild("Btn_CancelEnterRoom").gameObject;
            btn_Team = transform.FindChild("RoomInfo/Btn_TeamEnterRoom").gameObject;
            texture = transform.FindChild("Texture").GetComponent<UITexture>();
            HuangGuanObj = transform.FindChild("RoomInfo/HuangGuan/huanguan").GetComponent<UISlicedSprite>();
            StartObj1 = transform.FindChild("RoomInfo/HuangGuan/start1").GetComponent<UISlicedSprite>();
            StartObj2 = transform.FindChild("RoomInfo/HuangGuan/start2").GetComponent<UISlicedSprite>();
            StartObj3 = transform.FindChild("RoomInfo/HuangGuan/start3").GetComponent<UISlicedSprite>();
            HuanGuaneffect = transform.FindChild("RoomInfo/HuangGuan/effect_huangguan").gameObject;

            RoomObj = transform.FindChild("RoomInfo").gameObject;
            bg = transform.FindChild("RoomInfo/HuangGuan/bg").gameObject;
            // The star objects are named Strat0 to Strat4 and start hidden until a room with stars
            // is shown.
            for (int i = 0; i < 5; i++)
            {
                Strat[i] = transform.Find("RoomInfo/Strat" + i.ToString()).gameObject;
                Strat[i].SetActive(false);
            }
            PowerLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength.ToString() + "/" + MaxStrength.ToString();
            PowerBar.sliderValue = ((float)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength / 60f);
            nomalcheck = transform.FindChild("RoomInfo/CommonCheck").GetComponent<UICheckbox>();
            creamCheck = transform.FindChild("RoomInfo/CreamCheck").GetComponent<UICheckbox>();
            nomalcheck.isChecked = true;
            TemLabel = transform.FindChild("RoomInfo/Btn_TeamEnterRoom/label").GetComponent<UILabel>();
            LeftGrid.repositionNow = true;
            // The drag controls are initialised with the current list counts, which are zero on
            // the first call; ShowByType and SetRoomInfo init them again with real counts.
            LeftDrageControl.Init(ShowRoomInfo.Count, 5, 0);

            RightGrid.repositionNow = true;
            RightDrageControl.Init(GoodsList.Count, 4, 0);

            IncubusCheck = transform.FindChild("RoomInfo/VeneryCheck").GetComponent<UICheckbox>();
           

            WarObj = transform.FindChild("CampWar").gameObject;
            LevelLabel = WarObj.transform.FindChild("LevelLabel").GetComponent<UILabel>();
            RoleNumLabel = WarObj.transform.FindChild("RoleNumLabel").GetComponent<UILabel>();
            JoinNumLabel = WarObj.transform.FindChild("NumLabel").GetComponent<UILabel>();
            LastTimeLabel = WarObj.transform.FindChild("LastLabel").GetComponent<UILabel>();
            OpenTimeLabel = WarObj.transform.FindChild("TimeDesLabel").GetComponent<UILabel>();
            WinLabel = WarObj.transform.FindChild("WinLabel").GetComponent<UILabel>();
            LoseLabel = WarObj.transform.FindChild("LostLabel").GetComponent<UILabel>();
            WarDesLabe = WarObj.transform.FindChild("DescLabel").GetComponent<UILabel>();
            TitleLabel = transform.FindChild("Titlelabel").GetComponent<UILabel>();

    


            if (UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.EquipOff == true)
            {
                IncubusCheck.gameObject.SetActive(false);
            }
            else
            {
                IncubusCheck.gameObject.SetActive(true);
            }
            // Taken after every lookup, so the value is the grid's layout position before any
            // dragging.
            LeftV3 = LeftGrid.transform.localPosition;
        }
    }
    /// <summary>
    /// Refreshes the strength label and bar from the main player, e.g. after a strength purchase;
    /// before the first init the widgets are not cached, so it does nothing.
    /// </summary>
    public void UpPowerShow()
    {
        if (bInit)
        {
            PowerLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength.ToString() + "/" + MaxStrength.ToString();
            PowerBar.sliderValue = ((float)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength / 60f);
        }
    }
    /// <summary>
    /// Rebuilds the left list for one Roomtype. It clears CurShowRoomID first so SetRoomInfo's
    /// same-room guard can't skip the refresh. It filters the config into ShowRoomInfo, reuses
    /// existing rows and creates rows from the RoomItem template for the extra rooms. For example,
    /// with 3 pooled rows and 5 matching rooms, rows 0 to 2 are refilled and rows 3 and 4 are
    /// instantiated; with 5 pooled rows and 2 rooms, rows 2 to 4 are hidden.
    /// </summary>
    private void ShowByType(int type)
    {
        CurShowRoomID = 0;
        CurType = type;
        ShowRoomInfo.Clear();
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].Roomtype == type)
            {
                ShowRoomInfo.Add(UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i]);
            }
        }
        if (ShowRoomInfo.Count >= RoomList.Count)
        {
            for (int j = 0; j < RoomList.Count; j++)
            {
                RoomList[j].Check.gameObject.SetActive(true);
                RoomList[j].SetInfo(ShowRoomInfo[j]);
            }
            for (int i = RoomList.Count; i < ShowRoomInfo.Count; i++)
            {
                // New rows are named with their list index; _OnClick parses that suffix back to
                // find the row, so the name must keep matching the position in RoomList.
                GameObject obj = GameObject.Instantiate(RoomIObj);
                obj.name = "RoomItem" + Helper.IntToString(i, 3);
                obj.transform.parent = LeftGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.gameObject.SetActive(true);
                RoomItem _RoomItem = new RoomItem();
                _RoomItem.Check = obj.GetComponent<UICheckbox>();
                _RoomItem.LevelLabel = obj.transform.FindChild("levelLabel").GetComponent<UILabel>();
                _RoomItem.NameLabel = obj.transform.FindChild("nameLabel").GetComponent<UILabel>();
                _RoomItem.SetInfo(ShowRoomInfo[i]);
                RoomList.Add(_RoomItem);
                obj = null;
                _RoomItem = null;

            }
        }
        else if (ShowRoomInfo.Count < RoomList.Count)
        {
            for (int j = 0; j < ShowRoomInfo.Count; j++)
            {
                RoomList[j].Check.gameObject.SetActive(true);
                RoomList[j].SetInfo(ShowRoomInfo[j]);
            }
            for (int j = ShowRoomInfo.Count; j < RoomList.Count; j++)
            {
                RoomList[j].Check.gameObject.SetActive(false);
            }

        }
        LeftGrid.repositionNow = true;
        LeftDrageControl.Init(ShowRoomInfo.Count, 5, 0);
        // Springs the scrolled grid back to its recorded start, so a new list isn't shown at the
        // old scroll offset.
        if (LeftGrid.GetComponent<SpringPosition>() != null)
        {
            LeftGrid.GetComponent<SpringPosition>().target = LeftV3;
            LeftGrid.GetComponent<SpringPosition>().enabled = true;
        }       
        // With no matching rooms nothing is selected, and PowerValue and levelLimit keep their
        // previous values.
        if (ShowRoomInfo.Count != 0)
        {
            SetRoomInfo(ShowRoomInfo[0]);
            RoomList[0].Check.isChecked = true;
            // This runs after SetRoomInfo, so for room type 1 the row's power replaces the
            // Recommendvalue that SetRoomInfo stored.
            PowerValue = RoomList[0].power;
            levelLimit = RoomList[0].level;
        }
    }
    /// <summary>
    /// Coroutine that waits until AssetManager has downloaded the room's texture, assigns it to the
    /// preview texture, then unloads the asset entry. The order matters: GetResource is read only
    /// after Down has finished.
    /// </summary>
    private IEnumerator ShowMap(RoomInfo info)
    {
        string filename = info.TextureName;

         yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(filename, AssetType.Texture));
        Texture map = UnitySingleton<AssetManager>.Instance.GetResource(filename, AssetType.Texture) as Texture;
        texture.mainTexture = map;
        map = null;
        UnitySingleton<AssetManager>.Instance.Unload(filename, AssetType.Texture);
    }

    /// <summary>
    /// Shows the crown and three star sprites from a per-room script value on the main player, read
    /// as an integer; an empty value counts as 0 and hides all of them. Int32.Parse throws if the
    /// stored value is not an integer. Values 1 to 3 choose the sprite names; a larger value
    /// activates the crown, effect and background but leaves the sprite names and star objects as
    /// they were.
    /// </summary>
    private void ShowHuangGuan(RoomInfo info)
    {
        int starValue = 0;
        if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(info.ScriptName).Equals(string.Empty))
        {
            starValue = System.Int32.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(info.ScriptName));
        }
        if (starValue > 0)
        {
            HuangGuanObj.gameObject.SetActive(true);
            HuanGuaneffect.SetActive(true);
            bg.SetActive(true);
            switch (starValue)
            {
                case 1:
                    {
                        StartObj1.spriteName = "Icon_0055";
                        StartObj2.spriteName = "Icon_0056";
                        StartObj3.spriteName = "Icon_0056";
                        HuangGuanObj.spriteName = "Icon_0141";
                        StartObj1.gameObject.SetActive(true);
                        StartObj2.gameObject.SetActive(true);
                        StartObj3.gameObject.SetActive(true);
                        break;
                    }
                case 2:
                    {
                        StartObj1.spriteName = "Icon_0055";
                        StartObj2.spriteName = "Icon_0055";
                        StartObj3.spriteName = "Icon_0056";
                        HuangGuanObj.spriteName = "Icon_0140";
                        StartObj1.gameObject.SetActive(true);
                        StartObj2.gameObject.SetActive(true);
                        StartObj3.gameObject.SetActive(true);

                   
                        break;
                    }
                case 3:
                    {
                        StartObj1.spriteName = "Icon_0055";
                        StartObj2.spriteName = "Icon_0055";
                        StartObj3.spriteName = "Icon_0055";
                        HuangGuanObj.spriteName = "Icon_0139";
                        StartObj1.gameObject.SetActive(true);
                        StartObj2.gameObject.SetActive(true);
                        StartObj3.gameObject.SetActive(true);
                        break;
                    }
            }
        }
        else
        {
            StartObj1.gameObject.SetActive(false);
            StartObj2.gameObject.SetActive(false);
            StartObj3.gameObject.SetActive(false);
            HuangGuanObj.gameObject.SetActive(false);
            HuanGuaneffect.SetActive(false);
            bg.SetActive(false);
        }
    }
    /// <summary>
    /// Room currently shown; 0 means none, and it is the ID sent in enter and match requests.
    /// </summary>
    int CurShowRoomID = 0;
    /// <summary>
    /// Fills the detail panel for one room, but returns early if that room is already shown, so
    /// callers that need a refresh must reset CurShowRoomID. RoomType 1 fills the room panel:
    /// level, power, player count, stars, entry count, cost, rewards and buttons. RoomType 2 fills
    /// the war panel. Both then load the map texture and reposition the reward grid.
    /// </summary>
    private void SetRoomInfo(RoomInfo info)
    {
        if (CurShowRoomID == info.RoomID)
        {
            return;
        }
        CurShowRoomID = info.RoomID;
        Namelabel.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);


        if (RoomType == 1)
        {
            ShowHuangGuan(info);
            
            // The recommended level is wrapped in one colour tag when the player meets it and in
            // the other tag when the player is below it; the power line below follows the same
            // rule.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= info.Recommendlevel)
            {
                EnterLvl.text = "[1eff00]" + info.Recommendlevel.ToString() + UnitySingleton<DataManager>.Instance.GetString(100021) + "[-]";
            }
            else
            {
                EnterLvl.text = "[ff0000]" + info.Recommendlevel.ToString() + UnitySingleton<DataManager>.Instance.GetString(100021) + "[-]";
            }
            PowerValue = info.Recommendvalue;
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue < info.Recommendvalue)
            {
                NeedValue.text = info.Recommendvalue.ToString() + "(" + "[ff0000]" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue.ToString() + "[-]" + ")";
            }
            else
            {
                NeedValue.text = info.Recommendvalue.ToString() + "(" + "[1eff00]" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue.ToString() + "[-]" + ")";
            }
            RoleNeedNum.text = info.RoleNum.ToString() + UnitySingleton<DataManager>.Instance.GetString(160115);
            // With info.star 3, Strat0 to Strat2 are shown and Strat3 and Strat4 are hidden.
            for (int i = 0; i < 5; i++)
            {
                if (i < info.star)
                {
                    Strat[i].SetActive(true);
                }
                else
                {
                    Strat[i].SetActive(false);
                }
            }
            // The entry counter is shown only for rooms with a nonzero limit and a script key. For
            // example, 2 entries used out of a limit of 2 gets the tag used when the counter
            // equals the limit, and 1/2 gets the other tag.
            if (info.Enternumlimit != 0)
            {
                if (info.EnterNumScript != string.Empty)
                {
                    EnterNumLabel.gameObject.SetActive(true);
                    _EnterNumlab.gameObject.SetActive(true);
                    string value = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(info.EnterNumScript);
                    int num = 0;
                    if(!string.IsNullOrEmpty(value))
                    {
                        num = int.Parse(value);
                    }
                    if(num == info.Enternumlimit)
                    {
                           EnterNumLabel.text = "[ff0000]" + num.ToString() + "/" + info.Enternumlimit.ToString() + "[-]";
                    }
                    else
                    {
                           EnterNumLabel.text = "[1eff00]" + num.ToString() + "/" + info.Enternumlimit.ToString() + "[-]";
                    }
                 
                }
            }
            else
            {
                EnterNumLabel.gameObject.SetActive(false);
                _EnterNumlab.gameObject.SetActive(false);
            }
            CostPower.text = info.Costpower.ToString() + UnitySingleton<DataManager>.Instance.GetString(160113);
            // Same pooling as the room rows: reward widgets are refilled, created from the
            // GoodsItem template or hidden to match the room's GoodsList count.
            if (info.GoodsList.Count >= GoodsList.Count)
            {
                for (int j = 0; j < GoodsList.Count; j++)
                {
                    GoodsList[j].GoodsItem.SetActive(true);
                    GoodsList[j].SetInfo(info.GoodsList[j].Goodsindex, info.GoodsList[j].GoodsNum);
                }
                for (int i = GoodsList.Count; i < info.GoodsList.Count; i++)
                {
                    GameObject obj = GameObject.Instantiate(GoodsObj);
                    // The index suffix is parsed back in _OnClick to find the clicked reward in
                    // GoodsList.
                    obj.name = "GoodsItem" + Helper.IntToString(i, 2);
                    obj.transform.parent = RightGrid.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.SetActive(true);
                    ProductItem _ProductItem = new ProductItem();
                    _ProductItem.GoodsItem = obj;
                    _ProductItem.Icon = obj.transform.FindChild("Icon").GetComponent<UISlicedSprite>();
                    _ProductItem.Level = obj.transform.FindChild("Level").GetComponent<UISlicedSprite>();
                    _ProductItem.NameLabel = obj.transform.FindChild("nameLabel").GetComponent<UILabel>();
                    _ProductItem.Numlabel = obj.transform.FindChild("NumLabel").GetComponent<UILabel>();
                    _ProductItem.SetInfo(info.GoodsList[i].Goodsindex, info.GoodsList[i].GoodsNum);
                    GoodsList.Add(_ProductItem);
                    _ProductItem = null;

                }
            }
            else if (info.GoodsList.Count < GoodsList.Count)
            {
                for (int j = 0; j < info.GoodsList.Count; j++)
                {
                    GoodsList[j].GoodsItem.SetActive(true);
                    GoodsList[j].SetInfo(info.GoodsList[j].Goodsindex, info.GoodsList[j].GoodsNum);
                }
                for (int j = info.GoodsList.Count; j < GoodsList.Count; j++)
                {
                    GoodsList[j].GoodsItem.gameObject.SetActive(false);
                }
            }
            // Single 0 hides the team button and moves the enter button to x 20; Single 1 shows
            // both buttons, with enter at x -165.
            if (info.Single == 0)
            {
                isSingle = 0;
                btn_Team.SetActive(false);
                btn_Enter.SetActive(true);
                btn_Enter.transform.localPosition = new Vector3(20, btn_Enter.transform.localPosition.y, btn_Enter.transform.localPosition.z);
            }
            else if (info.Single == 1)
            {
                isSingle = 1;
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= info.Levellimit)
                {
                    islevel = true;
                }
                else
                {
                    islevel = false;
                }
                btn_Team.SetActive(true);
                btn_Enter.SetActive(true);
                btn_Enter.transform.localPosition = new Vector3(-165, btn_Enter.transform.localPosition.y, btn_Enter.transform.localPosition.z);
            }
        }
        else if(RoomType == 2)
        {
            LevelLabel.text = info.Levellimit.ToString();
            RoleNumLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.PartakeNumIndex);
            // The join counter is the player's script value over PartakeTimes; an empty key or an
            // empty value shows 0, e.g. 0/3.
            string value = string.Empty;
            if(info.EnterNumScript != string.Empty)
            {
                value = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(info.EnterNumScript);
            }
            int num = 0;
            if(value != string.Empty)
            {
                num = int.Parse(value);
            }
            JoinNumLabel.text = num.ToString() + "/" + info.PartakeTimes.ToString();
            LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.LastTimeIndex);
            OpenTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.timedescid);
            WinLabel.text = info.WinaWard.ToString();
            LoseLabel.text = info.LoseaWard.ToString();
            WarDesLabe.text = UnitySingleton<DataManager>.Instance.GetString(info.WarDesc);
        }
        // Runs for both room types, so the war panel also loads its map and reinitialises the
        // reward drag control from info.GoodsList.
        StartCoroutine(ShowMap(info));
        RightGrid.repositionNow = true;
        RightDrageControl.Init(info.GoodsList.Count, 4, 0);

    }
    public override void Show()
    {
        InitCompent();
        base.Show();

    }
    /// <summary>
    /// Opens the window for one of two panels. RoomType is set before Show and ShowByType because
    /// SetRoomInfo branches on it. Type 1 lists Roomtype 1 rooms in the room panel; type 2 lists
    /// Roomtype 5 rooms in the war panel.
    /// </summary>
    public void ShowUIByType(int type)
    {
        RoomType = type;
        Show();
        switch (type)
        {
            case 1:
                ShowByType(1);
                RoomObj.SetActive(true);
                WarObj.SetActive(false);
                TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(160133);
                break;
            case 2:
                ShowByType(5);
                RoomObj.SetActive(false);
                WarObj.SetActive(true);
                TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(100442);
                break;
        }
    }
    /// <summary>
    /// Opens the room panel at a given Roomtype and room; the work runs as a coroutine because it
    /// waits before laying out the list.
    /// </summary>
    public void SetRoomPosition(int type,int roomID)
    {
        StartCoroutine(_SetRoomPosition(type, roomID));
    }
    //设置当前选择的副本位置
    IEnumerator  _SetRoomPosition(int type, int roomID)
    {
        // The wait gives the grid time to lay out before its position is set directly below. This
        // path does not set RoomType, so SetRoomInfo uses whatever value an earlier ShowUIByType
        // left, which is 1 by default.
        InitCompent();
        yield return new WaitForSeconds(0.2f);
        RoomObj.SetActive(true);
        WarObj.SetActive(false);
        ShowByType(type);
        switch (type)
        {
            case 1:
                nomalcheck.isChecked = true;
                break;
            case 2:
                creamCheck.isChecked = true;
                 break;
            case 3:
                IncubusCheck.isChecked = true;
                break;
        }
        // The room is found in the newly built list, selected, and its row checked. The grid is
        // then scrolled so the row is at the top, but not past the point where the last four rows
        // fill the view. For example, with 10 rooms and the target at index 8, pos is clamped to
        // 6, so y = 70 + 6 * 86 = 586.
        for (int i = 0; i < ShowRoomInfo.Count; i++)
        {
            if (ShowRoomInfo[i].RoomID == roomID)
            {
                SetRoomInfo(ShowRoomInfo[i]);
                 
                levelLimit = RoomList[i].level;
                int pos = i;
                if (i>ShowRoomInfo.Count-4)
                {
                    pos = ShowRoomInfo.Count - 4;

                }
                CheckRoom(roomID);
                LeftGrid.transform.localPosition = new Vector3(0, 70 + pos * 86f, -20);
                break;
            }
        }

    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }
    /// <summary>
    /// Row and reward clicks are recognised by name prefix and mapped back to list indexes. Other
    /// names are toggles and buttons. Each enter button checks levelLimit, and then either
    /// delegates nightmare rooms (Roomtype 3) to Helper or raises a message box that OnMessageBox
    /// completes.
    /// </summary>
    private void _OnClick(string name)
    {

        if (name.StartsWith("RoomItem"))
        {
            // The suffix after the prefix is the index written in ShowByType, so it points
            // straight into RoomList.
            int pos = int.Parse(name.Replace("RoomItem", string.Empty));
            RoomList[pos].Check.isChecked = true;
            levelLimit = RoomList[pos].level;
            for (int i = 0; i < ShowRoomInfo.Count; i++)
            {
                if (ShowRoomInfo[i].RoomID == RoomList[pos].roomindex)
                {
                    // The row stores a room index, so the matching RoomInfo is looked up in
                    // ShowRoomInfo before the panel is filled.
                    SetRoomInfo(ShowRoomInfo[i]);
                    break;
                }
            }
            return;
        }
        else if (name.StartsWith("GoodsItem"))
        {
            // The suffix indexes GoodsList, whose index field is passed to GoodsManager to get the
            // tooltip data.
            int pos = int.Parse(name.Replace("GoodsItem", string.Empty));
            GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(GoodsList[pos].index);
            if (null != data)
            {
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
            }
            return;
        }
        switch (name)
        {
            // Each toggle re-lists only when its type differs from CurType, so clicking the active
            // toggle keeps the current selection.
            case "CommonCheck":
                if (CurType != 1)
                {
                    ShowByType(1);
                }
                break;
            case "CreamCheck":
                if (CurType != 2)
                {
                    ShowByType(2);
                }
                break;
            case "VeneryCheck":
                if (CurType != 3)
                {
                    ShowByType(3);
                }
                break;
            // Strength can be bought only below the cap, at most 4 plus the VIP bonus times per
            // day, counted by the daily script value. For example, with a bonus of 2 and 3
            // purchases already made, 3 < 6, so the confirm box offers 6 - 3 = 3 remaining.
            case "Btn_AddPower":
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength == MaxStrength)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(121503));
                }
                else
                {
                    string value = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("BuyStrengthCount_Day");
                    int num = 0;
                    if (!value.Equals(string.Empty))
                    {
                         num = System.Int32.Parse(value);                    
                    }
                    if (num >= 4 + UnitySingleton<DataManager>.Instance.GetMyVipStrengthAddNum())
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100269));
                    }
                    else
                    {
                        num = UnitySingleton<DataManager>.Instance.GetMyVipStrengthAddNum() + 4 - num;
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100270, UnitySingleton<DataManager>.Instance.GetString(100270, "10 " + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + num.ToString()), this);
                    }

                }
                break;
            case "Btn_Close":
                Hide();
                break;
            case "Btn_EnterRoom":
                // When the level requirement is not met, a tip is shown and the window closes.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= levelLimit)
                {
                    RoomInfo curData = UnitySingleton<DataManager>.Instance.GetRoomInfo(CurShowRoomID);
                    if (null != curData)
                    {
                        if (curData.Roomtype == 3)
                        {
                            MySingleton<Helper>.Instance.CanEnterNightmareRoom(curData, this, false);
                        }
                        else
                        {
                            // A player below PowerValue first gets message box 150013; its OK
                            // leads on to the normal 100432 entry confirmation in OnMessageBox, so
                            // entry is still possible.
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue < PowerValue)
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 150013, UnitySingleton<DataManager>.Instance.GetString(150013, PowerValue.ToString()) + "\n" + UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<UIManager>.Instance.ShowTipMessage()), this);
                                return;
                            }
                            string info = curData.RoomName() + " " + curData.Costpower.ToString();
                            info = UnitySingleton<DataManager>.Instance.GetString(100432, info);
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 100432, info, this);
                        }
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100208));
                    Hide();
                }
                break;
            case "Btn_TeamEnterRoom":
                // bTeam is set once a team match request is sent and cleared by Update after the
                // countdown, so the team button does nothing while the countdown runs.
                if (bTeam == false)
                {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= levelLimit)
                {
                    RoomInfo curData = UnitySingleton<DataManager>.Instance.GetRoomInfo(CurShowRoomID);
                    if (null != curData)
                    {
                        if (curData.Roomtype == 3)
                        {
                            MySingleton<Helper>.Instance.CanEnterNightmareRoom(curData, this, true);
                        }
                        else if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue < PowerValue)
                        {
                            // Message box index 1 is the team version of the power warning;
                            // OnMessageBox answers its OK with the 100433 team confirmation.
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(150013, PowerValue.ToString()) + "\n" + UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<UIManager>.Instance.ShowTipMessage()), this);
                        }
                        else
                        {
                            string info = curData.RoomName()+ " " + curData.Costpower.ToString();
                            info = UnitySingleton<DataManager>.Instance.GetString(100433, info);
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 100433, info, this);
                        }
                    }                 
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100208));
                    Hide();
                }
                }
                break;
            case "Btn_EnterWar":
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= levelLimit)
                {
                    RoomInfo curData = UnitySingleton<DataManager>.Instance.GetRoomInfo(CurShowRoomID);
                    if (null != curData)
                    {
                        // The match request is sent directly, without a confirm box, only when
                        // BInTime returns 2, meaning the room's schedule is open now.
                        int intIime = BInTime(curData.time,curData.LastTime);
                        if (intIime == 2)
                        {
                            MSGC2S_CREATEMATCH _MSGC2S_CREATEMATCH = new MSGC2S_CREATEMATCH();
                            _MSGC2S_CREATEMATCH.index = CurShowRoomID;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(_MSGC2S_CREATEMATCH));
                            Hide();
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 130406);
                        }
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100208));
                    Hide();
                }
                break;
        }
    }
    /// <summary>
    /// Handles OK for the message boxes this window raised, matched by their index. 100270 buys
    /// strength. 150013 and 1 lead on to the solo and team entry confirms. 100432 or 1999 sends the
    /// enter request. 100433 sends the match request and starts the team countdown. Every request
    /// uses CurShowRoomID, so the selection must not change while a box is open.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 100270)
                {
                    MSGC2S_COPYROOM_BUY_STRENGTH _MSGC2S_COPYROOM_BUY_STRENGTH = new MSGC2S_COPYROOM_BUY_STRENGTH();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(_MSGC2S_COPYROOM_BUY_STRENGTH));
                }
                if (index == 150013)
                {
                    RoomInfo curData = UnitySingleton<DataManager>.Instance.GetRoomInfo(CurShowRoomID);
                    if (null != curData)
                    {
                        string info = curData.RoomName() + " " + curData.Costpower.ToString();
                        info = UnitySingleton<DataManager>.Instance.GetString(100432, info);
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100432, info, this);
                    }
                }
                if (index == 1)
                {
                    RoomInfo curData = UnitySingleton<DataManager>.Instance.GetRoomInfo(CurShowRoomID);
                    if (null != curData)
                    {
                        string info = curData.RoomName() + " " + curData.Costpower.ToString();
                        info = UnitySingleton<DataManager>.Instance.GetString(100433, info);
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100433, info, this);
                    }
                }
                if (index == 100432 || index == 1999)
                {
                    MSGC2S_COPYROOM_ENTER _MSGC2S_COPYROOM_ENTER = new MSGC2S_COPYROOM_ENTER();
                    _MSGC2S_COPYROOM_ENTER.index = CurShowRoomID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(_MSGC2S_COPYROOM_ENTER));
                    Hide();
                }
                  if (index == 100433)
                {
                      MSGC2S_CREATEMATCH _MSGC2S_CREATEMATCH = new MSGC2S_CREATEMATCH();
                      _MSGC2S_CREATEMATCH.index = CurShowRoomID;
                      UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(_MSGC2S_CREATEMATCH));
                      // The countdown starts from the server time when the match request is sent.
                      bTeam = true;
                      timelast = UnitySingleton<GameApp>.Instance.ServerTime;
                      Hide();
                    
                }
                break;
        }
    }
    /// <summary>
    /// Checks the pooled row whose room index equals uID; only the first match is checked, and
    /// nothing changes if there is none.
    /// </summary>
    private void CheckRoom(int uID)
    {
        for (int i = 0; i < RoomList.Count; i++)
        {
            if (RoomList[i].roomindex == uID)
            {
                RoomList[i].Check.isChecked = true;
                break;
            }
        }
    }

    /// <summary>
    /// True while the team countdown runs; it blocks repeated team requests.
    /// </summary>
    bool bTeam = false;
    /// <summary>
    /// Server time when the last team match request was sent; Update measures the countdown from
    /// it.
    /// </summary>
    UInt64 timelast = 0;
    /// <summary>
    /// While bTeam is set, shows 5 minus the elapsed server time divided by 1000 on the team
    /// button. When that reaches 0 it shows a fixed string and clears the flag. For example, an
    /// elapsed difference of 3200 gives 3 and the label reads 2.
    /// </summary>
    void Update()
    {
        if (bTeam == true)
        {
            int value = (int)((UnitySingleton<GameApp>.Instance.ServerTime - timelast) / 1000);
            TemLabel.text = (5 - value).ToString();
            if (5 - value <= 0)
            {
                TemLabel.text = UnitySingleton<DataManager>.Instance.GetString(115158);
                timelast = 0;
                bTeam = false;
            }
            
        
        }

    }
    public override EUIType GetUIType()
    {
        return EUIType.UICOPYROOM;
    }
    private static Dictionary<string, int> qc = null;
    /// <summary>
    /// Checks each schedule entry against server UTC time and returns 0 when no entry matches, 1 in
    /// the 30 minutes before a start, and 2 while one is open. A year, month, weekday or day of -1
    /// matches any value, and the weekday is compared with DayOfWeek, where Sunday is 0. An hour of
    /// -1 means the whole matching day is open. The loop stops at the first open entry; a later
    /// entry can still turn a 1 into 2.
    /// </summary>
    public int BInTime(Times info, int LastTime)
    {
        int IsBegin = 0;
        System.DateTime CurTime = Helper.GetServerUTCTime();

        for (int i = 0; i < info.timeinfo.Count; i++)
        {
            if (info.timeinfo[i].Year != -1)
            {
                if (info.timeinfo[i].Year != CurTime.Year)
                    continue;
            }

            if (info.timeinfo[i].Month != -1)
            {
                if (info.timeinfo[i].Month != CurTime.Month)
                    continue;
            }

            if (info.timeinfo[i].Week != -1)
            {
                if (info.timeinfo[i].Week != (int)CurTime.DayOfWeek)
                    continue;
            }

            if (info.timeinfo[i].Day != -1)
            {
                if (info.timeinfo[i].Day != CurTime.Day)
                    continue;
            }

            if (info.timeinfo[i].Hour == -1)
            {
                IsBegin = 2;
                break;
            }

            // Entries starting more than one hour after the current hour are skipped, so only the
            // hour before a start can give 1.
            if (info.timeinfo[i].Hour - 1 > CurTime.Hour)
                continue;

            int Difference = CurTime.Hour - info.timeinfo[i].Hour;
            if (
            Difference == 0)
            {
                // Same hour: with Min 30 and LastTime 1800, 10:05 gives 1, and 10:30 to 11:00 give
                // 2, since 1800 / 60 adds 30 to the minute.
                if ( CurTime.Minute >= info.timeinfo[i].Min - 30 && CurTime.Minute <= info.timeinfo[i].Min)
                {
                    IsBegin = 1;
                }
                if (CurTime.Minute >= info.timeinfo[i].Min && CurTime.Minute <= info.timeinfo[i].Min + LastTime/60)
                {
                    IsBegin = 2;
                    break;
                }
            }
            else
            {
                // A different hour shifts the current minute by MaxStrength for each hour of
                // Difference, and MaxStrength is 60. For an entry at 20:10 checked at 19:45,
                // Difference is -1 and the shifted minute is 45 - 60 = -15, which lies between -20
                // and 10, so the result is 1.
                if (CurTime.Minute+MaxStrength * Difference >= info.timeinfo[i].Min - 30 && CurTime.Minute + MaxStrength * Difference <= info.timeinfo[i].Min)
                {
                    IsBegin = 1;
                }
                if (CurTime.Minute + MaxStrength * Difference >= info.timeinfo[i].Min && CurTime.Minute + MaxStrength * Difference <= info.timeinfo[i].Min + LastTime / MaxStrength)
                {
                    IsBegin = 2;
                    break;
                }
            }
        }

        return IsBegin;
    }    
}
