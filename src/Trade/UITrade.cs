/*
 * Switches the trade screen between two child panels: the management panel and the list panel. The
 * list panel is shown with a list type, such as the family-apply list. Each time a list is shown,
 * the cached tradeInfoList is cleared and a join-list query is sent to the server. IsShow records
 * whether the screen is open, and the outside events (leaving, joining, activity) only change
 * panels while it is open.
 */
using UnityEngine;

public class UITrade : UIController
{
    private bool bInit;
    private bool IsShow = false;

    public UITradeManage tradeM;
    public UITradeList uiTrades;

    /// <summary>
    /// Calls InitCompent before returning, so outside callers get a resolved panel even before the
    /// screen has opened.
    /// </summary>
    public UITradeManage GetTradeManage()
    {
        InitCompent();
        return tradeM;
    }

    /// <summary>
    /// Does not call InitCompent, so tradeM must already be set.
    /// </summary>
    public void UpdateTradeDeedForGod()
    {
        tradeM.UpdateTradeDeedForGod();
    }
    public UITradeList GetTradeList()
    {
        InitCompent();
        return uiTrades;
    }

    void InitCompent()
    {
        if (bInit) return;
        bInit = true;
        tradeM = transform.FindChild("TradeManager").GetComponent<UITradeManage>();
        uiTrades = transform.FindChild("GoTrade").GetComponent<UITradeList>();

    }

    /// <summary>
    /// Like CreateTradeSuccess, this uses uiTrades without calling InitCompent.
    /// </summary>
    public void OpenCreate(MSGS2C_FAMILY_CREATEFAMILYQUERY creatM)
    {
        uiTrades.OpenCreate(creatM);
    }

    /// <summary>
    /// 创建成功隐藏UIList显示UIManage
    /// </summary>
    public void CreateTradeSuccess()
    {
        uiTrades.CloseCreate();
        tradeM.Show();
    }
    
    /// <summary>
    /// 显示审查待处理界面
    /// </summary>
    public void Show()
    {
        InitCompent();
        IsShow = true;
        gameObject.SetActive(true);
        // A family level of 0 sends the player to the apply list. Any other value opens the
        // management panel.
        if (PlayerManager.Instance.GetMainPlayer().myTrade.familylevel == 0)
        {
            uiTrades.Show((int)TradeListType.TLT_FAMILYAPPLY);
            // The cached list is cleared before the query is sent.
            DataManager.Instance.tradeInfoList.Clear();
            MSGC2S_QUESTJOINLIST send = new MSGC2S_QUESTJOINLIST();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
        }
        else
        {
            tradeM.Show();
        }
    }

    /// <summary>
    /// 退出家族！
    /// </summary>
    public void OutOfTrade()
    {
        if (IsShow)
        {
            tradeM.Hide();
            uiTrades.Show((int)TradeListType.TLT_FAMILYAPPLY);
            DataManager.Instance.tradeInfoList.Clear();
            MSGC2S_QUESTJOINLIST send = new MSGC2S_QUESTJOINLIST();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
        }
        
    }
    /// <summary>
    /// 显示家族活动界面
    /// </summary>
    public void ShowTradeActive()
    {
        // Opens the activity building page in the management panel, only while the screen is open.
        if (IsShow)
        {
            tradeM.ShowTradeUIByType((int)EBulidType.EBT_TRADEACTIVE);
        }
    }

    /// <summary>
    /// 进入家族隐藏申请列表，显示家族UI
    /// </summary>
    public void NewInTrade()
    {
        if (IsShow)
        {
            uiTrades.Hide();
            tradeM.Show();
        }
    }
    
    /// <summary>
    /// 显示处理界面
    /// </summary>
    /// <param name="type"></param>
    public void ShowTrade(int type)
    {
        InitCompent();
        IsShow = true;
        if (type == 0)
        {
            uiTrades.Hide();
            tradeM.Show();
        }
        else
        {
            tradeM.Hide();
            uiTrades.Show(type - 1);
            DataManager.Instance.tradeInfoList.Clear();
            MSGC2S_QUESTJOINLIST send = new MSGC2S_QUESTJOINLIST();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
        }
    }

    /// <summary>
    /// InitCompent runs first so both panels can be hidden even if the screen was never shown.
    /// </summary>
    public void Hide()
    {
        InitCompent();
        IsShow = false;
        tradeM.Hide();
        uiTrades.Hide();
        gameObject.SetActive(false);
    }
}
