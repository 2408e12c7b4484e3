/*
 * Shows one daimon slot in a backpack list and keeps that slot's equip, choose and can-equip flags
 * for the window that owns the list. SetDaimonInfo fills the slot and picks an equip button (type
 * 1) or a check box (type 2), and ShowEquipLable, SetCanBEquip, SetCheck and the two gray helpers
 * adjust it afterwards. DaimonID 0 marks an empty slot, and the getters then return fixed defaults
 * instead of the flags. Clicking the icon of a filled slot opens the daimon detail window.
 */
using System;
using UnityEngine;

public class UIMagicItem : UIWindow
{
    /// <summary>
    /// Set once InitCompent has looked up the child objects, so later calls return at once.
    /// </summary>
    private bool bInit = false;
    private UISlicedSprite daimonSpr;
    GameObject CheckBox;
    GameObject Btn_Equipment;
    GameObject CheckSpr;
    GameObject EquipIcon;
    private UILabel nameLable;
    private UILabel levelLable;
    private UILabel propertyLable;
    private UILabel expLable;
    private UILabel equipLable;
    private UISlicedSprite equipBg;

    /// <summary>
    /// Add-on property type of the shown daimon; the value DAIMON_ADD_EXP changes the MAX label and
    /// blocks icon clicks.
    /// </summary>
    private string DaimonType;
    private bool bEquip = false;
    private bool bCanEquip = false;

    private bool bChoose = false;

    public int DaimonID;

    /// <summary>
    /// Finds the children by fixed names under this transform. SetDaimonInfo calls it first, but
    /// SetCheck and ShowEquipLable use these fields without calling it, so they need an earlier
    /// SetDaimonInfo.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        daimonSpr = this.transform.FindChild("Magic_Icon").GetComponent<UISlicedSprite>();
        nameLable = this.transform.FindChild("Name").GetComponent<UILabel>();
        levelLable = this.transform.FindChild("Level").GetComponent<UILabel>();
        propertyLable = this.transform.FindChild("Property").GetComponent<UILabel>();
        expLable = this.transform.FindChild("Exp").GetComponent<UILabel>();
        Btn_Equipment = this.transform.FindChild("Btn_Equipment").gameObject;
        equipLable = Btn_Equipment.transform.FindChild("Label").GetComponent<UILabel>();
        equipBg = Btn_Equipment.transform.FindChild("bg").GetComponent<UISlicedSprite>();
        CheckBox = this.transform.FindChild("CheckBox").gameObject;
        CheckSpr = CheckBox.transform.FindChild("Checkmark").gameObject;
        EquipIcon = this.transform.FindChild("Equip_Icon").gameObject;
        DaimonID = 0;
        bInit = true;
    }
    /// <summary>
    /// Marks the slot empty and hides it; the labels and sprites keep their old content until the
    /// next SetDaimonInfo overwrites them.
    /// </summary>
    public void SetNullInfo()
    {
        DaimonID = 0;
        gameObject.SetActive(false);
        bEquip = false;
        bCanEquip = false;
        bChoose = false;
    }
    public void SetDaimonInfo(Daimon daimon, byte type)
    {
        InitCompent();
        // Assigned after InitCompent, which zeroes DaimonID only on its first run.
        DaimonID = daimon.id;
        daimonSpr.spriteName = daimon.GetIconName();
        nameLable.text = daimon.GetShowName();
        levelLable.text = "LV." + daimon.level.ToString();
        propertyLable.text = daimon.GetPropShow();
        //如果是最大等级展示为MAX
        if (daimon.IsMaxLevel() && !daimon.daimoninfo.Addonproptype.Equals("DAIMON_ADD_EXP"))
            expLable.text = UnitySingleton<DataManager>.Instance.GetString(100310) + "MAX";
        else
            expLable.text = daimon.GetShowExp();
        equipLable.text = UnitySingleton<DataManager>.Instance.GetString(100028);
        DaimonType = daimon.daimoninfo.Addonproptype;
        // Type 1 shows the equip button, and type 2 shows the check box with its mark cleared; any
        // other type leaves both objects as they were.
        if (type == 1)
        {
            Btn_Equipment.SetActive(true);
            CheckBox.SetActive(false);
        }
        else if (type == 2)
        {
            Btn_Equipment.SetActive(false);
            CheckBox.SetActive(true);
            CheckSpr.SetActive(false);
        }
        // Every fill starts as equippable and not equipped, so callers must apply SetCanBEquip or
        // ShowEquipLable after this call to change either state.
        bCanEquip = true;
        SetCanBEquip(bCanEquip);
        bEquip = false;
    }

    /// <summary>
    /// Types 1 to 3 pick the button text and background; any other type changes only the equipped
    /// icon and bEquip. bChooseEquip both shows the icon and becomes the value GetIsEquip returns.
    /// </summary>
    public void ShowEquipLable(int type, bool bChooseEquip)
    {
        if (type == 1)
        {
            equipLable.text = UnitySingleton<DataManager>.Instance.GetString(100028);
            equipBg.spriteName = "Btn_02_1";

        }
        else if (type == 2)
        {
            equipLable.text = UnitySingleton<DataManager>.Instance.GetString(100029);
            equipBg.spriteName = "Btn_01";
        }else if (type == 3)
        {
            equipLable.text = UnitySingleton<DataManager>.Instance.GetString(100088);
            equipBg.spriteName = "Btn_02_1"; 
        }
        EquipIcon.SetActive(bChooseEquip);
        bEquip = bChooseEquip;
    }

    /// <summary>
    /// Only acts on a filled slot: the plain green sprite is set when bshow and bCanEquip both
    /// hold, otherwise SetBtnSprite gets the extra true flag.
    /// </summary>
    public void ShowBtnGrag(bool bshow)
    {
        if (DaimonID != 0)
        {
            if (bshow && bCanEquip)
            {
                Helper.SetBtnSprite(equipBg, EBTN_TYPE.BTN_GREEN);
            }
            else
            {
                Helper.SetBtnSprite(equipBg, EBTN_TYPE.BTN_GREEN, true);
            }
        }
    }

    /// <summary>
    /// Same as ShowBtnGrag, but bCanEquip is not consulted.
    /// </summary>
    public void ShowUpgradeGray(bool bshow)
    {
        if (DaimonID != 0)
        {
            if (bshow)
            {
                Helper.SetBtnSprite(equipBg, EBTN_TYPE.BTN_GREEN);
            }
            else
            {
                Helper.SetBtnSprite(equipBg, EBTN_TYPE.BTN_GREEN, true);
            }
        }
    }

    public bool GetIsEquip()
    {
        if (DaimonID != 0)
        {
            return bEquip;
        }
        return false;
    }

    public string GetDaimonType()
    {
        if (DaimonID != 0)
        {
            return DaimonType;
        }
        return string.Empty;
    }

    /// <summary>
    /// An empty slot reports true here, while the other getters report false or an empty string.
    /// </summary>
    public bool GetCanBEquip()
    {
        if (DaimonID != 0)
        {
            return bCanEquip;
        }
        return true;
    }

    public void SetCanBEquip(bool bcan)
    {
        bCanEquip = bcan;
    }

    /// <summary>
    /// Has no empty-slot guard, unlike the getters.
    /// </summary>
    public void SetCheck(bool bchoose)
    {
        CheckSpr.SetActive(bchoose);
        bChoose = bchoose;
    }

    public bool GetIsChoose()
    {
        if (DaimonID != 0)
        {
            return bChoose;
        }
        return false;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                // Empty slots and exp-type daimons ignore the click; otherwise the detail window
                // gets the main player's daimon with this ID, and its button state follows
                // bCanEquip.
                if (name.Equals("Magic_Icon") && DaimonID != 0 && !GetDaimonType().Equals("DAIMON_ADD_EXP"))
                {
                    UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonID));
                    UnitySingleton<UIManager>.Instance.GetUIDaimon().SetBntState(bCanEquip);
                }
                break;
        }
    }


}
