/*
 * Drives a trade window with four tabs (members, activities, logs and audit requests) and several
 * sub-panels: member details, notice editing, invitations and prayer. All of them are filled from
 * data held by DataManager and PlayerManager. Show must run first: it sets IsShow, resolves every
 * child widget once through InitCompnent, and opens a tab. The public update methods ignore calls
 * while IsShow is false, and most redraw only when their tab is the one in curShowUI. Rows come
 * from named PoolManager pools and go back when a tab closes, and row names encode a character id
 * or list index that OnUIEvent parses back on click.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITradeManage : UIController
{
    /// <summary>
    /// Set by InitCompnent so that widget lookups and pool creation happen only once per instance.
    /// </summary>
    bool bInit = false;
    /// <summary>
    /// True between Show and Hide. The public refresh entry points check it, so calls that arrive
    /// while the window is closed touch no widgets.
    /// </summary>
    bool IsShow = false;

    /// <summary>
    /// True when the main player's szFamilyJob is 2, and recomputed by ChangeTheJobShow. It decides
    /// what Btn_2 does and whether the boss button appears in the member details.
    /// </summary>
    bool bBoss = false;

    private GameObject objCheck;
    private GameObject objDetail;

    /// <summary>
    /// Tab code of the open tab, with 0 meaning none. showIntype skips a request for the code
    /// already here, and hideUIIntype resets it to 0.
    /// </summary>
    int curShowUI = 0;
    UICheckbox uicheckMember;
    UICheckbox ActiveCheck;
    UICheckbox LogCheck;
    UICheckbox AuditCheck;
    GameObject objMember;
    GameObject objActivity;
    GameObject objLogs;
    GameObject objAudit;
    GameObject btnAudit;

    //memberInfo
    GameObject objBossMemberInfo;
    GameObject objBossBtn;

    //invite
    GameObject objInvite;
    UIInput inputInviteName;

    //notice
    GameObject objNotice;
    UIInput inputNotice;

    /// <summary>
    /// Maps an applicant name to its pooled audit row so DeleOneAudit can remove a single row. A
    /// repeated name overwrites the earlier entry, leaving the older row unreachable through this
    /// map.
    /// </summary>
    Dictionary<string, GameObject> auditIndex = new Dictionary<string, GameObject>();
    /// <summary>
    /// Maps a character id to its pooled member row. AddMember fills it and ClearTradeMember
    /// empties it.
    /// </summary>
    Dictionary<uint, GameObject> memberIndex = new Dictionary<uint, GameObject>();

    UIGrid gridMember;
    UIGrid gridActivity;
    UIGrid gridLogs;
    UIGrid gridAudit;
    UIGrid gridInvite;


    UISlider sliderExp;

    UILabel labTradeName;
    UILabel labLv;
    UILabel labRank;
    UILabel labPNum;
    UILabel labExp;
    UILabel labNotice;
    UILabel labBlessLv;

    GameObject objBtn1;
    GameObject objBtnOption;
    UILabel labBtn1;
    UILabel labBtn2;
    UISprite sprRank; 

    

    //info
    GameObject objMemberInfo;
    /// <summary>
    /// Character id of the member whose details are open, or 0 when none is. The detail buttons and
    /// the OnMessageBox confirmations act on this id.
    /// </summary>
    uint curMemberID = 0;
    /// <summary>
    /// Kept apart from bInit because showMemberInfo resolves the detail widgets on its own, whether
    /// or not InitCompnent has run.
    /// </summary>
    bool bInitMemberInfo = false;

    UILabel labMemberInfoName;
    UILabel labMemberInfoLv;
    UILabel labMemberInfoFP;
    UILabel labMemberInfoJob;
    UILabel labMemberInfoDevote;
    #region 公会祈祷
    private UITradeGodDeed uiGodDeed;
    #endregion

    public UITradeManage()
    {
    }

    /// <summary>
    /// Comparison for List.Sort. It puts higher byJob values first and, within the same byJob,
    /// higher uFamilyContribute first. Example: A (job 2, 50) against B (job 0, 900) gives -1, so A
    /// leads; A (job 0, 900) against B (job 0, 50) also gives -1.
    /// </summary>
    private int _SortMember(TradeMemberInfo mA, TradeMemberInfo mB)
    {
            if (mA.byJob > mB.byJob)
        {
            return -1;
        }

        if (mA.byJob == mB.byJob)
        {
            if(mA.uFamilyContribute > mB.uFamilyContribute)
            {
                return -1;
            }
        }

        // Reached when mA ranks lower or ties on both keys, so this method never returns 0 and a
        // tie reports mA as coming after mB.
        return 1;
}

    /// <summary>
    /// Resolves the MemberInfo panel's labels and its BossShow and BossBtn children once. Both
    /// InitCompnent and showMemberInfo call it, so either call order works.
    /// </summary>
    void InitMemberInfoCompent()
    {
        if (bInitMemberInfo)
        {
            return;
        }

        bInitMemberInfo = true;

        objMemberInfo = transform.FindChild("MemberInfo").gameObject;
        labMemberInfoName = objMemberInfo.transform.FindChild("Label_Name").GetComponent<UILabel>();
        labMemberInfoLv = objMemberInfo.transform.FindChild("Label_Lv").GetComponent<UILabel>();
        labMemberInfoFP = objMemberInfo.transform.FindChild("Label_FP").GetComponent<UILabel>();
        labMemberInfoJob = objMemberInfo.transform.FindChild("Label_Job").GetComponent<UILabel>();
        labMemberInfoDevote = objMemberInfo.transform.FindChild("Label_Devote").GetComponent<UILabel>();

        objBossMemberInfo = objMemberInfo.transform.FindChild("BossShow").gameObject;
        objBossBtn = objBossMemberInfo.transform.FindChild("BossBtn").gameObject;
    }

    /// <summary>
    /// Records the member as current before filling the panel, so the buttons in the detail panel
    /// and the later confirmations target this character id.
    /// </summary>
    private void showMemberInfo(TradeMemberInfo member)
    {
        curMemberID = member.charid;

        InitMemberInfoCompent();
        objBossMemberInfo.SetActive(true);

        // BossBtn is shown only when the main player is the boss, as last computed by
        // ChangeTheJobShow.
        if (bBoss)
        {
            objBossBtn.SetActive(true);
        }
        else
        {
            objBossBtn.SetActive(false);
        }

        objMemberInfo.SetActive(true);

        labMemberInfoName.text = member.szCharName;
        labMemberInfoLv.text = "LV." + member.level.ToString();
        labMemberInfoFP.text = member.nFightPower.ToString();
        labMemberInfoJob.text = GetJobName((FAMILYJOB)member.byJob);
        labMemberInfoDevote.text = member.uFamilyContribute.ToString();
    }

    /// <summary>
    /// Maps the three FAMILYJOB values to localized strings by DataManager id. Any other value
    /// yields an empty string.
    /// </summary>
    string GetJobName(FAMILYJOB job)
    {
        string NameStr = string.Empty;
        switch (job)
        {
            case FAMILYJOB.FAMILYJOB_SHAIKH:
                NameStr = UnitySingleton<DataManager>.Instance.GetString(110226);
                break;
            case FAMILYJOB.FAMILYJOB_ADJUTANT:
                NameStr = UnitySingleton<DataManager>.Instance.GetString(110227);
                break;
            case FAMILYJOB.FAMILYJOB_MASS:
                NameStr = UnitySingleton<DataManager>.Instance.GetString(110228);
                break;
        }
        return NameStr;
    }

    /// <summary>
    /// Copies the dictionary values into a list because the dictionary has no order to rely on. It
    /// then sorts with _SortMember and passes each position to AddMember, so the row names follow
    /// the sort.
    /// </summary>
    void showMember()
    {
        objMember.SetActive(true);
        List<TradeMemberInfo> memberList = new List<TradeMemberInfo>();
        foreach (TradeMemberInfo info in UnitySingleton<DataManager>.Instance.MyTradeMenber.Values)
        {
            memberList.Add(info);
        }
        memberList.Sort(_SortMember);

        for (int i = 0; i < memberList.Count; ++i)
        {
            AddMember(memberList[i], i);
        }

        gridMember.Reposition();
    }

    
    void AddMember(TradeMemberInfo member, int pos)
    {
        // Takes a row from the ItemTradeMember pool and reparents it under the grid with unit
        // scale and zero position; the grid's Reposition then lays it out.
        Item_TradeMember item = UnitySingleton<PoolManager>.Instance.GetPool("ItemTradeMember").GetObject().GetComponent<Item_TradeMember>();
        item.SetData(member);
        item.transform.parent = gridMember.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);
        // Positions below 10 get a leading zero so that names compare in list order under the
        // grid's name sorting. Example: position 3 for id 1234 gives Member_03_1234, and OnUIEvent
        // reads the third underscore field back as 1234.
        if (pos < 10)
        {
            item.name = "Member_0" + pos.ToString() + "_" + member.charid.ToString();
        }
        else
        {
            item.name = "Member_" + pos.ToString() + "_" + member.charid.ToString();
        }
        memberIndex[member.charid] = item.gameObject;
    }

    /// <summary>
    /// Public redraw of the member tab. When that tab is already open, showIntype(1) returns at
    /// once, so the clear and rebuild below are what refresh the rows.
    /// </summary>
    public void ShowMember()
    {
        if(!IsShow)
        {
            return;
        }

        InitCompnent();
        showIntype(1);
        ClearTradeMember();
        showMember();
    }

    //清除成员
    void ClearTradeMember()
    {
        memberIndex.Clear();
        // i is never advanced and child 0 is taken on each pass. The loop therefore ends only when
        // BackPool moves the object out of the grid and childCount falls to zero; the same pattern
        // is used by the other clear methods.
        for (int i = 0; i < gridMember.transform.childCount; )
        {
            GameObject obj = gridMember.transform.GetChild(0).gameObject;
            obj.SetActive(false);
            UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeMember", obj);
        }
    }

    /// <summary>
    /// Returns one member's row after that member leaves. If that member's details are open, the
    /// detail panel is closed too.
    /// </summary>
    public void DeleOnPlayer(uint cID)
    {
        if (!IsShow)
        {
            return;
        }

        if (memberIndex.ContainsKey(cID))
        {
            UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeMember", memberIndex[cID]);
            gridMember.Reposition();
            if (cID == curMemberID)
            {
                objMemberInfo.SetActive(false);
            }
            memberIndex.Remove(cID);
        }
    }

    /// <summary>
    /// A changed member triggers a full clear and rebuild of the member tab so the _SortMember
    /// order stays correct. When the member is the main player, the job-dependent buttons are
    /// recomputed even if another tab is open.
    /// </summary>
    public void UpdateMember(TradeMemberInfo member)
    {
        if (!IsShow)
        {
            return;
        }

        if (curShowUI == (int)ETradeManageUIShowType.Member)
        {
            if (memberIndex.ContainsKey(member.charid))
            {
                memberIndex[member.charid].GetComponent<Item_TradeMember>().SetData(member);
            }

            //重新排序
            ClearTradeMember();
            showMember();
        }

        if (member.charid == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            ChangeTheJobShow();
        }
    }

    //  ----------------------------- LOG -----------------------------

    //清除日志
    void ClearTradeLog()
    {
        for (int i = 0; i < gridLogs.transform.childCount; )
        {
            gridLogs.transform.GetChild(0).gameObject.SetActive(false);
            UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeLog", gridLogs.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// showIntype only sends MSGC2S_FCLOGQUEST for the log tab, so its rows are drawn here, and
    /// only while that tab is open.
    /// </summary>
    public void ShowLogMsg()
    {
        if (IsShow && curShowUI == (int)ETradeManageUIShowType.Log)
        {
            showLogs();
        }
    }

    void showLogs()
    {
        
        // Sorts the shared myTradeLog list in place, so every other reader of DataManager also
        // sees it in ascending time order.
        UnitySingleton<DataManager>.Instance.myTradeLog.Sort(compereTime);

        objLogs.SetActive(true);
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.myTradeLog.Count; ++i)
        {
            Item_TradeLog item = UnitySingleton<PoolManager>.Instance.GetPool("ItemTradeLog").GetObject().GetComponent<Item_TradeLog>();
            if (null == item)
            {
                Helper.LogError("NO LOG");
            }
            item.SetData(UnitySingleton<DataManager>.Instance.myTradeLog[i]);
            item.transform.parent = gridLogs.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            item.name = "Item_TradeMember" + Helper.IntToString(i, 3);
        }

        gridLogs.Reposition();
    }

    //升序
    int compereTime(stFCLog logA, stFCLog logB)
    {
        // Never returns 0: when the two times are equal, logA is reported as the later entry.
        return (logA.time < logB.time) ? -1 : 1;
    }

    // ------------------------- AUDIT --------------------------

    void showAudit()
    {
        // Builds one row per entry in DataManager.auditTrade and records each row under its
        // applicant name in auditIndex.
        objAudit.SetActive(true);
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.auditTrade.Count; ++i)
        {
            Item_TradeAudit item = UnitySingleton<PoolManager>.Instance.GetPool("ItemTradeAudit").GetObject().GetComponent<Item_TradeAudit>();
            item.SetData(UnitySingleton<DataManager>.Instance.auditTrade[i]);
            item.transform.parent = gridAudit.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            auditIndex[UnitySingleton<DataManager>.Instance.auditTrade[i].szApplyerName] = item.gameObject;
            item.gameObject.SetActive(true);
        }

        gridAudit.Reposition();
    }

    /// <summary>
    /// Works like ShowLogMsg. The audit tab only sends MSGC2S_QUESTAPPLYLIST when opened, so its
    /// rows are drawn here while it is open.
    /// </summary>
    public void ShowAuditMsg()
    {
        if (IsShow && curShowUI == (int)ETradeManageUIShowType.Audit)
        {
            showAudit();
        }
    }

    void ClearTradeAudit()
    {
        auditIndex.Clear();
        for (int i = 0; i < gridAudit.transform.childCount; )
        {
            gridAudit.transform.GetChild(0).gameObject.SetActive(false);
            UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeAudit", gridAudit.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Appends a single applicant row without rebuilding the tab. The call is ignored unless the
    /// audit tab is open.
    /// </summary>
    public void AddOneAudit(AuditTradePlayer addP)
    {
        if (IsShow && curShowUI == (int)ETradeManageUIShowType.Audit)
        {
            Item_TradeAudit item = UnitySingleton<PoolManager>.Instance.GetPool("ItemTradeAudit").GetObject().GetComponent<Item_TradeAudit>();
            item.SetData(addP);
            item.transform.parent = gridAudit.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            auditIndex[addP.szApplyerName] = item.gameObject;
            item.gameObject.SetActive(true);
            gridAudit.Reposition();
        }
    }

    /// <summary>
    /// Not limited to the audit tab. The null check covers a name mapped to no row, and the key is
    /// removed in either case.
    /// </summary>
    public void DeleOneAudit(string name)
    {
        if (IsShow && auditIndex.ContainsKey(name))
        {
            if(null != auditIndex[name])
            {
                auditIndex[name].SetActive(false);
                UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeAudit", auditIndex[name]);
                gridAudit.Reposition();
            }
            auditIndex.Remove(name);
        }
    }

    // ------------------------ INVITE ----------------------

    /// <summary>
    /// 显示一下列表
    /// </summary>
    public void ShowInviteList(MSGS2C_FAMILY_RECOMMENDLIST inviteList)
    {
        // Returns when the invite panel is already open, so a second list adds no rows until
        // CloseInvite has cleared and hidden the panel.
        if (!IsShow)
        {
            return;
        }

        if(objInvite.activeSelf)
        {
            return;
        }

        objInvite.SetActive(true);
        // The row count comes from inviteList.num, and each row reads the entry at the same index
        // in inviteList.info.
        for(int i = 0;i < inviteList.num;++i)
        {
            Item_TradeInvite item = UnitySingleton<PoolManager>.Instance.GetPool("ItemTradeInvite").GetObject().GetComponent<Item_TradeInvite>();
            if (null == item)
            {
                Helper.LogError("NO LOG");
            }
            item.SetData(inviteList.info[i]);
            item.transform.parent = gridInvite.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
        }

        gridInvite.Reposition();
    }

    /// <summary>
    /// Asks every invite row to send its own invite, then returns all rows to the pool.
    /// Btn_InviteAll hides the panel afterwards.
    /// </summary>
    void SendAllInvite()
    {
        for (int i = 0; i < gridInvite.transform.childCount; ++i)
        {
            GameObject obj = gridInvite.transform.GetChild(i).gameObject;
            obj.GetComponent<Item_TradeInvite>().SendInvite();
        }
        clearIniviteList();
    }

    void clearIniviteList()
    {
        for (int i = 0; i < gridInvite.transform.childCount; )
        {
            gridInvite.transform.GetChild(0).gameObject.SetActive(false);
            UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeInvite", gridInvite.transform.GetChild(0).gameObject);
        }
    }

    //  ------------------- Active --------------------

    void ClearTradeActive()
    {
        for (int i = 0; i < gridActivity.transform.childCount; )
        {
            gridActivity.transform.GetChild(0).gameObject.SetActive(false);
            UnitySingleton<PoolManager>.Instance.BackPool("ItemTradeActivity", gridActivity.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Lists only the entries under key 5 of ActiviteInfo. Without that key the activity panel
    /// opens empty.
    /// </summary>
    void showActive()
    {
        
        ActiveCheck.isChecked = true;
        objActivity.SetActive(true);
        
        if (!UnitySingleton<DataManager>.Instance.ActiviteInfo.ContainsKey(5))
        {
            return;
        }

        for (int i = 0; i < UnitySingleton<DataManager>.Instance.ActiviteInfo[5].Count; ++i)
        {
            Item_TradeActive item = UnitySingleton<PoolManager>.Instance.GetPool("ItemTradeActivity").GetObject().GetComponent<Item_TradeActive>();
            if (null == item)
            {
                Helper.LogError("NO LOG");
            }
            item.InitData(UnitySingleton<DataManager>.Instance.ActiviteInfo[5][i]);
            item.transform.parent = gridActivity.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            // OnUIEvent parses this index suffix back as the position in ActiviteInfo[5], so rows
            // must be built in list order.
            item.name = "ItemTradeActivity_" + Helper.IntToString(i, 2);
        }

        gridActivity.Reposition();
    }

    /// <summary>
    /// Needs uiGodDeed, which is set only at the end of InitCompnent.
    /// </summary>
    public void UpdateTradeDeedForGod()
    {
        uiGodDeed.UpdateShow();
    }

    //  -------------------- Other --------------------

    void InitCompnent()
    {
        if (bInit)
        {
            return;
        }
        // Resolves the member detail widgets first, so objMemberInfo exists before any tab switch
        // tries to close it in hideUIIntype.
        InitMemberInfoCompent();

        bInit = true;

        uicheckMember = transform.Find("BtnCheck_/Checkbox_Member").GetComponent<UICheckbox>();
        ActiveCheck = transform.Find("BtnCheck_/Checkbox_Acive").GetComponent<UICheckbox>();
        LogCheck = transform.Find("BtnCheck_/Checkbox_Log").GetComponent<UICheckbox>();
        AuditCheck = transform.Find("BtnCheck_/Checkbox_Audit").GetComponent<UICheckbox>();
        objCheck = transform.Find("BtnCheck_").gameObject;

        objMember = transform.FindChild("TradeMember").gameObject;
        objActivity = transform.FindChild("TradeActive").gameObject;
        objLogs = transform.FindChild("MemberLog").gameObject;
        objAudit = transform.FindChild("TradeAudit").gameObject;
        objInvite = transform.FindChild("tradeInvite").gameObject;
        btnAudit = transform.Find("BtnCheck_/Checkbox_Audit").gameObject;

        gridMember = objMember.transform.Find("MemberPanel/Grid").GetComponent<UIGrid>();
        // A sorted NGUI grid orders its children by name. This is why member and activity rows
        // carry their position in their names.
        gridMember.sorted = true;
        gridActivity = objActivity.transform.FindChild("ActivePanel/Grid").GetComponent<UIGrid>();
        gridActivity.sorted = true;
        gridLogs = objLogs.transform.Find("LogPanel/Grid").GetComponent<UIGrid>();
        gridAudit = objAudit.transform.FindChild("AuditPanel/Grid").GetComponent<UIGrid>();
        gridInvite = objInvite.transform.FindChild("Panel/Grid").GetComponent<UIGrid>();

        inputInviteName = objInvite.transform.FindChild("Input_Name").GetComponent<UIInput>();

        Transform trans = objMember.transform.FindChild("ManagerDetail").transform;

        objDetail = trans.gameObject;
        labTradeName = trans.FindChild("Label_Name").GetComponent<UILabel>();
        labLv = trans.FindChild("Label_Lv").GetComponent<UILabel>();
        labBlessLv = trans.FindChild("Btn_BuffInfo/Label_Level").GetComponent<UILabel>();
        
        labRank = trans.FindChild("Label_Rank").GetComponent<UILabel>();
        labPNum = trans.FindChild("Label_Nums").GetComponent<UILabel>();
        labExp = trans.FindChild("Label_Exp").GetComponent<UILabel>();

        objNotice = transform.FindChild("UINotice").gameObject;
        inputNotice = objNotice.transform.FindChild("Input_Notice").GetComponent<UIInput>();
        // The notice label sits under ManagerDetail while the input sits under UINotice.
        // Btn_Option copies the label text into the input.
        labNotice = trans.FindChild("Label_Notice").GetComponent<UILabel>();

        sliderExp = trans.FindChild("SliderExp").GetComponent<UISlider>();

        objBtn1 = objMember.transform.FindChild("Btn_1").gameObject;
        objBtnOption = trans.FindChild("Btn_Option").gameObject;

        labBtn1 = objMember.transform.Find("Btn_1/Label").GetComponent<UILabel>();
        labBtn2 = objMember.transform.Find("Btn_2/Label").GetComponent<UILabel>();

        sprRank = trans.Find("sprRank").GetComponent<UISprite>();

        // Each pool is built from a template row that already exists in the scene, and the
        // template is hidden afterwards.
        GameObject objMembertPool = gridMember.transform.FindChild("Item_TradeMember").gameObject;
        UnitySingleton<PoolManager>.Instance.CreatePool("ItemTradeMember", objMembertPool, 3, false);
        objMembertPool.SetActive(false);

        GameObject objAudtiPool = objAudit.transform.FindChild("ItemTradeAudit").gameObject;
        UnitySingleton<PoolManager>.Instance.CreatePool("ItemTradeAudit", objAudtiPool, 3, false);
        objAudtiPool.SetActive(false);

        GameObject objLogPool = gridLogs.transform.FindChild("Item_TradeMember").gameObject;
        UnitySingleton<PoolManager>.Instance.CreatePool("ItemTradeLog", objLogPool, 3, false);
        objLogPool.SetActive(false);

        GameObject objInvitePool = objInvite.transform.FindChild("Item_TradeInvite").gameObject;
        UnitySingleton<PoolManager>.Instance.CreatePool("ItemTradeInvite", objInvitePool, 3, false);
        objInvitePool.SetActive(false);

        GameObject objActive = gridActivity.transform.FindChild("Item_TradeActivity").gameObject;
        UnitySingleton<PoolManager>.Instance.CreatePool("ItemTradeActivity", objActive, 3, false);
        objActive.SetActive(false);

        // UIPray holds the prayer view used by ShowGodDeed, by the prayer activity and by
        // UpdateTradeDeedForGod.
        uiGodDeed = transform.FindChild("UIPray").GetComponent<UITradeGodDeed>();
    }

    /// <summary>
    /// Order matters here. IsShow is set before InitCompnent and the tab switch so later refreshes
    /// are accepted, ShowDetail then fills the header, and ChangeTheJobShow runs last because it
    /// may move a non-boss away from the audit tab.
    /// </summary>
    public void Show()
    {
        IsShow = true;
        gameObject.SetActive(true);

        InitCompnent();
        //默認成員頁面
        if (curShowUI == 0)
        {
            showIntype(1);
        }
        else
        {
            // Reopening after Hide always takes the branch above, since hideUIIntype leaves
            // curShowUI at 0. In this branch, showIntype receives the tab already open and returns
            // at once.
            showIntype(curShowUI);
        }
        ShowDetail();
        ChangeTheJobShow();
    }

    /// <summary>
    /// Derives bBoss from szFamilyJob 2. For the boss it shows Btn_1, the notice option button and
    /// the audit checkbox. For everyone else it hides them, relabels Btn_2 and, if the audit tab is
    /// open, switches back to the member tab.
    /// </summary>
    void ChangeTheJobShow()
    {
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob == 2)
        {
            bBoss = true;
        }
        else
        {
            bBoss = false;
        }

        //boss显示的按钮不一样
        if(bBoss)
        {
            objBtn1.SetActive(true);
            labBtn2.text = UnitySingleton<DataManager>.Instance.GetString(110222);
            objBtnOption.SetActive(true);
            btnAudit.SetActive(true);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob == 2)
            {
                labBtn1.text = UnitySingleton<DataManager>.Instance.GetString(110225);
            }
            else
            {
                labBtn1.text = UnitySingleton<DataManager>.Instance.GetString(110221);
            }
        }
        else
        {
            objBtn1.SetActive(false);
            labBtn2.text = UnitySingleton<DataManager>.Instance.GetString(110221);
            objBtnOption.SetActive(false);
            btnAudit.SetActive(false);

            if (curShowUI == (int)ETradeManageUIShowType.Audit)
            {
                showIntype(1);
            }
        }

        // Job 0 hides the audit checkbox after both branches; in the non-boss branch it is already
        // hidden.
        if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob == 0)
        {
            btnAudit.SetActive(false);
        }
    }

    //更新信息
    public void UpdateTradeInfo()
    {
        if (!IsShow)
        {
            return;
        }

        InitCompnent();
        ShowDetail();
    }

    //界面信息
    void ShowDetail()
    {
        // The labels are blanked first and then filled from MyTradeInfo. The member count shows as
        // count over maxCount: 18 members with maxCount 30 shows "18 / 30".
        labTradeName.text = string.Empty;
        labLv.text = string.Empty;
        labRank.text = string.Empty;
        labPNum.text = string.Empty;
        labExp.text = string.Empty;
        labNotice.text = string.Empty;

        labTradeName.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.familyName;
        labLv.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.level.ToString();
        labBlessLv.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.level.ToString();
        labRank.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.rank.ToString();
        labPNum.text = UnitySingleton<DataManager>.Instance.MyTradeMenber.Count.ToString() + " / " + UnitySingleton<DataManager>.Instance.MyTradeInfo.maxCount.ToString();

        if (UnitySingleton<DataManager>.Instance.MyTradeInfo.rank <= 3)
        {
            sprRank.enabled = true;
            // Places the rank icon 24 units to the right of the end of the name text. A name at x
            // 100 that measures 80 wide puts the icon at x 204.
            sprRank.transform.localPosition = new Vector3(labTradeName.transform.localPosition.x + labTradeName.GetSizeX(labTradeName.text) + 24, sprRank.transform.localPosition.y, sprRank.transform.localPosition.z);
            switch (UnitySingleton<DataManager>.Instance.MyTradeInfo.rank)
            {
                case 1:
                    sprRank.spriteName = "Icon_0139";
                    break;
                case 2:
                    sprRank.spriteName = "Icon_0140";
                    break;
                case 3:
                    sprRank.spriteName = "Icon_0141";
                    break;
            }
        }
        else
        {
            sprRank.enabled = false;
        }


        labExp.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.credit.ToString() + " / " + UnitySingleton<DataManager>.Instance.MyTradeInfo.maxCredit;
        // The bar fill is credit divided by maxCredit in float arithmetic, so a credit of 300 out
        // of 1200 gives 0.25.
        sliderExp.sliderValue = (float)UnitySingleton<DataManager>.Instance.MyTradeInfo.credit / (float)UnitySingleton<DataManager>.Instance.MyTradeInfo.maxCredit;
        labNotice.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.szFamilyNotice;
    }

    /// <summary>
    /// Clears only the tab recorded in curShowUI, returning its pooled rows, and then resets
    /// curShowUI to 0. Closing the member tab also closes the detail panel.
    /// </summary>
    void hideUIIntype()
    {
        switch (curShowUI)
        {
            case (int)ETradeManageUIShowType.Member:
                objMemberInfo.SetActive(false);
                ClearTradeMember();
                objMember.SetActive(false);
                break;
            case (int)ETradeManageUIShowType.Active:
                ClearTradeActive();
                objActivity.SetActive(false);
                break;
            case (int)ETradeManageUIShowType.Log:
                ClearTradeLog();
                objLogs.SetActive(false);
                break;
            case (int)ETradeManageUIShowType.Audit:
                ClearTradeAudit();
                objAudit.SetActive(false);
                break;
                
        }
        curShowUI = 0;

    }

    /// <summary>
    /// Switching tabs tears down the old tab first. The member and activity tabs fill at once from
    /// local data. The log and audit tabs only send a request here, and their rows are drawn by
    /// ShowLogMsg or ShowAuditMsg.
    /// </summary>
    public void showIntype(int showType)
    {
        if (showType == curShowUI)
        {
            return;
        }
        hideUIIntype();
        curShowUI = showType;
        switch (showType)
        {
            case (int)ETradeManageUIShowType.Member:
                uicheckMember.isChecked = true;
                showMember();
                break;
            case (int)ETradeManageUIShowType.Active:
                showActive();
                break;
            case (int)ETradeManageUIShowType.Log:
                MSGC2S_FCLOGQUEST msgLog = new MSGC2S_FCLOGQUEST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgLog));
                break;
            case (int)ETradeManageUIShowType.Audit:
                MSGC2S_QUESTAPPLYLIST msgAudit = new MSGC2S_QUESTAPPLYLIST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgAudit));
                break;
        }
    }


    /// <summary>
    /// Also ticks the matching checkbox, so the tab strip agrees with a tab opened from outside the
    /// window. InitCompnent runs first because this method may be called before Show.
    /// </summary>
    public void ShowTradeUIByType(int type)
    {
        InitCompnent();
        showIntype(type);
        switch (type)
        {
            case (int)ETradeManageUIShowType.Member:
                uicheckMember.isChecked = true;
                break;
            case (int)ETradeManageUIShowType.Active:
                ActiveCheck.isChecked = true;
                break;
            case (int)ETradeManageUIShowType.Log:
                LogCheck.isChecked = true;
                break;
            case (int)ETradeManageUIShowType.Audit:
                AuditCheck.isChecked = true;
                break;
        }
    }
    #region 显示给神祈祷界面
    /// <summary>
    /// Covers the detail header, the tab strip and the activity grid with the prayer view.
    /// CloseActiveUI undoes exactly these steps.
    /// </summary>
    public void ShowGodDeed()
    {
        InitCompnent();
        uiGodDeed.Show();
        objDetail.SetActive(false);
        objCheck.SetActive(false);
        gridActivity.gameObject.SetActive(false);
    }
    #endregion

    // ------------------------------ Event ---------------------------

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Only OK presses act. The index is the id that this class passed to CreateTip with itself
        // as the owner.
        switch (btnType)
        {
            case EBtnType.OK:
                switch (index)
                {
                    // Index 2 comes from the INTERFACE_TYPE_TRADE_INSCENE activity confirmation.
                    case 2:
                        MSGC2S_FAMILY_ENTERRSELFEGION enterMsg = new MSGC2S_FAMILY_ENTERRSELFEGION();
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(enterMsg));
                        break;
                    // Index 1000 comes from Btn_Abdicate. It sends a depute with nPost 2 for the
                    // member whose details are open.
                    case 1000:
                        MSGC2S_FAMILY_DEPUTE msgDepute = new MSGC2S_FAMILY_DEPUTE();
                        msgDepute.playerid = curMemberID;
                        msgDepute.nPost = 2;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgDepute));
                        break;
                    // Index 1234 comes from Btn_1 or from a non-boss pressing Btn_2, and it sends
                    // the leave request.
                    case 1234:
                        SendOutTrade();
                        break;
                    // Index 100193 comes from Btn_AddFriend. It reads the name again from
                    // MyTradeMenber, so curMemberID must still be a member key when OK is pressed.
                    case 100193:
                        MSGC2S_NRELATION_ADD msgAddFriend = new MSGC2S_NRELATION_ADD();
                        msgAddFriend.szName = UnitySingleton<DataManager>.Instance.MyTradeMenber[curMemberID].szCharName;
                        msgAddFriend.nType = 1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgAddFriend));
                        break;
                    
                }
                break;
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (name.StartsWith("Member_") && envent == EUIEvent.OnClick)
        {
            // Member rows are named Member_<pos>_<charid>, so field 2 after splitting on
            // underscores is the character id.
            uint CharID = uint.Parse(name.Split('_')[2]);

            // Clicking your own row closes the detail panel and clears the selection instead of
            // showing yourself.
            if (CharID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
            {
                if (null != objMemberInfo)
                {
                    objMemberInfo.SetActive(false);
                }

                curMemberID = 0;
                return;
            }

            showMemberInfo(UnitySingleton<DataManager>.Instance.MyTradeMenber[CharID]);
            return;
        }

        if (name.StartsWith("ItemTradeActivity_") && envent == EUIEvent.OnClick)
        {
            // Strips the prefix to recover the row's index into ActiviteInfo[5].
            int nowPos = int.Parse(name.Replace("ItemTradeActivity_", string.Empty));
           ActiveInfo info = UnitySingleton<DataManager>.Instance.ActiviteInfo[5][nowPos];
            // OpenType 2 entries are gated on the trade level reaching LevelLimit, then dispatched
            // by TragetName. OpenType 1 entries call FindRole with TragetName and close the main
            // UI.
            if (info.OpenType == 2)
            {
                if (UnitySingleton<DataManager>.Instance.MyTradeInfo.level < info.LevelLimit)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110296));
                    return;
                }

                switch (info.TragetName)
                {
                    case "INTERFACE_TYPE_TRADE_INSCENE":
                        string data = UnitySingleton<DataManager>.Instance.GetString(110294);
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 2, data, this);
                        break;
                    case "INTERFACE_TYPE_TRADE_DEEDFORGOD":
                        uiGodDeed.Show();
                        objDetail.SetActive(false);
                        objCheck.SetActive(false);
                        gridActivity.gameObject.SetActive(false);
                        break;
                }
            }

            if(info.OpenType == 1)
            {
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(info.TragetName);
                UnitySingleton<UIManager>.Instance.CloseUIMain();
            }
        }

        // After the prefixed names above, this switch matches exact widget names. The tab
        // checkboxes also record the chosen tab in UIManager.CurType.
        switch (name)
        {
            case "Checkbox_Member":
                showIntype(1);
                CloseInvite();
                UnitySingleton<UIManager>.Instance.CurType = (int)ETradeManageUIShowType.Member;
                break;
            case "Checkbox_Log":
                showIntype(3);
                UnitySingleton<UIManager>.Instance.CurType = (int)ETradeManageUIShowType.Log;
                break;
            case "Checkbox_Audit":
                showIntype(4);
                UnitySingleton<UIManager>.Instance.CurType = (int)ETradeManageUIShowType.Audit;
                break;
            case "Checkbox_Acive":
                showIntype(2);
                UnitySingleton<UIManager>.Instance.CurType = (int)ETradeManageUIShowType.Active;
                break;
            case "Btn_Option":
                CloseInvite();
                // Prefills only a notice that is non-empty and no longer than 240 bytes in
                // CONST.MyEncoding, the same limit Btn_MakeSure enforces.
                if (string.IsNullOrEmpty(labNotice.text) || CONST.MyEncoding.GetByteCount(labNotice.text)  > 240)
                {
                    inputNotice.text = string.Empty;
                }
                else
                {
                    inputNotice.text = labNotice.text;
                }
                objNotice.SetActive(true);
                break;
            case "Btn_NoticeCancel":
            case "Btn_CloseNotice":
                objNotice.SetActive(false);
                break;
            case "Btn_MakeSure":
                // An empty notice closes the editor without sending anything.
                if (string.IsNullOrEmpty(inputNotice.text))
                {
                    objNotice.SetActive(false);
                    break;
                }

                // The limit counts encoded bytes, not characters, so text with multi-byte
                // characters is rejected before it reaches 240 characters. The return keeps the
                // editor open.
                if (CONST.MyEncoding.GetByteCount(inputNotice.text)  > 240)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 110313);
                    return;
                }

                string Msg = string.Empty;
                // Text that fails either Helper check shows tip 100348. The break leaves the
                // editor open so the text can be edited.
                if (MySingleton<Helper>.Instance.CheckStrSpecial(inputNotice.text) ||
                    MySingleton<Helper>.Instance.CheckWords(inputNotice.text, out Msg))
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 100348);
                    break;
                }

                MSGC2S_FAMILY_NOTICE notice = new MSGC2S_FAMILY_NOTICE();
                notice.data = inputNotice.text;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(notice));

                objNotice.SetActive(false);
                break;
            case "Btn_1":
                // The boss (job 2) gets tip 110242 in place of the leave confirmation.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyJob == 2)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 110242);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1234, UnitySingleton<DataManager>.Instance.GetString(130167), this);
                }
                break;
            case "Btn_2":       //邀请
                // Non-boss members use Btn_2 as a leave button with the same 1234 confirmation.
                // The boss instead requests a recommendation list.
                if (!bBoss)     //是成員
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1234, UnitySingleton<DataManager>.Instance.GetString(130167), this);
                }
                else
                {
                    objNotice.SetActive(false);
                    MSGC2S_QUESTFAMILYRECOMMENDLIST msgInvite = new MSGC2S_QUESTFAMILYRECOMMENDLIST();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgInvite));
                }
                break;
            case "btn_3":
                UnitySingleton<UIManager>.Instance.ShowTradeInType(1);      //返回
                break;
            case "Btn_CloseMember":
                objMemberInfo.SetActive(false);
                curMemberID = 0;
                break;
            case "Btn_ChangeJob":
                SendChangejob();
                break;
            case "Btn_Abdicate":
                // The confirmation is offered only for a selected id that is still a member; its
                // OK arrives in OnMessageBox as index 1000.
                if(UnitySingleton<DataManager>.Instance.MyTradeMenber.ContainsKey(curMemberID))
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1000, UnitySingleton<DataManager>.Instance.GetString(110327, UnitySingleton<DataManager>.Instance.MyTradeMenber[curMemberID].szCharName), this);
                }
                break;
            case "Btn_Look":
                UnitySingleton<NetManager>.Instance.CheckRoleInfo(curMemberID);
                break;
            case "Btn_TakeOut":
                MSGC2S_FAMILY_KICKMEMBER msgTakeOut = new MSGC2S_FAMILY_KICKMEMBER();
                msgTakeOut.playerid = curMemberID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgTakeOut));
                break;
            case "Btn_CancelInvite":
                CloseInvite();
                break;
            case "Btn_Invite":
                if (!string.IsNullOrEmpty(inputInviteName.text))
                {
                    // Length counts UTF-16 code units, so a name longer than 12 of them is refused
                    // before any message is sent.
                    if (inputInviteName.text.Length > 12)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110345));
                        break;
                    }
                    MSGC2S_FAMILY_INVITE msgInvite = new MSGC2S_FAMILY_INVITE();
                    msgInvite.szName = inputInviteName.text;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgInvite));
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192618));
                }
                break;
            case "Btn_InviteAll":
                SendAllInvite();
                objInvite.SetActive(false);
                break;
            case "Btn_CloseActivityUI":
                CloseActiveUI();
                break;
            case "Btn_BeTeam":
                MSGC2S_INVITE2TEAM msgBeTeam = new MSGC2S_INVITE2TEAM();
                // Indexing MyTradeMenber with curMemberID requires that a current member's details
                // are open.
                msgBeTeam.szName = UnitySingleton<DataManager>.Instance.MyTradeMenber[curMemberID].szCharName;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgBeTeam));
                objMemberInfo.SetActive(false);
                break;
            case "Btn_BuffInfo":
                UnitySingleton<UIManager>.Instance.ShowTradeBless(true);
                break;
            case "Btn_Shop":
                MSGC2S_SHOPOPEN msgShop = new MSGC2S_SHOPOPEN();
                msgShop.nNpcID = -1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgShop));
                UnitySingleton<UIManager>.Instance.GetUIPapkage().bShowTrade(true);
                break;
            case "Btn_AddFriend":
                // A null from GetFriend means the name is not yet a friend, so the confirmation is
                // shown. Its OK goes through OnMessageBox as index 100193.
                if (UnitySingleton<DataManager>.Instance.GetFriend(UnitySingleton<DataManager>.Instance.MyTradeMenber[curMemberID].szCharName) == null)
                {
                    string data = UnitySingleton<DataManager>.Instance.GetString(100193, UnitySingleton<DataManager>.Instance.MyTradeMenber[curMemberID].szCharName);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100193, data, this);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(120705));
                }
                break;
        }
    }

    /// <summary>
    /// Reverses ShowGodDeed and the prayer activity. It shows the activity grid, the header and the
    /// tab strip again and hides the prayer view.
    /// </summary>
    void CloseActiveUI()
    {
        gridActivity.gameObject.SetActive(true);
        uiGodDeed.HIde();
        objDetail.SetActive(true);
        objCheck.SetActive(true);
    }

    /// <summary>
    /// Clears the rows before hiding, so the activeSelf guard in ShowInviteList lets the next list
    /// through.
    /// </summary>
    void CloseInvite()
    {
        clearIniviteList();
        objInvite.SetActive(false);
    }

    /// <summary>
    /// Toggles the selected member between two posts: FAMILYJOB_MASS sends nPost 1, and
    /// FAMILYJOB_ADJUTANT or any other job sends 0. Nothing is sent when no member is selected or
    /// the id is no longer a member.
    /// </summary>
    void SendChangejob()
    {
        if(0 == curMemberID)
        {
            return;
        }

        if (!UnitySingleton<DataManager>.Instance.MyTradeMenber.ContainsKey(curMemberID))
        {
            return;
        }

        int jobType = 0;
        FAMILYJOB job = (FAMILYJOB)UnitySingleton<DataManager>.Instance.MyTradeMenber[curMemberID].byJob;
        if(job == FAMILYJOB.FAMILYJOB_MASS)
        {
            jobType = 1;
        }
        else if(job == FAMILYJOB.FAMILYJOB_ADJUTANT)
        {
            jobType = 0;
        }

        MSGC2S_FAMILY_DEPUTE msgDepute = new MSGC2S_FAMILY_DEPUTE();
        msgDepute.playerid = curMemberID;
        msgDepute.nPost = jobType;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgDepute));
    }

    void SendOutTrade()
    {
        MSGC2S_FAMILY_LEAVE msg = new MSGC2S_FAMILY_LEAVE();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }

    /// <summary>
    /// Refreshes only the notice label, without redrawing the rest of ShowDetail.
    /// </summary>
    public void SetTradeNotice()
    {
        if(IsShow)
        {
            labNotice.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.szFamilyNotice;
        }
    }

    /// <summary>
    /// Runs only while shown. It clears IsShow so later refresh calls are ignored, restores the
    /// views covered by the prayer panel, empties the open tab, then closes the member details and
    /// the invite panel before deactivating the window.
    /// </summary>
    public void Hide()
    {
        if (!IsShow)
        {
            return;
        }

        UnitySingleton<UIManager>.Instance.ShowTradeBless(false);
        IsShow = false;
        CloseActiveUI();
        hideUIIntype();
        if (null != objMemberInfo)
        {
            objMemberInfo.SetActive(false);
        }
        curMemberID = 0;
        // ClearTradeMember runs again because hideUIIntype empties the member grid only when the
        // member tab is the one open.
        ClearTradeMember();
        objBossMemberInfo.SetActive(false);
        objBossBtn.SetActive(false);
        objInvite.SetActive(false);
        clearIniviteList();
        gameObject.SetActive(false);
    }

    public override void OnUpdatePage(int index)
    {
        switch (curShowUI)
        {
            case (int)ETradeManageUIShowType.Member:
                break;
            case (int)ETradeManageUIShowType.Log:
                break;
            case (int)ETradeManageUIShowType.Audit:
            
                break;


        }
    }
}
