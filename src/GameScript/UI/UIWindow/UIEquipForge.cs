/*
 * Runs a window that shows one equipment-processing operation. Show calls InitCompent: on the
 * first call it looks up every child widget, and on later calls it only resets them. Show also
 * starts loading an animation effect if none is loaded yet. InitData fills the window from a
 * server message: the source item, its gold and gem costs, the serialized target item and up to
 * five material requirements. OnUIEvent routes clicks by widget name, and the make button sends a
 * request that FixedUpdate throttles for three seconds. InitCompent must have run before InitData
 * or ClearInfo, because both use the widget fields it assigns.
 */
using ProtoMsg;
using ReadOnlyExtensions;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEquipForge : UIWindow 
{
    UISlicedSprite left_LeveIcon;
    UISlicedSprite left_GoodsICon;
    UISlicedSprite right_LeveIcon;
    UISlicedSprite right_GoodsICon;
    UILabel right_GoodsName;
    UILabel right_GoodsLevel;

    /// <summary>
    /// The material slots are fixed at five. Index i maps to widget names ending in i+1, and every
    /// loop below assumes length 5.
    /// </summary>
    UISlicedSprite[] StuffICon = new UISlicedSprite[5];
    UISlicedSprite[] StuffLevel = new UISlicedSprite[5];
    UILabel[] StuffNum = new UILabel[5];
    /// <summary>
    /// Holds a material id and its required count, both read from the message. An id of 0 marks an
    /// empty slot, and ShowGoodsData tests for it.
    /// </summary>
    private struct STUFFNEED
    {
        public int id;
        public int num;
    }
    STUFFNEED[] StuffIndex = new STUFFNEED[5];
    GoodsData[] StuffGoods = new GoodsData[5];

    UICheckbox GemCheck;
    UILabel MoneyLabel;
    UILabel GemLabel;
    UILabel StrengLabel;
    GameObject Sprite_Gem;
    GameObject HelpPanel;
    UILabel HelpLable;
    /// <summary>
    /// Set on the first InitCompent call so the FindChild lookups happen once. Every later call
    /// takes the reset branch instead.
    /// </summary>
    bool bInit = false;
    GameObject Tips;
    GameObject BtnObj;

    /// <summary>
    /// The source item is taken from the player's inventory, and the target item is built from the
    /// message bytes. Hide and ClearInfo set both to null, so the click handlers check for null
    /// first.
    /// </summary>
    Goods ForgeGoods;
    Goods TragetGoodsdata;
    bool bshowHelp = false;
    /// <summary>
    /// After a request is sent, bSend blocks further sends. FixedUpdate counts pasttime down from 3
    /// seconds and then clears bSend.
    /// </summary>
    bool bSend = false;
    float pasttime = 3f;
    Animation effect;
    /// <summary>
    /// True while the effect is playing. FixedUpdate polls the animation and hides the effect once
    /// it finishes.
    /// </summary>
    bool beffect = false;
    GameObject LableLV;
    UILabel Label_RefineLv;
    UILabel Label_StrengLv;
    UILabel LableMoney;
    UILabel LableUp;

    /// <summary>
    /// Set from the message's opttype and sent back in the request. A value of 0 hides the
    /// strengthen/refine level requirement panel.
    /// </summary>
    byte CurType;

    /// <summary>
    /// Has two paths. On the first call it resolves every widget by child path and hides the
    /// widgets. On later calls it only hides and clears them and returns early, re-enabling the
    /// make button and setting CurType back to 0.
    /// </summary>
    void InitCompent()
    {
        beffect = false;
        if (bInit)
        {
            if(effect != null)
            {
                effect.gameObject.SetActive(false);
            }
            right_GoodsICon.gameObject.SetActive(false);
            left_GoodsICon.gameObject.SetActive(false);
            left_LeveIcon.gameObject.SetActive(false);
            right_LeveIcon.gameObject.SetActive(false);
            // The chained assignment clears all four labels to empty.
            right_GoodsLevel.text = GemLabel.text = MoneyLabel.text = right_GoodsName.text = string.Empty;
            Sprite_Gem.SetActive(false);
            StrengLabel.gameObject.SetActive(false);
            for (int i = 0; i < 5; ++i)
            {
                StuffICon[i].gameObject.SetActive(false);
                StuffLevel[i].gameObject.SetActive(false);
                StuffNum[i].text = string.Empty;
                StuffIndex[i].id = 0;
                StuffGoods[i] = null;
            }
            GemCheck.isChecked = false;
            Tips.SetActive(false);
            BtnObj.SetActive(true);
            HelpPanel.SetActive(false);
            LableLV.SetActive(false);
            CurType = 0;
            return;
        }

        bInit = true;
        left_LeveIcon = transform.FindChild("Frame_Equip_Before").GetComponent<UISlicedSprite>();
        right_LeveIcon = transform.FindChild("Frame_Equip_After").GetComponent<UISlicedSprite>();
        left_GoodsICon = transform.FindChild("Spr_EquipIcon_Before").GetComponent<UISlicedSprite>();
        right_GoodsICon = transform.FindChild("Spr_EquipIcon_After").GetComponent<UISlicedSprite>();
        right_GoodsName = transform.FindChild("Label_EquipName_After").GetComponent<UILabel>();
        right_GoodsLevel = transform.FindChild("Label_EquipLv_After").GetComponent<UILabel>();
        StrengLabel = transform.FindChild("Label_StrengLevel").GetComponent<UILabel>();

        // The child names are built from the index. For example, i = 0 gives
        // "Spr_EquipMaterial_Icon01", "Label_Num1" and "Frame_Equip_01".
        for (int i = 0; i < 5; ++i )
        {
            StuffICon[i] = transform.FindChild("Spr_EquipMaterial_Icon0" + (i + 1)).GetComponent<UISlicedSprite>();
            StuffNum[i] = transform.FindChild("Label_Num" + (i + 1).ToString()).GetComponent<UILabel>();
            StuffICon[i].gameObject.SetActive(false);

            StuffLevel[i] = transform.FindChild("Frame_Equip_0" + (i + 1)).GetComponent<UISlicedSprite>();
            StuffLevel[i].gameObject.SetActive(false);
            StuffNum[i].text = string.Empty;

        }
        GemCheck = transform.FindChild("Check_KeepStreng").GetComponent<UICheckbox>();
        GemCheck.isChecked = false;
        MoneyLabel = transform.FindChild("Label_Money").GetComponent<UILabel>();
        GemLabel = transform.FindChild("Label_Gem").GetComponent<UILabel>();
        Sprite_Gem = transform.FindChild("Sprite_Gem").gameObject;
        HelpPanel = transform.FindChild("DescPanel").gameObject;
        HelpPanel.SetActive(false);
        HelpLable = HelpPanel.transform.FindChild("Desc").GetComponent<UILabel>();
        bshowHelp = false;
        right_GoodsICon.gameObject.SetActive(false);
        left_GoodsICon.gameObject.SetActive(false);
        left_LeveIcon.gameObject.SetActive(false);
        right_LeveIcon.gameObject.SetActive(false);
        right_GoodsLevel.text = GemLabel.text = MoneyLabel.text = right_GoodsName.text = string.Empty;
        Sprite_Gem.SetActive(false);

        Tips = transform.FindChild("Label_Tip").gameObject;
        Tips.SetActive(false);
        BtnObj = transform.FindChild("Btn_Make").gameObject;
        StrengLabel.gameObject.SetActive(false);

        // Left null so that Show starts LoadEffect on the first display.
        effect = null;

        LableLV = transform.FindChild("Label_LV").gameObject;
        Label_RefineLv = LableLV.transform.FindChild("Label_RefineLv").GetComponent<UILabel>();
        Label_StrengLv = LableLV.transform.FindChild("Label_StrengLv").GetComponent<UILabel>();
        LableLV.SetActive(false);
        LableMoney = transform.FindChild("Label_Money_").GetComponent<UILabel>();
        LableUp = transform.FindChild("Btn_Make/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// Waits for the asset download coroutine to finish, then instantiates the effect and asks
    /// AssetManager to clear the cached asset with a 5.0 argument. It parents the effect under the
    /// window at a fixed local position and keeps its Animation. The effect plays once and stays
    /// hidden until PlayEffect.
    /// </summary>
    IEnumerator LoadEffect()
    {
        yield return StartCoroutine(AssetManager.Instance.Down("effect_dazhao", AssetType.Effect));
        GameObject effectobj = (GameObject)GameObject.Instantiate(AssetManager.Instance.GetResource("effect_dazhao", AssetType.Effect));
        AssetManager.Instance.Clear("effect_dazhao", (AssetType)(byte)AssetType.Effect, (float)5.0f);
        effectobj.transform.parent = transform;
        effectobj.transform.localPosition = new Vector3(-233f, 107f, -50f);
        effectobj.transform.localScale = Vector3.one;
        effect = effectobj.GetComponent<Animation>();
        if (effect != null)
        {
            effect.wrapMode = WrapMode.Once;
            effectobj.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the widgets before the base show. The effect is loaded only while no Animation has
    /// been obtained yet.
    /// </summary>
    public override void Show()
    {
        InitCompent();
        base.Show();
        if(effect == null)
        {
            StartCoroutine(LoadEffect());
        }
    }

    /// <summary>
    /// Type 3 and type 4 select different string ids for the cost caption, the button text and the
    /// help text. Any other value leaves the labels unchanged.
    /// </summary>
    public void ChangeLable(int type)
    {
        if(type == 3)
        {
            LableMoney.text = DataManager.Instance.GetString(115248) + ":";
            LableUp.text = DataManager.Instance.GetString(100088);
            HelpLable.text = DataManager.Instance.GetString(115249);
        }
        else if(type == 4)
        {
            LableMoney.text = DataManager.Instance.GetString(160217) + ":";
            LableUp.text = DataManager.Instance.GetString(160215);
            HelpLable.text = DataManager.Instance.GetString(115467);
        }
    }

    /// <summary>
    /// Clearing both items makes the icon and make-button handlers do nothing until InitData runs
    /// again.
    /// </summary>
    public override void Hide()
    {
        ForgeGoods = null;
        TragetGoodsdata = null;
        base.Hide();
    }

    /// <summary>
    /// If the source item is not in the player's inventory, the method returns before changing
    /// anything, so the previous display stays.
    /// </summary>
    public void InitData(MSGS2C_MACHININGINFO msg)
    {
        ForgeGoods = PlayerManager.Instance.GetMainPlayer().GetPlayerGoods((int)msg.nSrcgoodid);
        if (ForgeGoods == null)
        {
            return;
        }
        CurType = msg.opttype;
        if (CurType == 0)
        {
            LableLV.SetActive(false);
        }
        else
        {
            int strenglevel = ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
            int refinelevel = ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS);
            // Each requirement is shown as "have/need" in bracketed hex colour tags. For example,
            // a strengthen level of 7 against a need of 5 shows "7/5" in green, and 3 against 5
            // shows in red.
            if (strenglevel >= msg.nNeedLevel)
            {
                Label_StrengLv.text = "[ffff00]" + DataManager.Instance.GetString(115235) + ":[-][1eff00]" + strenglevel.ToString() + "/" + msg.nNeedLevel.ToString() + "[-]";
            }
            else
            {
                Label_StrengLv.text = "[ffff00]" + DataManager.Instance.GetString(115235) + ":[-][ff0000]" + strenglevel.ToString() + "/" + msg.nNeedLevel.ToString() + "[-]";
            }
            if (refinelevel >= msg.nNeedStar)
            {
                Label_RefineLv.text = "[ffff00]" + DataManager.Instance.GetString(160216) + ":[-][1eff00]" + refinelevel.ToString() + "/" + msg.nNeedStar.ToString() + "[-]";
            }
            else
            {
                Label_RefineLv.text = "[ffff00]" + DataManager.Instance.GetString(160216) + ":[-][ff0000]" + refinelevel.ToString() + "/" + msg.nNeedStar.ToString() + "[-]";
            }
            LableLV.SetActive(true);
        }
        GemCheck.isChecked = false;
        
        MoneyLabel.text = msg.nGoldNums.ToString();
        //根据物品和玩家的钱数改变文字颜色
        GemLabel.text = msg.nGemNumsKeep.ToString();
        // The gem cost stays hidden until the keep checkbox is checked, as handled in OnUIEvent.
        GemLabel.gameObject.SetActive(false);

        // A cost is coloured red when the player holds less than it and green otherwise.
        MoneyLabel.color = PlayerManager.Instance.GetMainPlayer().pMoney < msg.nGoldNums ? Color.red : Color.green;
        GemLabel.color = PlayerManager.Instance.GetMainPlayer().pGem < msg.nGemNumsKeep ? Color.red : Color.green;

        // The reads must follow the message layout: first the target item's base info, then the
        // material count, then one id/count pair per material. The count must be at most 5,
        // because the slot arrays have length 5.
        BinarySerializer data = new BinarySerializer(msg.data);
        TragetGoodsdata = new Goods();
        TragetGoodsdata.SetBaseInfo(data);
        int stuffnum = (int)data.ReadInt();       
        for (int i = 0; i < stuffnum; ++i)
        {
            StuffIndex[i].id = (int)data.ReadInt();
            StuffIndex[i].num = (int)data.ReadInt();
            StuffGoods[i] = GoodsManager.Instance.GetGoods(StuffIndex[i].id);
            StuffICon[i].gameObject.SetActive(true);

            StuffICon[i].spriteName = StuffGoods[i].IconName;
            if (StuffGoods[i].Quality > 1)
            {
                StuffLevel[i].gameObject.SetActive(true);
                StuffLevel[i].spriteName = GoodsManager.Instance.GetLevelIconName(StuffGoods[i].Quality);
            }
            else
            {
                StuffLevel[i].gameObject.SetActive(false);
            }
            // Owned goods are counted by name and compared with the required count. For example,
            // owning 3 of a required 5 gives "3/5" with the red tag.
            int nownum = PlayerManager.Instance.GetMainPlayer().GetSameGoodsNum(StuffGoods[i].GoodsName);
            if (nownum >= StuffIndex[i].num)
            {
                StuffNum[i].text = "[0dbd00]" + nownum.ToString() + "/" + StuffIndex[i].num.ToString();
            }
            else
            {
                StuffNum[i].text = "[e80000]" + nownum.ToString() + "/" + StuffIndex[i].num.ToString();
            }
        }
        // Slots beyond the received count are cleared so that materials from an earlier message do
        // not remain visible.
        for (int i = stuffnum; i < 5; ++i)
        {
            StuffICon[i].gameObject.SetActive(false);
            StuffLevel[i].gameObject.SetActive(false);
            StuffNum[i].text = string.Empty;
            StuffIndex[i].id = 0;
            StuffGoods[i] = null;
        }

        // The left side shows the source item's base data. The quality check then decides whether
        // its frame stays visible: it is shown only when quality is above 1.
        GoodsData goods = GoodsManager.Instance.GetGoods(ForgeGoods.OrgName);
        if (goods != null)
        {
            left_GoodsICon.gameObject.SetActive(true);
            left_GoodsICon.spriteName = goods.IconName;
            left_LeveIcon.gameObject.SetActive(true);
            if (goods.Quality > 1)
            {
                left_LeveIcon.gameObject.SetActive(true);
                left_LeveIcon.spriteName = GoodsManager.Instance.GetLevelIconName(goods.Quality);
            }
            else
            {
                left_LeveIcon.gameObject.SetActive(false);
            }
        }
        goods = null;
        GoodsData TragetGoods = GoodsManager.Instance.GetGoods(TragetGoodsdata.OrgName);
        if (TragetGoods != null)
        {
            // The strengthen label shows the source level minus 5. For example, level 8 gives
            // "+3", and level 5 or lower hides the label. This matches the unchecked case in
            // Check_KeepStreng, since GemCheck was reset to unchecked above.
            if (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) <= 0)
            {
                StrengLabel.gameObject.SetActive(false);
            }
            else
            {
                StrengLabel.gameObject.SetActive(true);
            }
            if (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) > 5)
            {
                StrengLabel.text = "+" + (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) - 5).ToString();
            }   
            else
            {
                StrengLabel.gameObject.SetActive(false);
            }
            right_GoodsICon.gameObject.SetActive(true);
            right_GoodsICon.spriteName = TragetGoods.IconName;
            right_LeveIcon.gameObject.SetActive(true);
            if (TragetGoods.Quality > 1)
            {
                right_LeveIcon.spriteName = GoodsManager.Instance.GetLevelIconName(TragetGoods.Quality);
                right_LeveIcon.gameObject.SetActive(true);
            }
            else
            {
                right_LeveIcon.gameObject.SetActive(false);
            }
            // The name is wrapped in the quality colour prefix and closed with the [-] tag.
            right_GoodsName.text = DataManager.Instance.GetNameColor(TragetGoods.Quality) + DataManager.Instance.GetString(TragetGoods.TextName) + "[-]";
            right_GoodsLevel.text = "LV." + TragetGoods.LevelLimit.ToString();
            Tips.SetActive(false);
        }         
    }
    
    /// <summary>
    /// Routes on the widget name only. The event type is not examined.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            // Material icons 01 to 05 map to slots 0 to 4.
            case "Spr_EquipMaterial_Icon01":
                {
                    ShowGoodsData(0);
                    break;
                }
            case "Spr_EquipMaterial_Icon02":
                {
                    ShowGoodsData(1);
                    break;
                }
            case "Spr_EquipMaterial_Icon03":
                {
                    ShowGoodsData(2);
                    break;
                }
            case "Spr_EquipMaterial_Icon04":
                {
                    ShowGoodsData(3);
                    break;
                }
            case "Spr_EquipMaterial_Icon05":
                {
                    ShowGoodsData(4);
                    break;
                }
            case "Spr_EquipIcon_After":
                {
                    if (TragetGoodsdata != null)
                    {
                        UIManager.Instance.ShowGoodsTips(TragetGoodsdata, ShowType.SHOW_MAKE_RIGHT);
                    }
                    break;
                }
            case "Spr_EquipIcon_Before":
                {
                    if (ForgeGoods != null)
                    {
                        UIManager.Instance.ShowGoodsTips(ForgeGoods, ShowType.SHOW_MAKE_LEFT);
                    }
                    break;
                }
            // Sends the request only when a source item is loaded and no send is pending. If the
            // target's level limit is above the player's level, it shows a tip and leaves the
            // switch without sending. A failed guard shows a different tip. TragetGoodsdata is
            // read unchecked here because InitData sets it whenever ForgeGoods is set, and Hide
            // and ClearInfo clear both together.
            case "Btn_Make":
                {
                    if (ForgeGoods != null && !bSend)
                    {
                        GoodsData goods = GoodsManager.Instance.GetGoods(TragetGoodsdata.OrgName);
                        if(goods!= null)
                        {
                            if(goods.LevelLimit > PlayerManager.Instance.GetMainPlayer().byLevel)
                            {
                                UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(100120));
                                break;
                            }
                        }

                        MSGC2S_MACHININGGOODS tem = new MSGC2S_MACHININGGOODS();
                        tem.goodid = ForgeGoods.ID;
                        tem.iskeep = GemCheck.isChecked;
                        tem.opttype = CurType;
                        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(tem));
                        // Starts the three-second block that FixedUpdate releases.
                        bSend = true;
                    }
                    else
                    {
                        UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(192619));
                    }
                    break;
                }
            // Toggles the help panel. bshowHelp mirrors the panel's active state.
            case "Btn_Help":
                {
                    if(bshowHelp)
                    {
                        bshowHelp = false;
                        HelpPanel.SetActive(false);
                    }
                    else
                    {
                        bshowHelp = true;
                        HelpPanel.SetActive(true);
                    }
                    break;
                }
            case "Btn_OK":
                {
                    bshowHelp = false;
                    HelpPanel.SetActive(false);
                    break;
                }
            // Recomputes the target's strengthen level from the checkbox. For a source at level 8,
            // unchecked gives a target of 3 and shows "+3", while checked keeps 8 and shows "+8".
            // ChangeGoodsUpProp is then called with the new level. The gem cost is shown only
            // while the box is checked.
            case "Check_KeepStreng":
                {
                    if(GemCheck.isChecked)
                    {
                        Sprite_Gem.SetActive(true);
                        GemLabel.gameObject.SetActive(true);
                    }
                    else
                    {
                        Sprite_Gem.SetActive(false);
                        GemLabel.gameObject.SetActive(false);
                    }
                    if (ForgeGoods != null)
                    {
                        if(!GemCheck.isChecked && ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) > 0)
                        {
                            TragetGoodsdata.SetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL, ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) - 5);
                        }
                        else
                        {
                            TragetGoodsdata.SetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL, ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL));
                        }
                        
                        DataManager.Instance.ChangeGoodsUpProp(TragetGoodsdata, TragetGoodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL));

                        if (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) <= 0)
                        {
                            StrengLabel.gameObject.SetActive(false);
                        }
                        else
                        {
                            StrengLabel.gameObject.SetActive(true);
                        }
                        if(!GemCheck.isChecked)
                        {
                            if (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) > 5)
                            {
                                StrengLabel.text = "+" + (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) - 5).ToString();
                            }
                            else
                            {
                                StrengLabel.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) > 0)
                            {
                                StrengLabel.text = "+" + (ForgeGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL)).ToString();
                                StrengLabel.gameObject.SetActive(true);
                            }                           
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Uses the fixed timestep for the countdown. At 0.02 seconds per step, the 3-second block
    /// lasts about 150 calls.
    /// </summary>
    void FixedUpdate()
    {
        if (bSend)
        {
            pasttime -= Time.fixedDeltaTime;
            if (pasttime <= 0)
            {
                pasttime = 3;
                bSend = false;
            }
        }
        if(beffect)
        {
            if (effect != null)
            {
                if (!effect.isPlaying)
                {
                    // Stop and deactivate only after isPlaying turns false, so the effect runs
                    // once and is then hidden.
                    effect.Stop();
                    effect.gameObject.SetActive(false);
                    beffect = false;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing for an empty slot (id 0). Otherwise it looks the material up again by id to
    /// show its tips.
    /// </summary>
    void ShowGoodsData(int index)
    {
        if(StuffIndex[index].id != 0)
        {
            GoodsData goods = GoodsManager.Instance.GetGoods(StuffIndex[index].id);
            if(goods != null)
            {
                UIManager.Instance.ShowGoodsTips(goods, ShowType.SHOW_MAKE_LEFT);
            }                      
        }  
    }

    /// <summary>
    /// Performs the same widget reset as InitCompent's later path and also drops both items. It
    /// leaves Tips, BtnObj, the help panel and CurType untouched.
    /// </summary>
    public void ClearInfo()
    {
        left_GoodsICon.gameObject.SetActive(false);
        right_GoodsICon.gameObject.SetActive(false);
        left_LeveIcon.gameObject.SetActive(false);
        right_LeveIcon.gameObject.SetActive(false);
        right_GoodsLevel.text = GemLabel.text = MoneyLabel.text = right_GoodsName.text = string.Empty;
        Sprite_Gem.SetActive(false);
        StrengLabel.gameObject.SetActive(false);
        for (int i = 0; i < 5; ++i)
        {
            StuffICon[i].gameObject.SetActive(false);
            StuffLevel[i].gameObject.SetActive(false);
            StuffNum[i].text = string.Empty;
            StuffIndex[i].id = 0;
            StuffGoods[i] = null;
        }
        GemCheck.isChecked = false;
        ForgeGoods = null;
        TragetGoodsdata = null;

        LableLV.SetActive(false);
    }

    /// <summary>
    /// Does nothing until LoadEffect has produced an Animation. Once started, FixedUpdate hides the
    /// effect when it finishes.
    /// </summary>
    public void PlayEffect()
    {
        if(effect != null)
        {
            beffect = true;
            effect.gameObject.SetActive(true);
            effect.Play();
        }

    }

}
