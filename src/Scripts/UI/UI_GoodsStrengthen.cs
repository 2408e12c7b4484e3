/*
 * Runs the equipment strengthening window: it shows an item's current and next-level stats,
 * material count, gold and gem cost and success-rate band, and sends upgrade requests to the game
 * server. SetGoodUpInfo is the main refresh, driven by an MSGS2C_UPGRADEINFO message. It caches
 * the shared state (curUpID, bNoStone, gemStuff, gemRate, goldStren, stone counts) that the button
 * handlers, haveEnough and FixedUpdate read later. Start and Auto go through SendToUp, and
 * FixedUpdate repeats SendToUp every autoCD seconds while auto mode holds and haveEnough passes.
 * UpdateGoods plays the success effect and asks the server for fresh upgrade info. The online
 * setting "K_GoodsStrengthen" decides whether missing material is paid for with gems without a
 * confirmation dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UI_GoodsStrengthen : UIWindow
{

    /// <summary>
    /// Name of the strengthening material from the last upgrade info, used to look up its tooltip
    /// when the material icon is clicked.
    /// </summary>
    string strGoods = string.Empty;

    /// <summary>
    /// Guards the one-time child lookup in initCompnent, so that later calls only re-read the
    /// online setting.
    /// </summary>
    private bool bInit = false;
    UILabel labName;
    UILabel labStrenghLv;
    UILabel labCurResult;
    UILabel labNextResult;
    UILabel labStrengGoodsNum;
    UILabel labLuckStoneNum;
    UILabel labSuccessRate;
    UILabel labMoney;
    UILabel labEquipLv;
    UILabel labGem;
    GameObject GmeIcon;
    UILabel Label_RateNum;
    /// <summary>
    /// Required and held material counts from the last SetGoodUpInfo; haveEnough compares them when
    /// gems are not substituting for material.
    /// </summary>
    int nowNeedStone = 0;
    int haveStone = 0;

    /// <summary>
    /// When checked, the shown rate is "100%" and gemRate is added to the gem cost in haveEnough.
    /// </summary>
    UICheckbox checkUseGem;

    UISlicedSprite sprStone; //强化材料图标
    UISlicedSprite sprGoodsIcon; //物品图标
    UISlicedSprite sprGoodsQuanlity; //物品质量
    UISlicedSprite sprLuckStone;

    GameObject objBtn;
    GameObject objTip;
    GameObject objCancle;
    GameObject objAuto;
    GameObject objStren;

    /// <summary>
    /// True when the player holds fewer materials than the upgrade needs; this selects the
    /// gem-substitution paths in the send and button code.
    /// </summary>
    private bool bNoStone = false;
    /// <summary>
    /// Seconds between automatic sends; ClearAuto resets it to 0.7.
    /// </summary>
    public float autoCD = 0.7f;

    //有宝石强化
    private bool checkGemStreng = false;

    /// <summary>
    /// autoStrengh means auto mode is on; autoStart gates the countdown in FixedUpdate and is
    /// re-armed by each SetGoodUpInfo while auto mode is on.
    /// </summary>
    private bool autoStrengh = false;
    private bool autoStart = false;

    /// <summary>
    /// Countdown in seconds until the next automatic send.
    /// </summary>
    private float useTime = 0f;

    /// <summary>
    /// Server ID of the item being strengthened; 0 means no item, and SendToUp then refuses to
    /// send.
    /// </summary>
    private uint curUpID = 0;
    /// <summary>
    /// gemStuff is the gem cost of the missing material, gemRate the gem cost for guaranteed
    /// success, and goldStren the gold price; all come from the last upgrade info.
    /// </summary>
    private int gemStuff = 0;
    private int gemRate = 0;
    private int goldStren = 0;

    /// <summary>
    /// Optional luck stone added to the upgrade; 0 and null mean none is selected.
    /// </summary>
    uint StoneId = 0;
    Goods StoneGoods = null;

    Animation effect;
    GameObject effectobj;

    /// <summary>
    /// Set while the success effect plays; FixedUpdate hides the effect once its animation ends.
    /// </summary>
    bool beffect = false;

    void initCompnent()
    {
        beffect = false;
        // The setting is re-read on every call, including calls after initialisation, so a change
        // made through the confirmation dialog is picked up on the next Show.
        if (LocalSetting.GetOnlineSetting("K_GoodsStrengthen") == 1)
        {
            checkGemStreng = true;
        }
        else
        {
            checkGemStreng = false;
        }

        // Child lookups below run only once per window instance.
        if (bInit)
            return;
        bInit = true;


        Transform parent = this.transform;

        labMoney = parent.FindChild("Label_Money").GetComponent<UILabel>();
        labName = parent.FindChild("Label_Name").GetComponent<UILabel>();
        labStrenghLv = parent.FindChild("Label_StrengLv").GetComponent<UILabel>();
        labCurResult = parent.FindChild("Label_CurState").GetComponent<UILabel>();
        labNextResult = parent.FindChild("Label_NextState").GetComponent<UILabel>();
        labStrengGoodsNum = parent.FindChild("Label_MatNum").GetComponent<UILabel>();
        labLuckStoneNum = parent.FindChild("Label_LuckStoneNum").GetComponent<UILabel>();
        labEquipLv = parent.FindChild("Label_EquipLv").GetComponent<UILabel>();
        labGem = parent.FindChild("Label_Gem").GetComponent<UILabel>();
        GmeIcon = parent.FindChild("Sprite_Gem").gameObject;
        labSuccessRate = parent.FindChild("Label_Rate").GetComponent<UILabel>();
        checkUseGem = parent.FindChild("Check_UseGem").GetComponent<UICheckbox>();
        sprStone = parent.FindChild("Spr_StrengthStone").GetComponent<UISlicedSprite>();
        sprGoodsIcon = parent.FindChild("Spr_EquipIcon").GetComponent<UISlicedSprite>();
        sprGoodsQuanlity = parent.FindChild("Spr_GoodsQuality").GetComponent<UISlicedSprite>();
        objBtn = parent.FindChild("Buttons").gameObject;
        objCancle = objBtn.transform.FindChild("Btn_CancleAuto").gameObject;//取消自动循环
        objAuto = objBtn.transform.FindChild("Btn_Auto").gameObject;
        objStren = objBtn.transform.FindChild("Btn_Start").gameObject;
        objTip = parent.FindChild("Label_Tip").gameObject;
        sprLuckStone = parent.FindChild("Spr_StrengthLuckStone").GetComponent<UISlicedSprite>();
        Label_RateNum = parent.FindChild("Label_RateNum").GetComponent<UILabel>();

        // The animation is assigned by LoadEffect after the asset loads; until then effect stays
        // null and UpdateGoods skips playing it.
        effect = null;
    }

    //是否拥有足够的数量
    void SetSoneEnouth(bool enouth)
    {
        if (enouth)
        {
            sprStone.color = Color.white;
        }
        else
        {
            sprStone.color = Color.grey;
        }
    }

    void SetLunckStoneColor(bool bShow)
    {
        if (bShow)
        {
            sprLuckStone.color = Color.white;
        }
        else
        {
            sprLuckStone.color = Color.gray;
        }
    }

    /// <summary>
    /// Called after an item was strengthened; does nothing while the window is hidden. It clears
    /// the price, material and rate labels and requests new upgrade info for the item, so those
    /// fields stay blank until new info arrives.
    /// </summary>
    public void UpdateGoods(Goods gd)
    {
        if (!showWindow)
        {
            return;
        }

        //更新界面
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
            beffect = true;
        }
        // Ask the server for the next level's upgrade info for this item.
        MSGC2S_QUESTUPGRADEINFO send = new MSGC2S_QUESTUPGRADEINFO();
        send.goodid = gd.ID;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));

        if (StoneGoods != null)
        {
            int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(StoneGoods.OrgName);
            if (num > 0)
            {
                // The luck stone is shown as needing one; the color tag is green when at least one
                // is held and red otherwise.
                labLuckStoneNum.text = "[1eff00]" + num.ToString() + "/1[-]";
                SetLunckStoneColor(true);
            }
            else
            {
                labLuckStoneNum.text = "[ff0000]" + num.ToString() + "/1[-]";   
                SetLunckStoneColor(false);
            }
        }
        // The previously shown next-level stats become the current ones.
        labCurResult.text = labNextResult.text;//目前的属性为强化后的属性
        labMoney.text = string.Empty;
        labStrenghLv.text = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL).ToString();
        
        labStrengGoodsNum.text = string.Empty;
        labSuccessRate.text = string.Empty;

        int level = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);

        // The upgrade level cannot pass the player's level: e.g. level 30 with player level 30
        // shows the tip, hides the buttons and stops auto mode.
        if (gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) >= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
        {
            objTip.SetActive(true);
            objBtn.SetActive(false);
            ClearAuto();//自动

            GoodsData equip = UnitySingleton<GoodsManager>.Instance.GetGoods(gd.OrgName);
            if (equip != null)
            {
                labName.text = UnitySingleton<DataManager>.Instance.GetNameColor(equip.Quality) + gd.DisName + "[-]";
                if (level > 0)
                    labName.text += "+" + level.ToString();
            }
        }
    }
    //强化属性
    public void SetUpProperty(UpAddon[] upA, GoodsData baseData, Goods gd)
    {
        string spText = string.Empty;  //当前强化属性
        string npText = string.Empty;  //强化后属性
        // Without base data the labels are left unchanged.
        if (baseData == null)
        {
            return;
        }
        bool physical = false;   //物攻
        bool element = false;    //元素攻击

        float cPhy = 0f;
        float cPhy1 = 0f;
        float cEle = 0f;
        float cEle1 = 0f;
        float nPhy = 0f;
        float nPhy1 = 0f;
        float nEle = 0f;
        float nEle1 = 0f;

        for (int i = 0; i < upA.Length; i++)
        {
            EGOODS_ADDON_PRO pro=(EGOODS_ADDON_PRO)(upA[i].type);
            AddonInfo addon;
            float value;
            // The range types count only if the base item defines that addon; their current values
            // come from the owned item.
            if (upA[i].type == 22 || upA[i].type == 25 || upA[i].type == 24 || upA[i].type == 23)
            {//物理最大值和最小值
                addon = baseData.GetAddon(pro);
                if (addon != null)
                {
                    if (upA[i].type == 24) //元素最大值
                    {
                        element = true;
                        cEle = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD);
                        value = baseData.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD); ;
                        nEle += (Mathf.CeilToInt(cEle + value * upA[i].prop));
                    }
                    else if (upA[i].type == 25) //元素最小值
                    {
                        element = true;
                        cEle1 = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD);
                        value = baseData.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD); ;
                        nEle1 += (Mathf.CeilToInt(cEle1 + value * upA[i].prop));
                    }
                    else if (upA[i].type == 22)//物理最大值
                    {
                        physical = true;
                        cPhy = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD);
                        value = baseData.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD);
                        nPhy += (Mathf.CeilToInt(cPhy + value * upA[i].prop));
                    }
                    else  //物理最小值
                    {
                        physical = true;
                        cPhy1 = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD);
                        value = baseData.GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD);
                        nPhy1 += (Mathf.CeilToInt(cPhy1 + value * upA[i].prop));
                    }
                }

            }
            else
            {
                // Other types are listed only if the owned item carries that addon; the current
                // value shown is addon.value1.
                addon = gd.GetAddon(pro);
                if (addon != null)
                {
                    if (i >= 0)
                    {
                        spText += "\n";
                        npText += "\n";
                    }
                    string addName = baseData.GetAddonName(pro);
                    
                    spText += (addName + "  " + addon.value1.ToString());
                    value = baseData.GetAddValue((EGOODS_ADDON_PRO)upA[i].type);
                    float cVar = gd.GetAddValue((EGOODS_ADDON_PRO)upA[i].type);
                    npText += (addName + "  " + (Mathf.CeilToInt(cVar + value * upA[i].prop).ToString()));
                }
            }
        }
        if (element)//元素属强化属性
        {
            // A newline separator is added only when earlier lines exist, so the range lines never
            // start with a blank line.
            if (!spText.Equals(string.Empty))
            {
                npText += "\n";
                spText += "\n";
            }

            // The max-value addon name labels the whole range, followed by the min value and then
            // the max value.
            spText += (baseData.GetAddonName(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD) + ((int)cEle1).ToString() + " — " + ((int)cEle).ToString());
            npText += (baseData.GetAddonName(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD) + ((int)nEle1).ToString() + " — " + ((int)nEle).ToString());
        }
        if (physical) //物理属性强化
        {
            if (!spText.Equals(string.Empty))
            {
                npText += "\n";
                spText += "\n";
            }
            spText += (baseData.GetAddonName(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD) + ((int)cPhy1).ToString() + " — " + ((int)cPhy).ToString());
            npText += (baseData.GetAddonName(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD) + ((int)nPhy1).ToString() + " — " + ((int)nPhy).ToString());
            
        }

        labCurResult.text = spText;
        labNextResult.text = npText;
    }

    /// <summary>
    /// Main refresh on receiving upgrade info: it opens the window if needed and resolves the item
    /// by ID, returning early when the player no longer owns it. It then fills every label and
    /// caches the costs and counts that the other methods use.
    /// </summary>
    public void SetGoodUpInfo(MSGS2C_UPGRADEINFO goods)
    {
        if (!showWindow)
        {
            Show();
        }
        Goods gd = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goods.goodid);
        if (gd == null)
            return;

        strGoods = goods.szGoodName;

        GoodsData equip = UnitySingleton<GoodsManager>.Instance.GetGoods(gd.OrgName);

        // Selecting a different item stops auto mode; ClearAuto zeroes curUpID, which the next
        // line sets again.
        if (curUpID != goods.goodid)
        {
            ClearAuto();//自动
        }
        curUpID = goods.goodid;
        UnitySingleton<UIManager>.Instance.SetStrenghCheck((int)curUpID);
        
        // The gem label shows the guaranteed-success cost and is visible only while the gem
        // checkbox is checked.
        labGem.text = goods.nOddGemNum.ToString();
        if (checkUseGem.isChecked)
        {
            labGem.gameObject.SetActive(true);
            GmeIcon.SetActive(true);
        }
        else
        {
            GmeIcon.SetActive(false);
            labGem.gameObject.SetActive(false);
        }
        labMoney.text = goods.nPrice.ToString();
        int level = gd.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);

        if (equip != null)
            labName.text = UnitySingleton<DataManager>.Instance.GetNameColor(equip.Quality) + gd.DisName + "[-]";
        else
            labName.text = gd.DisName;
        if (level > 0)
            labName.text += "+" + level.ToString();
        labSuccessRate.text = ShowRate(goods.nBaseOdds);
        if (StoneGoods != null)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(StoneGoods.OrgName)>0)
            {
                int temp=StoneGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_ADDODDS);
                // The luck stone bonus is stored in hundredths of a percent and truncated by
                // integer division: 1550 shows "+15%".
                Label_RateNum.text = "+"+(temp / 100).ToString()+"%";
            }
            else
            {
                Label_RateNum.text = string.Empty;
            }
        }
        int curHasNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(goods.szGoodName);
        labStrengGoodsNum.text = curHasNum.ToString() + "/" + goods.nGoodNum.ToString();
        if (curHasNum >= goods.nGoodNum)
        {
            labStrengGoodsNum.color = Color.green;
        }
        else
        {
            labStrengGoodsNum.color = Color.red;
        }


        // Cached for haveEnough and for the checkbox handler.
        goldStren = (int)goods.nPrice;
        gemRate = goods.nOddGemNum;

        sprStone.gameObject.SetActive(true);

        labStrenghLv.text = level.ToString() + "/" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel.ToString();

        // At the level cap the buttons are hidden and auto mode stops, with the countdown reset to
        // a full interval.
        if (level >= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
        {
            objTip.SetActive(true);
            objBtn.SetActive(false);
            autoStrengh = false;
            useTime = autoCD;
            autoStart = false;
        }
        else
        {
            objTip.SetActive(false);
            objBtn.SetActive(true);
        }

        // Passes equip, which may be null; SetUpProperty then leaves the stat labels unchanged.
        SetUpProperty(goods.data, equip, gd);

        nowNeedStone = goods.nGoodNum;
        haveStone = curHasNum;
        // Shortfall cost: needing 5 materials with 2 held at 10 gems each gives gemStuff = 30.
        if (curHasNum < goods.nGoodNum)
        {
            gemStuff = (goods.nGoodNum - curHasNum) * goods.nUnitGemNum;
            labStrengGoodsNum.color = Color.red;

            string strGem = UnitySingleton<DataManager>.Instance.GetString(110028);
            strGem = strGem.Replace("$1$", gemStuff.ToString());
            bNoStone = true;
            SetSoneEnouth(false);
        }
        else
        {
            gemStuff = 0;
            labStrengGoodsNum.color = Color.green;
            SetSoneEnouth(true);
            bNoStone = false;
        }


        // Re-arms the auto countdown after each reply while auto mode is on.
        if (autoStrengh)
        {
            autoStart = true;
        }
        // Without base data the icon, quality, level and the shortfall gem label below are not
        // refreshed.
        if (equip == null)
            return;
        sprGoodsIcon.spriteName = equip.IconName;

        // Quality 1 items show no quality frame.
        if (equip.Quality > 1)
        {
            sprGoodsQuanlity.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(equip.Quality);
            sprGoodsQuanlity.gameObject.SetActive(true);
        }
        else
        {
            sprGoodsQuanlity.gameObject.SetActive(false);
        }

        labEquipLv.text = equip.LevelLimit.ToString();
        sprGoodsIcon.gameObject.SetActive(true);

        // The return value is ignored; the call is made for its effect on the money label color.
        haveEnough();



        equip = null;
        gd = null;

        // With gem substitution enabled and material short, the gem label is always shown, summing
        // the guaranteed-success cost and the shortfall cost when the checkbox is checked.
        if (bNoStone)
        {//不够正常数量

            if (LocalSetting.GetOnlineSetting("K_GoodsStrengthen") == 1)
            {//有开启免费
                labGem.gameObject.SetActive(true);
                GmeIcon.SetActive(true);
                if (checkUseGem.isChecked)
                {
                    labGem.text = (goods.nOddGemNum + gemStuff).ToString();
                }
                else
                {
                    labGem.text = gemStuff.ToString();
                }
            }


        }

    }

    /// <summary>
    /// Sends one upgrade request for curUpID, with the current luck stone if still held. Gems are
    /// requested only when substitution is enabled and material is short; with no item selected it
    /// shows an error tip instead.
    /// </summary>
    void SendToUp()
    {
        if (curUpID == 0)
        {
            UnitySingleton<UIManager>.Instance.ShowTip(ErrorType.Error, UnitySingleton<DataManager>.Instance.GetString(192619));
            return;
        }

        MSGC2S_UPGRADEGOODS send = new MSGC2S_UPGRADEGOODS();

        send.goodid = curUpID;
        // Refreshes StoneId first, in case the previously chosen stone stack was used up.
        CurStoneIsHave();
        send.oddsgoodid = StoneId;

        if (checkGemStreng && bNoStone)
            send.nGemnum = 1;
        else
            send.nGemnum = 0;

        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
    }

    /// <summary>
    /// Sends an upgrade that always pays with gems; it is used after the player confirms a dialog
    /// and returns silently when no item is selected.
    /// </summary>
    void SendToUpRep()
    {//有宝石的
        if (curUpID == 0)
        {
            return;
        }
        MSGC2S_UPGRADEGOODS send = new MSGC2S_UPGRADEGOODS();

        send.goodid = curUpID;
        CurStoneIsHave();
        send.oddsgoodid = StoneId;
        send.nGemnum = 1;

        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
    }

    static Dictionary<string, int> oo;
    string oldstring = string.Empty;
    /// <summary>
    /// nBaseOdds is in hundredths of a percent: 4500 becomes 45 and falls in the under-60 band,
    /// string 110025. With the gem checkbox checked the text is "100%".
    /// </summary>
    string ShowRate(float nBaseOdds)
    {
        float nValue = nBaseOdds / 100.0f;
        string strValue = string.Empty;
        if (checkUseGem.isChecked)
            strValue = "100%";

        else if (nValue < 30.0f)
            strValue = UnitySingleton<DataManager>.Instance.GetString(110024);

        else if (nValue < 60.0f)
            strValue = UnitySingleton<DataManager>.Instance.GetString(110025);

        else if (nValue < 80.0f)
            strValue = UnitySingleton<DataManager>.Instance.GetString(110026);

        else
            strValue = UnitySingleton<DataManager>.Instance.GetString(110027);

        // Keeps the last band text so that unchecking the gem box can restore it without new
        // server data.
        if (!checkUseGem.isChecked)
        {
            oldstring = strValue;
        }
        return strValue;
    }



    /// <summary>
    /// Resets the window to its empty state: all labels blank, item and luck stone icons hidden,
    /// luck stone deselected and auto mode stopped.
    /// </summary>
    void ClearInfo()
    {
      
        labGem.text = string.Empty;
        GmeIcon.SetActive(false);
        labMoney.text = string.Empty;
        labName.text = string.Empty;
        labStrenghLv.text = string.Empty;
        labEquipLv.text = string.Empty;
        labCurResult.text = string.Empty;
        labNextResult.text = string.Empty;
        labStrengGoodsNum.text = string.Empty;
        labSuccessRate.text = string.Empty;
        labLuckStoneNum.text = string.Empty;
        Label_RateNum.text = string.Empty;
        sprStone.gameObject.SetActive(false);
        sprLuckStone.gameObject.SetActive(false);
        sprGoodsIcon.gameObject.SetActive(false);

        objTip.SetActive(false);
        objBtn.SetActive(true);
        sprGoodsQuanlity.gameObject.SetActive(false);

        StoneId = 0;
        StoneGoods = null;

        ClearAuto();
    }

    /// <summary>
    /// Stops auto mode and also deselects the item by zeroing curUpID, which makes SendToUp refuse
    /// and FixedUpdate stay idle.
    /// </summary>
    void ClearAuto()
    {
        curUpID = 0;
        autoStrengh = false;
        autoStart = false;
        autoCD = 0.7f;
        ShowAuto(true);
        useTime = 0;
    }

    public void TakeOutGood()
    {
        ClearInfo();
    }

    /// <summary>
    /// Removes only the luck stone, leaving the selected item and its costs in place.
    /// </summary>
    public void TakeLuckStone()
    {
        labLuckStoneNum.text = string.Empty;
        Label_RateNum.text = string.Empty;
        sprLuckStone.gameObject.SetActive(false);

        StoneId = 0;
        StoneGoods = null;
    }

    //打开界面
    public override void Show()
    {
        if (showWindow)
            return;

        base.Show();
        initCompnent();
        checkUseGem.isChecked = false;//不选择使用宝石强化
        ShowAuto(true);
        ClearInfo();
        ClearAuto();

        if (effectobj == null)
            StartCoroutine(LoadEffect());
    }

    /// <summary>
    /// true shows Auto and Start, and false shows only the cancel button used during auto mode.
    /// </summary>
    void ShowAuto(bool show)
    {
        objCancle.SetActive(!show);
        objAuto.SetActive(show);
        objStren.SetActive(show);
    }

    /// <summary>
    /// ClearAuto reaches child objects through ShowAuto, so they are looked up first if the window
    /// was never shown.
    /// </summary>
    public override void Hide()
    {
        if (!bInit)
            initCompnent();
        ClearAuto();
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {

        switch (name)
        {
            case "Btn_Start":
                {//点击强化按钮

                    // Without gem substitution enabled, a material shortage opens a confirmation
                    // dialog that states the gem cost. With a VIP rebate below 1 the cost is
                    // discounted: 30 gems at 0.8 become 24, and the rebate is shown times 10 as 8.
                    if (LocalSetting.GetOnlineSetting("K_GoodsStrengthen") != 1 && bNoStone)
                    {

                        string tips = string.Empty;
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0 && UnitySingleton<DataManager>.Instance.GetMyVipRabate() < 1.0f)
                        {
                            tips =UnitySingleton<DataManager>.Instance.GetString(100386, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + (UnitySingleton<DataManager>.Instance.GetMyVipRabate() * 10).ToString());
                            tips = UnitySingleton<DataManager>.Instance.GetString(110028,  ((int)(gemStuff * UnitySingleton<DataManager>.Instance.GetMyVipRabate())).ToString()+tips);
                        }
                        else
                        {
                            tips = UnitySingleton<DataManager>.Instance.GetString(110028, gemStuff.ToString());
                        }

                        UnitySingleton<UIManager>.Instance.CreatCheckTips(1, tips, this);
                    }
                    else if (checkGemStreng || bNoStone == false)
                    {
                        SendToUp();
                    }
                }
                break;

            case "Btn_Auto":
                {//自动循环
                    // Same confirmation gate as Start. A confirmation from here sends a single
                    // upgrade and does not switch auto mode on.
                    if (LocalSetting.GetOnlineSetting("K_GoodsStrengthen") != 1 && bNoStone)
                    {

                        string tips = string.Empty;
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0 && (UnitySingleton<DataManager>.Instance.GetMyVipRabate() < 1.0f))
                        {
                            tips = UnitySingleton<DataManager>.Instance.GetString(100386, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + (UnitySingleton<DataManager>.Instance.GetMyVipRabate() * 10).ToString());
                            tips = UnitySingleton<DataManager>.Instance.GetString(110028, ((int)(gemStuff * UnitySingleton<DataManager>.Instance.GetMyVipRabate())).ToString() + tips);
                        }
                        else
                        {
                            tips = UnitySingleton<DataManager>.Instance.GetString(110028, gemStuff.ToString());
                        }
                        UnitySingleton<UIManager>.Instance.CreatCheckTips(1, tips, this);
                    }
                    else if (checkGemStreng || bNoStone == false)
                    {
                        // The first request is sent immediately; FixedUpdate sends the rest every
                        // autoCD seconds.
                        autoStrengh = true;
                        autoStart = true;
                        ShowAuto(false);
                        SendToUp();
                    }
                }
                break;

            case "Btn_CancleAuto":
                {//取消自动循环
                    // Only the mode flag is cleared; FixedUpdate stops sending because it checks
                    // autoStrengh first.
                    autoStrengh = false;
                    ShowAuto(true);
                }
                break;

            case "Spr_GoodsQuality":
                {//点击了物品
                    if (curUpID != 0)
                    {
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)curUpID), ShowType.SHOW_STRENGHTHEN);
                    }
                }
                break;

            case "Spr_StrengthStone":
                {//点击了强化石
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<GoodsManager>.Instance.GetGoods(strGoods), ShowType.SHOW_STRENGHTHEN);

                }
                break;

            case "Check_UseGem":
                {
                    //免费强化功能
                    if (checkUseGem.isChecked)
                    {
                        // The gem total includes the shortfall cost only when substitution is
                        // enabled and material is short.
                        if (bNoStone && LocalSetting.GetOnlineSetting("K_GoodsStrengthen") == 1)
                        {
                            labGem.text = (gemRate + gemStuff).ToString();
                        }
                        else
                        {
                            labGem.text = (gemRate).ToString();
                        }
                        labGem.gameObject.SetActive(true);
                        GmeIcon.SetActive(true);
                        labSuccessRate.text = "100%";
                    }
                    else
                    {
                        // The gem label stays visible after unchecking while substitution covers a
                        // shortage, now showing only the shortfall cost.
                        if (bNoStone == false || LocalSetting.GetOnlineSetting("K_GoodsStrengthen") != 1)
                        {
                            labGem.gameObject.SetActive(false);
                            GmeIcon.SetActive(false);
                        }
                        if (bNoStone && LocalSetting.GetOnlineSetting("K_GoodsStrengthen") == 1)
                        {
                            labGem.text = gemStuff.ToString();
                        }


                        // Restores the band text saved by ShowRate.
                        labSuccessRate.text = oldstring;
                    }
                }
                break;

            case "Spr_StrengthLuckStone":
                {//财富符
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(StoneGoods, ShowType.SHOW_STRENGHTHEN);
                }
                break;
        }
    }

    /// <summary>
    /// Confirming a message box sends a gem-paid upgrade.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            SendToUpRep();
        }
    }

    /// <summary>
    /// On OK with the box ticked, gem substitution is saved as enabled, so later shortages skip
    /// this dialog; a gem-paid upgrade is sent either way.
    /// </summary>
    public override void OnCheckMessageTips(int type,bool bCheck, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            if (bCheck)
            {
                checkGemStreng = true;
                LocalSetting.SetOnlineSetting("K_GoodsStrengthen",1);
            }
            SendToUpRep();
        }
    }

    /// <summary>
    /// Checks that the player can afford the next upgrade, in order: gold, then material (only when
    /// gems are not substituting for it), then gems. The gem total adds gemRate when the checkbox
    /// is checked and gemStuff when substitution is enabled: 20 + 30 = 50 compared against pGem.
    /// The money label turns red when gold is short and white once the gold and material checks
    /// pass.
    /// </summary>
    bool haveEnough()
    {
        int useGem = 0;
        if (checkUseGem.isChecked)
        {
            useGem += gemRate;
        }
        if (checkGemStreng)
        {
            useGem += gemStuff;
        }

        if (goldStren > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney)
        {
            //金币不够
            labMoney.color = Color.red;
            return false;
        }

        if (!checkGemStreng && haveStone < nowNeedStone)
        {
            return false;
        }

        labMoney.color = Color.white;

        if (useGem > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem)
        {
            //宝石不够
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hides the success effect after its one-shot animation ends, and drives auto mode.
    /// </summary>
    void FixedUpdate()
    {
        //强化成功后的特效管理
        if (beffect)
        {
            if (effect != null)
            {
                if (!effect.isPlaying)
                {
                    effect.Stop();
                    effect.gameObject.SetActive(false);
                    beffect = false;
                }
            }
        }

        if (autoStrengh)
        {
            // Auto mode ends as soon as no item is selected or the next upgrade is unaffordable.
            if (curUpID == 0 || !haveEnough())
            {
                autoStrengh = false;
                useTime = autoCD;
                autoStart = false;
                ShowAuto(true);
                return;
            }
            if (!autoStart)
                return;

            // autoStart is not cleared after sending, so requests repeat every autoCD seconds
            // while the checks pass. With a fixed step of 0.02 and autoCD 0.7, that is about 35
            // steps per send.
            useTime -= Time.deltaTime;
            if (useTime <= 0.01f)
            {
                useTime = autoCD;
                SendToUp();
            }
        }
    }

    /// <summary>
    /// Downloads and instantiates the success effect under the window, hides it until UpdateGoods
    /// plays it, and unloads the asset after instantiation. If the object has no Animation, effect
    /// stays null and no effect is played.
    /// </summary>
    IEnumerator LoadEffect()
    {
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_qianghua", AssetType.Effect));
        effectobj = (GameObject)Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_qianghua", AssetType.Effect));
        effectobj.transform.parent = this.transform;
        effectobj.transform.localPosition = new Vector3(-376, 187, -40);
        effectobj.transform.localScale = Vector3.one;
        effect = effectobj.GetComponent<Animation>();
        if (effect!=null)
        {
            effect.wrapMode = WrapMode.Once;
            effectobj.SetActive(false);
        }
        UnitySingleton<AssetManager>.Instance.Unload("effect_qianghua", AssetType.Effect);
    }

    #region 引导用方法接口
    /// <summary>
    /// Returns the selected item ID, 0 when none is selected.
    /// </summary>
    public int GetStrengthId()
    {
        return (int)curUpID;
    }

    /// <summary>
    /// Selects goods as the luck stone when none is selected, the current one has run out, or a
    /// different stack is offered. It shows the stone's icon, its held count against the one
    /// needed, and its success bonus.
    /// </summary>
    public void PutInGoods(Goods goods)
    {
        if (StoneGoods == null || (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(StoneGoods.OrgName) == 0) || StoneId != goods.ID)
        {
            StoneId = goods.ID;
            StoneGoods = goods;

            GoodsData gData = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
            int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(goods.OrgName);
            if (gData != null)
            {
                sprLuckStone.spriteName = gData.IconName;
                sprLuckStone.gameObject.SetActive(true);
                if (num>0)
                {
                    labLuckStoneNum.text = "[1eff00]" + num.ToString() + "/1[-]";
                    SetLunckStoneColor(true);
                }
                else
                {
                    labLuckStoneNum.text = "[ff0000]" + num.ToString() + "/1[-]";
                    SetLunckStoneColor(false);
                }
                int temp=gData.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_ADDODDS);
                // The bonus is in hundredths of a percent, truncated: 2000 shows "+20%".
                Label_RateNum.text = "+"+(temp / 100).ToString()+"%";
            }
        }

    }
    /// <summary>
    /// If the chosen luck stone instance is no longer in the inventory but others with the same
    /// OrgName remain, it switches StoneId and StoneGoods to one of those so the next request still
    /// includes a stone.
    /// </summary>
    private void CurStoneIsHave()
    {
        if (StoneGoods != null && StoneId != 0)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(StoneId) == null)
            {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(StoneGoods.OrgName) > 0)
                {
                    StoneId = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(StoneGoods.OrgName).ID;
                    StoneGoods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(StoneGoods.OrgName);

                }

            }

        }
    }
    #endregion

}
