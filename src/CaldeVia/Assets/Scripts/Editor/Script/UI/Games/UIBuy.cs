/*
 * A quantity dialog for buying one item, either from a mall (type 2) or from a shop (type 3). Each
 * ShowBuy overload fills the name, icon, badges and currency icons from the goods data and sets
 * the largest allowed quantity. Update polls the input every 0.3 s: it parses the text into
 * Curnum, resets input that is out of range and recomputes the total. BtnOk sends the purchase
 * message that matches type with Curnum as the amount, then hides the dialog.
 */
using UnityEngine;

public class UIBuy : UIWindow
{

    /// <summary>
    /// Sent as nNpcID in shop purchases.
    /// </summary>
    int ShopType = 1;
    private UIInput InNum;
    GoodsData goodsdata;
    MallGoods buyMallGoods;
    ShopGoods buyShopGoods;
    int MaxNum;
    int Curnum;
    /// <summary>
    /// 2 means mall and 3 means shop. It picks both the total-price source and the purchase
    /// message; any other value sends nothing.
    /// </summary>
    int type;
    UILabel TotleLabel;
    UILabel pricelabel;
    UILabel NameLabel;
    UISlicedSprite GoodsIcon;
    UISlicedSprite GoodsLevel;
    UISprite LevelIcon;
    UISlicedSprite priceIcon;
    UISlicedSprite totlepriceIcon;
    bool bInit = false;
    /// <summary>
    /// Countdown until the next input poll in Update.
    /// </summary>
    float lasttime = 0.3f;
    /// <summary>
    /// The child lookup happens once. Every Show resets the quantity to 1 and the maximum to 99,
    /// and each ShowBuy sets MaxNum again after its Show call.
    /// </summary>
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            TotleLabel = transform.FindChild("AllCostNum").GetComponent<UILabel>();
            pricelabel = transform.FindChild("CostNum").GetComponent<UILabel>();
            NameLabel = transform.FindChild("GoodsName").GetComponent<UILabel>();
            GoodsIcon = transform.FindChild("GoodsIcon").GetComponent<UISlicedSprite>();
            GoodsLevel = transform.FindChild("GoodsLevel").GetComponent<UISlicedSprite>();
            LevelIcon = transform.FindChild("LevelIcon").GetComponent<UISprite>();
            InNum = transform.FindChild("InputNum").GetComponent<UIInput>();
            priceIcon = transform.FindChild("MoneyIcon").GetComponent<UISlicedSprite>();
            totlepriceIcon = transform.FindChild("MoneyIcon1").GetComponent<UISlicedSprite>();
        }

        InNum.text = "1";
        MaxNum = 99;
        Curnum = 1;
    }

    void SetInfo()
    {
        if (goodsdata != null)
        {
            // The quality color prefix is closed by NGUI's "[-]" tag.
            NameLabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality)
                + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
            GoodsIcon.spriteName = goodsdata.IconName;
            if (goodsdata.Quality > 1)
            {
                GoodsLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
                GoodsLevel.gameObject.SetActive(true);
            }
            else
                GoodsLevel.gameObject.SetActive(false);
            // For these use types the level icon name is built from GoodLevel; for example
            // GoodLevel 2 gives "Icon_0036".
            if (goodsdata.UseType == 6 || goodsdata.UseType == 9 || goodsdata.UseType == 5 || goodsdata.UseType == 8)
            {
                LevelIcon.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel).ToString();
                LevelIcon.MakePixelPerfect();
                LevelIcon.gameObject.SetActive(true);
            }
            else
                LevelIcon.gameObject.SetActive(false);
        }
    }
    public override void Show()
    {
        InitCompent();
        base.Show();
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
                _OnClick(name);
                break;
        }
    }
    void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_Add":
                // Add and Cut only edit the text. Curnum follows at the next Update poll.
                if (Curnum < MaxNum)
                {
                    InNum.text = (Curnum + 1).ToString();
                }
                break;
            case "Btn_Cut":
                if (Curnum > 1)
                {
                    InNum.text = (Curnum - 1).ToString();
                }
                break;
            case "Btn_Close":
                Hide();
                break;
            case "Btn_OK":
                BtnOk();
                break;
            case "Btn_MAX":
                // Unlike Add and Cut, this sets Curnum directly as well as the text.
                Curnum = MaxNum;
                InNum.text = Curnum.ToString();
                break;

        }
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIBUY;
    }
    void Update()
    {
        lasttime -= Time.deltaTime;
        if (lasttime <= 0.0f)
        {
            lasttime = 0.3f;
            // Empty text is left alone. Non-numeric text is replaced with MaxNum.
            if (InNum.text != string.Empty)
            {
                if (int.TryParse(InNum.text, out Curnum))
                {
                    // With MaxNum 99, typing 150 or 0 resets the text to "99". The next poll
                    // parses it again.
                    if (Curnum > MaxNum || Curnum <= 0)
                    {
                        InNum.text = MaxNum.ToString();
                    }
                    // Total = unit price × quantity; for example a shop price of 20 with quantity
                    // 3 gives 60.
                    if (type == 2)
                        TotleLabel.text = (buyMallGoods.newprice * Curnum).ToString();
                    else if (type == 3)
                        TotleLabel.text = (buyShopGoods.dwPrice * Curnum).ToString();
                }
                else
                    InNum.text = MaxNum.ToString();
            }
        }
    }

    public void ShowBuy(ShopGoods shopgoods, int shoptype)
    {
        Show();
        type = 3;
        buyShopGoods = shopgoods;
        ShopType = shoptype;
        goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods((int)shopgoods.index);
        // A negative stock means no stock limit: the maximum is 99, or 999 for use type 6.
        // Otherwise the stock count is the maximum.
        if (shopgoods.dwNum < 0)
        {
            MaxNum = 99;
            if (goodsdata.UseType == 6)
                MaxNum = 999;
        }
        else
        {
            MaxNum = shopgoods.dwNum;
        }
        SetInfo();
        // Maps the price type to a currency sprite. Types not listed keep the previous sprite.
        switch ((int)shopgoods.pricetype)
        {
            case 1:
                totlepriceIcon.spriteName = "Icon_0070";
                break;
            case 0:
                totlepriceIcon.spriteName = "Icon_0032";
                break;
            case 10:
                totlepriceIcon.spriteName = "Icon_0085";
                break;
            case 200:
                totlepriceIcon.spriteName = "Icon_0214";
                break;
            case 100:
                totlepriceIcon.spriteName = "Icon_0058";
                break;
            case 120:
            case 121:
            case 122:
            case 123:
            case 124:
                totlepriceIcon.spriteName = "Goods_00134";
                break;
            case 203:
            case 204:
            case 205:
            case 206:
            case 207:
            case 208:
            case 209:
            case 210:
            case 211:
            case 212:
                totlepriceIcon.spriteName = "Icon_duihuanjuan";
                break;
        }
        priceIcon.spriteName = totlepriceIcon.spriteName;
        InNum.text = "1";
        Curnum = 1;
        // Both labels start at the unit price, which matches quantity 1.
        TotleLabel.text = pricelabel.text = shopgoods.dwPrice.ToString();
    }
    /// <summary>
    /// Mall goods have no stock limit here: the maximum is 99, or 999 for use type 6. The total
    /// label is filled at the next Update poll.
    /// </summary>
    public void ShowBuy(MallGoods mallgoods)
    {
        Show();
        type = 2;
        buyMallGoods = mallgoods;
        MaxNum = 99;
        goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods((int)mallgoods.index);
        if (goodsdata.UseType == 6)
            MaxNum = 999;
        SetInfo();
        switch ((int)mallgoods.pricetype)
        {
            case 1:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Icon_0070";
                break;
            case 0:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Icon_0032";
                break;
            case 10:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Icon_0085";
                break;
            case 200:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Icon_0214";
                break;
            case 100:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Icon_0058";
                break;
            case 120:
            case 121:
            case 122:
            case 123:
            case 124:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Goods_00134";
                break;
            case 203:
            case 204:
            case 205:
            case 206:
            case 207:
            case 208:
            case 209:
            case 210:
            case 211:
            case 212:
                priceIcon.spriteName = totlepriceIcon.spriteName = "Icon_duihuanjuan";
                break;
        }
        InNum.text = "1";
        Curnum = 1;
        pricelabel.text = mallgoods.newprice.ToString();
    }

    /// <summary>
    /// Builds the mall or shop message from the stored goods and Curnum, then always hides the
    /// dialog.
    /// </summary>
    void BtnOk()
    {
        if (type == 2)
        {
            MSGC2S_INCREMENTSHOPBUY msg = new MSGC2S_INCREMENTSHOPBUY();
            msg.nType = buyMallGoods.type;
            msg.posindex = buyMallGoods.posindex;
            msg.unAmount = (uint)Curnum;
            msg.dwIndex = buyMallGoods.index;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else if (type == 3)
        {
            MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();
            msg.posindex = buyShopGoods.posindex;
            msg.dwIdx = buyShopGoods.index;
            msg.nNpcID = ShopType;
            msg.unAmount = (uint)Curnum;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        Hide();
    }
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            // OK sends a shop purchase built from buyShopGoods and Curnum. Any reply closes the
            // window.
            case EBtnType.OK:
                MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();
                msg.posindex = buyShopGoods.posindex;
                msg.dwIdx = buyShopGoods.index;
                msg.nNpcID = ShopType;
                msg.unAmount = (uint)Curnum;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                break;
            case EBtnType.Cancel:
                break;
        }
        Hide();
    }
}
