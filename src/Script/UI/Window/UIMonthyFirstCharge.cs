/*
 * Monthly first-recharge window. Show caches widgets and writes the current month's date range and
 * title; OpenUI then reports success code 1, shows the gem amount from the server message and
 * fills up to three goods slots, clearing the rest. The go-to button switches to the payment
 * window.
 */
using UnityEngine;
using System;

public class UIMonthyFirstCharge : UIWindow
{
    ItemQuestRewardGoods[] goodsItem = new ItemQuestRewardGoods[3];

    UILabel TimeLable;

    UILabel DescLable;

    UILabel TitleLable;

    bool bInit = false;

    int curMonth;

    int lastDay;

    void InitCompent()
    {
        if (bInit)
            return;
        for (int i = 0; i < 3; ++i)
        {
            goodsItem[i] = transform.FindChild("Goods/goods" + i.ToString()).GetComponent<ItemQuestRewardGoods>();
        }
        TimeLable = transform.FindChild("TimeLable").GetComponent<UILabel>();
        DescLable = transform.FindChild("DescLable").GetComponent<UILabel>();
        TitleLable = transform.FindChild("TitleLable").GetComponent<UILabel>();
        bInit = true;
    }

    void InitData()
    {
        // curMonth and lastDay come back through out parameters and drive both texts; the year
        // comes from server UTC time.
        Helper.GetCurMonthDay(out curMonth, out lastDay);
        DateTime dt = Helper.GetServerUTCTime();
        // Year, month, first day, month and last day go to the string as one space-separated
        // argument.
        TimeLable.text = UnitySingleton<DataManager>.Instance.GetString(320041, dt.Year.ToString() + " " + curMonth.ToString()+" 1 " + curMonth.ToString()+ " " + lastDay.ToString());
        TitleLable.text = UnitySingleton<DataManager>.Instance.GetString(320050, curMonth.ToString());
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
        InitData();
    }

    public void OpenUI(MSGS2C_MISC_FIRSTRECHARGE_PERMONTH msg)
    {
        // Show runs first so the widgets exist before DescLable and the slots are written.
        Show();
        UnitySingleton<UIManager>.Instance.SendSuccessMsg(1);
        DescLable.text = UnitySingleton<DataManager>.Instance.GetString(320040, msg.nGemNum.ToString());

        int count = 0;
        for (int i = 0; i < msg.num; ++i)
        {
            goodsItem[i].Init(msg.data[i].nGoodsIndex, msg.data[i].nGoodsNum);
            count++;
        }
        for (int i = count; i < 3; ++i)
        {
            goodsItem[i].ClearInfo();
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "Btn_GoTo":
                // When charging is switched off only a tip is shown; otherwise payment opens and
                // this window and the mall close.
                if (GameApp.gameShows.ChargeOff)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110344));
                    return;
                }
                UnitySingleton<UIManager>.Instance.ShowMoneyPay();
                Hide();
                UnitySingleton<UIManager>.Instance.HideUIMall();
                break;
        }
    }
}
