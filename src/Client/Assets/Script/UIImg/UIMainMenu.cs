/*
 * Runs a tabbed main-menu window that keeps at most one sub-panel open, recorded in curShow, with
 * the shared package panel shown beside some of them. Init must run first: it finds every child
 * panel and tab checkbox once, and most other methods use those fields without null checks.
 * ShowbyType checks a feature gate, closes the current panel through hideOpenUI and HideByType,
 * opens the new one and ticks its tab. IsShow tracks window visibility so the base Show and Hide
 * run only on a change. The remaining methods forward messages and queries to child panels.
 */
using System;
using Games.Item;
using GF.Common;
using GF.Platform;
using UnityEngine;
using LitJson;

public class UIMainMenu : UIWindow
{
    /* 玩家UI */
    private UICharacter uiCharacter;
    private UICheckbox checkCharacter;
    private UICheckbox checkForging;
    private UICheckbox checkSkill;
    private UICheckbox checkTrade;
    private UICheckbox checkLog;
    private UICheckbox checkSocial;
    private UICheckbox checkMagic;
    private UICheckbox checkPet;
    /*   背包      */
    private UIPackage uiPackage;

    private UISkillPanel uiSkillPanel;
    private UIQuest uiQuest;
    private UISocial uiSocial;
    private UIShop uiShop;
    private UITrade uiTrade;
    private UIPetAndRide uiPetAndRide;
    private UIMagicCube uimagiccube;

    /* cache */
    public UI_Forging uiForging = null;
    /// <summary>
    /// Cached transform used for every child lookup in InitCompnet.
    /// </summary>
    private Transform myTrans;
    /*  显示的界面   */
    MainMenuType curShow;
    /// <summary>
    /// Whether the window is visible, tracked here so repeated Show or Hide calls do nothing.
    /// </summary>
    bool IsShow = false;
    /// <summary>
    /// Guards InitCompnet so repeated Init calls do not look the children up again.
    /// </summary>
    bool bInit;
    /* init */
    //---------------------------------------------------
    public UIMainMenu()
    {

    }

    public void Init()
    {
        InitCompnet();
    }
    //---------------------------------------------------
    public override void Show()
    {
        // A second Show while visible does nothing, so the sound plays once per opening.
        if (IsShow)
            return;
        IsShow = true;
        base.Show();
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound509", false);

        // After Hide, curShow is UINULL, so each opening through Show lands on the character
        // panel. ShowbyType opens the window through ShowThis instead, which skips both the sound
        // and this default.
        if (curShow == MainMenuType.UINULL)
        {
            ShowbyType(MainMenuType.UICHARACTER);
        }
    }
    public override void Hide()
    {
        // Already hidden: only the base hide runs, with no state change.
        if (!IsShow)
        {
            base.Hide();
            return;
        }
        IsShow = false;
        // The character tab is ticked so that the next opening, which defaults to the character
        // panel, shows the matching tab.
        checkCharacter.isChecked = true;
        // Closing the open panel also resets curShow to UINULL, which the next Show relies on.
        HideByType(curShow);
        base.Hide();
        UnitySingleton<UIManager>.Instance.CancelPublicChoose();
    }
    //---------------------------------------------------
    private void InitCompnet()
    {
        if (!bInit)
        {
            // Runs once. Each path must exist under this window, or the GetComponent call on the
            // missing child throws.
            bInit = true;
            myTrans = transform;
            this.uiCharacter = myTrans.FindChild("UI_01Character").GetComponent<UICharacter>();
            this.uiCharacter.Init();
            /*  check   */
            checkCharacter = myTrans.Find("CheckButtons/Check_Character").GetComponent<UICheckbox>();
            checkForging = myTrans.Find("CheckButtons/Check_Forge").GetComponent<UICheckbox>();
            checkSkill = myTrans.Find("CheckButtons/Check_Skill").GetComponent<UICheckbox>();
            checkLog = myTrans.Find("CheckButtons/Check_Task").GetComponent<UICheckbox>();
            checkSocial = myTrans.Find("CheckButtons/Check_Social").GetComponent<UICheckbox>();
            checkTrade = myTrans.Find("CheckButtons/Check_Trade").GetComponent<UICheckbox>();
            checkMagic = myTrans.Find("CheckButtons/Check_Shop").GetComponent<UICheckbox>();
            checkPet = myTrans.Find("CheckButtons/Check_Pet").GetComponent<UICheckbox>();

            this.uiPackage = myTrans.FindChild("UI_Package").GetComponent<UIPackage>();
            this.uiPackage.Init();

            uiSkillPanel = myTrans.FindChild("UI_06Skill").GetComponent<UISkillPanel>();

            this.uiForging = myTrans.FindChild("UI_05EquipForge").GetComponent<UI_Forging>();

            this.uiQuest = myTrans.FindChild("UI_08TaskLog").GetComponent<UIQuest>();
            this.uiQuest.Init();

            this.uiTrade = myTrans.FindChild("UI_TradeUnion").GetComponent<UITrade>();

            this.uiSocial = myTrans.FindChild("UI_04Social").GetComponent<UISocial>();
            // curShow starts at UINULL so the first Show opens the character panel.
            curShow = MainMenuType.UINULL;
            this.uiShop = myTrans.FindChild("UIShop").GetComponent<UIShop>();

            this.uimagiccube = myTrans.FindChild("UIMagicCube").GetComponent<UIMagicCube>();
            this.uiPetAndRide = myTrans.FindChild("UI_02RidePet").GetComponent<UIPetAndRide>();
        }

    }

    public void ShowStrenth(MSGS2C_UPGRADEINFO goods)
    {
        // showWindow is an inherited flag; the forge panel is switched to and filled only while it
        // is set.
        if (showWindow)
        {
            ShowbyType(MainMenuType.UIGRADE);
            uiForging.SetGoodUpInfo(goods);
            checkForging.isChecked = true;
        }
    }

    public void UpdateIllusion()
    {
        // The illusion view is refreshed only while showWindow is set.
        if (showWindow)
        {
           uiPetAndRide.UpdateIllusion();
        }
    }

    //显示商城UI
    public void ShowShopUI(MSGS2C_SHOPOPEN msg)
    {
        if (uiShop != null)
        {
            // The shop is filled from the message before the switch, and ShowbyType then closes
            // any other panel and shows the package in shop layout.
            uiShop.Open(msg);
            ShowbyType(MainMenuType.UISHOP);
        }
    }
    public void IllusionUnlock(uint illusionID)
    {
        if (uiPetAndRide != null)
        {
            uiPetAndRide.IllusionUnlock(illusionID);
        }
    }
 
    //出售开关
    public void HideSell(bool bShow)
    {
        if (uiShop != null) uiShop.HideSell(bShow);
    }
    
    //---------------------------------------------------
    private void hideOpenUI(MainMenuType type)
    {

        // Hides whatever was open, records the new type and always hides the package. Callers that
        // want the package call ShowInType after this; calling it before would be undone here.
        if (curShow != MainMenuType.UINULL)
        {
            HideByType(curShow);
        }
        curShow = type;
        uiPackage.Hide();
    }
    public MainMenuType GetCurShowUI()
    {
        return curShow;
    }
    /*  根据类型显示相应UI      */
    public bool ShowbyType(MainMenuType type)
    {

        // Asking for the panel already open returns false without work, except storage, which is
        // rebuilt every time. For example, opening UISKILL twice returns false the second time.
        if (curShow == type && curShow != MainMenuType.UISTORAGE)
        {
            return false;
        }

        switch (type)
        {
            case MainMenuType.UICHARACTER:
                {
                    // ShowThis makes the window visible without the opening sound or Show's
                    // default panel.
                    ShowThis();
                    hideOpenUI(type);
                    this.uiCharacter.Show();
                    this.uiCharacter.InitMainUI(this);
                    // The package is shown in character layout after hideOpenUI hid it; the order
                    // matters.
                    uiPackage.ShowInType(MenuLeftType.UICHARACTER);
                    checkCharacter.isChecked = true;
                }
                break;
            case MainMenuType.UIASTROLOGY:
                // No panel here: curShow is not changed and true is still returned. UICOMPOSITE
                // and UIOPTION behave the same.
                break;
            case MainMenuType.UISKILL:
                hideOpenUI(type);
                uiSkillPanel.Show();
                checkSkill.isChecked = true;
                ShowThis();
                break;
            case MainMenuType.UIQUEST:
                ShowThis();
                hideOpenUI(type);
                this.uiQuest.Show();
                break;
            case MainMenuType.UISOCIAL:
                hideOpenUI(type);
                this.uiSocial.Show();
                ShowThis();
                break;
            case MainMenuType.UIRIDEILLUSION:
                // FunctionCanUse with the case's number decides access. On refusal, checkCurUI
                // restores the tick on the current panel's tab, curShow is kept and false is
                // returned. For example, clicking Check_Pet while the skill panel is open and gate
                // 1 is closed re-ticks the skill tab.
                if(UnitySingleton<DataManager>.Instance.FunctionCanUse(1))
                {
                    ShowThis();
                    hideOpenUI(type);
                    uiPetAndRide.ShowRideIllusion();
                    checkPet.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UIPET:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(1))
                {
                    ShowThis();
                    hideOpenUI(type);
                    uiPetAndRide.Show();
                    checkPet.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UIKAGE:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(14))
                {
                    hideOpenUI(type);
                    this.uiCharacter.Show();
                    this.uiCharacter.InitMainUI(this);
                    // Opens the character panel and then the daimon view inside it, under the
                    // character tab; HideByType closes it like the character panel.
                    OpenDaimon();
                    checkCharacter.isChecked = true;
                    ShowThis();
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UIGRADE:
                if (!UnitySingleton<DataManager>.Instance.FunctionCanUse(2))
                {
                    checkCurUI();
                    return false;
                }
                ShowThis();
                hideOpenUI(type);
                this.uiForging.Show();
                // Unlike the other cases, the package is shown through UIManager rather than
                // uiPackage directly.
                UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UISTRENGHTHEN);
                checkForging.isChecked = true;
                break;
            case MainMenuType.UIFORGE:
                if (!UnitySingleton<DataManager>.Instance.FunctionCanUse(9))
                {
                    checkCurUI();
                    return false;
                }
                ShowThis();
                hideOpenUI(type);
                this.uiForging.ShowMake();
                checkForging.isChecked = true;
                break;
            case MainMenuType.UIREFINE:
                if (!UnitySingleton<DataManager>.Instance.FunctionCanUse(8))
                {
                    checkCurUI();
                    return false;
                }
                ShowThis();
                hideOpenUI(type);
                this.uiForging.ShowRefine();
                checkForging.isChecked = true;
                break;
            case MainMenuType.UICOMPOSITE:
                break;
            case MainMenuType.UIOPTION:
                break;

            case MainMenuType.UISHOP:
                hideOpenUI(type);
                uiShop.Show();
                uiPackage.ShowInType(MenuLeftType.UISHOP);
                ShowThis();
                break;
            case MainMenuType.UISTORAGE:
                // Reached even when storage is already open: hideOpenUI first closes it through
                // HideByType, and then the character panel and storage view are rebuilt.
                hideOpenUI(type);
                ShowThis();
                this.uiCharacter.Show();
                this.uiCharacter.InitMainUI(this);
                this.uiCharacter.ShowUIStorage();
                uiPackage.ShowInType(MenuLeftType.UISTORAGE);
                break;
            case MainMenuType.UIINLAY:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(10))
                {
                    ShowThis();
                    hideOpenUI(type);
                    uiPackage.ShowInType(MenuLeftType.UIINALY);
                    // The three magic-cube cases share one panel and pass 1, 2 or 3 to ShowType,
                    // each with its own gate and package layout.
                    uimagiccube.ShowType(1);
                    checkMagic.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UICOMPOSE:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(20))
                {
                    ShowThis();
                    hideOpenUI(type);
                    uiPackage.ShowInType(MenuLeftType.UICOMPOSE);
                    uimagiccube.ShowType(2);
                    checkMagic.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UITRANSFORM:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(21))
                {
                    ShowThis();
                    hideOpenUI(type);
                    uiPackage.ShowInType(MenuLeftType.UITRANSFORM);
                    uimagiccube.ShowType(3);
                    checkMagic.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UITITLE:
                hideOpenUI(type);
                this.uiCharacter.Show();
                this.uiCharacter.InitMainUI(this);
                this.OpenTitleUI();
                checkCharacter.isChecked = true;
                ShowThis();
                break;
            case MainMenuType.UIDRAGON:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(3))
                {
                    ShowThis();
                    hideOpenUI(type);
                    // Opens the skill panel and then its dragon view, so HideByType closes it
                    // together with the skill panel.
                    this.uiSkillPanel.Show();
                    this.uiSkillPanel.ShowDragon();
                    checkSkill.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            case MainMenuType.UITRADE:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(5))
                {
                    ShowThis();
                    hideOpenUI(type);
                    this.uiTrade.Show();
                    checkTrade.isChecked = true;
                }
                else
                {
                    checkCurUI();
                    return false;
                }
                break;
            // Unknown types do nothing but still return true.
            default:
                break;
        }
        return true;
    }

    private void ShowThis()
    {
        // Shows the base window once; unlike Show, it plays no sound and picks no default panel.
        if (!IsShow)
        {
            IsShow = true;
            base.Show();
        }
    }
    public void ShowSkillInType(int type)
    {
        ShowbyType(MainMenuType.UISKILL);
        // Runs even when ShowbyType returns false because skills are already open, so the sub-type
        // still changes.
        uiSkillPanel.ShowSkillByType(type);
    }

    public void SetStrenghCheck(int gID)
    {
        uiPackage.SetStrenghCheck(gID);
    }

    public void SetStrenghCheck()
    {
        uiPackage.SetStrenghCheck();
    }

    public void ShowPage(int page)
    {
        uiPackage.ShowPage(page);
    }

    public void EquipEquipment(int pos)
    {
        this.uiCharacter.EquipEquipment(pos);
        // The model is refreshed after equipping so it reflects the new item.
        uiCharacter.UpdeateModelShow();
    }

    public void ChangeGoods(Goods goods, int type)
    {
        uiPackage.ChangeGoods(goods, type);
    }

    //显示时间物品时间更新
    public void UpShowData()
    {
        uiPackage.UpShowData();
    }
    //买卖行时间更新
    public void UpTradeData()
    {
        uiPackage.UpTradeData();
    }


    public void AddCDTime(int Cdtype, string IDType, ulong usetime)
    {
        uiPackage.AddCDTime(Cdtype, IDType, usetime);
    }

    //---------------------------------------------------
    //---------- UPDATE ------------------
    public void UpdateMpBar()
    {
        // Bar updates are skipped while the window is hidden.
        if (false == IsShow)
        {
            return;
        }
        this.uiCharacter.UpdateMpBar();
    }

    public void UpdateExpBar()
    {
        if (false == IsShow)
        {
            return;
        }
        this.uiCharacter.UpdateExpBar();
    }
    public void UpdateHpBar()
    {
        if (false == IsShow)
        {
            return;
        }
        this.uiCharacter.UpdateHpBar();
    }
    public void UpdateSkillShow(int sId)
    {
        // Needs both the window and the skill panel to be visible.
        if (false == IsShow || !uiSkillPanel.IsShow)
        {
            return;
        }
        uiSkillPanel.UpdateSkillShow(sId);
    }
    public void UpdateAllSkillEquipState()
    {
        if (false == IsShow || !uiSkillPanel.IsShow)
        {
            return;
        }
        uiSkillPanel.UpdateAllSkillEquip();
    }
    public void UpChaerInfo()
    {
        // Base character info is refreshed only while the window is visible.
        if (false == IsShow)
        {
            return;
        }

        this.uiCharacter.UpdataBase();
    }
    public void HideUICharacterTradeBless()
    {
        if (false == IsShow)
        {
            return;
        }
        this.uiCharacter.HideTradeBless();
    }

    public void ShowQusetDetail(Quest quest)
    {
        uiQuest.ShowDetail(quest);
    }

    //---------------------------------------------------
    private void HideByType(MainMenuType type)
    {

        // Only the panel recorded in curShow is closed; any other type returns without resetting
        // curShow.
        if (curShow != type)
        {
            return;
        }
        switch (type)
        {
            case MainMenuType.UICHARACTER:
            case MainMenuType.UITITLE:
                // Character and title views share the character panel, which is closed together
                // with the package.
                this.uiCharacter.Hide();
                uiPackage.Hide();
                break;
            case MainMenuType.UIASTROLOGY: break;
            case MainMenuType.UISKILL:
            case MainMenuType.UIDRAGON:
                this.uiSkillPanel.Hide();
                break;
            case MainMenuType.UIQUEST: this.uiQuest.Hide(); break;
            case MainMenuType.UISOCIAL: this.uiSocial.Hide(); break;
            case MainMenuType.UIPET:
            case MainMenuType.UIRIDEILLUSION:
                uiPetAndRide.Hide();
                break;
            case MainMenuType.UIKAGE:
                this.uiCharacter.Hide();
                uiPackage.Hide();
                break;
            case MainMenuType.UIFORGE:
            case MainMenuType.UIREFINE:
            case MainMenuType.UIGRADE:
                this.uiForging.Hide();
                uiPackage.Hide();
                break;
            case MainMenuType.UICOMPOSITE: break;
            case MainMenuType.UIOPTION: break;
            case MainMenuType.UISHOP:
                uiShop.Hide();
                break;
            case MainMenuType.UISTORAGE:
                // Storage closes only the character panel, not the package.
                this.uiCharacter.Hide();
                break;
            case MainMenuType.UIINLAY:
            case MainMenuType.UICOMPOSE:
            case MainMenuType.UITRANSFORM:
                uimagiccube.Hide();
                break;
            case MainMenuType.UITRADE:
                this.uiTrade.Hide();
                break;
            default:
                break;
        }
        // Reached for every matching type, including those with nothing to close.
        curShow = MainMenuType.UINULL;
    }

    //---------------------------------------------------
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only clicks are handled; the control's name selects the action in onClick.
        switch (envent)
        {
            case EUIEvent.OnClick:
                onClick(name);
                break;
        }
    }
    public UI_Forging GetUIForgin()
    {
        return this.uiForging;
    }

    public UISocial GetUISocial()
    {
        return this.uiSocial;
    }

    private void onClick(string name)
    {
        switch (name)
        {
            case "Btn_CloseMenu":
                {
                    Hide();
                }
                break;
            case "Check_Skill":
                ShowbyType(MainMenuType.UISKILL);
                break;
            case "Check_Character":
                ShowbyType(MainMenuType.UICHARACTER);
                break;
            case "Check_Task":
                ShowbyType(MainMenuType.UIQUEST);
                break;
            case "Check_Forge":
                // The forge tab opens the upgrade view, and the shop tab opens the magic-cube
                // inlay view.
                ShowbyType(MainMenuType.UIGRADE);
                break;
            case "Check_Social":
                ShowbyType(MainMenuType.UISOCIAL);
                break;
            case "Check_Pet":
                ShowbyType(MainMenuType.UIPET);
                break;
            case "Check_Shop":
                ShowbyType(MainMenuType.UIINLAY);
                break;
            case "Check_Trade":
                ShowbyType(MainMenuType.UITRADE);
                break;
            default:
                break;
        }
    }

    private void checkCurUI()
    {
        // Re-ticks the tab of the open panel after a refused switch. Types not listed, such as
        // shop, storage, trade or UINULL, tick nothing.
        switch (curShow)
        {
            case MainMenuType.UICHARACTER:
                checkCharacter.isChecked = true;
                break;
            case MainMenuType.UIGRADE:
                checkForging.isChecked = true;
                break;
            case MainMenuType.UIQUEST:
                checkLog.isChecked = true;
                break;
            case MainMenuType.UISKILL:
                checkSkill.isChecked = true;
                break;
            case MainMenuType.UISOCIAL:
                checkSocial.isChecked = true;
                break;
            case MainMenuType.UIINLAY:
            case MainMenuType.UICOMPOSE:
                checkMagic.isChecked = true;
                break;
            case MainMenuType.UIPET:
            case MainMenuType.UIRIDEILLUSION:
                checkPet.isChecked = true;
                break;
            default:
                break;
        }
    }

    public void ShowPackage(MenuLeftType type)
    {
        uiPackage.ShowInType(type);
    }

    public UIPackage GetPackage()
    {
        return uiPackage;
    }

    public void HidePackage()
    {
        uiPackage.Hide();
    }

    public void ShowMakeInfo(MSGS2C_MACHININGINFO msg)
    {
        if (uiForging != null)
        {
            uiForging.SetMakeInfo(msg);
        }
    }

    public void ClearMakeInfo()
    {
        if (uiForging != null)
        {
            uiForging.ClearMakeInfo();
        }
    }

    public void ShowForgeEffect()
    {
        if (uiForging != null)
        {
            uiForging.ShowForgeEffect();
        }
    }

    public void OnDragonUpdateValue()
    {
        uiSkillPanel.DragonUpdateValue();
    }
    public void OnDragonUpgrade(MSGS2C_DRAGON_UPGRADE upgrade)
    {
        uiSkillPanel.DragonUp(upgrade);
    }
    public void AtivateGuard()
    {
        uiSkillPanel.AtivateGuard();
    }
    public void DragonUpEnd(MSGS2C_DRAGON_UPGRADE_END upEnd)
    {
        uiSkillPanel.DragonUpEnd(upEnd);
    }

    public bool AddSellGoods(Goods goods)
    {
        // Without a shop panel, nothing is added and false is returned.
        if (uiShop != null)
            return uiShop.AddSellGoods(goods);
        return false;
    }
    public void UpDateGoodsNum(uint goodsid, int num)
    {
        if (uiShop != null)
            uiShop.UpDateGoodsNum(goodsid, num);
    }
    public void SellClear()
    {
        if (uiShop != null)
            uiShop.SellClear();

    }
   
    public void RefreshGoodsNum(uint goodsindex,int num)
    {
        if (uiShop != null)
            uiShop.RefreshGoodsNum(goodsindex, num);
    }

    public void ShowTitleUI()
    {
        uiCharacter.ShowTitleUI();
    }
    public void OpenTitleUI()
    {
        uiCharacter.OpenTitleUI();
    }

    public void OpenDaimon()
    {
        uiCharacter.OpenDaimon();
    }
    public void bShowTime(bool _bshow)
    {
        uiCharacter.bShowTime(_bshow);
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIMainMenu;
    }

    public void StorageMsg(CmdInfo cmd)
    {
        if (uiCharacter != null)
        {
            // Storage messages go to the character panel, which hosts the storage view.
            uiCharacter.StorageMsg(cmd);
        }
    }

    public UITradeManage GetTradeManage()
    {
        return uiTrade.GetTradeManage();
    }

    public UITradeList GetTradeList()
    {
        return uiTrade.GetTradeList();
    }

    public UITrade GetTrade()
    {
        return uiTrade;
    }
    public void UpdateTradeDeedForGod()
    {
        uiTrade.UpdateTradeDeedForGod();
    }
    public void ShowWing()
    {
        if (uiPetAndRide != null)
        {
            uiPetAndRide.ShowRide();
        }
    }
    public void WingExpChange()
    {
        if (uiPetAndRide != null)
        {
            uiPetAndRide.WingExpChange();
        }
    }
    public void MagicCubeMsg(CmdInfo cmd)
    {
        if (uimagiccube != null)
        {
            uimagiccube.OnUIMsg(cmd);
        }
    }

    public void PutInGoods(Goods goods, int type)
    {
        if (uimagiccube != null)
        {
            uimagiccube.PutInGoods(goods, type);
        }
    }

    public void PutOutGoods(int type)
    {
        if (uimagiccube != null)
        {
            uimagiccube.PutOutGoods(type);
        }
    }

    public UInt32 GetInlayGoodsID()
    {
        if (uimagiccube != null && uimagiccube.uiinlay !=null)
        {
            // 0 when the magic-cube panel or its inlay view is absent.
            return uimagiccube.uiinlay.GetEquipID();
        }
        return 0;
    }

    public int GetChoseIndex()
    {
        if (uimagiccube != null && uimagiccube.uiinlay != null)
        {
            // -1 when the magic-cube panel or its inlay view is absent.
            return uimagiccube.uiinlay.GetChoseIndex();
        }
        return -1;
    }

    public UIDaimon GetUIDaimon()
    {
        if(uiCharacter != null)
        {
            // null when there is no character panel.
            return uiCharacter.GetUIDaimon();
        }
        return null;
    }

    public void SetSmeltGoods(Goods SmeltGoods)
    {
        if (uiForging != null)
            uiForging.SetSmeltGoods(SmeltGoods);
    }

    public void UpSmeltInfo(int suitindex,UInt32 goodsid)
    {
        if (uiForging != null)
            uiForging.UpSmeltInfo(suitindex,goodsid);
    }

    public void ClearSmeltInfo()
    {
        if (uiForging != null)
            uiForging.ClearSmeltInfo();
    }

    public UIPet GetUIPet()
    {
        if (uiPetAndRide!=null)
        {
            return uiPetAndRide.GetUIPet();
        }
        return null;
    }
}
