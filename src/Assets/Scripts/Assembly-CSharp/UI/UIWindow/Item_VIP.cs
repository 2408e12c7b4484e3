/*
 * Renders one reward slot in one of two ways: SetInfo(type, num) shows a fixed icon with a count,
 * and SetInfo(goods, num) shows a goods item with quality and level badges. Both overloads call
 * InitCompent first, so the child lookups happen only once. isGoods is set by whichever overload
 * ran last, and it decides whether OnClick opens the tip window for goodsindex.
 */
using UnityEngine;

public class Item_VIP : MonoBehaviour
{
    int goodsindex;
    UISlicedSprite goodsicon;
    UISlicedSprite goodslevel;
    UISprite goodslevel1;
    UILabel goodsnum;
    bool bInit = false;

    bool isGoods = false;
    void InitCompent()
    {
        if (bInit)
            return;

       
        bInit = true;
        goodsicon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        goodslevel = transform.FindChild("level").GetComponent<UISlicedSprite>();
        goodslevel1 = transform.FindChild("level2").GetComponent<UISprite>();
        goodsnum = transform.FindChild("num").GetComponent<UILabel>();

    }

    void OnClick()
    {
        if (!isGoods)
            return;

        GoodsData goods =  UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
        if (goods != null)
        {
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods, ShowType.SHOW_OTHER);
        }
    }

    public void SetInfo(int type,int num)
    {
        InitCompent();
        isGoods = false;
        goodslevel.gameObject.SetActive(false);
        goodslevel1.gameObject.SetActive(false);
        // UIVIPDetail passes 1 for a gold reward and 2 for a life-exp reward; any other type keeps
        // the icon from the previous call.
        switch (type)
        {
            case 1:
                goodsicon.spriteName = "Icon_0032";
                break;
            case 2:
                goodsicon.spriteName = "Icon_0034";
                break;
        }

        goodsnum.text = num.ToString();
    }

    public void SetInfo(GoodsData goods, int num)
    {
        InitCompent();
        isGoods = true;
        goodsindex = goods.GoodIndex;
        goodsicon.spriteName = goods.IconName;
        if (goods.Quality > 1)
        {
            goodslevel.gameObject.SetActive(true);
            goodslevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
        }
        else
        {
            goodslevel.gameObject.SetActive(false);
        }

        if (goods.UseType == 6)
        {
            goodslevel1.gameObject.SetActive(true);
            // The name is built by concatenation, so GoodLevel 1 gives "Icon_0035" and GoodLevel 5
            // gives "Icon_0039".
            goodslevel1.spriteName = "Icon_00" + (34 + goods.GoodLevel);
        }
        else
        {
            goodslevel1.gameObject.SetActive(false);
        }

        // A count of 1 or less leaves the label blank, unlike the plain overload, which always
        // prints the number.
        if (num > 1)
        {
            goodsnum.text = num.ToString();
        }
        else
        {
            goodsnum.text = string.Empty;
        }
    }
}
