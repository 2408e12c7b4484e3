/*
 * Shows the daily arena reward bracket for a given rank. Show looks up widgets once, then scans
 * DataManager.AreanDayReward for entries whose min and max rank contain the rank. For a match it
 * fills gold, prestige, a range title and an optional goods item. The matched goods name is kept
 * in goodsName so that a later RewardGood click opens that item's tooltip, while Gold and Weiwang
 * clicks open tooltips for fixed goods ids.
 */
using UnityEngine;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;

public class UIAreanRule : UIController
{

    UILabel labGold;
    UILabel labPrestige;
    GameObject objReward;
    UISlicedSprite sprIcon;
    UISlicedSprite sprQuanity;
    UILabel labRewardName;
    UILabel labGnum;
    string goodsName;

    bool bInit = false;
    /// <summary>
    /// Guarded by bInit so the FindChild lookups run only once. Show calls it before touching any
    /// widget.
    /// </summary>
    void InitCompent()
    {
        if (bInit) return;
        bInit = true;
        labGold = transform.FindChild("Label_Gold").GetComponent<UILabel>();
        labPrestige = transform.FindChild("Label_Pristige").GetComponent<UILabel>();
        labRewardName = transform.FindChild("Label_ReardName").GetComponent<UILabel>();
        objReward = transform.FindChild("RewardGood").gameObject;
        sprIcon = objReward.transform.FindChild("Icon_Gold").GetComponent<UISlicedSprite>();
        labGnum = objReward.transform.FindChild("Label_Num").GetComponent<UILabel>();
        sprQuanity = objReward.transform.FindChild("Icon_level").GetComponent<UISlicedSprite>();
    }

    public  void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Dispatch is on the widget name only, so any event kind on these widgets opens a tooltip.
    /// When the goods lookup returns null, nothing is shown.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Gold":
                {
                    GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(33000);
                    if (data != null)
                    {
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
                    }
                    break;
                }
            case "Weiwang":
                {
                    GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(33042);
                    if (data != null)
                    {
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
                    }
                    break;
                }

            case "RewardGood":
                {
                    // goodsName stays empty when no bracket matched or the bracket's goods could
                    // not be found, and the click is then ignored.
                    if (!string.IsNullOrEmpty(goodsName))
                    {
                        GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsName);
                        if (data != null)
                        {
                            UnitySingleton<UIManager>.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
                        }
                    }
                    break;
                }
        }
    }
    public void Show(int myRank)
    {
        InitCompent();
        gameObject.SetActive(true);
        // Cleared on every call so that an item from an earlier rank is not reused for tooltips.
        goodsName = string.Empty;
        // The loop does not stop at the first match, so if brackets overlap the last matching one
        // wins. If none matches, the labels keep their previous text.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.AreanDayReward.Count; i++)
        {
            DayRewardpay dr = UnitySingleton<DataManager>.Instance.AreanDayReward[i];
            if (myRank >= dr.minrank && myRank <= dr.maxrank)
            {
                labGold.text = dr.gold.ToString();
                labPrestige.text = dr.weiwang.ToString();
                // A range such as 11 to 20 uses the two-number format 110405. A single-rank
                // bracket such as 1 to 1 uses 110408 with only maxrank.
                if (dr.minrank != dr.maxrank)
                {
                    labRewardName.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(110405), dr.minrank, dr.maxrank);
                }
                else {
                    labRewardName.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(110408), dr.maxrank);
                }

                if (string.IsNullOrEmpty(dr.goodname))
                {
                    objReward.SetActive(false);
                }
                else
                {
                    objReward.SetActive(true);
                    labGnum.text = string.Empty;
                    GoodsData gd = UnitySingleton<GoodsManager>.Instance.GetGoods(dr.goodname);
                    // A goods name with no matching goods data is logged and the item block
                    // hidden, so goodsName stays empty.
                    if (gd == null)
                    {
                        Debug.LogError("NOGoods  " + dr.goodname);
                        objReward.SetActive(false);

                    }
                    else
                    {
                        goodsName = dr.goodname;
                        sprIcon.spriteName = gd.IconName;
                        labGnum.text = dr.goodsNum.ToString();
                        // Quality 1 or lower hides the quality frame. Higher qualities show the
                        // icon that GoodsManager returns for that level.
                        if (gd.Quality > 1)
                        {
                            sprQuanity.enabled = true;
                            sprQuanity.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(gd.Quality);

                        }
                        else
                        {
                            sprQuanity.enabled = false;
                        }
                    }
                }
            }

        }
    }
}
