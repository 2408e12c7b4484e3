/*
 * Runs the shop window with two panels. The buy panel pages a server-sent goods list through
 * sixteen reusable Shop_Item slots. The sell panel has twelve fixed slots where goods from the
 * package are collected and sold together. Open stores the goods and the shop id from the server
 * message, and InitData then fills the buy panel; OnUpdatePage refills the slots for a scroll
 * offset, and RefreshGoodsNum pushes stock changes into the visible slots. The sell panel keeps
 * its chosen goods in SellList and a running sale total in the text of SellMoneyLabel, which
 * AddSellGoods, DeleteSellGoods and UpDateGoodsNum adjust. InitCompent must run first; Open does
 * this, and every other member expects the widgets it finds.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIShop : UIWindow
{

    private GameObject ShopPanel;
    private GameObject SellPanel;
    private UIDragControl DragControl;
    private UIGrid Grid;
    private Vector3 GridPos;
    private UICheckbox ShopCheck;
    /// <summary>
    /// Shop id from the open message, sent with buy and sell requests and checked by Btn_Return.
    /// </summary>
    private int CurShopType;
    private UILabel SellMoneyLabel;
    private UISlicedSprite MoneyIcon; //¼¸±ÒÍ¼±ê
    private GameObject Check_Sell;
    private GameObject ItemObj;
    bool bInit = false;

    static Dictionary<string, int> ng;

    /// <summary>
    /// Reusable buy slots in creation order; a slot's position here is the number appended to its
    /// object name.
    /// </summary>
    private List<Shop_Item> ItemList = new List<Shop_Item>();
    /// <summary>
    /// Full goods list from the server; the slots show a window of it starting at the page offset.
    /// </summary>
    private List<ShopGoods> GoodsList = new List<ShopGoods>();

    private List<SellItem> SellList = new List<SellItem>();      //×÷ÎªÊÖ°ÑÊÖ³öÊÛÎïÆ·³öÊÛµÄ¼ÇÂ¼

    /// <summary>
    /// Number of sell slots; the panel must have children SellList/Sell_Item0 up to Sell_Item11.
    /// </summary>
    private int SellMaxNum = 12;
    private int MaxItemNum = 16;
    /// <summary>
    /// Recomputed in InitCompent as MaxItemNum / 4, which is 4 for 16 slots, and passed to
    /// DragControl.Init.
    /// </summary>
    private int PageItemNum = 4;


    int CurPanel = 1; //1:æ˜¾ç¤ºè´­ä¹°ç•Œé¢   2:æ˜¾ç¤ºå‡ºå”®ç•Œé¢


    /// <summary>
    /// Builds the widget references once. The template item is deactivated before cloning, so all
    /// 16 clones start hidden until InitData or OnUpdatePage enables the ones in use.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        ShopPanel = transform.FindChild("ShopPanel").gameObject;
        DragControl = ShopPanel.transform.FindChild("GoodsPanel").GetComponent<UIDragControl>();
        Grid = DragControl.transform.FindChild("Grid").GetComponent<UIGrid>();
        PageItemNum =  MaxItemNum/4;
        ShopCheck = transform.FindChild("Check_Buy").GetComponent<UICheckbox>();
        ItemObj = Grid.transform.FindChild("Shop_Item").gameObject;
        ItemObj.SetActive(false);
        for (int i = 0; i < MaxItemNum; i++)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(ItemObj);
            obj.name = "Shop_Item" + Helper.IntToString(i, 2);
            obj.transform.parent = Grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            // Clones are indexed by their position in ItemList, and _OnClick parses the name
            // suffix back into that index, so the two stay aligned only while every clone carries
            // Shop_Item.
            Shop_Item item = obj.GetComponent<Shop_Item>();
            if(item != null)
            {
                ItemList.Add(item);
            }
        }

        SellPanel = transform.FindChild("SellPanel").gameObject;
        for (int i = 0; i < SellMaxNum; i++)
        {
            GameObject obj1=  SellPanel.transform.Find("SellList/Sell_Item" + i.ToString()).gameObject;
            SellItem item = new SellItem();
            item.Sellgoods = null;
            item.goodsIcon = obj1.transform.FindChild("Icon").GetComponent<UISlicedSprite>();
            item.goodsLevel = obj1.transform.FindChild("level").GetComponent<UISlicedSprite>();
            item.goodsLevel1 = obj1.transform.FindChild("level1").GetComponent<UISprite>();
            item.NumLabel = obj1.transform.FindChild("NumLabel").GetComponent<UILabel>();
            SellList.Add(item);
        }

        SellMoneyLabel = SellPanel.transform.FindChild("MoneyLabel").GetComponent<UILabel>();
        MoneyIcon = SellPanel.transform.FindChild("moneyIcon").GetComponent<UISlicedSprite>();
        Check_Sell = transform.FindChild("Check_Sell").gameObject;
        // Starting position of the grid, used later as the spring target to move the list back to
        // where it began.
        GridPos = Grid.transform.localPosition;
    }
    public override void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows or hides the sell tab; ignored until the widgets exist.
    /// </summary>
    public void HideSell(bool bShow)
    {
        if (bInit)
        {
            Check_Sell.gameObject.SetActive(bShow);
        }
    }

    /// <summary>
    /// Only the first msg.num entries of msg.data are copied, replacing any previous list.
    /// </summary>
    public void Open(MSGS2C_SHOPOPEN msg)
    {
        InitCompent();
        GoodsList.Clear();
        CurShopType = msg.nNpcID;
        for (int i = 0; i < msg.num; i++)
        {
            GoodsList.Add(msg.data[i]);
        }
        ShopCheck.isChecked = true;
        InitData();
    }
    /// <summary>
    /// Switches to the buy panel and fills the slots from the start of the list. With more goods
    /// than slots, only the first 16 are shown here, and later ones appear through OnUpdatePage.
    /// </summary>
    private void InitData()
    {
        CurPanel = 1;
        SellPanel.SetActive(false);
        ShopPanel.SetActive(true);
        if (GoodsList.Count <= ItemList.Count)
        {
            for (int i = 0; i < GoodsList.Count; i++)
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].InitData(GoodsList[i],CurShopType);
                ItemList[i].SetBCheck(false);
            }
            for (int i = GoodsList.Count; i < ItemList.Count; i++)
            {
                ItemList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].InitData(GoodsList[i], CurShopType);
                ItemList[i].SetBCheck(false);
            }
        }
        // Only the first entry's price type decides which package panels (trade, feat, convert)
        // are shown, so the whole list is treated as sharing one currency.
        if (GoodsList.Count > 0)
        {
            if (GoodsList[0].pricetype == (int)eGameMoney.GAME_MONEY_PRO) //PK½±ÕÂ
            {
                UIManager.Instance.GetUIPapkage().bShowTrade(false);
                UIManager.Instance.GetUIPapkage().bShowFeat(true);
            }
            else if (GoodsList[0].pricetype == 120 || GoodsList[0].pricetype == 121 || GoodsList[0].pricetype == 122 ||
                     GoodsList[0].pricetype == 123 || GoodsList[0].pricetype == 124) //³èÎï½±ÕÂ
            {
                UIManager.Instance.GetUIPapkage().bShowConvert(GoodsList[0].pricetype);

            }
            else if (GoodsList[0].pricetype == (int)eGameMoney.GAME_MONEY_GOLD) //½ð±Ò
            {
                UIManager.Instance.GetUIPapkage().bShowTrade(true);
            }
            else if (GoodsList[0].pricetype == (int)eGameMoney.GAME_MONEY_APPLY_EXCHANGE) //ÉêÇëÊÕ¹º½±Àø
            {
                UIManager.Instance.GetUIPapkage().bShowConvert(GoodsList[0].pricetype);

            }
            else if (GoodsList[0].pricetype >= (int)eGameMoney.GAME_MONEY_RANK1 && GoodsList[0].pricetype <= (int)eGameMoney.GAME_MONEY_RANK10)
            {
                UIManager.Instance.GetUIPapkage().bShowFeat(false);
                UIManager.Instance.GetUIPapkage().bShowTrade(false);
                UIManager.Instance.GetUIPapkage().bShowConvert(GoodsList[0].pricetype);
            }
            else
            {
                UIManager.Instance.GetUIPapkage().bShowConvert(0);
                UIManager.Instance.GetUIPapkage().bShowFeat(false);
                UIManager.Instance.GetUIPapkage().bShowTrade(false);
            }
        }

        DragControl.Init(GoodsList.Count, PageItemNum, 0);

        // A SpringPosition is added on first use and aimed at the saved grid position, so
        // reopening the list moves it back to its start; repositionNow makes the grid lay out its
        // children again.
        if (Grid.transform.GetComponent<SpringPosition>() == null)
        {
            Grid.transform.gameObject.AddComponent<SpringPosition>();
        }
        Grid.transform.GetComponent<SpringPosition>().target = GridPos;
        Grid.repositionNow = true;
    }

    /// <summary>
    /// The index is the offset of the first shown entry. With 20 goods and index 4, slots 0 to 15
    /// show goods 4 to 19; with 18 goods the last two slots are hidden. Each reused slot is
    /// refilled through Shop_Item.InitData.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        for (int i = 0; i < MaxItemNum; i++)
        {
            if (i + index < GoodsList.Count)
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].InitData(GoodsList[i + index], CurShopType);
                ItemList[i].SetBCheck(false);
            }
            else
            {
                ItemList[i].gameObject.SetActive(false);
            }
        }

        DragControl.ReSetItem();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.EUE_BUTTON_CLICK:
                {
                      _OnClick(name);
                }
                break;
        }
    }
    /// <summary>
    /// Object names carry their slot index: Shop_Item names index ItemList and Sell_Item names
    /// index SellList. Clicking an empty sell slot does nothing.
    /// </summary>
    void _OnClick(string name)
    {
        if (name.IndexOf("Shop_Item") != -1)
        {
            //µã»÷ÎïÆ·
            int index = int.Parse(name.Replace("Shop_Item", string.Empty));
            ItemList[index].SetBCheck(true);
        }
        else if (name.IndexOf("Sell_Item") != -1)
        {
            int index = int.Parse(name.Replace("Sell_Item", string.Empty));
            if(SellList[index].Sellgoods != null)
            {
                DeleteSellGoods(index);
            }
        }
        else
        switch (name)
        {
            case "Check_Buy":	//Ñ¡Ôñ¹ºÂò
                {
                    // Returning to the buy panel first copies live stock counts back into
                    // GoodsList. InitData rebuilds each slot from GoodsList's dwNum and would
                    // otherwise show the counts from before the latest updates.
                    if (CurPanel != 1)
                    {
                        UIManager.Instance.GetUIPapkage().ShowInType(MenuLeftType.UISHOP);
                        ChangeItemListNum();
                        InitData();
                    }

                }
                break;
            case "Check_Sell":	//Ñ¡ÔñÊÛ³ö
                {
                    if (CurPanel != 2)
                    {
                        InitSell();
                    }

                }
                break;
            case "Btn_Sell":	//Ñ¡Ôñ¹ºÂò
                {
                    BtnSell();
                }
                break;
                case "Btn_Return":  //¹Ø±Õ
                {
                    // CurShopType picks where the player goes after closing: 0 shows the character
                    // screen, -1 the trade view, and other ids close the main UI.
                    Hide();
                    if (CurShopType == 0)
                    {
                        UIManager.Instance.ShowByType(MainMenuType.UICHARACTER);
                    }
                    else if (CurShopType == -1)
                    {
                        UIManager.Instance.ShowTrade();
                    }
                    else
                    {
                        UIManager.Instance.CloseUIMain();
                    }
                }
                break;

        }
    }
    
    /// <summary>
    /// GoodsID entries line up with sell slot positions, so empty slots leave gaps at their default
    /// value; nothing is sent when every slot is empty.
    /// </summary>
    void BtnSell()
    {
        MSGC2S_SHOPSELL msg = new MSGC2S_SHOPSELL();
        msg.nNpcID = CurShopType;
        int goodsnum = 0;
        for (int i = 0; i < SellList.Count; i++)
        {
            if (SellList[i].Sellgoods != null)
            {
               msg.GoodsID[i] = SellList[i].Sellgoods.ID;
               goodsnum++;
            }
        }
        if(goodsnum != 0)
        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }
    /// <summary>
    /// Empties every sell slot and the total without telling the package window; SellClear below
    /// does both.
    /// </summary>
    void InitSell()
    {
        CurPanel = 2;
        ShopPanel.SetActive(false);
        SellPanel.SetActive(true);
        UIManager.Instance.GetUIPapkage().ShowInType(MenuLeftType.UISELL);
        for (int i = 0; i < SellList.Count; i++)
        {
            ClearSellItem(i);
        }
        SellMoneyLabel.text = string.Empty;
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    //ÇåÀíÊÛÂôÎïÆ·
    void ClearSellItem(int index)
    {
        // An index past the last slot is ignored; otherwise the slot's goods reference and all its
        // widgets are reset.
        if (index >= SellList.Count)
        {
            return;
        }
        SellList[index].Sellgoods = null;
        SellList[index].goodsIcon.gameObject.SetActive(false);
        SellList[index].goodsLevel.gameObject.SetActive(false);
        SellList[index].goodsLevel1.gameObject.SetActive(false);
        SellList[index].NumLabel.text = string.Empty;
    }

    //¼ÓÈëÊÛÂô×÷ÎªÊÖ¹¤ÊÛÂômodel
    public bool AddSellGoods(Goods goods)
    {
        // Places the goods in the first empty slot. Returns false when all 12 slots are taken, or
        // when the goods have no definition, in which case the slot is emptied again.
        for (int i = 0; i < SellList.Count; i++)
        {
            if (SellList[i].Sellgoods == null)
            {
                SellList[i].Sellgoods = goods;
                GoodsData itemdata = GoodsManager.Instance.GetGoods(goods.OrgName);
                if (itemdata != null)
                {
                    SellList[i].goodsIcon.gameObject.SetActive(true);
                    SellList[i].goodsIcon.spriteName = itemdata.IconName;
                    if (itemdata.Quality <= 1)
                    {
                        SellList[i].goodsLevel.gameObject.SetActive(false);

                    }
                    else
                    {
                        SellList[i].goodsLevel.gameObject.SetActive(true);
                        if (itemdata.Quality > 1)
                        {
                            SellList[i].goodsLevel.spriteName = GoodsManager.Instance.GetLevelIconName(itemdata.Quality);
                            SellList[i].goodsLevel.gameObject.SetActive(true);
                        }
                        else
                        {
                            SellList[i].goodsLevel.gameObject.SetActive(false);
                        }
                    }
                    if (itemdata.UseType == 6)
                    {
                        SellList[i].goodsLevel1.gameObject.SetActive(true);
                        SellList[i].goodsLevel1.spriteName = "Icon_00" + (34 + itemdata.GoodLevel).ToString();
                        SellList[i].goodsLevel1.MakePixelPerfect();
                    }
                    else
                    {
                        SellList[i].goodsLevel1.gameObject.SetActive(false);
                    }

                    // A stack of one shows no number.
                    if (goods.Amount != 1)
                    {
                        SellList[i].NumLabel.text = goods.Amount.ToString();
                    }
                    else
                    {
                        SellList[i].NumLabel.text = string.Empty;
                    }

                    // The label text is the running sale total, with empty meaning no goods yet:
                    // adding 3 items priced 50 to a total of 100 gives 250.
                    if (SellMoneyLabel.text != string.Empty)
                    {
                        SellMoneyLabel.text =
                            (int.Parse(SellMoneyLabel.text) + goods.Amount * itemdata.Price).ToString();
                    }
                    else
                    {
                        SellMoneyLabel.text = (goods.Amount * itemdata.Price).ToString();
                    }
                    return true;
                }
                else
                {
                    SellList[i].Sellgoods = null;
                    return false;
                }
            }
        }
        return false;
    }

    //É¾³ýSell±³°üÖÐ×÷Îªsell¶ÓÁÐ
    void DeleteSellGoods(int index)
    {
        // Requires an occupied slot. Its Amount × Price is subtracted from the total, the package
        // window is told to drop the goods by ID, and the slot is cleared.
        GoodsData itemdata = GoodsManager.Instance.GetGoods(SellList[index].Sellgoods.OrgName);
        if (itemdata != null && SellMoneyLabel.text != string.Empty)
        {
            SellMoneyLabel.text = (int.Parse(SellMoneyLabel.text) - SellList[index].Sellgoods.Amount * itemdata.Price).ToString();
        }
        UIManager.Instance.GetUIPapkage().DeleteSellGoods(SellList[index].Sellgoods.ID);
        ClearSellItem(index);
    }


    /// <summary>
    /// Rebuilds the total from scratch over every occupied slot; for example, slots holding 2 × 30
    /// and 1 × 100 give 160. It also writes each slot's count, even when the count is 1.
    /// </summary>
    public void UpDateGoodsNum(uint goodsid,int num)
    {
        SellMoneyLabel.text = "0";
        for (int i = 0; i < SellList.Count;i++)
        {
            if (SellList[i].Sellgoods != null)
            {
                SellList[i].NumLabel.text = SellList[i].Sellgoods.Amount.ToString();
                GoodsData itemdata = GoodsManager.Instance.GetGoods(SellList[i].Sellgoods.OrgName);
                if (itemdata != null)
                {
                    SellMoneyLabel.text = (int.Parse(SellMoneyLabel.text) + SellList[i].Sellgoods.Amount * itemdata.Price).ToString();
                }
            }
        }
    }

    /// <summary>
    /// Only the first displayed slot whose entry has this goods index is updated; GoodsList keeps
    /// the old count until ChangeItemListNum copies it back.
    /// </summary>
    public void RefreshGoodsNum(uint goodsindex ,int num)
    {
        
        for (int i = 0; i < MaxItemNum; i++)
        {
            if (ItemList[i].ShowGoods != null && ItemList[i].ShowGoods.index == goodsindex)
            {
                ItemList[i].ShowGoodsNumLable(num);
                break;
            }
        }
    }
    /// <summary>
    /// Copies a slot's count into the entry at the same position only when the slot still shows
    /// that entry, checked by goods index. After paging, slot i shows entry i plus the offset, so
    /// such slots are skipped.
    /// </summary>
    void ChangeItemListNum()
    {
        if (GoodsList.Count <= ItemList.Count)
        {
            for (int i = 0; i < GoodsList.Count; i++)
            {
                if (ItemList[i].ShowGoods != null && GoodsList[i] != null && ItemList[i].ShowGoods.index == GoodsList[i].index
                    && GoodsList[i].dwNum != ItemList[i].CurGoodsNum())
                {
                    GoodsList[i].dwNum = ItemList[i].CurGoodsNum();
                }
            }
        }
        else
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                if (ItemList[i].ShowGoods != null && GoodsList[i] != null && ItemList[i].ShowGoods.index == GoodsList[i].index
                    && GoodsList[i].dwNum != ItemList[i].CurGoodsNum())
                {
                    GoodsList[i].dwNum = ItemList[i].CurGoodsNum();
                }
            }
        }
    }

    /// <summary>
    /// Empties all sell slots and the total, and asks the package window to clear its sell list
    /// too.
    /// </summary>
    public void SellClear()
    {
        for (int i = 0; i < SellList.Count; i++)
        {
            ClearSellItem(i);
        }
        SellMoneyLabel.text = string.Empty;
        UIManager.Instance.GetUIPapkage().ClearSellList();
    }


}
/// <summary>
/// One sell slot: the goods placed in it, null while empty, and the widgets that display it.
/// </summary>
public class SellItem
{
    public Goods Sellgoods;
  public UISlicedSprite  goodsIcon;
  public UISlicedSprite goodsLevel;   //É«²Ê
  public UISprite goodsLevel1;    //ÕâÀïÊÇÊôÐÔÖµÉ«²Ê
    public UILabel NumLabel;
}
