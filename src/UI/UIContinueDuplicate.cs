/*
 * Handles re-entering the current copy room. A click compares the player's strength with the
 * current map's room cost, then offers a strength purchase, shows a confirmation tip, or hands
 * type 3 rooms to Helper. The tip's OK button and confirmed message boxes send the re-enter or
 * buy-strength requests to the server. Show must run first, since it caches the tip widgets that
 * OnClick and OnUIEvent use.
 */
using System;
using UnityEngine;

public class UIContinueDuplicate : UIController
{
	private bool bInit;

	private bool isshowTip;

	private UILabel labLastS;

	private UILabel labNeedS;

	private GameObject objTip;

	/// <summary>
	/// Set as a side effect of GetRoomNeedStength and cleared by Show; OnClick reads it only after
	/// that lookup has run in the same click.
	/// </summary>
	private RoomInfo roominfo;

	public void Show()
	{
		base.gameObject.SetActive(true);
		this.Initcompent();
		this.objTip.SetActive(false);
		this.roominfo = null;
	}

	/// <summary>
	/// Linear search of the room config for the current map id. It returns 0 when nothing matches,
	/// which makes any strength enough.
	/// </summary>
	private int GetRoomNeedStength()
	{
		int result = 0;
		for (int i = 0; i < UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count; i++)
		{
			if (UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].RoomID == (long)((ulong)UnitySingleton<SceneManager>.Instance.CurMapID))
			{
				result = UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].Costpower;
				this.roominfo = UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i];
				break;
			}
		}
		return result;
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Ignored until Show has cached the widgets.
	/// </summary>
	private void OnClick()
	{
		if (!this.bInit)
		{
			return;
		}
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength < this.GetRoomNeedStength())
		{
			string scriptDataValue = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("BuyStrengthCount_Day");
			int buyCount = 0;
			// The daily purchase count is stored as a string; an empty string means nothing has
			// been bought yet.
			if (!scriptDataValue.Equals(string.Empty))
			{
				buyCount = int.Parse(scriptDataValue);
			}
			// The daily purchase limit is 4 plus the VIP bonus. With a bonus of 2 and 3 purchases,
			// 6 - 3 = 3 remain; that number goes into the offer with the VIP level, all joined by
			// spaces into one argument.
			if (buyCount >= 4 + UnitySingleton<DataManager>.Instance.GetMyVipStrengthAddNum())
			{
				UnitySingleton<UIManager>.Instance.CreateTip(false, 100269, UnitySingleton<DataManager>.Instance.GetString(100269), this);
				return;
			}
			buyCount = UnitySingleton<DataManager>.Instance.GetMyVipStrengthAddNum() + 4 - buyCount;
			string strContent = UnitySingleton<DataManager>.Instance.GetString(100270, new string[]
			{
				"10 " + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + buyCount.ToString()
			});
			UnitySingleton<UIManager>.Instance.CreateTip(false, 100270, strContent, this);
		}
		else if (UnitySingleton<SceneManager>.Instance.CurMapID == 2701u)
		{
			this.labLastS.text = UnitySingleton<DataManager>.Instance.GetString(110323, new string[]
			{
				(3 - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("jingyandd_day")).ToString()
			});
			this.labNeedS.text = UnitySingleton<DataManager>.Instance.GetString(110324);
			this.objTip.SetActive(true);
		}
		else if (this.roominfo.Roomtype != 3)
		{
			this.labLastS.text = UnitySingleton<DataManager>.Instance.GetString(110321, new string[]
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PhyStrength.ToString()
			});
			this.labNeedS.text = UnitySingleton<DataManager>.Instance.GetString(110322, new string[]
			{
				this.GetRoomNeedStength().ToString()
			});
			this.objTip.SetActive(true);
		}
		else
		{
			MySingleton<Helper>.Instance.CanEnterNightmareRoom(this.roominfo, this, false);
		}
	}

	private void Initcompent()
	{
		if (this.bInit)
		{
			return;
		}
		this.bInit = true;
		this.objTip = base.transform.FindChild("ContinueTip").gameObject;
		this.labLastS = base.transform.FindChild("ContinueTip/lastStrenth").GetComponent<UILabel>();
		this.labNeedS = base.transform.FindChild("ContinueTip/NeedStrenth").GetComponent<UILabel>();
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		if (name != null)
		{
			if (name == "btn_OK")
			{
				this.SendContinueDuplicate();
				this.objTip.SetActive(false);
				return;
			}
			if (name == "btn_Cancel")
			{
				this.objTip.SetActive(false);
				return;
			}
		}
	}

	private void SendContinueDuplicate()
	{
		MSGC2S_COPYROOM_REENTER msg = new MSGC2S_COPYROOM_REENTER();
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
	}

	public override void OnMessageBox(int index, EBtnType btnType)
	{
		// OK on 100270 or 100432 buys strength, and OK on 1999 re-enters; other indices and
		// buttons do nothing.
		if (btnType == EBtnType.OK)
		{
			if (index != 100270 && index != 100432)
			{
				if (index == 1999)
				{
					this.SendContinueDuplicate();
				}
			}
			else
			{
				MSGC2S_COPYROOM_BUY_STRENGTH msg = new MSGC2S_COPYROOM_BUY_STRENGTH();
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
			}
		}
	}
}
