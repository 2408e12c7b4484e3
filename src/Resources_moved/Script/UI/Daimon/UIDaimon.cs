/*
 * Main guardian panel that owns a tab strip and several child windows, and switches which child
 * fills the shared right-hand drag list. Show finds every child once, resets CurShowType to 0 and
 * opens tab 1. Tab clicks call ShowUI, which points DragContorl.uiroot at the active child and
 * gives it the shared grid and a template item. ShowSwallowChooseUI hands the list to the swallow
 * chooser and hides the tabs, and ShowReturnUI rebuilds the tab recorded in CurShowType. EventMsg
 * decodes server messages by msgtype and forwards them to the children that are open.
 */
using UnityEngine;
using System.Collections.Generic;
using pb;

/// <summary>
/// 守护者主面板
/// </summary>
public class UIDaimon : UIWindow
{
    /// <summary>
    /// Guards the one-time child lookups in InitCompent and tells Hide whether the child references
    /// exist yet.
    /// </summary>
    bool bInit = false;

    UICheckbox OwnCheck;
    UICheckbox GetCheck;
    UICheckbox UpgradeCheck;

    UIRoleDaimonInfo uiroledaimoninfo;
    UIDaimonOwn uidaimonown;
    UIDaimonExChange uidaimonexchange;
    UIGetDaimon uidaimonget;
    UISwallowChose uiswallowchose;
    UIDaimonProtect uidaimonprotect;

    UIDragControl DragContorl;
    UIGrid Grid;
    GameObject ExchangeObj;
    GameObject OwnHaveObj;
    GameObject SwallowObj;

    /// <summary>
    /// Parent of the tab checkboxes. ShowSwallowChooseUI hides it, and ShowUI and ShowReturnUI show
    /// it again.
    /// </summary>
    GameObject checkType;

    /// <summary>
    /// Current tab: 1 to 4 for Btn_Have, Btn_Get, Btn_Exchange and Btn_Upgrade. Show sets it to 0
    /// so the first ShowUI is never skipped, and ShowReturnUI reads it to rebuild the view.
    /// </summary>
    byte CurShowType;

    public bool bShow = false;

    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            OwnCheck = this.transform.FindChild("CheckBox_Type/Btn_Have").GetComponent<UICheckbox>();
            GetCheck = this.transform.FindChild("CheckBox_Type/Btn_Get").GetComponent<UICheckbox>();
            UpgradeCheck = this.transform.FindChild("CheckBox_Type/Btn_Upgrade").GetComponent<UICheckbox>();
            DragContorl = this.transform.FindChild("RightPanel").GetComponent<UIDragControl>();
            Grid = DragContorl.transform.FindChild("Grid").GetComponent<UIGrid>();

            uiroledaimoninfo = this.transform.FindChild("RoleInfo").GetComponent<UIRoleDaimonInfo>();
            uidaimonown = this.transform.FindChild("HaveUI").GetComponent<UIDaimonOwn>();
            uidaimonexchange = this.transform.FindChild("ExchangeUI").GetComponent<UIDaimonExChange>();
            uidaimonget = this.transform.FindChild("GetMagicUI").GetComponent<UIGetDaimon>();
            uiswallowchose = this.transform.FindChild("UISwallowChose").GetComponent<UISwallowChose>();
            uidaimonprotect = this.transform.FindChild("ProtectUI").GetComponent<UIDaimonProtect>();
            ExchangeObj = uidaimonexchange.transform.FindChild("ExchangeItem").gameObject;
            // The template items start inactive and are only handed to the children through
            // SetObj; UIDaimonExChange instantiates its copies from ExchangeObj.
            ExchangeObj.SetActive(false);

            checkType = this.transform.FindChild("CheckBox_Type").gameObject;

            OwnHaveObj = this.transform.FindChild("RightPanel/Grid/MagicItem").gameObject;
            OwnHaveObj.SetActive(false);
            SwallowObj = this.transform.FindChild("RightPanel/Grid/SwallowItem").gameObject;
            SwallowObj.SetActive(false);

        }
        // This runs on every call, not only the first, so each Show starts with the detail window
        // closed and the Have tab checked.
        uidaimonprotect.Hide();
        OwnCheck.isChecked = true;
    }
    public override void Show()
    {
        InitCompent();

        base.Show();

        // The reset lets ShowUI(1) below pass its same-tab check. For example, if the panel was
        // closed on tab 1, CurShowType would still be 1, and ShowUI would return early without
        // rebuilding the list.
        CurShowType = 0;

        ShowUI(1);

        uiroledaimoninfo.Show();
        uidaimonprotect.Hide();
        uiswallowchose.Hide();
        bShow = true;
    }

    public override void Hide()
    {
        // Before the first Show the child fields are null, so only the base window is hidden.
        if (bInit)
        {
            uidaimonown.Hide();
            uidaimonexchange.Hide();
            uidaimonget.Hide();
            uiswallowchose.Hide();
            uidaimonprotect.Hide();
            uiroledaimoninfo.Hide();
            bShow = false;
            
        }

        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    /// <summary>
    /// 当作响应处理
    /// </summary>
    /// <param name="name">控件名</param>
    private void _OnClik(string name)
    {
        switch (name)
        {
            case "Btn_Have":
                ShowUI(1);
                break;
            case "Btn_Get":
                ShowUI(2);
                break;
            case "Btn_Exchange":
                ShowUI(3);
                break;
            case "Btn_Upgrade":
                ShowUI(4);
                break;
        }
    }

    /// <summary>
    /// 根据类型切换UI
    /// </summary>
    /// <param name="type">界面类型</param>
    public void ShowUI(byte type)
    {
        // Choosing the current tab again is ignored, except for tab 2. For example, with
        // CurShowType 4, ShowUI(4) returns at once, but calling ShowUI(2) twice runs
        // uidaimonget.Show both times.
        if (type != 2 && type == CurShowType)
        {
            return;
        }

        CurShowType = type;

        // The tabs are shown again here because ShowSwallowChooseUI may have hidden them.
        checkType.SetActive(true); 

        uidaimonprotect.Hide(); 
        uiswallowchose.Hide();

        switch (type)
        {
            case 1:
                // Tabs 1 and 4 share uidaimonown and the same template; only the ShowDaimonList
                // argument differs (1 or 2).
                DragContorl.uiroot = uidaimonown;
                OwnCheck.isChecked = true;
                uidaimonown.SetObj(DragContorl, Grid, OwnHaveObj);
                uidaimonown.ShowDaimonList(1);

                uidaimonexchange.Hide();
                uidaimonget.Hide();
                uiswallowchose.Hide();
                SetPanelPostion(false);             
                break;
            case 2:
                // Tab 2 does not change DragContorl.uiroot, so the drag list keeps the last root
                // that was set.
                GetCheck.isChecked = true;
                uidaimonown.Hide();
                uidaimonexchange.Hide();
                uidaimonget.Show();
                uiswallowchose.Hide();
                SetPanelPostion(false); 
                break;
            case 3:
                DragContorl.uiroot = uidaimonexchange;
                uidaimonown.Hide();
                uidaimonget.Hide();
                uiswallowchose.Hide();
                // SetObj must come before Show, because UIDaimonExChange.Show builds its items
                // from the grid and template passed here.
                uidaimonexchange.SetObj(DragContorl, Grid, ExchangeObj);
                uidaimonexchange.Show();
                SetPanelPostion(false); 
                break;
            case 4:
                DragContorl.uiroot = uidaimonown;
                UpgradeCheck.isChecked = true;
                uidaimonown.SetObj(DragContorl, Grid, OwnHaveObj);
                uidaimonown.ShowDaimonList(2);
                uidaimonexchange.Hide();
                uidaimonget.Hide();
                uiswallowchose.Hide();
                SetPanelPostion(false); 
                break;
        }
    }


    public void ShowSwallow()
    {
        if (uidaimonprotect != null)
        {
            uidaimonprotect.ShowSwallow();
        }
    }



    #region 网络消息响应
   public void EventMsg(CmdInfo cmd)
    {
        // The body is first decoded as the common message to read msgtype, then decoded again as
        // the specific message for that case; a msgtype with no case does nothing.
        MSGS2C_DAIMON temp = MySerializer.Deserialize<MSGS2C_DAIMON>(cmd.body);
        switch (temp.msgtype)
        {
            case 2:
                // An added guardian is passed to both the get and the exchange windows, but each
                // one receives it only while it is shown.
                MSGS2C_DAIMON_ADD _addmsg = MySerializer.Deserialize<MSGS2C_DAIMON_ADD>(cmd.body);
                if (uidaimonget != null && uidaimonget.showWindow)
                {
                    uidaimonget.OnAltarDaimonMsg(_addmsg);
                }
                if (uidaimonexchange != null && uidaimonexchange.showWindow)
                {
                    uidaimonexchange.OnExchangeDaimonMsg(_addmsg);
                }
                break;
            case 8:
                if (uiroledaimoninfo != null)
                {
                    uiroledaimoninfo.UpEquipDaimon();
                }
                break;
            case 3:
                // A change refreshes the detail window's buttons for the message's pos, the owned
                // list in mode 1, and the swallow chooser, each only while it is open. The role
                // panel is refreshed every time, and the main player's UpFountion is called with
                // 12.
                MSGS2C_DAIMON_MOD modmsg = MySerializer.Deserialize<MSGS2C_DAIMON_MOD>(cmd.body);
                if (uidaimonprotect != null && uidaimonprotect.showWindow)
                {                  
                    uidaimonprotect.SetBntState((int)modmsg.pos);
                    uidaimonprotect.UpdateShow();
                }
                if (uidaimonown != null && uidaimonown.showWindow)
                {
                    uidaimonown.UpEquipDaimon();
                    uidaimonown.ReshDaimonList(1);
                }
             
                if (uiswallowchose != null && uiswallowchose.showWindow)
                {
                    uiswallowchose.SetShowType();
                }
                uiroledaimoninfo.UpEquipDaimon();
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(12);
                break;
            case 4:
                // The deleted id is passed to the role panel's UpEquipDaimon overload.
                MSGS2C_DAIMON_DEL _delmsg = MySerializer.Deserialize<MSGS2C_DAIMON_DEL>(cmd.body);
                uiroledaimoninfo.UpEquipDaimon((int)_delmsg.id);
                break;
            case 7:
                MSGS2C_DAIMON_UPDATEALTARID _uidmsg = MySerializer.Deserialize<MSGS2C_DAIMON_UPDATEALTARID>(cmd.body);
                if (uidaimonget != null && uidaimonget.showWindow)
                {
                    uidaimonget.OnAltarMsg(_uidmsg);
                }
                break;
            case 6:
                MSGS2C_DAIMON_UPDATESPACENUM _usmsg = MySerializer.Deserialize<MSGS2C_DAIMON_UPDATESPACENUM>(cmd.body);
                if (uidaimonget != null && uidaimonget.showWindow)
                {
                    uidaimonget.OnUpdateCellNum(_usmsg);
                }
                break;
        }
    }

    #endregion

    #region 对外接口

    /// <summary>
    /// 显示守护者的详细信息
    /// </summary>
    /// <param name="info">守护者信息</param>
    public void ShowDaimonInfo(Daimon info)
    {
        // A null info is ignored, so the detail window keeps whatever it showed before.
        if (uidaimonprotect != null && info!=null )
        {
            uidaimonprotect.SetDaimonInfo(info);
        }
    }

    public void SetBntState(bool IsCanEquip)
    {
        if (uidaimonprotect != null)
        {
            uidaimonprotect.SetBntState(IsCanEquip);
        }
    }


    public void ShowSwallowChooseUI()
    {
        uidaimonown.Hide();
        uiroledaimoninfo.Hide();
        uidaimonexchange.Hide();
        uidaimonget.Hide();
        // The swallow chooser takes over the shared drag list with the swallow template. The tab
        // strip is hidden, so the view is left only through ShowReturnUI.
        uiswallowchose.SetObj(DragContorl, Grid, SwallowObj);
        DragContorl.uiroot = uiswallowchose;
        uiswallowchose.SetShowType();
        checkType.SetActive(false);

        SetPanelPostion(true);              
    }

    public void ShowReturnUI()
    {
        uidaimonprotect.Hide();
        uiswallowchose.Hide();
       checkType.SetActive(true); 

        SetPanelPostion(false); 

        // CurShowType is not changed by ShowSwallowChooseUI, so this rebuilds the tab that was
        // open before. Tabs 2 and 3 end with the list at x 0, replacing the -60 set just above,
        // while tabs 1 and 4 stay at -60.
        switch (CurShowType)
        {
            case 1:
                DragContorl.uiroot = uidaimonown;
                uidaimonown.SetObj(DragContorl, Grid, OwnHaveObj);
                uidaimonown.ShowDaimonList(1);
                SetPanelPostion(false); 
                break;
            case 2:
                uidaimonget.Show();
                SetPanelPostion(true); 
                break;
          
            case 3:
                DragContorl.uiroot = uidaimonexchange;
                uidaimonexchange.SetObj(DragContorl, Grid, ExchangeObj);
                uidaimonexchange.Show();
                SetPanelPostion(true); 
                break;
            case 4:
                DragContorl.uiroot = uidaimonown;
                uidaimonown.SetObj(DragContorl, Grid, OwnHaveObj);
                uidaimonown.ShowDaimonList(2);
                SetPanelPostion(false); 
                break;
        }

        uiroledaimoninfo.Show();
        uidaimonprotect.RestCheckInfo();
    }

    /// <summary>
    /// Returns 0 when the detail window is missing; otherwise returns whatever its SetSwallowMainID
    /// returns.
    /// </summary>
    public int SetSwallowMainID()
    {
        if (uidaimonprotect != null)
        {
            return uidaimonprotect.SetSwallowMainID();
        }
        return 0;
    }

     public void RestSetPro(List<int> SwallowId)
     {
         if (uidaimonprotect != null)
         {
             uidaimonprotect.RestSetPro(SwallowId);
         }
    }


     public void ShowRoleUI()
     {
         if (uiroledaimoninfo!=null)
         {
             uiroledaimoninfo.Show();
         }
     }


     public void SetPanelPostion(bool show)
     {
         // Only x changes: true gives 0 and false gives -60. y is kept from the current position
         // and z is always -19.9986. For example, from (-60, 12, -19.9986), SetPanelPostion(true)
         // gives (0, 12, -19.9986).
         DragContorl.gameObject.transform.localPosition = new Vector3(show?0:-60, DragContorl.gameObject.transform.localPosition.y,-19.9986f);
     }


    #endregion


}
