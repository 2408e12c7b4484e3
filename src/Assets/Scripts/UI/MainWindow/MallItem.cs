/*
 * Shows one mall entry and turns its clicks into purchase actions. InitData takes a MallGoods
 * record, looks up its GoodsData through GoodsManager, and fills the name, prices, price icons and
 * badges. InitConmpent binds the child widgets on the first call only. OnUIEvent then works from
 * the stored _mallgoods and goodsdata. An icon click shows tips and records the chosen slot. A buy
 * click either hands the record to UIManager.BuyInMall or raises a confirm tip, and an OK on that
 * tip makes OnMessageBox send a one-unit purchase message. InitData must run before any click,
 * because both handlers dereference _mallgoods.
 */
using LitJson;
using System;
using UnityEngine;
public class MallItem : UIWindow
{
    private UILabel Namelabel;
    private UILabel OldPricelabel;
    private UILabel Newpricelabel;
    private UISlicedSprite OldPriceIcon;
    private UISlicedSprite NewPriceIcon;
    private UISlicedSprite GoodsIcon;
    private UISlicedSprite LevelIcon;
    private UISlicedSprite HotIcon;
    private UISprite Level2Icon;
    private GameObject OldObj;
    /// <summary>
    /// Set by InitConmpent so that the child lookups happen once per instance, even when the item
    /// is filled again with other goods.
    /// </summary>
    private bool bInit = false;
    private GoodsData goodsdata;
    private MallGoods _mallgoods;
    private UICheckbox Check;

    void InitConmpent()
    {
        // Cleared on every call, before the guard. If the lookup in InitData fails, this stays
        // null and does not keep the previous goods, so a buy click then takes the confirm-tip
        // branch.
        goodsdata = null;
        if (bInit)
        {
            return;
        }
        bInit = true;
        Namelabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        OldObj = transform.FindChild("Old").gameObject;
        OldPriceIcon = OldObj.transform.FindChild("MoneyIcon").GetComponent<UISlicedSprite>();
        OldPricelabel = OldObj.transform.FindChild("OldMobey").GetComponent<UILabel>();
        NewPriceIcon = transform.Find("New/MoneyIcon").GetComponent<UISlicedSprite>();
        Newpricelabel = transform.Find("New/NewMobey").GetComponent<UILabel>();
        GoodsIcon = transform.FindChild("GoodsIcon").GetComponent<UISlicedSprite>();
        LevelIcon = transform.FindChild("Level").GetComponent<UISlicedSprite>();
        HotIcon = transform.FindChild("Hot").GetComponent<UISlicedSprite>();
        Level2Icon = transform.FindChild("Level1").GetComponent<UISprite>();
        // Unlike the other widgets, the checkbox is read from the item's own object, not from a
        // child.
        Check = transform.GetComponent<UICheckbox>();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                if (name.Equals("GoodsIcon"))
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(goodsdata, ShowType.SHOW_MALL);
                    // The item's object name carries its slot number: "MallItem3" becomes "3" and
                    // parses to 3. Any other leftover characters make int.Parse throw.
                    string temp = transform.name.Replace("MallItem", string.Empty);
                    UnitySingleton<UIManager>.Instance.SetChoseIndex(_mallgoods.posindex, int.Parse(temp));
                }
                else if (name.Equals("Btn_Buy"))
                {
                    if (goodsdata != null && goodsdata.Type != 2) //判断是否为道具
                    {
                        UnitySingleton<UIManager>.Instance.BuyInMall(_mallgoods);
                    }
                    else
                    {
                        // Confirm path: string 100204 is formatted with the new price. The same
                        // 100204 is passed as the tip index, which is the value OnMessageBox
                        // checks before it sends the purchase.
                        string num = UnitySingleton<DataManager>.Instance.GetString(100204,
                            _mallgoods.newprice.ToString());
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100204, num, this);
                    }
                }
                break;
        }
    }

    public void InitData(MallGoods mallgoods)
    {
        // The item is activated before anything else. If the goods lookup below returns null, the
        // item is still visible and its widgets keep whatever they showed before.
        base.gameObject.SetActive(true);
        _mallgoods = mallgoods;
        InitConmpent();
        goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods((int)mallgoods.index);
        if (goodsdata != null)
        {
            Namelabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) +
                             UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
            // Price type 1 and price type 0 each put one shared sprite on both price icons. Any
            // other value leaves both icons as they were.
            if (mallgoods.pricetype == 1)
            {
                OldPriceIcon.spriteName = NewPriceIcon.spriteName = "Icon_0070";
            }
            else if (mallgoods.pricetype == 0)
            {
                OldPriceIcon.spriteName = NewPriceIcon.spriteName = "Icon_0032";
            }
            OldPricelabel.text = mallgoods.oldprice.ToString();
            Newpricelabel.text = mallgoods.newprice.ToString();
            // When the old and new prices are equal, the old-price row is hidden, so only entries
            // with differing prices show two prices.
            if (mallgoods.oldprice == mallgoods.newprice)
            {
                OldObj.SetActive(false);
            }
            else
            {
                OldObj.SetActive(true);
            }

            if (goodsdata.UseType == 6)
            {
                Level2Icon.gameObject.SetActive(true);
                // The sprite name is built from the level. For example, GoodLevel 2 gives
                // "Icon_00" + 36, which is "Icon_0036".
                Level2Icon.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel);
                Level2Icon.MakePixelPerfect();
            }
            else
            {
                Level2Icon.gameObject.SetActive(false);
            }

            if (mallgoods.hotflag == 1)
            {
                HotIcon.gameObject.SetActive(true);
            }
            else
            {
                HotIcon.gameObject.SetActive(false);
            }

            GoodsIcon.spriteName = goodsdata.IconName;

            // Quality 1 or below shows no level badge. Higher qualities get a badge name from
            // GoodsManager.
            if (goodsdata.Quality > 1)
            {
                LevelIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
                LevelIcon.gameObject.SetActive(true);
            }
            else
            {
                LevelIcon.gameObject.SetActive(false);
            }
        }
    }

    public void SetCheck(bool bcheck)
    {
        Check.isChecked = bcheck;
    }

    public int GetGoodsIndex()
    {
        // Returns 0 while no record has been assigned by InitData.
        if (_mallgoods != null)
        {
            return (int)_mallgoods.index;
        }
        return 0;
    }

    public MallGoods GetmallGoods()
    {
        if (_mallgoods != null)
        {
            return _mallgoods;
        }
        return null;
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 100204)
                {
                    // Built from the record stored by InitData, with the amount fixed at one unit.
                    MSGC2S_INCREMENTSHOPBUY msg = new MSGC2S_INCREMENTSHOPBUY();
                    msg.nType = _mallgoods.type;
                    msg.posindex = _mallgoods.posindex;
                    msg.unAmount = 1;
                    msg.dwIndex = _mallgoods.index;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
        }
    }
}
