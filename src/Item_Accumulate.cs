/*
 * Shows one cumulative-recharge reward row: the goods, the progress toward the recharge amount
 * needed and a claim button. Show picks one of three states from the player's total and a per-row
 * flag read from player data: reachable and unclaimed, already claimed, or not yet reached. A
 * click on the enabled button sends a claim request, and RewardIsGet switches the row to claimed
 * once the owning window is told.
 */
using UnityEngine;
using LZMSG;

public class Item_Accumulate : UIController {
    private bool bInit = false;
    private UILabel labName;
    private UILabel labProcess;
    private int goodsIndex;
    private UISlicedSprite sprIcon;
    private UISlicedSprite sprQuanity;
    private GameObject objGet;
    private UILabel labNum;
    private GameObject objBtn;
    private GameObject objGoods;
    private GameObject sprGet;
    private GameObject sprGrey;

    /// <summary>
    /// True only in the reached-but-unclaimed state, and it gates the claim request.
    /// </summary>
    private bool canGet = false;
    private int itemID;
    void InitCompent()
    {
        if (bInit)
            return;

        bInit = true;
        objBtn = transform.FindChild("Btn_Get").gameObject;
        objGet = transform.FindChild("sprGet").gameObject;
        objGoods = transform.FindChild("Goods").gameObject;

        labName = transform.FindChild("LabelName").GetComponent<UILabel>();
        labProcess = transform.FindChild("LabelProcess").GetComponent<UILabel>();
        sprIcon = objGoods.transform.FindChild("icon").GetComponent<UISlicedSprite>();
        sprQuanity = objGoods.transform.FindChild("quanity").GetComponent<UISlicedSprite>();
        labNum = objGoods.transform.FindChild("LabelNum").GetComponent<UILabel>();

        sprGet = objBtn.transform.FindChild("Bg").gameObject;
        sprGrey = objBtn.transform.FindChild("Bg2").gameObject;
    }

    public override void OnUIEvent(string name,EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Get":
                {
                    // A click on the greyed button does nothing, and the row stays as it is until
                    // RewardIsGet.
                    if (canGet)
                    {
                        MSGC2S_PRE_GETCUMURECHARGEREWARD msg = new MSGC2S_PRE_GETCUMURECHARGEREWARD();
                        msg.nID = itemID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                }
                break; 
        }
    }
    public void RewardIsGet()
    {
        canGet = false;
        objBtn.SetActive(false);
        objGet.SetActive(true);
    }
	public void Show(AccumulateInfo info ,int myNum)
    {
        InitCompent();
        itemID = info.nID;
        GoodsData goodsInfo = UnitySingleton<GoodsManager>.Instance.GetGoods((int)info.nGoodsIndex);
        goodsIndex = (int)info.nGoodsIndex;
        labName.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(110403), info.nNeedRecharge.ToString());
        // A missing goods entry hides only the goods node; the text and the button still follow
        // the progress rules below.
        if (goodsInfo == null )
        {
            objGoods.SetActive(false);
        }
        else
        {
            objGoods.SetActive(true);
            // A count of 1 shows no number.
            if (info.nGoodsCount > 1)
            {
                labNum.text = info.nGoodsCount.ToString();
            }
            else
            {
                labNum.text = string.Empty;
            }
            sprIcon.spriteName = goodsInfo.IconName;
            if (goodsInfo.Quality > 1)
            {
                sprQuanity.enabled = true;
                sprQuanity.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsInfo.Quality);
            }
            else
            {
                sprQuanity.enabled = false;
            }
			gameObject.SetActive(true);
        }
        // A value below 1 under the row's szAtcode key means the reward has not been claimed.
        int getValue = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(info.szAtcode);
		// Reaching the target caps the progress text at the target: 800 against 500 reads
		// "500/500", while 320 against 500 reads "320/500" with the greyed button.
		if (myNum >= info.nNeedRecharge)
		{
            labProcess.text = info.nNeedRecharge.ToString() + "/" + info.nNeedRecharge.ToString();
            if (getValue < 1)
            {
                objBtn.SetActive(true);
                objGet.SetActive(false);
                canGet = true;
                sprGet.SetActive(true);
                sprGrey.SetActive(false);
            }
            else
            {
                canGet = false;
                objBtn.SetActive(false);
                objGet.SetActive(true);
            }
		}
		else
		{
            objBtn.SetActive(true);
            objGet.SetActive(false);
            labProcess.text = myNum.ToString() + "/" + info.nNeedRecharge.ToString();
            canGet = false;
            sprGet.SetActive(false);
            sprGrey.SetActive(true);
		}
    }
}
