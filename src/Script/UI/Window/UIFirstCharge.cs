/*
 * First-recharge reward window. Show caches the child widgets once, then InitData fills the goods
 * slots and descriptions from DataManager.FirstCharge for the main player's occupation and calls
 * ChangeRewardCount with the claimed flag. ChangeRewardCount sets BClick, which decides in
 * OnUIEvent whether the buy button opens the payment window or sends the claim packet to the
 * server.
 */
using UnityEngine;
using System;

public class UIFirstCharge : UIWindow
{
    /// <summary>
    /// Slots 0-3 show general rewards with descriptions; slot 4 holds the single-entry equipment
    /// case.
    /// </summary>
    ItemQuestRewardGoods[] goodsItem = new ItemQuestRewardGoods[5];

    UILabel LableName;

    UILabel[] desclable = new UILabel[4];

    UILabel Lable;

    bool BClick = false;

    int GoodsIndex;

    bool bInit=false;
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        LableName = transform.FindChild("GoodsDesc/Lable4").GetComponent<UILabel>();
        Lable = transform.FindChild("Btn_Buy/_Lab").GetComponent<UILabel>();
        for (int i = 0; i < 5; ++i)
        {
            goodsItem[i] = transform.FindChild("Goods/goods" + i.ToString()).GetComponent<ItemQuestRewardGoods>();
        }
        for (int i = 0; i < 4; ++i)
        {
            desclable[i] = transform.FindChild("GoodsDesc/Lable" + i.ToString()).GetComponent<UILabel>();
            // Descriptions start empty so slots that InitData leaves unfilled show no text.
            desclable[i].text = string.Empty;
        }
    }

	void InitData()
    {
		Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		if(player != null)
		{
			// Only the three listed occupations get a name text; any other value leaves LableName
			// unchanged.
			switch((EOCCUPATION)player.byOccupation)
			{
			case EOCCUPATION.OC_ASSASSIN:
				LableName.text = UnitySingleton<DataManager>.Instance.GetString(160165);
				break;
			case EOCCUPATION.OC_BERSERKER:
				LableName.text = UnitySingleton<DataManager>.Instance.GetString(160164);
				break;
			case EOCCUPATION.OC_MAGE:
				LableName.text = UnitySingleton<DataManager>.Instance.GetString(160166);
				break;
			}
		}
        // With three equipment entries, one per occupation, only the entry matching the player
        // goes into slot 3 with its description; with exactly one entry it goes into slot 4 for
        // everyone, without a description.
        if (UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip.Count == 3)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip.Count; ++i)
            {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip[i].Occupation)
                {
                    goodsItem[3].Init(UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip[i].Index, UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip[i].Num);
                    desclable[3].text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip[i].DeseIndex);
                    break;
                }
            }
        }
        else if (UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip.Count == 1)
        {
            goodsItem[4].Init(UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip[0].Index, UnitySingleton<DataManager>.Instance.FirstCharge.equipgoods.equip[0].Num);
        }

        // This runs after the equipment step, so a fourth reward entry replaces whatever was put
        // in slot 3; entries past the fourth are skipped.
        if (UnitySingleton<DataManager>.Instance.FirstCharge.rewardgoods.reward.Count != 0)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.FirstCharge.rewardgoods.reward.Count; ++i)
            {
                if (i < 4)
                {
                    goodsItem[i].Init(UnitySingleton<DataManager>.Instance.FirstCharge.rewardgoods.reward[i].Index, UnitySingleton<DataManager>.Instance.FirstCharge.rewardgoods.reward[i].Num);
                    desclable[i].text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.FirstCharge.rewardgoods.reward[i].DeseIndex);
                }
            }
        }
        int GetReward = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GetFirstRechargeReward");
        ChangeRewardCount(GetReward);
    }

    /// <summary>
    /// CurNum is the claimed flag. The labels come from InitCompent, so calls before the first Show
    /// do nothing. Three outcomes: recharged and unclaimed shows the claim text and enables
    /// claiming; recharged and claimed closes the window; never recharged shows the buy text.
    /// </summary>
    public void ChangeRewardCount(int CurNum)
    {
        if(bInit)
        {
            int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("RechargeCount");
	        if(num > 0)
	        {
	            if (CurNum == 0)
	            {
		            Lable.text = UnitySingleton<DataManager>.Instance.GetString(160190);
		            BClick = true;
	            }
	            else
	            {
		            Hide();
		            BClick = false;
	            }
	        }
	        else
	        {
	            Lable.text = UnitySingleton<DataManager>.Instance.GetString(160163);
	            BClick = false;
	        }
        }
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
        // InitData writes into the widgets, so it must follow InitCompent.
        InitData();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIFIRSTCHARGE;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "Btn_Buy":
                // Without a claimable reward the button leads to payment, blocked by a tip while
                // charging is switched off.
                if (!BClick)
                {
                    if (GameApp.gameShows.ChargeOff)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110344));
                        return;
    	            }
                    Hide();
                    UnitySingleton<UIManager>.Instance.ShowMoneyPay();
                }
                else
                {
	                // The claim request carries no fields; BClick stays true until
	                // ChangeRewardCount is called again.
	                MSGC2S_MISC_GETFIRSTRECHARGEREWARD GetRewardPacket = new MSGC2S_MISC_GETFIRSTRECHARGEREWARD();
                	UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(GetRewardPacket));
	            }
                break;
        }
    }

}
