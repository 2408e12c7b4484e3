/*
 * Hosts the forging window, a tab container that switches between the strengthen, make, refine,
 * lorder and smelt sub-panels. Make and lorder share one forge panel that is relabelled for each.
 * showType remembers the current tab as 1 strengthen, 2 refine, 3 make, 4 lorder or 5 smelt. When
 * a locked tab is clicked, showCurCheck uses showType to re-check the previous tab's checkbox, so
 * the selection doesn't move. Each tab switch also asks the UI manager to show the matching
 * left-hand package menu. The remaining public methods pass server data and effects on to the
 * sub-panels; most of them run InitCompent or null-check first, so they can be called before the
 * window has been shown.
 */
using UnityEngine;

/// <summary>
/// UIStreng
/// </summary>
public class UI_Forging : UIWindow
{
    /// <summary>
    /// The ui streng.
    /// </summary>
    public UI_GoodsStrengthen uiStrengh;

    /// <summary>
    /// The uiforge.
    /// </summary>
    public UIEquipForge uiforge;

    /// <summary>
    /// The ui refine.
    /// </summary>
    public UIRefine uiRefine;

    /// <summary>
    /// The ui smelt.
    /// </summary>
    public UISmelt uiSmelt;

    /// <summary>
    /// The check sten.
    /// </summary>
    private UICheckbox checkSten;

    /// <summary>
    /// The check make.
    /// </summary>
    private UICheckbox checkMake;

    /// <summary>
    /// The check refine.
    /// </summary>
    private UICheckbox checkRefine;

    /// <summary>
    /// The check lorder.
    /// </summary>
    private UICheckbox checkLorder;

    /// <summary>
    /// The check smelt.
    /// </summary>
    private UICheckbox checkSmelt;

    /// <summary>
    /// The b init.
    /// </summary>
    private bool bInit;

    /// <summary>
    /// The showtype.
    /// </summary>
    private int showType = 1;

    /// <summary>
    /// The guard makes the lookups run only once, no matter which entry point calls this first.
    /// Every other method that touches the sub-panels or checkboxes depends on these assignments.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        uiStrengh = transform.FindChild("01EquipStreng").GetComponent<UI_GoodsStrengthen>();
        uiforge = transform.FindChild("02EquipMake").GetComponent<UIEquipForge>();
        uiRefine = transform.FindChild("03EquipRefine").GetComponent<UIRefine>();
        uiSmelt = transform.FindChild("UISmelt").GetComponent<UISmelt>();
        checkSten = transform.Find("CheckBox_EquipForge/Btn_Strengthen").GetComponent<UICheckbox>();
        checkMake = transform.Find("CheckBox_EquipForge/Btn_Make").GetComponent<UICheckbox>();
        checkRefine = transform.Find("CheckBox_EquipForge/Btn_Wash").GetComponent<UICheckbox>();
        checkLorder = transform.Find("CheckBox_EquipForge/Btn_Lorder").GetComponent<UICheckbox>();

        checkSmelt = transform.FindChild("CheckBox_EquipForge/Btn_Smelt").GetComponent<UICheckbox>();
    }

    /// <summary>
    /// Shows the cur check.
    /// </summary>
    private void showCurCheck()
    {
        // Re-asserts the checkbox of the tab recorded in showType. Values outside 1 to 5 leave the
        // checkboxes unchanged.
        switch (showType)
        {
            case 1:
                {
                    checkSten.isChecked = true;
                    break;
                }
            case 2:
                {
                    checkRefine.isChecked = true;
                    break;
                }
            case 3:
                {
                    checkMake.isChecked = true;
                    break;
                }
            case 4:
                {
                    checkLorder.isChecked = true;
                    break;
                }
            case 5:
                {
                    checkSmelt.isChecked = true;
                    break;
                }
            default:
                break;
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Events that arrive before the components are looked up are dropped, because the fields
        // would still be unassigned.
        if (!bInit)
        {
            return;
        }
        // The switch looks only at the control name, not at the event type.
        switch (name)
        {
            case "Btn_Strengthen":
                showType = 1;
                uiStrengh.Show();
                uiforge.Hide();
                uiRefine.Hide();
                uiSmelt.Hide();
                UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UISTRENGHTHEN);
                checkSten.isChecked = true;
                break;
            case "Btn_Make":
                // Each tab other than strengthen is gated by a numeric function id from the data
                // manager. When the function is unavailable, showCurCheck restores the previous
                // tab's checkbox instead of switching.
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(9))
                {
                    showType = 3;
                    uiforge.Show();
                    // The make tab reuses the shared forge panel and sets it to the Make label.
                    // The lorder case below shows the same panel with the Lorder label.
                    uiforge.ChangeLable(EUIForgeType.Make);
                    uiStrengh.Hide();
                    uiSmelt.Hide();
                    uiRefine.Hide();
                    UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIMAKE);
                    checkMake.isChecked = true;
                }
                else
                {
                    showCurCheck();
                }
                break;
            case "Btn_Wash":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(8))
                {
                    showType = 2;
                    uiforge.Hide();
                    uiStrengh.Hide();
                    uiSmelt.Hide();
                    uiRefine.Show();
                    UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIREFINE);
                    checkRefine.isChecked = true;
                }
                else
                {
                    showCurCheck();
                }
                break;
            case "Btn_Lorder":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(45))
                {
                    showType = 4;
                    uiforge.Show();
                    uiforge.ChangeLable(EUIForgeType.Lorder);
                    uiStrengh.Hide();
                    uiRefine.Hide();
                    uiSmelt.Hide();
                    UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UILORDER);
                    checkLorder.isChecked = true;
                }
                else
                {
                    showCurCheck();
                }
                break;
            // 冶炼
            case "Btn_Smelt":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(48))
                {
                    showType = 5;
                    uiforge.Hide();
                    uiStrengh.Hide();
                    uiRefine.Hide();
                    uiSmelt.Show();
                    UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UISMELT);
                    checkSmelt.isChecked = true;
                }
                else
                {
                    showCurCheck();
                }
                break;
        }
    }

    /// <summary>
    /// Sets the good info.
    /// </summary>
    /// <param name="goods">Goods.</param>
    public void SetGoodUpInfo(MSGS2C_UPGRADEINFO goods)
    {
        // The components are looked up first, so strengthen data from the server can be delivered
        // even before the window has been opened.
        InitCompent();
        uiStrengh.SetGoodUpInfo(goods);
    }

    /// <summary>
    /// Sets the smelt goods.
    /// </summary>
    /// <param name="SmeltGoods">Smelt goods.</param>
    public void SetSmeltGoods(Goods SmeltGoods)
    {
        InitCompent();
        if (uiSmelt != null)
            uiSmelt.SetGoods(SmeltGoods);
    }

    /// <summary>
    /// Ups the smelt info.
    /// </summary>
    /// <param name="suitindex">Suitindex.</param>
    /// <param name="goodsid">Goodsid.</param>
    public void UpSmeltInfo(int suitindex, uint goodsid)
    {
        // Unlike SetSmeltGoods, this does not run InitCompent. If uiSmelt has not been assigned
        // yet, the call does nothing.
        if (uiSmelt != null)
            uiSmelt.UpInfo(suitindex, goodsid);
    }

    /// <summary>
    /// Clears the smelt info.
    /// </summary>
    public void ClearSmeltInfo()
    {
        if (uiSmelt != null)
            uiSmelt.ClearInfo();
    }

    /// <summary>
    /// Updates the shown goods.
    /// </summary>
    /// <param name="gd">Gd.</param>
    public void UpdateGoodShow(Goods gd)
    {
        uiStrengh.UpdateGoods(gd);
    }

    /// <summary>
    /// Shows this window.
    /// </summary>
    public override void Show()
    {
        // Every open resets to the strengthen tab, with its checkbox checked and the other
        // sub-panels hidden.
        showType = 1;
        InitCompent();
        base.Show();
        checkSten.isChecked = true;
        uiStrengh.Show();
        uiforge.Hide();
        uiRefine.Hide();
        uiSmelt.Hide();

        // The game configuration can switch off the lorder and smelt features, and the matching
        // tab buttons are hidden when it does.
        if (!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.LorderOff)
        {
            checkLorder.gameObject.SetActive(true);
        }
        else
        {
            checkLorder.gameObject.SetActive(false);
        }

        if (!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.SmeltOff)
        {
            checkSmelt.gameObject.SetActive(true);
        }
        else
        {
            checkSmelt.gameObject.SetActive(false);
        }
    }
   
    /// <summary>
    /// Hide this instance.
    /// </summary>
    public override void Hide()
    {
        // All sub-panels are hidden before this window's object is deactivated and the base hide
        // runs.
        uiStrengh.Hide();
        uiforge.Hide();
        uiRefine.Hide();
        uiSmelt.Hide();

        this.gameObject.SetActive(false);
        base.Hide();
    }

    /// <summary>
    /// Sets the make info.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetMakeInfo(MSGS2C_MACHININGINFO msg)
    {
        // The make data goes to the shared forge panel, which serves both the make and lorder
        // tabs.
        if (uiforge != null)
        {
            uiforge.InitData(msg);
        }
    }

    /// <summary>
    /// Clears the make info.
    /// </summary>
    public void ClearMakeInfo()
    {
        if (uiforge != null)
        {
            uiforge.ClearInfo();
        }
    }

    public void ShowForgeEffect()
    {
        if (uiforge != null)
        {
            uiforge.PlayEffect();
        }
    }

    public void ShowMake()
    {
        InitCompent();
        // Opens the window straight onto the make tab by activating its object directly rather
        // than going through Show, so the strengthen reset in Show does not run.
        this.gameObject.SetActive(true);
        checkMake.isChecked = true;
        uiStrengh.Hide();
        uiforge.Show();
        uiforge.ChangeLable(EUIForgeType.Make);
        uiRefine.Hide();
        uiSmelt.Hide();
        UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIMAKE);
    }
    public void ShowRefine()
    {
        InitCompent();
        this.gameObject.SetActive(true);
        uiStrengh.Hide();
        uiforge.Hide();
        uiRefine.Show();
        uiSmelt.Hide();
        // The strengthen checkbox is cleared before the refine checkbox is checked, so strengthen
        // does not stay selected alongside refine.
        checkSten.isChecked = false;
        checkRefine.isChecked = true;

        UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIREFINE);
    }
}
