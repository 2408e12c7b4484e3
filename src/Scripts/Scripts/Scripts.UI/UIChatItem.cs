/*
 * Renders one chat message into a row. Init prepares a row in the full chat list, InitMiniChat
 * prepares a row in the main-screen mini chat, and InitSpecialData prepares a row with a clickable
 * link. Each method caches the child widgets once behind its own flag, then calls one of the two
 * SetInfo overloads. These fill the label text and, for list rows, size the row collider and place
 * an underlined name button. Clicks arrive through OnUIEvent: the name button opens a player
 * action list, and the link button either joins a room (possibly after confirmation tips handled
 * in OnMessageBox) or sends a treasure request.
 */
using System;

using UnityEngine;

/// <summary>
/// Plain data for one message. The constructor zeroes the numbers and sets empty strings, so a
/// freshly built message formats without null text. bVipLevel and bGM keep their default of zero.
/// </summary>
public class ChatInfo{
	public ChatInfo()
	{
		nSenderID = 0;
		nSenderCamp = 0;
		strSenderName = string.Empty;
		strTargetName = string.Empty;
		strData = string.Empty;
		type = ECHATTYPE.CHAT_WORLD;
		index = 0;
		typeValue = 0;
		value1 = 0;
		value2 = 0;
	}
	public byte nSenderCamp;			//阵营
	public ECHATTYPE type;					//类型
	public uint nSenderID;
	public byte bVipLevel;
	/// <summary>
	/// SetInfo reads this as bit flags: bits 4, 2 and 1 each append their own label, in that order.
	/// </summary>
	public byte bGM;				//是否GM
	public string strSenderName;
	public string strTargetName;
	public string strData;
	public int index;					//聊天列表 item的 index
	/// <summary>
	/// In this class only the value 1 and values of 30 or more change the link text and the click
	/// action.
	/// </summary>
	public int typeValue;      //聊天 类型（1组队，2招募，，50点兑换码，81频道聊天）
	public int value1;        //聊天  组队 roomindex  招募 roomindex  兑换码 品质
	public int value2;        //聊天  组队 selmode    招募  null      兑换码 兑换码index
};
public class UIChatItem : UIWindow {
	private int index = -1;//聊天信息所在的序号

	private BoxCollider boxCollider;
	private UILabel uilab;
	private bool bInit = false;
	private bool miniInit = false;
	/// <summary>
	/// Row height per label line, used to size the collider, so a 3-line message gets a
	/// 72-unit-tall collider.
	/// </summary>
	private int fontSize = 24;

	private bool sInit = false;
	private GameObject BtnLine;
	/// <summary>
	/// Sender ID passed to the player action list when the name button is clicked.
	/// </summary>
	private uint SendPlayerID;
	private UISlicedSprite campIcon;                                //阵营图标
	private UILabel Channel;
	/// <summary>
	/// The other party in the conversation: the sender for received messages, the target for
	/// messages the local player sent.
	/// </summary>
	private string Sendname = string.Empty;
	/// <summary>
	/// Set to 1 for a chat-list row and 2 for a mini chat row; only 1 gets the name button in
	/// SetInfo.
	/// </summary>
	private int Chatbyte = 1;
	/// <summary>
	/// The last message shown. SetColor and the click handlers read it, so one of the init methods
	/// must have run first.
	/// </summary>
	private ChatInfo info = null;
	private GameObject BtnLink;
	private UILabel LinkLable;
	private UILabel LinkLineLable;
	//刷新颜色
	public void SetColor(bool useSelColor)
	{
		// Redraws with setBox true, which uses the collider fetched only in Init, so this suits
		// list rows only.
		SetInfo(info,true,useSelColor);
	}
	//新的聊天信息
	public void Init(ChatInfo info,Transform parent,int count)
	{
		index = info.index;
		Chatbyte = 1;
		// Widgets are looked up once; later calls reuse the same row with new content.
		if(!bInit)
		{
			boxCollider = GetComponent<BoxCollider>();
			uilab = transform.FindChild("Data").GetComponent<UILabel>();
			BtnLine = transform.FindChild("BtnLine").gameObject;
			campIcon = transform.FindChild("CampIcon").GetComponent<UISlicedSprite>();
			Channel = transform.FindChild("Channel").GetComponent<UILabel>();
			BtnLink = transform.FindChild("Btn_Link").gameObject;
			LinkLable = BtnLink.transform.FindChild("lable1").GetComponent<UILabel>();
			LinkLineLable = BtnLink.transform.FindChild("lable2").GetComponent<UILabel>();
			bInit = true;
		}
		gameObject.SetActive(true);
		// A count of 5 gives the object name "05".
		gameObject.name = string.Format("{0:00}",count);
		if(null != parent)
		{
			transform.parent = parent;
			// Resets the row to the parent's origin; callers move it later with SetPos.
			this.transform.localPosition = new Vector3(0.0f,0.0f,-20.0f);
			this.transform.localScale = Vector3.one;
		}
		// Restores the normal widgets and clears link and underline text left by an earlier use of
		// this row.
		BShowLink(false);
		this.info = info;
		// The highlight color is used only when a selection exists (not -1) and it matches this
		// message's index.
		if(info.index == DataManager.Instance.CurChoseItemIndex&&DataManager.Instance.CurChoseItemIndex!=-1)
		{
			SetInfo(info,true,true);
		}
		else
		{
			SetInfo(info,true,false);
		}
		BtnLink.SetActive(false);
	}
	public void SetPos(Vector3 pos)
	{
		this.transform.localPosition = pos;
	}
	//初始化主界面的聊天信息
	public int InitMiniChat(ChatInfo info)
	{
		Chatbyte = 2;
		if(!miniInit)
		{
			uilab = transform.FindChild("Data").GetComponent<UILabel>();
			campIcon = transform.FindChild("CampIcon").GetComponent<UISlicedSprite>();
			Channel = transform.FindChild("Channel").GetComponent<UILabel>();

			miniInit = true;
		}
		Show();
		// setBox is false because this path never fetches the box collider.
		SetInfo(info,false,false);
		// Returns the number of lines the label wrapped to after the text was set.
		return uilab.GetLineCount();
	}
	public override void Hide ()
	{
		base.Hide ();
	}
	//设置聊天信息
	private void SetInfo(ChatInfo info,bool setBox,bool useSelColor)
	{
		//聊天参数
		SendPlayerID = info.nSenderID;
		// The color and format strings are defaults; each chat-type branch below overwrites the
		// ones it uses.
		string sColor = @"FFFF00";//聊天颜色
		string strChannel = string.Empty;//聊天频道
		string strPlayerName = string.Empty; //发送者 名字
		if(useSelColor)//如果点击修改颜色
		{
			strPlayerName = Helper.SetColor(info.strSenderName,"FF00FF");
		}
		else
		{
			strPlayerName = info.strSenderName ;
		}
		// For the local player's own messages, the name to act on is the target rather than
		// themselves.
		if(info.nSenderID != PlayerManager.Instance.GetMainUserID())//如果不是自己
		{
			Sendname = info.strSenderName;
		}
		else
		{
			Sendname = info.strTargetName;
		}
		string strTargetPlayerName = string.Empty;//发送对象名字
		string strChatData;
		// Types above 8 bypass CheckWords and show as sent. For the rest, CheckWords writes the
		// text to show, and a true result only adds a log warning.
		if((int)info.type > 8)
		{
			strChatData =info.strData;
		}
		else
		{
			//过滤不文明字眼
			if(MySingleton<Helper>.Instance.CheckWords(info.strData,out strChatData))
			{
				Helper.LogWarning(Sendname + " 的 聊天内容包含不文明信息！");
			}
		}
		string strVIP = string.Empty;
		// Levels 1 to 5 share one tag and levels above 5 another; level 0 adds none.
		if(info.bVipLevel>0&&info.bVipLevel <= 5)
		{
			strVIP = DataManager.Instance.GetString(100458);
		}
		else if(info.bVipLevel > 5)
		{
			strVIP = DataManager.Instance.GetString(100459);
		}
		// For example, bGM 5 (bits 4 and 1) appends the 99642 text, then the 100460 text.
		if((info.bGM&4)>0)
			strVIP += DataManager.Instance.GetString(99642);
		if((info.bGM&2)>0)
			strVIP += DataManager.Instance.GetString(99641);
		if((info.bGM&1)>0)
			strVIP += DataManager.Instance.GetString(100460);
		// Default six-argument format used by world and union rows without a camp, and by team and
		// family rows.
		string str = DataManager.Instance.GetString(100133);
		//设置玩家阵营
		string campString = string.Empty;
		// Only camps 1 and 2 show an icon; any other value hides it.
		switch(info.nSenderCamp)//阵营
		{
		case 1:
			campIcon.gameObject.SetActive(true);
			campIcon.spriteName = "Icon_0017";//青龙阵营
			break;
		case 2:
			campIcon.gameObject.SetActive(true);
			campIcon.spriteName = "Icon_0018";
			break;
		default:
			campIcon.gameObject.SetActive(false);
			break;

		}
		// Cleared so that only world and union rows with a camp show the separate channel label.
		Channel.text = string.Empty;
		switch(info.type)
		{
		case ECHATTYPE.CHAT_WORLD://世界聊天频道
			strChannel = DataManager.Instance.GetString(100126);
			sColor = @"FF7D00";
			if(info.nSenderCamp > 0)
			{
				str = DataManager.Instance.GetString(100289);
				Channel.text = string.Format(@str,sColor,strChannel);
				str = DataManager.Instance.GetString(100210);
				// The leading spaces leave room at the start of the text for the channel label and
				// the camp icon.
				uilab.text = "                "+string.Format(str,strPlayerName,strVIP,sColor,strChatData);
				if(info.nSenderCamp == 1 || info.nSenderCamp == 2 )
				{
					// Moves the icon so it ends where the sender name starts: the width of the
					// text before the name, minus the icon's scaled width.
					int index = uilab.text.IndexOf(info.strSenderName);
					string str1 = uilab.text.Substring(0,index);
					float len = uilab.GetSizeX(str1);
					float x = len - campIcon.transform.localScale.x;
					campIcon.transform.localPosition = new Vector3(x,campIcon.transform.localPosition.y,0);
				}
			}
			else
				uilab.text = string.Format(str,sColor,strChannel,strPlayerName,strVIP,sColor,strChatData);
			break;
		case ECHATTYPE.CHAT_SYSTEM://系统频道
			str = DataManager.Instance.GetString(100191);
			strChannel = DataManager.Instance.GetString(100127);
			sColor = "FF0000";
			uilab.text = string.Format(str,sColor,strChannel,strChatData);
			campIcon.gameObject.SetActive(false);
			break;
		case ECHATTYPE.CHAT_ROOMSYSTEM:
			uilab.text = strChatData;
			campIcon.gameObject.SetActive(false);
			break;
		case ECHATTYPE.CHAT_TREASURE:
			uilab.text = strChatData;
			campIcon.gameObject.SetActive(false);
			break;
		case ECHATTYPE.CHAT_BOTTOM:
			uilab.text = strChatData;
			campIcon.gameObject.SetActive(false);
			break;
		case ECHATTYPE.CHAT_UNION://军团聊天频道
			strChannel = DataManager.Instance.GetString(100129);
			sColor = @"FFFF00";
			if(info.nSenderCamp > 0)
			{
				str = DataManager.Instance.GetString(100289);
				Channel.text = string.Format(@str,sColor,strChannel);
				str = DataManager.Instance.GetString(100210);
				uilab.text = "                  "+string.Format(str,strPlayerName,strVIP,sColor,strChatData);
			}
			else
				uilab.text = string.Format(str,sColor,strChannel,strPlayerName,strVIP,sColor,strChatData);
			// Same icon placement as in world chat, applied after either union format.
			if(info.nSenderCamp == 1 || info.nSenderCamp == 2 )
			{
				int index = uilab.text.IndexOf(info.strSenderName);
				string str1 = uilab.text.Substring(0,index);
				float len = uilab.GetSizeX(str1);
				float x = len - campIcon.transform.localScale.x;
				campIcon.transform.localPosition = new Vector3(x,campIcon.transform.localPosition.y,0);
			}
			break;
		case ECHATTYPE.CHAT_TEAM://小队聊天频道
			strChannel = DataManager.Instance.GetString(100130);
			sColor = @"00FFFF";
			uilab.text = string.Format(str,sColor,strChannel,strPlayerName,strVIP,sColor,strChatData);
			campIcon.gameObject.SetActive(false);
			break;
		case ECHATTYPE.CHAT_FAMILY://家族家族聊天频道
			strChannel =DataManager.Instance.GetString(100128);
			sColor = @"00FF00";
			uilab.text = string.Format(str,sColor,strChannel,strPlayerName,strVIP,sColor,strChatData);
			campIcon.gameObject.SetActive(false);
			break;
		case ECHATTYPE.CHAT_PRIVATE://私聊聊天频道
			strChannel =DataManager.Instance.GetString(100131);
			sColor = @"FF00FF";
			// Own messages use a format that names the target; received messages use one that
			// names the sender.
			if(info.nSenderID == PlayerManager.Instance.GetMainUserID())
			{//自己和对方 的名字位置不同
				strTargetPlayerName = info.strTargetName;
				str = DataManager.Instance.GetString(100134);
			}
			else
			{
				strTargetPlayerName = info.strSenderName;
				str = DataManager.Instance.GetString(100135);
			}
			// Only the other party's name is recolored, not the whole line.
			if(useSelColor)//如果点击修改颜色
			{
				strTargetPlayerName = Helper.SetColor(strTargetPlayerName,"FF00FF");
			}
			uilab.text =string.Format(str,sColor,strChannel,strTargetPlayerName,sColor,strChatData);
			campIcon.gameObject.SetActive(false);
			break;
		}
		if(setBox)
		{
			// The collider covers the full 740-wide row from its top-left corner downward; 3 lines
			// give size (740, 72) and center (370, -36).
			int lanum = uilab.GetLineCount();
			boxCollider.size = new Vector3(740f,1.0f*lanum*fontSize,0.0f);
			boxCollider.center = new Vector3(370,-lanum*fontSize/2.0f,0.0f);
		}

		//聊天用户名跳转按钮
		if(Chatbyte == 1 && info.type != ECHATTYPE.CHAT_SYSTEM)
		{
			// Both values stay at -1 unless a clickable name is found, and the check below then
			// skips the button.
			float presentPlayerPosX = -1.0f;//要跳转的角色名字近似的x轴长度
			float presentPlayerNameLength = -1.0f;//要跳转的角色名字长度

			if(info.nSenderID == PlayerManager.Instance.GetMainUserID())//自己发的
			{
				// In the player's own private message, the clickable name is the target.
				if(info.type == ECHATTYPE.CHAT_PRIVATE)
				{
					presentPlayerNameLength = uilab.GetSizeX(info.strTargetName);

					int stingindex = uilab.text.IndexOf(info.strTargetName);
					string  str1 = uilab.text.Substring(0,stingindex);
					presentPlayerPosX = uilab.GetSizeX(str1) + Channel.transform.localPosition.x;
				}
				else
				{
					// Own non-private messages have no one to click, so a name button left from a
					// reused row is disabled.
					Transform ta = transform.FindChild("NameBtn");
					if(null != ta)
					{
						BoxCollider bo = ta.GetComponent<BoxCollider>();
						if(null != bo)
						{
							bo.enabled = false;
						}
						bo = null;
					}
					ta = null;
				}
			}
			else
			{
				// The button's x is the width of the text before the sender name, offset by the
				// channel label's x.
				int stingindex = uilab.text.IndexOf(info.strSenderName);
				string  str1 = uilab.text.Substring(0,stingindex);
				presentPlayerPosX = uilab.GetSizeX(str1) + Channel.transform.localPosition.x;
				presentPlayerNameLength = uilab.GetSizeX(strPlayerName);
			}

			if(presentPlayerPosX > 0.0f && presentPlayerNameLength > 0.0f)
			{
				float lineLenth = uilab.GetSizeX("_");
				// Underline length in underscores, rounded up from .4: a 100-wide name with
				// 12-wide underscores gives 8.33 + 0.6, truncated to 8.
				int count = (int)(presentPlayerNameLength/lineLenth + 0.6f);
				GameObject obj = null;;
				// Reuses the button from an earlier fill of this row; otherwise clones BtnLine.
				if(transform.FindChild("NameBtn") != null)
				{
					obj = transform.FindChild("NameBtn").gameObject;
					obj.transform.localPosition = new Vector3(presentPlayerPosX,0.0f,-20.0f);
				}
				else
				{
					obj = (GameObject)GameObject.Instantiate(BtnLine);
					obj.transform.parent = this.transform;
					// The scale of 24 matches the font size, which is why the collider below
					// divides the name width by 24 to get local units.
					obj.transform.localScale = new Vector3(24.0f,24.0f,1.0f);
					obj.transform.localPosition = new Vector3(presentPlayerPosX,0.0f,-20.0f);
					obj.transform.name = "NameBtn";
				}
				UILabel itemlable = obj.GetComponent<UILabel>();
				if(null != itemlable)
				{
					itemlable.text =string.Empty;
					for(int i=0;i<count;i++)
					{
						itemlable.text += "_";
					}
					itemlable.text =itemlable.text;
				}
				BoxCollider itemcollider = obj.GetComponent<BoxCollider>();
				if(null != itemcollider)
				{
					itemcollider.size = new Vector3(presentPlayerNameLength/24.0f,1.8f,0.0f);
					// Centered at half its width, so the collider starts at the button's left edge
					// and spans the name.
					itemcollider.center =new Vector3((itemcollider.size.x)/2.0f,-0.5f,0.0f);
					itemcollider.enabled = true;
				}
			}
		}
	}
	override public void OnUIEvent(string Btnname,EUIEvent envent)
	{
		switch(envent)
		{
		case EUIEvent.OnClick:
			_OnClick(Btnname);
			break;
		}
	}
	public void InitSpecialData(ChatInfo info,Transform parent,int count)
	{
		// Link rows use their own init flag and find the same widgets as Init, apart from the box
		// collider.
		if(!sInit)
		{
			uilab = transform.FindChild("Data").GetComponent<UILabel>();
			BtnLine = transform.FindChild("BtnLine").gameObject;
			campIcon = transform.FindChild("CampIcon").GetComponent<UISlicedSprite>();
			Channel = transform.FindChild("Channel").GetComponent<UILabel>();
			BtnLink = transform.FindChild("Btn_Link").gameObject;
			LinkLable = BtnLink.transform.FindChild("lable1").GetComponent<UILabel>();
			LinkLineLable = BtnLink.transform.FindChild("lable2").GetComponent<UILabel>();
			sInit = true;
		}
		// Hides the normal widgets and empties the link labels before SetInfo(int) appends the
		// underline.
		BShowLink(true);
		this.info = info;
		gameObject.SetActive(true);
		gameObject.name = string.Format("{0:00}",count);
		if(null != parent)
		{
			transform.parent = parent;
			this.transform.localPosition = new Vector3(0.0f,0.0f,-20.0f);
			this.transform.localScale = Vector3.one;
		}
		SetInfo(info.typeValue);
		BtnLink.SetActive(true);

	}
	private void SetInfo(int type)
	{
		// Type 1 and types of 30 or more get link text; any other type keeps the text emptied by
		// BShowLink, so no underline is drawn.
		uilab.text = info.strData;
		if(type == 1)
		{
			LinkLable.text = DataManager.Instance.GetString(160110);
		}
		else if(type >= 30)
		{
			LinkLable.text = DataManager.Instance.GetString(155056);
		}
		//点击字体
		float len = LinkLable.GetSizeX(LinkLable.text );
		float linelen = uilab.GetSizeX("_");
		// Uses the same rounding as the name underline, measured against the data label's
		// underscore width.
		int count = (int)(len/linelen+0.6f);
		for(int i=0;i<count;i++)
		{
			// Appends to the label, so it relies on BShowLink having emptied it first.
			LinkLineLable.text += "_";
		}
	}
	private void BShowLink(bool bShow)
	{
		// A true value shows the link layout by hiding the name underline, camp icon and channel
		// label; false shows them again.
		BtnLine.SetActive(!bShow);
		campIcon.gameObject.SetActive(!bShow);
		Channel.gameObject.SetActive(!bShow);
		LinkLable.text = LinkLineLable.text = string.Empty;
		if(null != transform.FindChild("NameBtn"))
		{
			transform.FindChild("NameBtn").GetComponent<UILabel>().text = string.Empty;
		}
	}


	private void _OnClick(string Btnname)
	{
		switch(Btnname)
		{
		// Opens the action list for the other party, along with this row's index.
		case "NameBtn":
			{
				//显示功能按钮
				UIManager.Instance.ShowChatBtnList(SendPlayerID, Sendname, index);
			}
			break;
		case "Btn_Link":
			{
				//点击链接 按钮
				if(info.typeValue == 1)
				{
					// For a team link, value1 holds the room index.
					RoomInfo roominfo = DataManager.Instance.GetRoomInfo(info.value1);
					if(null != roominfo)
					{
						// Rooms of type 10 are joined at once. Other rooms first show a
						// confirmation tip, or a recommended-power warning if the main player is
						// below it.
						if(roominfo.Roomtype != 10)
						{
							if(PlayerManager.Instance.GetMainPlayer().PowerValue >=roominfo.Recommendvalue)
							{
								string str = roominfo.RoomName()+" "+roominfo.Costpower;
								str =DataManager.Instance.GetString(100433,str);
								// The tip IDs 100433 and 150013 are the indexes OnMessageBox
								// checks when OK is pressed.
								UIManager.Instance.CreateTip(false,100433,str,this);
							}
							else

							{
								UIManager.Instance.CreateTip(false,150013,
								                             DataManager.Instance.GetString(150013,roominfo.Recommendvalue.ToString()) + "\n"+
								                             DataManager.Instance.GetString(UIManager.Instance.ShowTipMessage()),this);
							}
						}
						else
						{
							MSGC2S_MATCHROOM_JOIN sendpackage  = new MSGC2S_MATCHROOM_JOIN();
							sendpackage.index = info.value1;
							sendpackage.matchindex = info.value2;
							NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(sendpackage));
							UIManager.Instance.HideChatUI();
						}
					}
				}
				else if(info.typeValue >= 30)
				{
					
					//点击跳转到兑换界面
					MSGC2S_TREASURE_CHUANSONG sendpackage  = new MSGC2S_TREASURE_CHUANSONG();
					// The type and both values are sent unchanged as unsigned parameters.
					sendpackage.nParam1 = (uint)info.typeValue;
					sendpackage.nParam2 = (uint)info.value1;
					sendpackage.nParam3 = (uint)info.value2;
					NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(sendpackage));

				}
			}
			break;
		}
	}
	/// <summary>
	/// OK on the power warning leads to the normal confirmation tip, and OK on that sends the join
	/// request, so an underpowered player confirms twice.
	/// </summary>
	public override void OnMessageBox(int index, EBtnType btnType)
	{
		switch(btnType)
		{
		case EBtnType.OK:
			{
				if(index == 150013)
				{
					RoomInfo roominfo = DataManager.Instance.GetRoomInfo(info.value1);
					if(null != roominfo)
					{
						string str = roominfo.RoomName()+" "+roominfo.Costpower;
						str =DataManager.Instance.GetString(100433,str);
						UIManager.Instance.CreateTip(false,100433,str,this);
					}

				}
				if(index == 100433)
				{
					MSGC2S_MATCHROOM_JOIN sendpackage  = new MSGC2S_MATCHROOM_JOIN();
					sendpackage.index = info.value1;
					sendpackage.matchindex = info.value2;
					NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(sendpackage));
					UIManager.Instance.HideChatUI();

				}
			}
			break;
		}
	}
}
