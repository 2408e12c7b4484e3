/*
 * Shows one reward slot of the rank window: a holder name, the goods description, the goods icon
 * and a quality frame. ShowEmpty blanks the slot, and ShowGoods fills it from GoodsManager data;
 * both first cache the child widgets once.
 */
using UnityEngine;

public class Item_DuelRankReward : UIController
{
    private bool bInit;
    private UILabel labName;
    private UILabel labGoodsDesc;
    private uint    goodsIndex;
    private UISlicedSprite  sprGoodsIcon;
    private UISlicedSprite sprGoodsQuanity;

    private GoodsData goods;

    void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        bInit = true;
        labName = transform.FindChild("labRankName").GetComponent<UILabel>();
        labGoodsDesc = transform.FindChild("lableDesc1").GetComponent<UILabel>(); 
        sprGoodsIcon = transform.FindChild("goods/spr_Icon").GetComponent<UISlicedSprite>();
        sprGoodsQuanity = transform.FindChild("goods/Sprite_force").GetComponent<UISlicedSprite>();
    }

    public void ShowEmpty()
    {
        InitCompent();
        labName.text = string.Empty;
        labGoodsDesc.text = string.Empty;
        sprGoodsIcon.enabled = false;
        sprGoodsQuanity.enabled = false;
    }
    public void ShowGoods(uint goodsIndex,string name,uint roleID)
    {
        InitCompent();
        goods =  UnitySingleton<GoodsManager>.Instance.GetGoods((int)goodsIndex);
        // An unknown goods index leaves the slot as it was, for example still blank after
        // ShowEmpty.
        if(goods!=null)
        {
            // A role ID of 0 shows a fixed text from DataManager in place of the passed name.
            if(roleID == 0 )
                labName.text = UnitySingleton<DataManager>.Instance.GetString(110357);
            else
                labName.text = name;
            labGoodsDesc.text = UnitySingleton<DataManager>.Instance.GetString(goods.DescID);
            sprGoodsIcon.enabled = true;
            sprGoodsIcon.spriteName = goods.IconName;
            // Quality 0 means no frame; higher values take their frame sprite from GoodsManager.
            if(goods.Quality > 0)
            {
                sprGoodsQuanity.enabled = true;
                 sprGoodsQuanity.spriteName =   UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
            }
            else 
            {
                sprGoodsQuanity.enabled = false;
            }
        }
    }
}
