/*
 * Shows one day slot of the sign-in reward grid: the day number, the reward goods icon, its count
 * and quality frame, plus a mask and check mark once the day is claimed. SetRewardData fills the
 * slot and ClearData blanks it. A click opens the goods tip only while goods data is set.
 */
using UnityEngine;

public class Item_SignReward : UIWindow
{
    bool bInit;
    UISlicedSprite sprIcon;
    UISlicedSprite Goodslevel;
    UILabel labNum;
    UILabel labDay;
    GameObject objHook;
    GameObject objBg;
    GoodsData goodsdata;

    /// <summary>
    /// bInit is set only after all lookups succeed, so a failed lookup leaves it false and the next
    /// call tries again.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;
        sprIcon = transform.FindChild("spr_Icon").GetComponent<UISlicedSprite>();
        Goodslevel = transform.FindChild("Sprite_force").GetComponent<UISlicedSprite>();
        labNum = transform.FindChild("Label_Num").GetComponent<UILabel>();
        labDay = transform.FindChild("Label_Day").GetComponent<UILabel>();
        objHook = transform.FindChild("Sprite_hook").gameObject;
        objBg = transform.FindChild("zhezhao").gameObject;
        bInit = true;
    }
    public void SetRewardData(SignDayReward reward, int day, bool bget)
    {
        InitCompent();
        labDay.text = day.ToString();
        // Same effect as UpdateState(bget): true shows the mask and the check mark.
        if (!bget)
        {
            UpdateState(false);
        }
        else
        {
            UpdateState(true);
        }

        // If GetGoods returns null for the index, ClearData runs and also blanks the day label and
        // claimed state set above.
        goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods((int)reward.nGoodsIndex);

        if (goodsdata != null)
        {
            sprIcon.gameObject.SetActive(true);
            sprIcon.spriteName = goodsdata.IconName;
            string tempNum = string.Empty;
            // A count of 1 or less leaves the number empty, so a single item shows only its icon.
            if (reward.nGoodsNum > 1)
                tempNum = reward.nGoodsNum.ToString();
            else
                tempNum = string.Empty;

            labNum.text = tempNum;

            if (goodsdata.Quality > 1)
            {
                Goodslevel.gameObject.SetActive(true);
                Goodslevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
            }
            else
            {
                Goodslevel.gameObject.SetActive(false);
            }

        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// The mask and the check mark are always shown or hidden together.
    /// </summary>
    public void UpdateState(bool bshow)
    {
        objBg.SetActive(bshow);
        objHook.SetActive(bshow);
    }

    public void ClearData()
    {
        // Binds the widgets itself, so it can run before SetRewardData.
        InitCompent();
        goodsdata = null;
        sprIcon.gameObject.SetActive(false);
        Goodslevel.gameObject.SetActive(false);
        labNum.text = string.Empty;
        labDay.text = string.Empty;
        objHook.gameObject.SetActive(false);
        objBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing while goodsdata is null, for example after ClearData.
    /// </summary>
    void OnClick()
    {
        if (goodsdata != null)
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(goodsdata, ShowType.SHOW_OTHER);
    }

}
