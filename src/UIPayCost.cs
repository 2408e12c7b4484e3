/*
 * A diamond purchase window that lists one pooled row for each pay config entry. Every Show
 * registers the row template as the pool ItemPayCost, returns the current grid rows to that pool,
 * and then takes one row per entry and parents it to the grid. Hide returns the rows to the pool
 * again.
 */
using UnityEngine;
using Games.GlobeDefine;
using Games.MainMenu;
using Games.Vip;
using table;


//钻石购买界面（运营活动界面）
public class UIPayCost : UIWindow
{
    private UIGrid grid;

    private bool bInit;

    void InitCompnet()
    {
        if (!bInit)
        {
            bInit = true;
            grid = transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        }


        // This runs on every Show, not only the first, so CreatePool is called each time with the
        // hidden template and a size of 5.
        GameObject objBuyItem = transform.FindChild("Item_MoneyPay").gameObject;
        objBuyItem.SetActive(false);
        UnitySingleton<PoolManager>.Instance.CreatePool("ItemPayCost", objBuyItem, 5, true);

    }

    void ShowBuyItem()
    {
        ClearItem();

        int leng = DataManager.Instance.moneyPayConfig.infos.Count;

        for (int i = 0; i < leng; i++)
        {
            // GetItem returns null when the pool is missing, and such entries are skipped.
            Item_MoneyPay itemPay = GetItem();

            if (itemPay != null)
            {
                itemPay.name = "ItemPay_" + Helper.IntToString(i, 2);
                itemPay.ShowMe(DataManager.Instance.moneyPayConfig.infos[i]);
                itemPay.transform.parent = grid.transform;
                itemPay.transform.localScale = Vector3.one;
                itemPay.transform.localPosition = Vector3.zero;
            }
        }

        // The grid is moved back to a fixed position before repositioning, so the list starts at
        // the top.
        grid.transform.localPosition = new Vector3(0, 165, -10);
        grid.repositionNow = true;
    }


    Item_MoneyPay GetItem()
    {
        if (PoolManager.Instance.GetPool("ItemPayCost") != null)
        {
            GameObject obj = PoolManager.Instance.GetPool("ItemPayCost").GetObject();

            return obj.GetComponent<Item_MoneyPay>();
        }
        return null;
    }

    public void ClearItem()
    {
        //回收物品
        int leng = grid.transform.childCount;
        // The count is fixed up front and child 0 is taken on each pass, so each pass expects
        // BackPool to take that row off the grid.
        for (int i = 0; i < leng; i++)
        {
            PoolManager.Instance.GetPool("ItemPayCost").BackPool(grid.transform.GetChild(0).gameObject);
        }
    }

    public override void Show()
    {
        InitCompnet();
        ShowBuyItem();
        base.Show();

       this.CanPay();
    }

    public override void Hide()
    {

        //回收角色
        ClearItem();
        base.Hide();

    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                {
                    //隐藏窗口
                    this.Hide();

                }
                break;

        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIPayMoney;
    }

    void CanPay()
    {
    }
}
