/*
 * Opens the cumulative-recharge window. It reads the event data held by DataManager, shows the
 * player's total and the event period, and fills a grid with one pooled Item_Accumulate per
 * reward. Rows are kept by reward ID, so UpDateAccumulate can mark one as claimed later.
 * AccumulateActiveInfo holds the event data that Show reads, and its SetData fills it from the
 * server message.
 */
using UnityEngine;
using LZHOTUPDATE;
using LZMSG;
using System;
using System.Collections.Generic;
public class UIAccumulateMoney : UIWindow {
    private bool bInit = false;
    private UILabel labTime;
    private UILabel labMyNum;
    private UIGrid uiGrid;
    private int myNum;
    private Dictionary<int, Item_Accumulate> items;
    void InitCompent()
    {
        if (bInit)
            return;

        bInit = true;
        labTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
        labMyNum = transform.FindChild("Label_MyNum").GetComponent<UILabel>();
        uiGrid = transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        GameObject item = uiGrid.transform.FindChild("Item_Accumulate").gameObject;
        // The pool is created once from the grid's template row and reused when the window is
        // opened again. The template is then hidden, so only pooled copies appear.
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool("Item_accumulate"))
        {
            UnitySingleton<PoolManager>.Instance.CreatePool("Item_accumulate", item, 5, false);
        }

        item.SetActive(false);
    }

    private Item_Accumulate GetItem()
    {
        return UnitySingleton<PoolManager>.Instance.GetPool("Item_accumulate").GetObject().GetComponent<Item_Accumulate>();
    }

    public override void Show()
    {
        InitCompent();
        AccumulateActiveInfo info = UnitySingleton<DataManager>.Instance.accumulateInfo;
        items = new Dictionary<int, Item_Accumulate>();
        myNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(info.strRechargeNum);
        labMyNum.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(110401), myNum.ToString());
        // Server time is in milliseconds and the event bounds are in seconds. Outside the period,
        // a fixed string replaces the date range.
        if (info.nEndTime < UnitySingleton<GameApp>.Instance.ServerTime / 1000 || info.nStartTime > UnitySingleton<GameApp>.Instance.ServerTime / 1000)
        {
            labTime.text = UnitySingleton<DataManager>.Instance.GetString(110343);
        }
        else
        {
            labTime.text = Helper.GetUTCTimeCN(info.nStartTime) + "~" + Helper.GetUTCTimeCN(info.nEndTime);
        }
        SetItem(info);
        base.Show();
    }

    private void SetItem(AccumulateActiveInfo info)
    {
        items.Clear();
        for (int i = 0; i < info.actives.Count; i++)
        {
            Item_Accumulate tmpItem = GetItem();
            tmpItem.Show(info.actives[i], myNum);
            // Reparenting keeps world values, so the local scale and position are reset. Setting
            // repositionNow then lets the grid place the rows.
            tmpItem.transform.parent = uiGrid.transform;

            tmpItem.transform.GetComponent<UIDragObject>().target = uiGrid.transform;

            tmpItem.transform.localScale = Vector3.one;

            tmpItem.transform.localPosition = Vector3.zero;

            // If two rewards share an ID, only the last row stays in the map.
            items[info.actives[i].nID] = tmpItem;
        }
        uiGrid.repositionNow = true;
    }

    public void UpDateAccumulate(int nID)
    {
        // IDs not in the current list are ignored.
        if(items.ContainsKey(nID))
        {
            items[nID].RewardIsGet();
        }
    }

    /// <summary>
    /// Closing destroys the whole window instead of hiding it, and Unity's null check skips a
    /// window that is already destroyed.
    /// </summary>
    public override void Hide()
    {
        if (this != null)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIACCMULATE;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                {
                    Hide();
                }
                break;
            case "Btn_Charge":
                {
                    UnitySingleton<UIManager>.Instance.ShowMoneyPay();
                    Hide();
                }
                break;
        }
    }
}



public class AccumulateActiveInfo
{
    public UInt32 nStartTime;
    public UInt32 nEndTime;
    public string strRechargeNum;
    public List<AccumulateInfo> actives;

    public AccumulateActiveInfo()
    {
        nStartTime = 0;
        nEndTime = 0;
        strRechargeNum = string.Empty;
        actives = new List<AccumulateInfo>();
    }

    /// <summary>
    /// Replaces the reward list with the message entries in order. The start and end times are
    /// taken as seconds, matching how Show compares them.
    /// </summary>
    public void SetData(MSGS2C_PRE_CUMURECHARGE data)
    {
        nStartTime = data.nStartTime;
        nEndTime = data.nEndTime;
        strRechargeNum = data.szAllcode;
        actives.Clear();
        for (int i = 0; i < data.data.Length;i ++ )
        {
            actives.Add(data.data[i]);
        }
    }

    public void Clear()
    {
        nStartTime = 0;
        nEndTime = 0;
        strRechargeNum = string.Empty;
        actives.Clear();
    }
}
