/*
 * Shows one level-up entry: name, icon and description from UpActiveInfo, plus up to three reward
 * slots. InitCompent caches the child widgets once and hides every slot. SetData fills one slot
 * per reward and clears and hides the slots left over.
 */
using System;
using UnityEngine;


/////////////////////////////////////////////////////
/// 描述: 升级进度描述组件
/////////////////////////////////////////////////////

public class LevelItem:UIWindow
{
    bool bInit = false;
    UISlicedSprite spr_Icon = null;
    UILabel lab_name = null;
    UILabel labl_desc = null;

    /// <summary>
    /// Three fixed slots; any rewards past the third are not shown.
    /// </summary>
    ItemQuestRewardGoods[] goodsItem = new ItemQuestRewardGoods[3];

    void InitCompent()
    {
        if (bInit == true)
            return;
        spr_Icon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        lab_name = transform.FindChild("Lab_Name").GetComponent<UILabel>();
        labl_desc = transform.FindChild("Lab_Desc").GetComponent<UILabel>();

        for (int i = 0; i < 3; i++)
        {
            goodsItem[i] = transform.FindChild("Goods/goods" + i.ToString()).GetComponent<ItemQuestRewardGoods>();
            goodsItem[i].gameObject.SetActive(false);
        }
        bInit = true;
    }

    public void SetData(UpActiveInfo info)
    {
        InitCompent();
        lab_name.text = UnitySingleton<DataManager>.Instance.GetString(info.nameId);
        spr_Icon.spriteName = info.IconNameStr;
        labl_desc.text = UnitySingleton<DataManager>.Instance.GetString(info.DescIndex);

        // With 2 rewards, slots 0 and 1 are filled and the second loop clears slot 2. With 5
        // rewards, slots 0 to 2 are filled, the loop breaks at 3, and the second loop starts at 5
        // and does nothing.
        if (info.rewardgoods.rewardgoodsList.Count > 0)
        {
            for (int i = 0; i < info.rewardgoods.rewardgoodsList.Count; i++)
            {
                if (i >= 3)
                    break;
                goodsItem[i].Init(info.rewardgoods.rewardgoodsList[i].Index, UnitySingleton<DataManager>.Instance.GetString(info.rewardgoods.rewardgoodsList[i].GoodIndex));
                goodsItem[i].gameObject.SetActive(true);
            }
            for (int i = info.rewardgoods.rewardgoodsList.Count; i < 3; i++)
            {
                goodsItem[i].ClearInfo();
                goodsItem[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                goodsItem[i].ClearInfo();
                goodsItem[i].gameObject.SetActive(false);
            }
        }
    }
}
