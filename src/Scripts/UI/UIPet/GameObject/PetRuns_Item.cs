/*
 * Shows one goods cell: icon, quality frame, an extra level badge for one use type, and a count,
 * while keeping goodsid and goodindex readable from outside. SetData looks up the goods definition
 * by OrgName and clears the cell through ClearInfo when none is found. InitCompnet caches the
 * child widgets on first use.
 */
using UnityEngine;

public class PetRuns_Item : MonoBehaviour
{
    private bool bInit = false;
    private UISlicedSprite goodsIcon;
    private UISlicedSprite goodsLevel;
    private UISprite goodsLevel1;
    private UILabel NumLabel;

    /// <summary>
    /// goodsid and goodindex are 0 while the cell is empty.
    /// </summary>
    public uint goodsid;
    public int goodindex = 0;

    void InitCompnet()
    {
        if (!bInit)
        {
            goodsIcon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
            goodsLevel = transform.FindChild("level").GetComponent<UISlicedSprite>();
            goodsLevel1 = transform.FindChild("level1").GetComponent<UISprite>();
            NumLabel = transform.FindChild("NumLabel").GetComponent<UILabel>();
            bInit = true;
        }
    }

    public void SetData(Goods goods, int num)
    {
        InitCompnet();
        GoodsData gooddata = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        if (gooddata != null)
        {
            goodsid = goods.ID;
            goodindex = gooddata.GoodIndex;
            goodsIcon.gameObject.SetActive(true);
            goodsIcon.spriteName = gooddata.IconName;

            // Quality 1 or lower hides the frame; higher qualities take their sprite from
            // GoodsManager.
            if (gooddata.Quality <= 1)
            {
                goodsLevel.gameObject.SetActive(false);
            }
            else
            {
                goodsLevel.gameObject.SetActive(true);
                if (gooddata.Quality > 1)
                {
                    goodsLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(gooddata.Quality);
                    goodsLevel.gameObject.SetActive(true);
                }
                else
                    goodsLevel.gameObject.SetActive(false);
            }

            // Only USE_FORGETRUNE goods get the second badge, whose sprite name is built from
            // GoodLevel; for example, GoodLevel 2 gives "Icon_0036". MakePixelPerfect then sizes
            // the sprite to its native pixels.
            if (gooddata.UseType == (int)GoodsUseAccess.USE_FORGETRUNE)
            {
                goodsLevel1.gameObject.SetActive(true);
                goodsLevel1.spriteName = "Icon_00" + (34 + gooddata.GoodLevel).ToString();
                goodsLevel1.MakePixelPerfect();
            }
            else
            {
                goodsLevel1.gameObject.SetActive(false);
            }

            // A count of exactly 1 shows nothing, while any other value, including 0, is printed.
            if (num != 1)
            {
                NumLabel.text = num.ToString();
            }
            else
            {
                NumLabel.text = string.Empty;
            }
        }
        else
        {
            ClearInfo();
        }
    }
    public void ClearInfo()
    {
        InitCompnet();
        goodsid = 0;
        goodindex = 0;
        goodsIcon.gameObject.SetActive(false);
        goodsLevel.gameObject.SetActive(false);
        goodsLevel1.gameObject.SetActive(false);
        NumLabel.text = string.Empty;
    }
}
