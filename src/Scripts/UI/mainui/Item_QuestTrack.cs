/*
 * Pooled quest-tracking row with a check mark, a tip label and an optional goods button. Init
 * fills it either as a plain quest name or as a tip with goods. With goods the label narrows from
 * 300 to 236 to leave room for the icon, and goodsIndex records the item. Any UI event on the row
 * then asks the server to use one of that item, but only while the player still holds it.
 */
using System.Text;
using UnityEngine;

public class Item_QuestTrack : UIController
{
    public UILabel labTip;
    private GameObject check;
    private bool bInit;
    public int goodsIndex = 0;
    UISprite sprGoods;
    GameObject objGoods;

    public void SetCheck(bool bchek)
    {
        InitCompent();
        check.SetActive(bchek);
    }

    void InitCompent()
    {
        if (!bInit)
        {
             check = transform.FindChild("bg_check").gameObject;
             labTip = transform.FindChild("Lable_Tip").GetComponent<UILabel>();
             sprGoods = transform.FindChild("Btn_Goods/spr_icon").GetComponent<UISprite>();
             objGoods = transform.FindChild("Btn_Goods").gameObject;
             bInit = true;
        }
    }

    /// <summary>
    /// SetCheck runs InitCompent, which must happen before objGoods and labTip are used. Resetting
    /// goodsIndex to 0 makes later events on the row do nothing.
    /// </summary>
    public void Init( string qName)
    {
       SetCheck(false);
       goodsIndex = 0;
       objGoods.SetActive(false);
       labTip.lineWidth = 300;
       labTip.text = qName;
    }

    public void Init(string tip, bool bcheck, GoodsData data)
    {
        InitCompent();
        goodsIndex = 0;
        if (data == null)
        {
            objGoods.SetActive(false);
            labTip.lineWidth = 300;
        }
        else
        {
            sprGoods.spriteName = data.IconName;
            sprGoods.MakePixelPerfect();
            labTip.lineWidth = 236;
            goodsIndex = data.GoodIndex;
            objGoods.SetActive(true);
        }

        labTip.text = tip;
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // A goodsIndex of 0 means the row has no goods. The event name and type are not checked,
        // so any event triggers the use.
        if (goodsIndex != 0)
        {
            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoodsbyIndex(goodsIndex);
            // The item is no longer in the player's bag, so only a tip is shown and no message is
            // sent.
            if (goods == null)
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(95005));
                return;
            }

            MSGC2S_USEGOOD msg = new MSGC2S_USEGOOD();
            msg.ucGoodPos = (byte)goods.PackegPos;
            msg.nGoodID = (int)goods.ID;
            msg.nContainerType = (int)EGOODSTYPE.TYPE_USEGOODS;
            // Each event uses exactly one item from the slot found above.
            msg.num = 1;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
    public void DestroyMe()
   {
       // Unchecks the row before it goes back to the pool, so a reused row starts unchecked.
       SetCheck(false);
       UnitySingleton<PoolManager>.Instance.BackPool("Item_QuestTrack", this.gameObject);
   }
}
