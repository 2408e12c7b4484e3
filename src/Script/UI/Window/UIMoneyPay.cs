/*
 * One entry in the payment list. ShowMe caches the child widgets on first call and fills name,
 * bonus, price and icon from a MoneyPayInfo; the buy button then hands server id, amount and pay
 * id to the Android SDK bridge.
 */
using UnityEngine;

public class Item_MoneyPay : UIController
{
	 bool bInit = false;

	UILabel labName;

	UILabel labReward;

	UILabel labCost;

	UISprite sprIcon;

	UIPresentGem uiPresentGem;

	GameObject objReward;

	int moneyIndex;

    string strID = string.Empty;

	float price;

	void InitCompent()
	{
		if(bInit)
			return;
		bInit = true;
		objReward = transform.FindChild("Reward").gameObject;
		labName = transform.FindChild("LabName").GetComponent<UILabel>();
		labReward = transform.FindChild("Reward/Lab_Reward").GetComponent<UILabel>();
		labCost = transform.FindChild("LabCost").GetComponent<UILabel>();
		sprIcon = transform.FindChild("sprIcon").GetComponent<UISprite>();
	}

	public void ShowMe(MoneyPayInfo info)
	{
		InitCompent();
        strID = info.StrPayID;
		gameObject.SetActive(true);
		moneyIndex = info.ID;
		price = info.costNum;
		// A zero proportion hides the bonus row; otherwise the bonus is goodsNum times proportion
		// over 100, e.g. 300 and 10 give 30.
		if(info.rewardproportion == 0)
		{
			objReward.SetActive(false);
		}
		else
		{
			objReward.SetActive(true);
			labReward.text = UnitySingleton<DataManager>.Instance.GetString(320035,((info.goodsNum*info.rewardproportion)/100).ToString());
		}
		labName.text = UnitySingleton<DataManager>.Instance.GetString(info.NameID,info.goodsNum.ToString());
		// The displayed price comes from the SDK by pay id, while price keeps the configured cost
		// for the purchase request.
		labCost.text = SDKManager.Instance.GetDispAmount(info.StrPayID);
		sprIcon.spriteName = info.IconName;
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch(name)
		{
		case "Btn_Buy":
            UnitySingleton<UIManager>.Instance.ShowServerWait(true,1);
            // The cost is sent in hundredths, e.g. 6.0 becomes 600; rounding absorbs float error
            // such as 5.99999.
            int money = Mathf.RoundToInt(price * 100);     
            string[] strInfo = { UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString(), money.ToString(), strID, "0" };
            SDKManager.UnityToAndroid(U2SMESSAGE.pay.ToString(), SDKManager.Instance.arrToStr(strInfo));
			Helper.Log.Invoke("ServerId:" + UnitySingleton<GameApp>.Instance.CurChoseServerId + "==================pay:" + strID);
			break;
		case "Btn_Present":
			break;
		}
	}

}
