/*
 * Drives an equipment socket window that draws one item's socket state onto five fixed slots. The
 * item's add-on values give its maximum, open and sealed hole counts and the gem id in each hole.
 * Show resets the cached widgets through InitCompent, and PutInGoods repaints every slot and the
 * cost label. UpDataUI repaints the same item by id and plays a one-shot effect. Clicks either act
 * at once or open a confirmation tip; the tip callbacks set tipstype, and OkClick uses it to
 * choose which request to serialize and send for the chosen hole or the next hole.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;



/// <summary>
/// Display state of one socket slot. goodsindex 0 means no gem, bCanOpen marks a hole within the
/// item's maximum that is not yet opened, and bSeal marks an opened hole counted as sealed.
/// </summary>
public class MagicItem
{
    public int goodsindex;
    public bool bCanOpen;
    public UISlicedSprite GoodsIcon;
    public UISlicedSprite GoodsLevel;
    public UISprite Goods_Level;
    public UILabel GoodsName;
    public GameObject UpBtn;
    public UISlicedSprite SealIcon;
    public bool bSeal;
}
public class UIInlay : UIWindow
{
    /// <summary>
    /// Slot i holds the widgets found under "Btn_i" plus the root "upi" button; every loop runs to
    /// MaxNum, so the array length must match it.
    /// </summary>
    MagicItem[] BoxItem = new MagicItem[5];
    const int MaxNum = 5;
    /// <summary>
    /// One-based slot chosen by the last slot click, -1 when none. It is sent as the hole position
    /// and turned back into an array index by subtracting one.
    /// </summary>
    int CurChoseIndex = -1;
    UISlicedSprite EquipIcon;
    UISlicedSprite EquipLevel;
    /// <summary>
    /// Player goods id of the item in the window; 0 means empty, and the bore button refuses to act
    /// on 0.
    /// </summary>
    uint goodsId;
    UILabel GoodsNum;

    UILabel BoreLable;
    UILabel DescLable;

    public UIInlay()
    {

    }
    GameObject HelpPanel;
    /// <summary>
    /// Selects what OkClick does: 1 upgrades the chosen gem, 2 and 3 open or unseal a hole, and
    /// 100224 removes the chosen gem. The same number is passed to CreateTip and comes back through
    /// the tip callbacks.
    /// </summary>
    int tipstype;

    Animation effect;
    /// <summary>
    /// True while the effect plays. Update clears it when the animation ends so the next UpDataUI
    /// can play it again.
    /// </summary>
    bool beffect = false;

    bool binit = false;

    GameObject GoodsTips;
    UILabel NameLabel;
    UILabel TypeLabel;
    UILabel Desclabel;
    UISlicedSprite GoodsIcon;
    UISlicedSprite GoodsLevel;
    UISprite GoodsLevel1;
    /// <summary>
    /// Set by ShowGoodsTips when the player holds at least three of the shown gem. Btn_Up reads it,
    /// so it reflects the last gem whose tip was opened.
    /// </summary>
    bool bCanUp=false;
    /// <summary>
    /// Widget lookups run only on the first call. Later calls just hide the effect, help panel,
    /// equip icon, tip panel and every slot, so each Show starts from a blank window. The child
    /// paths are fixed, and GetComponent fails here if one is missing.
    /// </summary>
    private void InitCompent()
    {
        tipstype = 0;
        if (binit)
        {
            beffect = false;
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
            HelpPanel.gameObject.SetActive(false);

            EquipIcon.gameObject.SetActive(false);
            EquipLevel.gameObject.SetActive(false);

            for (int i = 0; i < MaxNum; ++i)
            {
                ClearInfo(i);
            }

            GoodsTips.SetActive(false);
            return;
        }
        binit = true;

        EquipIcon = transform.Find("Btn_Goods/GoodsIcon").GetComponent<UISlicedSprite>();
        EquipLevel = transform.Find("Btn_Goods/LevelIcon").GetComponent<UISlicedSprite>();
        GoodsNum = transform.FindChild("numlabel").GetComponent<UILabel>();

        GoodsTips = transform.FindChild("GoodsTips").gameObject;
        NameLabel = GoodsTips.transform.FindChild("Base_Label").GetComponent<UILabel>();
        TypeLabel = GoodsTips.transform.FindChild("BaseInfo/type").GetComponent<UILabel>();
        Desclabel = GoodsTips.transform.FindChild("DescLabel").GetComponent<UILabel>();
        GoodsIcon = GoodsTips.transform.FindChild("BaseInfo/GoodsIcon").GetComponent<UISlicedSprite>();
        GoodsLevel = GoodsTips.transform.FindChild("BaseInfo/level").GetComponent<UISlicedSprite>();
        GoodsLevel1 = GoodsTips.transform.FindChild("BaseInfo/level2").GetComponent<UISprite>();

        for (int i = 0; i < MaxNum; ++i)
        {
            string str = "Btn_"+i.ToString();
            BoxItem[i] = new MagicItem();
            BoxItem[i].GoodsIcon = transform.Find(str + "/GoodsIcon").GetComponent<UISlicedSprite>();
            BoxItem[i].GoodsLevel = transform.Find(str + "/LevelIcon").GetComponent<UISlicedSprite>();
            BoxItem[i].Goods_Level = transform.Find(str + "/Level1").GetComponent<UISprite>();
            BoxItem[i].GoodsName = transform.Find(str + "/lable").GetComponent<UILabel>();
            // The upgrade button sits at the window root as "up" plus the index, not under the
            // slot button.
            BoxItem[i].UpBtn = transform.FindChild("up" + i.ToString()).gameObject;
            BoxItem[i].SealIcon = transform.Find(str + "/SealIcon").GetComponent<UISlicedSprite>();

            ClearInfo(i);
        }

        EquipIcon.gameObject.SetActive(false);
        EquipLevel.gameObject.SetActive(false);

        HelpPanel = transform.FindChild("DescPanel").gameObject;
        HelpPanel.gameObject.SetActive(false);

        // LoadEffect creates the effect, and Show starts it only while this is null, so the effect
        // is normally loaded once per window instance.
        effect = null;
        
        BoreLable = transform.FindChild("Btn_Bore/lable").GetComponent<UILabel>();
        DescLable = transform.FindChild("deslabel").GetComponent<UILabel>();
    }

    /// <summary>
    /// Coroutine that waits for the effect asset download, then instantiates it as a child of the
    /// window at a fixed local offset and scale one.
    /// </summary>
    IEnumerator LoadEffect()
    {
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_dazhao", AssetType.Effect));
        GameObject effectobj = Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_dazhao", AssetType.Effect)) as GameObject;
        UnitySingleton<AssetManager>.Instance.Clear("effect_dazhao", AssetType.Effect,5);
        
        effectobj.transform.parent = transform;
        effectobj.transform.localPosition = new Vector3(18, 119, -40);
        effectobj.transform.localScale = Vector3.one;

        effect = effectobj.GetComponent<Animation>();
        // Without an Animation the object stays active and effect stays null, so the next Show
        // starts another load.
        if (effect != null)
        {
            effect.wrapMode = WrapMode.Once;
            effectobj.SetActive(false);
        }
    }

    /// <summary>
    /// Resets a slot to empty, with all its widgets hidden, no gem, not openable and not sealed.
    /// Needs InitCompent to have filled BoxItem first.
    /// </summary>
    private void ClearInfo(int boxindex)
    {
        BoxItem[boxindex].goodsindex = 0;
        BoxItem[boxindex].bCanOpen = false;
        BoxItem[boxindex].GoodsIcon.gameObject.SetActive(false);
        BoxItem[boxindex].GoodsLevel.gameObject.SetActive(false);
        BoxItem[boxindex].Goods_Level.gameObject.SetActive(false);
        BoxItem[boxindex].GoodsName.gameObject.SetActive(false);
        BoxItem[boxindex].UpBtn.SetActive(false);
        BoxItem[boxindex].SealIcon.gameObject.SetActive(false);
        BoxItem[boxindex].bSeal = false;
    }

    /// <summary>
    /// goodsId and CurChoseIndex are cleared before InitCompent so a re-shown window does not act
    /// on an earlier item. The labels get the default hole-opening texts, which ShowCostNum may
    /// later replace.
    /// </summary>
    public override void Show()
    {
		goodsId = 0;
        CurChoseIndex = -1;
        InitCompent();
        GoodsNum.text = string.Empty;
        BoreLable.text = UnitySingleton<DataManager>.Instance.GetString(100332);
        DescLable.text = UnitySingleton<DataManager>.Instance.GetString(115307) + ":";

        base.Show();


        if (effect == null)
        {
            StartCoroutine(LoadEffect());
        }
    }
    public override void Hide()
    {
        // Clearing the item id and choice keeps a hidden window from sending requests for an old
        // item.
        goodsId = 0;
        CurChoseIndex = -1;
        base.Hide();
    }

    /// <summary>
    /// Show runs first, so every slot is cleared before painting. Slots below the open count are
    /// empty open holes, slots from the open count up to the maximum are openable, and slots from
    /// the maximum up to MaxNum are locked. For example, max 4 and open 2 give open slots 0-1,
    /// openable 2-3 and locked 4. Gems, seal icons and the cost label are then added.
    /// </summary>
    public void PutInGoods(Goods goods)
    {
        Show();


        goodsId = goods.ID;
        GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        // If the item's template is missing, the equip icon stays hidden but goodsId still refers
        // to the item.
        if(data !=null)
        {
            EquipIcon.gameObject.SetActive(true);
            EquipIcon.spriteName = data.IconName;
            if(data.Quality > 1)
            {
                EquipLevel.gameObject.SetActive(true);
                 EquipLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(data.Quality);
            }
            else 
            {
                EquipLevel.gameObject.SetActive(false);
            }
            
        }
        
        int maxnum = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE);
        int opennum = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
        for(int i = 0;i < maxnum; ++i)
        {
			if (i < opennum)
            {
                ClearInfo(i);
            }
            else
            {
                BoxItem[i].goodsindex = 0;
                BoxItem[i].bCanOpen = true;
                BoxItem[i].GoodsIcon.gameObject.SetActive(true);
                
				// Openable holes show this sprite; locked slots below use a different one.
				BoxItem[i].GoodsIcon.spriteName = "Icon_0020";
                BoxItem[i].GoodsLevel.gameObject.SetActive(false);
                BoxItem[i].Goods_Level.gameObject.SetActive(false);
                BoxItem[i].GoodsName.gameObject.SetActive(false);
                BoxItem[i].SealIcon.gameObject.SetActive(false);
                BoxItem[i].bSeal = false;
            }
        }

		// When maxnum is MaxNum or more, this loop does not run.
		for (int i = maxnum; i < MaxNum; ++i)
        {
            BoxItem[i].GoodsIcon.gameObject.SetActive(true);
            BoxItem[i].bCanOpen = false;
            BoxItem[i].goodsindex = 0;
            
			BoxItem[i].GoodsIcon.spriteName = "Icon_0079";
            BoxItem[i].GoodsLevel.gameObject.SetActive(false);
            BoxItem[i].Goods_Level.gameObject.SetActive(false);
            BoxItem[i].GoodsName.gameObject.SetActive(false);
            BoxItem[i].SealIcon.gameObject.SetActive(false);
            BoxItem[i].bSeal = false;
        }

        // A hole add-on of 0 means no gem. A nonzero value is looked up as a gem template and
        // drawn into the matching slot; an unknown id leaves the slot as painted above.
        int index=0;

        index = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
        if(index != 0)
        {
            data = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
            if(data != null)
            {
				SetBoxInfo(data, 0);
            }
        }

        index = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
        if (index != 0)
        {
            data = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
            if (data != null)
            {
				SetBoxInfo(data, 1);
            }
        }

        index = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
        if (index != 0)
        {
            data = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
            if (data != null)
            {
				SetBoxInfo(data, 2);
            }
        }


        index = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
        if (index != 0)
        {
            data = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
            if (data != null)
            {
				SetBoxInfo(data, 3);
            }
        }

        index = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
        if (index != 0)
        {
            data = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
            if (data != null)
            {
				SetBoxInfo(data, 4);
            }
        }

        

        // Seal icons are applied after the gems, so gem-filled slots can also be flagged as
        // sealed.
        SetBoxSealState(goods);

        ShowCostNum(goods);
    }

    //计算花费的打孔钻的数量
    private void ShowCostNum(Goods goods)
    {
        // Shows "held/needed" for the named item, in red NGUI color markup when short. With open
        // equal to sealed, the need is the next hole's Costlist[opennum].cotnum. With more open
        // than sealed, it is Costlist[sealnum].sealitemcotnum and the labels switch texts. When
        // all MaxNum holes are open, or the next slot is not openable, the count is blank. For
        // example, open 2, sealed 2, 1 held and cotnum 3 show red "1/3".
        int opennum= goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
        int sealnum = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);
        if (opennum < MaxNum)
        {
            if (opennum == sealnum)
            {
                BoreLable.text = UnitySingleton<DataManager>.Instance.GetString(100332);
                DescLable.text = UnitySingleton<DataManager>.Instance.GetString(115307) + ":";
                if (BoxItem[opennum].bCanOpen)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥") < UnitySingleton<DataManager>.Instance.inlayCost.Costlist[opennum].cotnum)
                    {
                        GoodsNum.text = "[ff0000]" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥").ToString() + "/" + UnitySingleton<DataManager>.Instance.inlayCost.Costlist[opennum].cotnum.ToString() + "[-]";
                    }
                    else
                    {
                        GoodsNum.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥").ToString() + "/" + UnitySingleton<DataManager>.Instance.inlayCost.Costlist[opennum].cotnum.ToString();
                    }
                    return;
                }
            }
            else if (opennum > sealnum)
            {
                BoreLable.text = UnitySingleton<DataManager>.Instance.GetString(160185);
                DescLable.text = UnitySingleton<DataManager>.Instance.GetString(160186) + ":";
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥") < UnitySingleton<DataManager>.Instance.inlayCost.Costlist[sealnum].sealitemcotnum)
                {
                    GoodsNum.text = "[ff0000]" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥").ToString() + "/" + UnitySingleton<DataManager>.Instance.inlayCost.Costlist[sealnum].sealitemcotnum.ToString() + "[-]";
                }
                else
                {
                    GoodsNum.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥").ToString() + "/" + UnitySingleton<DataManager>.Instance.inlayCost.Costlist[sealnum].sealitemcotnum.ToString();
                }
                return;
            }
        }
        GoodsNum.text = string.Empty;
        
    }

    /// <summary>
    /// Empties the window without hiding it; CurChoseIndex is left as it was.
    /// </summary>
    public void PutOutGoods()
    {
        EquipIcon.gameObject.SetActive(false);
        EquipLevel.gameObject.SetActive(false);
        goodsId = 0;
        

        for (int i = 0; i < MaxNum; ++i)
        {
            ClearInfo(i);
        }

      
    }

    /// <summary>
    /// Does nothing when no item is in the window. Otherwise it reloads the item by id and repaints
    /// through PutInGoods, which also resets the window via Show; if the item is gone, the old
    /// slots stay drawn. The effect plays once, and Update re-arms it when it ends.
    /// </summary>
    public void UpDataUI()
    {
        if (goodsId != 0)
        {
            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId);
            if (goods != null )
            {
                GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
                PutInGoods(goods);
            }

            if (effect != null && beffect == false)
            {
                beffect = true;
                effect.gameObject.SetActive(true);
                effect.Play();
            }

            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(11);
        }
    }

    /// <summary>
    /// Fills the gem tip panel from the template. The star sprite name is "Icon_00" plus 34 plus
    /// GoodLevel, so level 3 gives "Icon_0037". It also sets bCanUp for the Btn_Up handler.
    /// </summary>
    void ShowGoodsTips(GoodsData goodsdata)
    {
        GoodsTips.SetActive(true);
        NameLabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
        TypeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100041);
        Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(goodsdata.DescID);
        GoodsIcon.spriteName = goodsdata.IconName;
        if(goodsdata.Quality > 1)
        {
            GoodsLevel.gameObject.SetActive(true);
            GoodsLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
        }
        else
        {
            GoodsLevel.gameObject.SetActive(false);
        }
   
        GoodsLevel1.spriteName = "Icon_00"+(34 + goodsdata.GoodLevel).ToString();
        GoodsLevel1.MakePixelPerfect();
        if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(goodsdata.GoodsName) >= 3)
        {
            bCanUp = true;
        }
        else
        {
            bCanUp = false;
        }
       
    }

    /// <summary>
    /// Draws a gem into a slot using the same name, quality and star sprites as the tip panel. The
    /// upgrade button appears only when the player holds at least three of this gem and its level
    /// is below 10, the same cap Btn_Up checks.
    /// </summary>
    private void SetBoxInfo(GoodsData goodsdata,int index)
    {
        BoxItem[index].goodsindex = goodsdata.GoodIndex;
        BoxItem[index].GoodsIcon.gameObject.SetActive(true);
        BoxItem[index].GoodsIcon.spriteName = goodsdata.IconName;
        if(goodsdata.Quality > 1)
        {
            BoxItem[index].GoodsLevel.gameObject.SetActive(true);
            BoxItem[index].GoodsLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
        }
        else
        {
            BoxItem[index].GoodsLevel.gameObject.SetActive(false);
        }
        
        BoxItem[index].Goods_Level.gameObject.SetActive(true);
        BoxItem[index].Goods_Level.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel).ToString();//星级
        BoxItem[index].Goods_Level.MakePixelPerfect();
        BoxItem[index].GoodsName.gameObject.SetActive(true);
        BoxItem[index].GoodsName.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(goodsdata.GoodsName) >= 3 && goodsdata.GoodLevel < 10)
        {
            BoxItem[index].UpBtn.gameObject.SetActive(true);
        }
        else
        {
            BoxItem[index].UpBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks the holes from sealnum up to opennum - 1 as sealed; for example, open 3 and sealed 1
    /// flag slots 1 and 2. Nothing is flagged when sealnum is at least opennum.
    /// </summary>
    private void SetBoxSealState(Goods goods)
    {
        int opennum = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
        int sealnum = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);

        if (opennum > sealnum)
        {
            for (int i = opennum - 1; i >= sealnum; i--)
            {
                BoxItem[i].SealIcon.gameObject.SetActive(true);
                BoxItem[i].bSeal = true;
            }
        }
    }

    /// <summary>
    /// Zero when no item is in the window.
    /// </summary>
    public uint GetEquipID()
    {
        return goodsId;
    }

    /// <summary>
    /// One-based, or -1 when no slot was chosen since Show or Hide.
    /// </summary>
    public int GetChoseIndex()
    {
        return CurChoseIndex;
    }


    /// <summary>
    /// Only clicks are handled; other events are ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                        break;
                }

            default:
                break;
        }
    }

    private void _OnClick(string name)
    {
        // Names such as "Btn_Help" also start with "Btn_" but fail the integer parse and fall
        // through to the switch. A slot click records the choice and, when the slot holds a gem,
        // opens its tip and returns. Clicking an empty or openable slot still updates the choice.
        if (name.StartsWith("Btn_"))
        {
            int index = 0;
            if(int.TryParse(name.Replace("Btn_", string.Empty),out index))
            {
                CurChoseIndex = index+1;
                if(BoxItem[index].bCanOpen == false && BoxItem[index].goodsindex != 0)
                {
                    GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[index].goodsindex);
                    if(data != null)
                    {
                        ShowGoodsTips(data);
                        return;
                    }
                }
            }
        }
        switch (name)
        {
            case "Btn_Help":
                {
                    HelpPanel.gameObject.SetActive(true);
                } break;
            case "Btn_HelpOK":
                {
                    HelpPanel.gameObject.SetActive(false);
                    
                }break;
            case "Btn_Goods":
                {
                    if (goodsId != 0)
                    {
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId), ShowType.SHOW_INLAY); 
                    }
                }
                break;
            case "Btn_Inlay":
            {
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<GoodsManager>.Instance.GetGoods(42007), ShowType.SHOW_OTHER); 
            } break;
            // Opens the next hole when open equals sealed, or unseals the lowest sealed hole when
            // open exceeds sealed. With enough of the named item, a type 2 confirm tip appears
            // unless K_InlayBox is 1. When short, a type 3 tip shows the shortfall price unless
            // K_MoneyBox is 1. Either setting at 1 goes straight to OkClick.
            case "Btn_Bore":
                {
                    if (goodsId == 0)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192619));
                        return;
                    }


                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId) == null)
                    {
                        return;
                    }

                    int opennum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
                    int sealnum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);


                    if (opennum == sealnum)
                    {
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE) <
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE))
                        {

                            {
                                int index = 0;
                                // Called with the open-hole count, so this is
                                // Costlist[opennum].cotnum (see GetCostNum). index receives how
                                // many holes were counted and is placed in the tip text.
                                int costnum = GetCostNum(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE), out index);
                                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥") >= costnum)
                                {
                                    if (LocalSetting.GetOnlineSetting("K_InlayBox") != 1)
                                    {
                                        string content = UnitySingleton<DataManager>.Instance.GetString(100226, costnum.ToString() + " " + index.ToString());
                                        tipstype = 2;
                                        UnitySingleton<UIManager>.Instance.CreateTip(false, tipstype, content, this);
                                    }
                                    else
                                    {
                                        tipstype = 2;
                                        this.OkClick();
                                    }
                                }
                                else
                                {
                                    if (LocalSetting.GetOnlineSetting("K_MoneyBox") != 1)
                                    {
                                        tipstype = 3;
                                        // Price of the missing items: cost 3, holding 1 and
                                        // goodsprice 10 give 20. With a VIP rebate of 0.8, the tip
                                        // shows 16 and the rebate as 8.
                                        int owecost = (costnum - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥")) * UnitySingleton<DataManager>.Instance.inlayCost.goodsprice;
                                        string str = string.Empty;
                                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0 && UnitySingleton<DataManager>.Instance.GetMyVipRabate() < 1.0f)
                                        {
                                            str = UnitySingleton<DataManager>.Instance.GetString(100386, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + (UnitySingleton<DataManager>.Instance.GetMyVipRabate() * 10.0f).ToString());
                                            str = UnitySingleton<DataManager>.Instance.GetString(100227, ((int)(UnitySingleton<DataManager>.Instance.GetMyVipRabate() * owecost)).ToString() + str);
                                        }
                                        else
                                        {
                                            str = UnitySingleton<DataManager>.Instance.GetString(100227, owecost.ToString());
                                        }
                                        UnitySingleton<UIManager>.Instance.CreateTip(false, tipstype, str, this);
                                    }
                                    else
                                    {
                                        tipstype = 3;
                                        this.OkClick();
                                    }
                                }
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(121105));
                        }
                     
                    }
                    else if (opennum > sealnum)
                    {
                        // Unsealing cost is taken from the entry at the sealed count, the same one
                        // ShowCostNum displays.
                        int sealnum1 = UnitySingleton<DataManager>.Instance.inlayCost.Costlist[sealnum].sealitemcotnum;
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥") >= sealnum1)
                        {
                            if (LocalSetting.GetOnlineSetting("K_InlayBox") != 1)
                            {
                                string content = UnitySingleton<DataManager>.Instance.GetString(160187, sealnum1.ToString());
                                tipstype = 2;
                                UnitySingleton<UIManager>.Instance.CreateTip(false, tipstype, content, this);
                            }
                            else
                            {
                                tipstype = 2;
                                this.OkClick();
                            }
                        }
                        else
                        {
                            if (LocalSetting.GetOnlineSetting("K_MoneyBox") != 1)
                            {
                                tipstype = 3;
                                int owecost = (sealnum1 - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("打孔锥")) * UnitySingleton<DataManager>.Instance.inlayCost.goodsprice;
                                string str = string.Empty;
                                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0 && UnitySingleton<DataManager>.Instance.GetMyVipRabate() < 1.0f)
                                {
                                    str = UnitySingleton<DataManager>.Instance.GetString(100386, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + (UnitySingleton<DataManager>.Instance.GetMyVipRabate() * 10.0f).ToString());
                                    str = UnitySingleton<DataManager>.Instance.GetString(160189, ((int)(UnitySingleton<DataManager>.Instance.GetMyVipRabate() * owecost)).ToString() + str);
                                }
                                else
                                {
                                    str = UnitySingleton<DataManager>.Instance.GetString(160189, owecost.ToString());
                                }
                                UnitySingleton<UIManager>.Instance.CreateTip(false, tipstype, str, this);
                            }
                            else
                            {
                                tipstype=3;
                                this.OkClick();
                            }
                        }
                    }
                }break;
            case "Btn_Shop":
                {
                    // Closes the main UI and sends a new shop-open request to the server.
                    UnitySingleton<UIManager>.Instance.CloseUIMain();
                    MSGC2S_INCREMENTSHOPOPEN msg = new MSGC2S_INCREMENTSHOPOPEN();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                } break;
            // Relies on CurChoseIndex from the slot click that opened the gem tip. A type 1
            // confirmation is asked unless K_InlayCompose is 1, and a sealed slot gets a warning
            // instead of the confirmation. The tip panel is hidden whatever the outcome.
            case "Btn_Up":
                {
                    if (bCanUp == true)
                    {
                        
                        GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[CurChoseIndex - 1].goodsindex);
                        if(data != null)
                        {
                            if (data.GoodLevel < 10)
                            {
                                if (LocalSetting.GetOnlineSetting("K_InlayCompose") != 1)
                                {
                                    if (BoxItem[CurChoseIndex - 1].bSeal == false)
                                    {
                                        string content = UnitySingleton<DataManager>.Instance.GetString(100225, data.UpLevelCost.ToString());
                                        tipstype = 1;
                                        UnitySingleton<UIManager>.Instance.CreateTip(false, tipstype, content, this);
                                    }
                                    else
                                    {
                                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160191));
                                    }
                                }
                                else
                                {
                                    tipstype = 1;
                                    this.OkClick();
                                }
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100396));
                            }
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(121117));
                    }
                            
                    GoodsTips.SetActive(false);
                }break;
            // The confirmation uses tip type 100224, which the tip callbacks hand back so OkClick
            // sends the removal request. A sealed slot gets a warning instead.
            case "Btn_Remove":
                {
                    GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[CurChoseIndex - 1].goodsindex);
                    if(data != null)
                    {
                        if (BoxItem[CurChoseIndex - 1].bSeal == false)
                        {
                            string content = UnitySingleton<DataManager>.Instance.GetString(100224, data.RemoveCost.ToString());
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 100224, content, this);
                            GoodsTips.SetActive(false);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160192));
                        }
                    }
                  
                }break;
            // Closes the gem tip panel.
            case "Bin_Close":
                {
                   
                    GoodsTips.SetActive(false);
                } break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sums cotnum over openable slots whose index is at most index and counts them into opennum.
    /// With the open-hole count as index, only that slot matches. For example, max 4 and open 2
    /// make slots 2 and 3 openable, and index 2 yields Costlist[2].cotnum with a count of 1.
    /// </summary>
    private int GetCostNum(int index,out int opennum)
    {
        int cost = 0;
        opennum = 0;
        for (int i = 0; i < MaxNum; ++i)
        {
            if (BoxItem[i].bCanOpen == true && i <= index)
            {
                cost += UnitySingleton<DataManager>.Instance.inlayCost.Costlist[i].cotnum;
                opennum++;
            }
        }
        return cost;
    }

    /// <summary>
    /// Callback from a tip with a check box. OK runs the action first, then stores the box state
    /// under the setting for that tip type, so a checked box makes later clicks of that kind skip
    /// the tip. Type 100224 has no setting, so removal of an unsealed gem always asks.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        this.tipstype = type;
        switch (btnType)
        {
            case EBtnType.OK: this.OkClick();
                int value = 0;
                if (bCheck) value = 1;

                switch (tipstype)
                {
                    case 1:
                        LocalSetting.SetOnlineSetting("K_InlayCompose", value);
                        break;
                    case 2:
                        LocalSetting.SetOnlineSetting("K_InlayBox", value);
                        break;
                    case 3:
                        LocalSetting.SetOnlineSetting("K_MoneyBox", value);
                        break;
                }
                break;
            case EBtnType.Cancel: break;
        } 
    }

    /// <summary>
    /// Callback from a plain message box; the returned index becomes tipstype before OkClick runs.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK: 
                tipstype = index;
                this.OkClick(); 
                break;
            case EBtnType.Cancel: break;
        } 
    }

    /// <summary>
    /// CurChoseIndex is sent as the one-based hole position. Types 2 and 3 both send the same hole
    /// request; the shortfall price appears only in the tip text.
    /// </summary>
    void OkClick()
    {

        if (tipstype == 1)
        {
            MSGC2S_UPGRADESTONE msg = new MSGC2S_UPGRADESTONE();
            msg.nEquipID = goodsId;
            msg.nHolePos = (byte)CurChoseIndex;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else if (tipstype == 2||tipstype==3)
        {
            SendSealMsg();
        }
        else if (tipstype == 100224)
        {
			MSGC2S_EXTIRSTONE msg = new MSGC2S_EXTIRSTONE();
			msg.nEquipID = goodsId;
			msg.nHolePos = (byte)CurChoseIndex;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }

    /// <summary>
    /// Reads the counts fresh from the player's goods. It sends the next hole, opennum + 1, when
    /// open equals sealed, otherwise the lowest sealed hole, sealnum + 1. For example, open 3 and
    /// sealed 1 send hole 2.
    /// </summary>
    private void SendSealMsg()
    {
		int opennum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
		int sealnum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)goodsId).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);
        if (opennum == sealnum)
        {
			MSGC2S_PUNCHHOLE msg1 = new MSGC2S_PUNCHHOLE();
			msg1.nEquipID = goodsId;
			msg1.nHolePos = (byte)(opennum + 1);
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg1));
        }
        else if (opennum > sealnum)
        {
			MSGC2S_PUNCHHOLE msg = new MSGC2S_PUNCHHOLE();
			msg.nEquipID = goodsId;
			msg.nHolePos = (byte)(sealnum + 1);
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
    /// <summary>
    /// Polls each frame so the effect object is hidden once its animation finishes, which lets
    /// UpDataUI play it again.
    /// </summary>
    void Update()
    {
        if (beffect && effect != null && effect.isPlaying == false)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
            beffect = false;
        }
    }
}
