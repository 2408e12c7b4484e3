/*
 * Fills a fixed panel of ten reward slots in one of three modes and, when its close button is
 * pressed, sends the matching claim request. Each Show method caches the slots once, records
 * showType plus the data the claim needs (a VIP level range or quest ids), sets the title and
 * button text, and activates the panel. OnUIEvent reads that state on btn_Close: mode 1 claims
 * every VIP level in the range, mode 2 claims a single or total special-quest reward, and mode 0
 * only closes.
 */
using System.Text;
using UnityEngine;

public class UIMessageGoodsTip : UIController
{
    private bool bInit = false;
    private UILabel labTipName;
    private Transform tranBox;
    /// <summary>
    /// Slot i maps to child Item_good(i+1) under Boxs; every mode shows at most these ten.
    /// </summary>
    private ItemQuestRewardGoods[] items = new ItemQuestRewardGoods[10];
    private UILabel labBtnTip;
    private int showType = 0;
    private int pVipLevel = 0;
    private int cVipLevel = 0;
    private int nID = 0;
    private int nQuest = 0;
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        tranBox = transform.FindChild("Boxs");
        // Slots are numbered from 1 in the hierarchy, so child Item_good1 goes to items[0].
        for(int i = 1;i <= 10;i++)
        {
            items[i-1] = tranBox.FindChild("Item_good"+i.ToString()).GetComponent<ItemQuestRewardGoods>();
        }
        labTipName = transform.FindChild("Lable_Title").GetComponent<UILabel>();
        labBtnTip = transform.FindChild("btn_Close/Label").GetComponent<UILabel>();
    }
    public void ShowVipGoods(int preLevel,int curLevel)
    {
        InitCompent();
        gameObject.SetActive(true);
        labBtnTip.text = UnitySingleton<DataManager>.Instance.GetString(115067);
        showType = 1;
        labTipName.text = UnitySingleton<DataManager>.Instance.GetString(110422);
        pVipLevel = preLevel;
        cVipLevel = curLevel;
        for(int i = 0;i < 10;i++)
        {
            items[i].ClearInfo();
        }
        int tmpnum = 0;
        // Each level above preLevel, up to curLevel, takes the next free slot. For example, 2 to 4
        // fills slots 0 and 1 with the rewards of levels 3 and 4. A level with no VIP data is
        // skipped without using a slot.
        for (int i = preLevel; i <= cVipLevel; i++)
        {
            if (i > preLevel)
            {
                VipItem data = UnitySingleton<DataManager>.Instance.GetVipInfoByLevel(i);
                if (data != null)
                {
                    items[tmpnum].gameObject.SetActive(true);
                    items[tmpnum].Init(data.rewardGoodsID, 1);
                    tmpnum++;
                }
            }
        }
    }

    public void ShowTip(MSGS2C_SCRIPT_GETGOODSTIP showInfo)
    {
        InitCompent();
        gameObject.SetActive(true);
        labBtnTip.text = UnitySingleton<DataManager>.Instance.GetString(110204);
        showType = 0;
        int num = showInfo.num;
        // A nonzero nTitleID picks the text-table string; zero falls back to the literal title
        // sent by the server.
        if(showInfo.nTitleID != 0)
            labTipName.text = UnitySingleton<DataManager>.Instance.GetString(showInfo.nTitleID);
        else
            labTipName.text = showInfo.szTitle;
        for (int i = 0; i < 10; i++)
        {
            // The first num slots show the sent goods and counts; the rest are cleared so items
            // from an earlier tip never remain.
            if(i < num)
            {
                items[i].gameObject.SetActive(true);
                items[i].Init(showInfo.data[i].nGoodsIndex, showInfo.data[i].nGoodsNum);
            }
            else
                items[i].ClearInfo();
        }
    }

    public void ShowTip(int id,EverQuestList goodsInfo)
    {
        InitCompent();
        gameObject.SetActive(true);
        showType = 2;
        nID = id;
        nQuest = goodsInfo.nQuestID;
        labBtnTip.text = UnitySingleton<DataManager>.Instance.GetString(115067);
        labTipName.text = UnitySingleton<DataManager>.Instance.GetString(100086);
        for (int i = 0; i < 10; i++)
        {
            // Only the first six goods entries are read. An entry with index 0 or with no
            // GoodsData clears its slot, and slots 6 to 9 are always cleared.
            if (i < 6 && goodsInfo.goods[i].nGoodsIndex != 0)
            {
                GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsInfo.goods[i].nGoodsIndex);
                if (data != null)
                {
                    items[i].gameObject.SetActive(true);
                    items[i].Init(goodsInfo.goods[i].nGoodsIndex, goodsInfo.goods[i].nGoodsNum);
                }
                else
                    items[i].ClearInfo();
            }
            else
                items[i].ClearInfo();
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (name == "btn_Close")
        {
            if(showType == 1)
            {
                // Sends one reward claim per level above pVipLevel through cVipLevel, the same
                // range ShowVipGoods listed, including levels that got no slot.
                for (int i = pVipLevel; i <= cVipLevel; i++)
                {
                    if ( i > pVipLevel)
                    {
                        MSGC2S_VIP_REWARD msg = new MSGC2S_VIP_REWARD();
                        msg.nLevelID = i;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                }
            }
            else if(showType == 2)
            {
                
                // A nonzero quest id from ShowTip claims that quest's reward; zero claims the
                // total reward for nID.
                if(nQuest != 0)
                {
                    MSGC2S_PRE_SPECIALQUEST_GETREWARD msg = new MSGC2S_PRE_SPECIALQUEST_GETREWARD();
                    msg.nID = nID;
                    msg.nQuestID = nQuest;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                else
                {
                    MSGC2S_PRE_SPECIALQUEST_GETTOTALREWARD msg = new MSGC2S_PRE_SPECIALQUEST_GETTOTALREWARD();
                    msg.nID = nID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                
            }
            // Every close also hides objRideCollider when UIManager holds one, whatever the mode.
            if(UnitySingleton<UIManager>.Instance.objRideCollider != null)
                UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
