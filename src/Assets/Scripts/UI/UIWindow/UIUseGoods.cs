/*
 * One quantity dialog serves several actions, chosen by type: 1 uses an item, 2 and 3 buy mall or
 * shop goods, 4 and 5 move goods into or out of storage, and 6 and 7 add or remove pet runes. Each
 * Show method sets type, the goods and MaxNum, and seeds the input. Update parses the input into
 * Curnum every frame and clamps it, and the add and cut buttons step it. OK calls BtnOk, which
 * acts or sends the message for that type. Mall purchases first pass through a confirmation box
 * handled by OnMessageBox. Hiding this dialog also hides the parent goods-tips window.
 */
using System;
using System.Text;
using UnityEngine;

public class UIUseGoods : UIWindow
{
    private UIInput InNum;
    private Goods useGoods;
    private MallGoods buyMallGoods;
    private ShopGoods buyShopGoods;
    /// <summary>
    /// Sent as the NPC id in shop purchases (type 3).
    /// </summary>
    private int ShopType = 1;
    /// <summary>
    /// Upper bound for the input; Update resets input that is out of range or not a number to this
    /// value.
    /// </summary>
    private int MaxNum;
    /// <summary>
    /// Parsed from the input by Update on every frame. Btn_add, Btn_cut, BtnOk and OnMessageBox
    /// read it.
    /// </summary>
    private int Curnum;

    //对话框的类型 0 =拆分， 1= 物品使用
    private int type;

    private UILabel Desclabel;

    private GameObject PriceObj;
    private UILabel pricelabel;
    private UISlicedSprite priceIcon;
    private bool bInit;

    public override void Show()
    {
        Vector3 parentpos = this.transform.parent.localPosition;
        // Sets local x to the negative of the parent's local x, so the two offsets cancel along x.
        this.transform.localPosition = new Vector3(-parentpos.x, transform.localPosition.y, transform.localPosition.z);
        // Widget lookups run only once; PriceObj is hidden on every show.
        if (!bInit)
        {
            bInit = true;
            InNum = transform.FindChild("Input").GetComponent<UIInput>();
            Desclabel = transform.FindChild("label").GetComponent<UILabel>();
            PriceObj = transform.FindChild("price").gameObject;
            pricelabel = PriceObj.transform.FindChild("pricelabel").GetComponent<UILabel>();
            priceIcon = PriceObj.transform.FindChild("priceIcon").GetComponent<UISlicedSprite>();
        }
        PriceObj.SetActive(false);
        base.Show();
    }
    /// <summary>
    /// 显示物品使用
    /// </summary>
    /// <param name="goods"></param>
    public void ShowUse(Goods goods)
    {
        type = 1;
        GoodsData gaddata = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        // An item with a cooldown addon, a stack of five or fewer, or a Batch of 0 is used one at
        // a time immediately, with no dialog.
        if(goods.GetAddon(EGOODS_ADDON_PRO.EGAP_COOLDOWN) != null || goods.Amount <= 5 || gaddata.Batch == 0)
        {
            //直接拿起饮用
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseGoods(goods, 1,true);
            transform.parent.transform.GetComponent<UIGoodsTips>().Hide();
        }
        else
        {
            Show();

            // MaxNum becomes the number of items needed to refill the missing HP or MP. Addons are
            // checked in this order: flat HP, flat MP, percent HP, percent MP.
            if(goods.Amount > 5)
            {
                AddonInfo ainfo = null;
                ainfo = goods.GetAddon(EGOODS_ADDON_PRO.EGAP_RESTORE_HP_VALUE_ADD);
                if (ainfo != null)
                {
                    // Example: MaxHP 1000, Hp 650 and value1 100 give ceil(350 / 100) = 4 items.
                    int maxValue = (int)(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxHP) - (int)(UnitySingleton<PlayerManager>.Instance.GetMainPlayer()).Hp;
                    if(maxValue == 0)
                    {
                        // ShowTips hides this dialog, and that also hides the parent tips.
                        ShowTips(130003);//已满值生命，不能再使用
                        return;
                    }
                    MaxNum = Mathf.CeilToInt(1.0f*maxValue/ainfo.value1);                   
                }
                else
                {
                    ainfo = goods.GetAddon(EGOODS_ADDON_PRO.EGAP_RESTORE_MP_VALUE_ADD);
                    if (ainfo != null)
                    {
                        int maxValue = (int)(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxMP) - (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().wMp;
                        if (maxValue == 0)
                        {
                            ShowTips(130004);//已满值魔法，不能再使用
                            return;
                        }
                        MaxNum = Mathf.CeilToInt(1.0f * maxValue / ainfo.value1);                        
                    }
                    else
                    {
                        ainfo = goods.GetAddon(EGOODS_ADDON_PRO.EGAP_RESTORE_HP_PROP_ADD);
                        if(ainfo != null)
                        {
                            int maxValue = (int)(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxHP) - (int)(UnitySingleton<PlayerManager>.Instance.GetMainPlayer()).Hp;
                            if (maxValue == 0)
                            {
                                ShowTips(130003);//已满值生命，不能再使用
                                return;
                            }
                            // Here value1 is a percentage of MaxHP. For example, value1 10 on
                            // MaxHP 1000 heals 100 per item, so 250 missing gives ceil(2.5) = 3.
                            MaxNum = Mathf.CeilToInt(1.0f * maxValue / (ainfo.value1 / 100.0f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxHP));
                        }
                        else
                        {
                            ainfo = goods.GetAddon(EGOODS_ADDON_PRO.EGAP_RESTORE_MP_PROP_ADD);
                            if (ainfo != null)
                            {
                                int maxValue = (int)(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxMP) - (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().wMp;
                                if (maxValue == 0)
                                {
                                    ShowTips(130004);//已满值魔法，不能再使用
                                    return;
                                }
                                MaxNum = Mathf.CeilToInt(1.0f * maxValue / (ainfo.value1 / 100.0f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxMP));
                            }
                        }
                      
                    }                                      
                    
                }

                // With no restore addon, the whole stack may be used.
                if(ainfo == null)
                {
                    MaxNum = goods.Amount;
                }
                // The count never exceeds the stack size: 4 needed from a stack of 3 gives 3.
                MaxNum = Mathf.Min(MaxNum, goods.Amount);

                InNum.text = MaxNum.ToString();
                useGoods = goods;
                Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(100072);//使用物品个数
            }            
        }
    }

    private void ShowTips(int strid)
    {
        // Shows the localized message, then closes this dialog and the parent tips.
        UnitySingleton<UIManager>.Instance.ShowTip(UIController.MsgBoxType.SYSTEM_MESSAGE_BOX, UnitySingleton<DataManager>.Instance.GetString(strid));                
        Hide();
    }

    public override void Hide()
    {
        useGoods = null;
        base.Hide();
        // Requires a UIGoodsTips component on the parent, since every hide path calls it.
        transform.parent.transform.GetComponent<UIGoodsTips>().Hide();
    }
    #region UIinterface
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                Onclick(name);
                break;
        }
    }

    private void Onclick(string name)
    {
        switch (name)
        {
            case "Btn_Cancel":
                Hide();
                break;
            case "Btn_Ok":
                this.BtnOk();
                // Type 2 stays open for the purchase confirmation; OnMessageBox hides the dialog
                // after the answer.
                if (type != 2)
                {
                    Hide();
                }
                break;
            case "Btn_add":
                // Bounds use the Curnum from the last Update; the new text is parsed on the next
                // frame.
                if (Curnum < MaxNum)
                {
                    InNum.text = (Curnum + 1).ToString();
                }
                break;
            case "Btn_cut":
                if (Curnum > 1)
                {
                    InNum.text = (Curnum - 1).ToString();
                }
                break;
        }
    }
    #endregion

    void Update()
    {
        // Empty input is left alone so the user can clear the field and type. Any other text that
        // does not parse is replaced with MaxNum.
        if (InNum.text != string.Empty)
        {
            if (int.TryParse(InNum.text, out Curnum))
            {
                // Values out of range, such as 0 or MaxNum + 1, are reset to MaxNum. Curnum keeps
                // the parsed value until the next frame reads the text again.
                if (Curnum > MaxNum || Curnum <= 0)
                {
                    InNum.text = MaxNum.ToString();
                }
                // Price is the unit price times Curnum, e.g. 30 × 4 = 120. It is computed only for
                // the two purchase types.
                if (type == 2)
                {
                    pricelabel.text = (buyMallGoods.newprice * Curnum).ToString();
                }
                else if (type == 3)
                {
                    pricelabel.text = (buyShopGoods.dwPrice * Curnum).ToString();
                }
            }
            else
            {
                InNum.text = MaxNum.ToString();
            }
        }
    }

    /// <summary>
    /// 显示仓库
    /// </summary>
    /// <param name="goods"></param>
    /// <param name="_type"></param>
    public void ShowStorage(Goods goods,int _type)
    {
        Show();        
        useGoods = goods;
        type = _type;
        PriceObj.SetActive(false);
        InNum.text = goods.Amount.ToString();
        // Storage moves allow up to the whole stack.
        MaxNum = goods.Amount;
        if (type == 4)
        {
            Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(100218);//存储物品说明
        }
        else if(type == 5)
        {
            Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(100219);//取出物品说明
        }
    }

    /// <summary>
    /// 宠物超级技能使用
    /// </summary>
    /// <param name="goods"></param>
    /// <param name="_type"></param>
    public void ShowPetAddSoul(Goods goods, int _type)
    {
        Show();
        useGoods = goods;
        type = _type;
        PriceObj.SetActive(false);
        if(type == 7)
        {
            // Type 7 takes both the starting count and the limit from this goods' entry in the
            // pet's RunsList, not from the stack amount.
            InNum.text = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[goods].ToString();
            MaxNum = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[goods];


        }
        else
        {
            InNum.text = goods.Amount.ToString();
            MaxNum = goods.Amount;
        }


        if (type == 6)
        {
            Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(160398);//拿下几个宠物武器镶嵌符
        }
        else if (type == 7)
        {
            Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(100219);//取出物品说明
        }
    }

    /// <summary>
    /// 执行操作
    /// </summary>
    private void BtnOk()
    {
        
        // Every branch uses the Curnum that Update last parsed.
        if (type == 1)
        {
            
            //物品使用
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseGoods(useGoods, Curnum,true);
        }
        else if(type == 2)
        {
            //商城物品购买            
            string str = string.Empty;
            if(buyMallGoods.pricetype == 1)
            {
                // Price type 1 and 0 pick different localized wordings of the total. Any other
                // price type leaves the box text empty.
                str = UnitySingleton<DataManager>.Instance.GetString(100204, (buyMallGoods.newprice * Curnum).ToString());
            }
            else if(buyMallGoods.pricetype == 0)
            {
                str = UnitySingleton<DataManager>.Instance.GetString(100205, (buyMallGoods.newprice * Curnum).ToString());
            }
            // The purchase itself is sent from OnMessageBox when OK is pressed.
            UnitySingleton<UIManager>.Instance.CreateTip(false, UIController.MsgBoxType.MBT_OKCANCEL, str, this);
        }
        else if (type == 3)
        {
            //商店物品购买
            MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();
            msg.posindex = buyShopGoods.posindex;
            msg.dwIdx = buyShopGoods.index;
            msg.nNpcID = ShopType;
            msg.unAmount = (UInt32)Curnum;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else if (type == 4)
        {
            MSGC2S_DEPOT_IN msg = new MSGC2S_DEPOT_IN();
            // Storage requests identify the item by its goods ID, with the chosen count.
            msg.nGoodID = useGoods.ID;
            msg.ucAutoFind = 1;
            msg.nNum = Curnum;
            //存储消息
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else if(type == 5)
        {
            MSGC2S_DEPOT_OUT msg = new MSGC2S_DEPOT_OUT();
            msg.nGoodID = useGoods.ID;
            msg.ucAutoFind = 1;
            msg.bNum = Curnum;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else if(type == 6)
        {
            if (UnitySingleton<UIManager>.Instance.GetUIPet() != null)
            { 
                // Hands the chosen count to the pet window, which keeps the rune list.
                UnitySingleton<UIManager>.Instance.GetUIPet().AddRuneList(useGoods, Curnum);
                {
                    return ;
                }
            }            
        }
        else if(type == 7)
        {
            //取下
            if (UnitySingleton<UIManager>.Instance.GetUIPet() != null)
            {
                UnitySingleton<UIManager>.Instance.GetUIPet().DeletRunList(useGoods, Curnum);
                { 
                    return ;
                }
            }
        }
    }
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Any answer closes the dialog, but only OK sends the mall purchase with the current
        // Curnum. The message reads buyMallGoods, so a type 2 flow must have set it first.
        switch (btnType)
        {
            case EBtnType.OK:
                //确定购买商城物品
                MSGC2S_INCREMENTSHOPBUY msg = new MSGC2S_INCREMENTSHOPBUY();
                msg.nType = buyMallGoods.type;
                msg.posindex = buyMallGoods.posindex;
                msg.unAmount = (UInt32)Curnum;
                msg.dwIndex = buyMallGoods.index;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                break;
            case EBtnType.Cancel:
                break;
        }
        Hide();
    }
}
