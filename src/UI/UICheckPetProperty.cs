/*
 * Shows a detail window for one of the main player's pets: stats, level progress, up to four
 * skills, and one action button whose label and effect depend on a state number passed in by the
 * caller. ShowCheckPetPropUI shows the window, which looks up its child widgets once, and then
 * fills those widgets from the player's pet data. Clicks arrive through OnUIEvent: skill slots
 * open a skill description panel, and Btn_Add runs PutPet for the stored state before hiding the
 * window. PutPet and its helpers edit selections held by the pet and package windows (the squad
 * list and the upgrade and awakening material arrays) and then ask those windows to send or
 * refresh. The confirmation for adding high-quality upgrade material comes back through
 * OnCheckMessageTips, and the player's choice is kept in the K_UPGRADE online setting.
 */
using UnityEngine;
using System.Collections.Generic;
using P2_BuyPet;

public class UICheckPetProperty : UIWindow
{
    /// <summary>
    /// Set once InitCompent has looked up every child widget, so later Show calls skip the lookups.
    /// </summary>
    bool bInit;
    private PetBoxItem petInfo;
    private UISlicedSprite SprElement;
    private UILabel LabName;
    private UILabel LabType;
    private UISlider PowerBar;
    private UILabel LabExpValue;
    private UILabel LabLv;
    private UILabel LabHp;
    private UILabel LabMp;
    private UILabel LabPhy;
    private UILabel LabArmor;
    private UILabel LabEle;
    private UILabel LabResist;
    private UILabel LabCrit;
    private UILabel LabTen;
    private UILabel LabHit;
    private UILabel LabDodge;
    private UILabel LabBtn;
    /// <summary>
    /// Four skill slot widgets, found as children named Skill0 to Skill3; a slot's array index is
    /// the digit that _OnClik parses from the clicked object's name.
    /// </summary>
    private item_petskill[] skills = new item_petskill[4];
    /// <summary>
    /// Rebuilt on each GetPetProperty call that finds skill data: SkillType 1 skills go here, and
    /// every other type goes to highSkill.
    /// </summary>
    private List<PlayersPetSkill> normalSkill = new List<PlayersPetSkill>();
    private List<PlayersPetSkill> highSkill = new List<PlayersPetSkill>();
    private PetData petdata;
    /// <summary>
    /// Id of the pet on display, kept for the skill lookup, showSkill and every PutPet branch.
    /// </summary>
    private uint petId;
    /// <summary>
    /// State given by the caller; it picks both the button text in SetBtnLabShow and the branch
    /// PutPet runs.
    /// </summary>
    private int curState;

    private GameObject objSkillInfo;
    private UILabel LabSkillName;
    private UILabel LabSkillDesc;
    /// <summary>
    /// Copy of the K_UPGRADE online setting, read on every Show; when true, PutPet state 5 adds a
    /// pet of Quality 7 or more without asking for confirmation.
    /// </summary>
    private bool CheckUpMat;

    /// <summary>
    /// Resolves the child widgets by path on the first call only; GetPetProperty writes to these
    /// fields directly, so Show (which calls this) must run before it.
    /// </summary>
    void InitCompent()
    {
        if (!bInit)
        {
            petInfo = base.transform.FindChild("PetInfo/Pet").GetComponent<PetBoxItem>();
            SprElement = base.transform.FindChild("PetInfo/icon_element").GetComponent<UISlicedSprite>();
            LabName = base.transform.FindChild("PetInfo/lable_name").GetComponent<UILabel>();
            LabType = base.transform.FindChild("PetInfo/lable_pettype").GetComponent<UILabel>();
            PowerBar = base.transform.FindChild("PetInfo/PowerBar").GetComponent<UISlider>();
            // The exp label is a child of the PowerBar, not of the window root.
            LabExpValue = PowerBar.transform.FindChild("lable_expvalue").GetComponent<UILabel>();
            LabHp = base.transform.FindChild("PetPropertyInfo/HplInfo/hpvalue").GetComponent<UILabel>();
            LabMp = base.transform.FindChild("PetPropertyInfo/MplInfo/mpvalue").GetComponent<UILabel>();
            LabPhy = base.transform.FindChild("PetPropertyInfo/PHYlInfo/phyvalue").GetComponent<UILabel>();
            LabEle = base.transform.FindChild("PetPropertyInfo/ELEInfo/elevalue").GetComponent<UILabel>();
            LabResist = base.transform.FindChild("PetPropertyInfo/RESISTInfo/resistvalue").GetComponent<UILabel>();
            LabArmor = base.transform.FindChild("PetPropertyInfo/ARMORInfo/phyvalue").GetComponent<UILabel>();
            LabCrit = base.transform.FindChild("PetPropertyInfo/CRITInfo/critvalue").GetComponent<UILabel>();
            LabTen = base.transform.FindChild("PetPropertyInfo/TENInfo/tenvalue").GetComponent<UILabel>();
            LabHit = base.transform.FindChild("PetPropertyInfo/HITInfo/hitvalue").GetComponent<UILabel>();
            LabDodge = base.transform.FindChild("PetPropertyInfo/DODGEInfo/dodgevalue").GetComponent<UILabel>();
            LabBtn = base.transform.FindChild("Btn_Add/Label").GetComponent<UILabel>();
            LabLv = base.transform.FindChild("PetInfo/lable_level").GetComponent<UILabel>();

            // Fills slots 0 to 3 from the objects Skill0 to Skill3.
            for (int i = 0; i < 4; ++i )
            {
                skills[i] = base.transform.FindChild("PetPropertyInfo/SkillsInfo/Skill" + i.ToString()).GetComponent<item_petskill>();
            }

            objSkillInfo = base.transform.FindChild("UISkillInfo").gameObject;
            LabSkillName = objSkillInfo.transform.FindChild("SkillName").GetComponent<UILabel>();
            LabSkillDesc = objSkillInfo.transform.FindChild("SkillDesc").GetComponent<UILabel>();

            bInit = true;
        }
    }

    /// <summary>
    /// Picks the button text for states 1 to 10: states 3, 5, 7 and 9 share one string id, and 4,
    /// 6, 8 and 10 share another; any other state leaves the label's previous text in place.
    /// </summary>
    private void SetBtnLabShow(int state)
    {
        switch (state)
        {
            case 1:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(160373);
                break;
            case 2:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(160369);
                break;
            case 3:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                break;
            case 4:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                break;
            case 5:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                break;
            case 6:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                break;
            case 7:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                break;
            case 8:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                break;
            case 9:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                break;
            case 10:
                LabBtn.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                break;
        }
    }

    /// <summary>
    /// Loads the pet by id from the main player and fills every widget with its data; when no such
    /// pet exists, the skill slots are hidden and the labels emptied. The state is stored so that
    /// Btn_Add can act on it later.
    /// </summary>
    public void GetPetProperty(uint petid, int state)
    {
        petdata = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(petid);
        if (petdata != null)
        {
            // Closes a skill description panel that may still be open from the previous pet.
            objSkillInfo.SetActive(false);
            petId = petid;
            curState = state;
            SetBtnLabShow(curState);
            petInfo.InitPetData(petdata);
            // The element icon appears only when element is above zero.
            if (petdata.element > 0)
            {
                SprElement.spriteName = petdata.GetPetElementIconName();
                SprElement.gameObject.SetActive(true);
            }
            else
            {
                SprElement.gameObject.SetActive(false);
            }

            LabName.text = petdata.GetPetName();
            LabType.text = petdata.GetPetType();
            LabLv.text = "Lv." + petdata.level + "/" + petdata.maxLevel;
            // Below max level the bar shows the exp fraction, e.g. CurExp 250 of CurMaxExp 1000
            // gives 0.25 and the label "25%"; at max level the bar is full and reads "MAX".
            if (petdata.level < petdata.maxLevel)
            {
                PowerBar.sliderValue = 1f * petdata.CurExp / petdata.CurMaxExp;
                LabExpValue.text = Mathf.RoundToInt(PowerBar.sliderValue * 100f) + "%";
            }
            else
            {
                PowerBar.sliderValue = 1f;
                LabExpValue.text = "MAX";
            }

            // Each stat shows its base value, and when the bonus is nonzero it appends the bonus
            // in parentheses inside the [00ff00]...[-] colour markup; e.g. Hp 1200 with AddHp 50
            // becomes "1200([00ff00]+50[-])".
            if (petdata.AddHp != 0)
            {
                LabHp.text = petdata.Hp + "([00ff00]+" + petdata.AddHp + "[-])";
            }
            else
            {
                LabHp.text = petdata.Hp + "";
            }
            if (petdata.AddMp != 0)
            {
                LabMp.text = petdata.Mp + "([00ff00]+" + petdata.AddMp + "[-])";
            }
            else
            {
                LabMp.text = petdata.Mp + "";
            }
            if (petdata.PhyMaxAddAttack != 0)
            {
                LabPhy.text = petdata.PhyMaxAttack + "([00ff00]+" + petdata.PhyMaxAddAttack + "[-])";
            }
            else
            {
                LabPhy.text = petdata.PhyMaxAttack + "";
            }
            if (petdata.PhyAddDefense != 0)
            {
                LabArmor.text = petdata.PhyDefense + "([00ff00]+" + petdata.PhyAddDefense + "[-])";
            }
            else
            {
                LabArmor.text = petdata.PhyDefense + "";
            }
            if (petdata.EleMaxAddAttack != 0)
            {
                LabEle.text = petdata.EleMaxAttack + "([00ff00]+" + petdata.EleMaxAddAttack + "[-])";
            }
            else
            {
                LabEle.text = petdata.EleMaxAttack + "";
            }
            if (petdata.EleAddDefense != 0)
            {
                LabResist.text = petdata.EleDefense + "([00ff00]+" + petdata.EleAddDefense + "[-])";
            }
            else
            {
                LabResist.text = petdata.EleDefense + "";
            }
            if (petdata.CtAddValue != 0)
            {
                LabCrit.text = petdata.CtValue + "([00ff00]+" + petdata.CtAddValue + "[-])";
            }
            else
            {
                LabCrit.text = petdata.CtValue + "";
            }
            if (petdata.TenAddValue != 0)
            {
                LabTen.text = petdata.TenValue + "([00ff00]+" + petdata.TenAddValue + "[-])";
            }
            else
            {
                LabTen.text = petdata.TenValue + "";
            }
            if (petdata.HitAddValue != 0)
            {
                LabHit.text = petdata.HitValue + "([00ff00]+" + petdata.HitAddValue + "[-])";
            }
            else
            {
                LabHit.text = petdata.HitValue + "";
            }
            if (petdata.DodgeAddValue != 0)
            {
                LabDodge.text = petdata.DodgeValue + "([00ff00]+" + petdata.DodgeAddValue + "[-])";
            }
            else
            {
                LabDodge.text = petdata.DodgeValue + "";
            }
            
            //技能
            OnePetSkillInfo skillData = UnitySingleton<DataManager>.Instance.GetOnePetSkillsByID(petId);
            // Type 1 skills take the first slots in their stored order, and the other skills
            // follow, ordered by SkillType.
            if (skillData != null)
            {
                normalSkill.Clear();
                highSkill.Clear();
                for (int i = 0; i < skillData.skills.Count; ++i)
                {
                    if (skillData.skills[i].SkillType == 1)
                    {
                        normalSkill.Add(skillData.skills[i]);
                    }
                    else
                    {
                        highSkill.Add(skillData.skills[i]);
                    }
                }
                // SortSkills puts lower SkillType values first.
                highSkill.Sort(SortSkills);

                if (normalSkill.Count > 0)
                {
                    for (int i = 0; i < normalSkill.Count; ++i)
                    {
                        skills[i].SetSkill(normalSkill[i]);
                        skills[i].gameObject.SetActive(true);
                    }   
                }
                if (highSkill.Count > 0)
                {
                    int j = 0;
                    // i continues from the last normal slot while j walks highSkill; e.g. one
                    // normal and two high skills fill slots 0, 1 and 2.
                    for (int i = normalSkill.Count; i < normalSkill.Count + highSkill.Count; ++i, ++j)
                    {
                        skills[i].SetSkill(highSkill[j]);
                        skills[i].gameObject.SetActive(true);
                    }
                }       
                // Slots from the total skill count up to 3 are emptied and hidden; with three
                // skills, only slot 3 is cleared.
                for (int i = skillData.skills.Count; i < 4; ++i )
                {
                    skills[i].SetEmpty();
                    skills[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // No pet was found, so every slot, the icon, the bar and the text are cleared.
            for (int i = 0; i < 4; ++i)
            {
                skills[i].SetEmpty();
                skills[i].gameObject.SetActive(false);
            }
            petInfo.ClearInfo();
            SprElement.gameObject.SetActive(false);
            PowerBar.gameObject.SetActive(false);
            // A chained assignment sets every listed label to an empty string.
            LabMp.text =
            LabType.text =
            LabDodge.text =
            LabHit.text =
            LabTen.text =
            LabCrit.text =
            LabResist.text =
            LabEle.text =
            LabArmor.text =
            LabPhy.text =
            LabHp.text =
            LabName.text =
            LabExpValue.text =
            LabEle.text = string.Empty;
        }
    }

    /// <summary>
    /// Returns -1 when a has the lower SkillType and 1 otherwise; it never returns 0, so two skills
    /// of equal type also compare as 1.
    /// </summary>
    private int SortSkills(PlayersPetSkill a, PlayersPetSkill b)
    {
        if (a.SkillType < b.SkillType)
        {
            return -1;
        }
        return 1;
    }

    /// <summary>
    /// Fills the skill description panel. A SkillID of 0 marks an empty slot and blanks both texts.
    /// Otherwise the name and description come from the level entry for the skill, and a suffix
    /// string may be added to the name based on whether the skill's conditions hold for this pet.
    /// </summary>
    private void showSkill(PlayersPetSkill skillInfo)
    {
        if (skillInfo.SkillID == 0)
        {
            LabSkillDesc.text = string.Empty;
            LabSkillName.text = string.Empty;
        }
        else
        {
            PetSkillLevelInfo petSkillInfo = UnitySingleton<DataManager>.Instance.GetPetSkill(skillInfo.SkillID, skillInfo.SkillLevel);
            LabSkillDesc.text = UnitySingleton<DataManager>.Instance.GetString(petSkillInfo.DescID);
            LabSkillName.text = UnitySingleton<DataManager>.Instance.GetString(petSkillInfo.NameIndex);

            Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
            int strIndex = 0;
            // A type 3 skill needs the pet to be the leader and a type 2 skill needs it to be in
            // the team; when that check fails, the skill gets the same suffix as a failed element
            // condition below.
            if ((!player.PetIsLeader(petId) && skillInfo.SkillType == 3) || (!player.PetIsInTeam(petId) && skillInfo.SkillType == 2))
            {
                strIndex = 160348;
            }
            else if (skillInfo.SkillType != 1)
            {
                // Skills of types other than 1 that pass the position check are tested with
                // GetCurElementPet against the skill's CondAttr and CondPetCount.
                if (player.GetCurElementPet(petSkillInfo.CondAttr, petSkillInfo.CondPetCount))
                {
                    strIndex = 160346;
                }
                else
                {
                    strIndex = 160348;
                }
            }
            // strIndex stays 0 for type 1 skills, so their name gets no suffix.
            if (strIndex > 0)
            {
                LabSkillName.text += UnitySingleton<DataManager>.Instance.GetString(strIndex);
            }
        }
    }

    /// <summary>
    /// Entry point for callers: Show comes first so the widgets are cached before GetPetProperty
    /// uses them.
    /// </summary>
    public void ShowCheckPetPropUI(uint id, int state)
    {
        this.Show();
        this.GetPetProperty(id, state);
    }

    /// <summary>
    /// Besides showing the window and caching widgets, this reloads CheckUpMat from the setting,
    /// because OnCheckMessageTips may have changed it.
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitCompent();
        if (LocalSetting.GetOnlineSetting("K_UPGRADE") == 1)
        {
            CheckUpMat = true;
        }
        else
        {
            CheckUpMat = false;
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
                _OnClik(name);
                break;
        }
    }

    /// <summary>
    /// Names that start with "Skill" select a slot: the rest of the name is parsed as the index, so
    /// "Skill2" opens slot 2's skill info. A bare "Skill" returns early. A skill name matches no
    /// case in the switch below.
    /// </summary>
    private void _OnClik(string name)
    {
        if (name.StartsWith("Skill"))
        {
            if (name.Replace("Skill", string.Empty).Equals(string.Empty))
            {
                return;
            }
            int skillID = int.Parse(name.Replace("Skill", string.Empty));
            showSkill(skills[skillID].skillInfo);
            objSkillInfo.SetActive(true);
        }
        switch (name)
        {
            // PutPet acts on the petId and curState stored by the last GetPetProperty, and the
            // window closes whatever the result.
            case "Btn_Add":
                PutPet();
                Hide();
                break;
            case "BtnClose":
                Hide();
                break;
            case "BtnCheckSkillClose":
                objSkillInfo.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Maps a quality from 0 to 11 to its string id and formats that string with the star rank; any
    /// other quality returns an empty string.
    /// </summary>
    private string GetTipString(int starank, int quanlity)
    {
        string sWord = string.Empty;
        switch (quanlity)
        {
            case 0:
                sWord = UnitySingleton<DataManager>.Instance.GetString(160384, starank.ToString());
                break;
            case 1:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192070, starank.ToString());
                break;
            case 2:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192071, starank.ToString());
                break;
            case 3:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192072, starank.ToString());
                break;
            case 4:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192073, starank.ToString());
                break;
            case 5:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192074, starank.ToString());
                break;
            case 6:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192075, starank.ToString());
                break;
            case 7:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192076, starank.ToString());
                break;
            case 8:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192077, starank.ToString());
                break;
            case 9:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192078, starank.ToString());
                break;
            case 10:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192079, starank.ToString());
                break;
            case 11:
                sWord = UnitySingleton<DataManager>.Instance.GetString(192080, starank.ToString());
                break;
        }
        return sWord;
    }

    /// <summary>
    /// If the package window does not report its material list as full, writes petId into the first
    /// zero entry among the 8 entries of GetPetUpMatId and asks the pet window to send the change.
    /// If none of the 8 entries is zero, nothing is sent. A full list shows a tip instead.
    /// </summary>
    private void PutUpgradeMat()
    {
        if (!UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckMatPetIsFull())
        {
            for (int i = 0; i < 8; ++i)
            {
                if (UnitySingleton<UIManager>.Instance.GetUIPet().GetPetUpMatId()[i] == 0)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().GetPetUpMatId()[i] = petId;
                    UnitySingleton<UIManager>.Instance.GetUIPet().SendSetMatMag();
                    break;
                }
            }
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192056));
        }
    }

    /// <summary>
    /// Adds the pet as awakening material when the package window's list is not full, looping over
    /// the number of pets required. When GetIsNeedSamePet is false, only star rank and quality are
    /// checked; when it is true, the pet's Index must also equal that of the pet being awakened. A
    /// match goes into the first empty slot, the package registers it, both windows refresh, and
    /// the loop stops; a failed requirement shows a tip built by GetTipString.
    /// </summary>
    private void PutAwakingMat()
    {
        if (!UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckAwakingMatIsFull())
        {
            for (int i = 0; i < UnitySingleton<UIManager>.Instance.GetUIPet().GetNeedPetNum(); ++i)
            {
                if (!UnitySingleton<UIManager>.Instance.GetUIPet().GetIsNeedSamePet())
                {
                    int curStarank = petdata.startRank;
                    int curQuality = petdata.Quality;
                    // Star rank must equal the required rank, and quality need only reach the
                    // required value; e.g. with a requirement of rank 3 and quality 2, a rank 3
                    // pet of quality 4 passes, while a rank 4 pet fails at any quality.
                    if ((curStarank == UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetStarank()) && (curQuality >= UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetQuality()))
                    {
                        if (UnitySingleton<UIManager>.Instance.GetUIPet().GetPetAwakingMatId()[i] == 0)
                        {
                            UnitySingleton<UIManager>.Instance.GetUIPet().GetPetAwakingMatId()[i] = petId;
                            UnitySingleton<UIManager>.Instance.GetUIPapkage().AddAwakingMatPet(petId);
                            UnitySingleton<UIManager>.Instance.GetUIPet().SetAwakingMatPetItem();
                            UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckAwakingMatPetList();
                            break;
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, GetTipString(UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetStarank(), UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetQuality()));
                    }

                }
                else
                {
                    // Compares Index values, not pet ids, so any pet with the same Index as the
                    // awakening pet qualifies.
                    uint curPetIndex = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId()).Index;
                    if (petdata.Index == curPetIndex)
                    {
                        int curStarank = petdata.startRank;
                        int curQuality = petdata.Quality;
                        if ((curStarank == UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetStarank()) && (curQuality >= UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetQuality()))
                        {
                            if (UnitySingleton<UIManager>.Instance.GetUIPet().GetPetAwakingMatId()[i] == 0)
                            {
                                UnitySingleton<UIManager>.Instance.GetUIPet().GetPetAwakingMatId()[i] = petId;
                                UnitySingleton<UIManager>.Instance.GetUIPapkage().AddAwakingMatPet(petId);
                                UnitySingleton<UIManager>.Instance.GetUIPet().SetAwakingMatPetItem();
                                UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckAwakingMatPetList();
                                break;
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, GetTipString(UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetStarank(), UnitySingleton<UIManager>.Instance.GetUIPet().GetMatPetQuality()));
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160397));
                    }
                }    
            }
        }
        else
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192056));
        }
    }

    /// <summary>
    /// Runs the button action chosen by curState; each case changes data owned by the pet or
    /// package window and then has that window send or refresh. States outside 1 to 10 do nothing.
    /// </summary>
    private void PutPet()
    {
        switch (curState)
        {
            case 1://未上阵，确定上阵
                // Puts petId into the first zero entry among the opened squad slots of curUsePet
                // and sends the whole array with flag 0; state 2 below zeroes the pet's entry and
                // sends with flag 1.
                if (!UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckSquadListIsFull())
                {
                    for (int i = 0; i < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum(); ++i)
                    {
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i] == 0)
                        {
                            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i] = petId;
                            UnitySingleton<UIManager>.Instance.GetUIPet().SendPetSquadMsg(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet, 0);
                            break;
                        }
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192051));
                }
                break;
            case 2://已上阵（待休息），点击休息
                for (int i = 0; i < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum(); ++i)
                {
                    if (petId == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i])
                    {
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i] = 0;
                        UnitySingleton<UIManager>.Instance.GetUIPet().SendPetSquadMsg(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet, 1);
                        break;
                    }
                }
                break;
            case 3://可以培养
                // Refused only when both limits are reached; e.g. a pet of Quality 11 at level 99
                // still goes on to SetUpPetInfo.
                if (petdata.Quality >= 11 && petdata.level >= 100)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192063));
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().SetUpPetInfo(petId);
                }
                break;
            case 4://进阶页面的进阶协同
                UnitySingleton<UIManager>.Instance.GetUIPet().ClearUpPetData();
                break;
            case 5://资质可以培养
                // A pet below Quality 7 is added at once. Otherwise, unless CheckUpMat is set, a
                // check tip with id 160415 is shown and this window receives the answer in
                // OnCheckMessageTips.
                if (petdata.Quality < 7)
                {
                    PutUpgradeMat();
                }
                else
                {
                    if (!CheckUpMat)
                    {
                        UnitySingleton<UIManager>.Instance.CreatCheckTips(160415, UnitySingleton<DataManager>.Instance.GetString(160415), this);
                    }
                    else
                    {
                        PutUpgradeMat();
                    }
                }
                break;
            case 6://资质协同，点击取消
                {
                    // Clears the first of the 8 upgrade material entries that holds petId and
                    // sends the new list.
                    for (int i = 0; i < 8; ++i)
                    {
                        if (petId == UnitySingleton<UIManager>.Instance.GetUIPet().GetPetUpMatId()[i])
                        {
                            UnitySingleton<UIManager>.Instance.GetUIPet().GetPetUpMatId()[i] = 0;
                            UnitySingleton<UIManager>.Instance.GetUIPet().SendSetMatMag();
                            break;
                        }
                    }
                    break;
                }
            case 7://宠物列表中可以设置为洗练的宠物
                {
                    // Only pets with startRank below 5 can be set as the awakening pet; the
                    // package window then switches view and refreshes this pet's state.
                    if (petdata.startRank < 5)
                    {
                        UnitySingleton<UIManager>.Instance.GetUIPet().SetAwakingPetInfo(petId);
                        UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckCurViewPet(3);
                        UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckPetPackageState(petId);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192062));
                    }
                    break;
                }
            case 8://取消洗练
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ClearAwakingPetData();
                    break;
                }
            case 9:
                {
                    PutAwakingMat();
                    break;
                }
            case 10:
                {
                    // The reverse of adding in PutAwakingMat: the first matching material entry is
                    // zeroed, the package drops the pet, and both windows refresh.
                    for (int i = 0; i < UnitySingleton<UIManager>.Instance.GetUIPet().GetNeedPetNum(); ++i)
                    {
                        if (petId == UnitySingleton<UIManager>.Instance.GetUIPet().GetPetAwakingMatId()[i])
                        {
                            UnitySingleton<UIManager>.Instance.GetUIPet().GetPetAwakingMatId()[i] = 0;
                            UnitySingleton<UIManager>.Instance.GetUIPapkage().DeletAwakMatPet(petId);
                            UnitySingleton<UIManager>.Instance.GetUIPet().SetAwakingMatPetItem();
                            UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckAwakingMatPetList();
                            break;
                        }
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Reacts only to the 160415 tip closed with OK. A ticked checkbox stores K_UPGRADE as 1, so
    /// later prompts are skipped; either way the pet is then added as upgrade material. Other tips
    /// and buttons are ignored.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        if (type == 160415 && btnType == EBtnType.OK)
        {
            if (bCheck)
            {
                CheckUpMat = true;
                LocalSetting.SetOnlineSetting("K_UPGRADE", 1);
            }
            PutUpgradeMat();
        }
    }
}
