/*
 * Lists the members taking part in the trade war in a sorted grid, using pooled item objects.
 * InitCompent turns the grid's template child into the "TradeItem" pool. Show fills the grid from
 * DataManager, and Hide sends every row back to the pool. IsShow tracks whether the list is open,
 * and UpdateTradeMember uses it to close an open list.
 */
using System.Collections.Generic;
using UnityEngine;
public class UITradeWarList : UIWindow
{

    private bool IsShow = false;
    private bool bInit;

    private UIGrid gridMember;
    private Vector3 GridPos;


    void InitCompent()
    {
        if (bInit) return;

        // The grid sorts its children by name, which is why rows get zero-padded names in
        // OpenTradeWarList.
        gridMember = transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        gridMember.sorted = true;
        GameObject tradeObj = gridMember.transform.FindChild("Item_TradeCity").gameObject;
        // The template item seeds a pool of three, then is hidden so it never shows as a row.
        UnitySingleton<PoolManager>.Instance.CreatePool("TradeItem", tradeObj, 3, false);
        tradeObj.SetActive(false);

        // Saves the grid's starting position so each refill can scroll back to it.
        GridPos = gridMember.transform.localPosition;
        bInit = true;
    }

    void OpenTradeWarList(MemberListInfo MemberInfo,int pos)
    {
        TradeItem tradeItem = UnitySingleton<PoolManager>.Instance.GetPool("TradeItem").GetObject().GetComponent<TradeItem>();
        tradeItem.SetData(MemberInfo);
        tradeItem.transform.parent = gridMember.transform;
        tradeItem.transform.localScale = Vector3.one;
        tradeItem.transform.localPosition = Vector3.zero;
        tradeItem.gameObject.SetActive(true);
		// Pads the index to two digits so name sorting follows list order. Index 3 gives
		// "Member_03_<id>" and index 12 gives "Member_12_<id>", so 03 sorts before 12.
		if (pos < 10)
		{
			tradeItem.name = "Member_0" + pos.ToString() + "_" + MemberInfo.playerID.ToString();
        }
        else
        {
            tradeItem.name = "Member_" + pos.ToString() + "_" + MemberInfo.playerID.ToString();
        }
    }

    void ShowMember()
    {
        List<MemberListInfo> MemListInfo = new List<MemberListInfo>();
        // Copies the dictionary values into a list because the dictionary itself has no order to
        // sort.
        foreach (MemberListInfo e in UnitySingleton<DataManager>.Instance.TradeWarMenber.Values)
        {
            MemListInfo.Add(e);
        }
        MemListInfo.Sort(_SortMember);

        for (int i = 0; i < MemListInfo.Count; ++i)
        {
            OpenTradeWarList(MemListInfo[i], i);
        }
        gridMember.repositionNow = true;

        //缓动 
        if (gridMember.transform.GetComponent<SpringPosition>() == null)
        {
            gridMember.transform.gameObject.AddComponent<SpringPosition>();
        }
		gridMember.transform.GetComponent<SpringPosition>().target = GridPos;
        gridMember.transform.localPosition = GridPos;
    }

    /// <summary>
    /// Sorts by job ascending, and within the same job by fight descending. Two members with job 1
    /// and fight 500 and 300 give -1, so the 500 member comes first. Every other case returns 1.
    /// </summary>
    private int _SortMember(MemberListInfo mA, MemberListInfo mB)
    {
        if (mA.job < mB.job) return -1;
        if (mA.job == mB.job)
        {
            if (mA.fight > mB.fight)
            {
                return -1;
            }
        }
        return 1;
    }
    
    

    /// <summary>
    /// Always takes child 0, so the loop ends only when BackPool takes each object out of the grid.
    /// </summary>
    void ClearTradeCityMember()
    {
        while (gridMember.transform.childCount > 0)
        {
            GameObject obj = gridMember.transform.GetChild(0).gameObject;
            obj.SetActive(false);
            UnitySingleton<PoolManager>.Instance.BackPool("TradeItem", obj);
        }
    }
    #region 扩展接口
    ///扩展UI控制接口
    public void UpdateTradeMember()
    {
        if(!IsShow)
        {
            return;
        }
        Hide();
        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(156004));
    }

    /// <summary>
    /// 扩展显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        IsShow = true;
        InitCompent();
        ShowMember();
        
    }
    /// <summary>
    /// 扩展隐藏
    /// </summary>
    public override void Hide()
    {
        // IsShow is cleared before the pooled rows are returned, and then UIManager is told which
        // window closed.
        base.Hide();
        IsShow = false;
        ClearTradeCityMember();
        UnitySingleton<UIManager>.Instance.SetJobPos((int)EUIID.TradeWar);
    }
    #endregion


    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(name)
        {
            case "Btn_Close":
                Hide();
                break;
        }
    }


    /// <summary>
    /// 查看商会战界面是否显示
    /// </summary>
    /// <returns></returns>
    public bool IsShowUI()
    {
        return IsShow;
    }
}
