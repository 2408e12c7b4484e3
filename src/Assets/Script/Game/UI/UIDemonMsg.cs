/*
 * Shows the progress of a pending match and lets the player cancel it or close the window. On Show
 * it caches its labels, finds the current room in DataManager's room config by matchRoomID, and
 * fills the labels according to the room type. It also closes the main UI. Update then keeps the
 * time label current every frame. For CurType 1 and 3 it counts down to DataManager.matchEndTime
 * and hides the window when that time is reached. For CurType 2 it counts up from matchBeginTime.
 * Match state is shared through the DataManager singleton: matchRoomID, playerNum, matchBeginTime,
 * matchEndTime and MatchType.
 */
using UnityEngine;

/// <summary>
///  匹配信息提示.
/// </summary>
public class UIMessageMatchInfo : UIWindow
{
	private UILabel labRoom;
	private UILabel labNum;
	private UILabel labTime;
	private int roomID;
	private int matchTime;
	private int matchEndTime;
	private int CurType = 1;
	UILabel TitleLabel;
	UILabel TypeNamelabel;
	UILabel _Labeltime;
	RoomInfo roominfo;
	private bool bInit;
	/// <summary>
	/// The widget lookups run only once; bInit lets later Show calls reuse the cached labels. The
	/// Frame_Tips labels are the titles that SetData swaps for each room type.
	/// </summary>
	private void InitCompent()
	{
		if (bInit) return;
		bInit = true;
		labRoom = transform.FindChild("LabelFunction/LabelRoom").GetComponent<UILabel>();
		labNum = transform.FindChild("LabelFunction/LabelNum").GetComponent<UILabel>();
		labTime = transform.FindChild("LabelFunction/LabelTime").GetComponent<UILabel>();
		 TitleLabel = transform.FindChild("Frame_Tips/TitleLabel").GetComponent<UILabel>();
		 TypeNamelabel = transform.FindChild("Frame_Tips/LabelRoom").GetComponent<UILabel>();
		 _Labeltime = transform.FindChild("Frame_Tips/LabelTime").GetComponent<UILabel>();
	}

	public override void Show()
	{
		InitCompent();
		SetData();
		UnitySingleton<UIManager>.Instance.CloseUIMain();
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (envent)
		{
			case EUIEvent.OnClick:
				_OnClick(name);
				break;
		}
	}

	public void _OnClick(string name)
	{
		switch (name)
		{

		// Sends the cancel for the room in matchRoomID, then zeroes matchBeginTime and MatchType
		// so other code sees no pending match. It also hides the demon button that SetData shows
		// for type 10 rooms.
		case "btn_Cancel":
			MSGC2S_MATCHROOM_CANCEL cancel = new MSGC2S_MATCHROOM_CANCEL();
			cancel.index = UnitySingleton<DataManager>.Instance.matchRoomID;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(cancel));
			UnitySingleton<DataManager>.Instance.matchBeginTime = 0;
			UnitySingleton<DataManager>.Instance.MatchType = 0;
			UnitySingleton<UIManager>.Instance.ShowDemonBtn(false);
			this.Hide();
			break;
		case "btn_Hide":
			this.Hide();
			break;
		}
	}

	
	
	/// <summary>
	/// Scans the whole room config for entries whose RoomID equals matchRoomID; the loop never
	/// breaks, so if IDs repeat the last match wins. roomID receives the entry's NameIndex, which
	/// is a string-table key and not the room's own ID.
	/// </summary>
	public void GetRoomID()
	{
		for(int i=0;i<UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count;i++)
		{
			if(UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].RoomID==UnitySingleton<DataManager>.Instance.matchRoomID)
			{
				roomID=UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].NameIndex;
				roominfo= UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i];
			}
		}
	}
	public void SetData()
	{
		// Cleared first so that a room found during an earlier Show is not reused.
		roominfo = null;
		GetRoomID();
		// Types below 5 and type 10 count down and show a fixed capacity of 4. Types 5 and 6 count
		// elapsed time and take their capacity from RoleNum. Any other type leaves CurType and the
		// labels as they were.
		if(roominfo.Roomtype < 5)
		{
			CurType=1;
			labRoom.text = UnitySingleton<DataManager>.Instance.GetString(roomID);
			labNum.text = UnitySingleton<DataManager>.Instance.playerNum.ToString() + " / 4";
			TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(100412);
			TypeNamelabel.text = UnitySingleton<DataManager>.Instance.GetString(150009);
			_Labeltime.text = UnitySingleton<DataManager>.Instance.GetString(110062);
		}
		else if(roominfo.Roomtype == 5 || roominfo.Roomtype == 6)
		{
			CurType=2;
			labRoom.text = UnitySingleton<DataManager>.Instance.GetString(roomID);
			labNum.text = UnitySingleton<DataManager>.Instance.playerNum.ToString() + "/" +roominfo.RoleNum.ToString();
			TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(100444);
			TypeNamelabel.text = UnitySingleton<DataManager>.Instance.GetString(100443);
			_Labeltime.text = UnitySingleton<DataManager>.Instance.GetString(100447);
		}
		else if(roominfo.Roomtype == 10)
		{
			CurType=3;
			labRoom.text = UnitySingleton<DataManager>.Instance.GetString(roomID);
			labNum.text = UnitySingleton<DataManager>.Instance.playerNum.ToString() + " / 4";
			TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(100412);
			TypeNamelabel.text = UnitySingleton<DataManager>.Instance.GetString(150009);
			_Labeltime.text = UnitySingleton<DataManager>.Instance.GetString(110062);
			UnitySingleton<UIManager>.Instance.ShowDemonBtn(true);
		}
		// Stored so that other UI can tell which kind of match is pending; the cancel button
		// resets it to 0.
		UnitySingleton<DataManager>.Instance.MatchType=CurType;
	}

	void Update()
	{
		// Countdown: matchTime still holds the previous frame's server second, so the window hides
		// on the frame after the end time is reached. Example: matchEndTime 1000 and ServerTime
		// 995000 ms give 995, and the label reads "5" followed by a localized suffix.
		if(CurType==1||CurType == 3)
		{
			matchEndTime = UnitySingleton<DataManager>.Instance.matchEndTime;
			if (matchEndTime>matchTime)
			{
				matchTime = (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
				labTime.text = (matchEndTime - matchTime).ToString() + UnitySingleton<DataManager>.Instance.GetString(100140);
			}
			else
			{
				this.Hide();
			}
		}
		else if(CurType==2)
		{
			// ServerTime and matchBeginTime are in milliseconds. Example: 130000 − 100000 = 30000,
			// which divided by 1000 shows "30" seconds waited. matchEndTime is reused here to hold
			// that elapsed value.
			matchEndTime = (int)((UnitySingleton<GameApp>.Instance.ServerTime - UnitySingleton<DataManager>.Instance.matchBeginTime)/ 1000);
			labTime.text = matchEndTime.ToString();

		}
	}
}
