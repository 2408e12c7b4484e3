/*
 * Drives the character panel: it caches child widgets once, fills the thirteen equipment slots and
 * the name, level, VIP, trade and power labels from the main player, and switches between the
 * equipment, detail, title and daimon tabs. Show must run first, because it builds the widget
 * cache, sets bShow and loads role. Every refresh method, EquipEquipment included, returns early
 * while bShow is false, and InitBaseData and ShowCharactorModel read role. Slot positions 1 to 12
 * map to CheckItem, Level and labStren at pos-1 and to Icon at pos; position 13 is the fashion
 * slot. showType records the open tab so that repeated clicks are ignored, and FixedUpdate
 * animates the power label once ShowCurPower arms it.
 */
using UnityEngine;
using LOGIC;

public class UICharacter : UIWindow
{
    /// <summary>
    /// Indexed directly by slot position 1..12, so element 0 stays null; position 13 uses
    /// FashionIcon instead.
    /// </summary>
    UISlicedSprite[] Icon = new UISlicedSprite[13];
    /// <summary>
    /// Slot boxes for positions 1..12 at index pos-1; EuqipClick matches click names against these
    /// objects' names.
    /// </summary>
    GameObject[] CheckItem = new GameObject[12];
  
    private Player role;
    UICharacterMessage uiCharacterDetail;

    UISlicedSprite FashionIcon;
    UISlicedSprite FashionLevel;
    GameObject OverdueLabel; 
    
    /// <summary>
    /// Upgrade-level labels per slot, at index pos-1.
    /// </summary>
    UILabel[] labStren = new UILabel[12];
    UISlicedSprite[] Level = new UISlicedSprite[12];
    /// <summary>
    /// Extra sprites for the slots at positions 11 and 12 only, at index pos-11.
    /// </summary>
    UISprite[] Level1 = new UISprite[2];
    GameObject objEquip;
    Transform tranModelPos;
    
    PlayerDisplay pd;
    GameObject objModel;

    float lasttime = 1f;
    UITitle titleui;
    UIStorage uistorage;
    bool bShow = false;
    UIMainMenu MainUI;

    /// <summary>
    /// Open tab: 1 equipment, 2 detail, 3 daimon, 4 title, as mapped in showCurCheck and Onclick.
    /// </summary>
    private int showType = 1;
    private UICheckbox checkEquip;
    private UICheckbox checkProperty;
    private UICheckbox checkTitle;
    private UICheckbox checkDaimon;


    private UILabel LabelName;
    private UILabel labOcc;
    private UISlicedSprite sprVipE;
    private UISlicedSprite sprVipELv;
    private UILabel labLv;
    private UILabel labPower;
    private GameObject BtnTrade;
    private UILabel LabelTrade;
    private GameObject BtnStrength;
    private UILabel LableStengthLevel;
    /// <summary>
    /// Upgrade levels of positions 1..10 at pos-1; an empty slot is written as 0, so it pulls the
    /// minimum down to 0.
    /// </summary>
    int[] StrengthLevel = new int[10];



    private UIDaimon uidaimon;

    /// <summary>
    /// While true, FixedUpdate advances the power label by addNum per fixed step until lasttime
    /// runs out.
    /// </summary>
    private bool bshoweffect = false;
    private float addNum = 0;
    private float curPowerValue = 0;
    /// <summary>
    /// Minimum of StrengthLevel, cached by SetStrengthLevelLable for GetCurLevel.
    /// </summary>
    private int curminlevel = 0;
    public void InitMainUI(UIMainMenu obj)
    {
        MainUI = obj;
    }


    bool bInit = false;
    public void Init()
    {
        InItCompent();
    }


    void InItCompent()
    { 
        // The hierarchy lookups run only once; the child paths must match the prefab, since a
        // missing child makes the chained call throw.
        if (!bInit)
        {
            bInit = true;


            CheckItem[0] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Helm").gameObject;
            CheckItem[1] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Shoulder").gameObject;
            CheckItem[2] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Armor").gameObject;
            CheckItem[3] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Glove").gameObject;
            CheckItem[4] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Belt").gameObject;
            CheckItem[5] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Boots").gameObject;
            CheckItem[6] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Necklace").gameObject;
            CheckItem[7] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Bangle").gameObject;
            CheckItem[8] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Ring").gameObject;
            CheckItem[9] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_Weapon").gameObject;
            CheckItem[10] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_treasure01").gameObject; ;
            CheckItem[11] = transform.FindChild("UI_CharacterEquip/EquipBox_Group/Box_Equip_treasure02").gameObject; ;

            Icon[0] = null;
            Icon[1] = CheckItem[0].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//头盔
            Icon[2] = CheckItem[1].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//肩饰
            Icon[3] = CheckItem[2].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//战甲
            Icon[4] = CheckItem[3].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//护手
            Icon[5] = CheckItem[4].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//腰带
            Icon[6] = CheckItem[5].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//战靴
            Icon[7] = CheckItem[6].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//项链
            Icon[8] = CheckItem[7].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//手镯
            Icon[9] = CheckItem[8].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//戒指
            Icon[10] = CheckItem[9].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//武器
            Icon[11] = CheckItem[10].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//宝物1
            Icon[12] = CheckItem[11].transform.FindChild("Icon").GetComponent<UISlicedSprite>();//宝物2

            FashionIcon = transform.Find("UI_CharacterEquip/EquipBox_Group/Box_Equip_fashion/Icon").GetComponent<UISlicedSprite>();
            FashionLevel = transform.Find("UI_CharacterEquip/EquipBox_Group/Box_Equip_fashion/level").GetComponent<UISlicedSprite>();
            OverdueLabel = transform.Find("UI_CharacterEquip/EquipBox_Group/Box_Equip_fashion/Label").gameObject; 

            // The slots at index 10 and 11 (positions 11 and 12) also have a Level1 child, stored
            // at i-10.
            for (int i = 0; i < 12; ++i)
            {
                Level[i] = CheckItem[i].transform.FindChild("level").GetComponent<UISlicedSprite>();
                labStren[i] = CheckItem[i].transform.FindChild("Label_Strength").GetComponent<UILabel>();
                if (i > 9)
                {
                    Level1[i - 10] = CheckItem[i].transform.FindChild("Level1").GetComponent<UISprite>();
                }
            }

            objEquip = transform.FindChild("UI_CharacterEquip").gameObject;

            LabelName = objEquip.transform.FindChild("Label_name").GetComponent<UILabel>();
            labOcc = objEquip.transform.FindChild("Label_occ").GetComponent<UILabel>();
            labLv = objEquip.transform.FindChild("Label_lv").GetComponent<UILabel>();
            labPower = objEquip.transform.FindChild("Btn_BgPower/Label_power").GetComponent<UILabel>();
            sprVipE = objEquip.transform.FindChild("sprVip").GetComponent<UISlicedSprite>();
            sprVipELv = objEquip.transform.FindChild("sprVipLv").GetComponent<UISlicedSprite>();
            tranModelPos = objEquip.transform.FindChild("ModelPos");


            uiCharacterDetail = transform.FindChild("UI_002CharactercDetail").GetComponent<UICharacterMessage>();

            checkEquip = transform.FindChild("CheckBox_ChaType/Btn_EquipInfo").GetComponent<UICheckbox>();
            checkProperty = transform.FindChild("CheckBox_ChaType/Btn_DetailInfo").GetComponent<UICheckbox>();
            checkTitle = transform.FindChild("CheckBox_ChaType/Btn_Designation").GetComponent<UICheckbox>();
            checkDaimon = transform.FindChild("CheckBox_ChaType/Btn_MagicSoul").GetComponent<UICheckbox>();

            titleui = transform.FindChild("UITitle").GetComponent<UITitle>();
            uistorage = transform.FindChild("UI_Storage").GetComponent<UIStorage>();
            uidaimon = transform.FindChild("UIDaimon").GetComponent<UIDaimon>();
          
            BtnTrade = objEquip.transform.FindChild("Btn_BuffInfo").gameObject;
            LabelTrade = BtnTrade.transform.FindChild("Label_Level").GetComponent<UILabel>();
            BtnStrength = objEquip.transform.FindChild("Btn_StrengthAct").gameObject;
            LableStengthLevel = BtnStrength.transform.FindChild("Label_Level").GetComponent<UILabel>();

        }


        // These two steps run on every call, not just the first, so each Show re-initialises the
        // detail panel and hides the overdue label.
        uiCharacterDetail.Init();
         OverdueLabel.SetActive(false);
    }

    public void UpdataBase()
    {
        // Refreshes the cached player only while the panel is open; otherwise role stays as Show
        // or Hide left it.
        if (!bShow)
        {
            return;
        }
        role = PlayerManager.Instance.GetMainPlayer();

    }
    private void ShowCharactorModel()
    {
        // showWindow is inherited; the model is built only while it is set.
        if (showWindow)
        {
            pd = new PlayerDisplay(role.byGender, role.byOccupation, role.byHead, role.byStature, role.byConstellation);


            // The model is built from the player's current equipment plus the appearance values
            // packed into pd.
            objModel = UIManager.Instance.ShowUICharacter(role.GetCurEquip(), pd);

            // Reparents first, then resets the local scale and position so that the model sits
            // exactly on the ModelPos anchor, whatever transform it was created with.
            objModel.transform.parent = tranModelPos;
            objModel.transform.localScale = Vector3.one;
            objModel.transform.localPosition = Vector3.zero;
        }
    }


    public void HideTradeBless()
    {
        if (BtnTrade != null)
        {
            BtnTrade.SetActive(false);
        }
    }

    private void InitBaseData()
    {
        // Covers positions 1..13, the fashion slot included; it relies on bShow already being
        // true, or every call would return at once.
        for (int n = 1; n < 14; n++)
        {
            EquipEquipment(n);
        }

        LabelName.text = role.DisName;
        labLv.text = "Lv." + role.byLevel.ToString();
        labOcc.text = DataManager.Instance.GetOccString(role.byOccupation);
        ShowCurPower();
        // VIP level 0 gets fixed sprites; otherwise the level sprite name comes from
        // Helper.GetNumToString.
        if (role.VipLevel == 0)
        {
            sprVipE.spriteName = "Icon_0131";
            sprVipELv.spriteName = "Icon_0133";
        }
        else
        {
            sprVipE.spriteName = "Icon_0132";
            sprVipELv.spriteName = Helper.Instance.GetNumToString(role.VipLevel);
        }

        // The trade button shows only when trade info exists and its family id is non-zero; its
        // label shows the trade level.
        if (DataManager.Instance.MyTradeInfo == null || DataManager.Instance.MyTradeInfo.unFamilyID == 0)
        {
            BtnTrade.SetActive(false);
        }
        else
        {
            BtnTrade.SetActive(true);
            LabelTrade.text = DataManager.Instance.MyTradeInfo.level.ToString();
        } 

        SetStrengthLevelLable();
    }

    /// <summary>
    /// Takes the minimum over all ten StrengthLevel entries; for example {5,3,7,0,…} gives 0, and
    /// all entries at 4 give 4.
    /// </summary>
    private int GetLevelMin()
    {
        int level = StrengthLevel[0];
        for (int i = 0; i < StrengthLevel.Length; i++)
        {
            if (StrengthLevel[i] < level)
            {
                level = StrengthLevel[i];
            }
        } 

        return level;
    }

    /// <summary>
    /// Returns the Level of the last list entry whose Level is at most curminlevel, or 0 if none
    /// qualifies; with a list 3,6,9 and a minimum of 7 this yields 6.
    /// </summary>
    private int GetCurLevel()
    {
        int curLevel = 0;
        for (int i = 0; i < DataManager.Instance.StrengthActivationConfiger.ActivationLevelList.Count;i++ )
        {
            if (DataManager.Instance.StrengthActivationConfiger.ActivationLevelList[i].Level<=curminlevel)
            {
                curLevel = DataManager.Instance.StrengthActivationConfiger.ActivationLevelList[i].Level;
            } 
        } 
        return curLevel;
    }

    private void SetStrengthLevelLable()
    {
        curminlevel = GetLevelMin();
        LableStengthLevel.text = GetCurLevel().ToString();
    }

    /// <summary>
    /// InItCompent runs before anything touches the cached widgets, and role is loaded before
    /// InitBaseData and ShowCharactorModel read it.
    /// </summary>
    public override void Show()
    { 
        InItCompent();
        base.Show();
        // Set before InitBaseData so the EquipEquipment calls inside it are not skipped.
        bShow = true;
        showType = 1;
        objEquip.SetActive(true);
        uiCharacterDetail.Hide();
        uistorage.Hide();
        uidaimon.Hide();
        titleui.Hide();
        role = PlayerManager.Instance.GetMainPlayer();

        InitBaseData();
        ShowCharactorModel();
      
        // Matches showType 1 set above, so the equipment tab appears selected.
        checkEquip.isChecked = true;

        // The daimon tab checkbox is visible only while DaimonOff is false.
        if (!GameApp.gameShows.DaimonOff)
        {
            checkDaimon.gameObject.SetActive(true);
        }
        else
        {
            checkDaimon.gameObject.SetActive(false);
        }
    }

    public override void Hide()
    {
        // Destroys the model created by ShowCharactorModel; role is cleared, so refreshes need a
        // new Show.
        Destroy(objModel.gameObject);
        UIManager.Instance.ShowTradeInfo(false);
        uiCharacterDetail.Hide();
        base.Hide();
      
        bShow = false;
        role = null;
    }


    void showCurCheck()
    {
        // Re-checks the checkbox of the tab that is still open; a click on a tab whose function is
        // unavailable calls this so that the selection returns.
        switch (showType)
        {
            case 1:
                checkEquip.isChecked = true; break;
            case 2:
                checkProperty.isChecked = true; break; 
            case 3:
                checkDaimon.isChecked = true; break;
            case 4:
                checkTitle.isChecked = true; break;
            default:
                break;
        }
    }

    
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                Onclick(name);
                break;
        }
    }

    public void UpdeateModelShow()
    {
        ShowCharactorModel();
        SetStrengthLevelLable();
    }

    /// <summary>
    /// Refreshes one slot from the main player's equipment. Positions 1..12 update the icon,
    /// quality sprite and upgrade label, and position 13 updates the fashion widgets and returns
    /// early.
    /// </summary>
    public void EquipEquipment(int pos)
    {
        if (!bShow)
        {
            return;
        }
        Goods equip = PlayerManager.Instance.GetMainPlayer().GetEquipment(pos);
         
         // Level1 is hidden first, so a slot that lost its item or has GoodLevel 0 does not keep
         // the old sprite.
         if (pos == 11 || pos == 12)
         {
             Level1[pos - 11].gameObject.SetActive(false);
         }
        if (equip != null)
        {
            GoodsData gd = GoodsManager.Instance.GetGoods(equip.OrgName);
           
            if (pos == 13)//时装背饰
            {
               
                // A positive timeout value means the item has not expired and shows in normal
                // colour; otherwise it is greyed, with the overdue label shown.
                if (equip.GetAddValue2(EGOODS_ADDON_PRO.EGAP_FASHION_ACTUAL_TIMEOUT_VALUE_ADD)>0 )// 时装没有过期
                {
                    FashionIcon.spriteName = gd.IconName;
                    FashionIcon.color = Color.white;
                    FashionLevel.gameObject.SetActive(true);
                    FashionLevel.spriteName = GoodsManager.Instance.GetLevelIconName(gd.Quality);
                    OverdueLabel.SetActive(false);
                }
                else//如果时装过期
                {
                    FashionIcon.spriteName = gd.IconName;
                    FashionIcon.color = Color.grey;
                    FashionLevel.gameObject.SetActive(true);
                    FashionLevel.spriteName = "Icon_0030";
                    OverdueLabel.SetActive(true);
                }

                // Returning here keeps position 13 away from the per-slot arrays, which hold only
                // 12 or 13 entries.
                equip = null;

                return;
            }

            // An upgrade value of 5 shows "+5"; 0 leaves the label empty.
            int val = equip.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
            if (val != 0)
            {
                  labStren[pos-1].text = "+"+val.ToString();
            }
            else
            {
                labStren[pos-1].text =  string.Empty;
            }

            // Only positions 1..10 feed the activation minimum.
            if (pos < 11)//取前10个强化总值
            {
                StrengthLevel[pos - 1] = val;
            }

            if (gd != null)
            {
                 Icon[pos].spriteName = gd.IconName;  
                 // The quality sprite appears only above quality 1; quality 3, for example, builds
                 // "Icon_0027".
                 Level[pos - 1].gameObject.SetActive(gd.Quality > 1);

                 if (gd.Quality > 1)
                 {
                     Level[pos - 1].spriteName = "Icon_00" + (24 + gd.Quality).ToString();
                 }

               
                // Only positions 11 and 12 use Level1; GoodLevel 2 builds "Icon_0036", and
                // MakePixelPerfect resizes the sprite to its native size.
                if (gd.GoodLevel > 0 && pos > 10)
                {
                    Level1[pos - 11].gameObject.SetActive(true);
                    Level1[pos - 11].spriteName ="Icon_00"+( 34 + gd.GoodLevel).ToString();
                    Level1[pos-11].MakePixelPerfect();
                }
                    
           
                
            }

            gd = null;
        }
        else
        {
            // An empty slot shows its background sprite; position 13 skips the arrays, since
            // ShowPosBgIcon already resets its widgets.
            ShowPosBgIcon(pos);
            if (pos != 13)
            {
                labStren[pos-1].text = string.Empty;
                Level[pos - 1].gameObject.SetActive(false);
                if (pos < 11)
                {
                    StrengthLevel[pos - 1] = 0;
                }
            }
        }
        equip = null;
    }



    void Onclick(string name)
    {

        // Any click name containing "Box_Equip_", the fashion box included, goes to EuqipClick
        // before the tab switch.
        if (name.IndexOf("Box_Equip_") != -1)
        {
            EuqipClick(name);
            return;
        }

        switch (name)
        {
            case "Btn_DetailInfo":
                {
                    // Clicking the tab that is already open does nothing, so the panels are not
                    // rebuilt.
                    if (showType == 2)
                    {
                        return;
                    }
                    showType = 2;

                    objEquip.SetActive(false);
                    uiCharacterDetail.Show();
                    titleui.Hide();
                    uistorage.Hide();
                    uidaimon.Hide();
                    UIManager.Instance.HidePackage();
                    break;
                }
            case "Btn_EquipInfo":
                {

                    if (showType == 1)
                    {
                        return;
                    }
                    showType = 1;
                    objEquip.SetActive(true);
                    uiCharacterDetail.Hide();
                    titleui.Hide();
                    uistorage.Hide();
                    uidaimon.Hide();
                    ShowCharactorModel();
                    // Only the equipment tab shows the package and rebuilds the model; the other
                    // tabs hide the package.
                    UIManager.Instance.ShowPackage(MenuLeftType.UICHARACTER);
                    ShowCurPower();
                   
                    break;

                }
            case "Btn_Designation":
                {

                    // Gated by DataManager.FunctionCanUse(13); when it returns false, showCurCheck
                    // restores the previous tab's checkbox and nothing else changes.
                    if (DataManager.Instance.FunctionCanUse(13))
                    {
                        if (showType == 4)
                        {
                            return;
                        }
                        showType = 4;

                        objEquip.SetActive(false);
                        uiCharacterDetail.Hide();
                        titleui.Show();
                        uistorage.Hide();
                        uidaimon.Hide(); 

                        UIManager.Instance.HidePackage();
                        break;

                    }
                    else
                    {
                        showCurCheck();
                    }
                    break;
                }
         

            case "Btn_MagicSoul":
                {
                    // With DaimonOff the click is ignored entirely, matching the hidden checkbox
                    // in Show.
                    if (GameApp.gameShows.DaimonOff)
                    {
                        return;
                    }
                    if (DataManager.Instance.FunctionCanUse(14))
                    {
                        if (showType == 3)
                        {
                            return;
                        }
                        showType = 3;
                        objEquip.SetActive(false);
                        uiCharacterDetail.Hide();
                        titleui.Hide();
                        uistorage.Hide();
                        uidaimon.Show();
                        UIManager.Instance.HidePackage();
                        break;
                    }
                    else
                    {
                        showCurCheck();
                    }
                    break;
                }
            case "Btn_BuffInfo":
                {
                    UIManager.Instance.ShowTradeInfo(true);
                    break;
                }

            case "Btn_BgPower":
                {
                    break;
                }

            case "Btn_StrengthAct":
                {
                    UIManager.Instance.ShowStrenActUI();
                    break;
                }
            default:
                break;

        }

    }

    /// <summary>
    /// The fashion box is matched by name and maps to position 13. The other boxes are found by
    /// name in CheckItem, where index n is position n+1. The highlight moves even for an empty
    /// slot, and tips and SetEquipPos run only when an item is equipped.
    /// </summary>
    void EuqipClick(string name)
    {
        if (name.Equals("Box_Equip_fashion"))//时装背饰
        {
            Goods equip = PlayerManager.Instance.GetMainPlayer().GetEquipment(13);
            if (equip != null)
            {
                UIManager.Instance.ShowGoodsTips(equip, ShowType.SHOW_EQUIP);
                DataManager.Instance.SetEquipPos(13);
            }
            return;
        }

        for (int n = 0; n < 12; n++)
        {
            if (CheckItem[n].transform.name.Equals(name))
            {
                UIManager.Instance.SetPublicCheck(CheckItem[n].transform);
                Goods equip = PlayerManager.Instance.GetMainPlayer().GetEquipment(n + 1);
                if (equip != null)
                {
                    UIManager.Instance.ShowGoodsTips(equip, ShowType.SHOW_EQUIP);
                    DataManager.Instance.SetEquipPos(n + 1);
                }
                break;
            }
            
            
        }
    }

    public void UpdateMpBar()
    {
        if (!bShow)
        {
            return;
        }
        // Formats as "current / max" from the main player's battle properties.
        uiCharacterDetail.Label_mp.text = PlayerManager.Instance.GetMainPlayer().wMp
           + " / " + PlayerManager.Instance.GetMainPlayer().BattleProperty.MaxMp.ToString();
    }

    public void UpdateExpBar()
    {
        if (!bShow)
        {
            return;
        }
        uiCharacterDetail.UpdateExpBar();
    }

    public void UpdateHpBar()
    {
        if (!bShow)
        {
            return;
        }
        uiCharacterDetail.Label_hp.text = PlayerManager.Instance.GetMainPlayer().Hp.ToString()
           + " / " + PlayerManager.Instance.GetMainPlayer().BattleProperty.MaxHp.ToString();
    }

    /// <summary>
    /// Sets each position's empty-slot background sprite; position 13 also hides its quality and
    /// overdue widgets, and any other value does nothing.
    /// </summary>
    public void ShowPosBgIcon(int pos)
    {
        switch (pos)
        { 
            case 1:Icon[1].spriteName = "Bg_08";break;
            case 2:Icon[2].spriteName = "Bg_17";break;
            case 3: Icon[3].spriteName = "Bg_11"; break;
            case 4: Icon[4].spriteName = "Bg_13"; break;
            case 5: Icon[5].spriteName = "Bg_09"; break;
            case 6: Icon[6].spriteName = "Bg_14"; break;
            case 7: Icon[7].spriteName = "Bg_12"; break;
            case 8: Icon[8].spriteName = "Bg_10"; break;
            case 9: Icon[9].spriteName = "Bg_15"; break;
            case 10: Icon[10].spriteName = "Bg_16"; break;
            case 11: Icon[11].spriteName = "Bg_19"; break; 
            case 12: Icon[12].spriteName = "Bg_19"; break;
            case 13:
                FashionIcon.spriteName = "Bg_11";
                FashionLevel.gameObject.SetActive(false);
                OverdueLabel.SetActive(false);
                break; 
            default:break;

        } 
    }


    /// <summary>
    /// Acts only when the title panel is already showing, reapplying the title layout; OpenTitleUI
    /// below is the inverse case.
    /// </summary>
    public void ShowTitleUI()
    {
        if (titleui.bShow)
        {
            objEquip.SetActive(false);
            uiCharacterDetail.Hide();
            checkTitle.isChecked = true;
            titleui.Show();
            uidaimon.Hide();
            UIManager.Instance.HidePackage();
        }
    }

    public void OpenTitleUI()
    {
        if (!titleui.bShow)
        {
            objEquip.SetActive(false);
            uiCharacterDetail.Hide();
            checkTitle.isChecked = true;
            titleui.Show();
            uidaimon.Hide();
            UIManager.Instance.HidePackage();
        }
    }

    /// <summary>
    /// Switches to the daimon panel only when it is not already showing.
    /// </summary>
    public void OpenDaimon()
    {
        if (!uidaimon.bShow)
        {
            objEquip.SetActive(false);
            uiCharacterDetail.Hide();
            checkDaimon.isChecked = true;
            uidaimon.Show();
            titleui.Hide();
            UIManager.Instance.HidePackage();
        }
    }

    /// <summary>
    /// Passes the flag straight on to the title panel.
    /// </summary>
    public void bShowTime(bool _bshow)
    {
        titleui.bShowLastTime(_bshow); 
    }


    /// <summary>
    /// Opening storage hides the equipment, detail, title and daimon panels; it does nothing when
    /// the reference was not found.
    /// </summary>
    public void ShowUIStorage()
    {
        if (uistorage != null)
        {
            uistorage.Show();
            objEquip.SetActive(false);
            uiCharacterDetail.Hide();
            titleui.Hide();
            uidaimon.Hide();
        }
    }

    public void HideUIstorage()
    {
        if (uistorage != null)
        {
            uistorage.Hide();
        }
    }

    /// <summary>
    /// Forwards the command to the storage panel when one exists.
    /// </summary>
    public void StorageMsg(CmdInfo cmd)
    {
        if (uistorage != null)
        {
            uistorage.OnMsg(cmd);
        }
    }

    public UIDaimon GetUIDaimon()
    {
        if (uidaimon != null)
        {
            return uidaimon; 
        }
        return null;
    }


    /// <summary>
    /// Counts curPowerValue up by addNum each fixed step for about one second. With PowerValue 1000
    /// and a 0.02 s step, addNum is 20 and about 50 steps reach 1000. A value landing in (999,
    /// 1000) is snapped to 1000 to absorb float drift. Afterwards the counter, step and timer reset
    /// for the next run.
    /// </summary>
    void FixedUpdate()
    {
        if (bshoweffect)
        {
            lasttime -= Time.fixedDeltaTime;
            if (lasttime > 0)
            {
               curPowerValue += addNum;
               if (curPowerValue > role.PowerValue - 1 && curPowerValue < role.PowerValue)
               {
                   curPowerValue = role.PowerValue;
               }
                labPower.text =((int)curPowerValue).ToString();
            }
            else
            {
                bshoweffect = false;
                curPowerValue = 0f;
                lasttime = 1f;
                addNum = 0;
            }
        }
    }

    /// <summary>
    /// Arms the count-up only after initialisation and while a player is loaded. Each call
    /// recomputes the step, but curPowerValue is not reset, so a call made mid-animation continues
    /// from the current value with the new step.
    /// </summary>
    public void ShowCurPower()
    {
        if (bInit&&role!=null)
        {
                  addNum = role.PowerValue/50f;
             if (!bshoweffect)
             {
                 bshoweffect = true;
             }
        }
    } 
}
