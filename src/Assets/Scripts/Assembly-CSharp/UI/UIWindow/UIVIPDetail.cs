/*
 * Shows one VIP level's page: the level number sprite, the cost, a scrollable grid of numbered
 * privilege tips, up to three reward slots, and either the receive button or the received marker.
 * SetNormalShow is the main entry, while SetMaxShow and SetNoVip fill reduced variants. Tip rows
 * come from the ITEM_VIPTIP pool that UIVip creates, and ClearTip hands them back before each
 * refill. Callers can change the button state afterwards through SetBtnIsGet and SetBtnAllHide.
 */
using UnityEngine;

public class UIVIPDetail : MonoBehaviour
{
    UISprite sprLv;

    UILabel labRewardTitle;

    UIGrid gridTip;

    GameObject objGet;
    Item_VIP[] itemRewards;

    bool bInit = false;

    bool ShowNewTip = false;
    GameObject objIsGet;

    UILabel labNeedGem;
    void InitCompent()
    {
        if (bInit)
            return;


        bInit = true;
        sprLv = transform.FindChild("sprLv").GetComponent<UISprite>();
        labNeedGem = transform.FindChild("labNeedGem").GetComponent<UILabel>();
        labRewardTitle = transform.FindChild("Label_GetTitle").GetComponent<UILabel>();
        gridTip =transform.FindChild("TipPanel/Grid").GetComponent<UIGrid>();
        objGet = transform.FindChild("BtnRecive").gameObject;
        objIsGet = transform.FindChild("Label_IsGet").gameObject;
        itemRewards = new Item_VIP[3];
        for (int i = 0; i < 3; i++)
        {
            itemRewards[i] = transform.FindChild("Rewards/RewardItem" + (i + 1)).GetComponent<Item_VIP>();
        }
    }

    void ClearTip()
    {
        // The count is read once and child 0 is always taken, so every row is handed back only if
        // BackPool moves each child out of the grid.
        int count = gridTip.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            UnitySingleton<PoolManager>.Instance.BackPool("ITEM_VIPTIP", gridTip.transform.GetChild(0).gameObject);
        }

    }

    /// <summary>
    /// true shows the received marker and hides the receive button and reward title; false does the
    /// opposite.
    /// </summary>
    public void SetBtnIsGet(bool bshow)
    {
        objGet.SetActive(!bshow);
        objIsGet.SetActive(bshow);
        labRewardTitle.gameObject.SetActive(!bshow);
    }

    public void SetBtnAllHide()
    {
        objGet.SetActive(false);
        objIsGet.SetActive(false);
    }

    public void SetNoVip(VipItem vip)
    {
        InitCompent();
        ClearTip();
        objIsGet.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            itemRewards[i].gameObject.SetActive(false);
        }

        labRewardTitle.text = UnitySingleton<DataManager>.Instance.GetString(110291);

        for (int i = 0; i < vip.GoodsList.Count; i++)
        {
            itemRewards[i].gameObject.SetActive(true);
            GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(vip.GoodsList[i].GoodsIndex);

            if (goods == null)
                Helper.LogError("没有物品ID  " + vip.GoodsList[i].GoodsIndex);
            itemRewards[i].SetInfo(goods, vip.GoodsList[i].GoodsNum);
        }
        objGet.SetActive(false);
        objIsGet.SetActive(false);
    }

    void _ShowTip(VipTips tips, bool showNew)
    {
        ClearTip();
        for (int i = 0; i < tips.Tips.Count; i++)
        {
            _addTip(tips.Tips[i], i);
        }
       
        // Tells the UIGrid to lay out the new rows again on its next update.
        gridTip.repositionNow = true;
    }

    void _addTip(VipLTip tip, int pos)
    {
        Item_VipTip item = UnitySingleton<PoolManager>.Instance.GetPool("ITEM_VIPTIP").GetObject().GetComponent<Item_VipTip>();
        item.ShowTis(tip, pos);
        UIDragObject drag = item.GetComponent<UIDragObject>();
        // Dragging any tip moves the whole grid, so the list scrolls from any row.
        drag.target = gridTip.transform;
        item.transform.parent = gridTip.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        // Each row is named from its position in the tip list.
        item.name = "itemVipTip" + Helper.IntToString(pos, 3);
        item.gameObject.SetActive(true);
        drag = null;
    }

    public void SetMaxShow(VipItem vip)
    {
        InitCompent();
        _ShowTip(vip.tips, false);
        labRewardTitle.text = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            itemRewards[i].gameObject.SetActive(false);
        }

        objGet.SetActive(false);
        objIsGet.SetActive(false);
    }
    public void SetNormalShow(VipItem vip,int showLv, bool showNew)
    {
        InitCompent();
        ShowNewTip = showNew;
        // Resets the grid's scroll position so that each page starts at its first tip.
        gridTip.transform.localPosition = new Vector3(-231.3f, 186.0f, -10);
        _ShowTip(vip.tips,showNew);
        labRewardTitle.text = UnitySingleton<DataManager>.Instance.GetString(vip.DescId);

        sprLv.spriteName = MySingleton<Helper>.Instance.GetNumToString(showLv);

        labNeedGem.text = vip.CostMoney.ToString();

        for (int i = 0; i < 3; i++)
        {
            itemRewards[i].gameObject.SetActive(false);
        }

        int itemNow = vip.GoodsList.Count;
        // Only three slots exist, so GoodsList must hold at most three entries.
        for (int i = 0; i < vip.GoodsList.Count; i++)
        {
            itemRewards[i].gameObject.SetActive(true);
            GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(vip.GoodsList[i].GoodsIndex);
           
            if (goods == null)
                Helper.LogError("没有物品ID  " + vip.GoodsList[i].GoodsIndex);
            itemRewards[i].SetInfo(goods, vip.GoodsList[i].GoodsNum);
        }

        // Free slots after the goods take gold and then life exp. With one goods entry, rewardGold
        // 500 and rewardLifeExp 200, slot 1 gets gold and slot 2 gets life exp. With two goods
        // entries, gold takes slot 2, itemNow reaches 3 and life exp is not shown.
        if (vip.GoodsList.Count < 3)
        {
            if (vip.rewardGold != 0 || vip.rewardLifeExp != 0)
            {
                if (vip.rewardGold != 0)
                {
                    itemRewards[itemNow].gameObject.SetActive(true);
                    itemRewards[itemNow].SetInfo(1, vip.rewardGold);
                    itemNow++;
                }
               if(itemNow < 3) 
               {
                   if(vip.rewardLifeExp != 0)
                   {
                       itemRewards[itemNow].gameObject.SetActive(true);
                       itemRewards[itemNow].SetInfo(2, vip.rewardLifeExp);
                   }
               }
            }
        }

        // A level above the player's hides both controls and keeps the title; UIVip._ShowVip may
        // override this state for the player's own level.
        if (showLv > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel)
        {
            objIsGet.SetActive(false);
            objGet.SetActive(false);
            labRewardTitle.gameObject.SetActive(true);
        }
        else
        {
            // An EVIP_ value of 0 shows the received marker; any other value shows the receive
            // button.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("EVIP_" + showLv.ToString()) == 0)
            {
                SetBtnIsGet(true);
            }
            else
            {
                SetBtnIsGet(false);
            }
        }
    }
}
