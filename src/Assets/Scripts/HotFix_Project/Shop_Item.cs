/*
 * Drives one product slot in the shop grid. It fills its labels and icons from a shop entry plus
 * the goods definition looked up by that entry's index, shows the remaining stock, and turns
 * clicks into a tips popup or a purchase. InitData does the filling and, through Show, the
 * one-time widget lookup; the owning shop window calls it again each time the slot is reused for
 * another entry. CurNum holds the stock shown, and BtnBuy uses it to refuse sold-out goods. Some
 * purchases go out at once as a buy message; others wait for a confirmation box whose OK answer
 * comes back through OnMessageBox.
 */
using UnityEngine;

public class Shop_Item : UIWindow
{

    private UILabel NameLabel;
    private UILabel LevelLabel;
    private UILabel PriceLabel;
    private UISlicedSprite GoodsIcon;
    private UISlicedSprite LevelIcon;
    private UISprite Level1Icon;
    private UISlicedSprite PriceIcon;
    private UICheckbox Check;

    /// <summary>
    /// Shop entry currently shown; the owning window compares its index to find and sync slots.
    /// </summary>
    public ShopGoods ShowGoods = null;
    GoodsData goodsdata;

    bool bInit = false;
    /// <summary>
    /// Shop id set by InitData, sent back as nNpcID in buy messages and passed to the tips and buy
    /// dialogs.
    /// </summary>
    int CurShopType = 0; //½·ÑNpC±àºÅ  0´¢±¸ÆóÒµ 1:4S µê 

    public override void Show()
    {
        InitCompent();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing until InitCompent has found the checkbox.
    /// </summary>
    public void SetBCheck(bool bCheck)
    {
        if (Check != null)
        {
            Check.isChecked = bCheck;
        }
    }

    /// <summary>
    /// Looks up the checkbox on this object and the named child widgets once; the same bInit flag
    /// also gates ShowGoodsNumLable.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        Check = transform.GetComponent<UICheckbox>();
        NameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        LevelLabel = transform.FindChild("LevelLabel").GetComponent<UILabel>();
        PriceLabel = transform.FindChild("MoneyLabel").GetComponent<UILabel>();
        GoodsIcon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        LevelIcon = transform.FindChild("level").GetComponent<UISlicedSprite>();
        Level1Icon = transform.FindChild("level1").GetComponent<UISprite>();
        PriceIcon = transform.FindChild("moneyIcon").GetComponent<UISlicedSprite>();
        NumLable = transform.FindChild("numlable").GetComponent<UILabel>();
    }

    /// <summary>
    /// When the goods id has no definition, the whole slot is hidden and nothing else is filled in,
    /// so the widgets keep their earlier contents.
    /// </summary>
    public void InitData(ShopGoods shopgoods, int ShopType)
    {
        CurShopType = ShopType;
        ShowGoods = shopgoods;
        goodsdata = GoodsManager.Instance.GetGoods((int)shopgoods.index);
        if (goodsdata != null)
        {
            Show();
            Check.isChecked = false;
            // [-] ends the NGUI color markup, so the color prefix applies to the name only.
            NameLabel.text = DataManager.Instance.GetNameColor(goodsdata.Quality) +
                  DataManager.Instance.GetString(goodsdata.TextName) + "[-]";
            if (goodsdata.LevelLimit != 0)
            {
                LevelLabel.gameObject.SetActive(false);
                LevelLabel.text = DataManager.Instance.GetString(100174) + ":" + goodsdata.LevelLimit.ToString();

            }
            else
            {
                LevelLabel.gameObject.SetActive(false);
            }
            // Price types not listed here keep whatever sprite the slot showed for its previous
            // entry.
            switch (ShowGoods.pricetype)
            {
                case (int)eGameMoney.GAME_MONEY_CASH:
                    {
                        PriceIcon.spriteName = "Icon_0070";
                    }
                    break;
                case (int)eGameMoney.GAME_MONEY_BIND_CASH:
                    {
                        PriceIcon.spriteName = "Icon_0032";
                    }
                    break;
                case (int)eGameMoney.GAME_MONEY_PRO:
                    {
                        PriceIcon.spriteName = "Icon_0085";
                    }
                    break;
                case (int)eGameMoney.GAME_MONEY_APPLY_EXCHANGE:
                    {
                        PriceIcon.spriteName = "Icon_0214";
                    }
                    break;
                case (int)eGameMoney.GAME_MONEY_GOLD:
                    {
                        PriceIcon.spriteName = "Icon_0058";
                    }
                    break;
                case 120: // ³èÎï¶Ò»»½±ÕÂ
                case 121:
                case 122:
                case 123:
                case 124:
                    {
                        PriceIcon.spriteName = "Goods_00134";
                    }
                    break;
                case (int)eGameMoney.GAME_MONEY_RANK1:
                case (int)eGameMoney.GAME_MONEY_RANK2:
                case (int)eGameMoney.GAME_MONEY_RANK3:
                case (int)eGameMoney.GAME_MONEY_RANK4:
                case (int)eGameMoney.GAME_MONEY_RANK5:
                case (int)eGameMoney.GAME_MONEY_RANK6:
                case (int)eGameMoney.GAME_MONEY_RANK7:
                case (int)eGameMoney.GAME_MONEY_RANK8:
                case (int)eGameMoney.GAME_MONEY_RANK9:
                case (int)eGameMoney.GAME_MONEY_RANK10:
                    {
                        PriceIcon.spriteName = "Icon_duihuanjuan";
                    }
                    break;
            }
            PriceLabel.text = shopgoods.dwPrice.ToString();
            // For this use type the extra icon name is built from the goods level: GoodLevel 1
            // gives "Icon_00" + 35 = "Icon_0035".
            if (goodsdata.UseType == 6)
            {
                Level1Icon.gameObject.SetActive(true);
                Level1Icon.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel).ToString();
                Level1Icon.MakePixelPerfect();
            }
            else
            {
                Level1Icon.gameObject.SetActive(false);
            }

            GoodsIcon.spriteName = goodsdata.IconName;
            // Quality 0 or 1 shows no quality frame; higher values take the icon name from
            // GoodsManager.
            if (goodsdata.Quality <= 1)
            {
                LevelIcon.gameObject.SetActive(false);

            }
            else
            {
                LevelIcon.gameObject.SetActive(true);
                LevelIcon.spriteName = GoodsManager.Instance.GetLevelIconName(goodsdata.Quality);
            }
            // The entry's stock is copied into CurNum and the count label.
            CurNum = shopgoods.dwNum;


            ShowGoodsNumLable(CurNum);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Gray marks a sold-out item; any other count shows the icon in white.
    /// </summary>
    void ShowGoodsIconColor(bool bgray)
    {
        if (bgray)
        {
            GoodsIcon.color = Color.gray;
        }
        else
        {
            GoodsIcon.color = Color.white;
        }
    }

    private UILabel NumLable;
    int CurNum = 0;

    /// <summary>
    /// Does nothing, and does not even store the count, until InitCompent has run. A positive count
    /// is shown. A count of 0 clears the text and grays the icon. A negative count clears the text
    /// but keeps the icon white.
    /// </summary>
    public void ShowGoodsNumLable(int num)
    {
        if (bInit)
        {
            CurNum = num;
            if (num > 0)
            {
                NumLable.text = num.ToString();
                ShowGoodsIconColor(false);
            }
            else if (num == 0)
            {
                NumLable.text = string.Empty;
                ShowGoodsIconColor(true);
            }
            else if (num < 0)
            {
                NumLable.text = string.Empty;
                ShowGoodsIconColor(false);

            }
        }
    }

    /// <summary>
    /// Read by the shop window to copy a slot's live count back into its goods list.
    /// </summary>
    public int CurGoodsNum()
    {
        return CurNum;
    }

    /// <summary>
    /// Clicking the icon opens the tips view for this entry with the current count; Btn_buy starts
    /// a purchase.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.EUE_BUTTON_CLICK:
                {
                    if (name.Equals("Icon"))
                    {
                        UIManager.Instance.ShowGoodsTips(ShowGoods, ShowType.SHOW_SHOP, CurShopType, false, CurNum);
                    }
                    else if (name.Equals("Btn_buy"))
                    {
                        BtnBuy();

                    }

                }
                break;
        }
    }

    /// <summary>
    /// Requires goodsdata from a successful InitData. A count above 0, or exactly -1, lets the
    /// purchase go ahead; 0 or any other negative value shows a tip instead. Type-2 goods priced in
    /// GAME_MONEY_PRO ask for confirmation first. Other type-2 goods send a one-unit buy request at
    /// once. All remaining goods go through UIManager.BuyInShop.
    /// </summary>
    void BtnBuy()
    {
        if (goodsdata.Type == 2)
        {
            if (ShowGoods.pricetype == (int)eGameMoney.GAME_MONEY_PRO)
            {
                if (CurNum > 0 || CurNum == -1)
                {
                    string str = string.Empty;

                    str = DataManager.Instance.GetString(99074, ShowGoods.dwPrice.ToString() + " " +
                        DataManager.Instance.GetNameColor(goodsdata.Quality) + DataManager.Instance.GetString(goodsdata.TextName));
                    // This window is passed as the owner of the box so the player's answer arrives
                    // in OnMessageBox.
                    UIManager.Instance.CreateTip(false, 99074, str, this);

                }
                else
                {
                    UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(160221));
                }
            }
            else
            {
                if (CurNum > 0 || CurNum == -1)
                {
                    // Buys a single unit; the position index, goods index and shop id identify the
                    // entry.
                    MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();


                    msg.posindex = ShowGoods.posindex;
                    msg.dwIdx = ShowGoods.index;
                    msg.nNpcID = CurShopType;
                    msg.unAmount = 1;

                    NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                else
                {
                    UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(160221));
                }
            }
        }
        else
        {
            if (CurNum > 0 || CurNum == -1)
            {
                UIManager.Instance.BuyInShop(ShowGoods, CurShopType);
            }
            else
            {
                UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(160221));
            }

        }
    }
    /// <summary>
    /// Answer to the confirmation raised in BtnBuy. Only OK sends the one-unit buy request, built
    /// the same way as in BtnBuy.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();


                    msg.posindex = ShowGoods.posindex;
                    msg.dwIdx = ShowGoods.index;
                    msg.nNpcID = CurShopType;
                    msg.unAmount = 1;

                    NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));

                }
                break;

            default:
                { }
                break;
        }
    }
}
