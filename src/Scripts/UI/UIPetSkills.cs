/*
 * Drives a pet's four skill slots and the skill reroll flow. Slots 0 and 1 hold commander skills,
 * slot 2 the delegate skill and slot 3 the extra skill; the pet's quality SkillNum decides which
 * empty slots stay locked. Selecting a slot shows its name, condition text and description, and
 * sets the three refresh buttons by comparing the pet's level with limits from its recast cost
 * entry. A refresh click sends MSGC2S_PETSKILLRECAST, and the server's preview comes back through
 * ShowRefreshSkill. That call sets NowHaveSkillRefreshing, so switching slots asks for
 * confirmation until the preview is accepted via Btn_SurRefresh or the check tip. The chosen pet
 * is shared with the property window through DataManager's CurSkillUIPetId and CurProUIPetId.
 */
using UniLinq;
using System;
using UnityEngine;

public class UIPetSkills : UIWindow
{
    bool bInit;
    /// <summary>
    /// Slots by index: 0 and 1 commander, 2 delegate, 3 extra. SendRefreshMsg derives the skill
    /// type it sends from this index.
    /// </summary>
    item_petskill[] skills = new item_petskill[4];
    UILabel LabSkillsName;
    UILabel LabSkillsDesc;

    uint CurPetID;

    /// <summary>
    /// Species index used to look up recast costs, unlike CurPetID, which identifies the player's
    /// own pet.
    /// </summary>
    uint CurPetIndex;

    uint CurPetlevl;

    /// <summary>
    /// Material display for refresh types 1 to 3, filled by ShowGoodRecase.
    /// </summary>
    ItemQuestRewardGoods[] refreshgoods = new ItemQuestRewardGoods[3];

    UISlicedSprite sprNomal;
    UISlicedSprite sprMid;
    UISlicedSprite sprHigh;

    /// <summary>
    /// Selected slot 0 to 3, or -1 for none; CheckSkill ignores a click on the slot already
    /// selected.
    /// </summary>
    int curShowItemNum;

    GameObject objRefresh;
    UILabel labNewName;
    UILabel labNewDesc;

    /// <summary>
    /// Set when the user ticks the box in the confirm tip. Nothing in this window clears it, so
    /// later slot switches with a pending preview skip the prompt.
    /// </summary>
    bool NotNotice;
    /// <summary>
    /// True while a refresh preview from the server waits for confirmation.
    /// </summary>
    bool NowHaveSkillRefreshing;

    /// <summary>
    /// Slot the user tried to select while a preview was pending, replayed after confirmation; -1
    /// when none.
    /// </summary>
    int wantClick = -1;

    /// <summary>
    /// Minimum pet level for refresh types 1, 2 and 3, stored at indexes 0 to 2.
    /// </summary>
    int[] refreshLevel = new int[3];
    /// <summary>
    /// Caches widgets by fixed hierarchy paths once per window; must run before ShowEmpty, which
    /// uses them.
    /// </summary>
    void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        LabSkillsName = this.transform.FindChild("SkillDesc/SkillName").GetComponent<UILabel>();
        LabSkillsDesc = this.transform.FindChild("SkillDesc/SkillDesc").GetComponent<UILabel>();
        for(int i = 0; i < 4; i++)
        {
            skills[i] = this.transform.FindChild("Skills/Btn_Skill" + i.ToString()).GetComponent<item_petskill>();
        }
        bInit = true;

        for (int i = 0; i < 3; i++)
        {
            refreshgoods[i] = this.transform.FindChild("RefreshGoods/Item_good" + i.ToString()).GetComponent<ItemQuestRewardGoods>();
        }

        sprNomal = this.transform.FindChild("Btn_StonRefresh/bg").GetComponent<UISlicedSprite>();
        sprMid = this.transform.FindChild("Btn_GlittRefresh/bg").GetComponent<UISlicedSprite>();
        sprHigh = this.transform.FindChild("Btn_NucleusRefresh/bg").GetComponent<UISlicedSprite>();

        objRefresh = this.transform.FindChild("ObjRefresh").gameObject;

        labNewName = objRefresh.transform.FindChild("Label_NewName").GetComponent<UILabel>();
        labNewDesc = objRefresh.transform.FindChild("Label_NewDesc").GetComponent<UILabel>();
    }

    /// <summary>
    /// Resets the window to no pet. Zeroing CurPetID lets the next InitShow pass ShowPetSkill's
    /// same-pet guard, even when reopening on the same pet.
    /// </summary>
    void ShowEmpty()
    {
        CurPetID = 0;
        CurPetIndex = 0;
        CurPetlevl = 0;
        NowHaveSkillRefreshing = false;
        curShowItemNum = 0;
        wantClick = -1;
        LabSkillsName.text =  string.Empty;
        LabSkillsDesc.text = string.Empty;
        objRefresh.SetActive(false);
        for(int i = 0; i < 4; ++i)
        {
            skills[i].LockThis();
        }

        for(int i = 0; i < 3; i++)
        {
            refreshgoods[i].ClearInfo();
        }
    }

    /// <summary>
    /// Needs at least three entries in info.infos. When the table has no row, it logs and keeps the
    /// previous materials and level limits.
    /// </summary>
    void ShowGoodRecase(uint PetIndex)
    {
        PetSkillRecastCost info = DataManager.Instance.GetPetRecastCost(PetIndex);
        if (info == null)
        {
            Debug.LogError("Not Found This Pet Skill Cost");
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            refreshgoods[i].InitData(info.infos[i].stuffOrcName, info.infos[i].stuffcount);
            refreshLevel[i] = info.infos[i].PetLevelLimit;
        }
    }

    /// <summary>
    /// Handles the server's refresh preview. The pending flag is set before the pet check, so a
    /// preview for another pet still marks a refresh as pending.
    /// </summary>
    public void ShowRefreshSkill(MSGS2C_SKILLRECASTPRE sk)
    {
        ShowGoodRecase(CurPetIndex);
        NowHaveSkillRefreshing = true;
        if (CurPetID != sk.nPetID)
        {
            return;
        }
        // Selects the slot holding the old skill. Because the pending flag is already set, moving
        // to a different slot goes through the confirm prompt unless NotNotice is set.
        for(int i = 0; i  < 4; i++)
        {
            if(skills[i].skillInfo.SkillID == sk.nOldSkillID && skills[i].skillInfo.SkillType == sk.nNewSkillType)
            {
                CheckSkill(i);
                break;
            }
        }

        PetSkillLevelInfo info = DataManager.Instance.GetPetSkill(sk.nNewSkillID, sk.nNewSkillLevel);
        if (info == null)
        {
            return;
        }
        // Shown after CheckSkill, which hides this panel, so the preview stays visible.
        objRefresh.SetActive(true);
        string strSkillType = string.Empty;
        // Types 1 to 3 pick a prefix string; any other type gets none.
        switch (sk.nNewSkillType)
        {
            case 1:
                {
                    strSkillType = DataManager.Instance.GetString(110409);
                    break;
                }
            case 2:
                {
                    strSkillType = DataManager.Instance.GetString(110410);
                    break;
                }
            case 3:
                {
                    strSkillType = DataManager.Instance.GetString(110411);
                    break;
                }
        }
        labNewName.text = strSkillType + DataManager.Instance.GetString(info.NameIndex);
        labNewDesc.text = DataManager.Instance.GetString(info.DescID);
    }

    /// <summary>
    /// Selects a slot, refreshes button states and shows its skill; repeated clicks on the current
    /// slot do nothing.
    /// </summary>
    void CheckSkill(int checkNum)
    {
        if(curShowItemNum == checkNum)
        {
            return;
        }
        // Switching would leave the pending preview behind, so the choice waits in wantClick until
        // OnCheckMessageTips receives OK.
        if(NowHaveSkillRefreshing && !NotNotice)
        {
            UnitySingleton<UIManager>.Instance.CreatCheckTips((int)ETipsCheckType.PET_REFRESH_ONEONE, DataManager.Instance.GetString(192069), this);
            wantClick = checkNum;
            return;
        }
        wantClick = -1;
        objRefresh.SetActive(false);
        // A locked slot shows its own message and stays unselected.
        if(skills[checkNum].IsLock)
        {
            int txtidx = 0;
            if( checkNum == 1)
            {
                txtidx = 192039;
            }
            else if( checkNum == 2)
            {
                txtidx = 192040;
            }
            else if( checkNum == 3)
            {
                txtidx = 192041;
            }
            UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, DataManager.Instance.GetString(txtidx));

            return;
        }
        // An empty slot is still selected after the tip, so the refresh buttons follow its index.
        if(skills[checkNum].skillInfo.SkillID == 0)
        {
            UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, DataManager.Instance.GetString(192038));
        }
        curShowItemNum = checkNum;
        for(int i = 0; i < 4; i++)
        {
            skills[i].CheckMe(checkNum == i);
        }

        SetBtnShow(checkNum);
        showSkill(skills[checkNum].skillInfo);
    }

    /// <summary>
    /// Higher slots accept only higher refresh types: slots 0 and 1 take types 1 to 3, slot 2 types
    /// 2 and 3, slot 3 only type 3. The flag is true when a type doesn't apply to the slot or the
    /// pet is below its level limit. Example: level 30 with limits {10, 20, 40} on slot 0 gives
    /// false, false, true; on slot 3 all three are true.
    /// </summary>
    void SetBtnShow(int checkNum)
    {
        switch(checkNum)
        {
            case 0:
            case 1:
                {
                    if(CurPetlevl >= refreshLevel[0])
                    {
                        Helper.SetBtnSprite(sprNomal, EBTN_TYPE.BTN_GREEN, false);
                    }
                    else
                    {
                        Helper.SetBtnSprite(sprNomal, EBTN_TYPE.BTN_GREEN, true);
                    }
                    if(CurPetlevl >= refreshLevel[1])
                    {
                        Helper.SetBtnSprite(sprMid, EBTN_TYPE.BTN_GREEN, false);
                    }
                    else
                    {
                        Helper.SetBtnSprite(sprMid, EBTN_TYPE.BTN_GREEN, true);
                    }
                    if(CurPetlevl >= refreshLevel[2])
                    {
                        Helper.SetBtnSprite(sprHigh, EBTN_TYPE.BTN_GREEN, false);
                    }
                    else
                    {
                        Helper.SetBtnSprite(sprHigh, EBTN_TYPE.BTN_GREEN, true);
                    }
                    break;
                }
            case 2:
                {
                    Helper.SetBtnSprite(sprNomal, EBTN_TYPE.BTN_GREEN, true);
                    if(CurPetlevl >= refreshLevel[1])
                    {
                        Helper.SetBtnSprite(sprMid, EBTN_TYPE.BTN_GREEN, false);
                    }
                    else
                    {
                        Helper.SetBtnSprite(sprMid, EBTN_TYPE.BTN_GREEN, true);
                    }
                    if(CurPetlevl >= refreshLevel[2])
                    {
                        Helper.SetBtnSprite(sprHigh, EBTN_TYPE.BTN_GREEN, false);
                    }
                    else
                    {
                        Helper.SetBtnSprite(sprHigh, EBTN_TYPE.BTN_GREEN, true);
                    }
                    break;
                }
            case 3:
                {
                    Helper.SetBtnSprite(sprNomal, EBTN_TYPE.BTN_GREEN, true);
                    Helper.SetBtnSprite(sprMid, EBTN_TYPE.BTN_GREEN, true);
                    if(CurPetlevl >= refreshLevel[2])
                    {
                        Helper.SetBtnSprite(sprHigh, EBTN_TYPE.BTN_GREEN, false);
                    }
                    else
                    {
                        Helper.SetBtnSprite(sprHigh, EBTN_TYPE.BTN_GREEN, true);
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Builds the name as type prefix plus skill name, then may append one status string; SkillID 0
    /// clears both labels.
    /// </summary>
    void showSkill(PlayersPetSkill skillInfo)
    {
        if(skillInfo.SkillID == 0)
        {
            LabSkillsDesc.text = string.Empty;
            LabSkillsName.text = string.Empty;
        }
        else
        {
            PetSkillLevelInfo info = DataManager.Instance.GetPetSkill(skillInfo.SkillID, skillInfo.SkillLevel);
            LabSkillsDesc.text = DataManager.Instance.GetString(info.DescID);
            string strSkillType = string.Empty;
            switch (skillInfo.SkillType)
            {
                case 1:
                    {
                        strSkillType = DataManager.Instance.GetString(110409);
                        break;
                    }
                case 2:
                    {
                        strSkillType = DataManager.Instance.GetString(110410);
                        break;
                    }
                case 3:
                    {
                        strSkillType = DataManager.Instance.GetString(110411);
                        break;
                    }
            }
            LabSkillsName.text = strSkillType + DataManager.Instance.GetString(info.NameIndex);
            Player player = PlayerManager.Instance.GetMainPlayer();

            int showstring = 0;

            // Type 3 needs the pet to lead and type 2 needs it in the team. Since && binds tighter
            // than ||, each type is checked only against its own condition, and type 1 never gets
            // a suffix.
            if (!player.PetIsLeader(CurPetID) && skillInfo.SkillType == 3 || (!player.PetIsInTeam(CurPetID) && skillInfo.SkillType == 2))
            {
                showstring = (int)EMessage.PetCanNotFight;
            }
            else if (skillInfo.SkillType != 1)
            {
                // If placement is met, types 2 and 3 also need the element condition (CondAttr,
                // CondPetCount) as judged by GetCurElementPet.
                if (player.GetCurElementPet(info.CondAttr, info.CondPetCount))
                {
                    showstring = (int)EMessage.ElementAttrActive;
                }
                else
                {
                    showstring = (int)EMessage.PetCanNotFight;
                }
            }

            if (showstring > 0)
            {
                LabSkillsName.text += DataManager.Instance.GetString(showstring);
            }
        }
    }

    
    /// <summary>
    /// Ignores the pet already shown; otherwise drops the pending flag and rebuilds with the focus
    /// reset to slot 0.
    /// </summary>
    public void ShowPetSkill(uint petID)
    {
        if(petID == CurPetID)
        {
            return;
        }

        NowHaveSkillRefreshing = false;
        ShowPetSkill(petID, true);
    }

    /// <summary>
    /// Reads CurProUIPetId, written by the property window, falling back to the first pet; with no
    /// pets the window stays as ShowEmpty left it.
    /// </summary>
    void InitShow()
    {
        PetData pet = PlayerManager.Instance.GetMainPlayer().GetPetData(DataManager.Instance.CurProUIPetId);
        if (pet != null)
        {
            ShowPetSkill(DataManager.Instance.CurProUIPetId);
        }
        else
        {
            if (PlayerManager.Instance.GetMainPlayer().pets.Count > 0)
            {
                ShowPetSkill(PlayerManager.Instance.GetMainPlayer().pets[0].ID);
            }
        }
    }

    /// <summary>
    /// With LoseFocus true the selection is cleared to -1, so the later CheckSkill(0) is not
    /// stopped by its same-slot guard. With false, CheckSkill(curShowItemNum) returns at once, then
    /// the slot's effect plays and showSkill redraws its details. Also publishes CurSkillUIPetId
    /// for the property window.
    /// </summary>
    public void ShowPetSkill(uint petID, bool LoseFocus)
    {
        if(LoseFocus)
        {
            curShowItemNum = -1;
            for(int i = 0; i < 4; i++)
            {
                skills[i].CheckMe(false);
            }
        }
        OnePetSkillInfo oneInfo = DataManager.Instance.GetOnePetSkillsByID(petID);
        int nCurNormalSkillIndex = 0;
        CurPetID = petID;
        CurPetlevl = (uint)PlayerManager.Instance.GetMainPlayer().GetPetData(petID).level;
        DataManager.Instance.CurSkillUIPetId = CurPetID;
        CurPetIndex = PlayerManager.Instance.GetMainPlayer().GetPetData(petID).Index;

        ShowGoodRecase(CurPetIndex);

        bool HaveSecondSkill = false;
        bool HaveThirdSkill = false;

        if (oneInfo != null)
        {
            // Commander skills fill slots 0 then 1 in list order; delegate and extra skills go
            // straight to slots 2 and 3.
            for (int i = 0; i < oneInfo.skills.Count; i++)
            {
                switch (oneInfo.skills[i].SkillType)
                {
                    case (int)SkillType.CommanderSkill:     //主将技能
                        {
                            skills[nCurNormalSkillIndex].SetSkill(oneInfo.skills[i]);
                            nCurNormalSkillIndex++;
                            break;
                        }
                    case (int)SkillType.DelegateSkill:      //副将技能
                        {
                            HaveSecondSkill = true;
                            skills[2].SetSkill(oneInfo.skills[i]);
                            break;
                        }
                    case (int)SkillType.ExtraSkill:         //额外技能
                        {
                            HaveThirdSkill = true;
                            skills[3].SetSkill(oneInfo.skills[i]);
                            break;
                        }
                }
            }
            // Clears unfilled commander slots so a previous pet's skills don't remain.
            if (nCurNormalSkillIndex == 0)
            {
                skills[0].SetEmpty();
            }
            if(nCurNormalSkillIndex == 1)
            {
                skills[1].SetEmpty();
            }

            // Applies SkillNum from the pet's quality. Below 2 locks slot 1, even if a commander
            // skill was placed there. 2 or less locks an empty slot 2, and 3 or less locks an
            // empty slot 3. Example: SkillNum 3 leaves slot 1 open, an empty slot 2 open and an
            // empty slot 3 locked.
            int qualityLock = DataManager.Instance.GetPetQualityInfo(PlayerManager.Instance.GetMainPlayer().GetPetData(petID).Quality).SkillNum;

            if (qualityLock < 2)
            {
                skills[1].LockThis();
            }
            if (!HaveSecondSkill)
            {
                if(qualityLock > 2)
                    skills[2].SetEmpty();
                else
                    skills[2].LockThis();
            }
            if (!HaveThirdSkill)
            {
                if(qualityLock > 3)
                    skills[3].SetEmpty();
                else
                    skills[3].LockThis();
            }
            if(!LoseFocus)
            {
                CheckSkill(curShowItemNum);
                skills[curShowItemNum].PlayEffect();
            }
            else
            {
                CheckSkill(0);
            }
            objRefresh.SetActive(false);
            showSkill(skills[curShowItemNum].skillInfo);
        }
    }

    public uint GetUISkillCurPetId()
    {
        return CurPetID;
    }

    public override void Show()
    {
        // Widgets are resolved after the base show and reset before the chosen pet is loaded.
        base.Show();
        InitCompent();
        ShowEmpty();
        InitShow();
    }
    public override void Hide()
    {
        base.Hide();
        // CurPetID survives Hide; ShowEmpty on the next Show resets it.
        curShowItemNum = -1;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    /// <summary>
    /// Type 1 to 3 needs a selected slot. If the pet is below the type's limit, a tip shows the
    /// limit and nothing is sent; e.g. type 2 with refreshLevel[1] = 20 at pet level 15.
    /// </summary>
    void SendRefreshMsg(uint type)
    {
        if(curShowItemNum < 0)
        {
            return;
        }

        switch(type)
        {
            case 1:
                if (CurPetlevl < refreshLevel[0])
                {
                    UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, string.Format(DataManager.Instance.GetString(192064), refreshLevel[0]));
                    return;
                }
                break;
            case 2:
                if (CurPetlevl < refreshLevel[1])
                {
                    UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, string.Format(DataManager.Instance.GetString(192065), refreshLevel[1]));
                    return;
                }
                break;
            case 3:
                if (CurPetlevl < refreshLevel[2])
                {
                    UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, string.Format(DataManager.Instance.GetString(192066), refreshLevel[2]));
                    return;
                }
                break;
        }

        MSGC2S_PETSKILLRECAST send = new MSGC2S_PETSKILLRECAST();
        send.nOldSkillID = skills[curShowItemNum].skillInfo.SkillID;
        send.nPetID = CurPetID;
        send.nRecastType = type;

        // The skill type sent follows the slot index, the same mapping ShowPetSkill used to fill
        // the slots.
        if(curShowItemNum == 0 || curShowItemNum == 1)
        {
            send.nSkillType = (uint)SkillType.CommanderSkill;
        }
        else if(curShowItemNum == 2)
        {
            send.nSkillType = (uint)SkillType.DelegateSkill;
        }
        else if(curShowItemNum == 3)
        {
            send.nSkillType = (uint)SkillType.ExtraSkill;
        }

        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
    }
    /// <summary>
    /// Acts only on OK for the PET_REFRESH_ONEONE prompt: it stores the tick in NotNotice, drops
    /// the pending flag and performs the deferred selection. Other buttons leave the preview
    /// pending.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        switch ((ETipsCheckType)type)
        {
            case ETipsCheckType.PET_REFRESH_ONEONE:
                {
                    if (btnType == EBtnType.OK)
                    {
                        if (bCheck)
                        {
                            NotNotice = true;
                        }
                        NowHaveSkillRefreshing = false;
                        if (wantClick >= 0)
                        {
                            CheckSkill(wantClick);
                        }
                    }
                    break;
                }
        }
    }
    void _OnClik(string name)
    {
        switch(name)
        {
            case "Btn_StonRefresh":
                {
                    // Refresh type 1 applies only to the commander slots.
                    if(curShowItemNum == 0 || curShowItemNum == 1)
                        SendRefreshMsg(1);
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, DataManager.Instance.GetString(192081));
                    }
                    break;
                }
            case "Btn_GlittRefresh":
                {
                    // Type 2 applies to slots 0 and 1 and to an unlocked slot 2.
                    if (curShowItemNum == 2 && !skills[2].IsLock || curShowItemNum == 0 || curShowItemNum == 1)
                        SendRefreshMsg(2);
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip((int)ETipsMode.MSG, DataManager.Instance.GetString(192082));
                    }
                    break;
                }
            case "Btn_NucleusRefresh":
                {
                    // Type 3 applies to slots 0 and 1 and to unlocked slots 2 and 3; other cases
                    // do nothing, with no tip.
                    if(curShowItemNum == 3 && !skills[3].IsLock || curShowItemNum==2 && !skills[2].IsLock || curShowItemNum == 0 || curShowItemNum == 1)
                        SendRefreshMsg(3);
                    break;
                    
                }
            case "Btn_Skill0":
                {
                    CheckSkill(0);
                    break;
                }
            case "Btn_Skill1":
                {
                    CheckSkill(1); 
                    break;
                }
            case "Btn_Skill2":
                {
                    CheckSkill(2);
                    break;
                }
            case "Btn_Skill3":
                {
                    CheckSkill(3); 
                    break;
                }
            case "Btn_CheckSkills":
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckSkillUI();
                    break;
                }
            case "Btn_SurRefresh":
                {
                    // Accepts the previewed skill by clearing the pending flag and sending an
                    // empty confirm message.
                    NowHaveSkillRefreshing = false;
                    MSGC2S_PETSKILLRECASTSURE send = new MSGC2S_PETSKILLRECASTSURE();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                    break;
                }
        }
    }
}
