/*
 * Window showing up to three drug goods from UIManager's ShowDrugGoods list, ordered by goods
 * index. Clicking a slot sends a hot key message with that goods index and hides the window. When
 * the list is empty, a tip is shown instead, and confirming the VIP variant of the tip sends a
 * shop-open message. InitCompent finds the slot components once, then calls the package window's
 * FindDrug on every use.
 */
using UnityEngine;

public class UIDrugList : UIWindow
{
    /// <summary>
    /// Set after the slots are found, so the child search runs only once.
    /// </summary>
    private bool bInit = false;
    /// <summary>
    /// Tracks visibility so that DeletDrugList redraws only an open window.
    /// </summary>
    private bool bShow = false;
    Item_PackageBox[] drugitem = new Item_PackageBox[3];

    private void InitCompent()
    {
        if (bInit == false)
        {
            for (int i = 0; i < 3;i++ )
            {
                  // Children must be named goods0 to goods2, and _OnClik parses those same names
                  // back into list indices.
                  drugitem[i] = transform.FindChild("goods"+i.ToString()).GetComponent<Item_PackageBox>();
            }
            bInit = true;
        }

        UnitySingleton<UIManager>.Instance.GetUIPapkage().FindDrug();
    }

    private void InitData()
    {
        InitCompent();
        int showNum=0;
        // The list is sorted in place, so its order is the display order and slot numbers index
        // into it directly.
        UnitySingleton<UIManager>.Instance.ShowDrugGoods.Sort(ComperPackegPos);

        // Every slot is reset and hidden first, so slots past the end of the list stay hidden.
        for (int j = 0;  j< 3; j++)
        {
            drugitem[j].InitCommpent();
            drugitem[j].gameObject.SetActive(false);

        }

        for (int i = 0; i < UnitySingleton<UIManager>.Instance.ShowDrugGoods.Count; i++)
        {
            // showNum caps the display at three: with five goods, entries 0-2 fill the slots and
            // the loop breaks at the fourth.
            showNum++;
            if (showNum > 3)
            {
                break;
            }
            drugitem[i].SetData(UnitySingleton<UIManager>.Instance.ShowDrugGoods[i]);
            drugitem[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Orders goods by the GoodIndex of their GoodsData, ascending.
    /// </summary>
    private int ComperPackegPos(Goods a, Goods b)
    {
        GoodsData goodItemA = UnitySingleton<GoodsManager>.Instance.GetGoods(a.OrgName);
        GoodsData goodItemB = UnitySingleton<GoodsManager>.Instance.GetGoods(b.OrgName);
        return goodItemA.GoodIndex < goodItemB.GoodIndex ? -1 : 1;
    }

    public override void Show()
    {
        bShow = true;
        // InitData runs before base.Show, so the slots are filled by the time the window appears.
        InitData();                                                 
        base.Show();
    }

    public void ShowUIDrugList()
    {
        // A main player at level 6 or below gets neither the window nor a tip.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel <= 6)
            return;
        InitCompent();
        // InitCompent, and with it FindDrug, runs before the list count is checked.
        if (UnitySingleton<UIManager>.Instance.ShowDrugGoods.Count != 0)
        {
            Show();
        }
        else
        {
            // Non-VIP players get tip 160148. VIP players get tip 160149 with their VIP level in
            // the text, and only that tip leads to the shop in OnMessageBox.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel == 0)
            {
                UnitySingleton<UIManager>.Instance.CreateTip(false, 160148, UnitySingleton<DataManager>.Instance.GetString(160148), this);
            }
            else
            {
                UnitySingleton<UIManager>.Instance.CreateTip(false, 160149, UnitySingleton<DataManager>.Instance.GetString(160149, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString()), this);
            }
                
        }
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                // Only OK on the VIP tip sends the shop-open message; other tips and buttons do
                // nothing.
                if (index == 160149)
                {
                    MSGC2S_SHOPOPEN shop = new MSGC2S_SHOPOPEN();
                    shop.nNpcID = 0;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(shop));
                }
                break;
        }
    }

    public override void Hide()
    {
        bShow = false;
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            // Btn_Click equals OnClick, so every click event arrives here.
            case EUIEvent.Btn_Click:
                _OnClik(name);
                break;
            default:
                break;
        }
    }

    private void _OnClik(string name)
    {
        if(name.StartsWith("goods"))
        {
            // A bare "goods" name is ignored and leaves the window open.
            if (name.Replace("goods", string.Empty).Equals(string.Empty))
            {
                return;
            }
            // The name goods1 gives list index 1, which lines up because the slots were filled
            // from the sorted list in order.
            int index = int.Parse(name.Replace("goods", string.Empty));
            if (UnitySingleton<UIManager>.Instance.ShowDrugGoods[index] != null)
            {
                GoodsData goodItem = UnitySingleton<GoodsManager>.Instance.GetGoods(UnitySingleton<UIManager>.Instance.ShowDrugGoods[index].OrgName);
                if (goodItem != null)
                {
                    MSGC2S_SETHOTKEY hot = new MSGC2S_SETHOTKEY();
                    hot.ucIndex = 18;
                    hot.unKeyVal =(uint)goodItem.GoodIndex;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(hot));
                }
            }
            // The window hides after any goods slot click, even when no message was sent.
            Hide();
        }
    }

    /// <summary>
    /// Hides the window whenever an OnClick message reaches this component.
    /// </summary>
    void OnClick()
    {
        Hide();
    }

    /// <summary>
    /// Redraws the slots after the list changes, but only when the window is open; a hidden window
    /// picks up the change on its next Show.
    /// </summary>
    public void DeletDrugList()
    {
        if(bShow)
        {
            InitData();
        }
    }
}
