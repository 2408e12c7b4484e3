/*
 * Shows the player's active pet squad: up to five slot widgets, lock hints for unopened slots, and
 * a stat panel with a computed power number for the pet in the first slot. Show wires the child
 * widgets once, then InitData reads the open-slot count from the pet window, fills the slots from
 * the main player's curUsePet ids and applies the cached property message. Server broadcasts come
 * in through ChangePetSquadMsg and PetSquadPropMsg, which overwrite curUsePet and the labels.
 * SendPetSquadMsg only builds and sends the request. Clicking a filled slot opens that pet's
 * detail view.
 */
using UnityEngine;

public class UIPetSquad : UIWindow 
{
    //基本信息
    bool bInit = false;
    /// <summary>
    /// Slot widgets by index 0 to 4. The index matches both the CurUsePet child name suffix and the
    /// position in curUsePet, so the three must stay aligned.
    /// </summary>
    private PetBoxItem[] petItem = new PetBoxItem[5];
    UILabel LabPower;
    
    //宠物属性信息
    GameObject objProp;
    UILabel LabHp;
    UILabel LabMp;

    UILabel LabPhy;
    UILabel LabArmor;

    UILabel LabEle;
    UILabel LabResist;

    UILabel LabCrit;
    UILabel LabTen;
    UILabel LabHit;
    UILabel LabDodge;

    UILabel LabSkill;
    /// <summary>
    /// Hint labels for slots 3 to 5, filled only while those slots are still closed.
    /// </summary>
    UILabel[] LabDesc = new UILabel[3];

    GameObject objHelp;//出战数量提示框
    /// <summary>
    /// Open slot count read in InitData; slots at or beyond it are drawn as locked.
    /// </summary>
    int curNum = 0;//当前开启数量

    public UIPetSquad()
    {
    }

    /// <summary>
    /// Looks up every child widget by hierarchy path once, and bInit keeps later Show calls from
    /// repeating the searches. If a child is renamed in the prefab, FindChild returns null and the
    /// GetComponent call that follows throws.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
            return;

        objProp = transform.FindChild("PetSquadProp/PetPropertyInfo").gameObject;
        LabPower = transform.FindChild("PetSquadInfo/PowerValue/lable_powerValue").GetComponent<UILabel>();
        LabHp = objProp.transform.FindChild("HplInfo/hpvalue").GetComponent<UILabel>();
        LabMp = objProp.transform.FindChild("MplInfo/mpvalue").GetComponent<UILabel>();
        LabPhy = objProp.transform.FindChild("PHYlInfo/phyvalue").GetComponent<UILabel>();
        LabEle = objProp.transform.FindChild("ELEInfo/elevalue").GetComponent<UILabel>();
        LabResist = objProp.transform.FindChild("RESISTInfo/resistvalue").GetComponent<UILabel>();
        LabArmor = objProp.transform.FindChild("ARMORInfo/phyvalue").GetComponent<UILabel>();
        LabCrit = objProp.transform.FindChild("CRITInfo/critvalue").GetComponent<UILabel>();
        LabTen = objProp.transform.FindChild("TENInfo/tenvalue").GetComponent<UILabel>();
        LabHit = objProp.transform.FindChild("HITInfo/hitvalue").GetComponent<UILabel>();
        LabDodge = objProp.transform.FindChild("DODGEInfo/dodgevalue").GetComponent<UILabel>();
        objHelp = transform.FindChild("DescPanel").gameObject;
        LabSkill = objProp.transform.FindChild("HeaderSkilllInfo/headerskillvalue").GetComponent<UILabel>();
        
        // All five slots are wired, but only the first three indices have a hint label.
        for (int i = 0; i < 5; i++)
        {
            petItem[i] = transform.FindChild("PetSquadInfo/Pet/CurUsePet" + i.ToString()).GetComponent<PetBoxItem>();

            if(i<3)
                LabDesc[i] = transform.FindChild("PetSquadInfo/Lable_Desc/lable_Desc" + i.ToString()).GetComponent <UILabel>();
        }

        bInit = true;
    }

    /// <summary>
    /// Resets the window every time it opens. Power is left blank and stats stay hidden until
    /// PetSquadPropMsg supplies data. Open slots are cleared to empty and the rest are shown as
    /// locked.
    /// </summary>
    private void InitData()
    {
        LabPower.text = string.Empty;
        objProp.SetActive(false);

        curNum = UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum();
        for (int i = 0; i < curNum; i++)
        {
            petItem[i].ClearInfo();
        }
        for (int i = curNum; i < 5; i++)
        {
            petItem[i].ClearSquaInfo();
        }

        // Each closed slot gets string 160399 formatted with its own argument. For example, with
        // curNum 3 slot 3 is open, so label 0 is blanked while labels 1 and 2 keep the "60" and
        // "70" hints. Counts outside 2 to 5 leave the labels as they were.
        if (curNum == 2)
        {
            LabDesc[0].text = UnitySingleton<DataManager>.Instance.GetString(160399, "50");
            LabDesc[1].text = UnitySingleton<DataManager>.Instance.GetString(160399, "60");
            LabDesc[2].text = UnitySingleton<DataManager>.Instance.GetString(160399, "70");
        }else if(curNum ==3)
        {
            LabDesc[0].text = string.Empty;
            LabDesc[1].text = UnitySingleton<DataManager>.Instance.GetString(160399, "60");
            LabDesc[2].text = UnitySingleton<DataManager>.Instance.GetString(160399, "70");
        }else if(curNum == 4)
        {
            LabDesc[0].text = string.Empty;
            LabDesc[1].text = string.Empty;
            LabDesc[2].text = UnitySingleton<DataManager>.Instance.GetString(160399, "70");
        }else if (curNum == 5)
        {
            LabDesc[0].text = string.Empty;
            LabDesc[1].text = string.Empty;
            LabDesc[2].text = string.Empty;
        }
        
        // Slots are filled after the clear loops, so a pet id overrides the empty state. A null
        // cached property message leaves the stat panel hidden and power blank.
        ShowSquadInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet);
        PetSquadPropMsg(UnitySingleton<DataManager>.Instance.CurPetSquadProMsg);
    }

    /// <summary>
    /// 显示宠物信息界面
    /// PosId 宠物的位置 Id
    /// </summary>
    /// 
    public void ShowSquadInfo(uint[] PosId)
    {
        
        // PosId must hold at least as many entries as there are open slots, and that count must
        // not exceed the five slot widgets. An id for which GetPetData returns null clears the
        // slot instead.
        PetData pet = null;
        for (int i = 0; i < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum();i++ )
        {
            pet = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(PosId[i]);
          
            if (pet != null)
            {
                petItem[i].InitPetData(pet);
            }else
            {
                petItem[i].ClearInfo();
            }
        }
    }

    public override void Show()
    {
        // Widgets are looked up before the base Show and data is reset after it, so InitData
        // always finds its fields assigned.
        InitCompent();
        base.Show();
        InitData();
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
                _OnClik(name);  
                break;
        }

    }

    /// <summary>
    /// Slot children are named CurUsePet followed by their index. The suffix is parsed back into an
    /// index into curUsePet, and a bare CurUsePet name is ignored. A zero id means the slot is
    /// empty, so nothing opens.
    /// </summary>
    private void _OnClik(string name)
    { 
        if(name.StartsWith("CurUsePet"))
        {
            if(name.Replace("CurUsePet",string.Empty).Equals(string.Empty))
            {
                return ;
            }
            else
            {
                int nIndex = int.Parse(name.Replace("CurUsePet", string.Empty));
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[nIndex] != 0)
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[nIndex],(int)EPetReplaceType.Show);
            }
        }//查看出战宠物基本信息 
        else
        {
            // Btn_Help and Btn_HelpOK toggle the same help panel; other names fall through.
            switch (name)
            {
                default:
                    break;
                case "Btn_Help":
                    objHelp.SetActive(true);
                    break;
                case "Btn_HelpOK":
                    objHelp.SetActive(false);
                    break;
            }
        }
    }
    #region 发送与接受协议

    /// <summary>
    /// 获取出战宠物广播
    /// </summary>
    public void ChangePetSquadMsg(MSGS2C_PUTOUTNEWPET msg)
    {
        // Rebuilds the package window's squad list from scratch. It is cleared first, then every
        // non-zero id from the new positions is added, so emptied slots drop out. After this line
        // curUsePet refers to the message's own array.
        UnitySingleton<UIManager>.Instance.GetUIPapkage().ClearPetSqualist();
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet = msg.pos;
        

        for (int i = 0; i < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum();i++ )
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i] != 0)
            {
                UnitySingleton<UIManager>.Instance.GetUIPapkage().AddPetSquadList(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i]);
            }
        }

        // The other windows are refreshed before this one redraws its own slots.
        UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUsePetList();
        UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckSqudaList();
        UnitySingleton<UIManager>.Instance.GetUIPapkage().SetCurSquadPetLogo();
        
        ShowSquadInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet);
    }

    /// <summary>
    ///  获取出战宠物属性
    /// </summary>
    public void PetSquadPropMsg(MSGS2C_UPDATEPETPRO msg)
    {
        // The panel is filled only while slot 0 holds a pet. With slot 0 empty it is hidden and
        // power shows 0. A null message changes nothing.
        if (msg != null)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[0] != 0 && msg != null)
            {
                objProp.SetActive(true);
                LabHp.text = msg.m_nPetMaxHP.ToString();
                LabMp.text = msg.m_nPetMaxMP.ToString();
                LabPhy.text = msg.m_nPetPhyMaxAtk.ToString();
                LabArmor.text = msg.m_nPetArmor.ToString();
                LabEle.text = msg.m_nPetEleMaxAtk.ToString();
                LabResist.text = msg.m_nPetResist.ToString();
                LabCrit.text = msg.m_nPetCtValue.ToString();
                LabTen.text = msg.m_nPetTenValue.ToString();
                LabHit.text = msg.m_nPetHitValue.ToString();
                LabDodge.text = msg.m_nPetDodgeValue.ToString();
                LabSkill.text = GetHeaderSkill(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[0]);

                //计算当前战斗力公式（物理 或者魔法，护盾，会心一击，闪避，HP, MP ,减伤，忽视减伤，命中，暴击，会心一击闪避）
                byte byOccupation = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation;
                int Num = 0;
                // Occupation 3 counts elemental attack instead of physical attack. Example with
                // Phy 100, Ele 80, Armor 50, Crit 10, Dodge 5, HP 1000, MP 0, Resist 20, Ten 10
                // and Hit 10: 200+100+30+20+200+40+30+40 = 660 for other occupations, while
                // occupation 3 uses 160 in place of 200 and gets 620. The HP and MP terms are
                // float, so CeilToInt rounds any fraction up: HP 1001 adds 200.2 and yields 661.
                Num = Mathf.CeilToInt(msg.m_nPetPhyMaxAtk * ((byOccupation == 3) ? 0 : 1) * 2 + msg.m_nPetEleMaxAtk * 2 * ((byOccupation == 3) ? 1 : 0) +
                                      msg.m_nPetArmor * 2 + msg.m_nPetCtValue * 3 + msg.m_nPetDodgeValue * 4 + msg.m_nPetMaxHP * 0.2f + msg.m_nPetMaxMP * 0.02f +
                                      msg.m_nPetResist * 2 + msg.m_nPetTenValue * 3 + msg.m_nPetHitValue * 4.0f);
                LabPower.text = Num.ToString();
            }
            else
            {
                objProp.SetActive(false);
                LabPower.text = "0";
            }
        }
    }
    /// <summary>
    /// Returns string 160405 unless the pet has a header skill with level data, and only the first
    /// header skill entry is considered. The skill name gets suffix 160346 when the main player's
    /// GetCurElementPet check passes for the skill's CondAttr and CondPetCount, otherwise 160348.
    /// </summary>
    private string GetHeaderSkill(uint id)
    {
        string strResult = UnitySingleton<DataManager>.Instance.GetString(160405);

        OnePetSkillInfo onePetSkillInfo= UnitySingleton<DataManager>.Instance.GetOnePetSkillsByID(id);
        if (onePetSkillInfo != null)
        {
            for (int i = 0; i < onePetSkillInfo.skills.Count; i++)
            {
                if (onePetSkillInfo.skills[i].SkillType == (uint)PetSkillType.Headerskill)
                {
                    PetSkillLevelInfo levelInfo= UnitySingleton<DataManager>.Instance.GetPetSkill( onePetSkillInfo.skills[i].SkillID, onePetSkillInfo.skills[i].SkillLevel);
                    if (levelInfo != null)
                    {
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetCurElementPet(levelInfo.CondAttr, levelInfo.CondPetCount))
                        {
                            strResult = UnitySingleton<DataManager>.Instance.GetString(levelInfo.NameIndex)
                                + UnitySingleton<DataManager>.Instance.GetString(160346);
                        }
                        else
                        {
                            strResult = UnitySingleton<DataManager>.Instance.GetString(levelInfo.NameIndex)
                                + UnitySingleton<DataManager>.Instance.GetString(160348);
                        }
                    }
                    break;
                }
            }
        }

        return strResult;
    }

    /// <summary>
    /// 发送获取出战宠物协议
    /// </summary>
    public void SendPetSquadMsg(uint[] PosId,int type)
    {
        // Only sends the request and changes nothing on screen; the displayed squad is redrawn by
        // ChangePetSquadMsg or ShowSquadInfo.
        MSGC2S_PUTOUTPET msg = new MSGC2S_PUTOUTPET();
        msg.nOpt = type;
        msg.pos = PosId;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }
    
    #endregion
}
