/*
 * Drives a five-slot upgrade window. PutInGoods fills slots 0–3 with four copies of the chosen
 * item's definition, fills slot 4 with its next-level definition, and shows that upgrade's cost
 * and currency icon. The compose buttons either send a compose request at once or open a
 * confirmation box, whose OK result comes back through OnMessageBox into SendMsg. goodsId is the
 * shared "item placed" flag: show, hide and removal zero it, and every compose path checks it
 * first. After a compose, UpDataUI plays the loaded effect, which Update hides when it ends, and
 * then keeps or clears the slots depending on how many copies remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UICompose : UIWindow
{
    /// <summary>
    /// 放入的物品id
    /// </summary>
    private UInt32 goodsId;

    /// <summary>
    /// Slot widgets indexed 0–4: slots 0–3 show the source item and slot 4 the upgrade result. They
    /// are created only once, by InitCompent.
    /// </summary>
    MagicItem[] BoxItem = new MagicItem[5];

    /// <summary>
    /// 帮助面板
    /// </summary>
    private GameObject HelpPanel;
    private UILabel numlabel;
    private UISlicedSprite MoneyIcon;
    
    /// <summary>
    /// 升级物品
    /// </summary>
    private GoodsData updata;

    /// <summary>
    /// 击中效果
    /// </summary>
    private Animation effect;
    /// <summary>
    /// Set while the effect animation plays, so that Update knows to hide it when it finishes.
    /// </summary>
    private bool beffect = false;

    /// <summary>
    /// Guards the one-time widget lookup; later InitCompent calls only reset the widgets that
    /// already exist.
    /// </summary>
    private bool binit = false;
    
    /// <summary>
    /// 界面布局初始化
    /// </summary>
    private void InitCompent()
    {
        // The first call finds each Btn_0..Btn_4 child's icon, quality frame, level sprite and
        // label, plus the shared panel widgets. Later calls only hide and blank them, so Show can
        // run repeatedly without rebuilding anything.
        beffect = false;
        if (binit)
        {
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
            numlabel.text = string.Empty;
            HelpPanel.gameObject.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                ClearInfo(i);
            }
            return;
        }
        binit = true;
        for (var i = 0; i < 5; i++)
        {
            string boxstr = "Btn_" + i;
            BoxItem[i] = new MagicItem();
            BoxItem[i].GoodsIcon = transform.Find(boxstr + "/GoodsIcon").GetComponent<UISlicedSprite>();
            BoxItem[i].GoodsLevel = transform.Find(boxstr + "/LevelIcon").GetComponent<UISlicedSprite>();
            BoxItem[i].Goods_Level = transform.Find(boxstr + "/Level1").GetComponent<UISprite>();//物品等级
            BoxItem[i].GoodsName = transform.Find(boxstr + "/lable").GetComponent<UILabel>();
            ClearInfo(i);
           
        }

        HelpPanel = this.transform.FindChild("DescPanel").gameObject;
        numlabel = this.transform.FindChild("numlabel").GetComponent<UILabel>();
        MoneyIcon = this.transform.FindChild("moneyicon").GetComponent<UISlicedSprite>();
        numlabel.text = string.Empty;
        HelpPanel.SetActive(false);
    }

    /// <summary>
    /// 清除Boxitem的信息
    /// </summary>
    /// <param name="boxindex"></param>
    private void ClearInfo(int boxindex)
    {
        // A goodsindex of 0 marks the slot as empty; _OnClick, UpDataUI and SendMsg read this
        // value.
        BoxItem[boxindex].goodsindex = 0;
        BoxItem[boxindex].GoodsIcon.gameObject.SetActive(false);
        BoxItem[boxindex].GoodsLevel.gameObject.SetActive(false);
        BoxItem[boxindex].Goods_Level.gameObject.SetActive(false);
        BoxItem[boxindex].GoodsName.gameObject.SetActive(false);
    }

    public override void Show()
    {
        goodsId = 0;
        // InitCompent runs before base.Show, so the window appears already cleared.
        InitCompent();
        base.Show();
        if(effect == null)
        {
            // The effect is loaded once, asynchronously. Until LoadEffect finishes, effect stays
            // null and UpDataUI skips the animation.
            StartCoroutine(LoadEffect());
        }       
    }

    public override void Hide()
    {
        goodsId = 0;
        updata = null;
        base.Hide();
    }

    /// <summary>
    /// 放入物品
    /// </summary>
    /// <param name="goods"></param>
    public void PutInGoods(Goods goods)
    {
        // Show has already reset the slots and goodsId. An item with no definition, or with
        // NextLevelID -1, therefore leaves the window empty with goodsId 0.
        Show();        
        updata = null;
        GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        if (data != null && data.NextLevelID != -1)
        {
            goodsId = goods.ID;
            // Slots 0–3 all show the same definition, matching the four copies per compose that
            // UpDataUI and Btn_ComposeNum count.
            for (int i = 0; i < 4; i++)
            {
                SetBoxInfo(data, i);
            }
            // If the next-level lookup fails, slot 4, the icon and the cost label stay blank while
            // goodsId remains set.
            updata = UnitySingleton<GoodsManager>.Instance.GetGoods(data.NextLevelID);
            if (updata != null)
            {
                SetBoxInfo(updata, 4);
                if (updata.ComposeType == 2)
                {
                    MoneyIcon.spriteName = "Icon_0070";//元宝
                }
                else
                {
                    MoneyIcon.spriteName = "Icon_0032";//金币
                }
                numlabel.text = updata.ComposeCost.ToString();
            }
        }
        data = null;
    }

    public void PutOutGoods()
    {
        goodsId = 0;
        for (int i = 0; i < 5; i++)
        {
            ClearInfo(i);
        }
        numlabel.text = string.Empty;
        updata = null;
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void UpDataUI()
    {
        // The effect starts before the slot refresh; beffect lets Update hide it once the
        // animation ends.
        if(effect != null)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
            beffect = true;
        }
        GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[0].goodsindex);
        // With at least four copies left, the slots stay. If the placed goods entry no longer
        // exists, goodsId moves to another stack with the same name, so the next compose still
        // passes the goodsId check.
        if (data != null && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(data.GoodsName) >= 4)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(goodsId) == null)
            {
                goodsId = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(data.GoodsName).ID;
            }
        }
        else
        {
            // With fewer than four copies left, slots 0–3 and the cost are cleared, but slot 4 and
            // updata are left as they were.
            goodsId = 0;
            for (int i = 0; i < 4; i++)
            {
                ClearInfo(i);
            }
            numlabel.text = string.Empty;
        }
    }

    private void SetBoxInfo(GoodsData goodsdata, int index)
    {
        // Storing the goods index here is what later lookups use: tips, copy counting and the
        // compose request all read it back from the slot.
        BoxItem[index].goodsindex = goodsdata.GoodIndex;
        BoxItem[index].GoodsIcon.gameObject.SetActive(true);
        BoxItem[index].GoodsIcon.spriteName = goodsdata.IconName;
        // 是否设置品质背景
        if (goodsdata.Quality > 1)
        {
            BoxItem[index].GoodsLevel.gameObject.SetActive(true);
            BoxItem[index].GoodsLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
        }
        else
        {
            BoxItem[index].GoodsLevel.gameObject.SetActive(false);
        }

        if (goodsdata.UseType == 6)//显示图章等级
        {
            BoxItem[index].Goods_Level.gameObject.SetActive(true);
            // The sprite name is built from the level, e.g. GoodLevel 3 gives "Icon_0037".
            BoxItem[index].Goods_Level.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel);
            BoxItem[index].Goods_Level.MakePixelPerfect();
        }
        else
        {
            BoxItem[index].Goods_Level.gameObject.SetActive(false);
        }

        BoxItem[index].GoodsName.gameObject.SetActive(true);
        // Wraps the localized name in the quality's colour prefix and the closing "[-]" tag, so
        // only the name is coloured.
        BoxItem[index].GoodsName.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";

    }

    #region UIinterface
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    private void _OnClick(string name)
    { 
        //点击装备进行tips提示
        if (name.StartsWith("Btn_"))
        {
            int index = 0;
            // Slot buttons carry their index, e.g. "Btn_2" parses to 2. "Btn_Help",
            // "Btn_ComposeOne" and the other button names fail the parse and fall through to the
            // switch below.
            if (int.TryParse(name.Replace("Btn_", string.Empty), out index))
            {
                // Slots 0–3 show tips for the player's placed goods entry. Any other index, or any
                // slot while nothing is placed, shows the slot 4 definition if one is set.
                if (index <= 3 && goodsId != 0)
                {                    
                    if (BoxItem[index].goodsindex != 0)
                    {
                        //进行物品的tips提示                       
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(goodsId), ShowType.SHOW_COMPOSE);
                    }
                }
                else
                {
                    GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[4].goodsindex);
                    if (data != null)
                    {
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(data, ShowType.SHOW_COMPOSE);
                    }
                    
                }
            }
        }

        switch (name)
        {
            case "Btn_Help":
                HelpPanel.gameObject.SetActive(true);
                break;            
            case "Btn_HelpOK":                
                HelpPanel.gameObject.SetActive(false);
                break;
            case "Btn_ComposeOne":
                // ComposeType 2 needs a confirmation box first; any other type sends a single
                // compose (type 1) at once.
                if (goodsId != 0)
                {
                    if (updata != null && updata.ComposeType == 2)
                    {
                        string content = UnitySingleton<DataManager>.Instance.GetString(100465, updata.ComposeCost.ToString());
                        UnitySingleton<UIManager>.Instance.CreateTip(false, UIController.MsgBoxType.MBT_OK, content, this);
                    }
                    else
                    {
                        SendMsg(1);
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(UIController.MsgBoxType.SYSTEM_MESSAGE_BOX, UnitySingleton<DataManager>.Instance.GetString(192620));//请放入上一等级的宝石并镶嵌
                }
                break;
            case "Btn_ComposeNum":
                if (goodsId != 0)
                {
                    GoodsData gdata = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[0].goodsindex);
                    if (gdata != null)
                    {
                        //计算最多能升级多少次
                        int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(gdata.GoodsName) / 4;
                        // Example: 9 matching items give 9 / 4 = 2 upgrades. At a cost of 500, num
                        // becomes 1000, so the box shows the total cost, not the count.
                        int curmoney = 0;
                        GoodsData gdata1 = UnitySingleton<GoodsManager>.Instance.GetGoods(BoxItem[4].goodsindex);
                        if (gdata1 != null)
                        {
                            curmoney = gdata1.ComposeCost;
                        }
                        num *= curmoney;
                        string content = string.Empty;
                        // The wording of the box depends on updata's ComposeType, while the amount
                        // comes from slot 4's cost.
                        if (updata != null && updata.ComposeType == 2)
                        {
                            content = UnitySingleton<DataManager>.Instance.GetString(100464, num.ToString());
                        }
                        else
                        {
                            content = UnitySingleton<DataManager>.Instance.GetString(100233, num.ToString());
                        }
                        UnitySingleton<UIManager>.Instance.CreateTip(false, UIController.MsgBoxType.MBT_OKCANCEL, content, this);

                        gdata1 = null;
                    }
                    gdata = null;
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(UIController.MsgBoxType.SYSTEM_MESSAGE_BOX, UnitySingleton<DataManager>.Instance.GetString(192620));
                }
                 
                break;
        }
    }
    #endregion

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Only OK acts: index 1 sends type 2 and index 2 sends type 1. Other buttons do nothing
        // here.
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 1)
                {
                    SendMsg(2);
                }
                else if(index == 2)
                {
                    //发送单次合成
                    SendMsg(1);
                }
                break;
        }
    }

    private void SendMsg(int type)
    {
        // Nothing is sent while goodsId is 0. The request carries slot 0's goods index as the base
        // item and the type in nNum.
        if (goodsId != 0)
        {
            MSGC2S_COMPOSESTONE msg = new MSGC2S_COMPOSESTONE();
            msg.nBasePropIndex = (UInt32)this.BoxItem[0].goodsindex;
            msg.nNum = (UInt16)type;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
    void Update()
    {
        // Stops and hides the effect after its single play ends; LoadEffect set WrapMode.Once.
        if (beffect && effect != null && !effect.isPlaying)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
            beffect = false;
        }
    }

    IEnumerator LoadEffect()
    {
        // Waits for the asset download to finish before instantiating it. Clear is called only
        // after the copy exists.
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_jinglian", AssetType.Effect));
        GameObject effectobj = Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_jinglian", AssetType.Effect)) as GameObject;
        UnitySingleton<AssetManager>.Instance.Clear("effect_jinglian", AssetType.Effect, 5f);
        effectobj.transform.parent = this.transform;
        effectobj.transform.localPosition = new Vector3(10f, 110f, -40f);
        effectobj.transform.localScale = Vector3.one;
        effect = effectobj.GetComponent<Animation>();
        if(effect != null)
        {
            effect.wrapMode = WrapMode.Once;
            // Stays inactive until UpDataUI plays it. If the object has no Animation, it stays
            // active and effect remains null, so the next Show starts another load.
            effectobj.SetActive(false);
        }
    }
}
