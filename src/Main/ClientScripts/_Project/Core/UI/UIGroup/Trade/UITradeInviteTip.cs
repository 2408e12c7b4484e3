/*
 * Shows a pop-up for the first pending family invitation in DataManager's waitInviteInfos list and
 * sends the player's accept or decline to the server. Show opens it on entry 0, and each answer
 * removes that entry and then shows the next one or hides the panel, so each button press uses up
 * one invitation.
 */
using UnityEngine;

public class UITradeInviteTip : UIController {

	int tradeID;
	int inviteID = 0;

	UILabel labTip;

	bool bInit = false;
	void InitCompent()
	{
		if(bInit)
			return;
		bInit = true;

		labTip = transform.Find("Tips_Word/Label_Tips").GetComponent<UILabel>();
	}

	public void Show()
	{
		if(UnitySingleton<DataManager>.Instance.waitInviteInfos.Count < 1)
			return;
		
		gameObject.SetActive(true);
		_SetData(UnitySingleton<DataManager>.Instance.waitInviteInfos[0]);
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch(name)
		{
		case "btn_OK":
			// ucAgreed is 1 from btn_OK and 0 from btn_Cancel.
			SendOK(1);
			break;
		case "btn_Cancel":
			SendOK(0);
			break;
		}
	}

	void SendOK(byte type)
	{
		MSGC2S_FAMILY_ANSWER msgAns = new MSGC2S_FAMILY_ANSWER();
		msgAns.familyid = tradeID;
		msgAns.inviterid = inviteID;
		msgAns.ucAgreed = type;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgAns));

		// The ids were copied from entry 0 by _SetData, so the message sent matches the entry
		// removed here.
		if(UnitySingleton<DataManager>.Instance.waitInviteInfos.Count > 0)
			UnitySingleton<DataManager>.Instance.waitInviteInfos.RemoveAt(0);

		if(UnitySingleton<DataManager>.Instance.waitInviteInfos.Count > 0)
			_SetData(UnitySingleton<DataManager>.Instance.waitInviteInfos[0]);
		else
			gameObject.SetActive(false);
	}

	void _SetData(MSGS2C_FAMILY_INVITE2JOINFAMILY info)
	{
		InitCompent();
		tradeID = info.familyid;
		inviteID = info.inviterid;
		// Template 110239 has its $1$, $2$ and $3$ placeholders filled with the family name, rank
		// and level.
		string str = UnitySingleton<DataManager>.Instance.GetString(110239);
		str = str.Replace("$1$",info.familyname);
		str = str.Replace("$2$",info.familyRank.ToString());
		str = str.Replace("$3$",info.familyLevel.ToString());
		labTip.text = str;
	}
}
