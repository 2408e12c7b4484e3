/*
 * Recharge-guide offer window. OpenUI shows the window, reports success code 2 to UIManager, then
 * reads the pending ChargeMsg and fills up to three goods slots, its title text and description.
 */
using UnityEngine;
using System;

public class UIGoodsOnSale : UIWindow
{
    bool bInit = false;

    ItemQuestRewardGoods[] goodsItem = new ItemQuestRewardGoods[3];

    UILabel LableInfo;

    UILabel LableTitle;

    UILabel LableDes;

    byte Type = 0;

    MSGS2C_MISC_RECHARGEGUIDE msg;

    void InitCompent()
    {
        if (bInit)
            return;
        for (int i = 0; i < 3; ++i)
        {
            goodsItem[i] = transform.FindChild("Goods/goods" + i.ToString()).GetComponent<ItemQuestRewardGoods>();
        }
        LableInfo = transform.FindChild("LableInfo").GetComponent<UILabel>();
        LableTitle = transform.FindChild("TitleLable").GetComponent<UILabel>();
        LableDes = transform.FindChild("DescLable").GetComponent<UILabel>();
        // bInit is set last, after every lookup has run.
        bInit = true;
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
    }

    public void OpenUI()
    {
        Show();
        UnitySingleton<UIManager>.Instance.SendSuccessMsg(2);
        msg = UnitySingleton<UIManager>.Instance.ChargeMsg;
        Type = msg.type;
        int count = 0;
        for (int i = 0; i < msg.num; ++i)
        {
            goodsItem[i].Init(msg.data[i].nGoodsIndex, msg.data[i].nGoodsNum);
            count++;
        }
        // Slots from msg.num up to 3 are cleared, so a message with one item leaves slots 1 and 2
        // empty.
        for (int i = count; i < 3; ++i)
        {
            goodsItem[i].ClearInfo();
        }
        LableInfo.text = msg.szTitle;
        LableDes.text = msg.szContext;

    }

    public override void Hide()
    {
        base.Hide();
        // Type holds the offer type of the shown message and goes back to 0 once the window
        // closes.
        Type = 0;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "Btn_Buy":
                break;
        }
    }
}
