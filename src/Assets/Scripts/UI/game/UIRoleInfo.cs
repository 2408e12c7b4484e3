/*
 * Displays a given player's character sheet: name and power, twelve equipment boxes plus a fashion
 * box, detailed combat stats, a VIP badge and a 3D model dressed in the worn gear. Show(Player)
 * stores the player, then Show caches the widget references once, activates the window and
 * refreshes everything through InitDate, which runs InitEquip and InitBaseInfo. InitEquip also
 * builds the Equipment that _ShowModel turns into the model under ModelPos. Clicking a box opens
 * the item's tips in other-player mode.
 */
using UnityEngine;

public class UIRoleInfo : UIWindow
{
    private UnityEngine.Transform tranModelPos;
    private UnityEngine.GameObject objModel;


    /// <summary>
    /// Player whose data is shown; it must be set before Show() runs, because InitDate reads it.
    /// </summary>
    private Player ShowPlayer;

    //唯身属性
    UILabel NameLabel;
    UILabel AtackValueLabel;
    /// <summary>
    /// Indexed by equipment slot 1 to 12; index 0 stays null so that slot numbers can be used
    /// directly.
    /// </summary>
    UISlicedSprite[] Icon = new UISlicedSprite[13];
    /// <summary>
    /// Equipment boxes in slot order: CheckItem[k] holds slot k + 1.
    /// </summary>
    UnityEngine.GameObject[] CheckItem = new UnityEngine.GameObject[12];

    /// <summary>
    /// Quality frame and strengthening label per box, indexed like CheckItem, that is slot minus
    /// one.
    /// </summary>
    UISlicedSprite[] Level = new UISlicedSprite[12];
    UILabel[] strengthLable = new UILabel[12];
    /// <summary>
    /// Extra level sprites of the two treasure boxes, slots 11 and 12, stored at slot minus 11.
    /// </summary>
    UISprite[] Level1 = new UISprite[2];

    //个人详细属性
    UILabel Label_occupation;//职业
    UILabel Label_level;//等级
    UILabel Label_hp;//血条
    UILabel Label_mp;//蓝条
    UISlider HpSlider;
    UISlider MpSlider;

    UILabel Label_phyatk;//物理攻击 
    UILabel Label_magatk;//魔法攻击
    UILabel Label_phydef;//物理防御 
    UILabel Label_magdef;//魔法防御

    UILabel Label_Hit;//命中
    UILabel Label_Dodge;//闪避
    UILabel Label_Crit;//暴击
    UILabel Label_Toughness;//韧性
    //extension
    UILabel Label_PhyPierce;//物理穿透
    UILabel Label_MagPierce;//魔法穿透
    UILabel Label_PhyDecrease;//物理减免
    UILabel Label_MagDecrease;//魔法减免
    UILabel Label_PhyHitRebound;//物理反伤
    UILabel Label_MagHitRebound;//魔法反伤
    UILabel Label_CritPower;//暴击加成

    UISlicedSprite sprVipE;//VIP图标
    UISlicedSprite sprVipELv;//VIP等级

    UISlicedSprite FashionIcon;
    UISlicedSprite FashionLevel;
    UnityEngine.GameObject OverdueLabel;

    bool bInit = false;
    /// <summary>
    /// Looks up every child widget by path once. bInit is set only at the end, so if a lookup
    /// throws, the next Show tries again.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;

        tranModelPos = transform.FindChild("ModelPos");
        NameLabel = transform.FindChild("NameLable").GetComponent<UILabel>();
        AtackValueLabel = transform.FindChild("AtackValueLable").GetComponent<UILabel>();

        // This order fixes the slot numbering used everywhere else: index 0 is the helm (slot 1),
        // through index 11, the second treasure box (slot 12).
        CheckItem[0] = transform.Find("EquipBox_Group/Box_Equip_Helm").gameObject;
        CheckItem[1] = transform.Find("EquipBox_Group/Box_Equip_Shoulder").gameObject;
        CheckItem[2] = transform.Find("EquipBox_Group/Box_Equip_Armor").gameObject;
        CheckItem[3] = transform.Find("EquipBox_Group/Box_Equip_Glove").gameObject;
        CheckItem[4] = transform.Find("EquipBox_Group/Box_Equip_Belt").gameObject;
        CheckItem[5] = transform.Find("EquipBox_Group/Box_Equip_Boots").gameObject;
        CheckItem[6] = transform.Find("EquipBox_Group/Box_Equip_Necklace").gameObject;
        CheckItem[7] = transform.Find("EquipBox_Group/Box_Equip_Bangle").gameObject;
        CheckItem[8] = transform.Find("EquipBox_Group/Box_Equip_Ring").gameObject;
        CheckItem[9] = transform.Find("EquipBox_Group/Box_Equip_Weapon").gameObject;
        CheckItem[10] = transform.Find("EquipBox_Group/Box_Equip_treasure01").gameObject;
        CheckItem[11] = transform.Find("EquipBox_Group/Box_Equip_treasure02").gameObject;

        FashionIcon = transform.Find("EquipBox_Group/Box_Equip_fashion/Icon").GetComponent<UISlicedSprite>();
        FashionLevel = transform.Find("EquipBox_Group/Box_Equip_fashion/level").GetComponent<UISlicedSprite>();
        OverdueLabel = transform.Find("EquipBox_Group/Box_Equip_fashion/Label").gameObject;

        Icon[0] = null;
        Icon[1] = CheckItem[0].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[2] = CheckItem[1].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[3] = CheckItem[2].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[4] = CheckItem[3].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[5] = CheckItem[4].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[6] = CheckItem[5].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[7] = CheckItem[6].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[8] = CheckItem[7].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[9] = CheckItem[8].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[10] = CheckItem[9].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[11] = CheckItem[10].transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        Icon[12] = CheckItem[11].transform.FindChild("Icon").GetComponent<UISlicedSprite>();

        for (int i = 0; i < 12; i++)
        {
            Level[i] = CheckItem[i].transform.FindChild("level").GetComponent<UISlicedSprite>();
            strengthLable[i] = CheckItem[i].transform.FindChild("Strenglevel").GetComponent<UILabel>();
            // Only boxes 10 and 11, the treasure boxes, have a Level1 child; they are stored at 0
            // and 1.
            if (i > 9)
            {
                Level1[i - 10] = CheckItem[i].transform.FindChild("Level1").GetComponent<UISprite>();
            }
        }

        Label_occupation = transform.Find("Detail/Label_Profession").GetComponent<UILabel>();
        Label_level = transform.Find("Detail/Label_Lv").GetComponent<UILabel>();
        Label_hp = transform.Find("Detail/Label_Health").GetComponent<UILabel>();
        Label_mp = transform.Find("Detail/Label_Mana").GetComponent<UILabel>();
        HpSlider = transform.Find("Detail/HpSlider").GetComponent<UISlider>();
        MpSlider = transform.Find("Detail/MpSlider").GetComponent<UISlider>();

        Label_phyatk = transform.FindChild("Detail/Label_PhyAtk").GetComponent<UILabel>();
        Label_magatk = transform.FindChild("Detail/Label_MagAtk").GetComponent<UILabel>();
        Label_phydef = transform.FindChild("Detail/Label_PhyDef").GetComponent<UILabel>();
        Label_magdef = transform.FindChild("Detail/Label_MagDef").GetComponent<UILabel>();

        Label_Hit = transform.Find("Detail/01_Atr_Hit/Label_Camp").GetComponent<UILabel>();
        Label_Dodge = transform.Find("Detail/02_Atr_Dodge/Label_Camp").GetComponent<UILabel>();
        Label_Crit = transform.Find("Detail/03_Atr_Crit/Label_Camp").GetComponent<UILabel>();
        Label_Toughness = transform.Find("Detail/04_Atr_Toughness/Label_Camp").GetComponent<UILabel>();

        Label_PhyPierce = transform.Find("Detail/05_Atr_PhyPierce/Label_Camp").GetComponent<UILabel>();
        Label_MagPierce = transform.Find("Detail/06_Atr_MagPierce/Label_Camp").GetComponent<UILabel>();
        Label_PhyDecrease = transform.Find("Detail/07_Atr_PhyDecrease/Label_Camp").GetComponent<UILabel>();
        Label_MagDecrease = transform.Find("Detail/08_Atr_MagDecrease/Label_Camp").GetComponent<UILabel>();
        Label_PhyHitRebound = transform.Find("Detail/09_Atr_PhyHitRebound/Label_Camp").GetComponent<UILabel>();
        Label_MagHitRebound = transform.Find("Detail/10_Atr_MagHitRebound/Label_Camp").GetComponent<UILabel>();
        Label_CritPower = transform.Find("Detail/11_Atr_Crit/Label_Camp").GetComponent<UILabel>();

        sprVipE = transform.FindChild("sprVip").GetComponent<UISlicedSprite>();
        sprVipELv = transform.FindChild("sprVipLv").GetComponent<UISlicedSprite>();

        bInit = true;
    }

    /// <summary>
    /// InitCompent must run before InitDate, because InitDate writes into the cached widgets.
    /// </summary>
    public override void Show()
    {
        InitCompent();
        gameObject.SetActive(true);
        InitDate();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the model built by the last _ShowModel call. objModel is assigned only there, so a
    /// Show must have run first.
    /// </summary>
    public void DestroyModel()
    {
        Destroy(objModel.gameObject);
    }

    /// <summary>
    /// 显示自己属性
    /// </summary>
    /// <param name="role"></param>
    public void Show(Player role)
    {
        ShowPlayer = role;
        Show();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitDate()
    {
        // Name and power are read again on every Show, so reopening the window for another player
        // refreshes them.
        NameLabel.text = ShowPlayer.DisName;
        AtackValueLabel.text = ShowPlayer.PowerValue.ToString();
        InitEquip();
        InitBaseInfo();

    }

    /// <summary>
    /// 装备
    /// </summary>
    void InitEquip()
    {

        // Starts from the default look for the player's gender and occupation. The loop below then
        // overwrites the ID of every slot from 1 to 13.
        Equipment tmpEquipment = Equipment.DefaultEquip(ShowPlayer.byGender, ShowPlayer.byOccupation);

        // Slots 1 to 12 are the boxes; slot 13 is the fashion item.
        for (int i = 1; i < 14;i++ )
        {
            Goods aa = ShowPlayer.GetEquipment(i);

            // The treasure extra levels are hidden first and shown again below only for an item
            // whose GoodLevel is above 0.
            if (i == 11 || i == 12)
            {
                Level1[i - 11].gameObject.SetActive(false);
            }

            if (aa != null)
            {

                // A null g_data, meaning the item is unknown to GoodsManager, leaves the box icon
                // as it was but still records ID 0 for the model.
                GoodsData g_data = UnitySingleton<GoodsManager>.Instance.GetGoods(aa.OrgName);

                //时装赋值
                if (i == 13 && g_data != null)
                {
                    //判断是否过期
                    if (aa.GetAddValue2(EGOODS_ADDON_PRO.EGAP_FASHION_ACTUAL_TIMEOUT_VALUE_ADD) > 0)
                    {
                        // A positive remaining-time value counts as not expired: full colour, a
                        // quality frame from GetLevelIconName, and no overdue label.
                        FashionIcon.spriteName = g_data.IconName;
                        FashionIcon.color = Color.white;
                        FashionLevel.gameObject.SetActive(true);
                        FashionLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(g_data.Quality);
                        OverdueLabel.SetActive(false);
                        tmpEquipment.CharQuipLevel[i] = 1;//启用时装
                    }
                    else
                    {

                        // A zero or negative remaining time is treated as expired. The icon is
                        // greyed, but the item's ID is still kept for the model.
                        FashionIcon.spriteName = g_data.IconName;
                        FashionIcon.color = Color.grey;
                        FashionLevel.gameObject.SetActive(true);
                        FashionLevel.spriteName = "Icon_0030";
                        OverdueLabel.SetActive(true);
                        tmpEquipment.CharQuipLevel[i] = -1;//显示过期状态
                    }
                   
                    aa = null;//时装不显示在人物，只显示模型外观
                    tmpEquipment.CharEuipID[i] = g_data.GoodIndex;//但要保存有效ID
                    // Slot 13 is the last iteration, so break only ends the loop; the box, level
                    // and strength code below is skipped for the fashion item.
                    break;
                }
                
                // For slots 1 to 12 the model gets the item's GoodIndex, or 0 when GoodsManager
                // has no data for it.
                tmpEquipment.CharEuipID[i] = g_data != null ? g_data.GoodIndex : 0;
                if (g_data != null)
                {
                    Icon[i].spriteName = g_data.IconName;
                    //让等级遮防显示
                    if (g_data.Quality > 1)
                    {
                        Level[i - 1].gameObject.SetActive(true);
                        // Quality 1 or less shows no frame. A higher quality picks a frame by
                        // name, e.g. Quality 3 gives Icon_0027.
                        Level[i - 1].spriteName = "Icon_00" + (24 + g_data.Quality);
                    }
                    else
                    {
                        Level[i - 1].gameObject.SetActive(false);
                    }

                    //显示装备强化等级
                    int nStrenLv = aa.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
                    // aa is non-null on this path, so its upgrade level can be read. A level of 5
                    // shows a green +5, and 0 empties the label.
                    strengthLable[i - 1].gameObject.SetActive(true);
                    if (nStrenLv != 0)
                        strengthLable[i - 1].text = " [00ff00]+" + nStrenLv + "[-]";
                    else
                        strengthLable[i - 1].text = string.Empty;

                    // Only the treasure slots 11 and 12 (i > 10) show the extra level; GoodLevel 2
                    // gives Icon_0036.
                    if (g_data.GoodLevel > 0 && i > 10)
                    {
                        Level1[i - 11].gameObject.SetActive(true);
                        Level1[i - 11].spriteName = "Icon_00" + (34 + g_data.GoodLevel);
                        Level1[i - 11].MakePixelPerfect();
                    }
                }
               
                g_data = null;
            }
            else
            {
                // An empty slot clears its model ID and shows its placeholder. Slot 13 has no
                // Level or strength entry, so those steps are skipped for it.
                tmpEquipment.CharEuipID[i] = 0;
                ShowPosBgIcon(i);
                if (i != 13)
                {
                    Level[i - 1].gameObject.SetActive(false);
                    strengthLable[i - 1].gameObject.SetActive(false); 
                }
                
            }

            aa = null;
        }

        // The model is built only after every slot has its ID, from the defaults plus the worn
        // items.
        _ShowModel(tmpEquipment);
    }

    void InitBaseInfo()
    {
        Label_Hit.text = ShowPlayer.BattleProperty.HitValue.ToString();
        Label_Dodge.text = ShowPlayer.BattleProperty.DodgeValue.ToString();
        Label_Crit.text = ShowPlayer.BattleProperty.CtValue.ToString();
        Label_Toughness.text = ShowPlayer.BattleProperty.TenValue.ToString();

        // Ratios are shown as rounded percentages, e.g. a PhyPen of 0.157 gives 15.7, which rounds
        // to 16%.
        Label_PhyPierce.text = Mathf.Round((ShowPlayer.BattleProperty.PhyPen * 100)).ToString() + "%";
        Label_MagPierce.text = Mathf.Round((ShowPlayer.BattleProperty.ElePen * 100)).ToString() + "%";
        Label_PhyDecrease.text = Mathf.Round((ShowPlayer.BattleProperty.PhyReduce * 100)).ToString() + "%";
        Label_MagDecrease.text = Mathf.Round((ShowPlayer.BattleProperty.EleReduce * 100)).ToString() + "%";
        Label_PhyHitRebound.text = Mathf.Round((ShowPlayer.BattleProperty.PhyRebound * 100)).ToString() + "%";
        Label_MagHitRebound.text = Mathf.Round((ShowPlayer.BattleProperty.EleRebound * 100)).ToString() + "%";


        // Crit power is truncated by the int cast rather than rounded, e.g. 0.257 gives 25%.
        Label_CritPower.text = ((int)(ShowPlayer.BattleProperty.CtPowerValue * 100)).ToString() + "%";

        string szOccupation = string.Empty;
        // Occupations 1 to 3 map to text IDs 90004 to 90006; any other value leaves the label
        // empty.
        switch (ShowPlayer.byOccupation)
        {
            case 1  : szOccupation = UnitySingleton<DataManager>.Instance.GetString(90004); break;
            case 2  : szOccupation = UnitySingleton<DataManager>.Instance.GetString(90005); break;
            case 3  : szOccupation = UnitySingleton<DataManager>.Instance.GetString(90006); break;
        }

        Label_occupation.text = szOccupation;
        Label_level.text = ShowPlayer.byLevel.ToString();
        Label_hp.text = ShowPlayer.Hp.ToString() + " / " + ShowPlayer.BattleProperty.MaxHp.ToString();
        Label_mp.text = ShowPlayer.wMp.ToString() + " / " + ShowPlayer.BattleProperty.MaxMp.ToString();

        Label_phyatk.text = ShowPlayer.BattleProperty.PhyMinAtk.ToString() + " - " + ShowPlayer.BattleProperty.PhyMaxAtk.ToString();
        Label_magatk.text = ShowPlayer.BattleProperty.EleMinAtk.ToString() + " - " + ShowPlayer.BattleProperty.EleMaxAtk.ToString();
        Label_phydef.text = ShowPlayer.BattleProperty.Armor.ToString();
        Label_magdef.text = ShowPlayer.BattleProperty.Resist.ToString();

        // The 1.0f factor makes the division floating point, e.g. an Hp of 300 out of a MaxHp of
        // 1200 gives 0.25.
        HpSlider.sliderValue = 1.0f * ShowPlayer.Hp / ShowPlayer.BattleProperty.MaxHp;
        MpSlider.sliderValue = 1.0f * ShowPlayer.wMp / ShowPlayer.BattleProperty.MaxMp;

        // VIP level 0 uses fixed sprites. Otherwise GetNumToString converts the level number to a
        // sprite name.
        if (ShowPlayer.VipLevel == 0)
        {
            sprVipE.spriteName = "Icon_0131";
            sprVipELv.spriteName = "Icon_0133";
        }
        else
        {
            sprVipE.spriteName = "Icon_0132";
            sprVipELv.spriteName = MySingleton<Helper>.Instance.GetNumToString(ShowPlayer.VipLevel);

        }

    }
    /// <summary>
    /// 设置格子默认的背景图片
    /// </summary>
    void ShowPosBgIcon(int pos)
    {
        // Each empty box gets its own placeholder, though slots 11 and 12 share one. Slot 13
        // resets the fashion box and hides its level frame and overdue label.
        switch (pos)
        {
            case 1: Icon[1].spriteName = "Bg_08"; break;
            case 2: Icon[2].spriteName = "Bg_17"; break;
            case 3: Icon[3].spriteName = "Bg_11"; break;
            case 4: Icon[4].spriteName = "Bg_13"; break;
            case 5: Icon[5].spriteName = "Bg_09"; break;
            case 6: Icon[6].spriteName = "Bg_14"; break;
            case 7: Icon[7].spriteName = "Bg_10"; break;
            case 8: Icon[8].spriteName = "Bg_12"; break;
            case 9: Icon[9].spriteName = "Bg_15"; break;
            case 10: Icon[10].spriteName = "Bg_16"; break;
            case 11: Icon[11].spriteName = "Bg_19"; break;
            case 12: Icon[12].spriteName = "Bg_19"; break;
            case 13: 
                FashionIcon.spriteName = "Bg_11";
                FashionLevel.gameObject.SetActive(false);
                OverdueLabel.SetActive(false);
                break;
        }
    }

    private void _ShowModel(Equipment equip)
    {

        // Appearance comes from the player's gender, occupation, head, stature and constellation,
        // while equip carries the item IDs set by InitEquip.
        PlayerDisplay pd = new PlayerDisplay(ShowPlayer.byGender
                                            , ShowPlayer.byOccupation,
                                            ShowPlayer.byHead
                                            , ShowPlayer.byStature,
                                            ShowPlayer.byConstellation);



        objModel = UnitySingleton<UIManager>.Instance.ShowUICharacter(equip, pd);

        // Reparenting keeps the world transform, so scale and local position are reset to place
        // the model exactly on ModelPos at unit scale.
        objModel.transform.parent = tranModelPos;
        objModel.transform.localScale = Vector3.one;
        objModel.transform.localPosition = Vector3.zero;
        
    }

    /// <summary>
    /// The fashion box is matched first and maps to slot 13. Other boxes are found by name, with
    /// CheckItem[i] giving slot i + 1. Tips open only when the slot holds an item.
    /// </summary>
    void EuqipClick(string name)
    {

        if (name.Equals("Box_Equip_fashion"))
        {
            Goods tmpGood = ShowPlayer.GetEquipment(13);
            if (tmpGood != null)
            {
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(tmpGood, ShowType.SHOW_OTHER);
            }
            return;
        }

        for (int i = 0; i < 12; i++)
        {
            if (CheckItem[i].transform.name.Equals(name))
            {
                // The clicked box is passed to SetPublicCheck whether or not its slot holds an
                // item.
                UnitySingleton<UIManager>.Instance.SetPublicCheck(CheckItem[i].transform);
                Goods tmpGood = ShowPlayer.GetEquipment(i + 1);
                if (tmpGood != null)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(tmpGood, ShowType.SHOW_OTHER);
                }
                break;
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only clicks are handled; other events are ignored.
        switch (envent)
        {
            case EUIEvent.OnClick:
                EuqipClick(name);
                break;
        }
    }
}
