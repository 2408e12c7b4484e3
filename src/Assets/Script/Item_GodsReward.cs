/*
 * Fills one reward row for a level from a GodsReward record: the level number, exp and lilian
 * amounts, and up to five goods slots. InitData finds the child widgets once through InitCompent
 * and hides every slot. It then turns on one slot per goods entry and asks the grid to lay them
 * out again.
 */
using UnityEngine;
using Message;

public class Item_GodsReward : MonoBehaviour
{
    bool bInit = false;
    UILabel labName;//层数
    UILabel labExp;
    UILabel labLife;
    UIGrid grid;//物品位置 
    /// <summary>
    /// Fixed pool of slots GoodsItem0 to GoodsItem4; InitData never shows more than this many.
    /// </summary>
    GameObject[] goods = new GameObject[5];//物品信息groups

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labName = transform.FindChild("LabelName").GetComponent<UILabel>();
        labExp = transform.FindChild("Label_exp").GetComponent<UILabel>();
        labLife = transform.FindChild("Label_lilian").GetComponent<UILabel>();
        grid = transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        for (uint i = 0; i < goods.Length; i++)
        {
            goods[i] = transform.FindChild("Goods/GoodsItem" + i).gameObject;
            goods[i].SetActive(false);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void InitData(GodsReward info)
    {
        InitCompent();
        labName.text = info.Schedule.ToString();
        labExp.text = info.Exp.ToString();
        labLife.text = info.Lilian.ToString();
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].SetActive(false);
        }
        for (int i = 0; i < info.godsGoods.Count; i++)
        {
            // A sixth entry (i == 5) is logged, and it and any later entries are dropped.
            if (i >= 5)
            {
                Helper.LogError("物品数量超过范围限制:" + i);
                break;
            }
            goods[i].SetActive(true);
            goods[i].GetComponent<UIDemonGoods>().Init(info.godsGoods[i].ID, info.godsGoods[i].Count);
        }
        grid.repositionNow = true;
    }
}
