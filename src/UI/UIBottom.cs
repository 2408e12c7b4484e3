/*
 * Drives the bottom HUD strip. It caches child widgets once, then mirrors DataManager's pending
 * invite and request lists into badge buttons on a UITable, re-laying out the table after each
 * visibility change. Clicking a badge raises a message box whose id comes back through
 * OnMessageBox, which answers the server for the head of that list, removes it and refreshes the
 * badge. A showcase presents newly gained goods one at a time and queues ids while one is on
 * screen. Pooled fly-icons are launched with staggered tweens and returned to the pool by
 * FixedUpdate. init must run first, because most methods use the cached fields without null
 * checks.
 */
using milaza;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIBottom : UIWindow
{
	/// <summary>
	/// Book-keeping for one launched fly-icon: the pooled object and the ServerTime at launch. The
	/// launch time is used both to stagger the next launch and to decide when FixedUpdate returns
	/// the object to the pool.
	/// </summary>
	private struct FlyGoods
	{
		public GameObject tranObj;

		public ulong begintime;
	}

	private GameObject objChat;

	private GameObject btnEndArea;

	private GameObject objShowPanel;

	private GameObject objInvite;

	private GameObject TopLeft;

	private GameObject btnAutoFinght;

	private UITable tabButtom;

	private GameObject objFoeAdd;

	private UILabel labFoeNum;

	private GameObject objTeam;

	private UILabel labTeamNum;

	private GameObject objJoinTeam;

	private UILabel labJoinTeamNum;

	private GameObject objJoinTread;

	private UILabel labeJoinTreadNum;

	private GameObject ObjFriendInvate;

	private UILabel Friendinvatenum;

	private GameObject Btn_Treasure;

	private GameObject Btn_LevelUpAward;

	private UIProceeds uiProceeds;

	private UISlider barEXP;

	private GameObject BtnTired;

	private GameObject DemonObj;

	private GameObject NewGoods;

	private UISlicedSprite GoodsIcon;

	private UISlicedSprite GoodsLevel;

	private UISprite GoodsLevel1;

	private UILabel ValueLabel;

	/// <summary>
	/// Id of the goods in the showcase; SprIcon and Btn_Equip look it up again in the main player's
	/// inventory, so it may no longer exist there.
	/// </summary>
	private uint NowShowGoodsId;

	/// <summary>
	/// Goods ids that arrived while the showcase was busy, kept in arrival order; CloseGoodsShow
	/// drains it.
	/// </summary>
	private Queue<uint> ShowQueue = new Queue<uint>();

	/// <summary>
	/// True while the showcase is on screen; AddNewGoods uses it to decide between showing at once
	/// and queueing.
	/// </summary>
	private bool bShowNewGoods;

	/// <summary>
	/// Countdown, in seconds of fixed time, to the next sweep of flygoodslist; it is reset to 1
	/// after each sweep.
	/// </summary>
	private float delattime = 1f;

	private List<UIBottom.FlyGoods> flygoodslist = new List<UIBottom.FlyGoods>();

	private bool bInit;

	/// <summary>
	/// Showing the window hides the chat, the panel, the level-up award and auto-fight; ShowNormal
	/// turns them back on.
	/// </summary>
	public override void Show()
	{
		this.ShowColosseum();
	}

	public void init()
	{
		this.InitCompnent();
	}

	private void InitCompnent()
	{
		// Child lookups happen only once. Everything after this block runs on every call, so each
		// init re-syncs the badges with DataManager.
		if (!this.bInit)
		{
			this.bInit = true;
			this.objChat = base.transform.FindChild("Chat").gameObject;
			this.btnEndArea = base.transform.FindChild("btnEndArea").gameObject;
			this.objShowPanel = base.transform.FindChild("ShowPanel").gameObject;
			this.tabButtom = base.transform.FindChild("TableBottom").GetComponent<UITable>();
			this.objInvite = this.tabButtom.transform.FindChild("btn_tradeInvite").gameObject;
			this.objFoeAdd = this.tabButtom.transform.FindChild("btn_FoeAdd").gameObject;
			this.ObjFriendInvate = this.tabButtom.transform.FindChild("btn_FrendInvite").gameObject;
			this.objTeam = this.tabButtom.transform.FindChild("btn_TeamInvite").gameObject;
			this.objJoinTeam = this.tabButtom.transform.FindChild("btn_TeamRequest").gameObject;
			this.labJoinTeamNum = this.objJoinTeam.transform.FindChild("Label_Num").GetComponent<UILabel>();
			this.objJoinTread = this.tabButtom.transform.FindChild("btn_TreadRequest").gameObject;
			this.labeJoinTreadNum = this.objJoinTread.transform.FindChild("Label_Num").GetComponent<UILabel>();
			this.BtnTired = this.tabButtom.transform.FindChild("BtnTired").gameObject;
			this.DemonObj = this.tabButtom.transform.FindChild("btn_demon").gameObject;
			this.btnAutoFinght = base.transform.FindChild("Btn_AutoFight").gameObject;
			// TopLeft is a sibling anchor under this window's parent; GetFlyAsset reads its x for
			// the fly-icon target.
			this.TopLeft = base.transform.parent.transform.FindChild("Anchor(TopLeft)").gameObject;
			this.labTeamNum = this.objTeam.transform.FindChild("Label_Num").GetComponent<UILabel>();
			this.Friendinvatenum = this.ObjFriendInvate.transform.FindChild("Label_Num").GetComponent<UILabel>();
			this.Btn_Treasure = base.transform.FindChild("Btn_Treasure").gameObject;
			this.Btn_LevelUpAward = base.transform.FindChild("Btn_LevelUpAward").gameObject;
			this.labFoeNum = this.objFoeAdd.transform.FindChild("Label_Num").GetComponent<UILabel>();
			this.NewGoods = base.transform.FindChild("UINewGoods").gameObject;
			this.GoodsIcon = this.NewGoods.transform.FindChild("SprIcon").GetComponent<UISlicedSprite>();
			this.GoodsLevel = this.NewGoods.transform.FindChild("levelIcon").GetComponent<UISlicedSprite>();
			this.GoodsLevel1 = this.NewGoods.transform.FindChild("Level1").GetComponent<UISprite>();
			this.ValueLabel = this.NewGoods.transform.FindChild("ValueLabel").GetComponent<UILabel>();
			this.uiProceeds = base.transform.FindChild("UIProceeds").GetComponent<UIProceeds>();
			// SetExpBar may already have looked the slider up if it ran before init.
			if (this.barEXP == null)
			{
				this.barEXP = base.transform.FindChild("Slider_Exp").GetComponent<UISlider>();
			}
		}
		// Fly-icon tracking starts empty on each init.
		this.flygoodslist = new List<UIBottom.FlyGoods>();
		// The trade invite badge is only switched on here; showInviteTip is what hides it.
		if (UnitySingleton<DataManager>.Instance.waitInviteInfos.Count > 0)
		{
			this.objInvite.SetActive(true);
		}
		if (UnitySingleton<DataManager>.Instance.teamInvite.Count > 0)
		{
			this.objTeam.SetActive(true);
			// Badges show a number only for two or more entries: 3 invites show "3", while a
			// single invite leaves the label blank.
			if (UnitySingleton<DataManager>.Instance.teamInvite.Count > 1)
			{
				this.labTeamNum.text = UnitySingleton<DataManager>.Instance.teamInvite.Count.ToString();
			}
			else
			{
				this.labTeamNum.text = string.Empty;
			}
		}
		// The treasure button needs a nonzero treasure create id and the main scene;
		// BShowBtn(true) applies the same test.
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TreasureGoodsCreateID != 0uL && UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.EMT_MAIN_SCENE)
		{
			this.Btn_Treasure.gameObject.SetActive(true);
		}
		else
		{
			this.Btn_Treasure.gameObject.SetActive(false);
		}
		if (UnitySingleton<UIManager>.Instance.CheckOpenLevelUpAward() && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
		{
			this.Btn_LevelUpAward.gameObject.SetActive(true);
		}
		else
		{
			this.Btn_LevelUpAward.gameObject.SetActive(false);
		}
		// Any pending showcase is discarded: the panel hides and queued ids are cleared.
		this.NewGoods.SetActive(false);
		this.bShowNewGoods = false;
		this.ShowQueue.Clear();
		this.ShowFriendInvite();
		this.ShowTeamQuest();
		this.ShowTreadQuest();
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_DOTA)
		{
			this.DemonObj.SetActive(false);
		}
		// One final layout pass after all the visibility changes above.
		this.tabButtom.Reposition();
	}

	/// <summary>
	/// Looks the slider up lazily, so the bar can be set before init has run.
	/// </summary>
	public void SetExpBar(float val)
	{
		if (this.barEXP == null)
		{
			this.barEXP = base.transform.FindChild("Slider_Exp").GetComponent<UISlider>();
		}
		this.barEXP.sliderValue = val;
	}

	public void showInviteTip(bool show)
	{
		this.objInvite.SetActive(show);
		this.tabButtom.Reposition();
	}

	/// <summary>
	/// Re-reads the team invite list. With no invites the button hides and the method returns
	/// before touching the label; ShowTeamQuest and ShowTreadQuest follow the same pattern for
	/// their lists.
	/// </summary>
	public void showTeamInvite()
	{
		if (UnitySingleton<DataManager>.Instance.teamInvite.Count > 0)
		{
			this.objTeam.SetActive(true);
			this.tabButtom.Reposition();
		}
		else
		{
			this.objTeam.SetActive(false);
			this.tabButtom.Reposition();
			return;
		}
		if (UnitySingleton<DataManager>.Instance.teamInvite.Count > 1)
		{
			this.labTeamNum.text = UnitySingleton<DataManager>.Instance.teamInvite.Count.ToString();
		}
		else
		{
			this.labTeamNum.text = string.Empty;
		}
	}

	public void ShowTeamQuest()
	{
		if (UnitySingleton<DataManager>.Instance.teamquest.Count > 0)
		{
			this.objJoinTeam.SetActive(true);
			this.tabButtom.Reposition();
		}
		else
		{
			this.objJoinTeam.SetActive(false);
			this.tabButtom.Reposition();
			return;
		}
		if (UnitySingleton<DataManager>.Instance.teamquest.Count > 1)
		{
			this.labJoinTeamNum.text = UnitySingleton<DataManager>.Instance.teamquest.Count.ToString();
		}
		else
		{
			this.labJoinTeamNum.text = string.Empty;
		}
	}

	public void ShowTreadQuest()
	{
		if (UnitySingleton<DataManager>.Instance.auditTrade.Count > 0)
		{
			this.objJoinTread.SetActive(true);
			this.tabButtom.Reposition();
		}
		else
		{
			this.objJoinTread.SetActive(false);
			this.tabButtom.Reposition();
			return;
		}
		if (UnitySingleton<DataManager>.Instance.auditTrade.Count > 1)
		{
			this.labeJoinTreadNum.text = UnitySingleton<DataManager>.Instance.auditTrade.Count.ToString();
		}
		else
		{
			this.labeJoinTreadNum.text = string.Empty;
		}
	}

	public void ShowFriendInvite()
	{
		// Friend invites are always hidden in the public arena scene, and this early return skips
		// the layout pass.
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
		{
			this.ObjFriendInvate.SetActive(false);
			return;
		}
		if (UnitySingleton<DataManager>.Instance.FriendInvite.Count > 0)
		{
			this.ObjFriendInvate.SetActive(true);
			this.tabButtom.Reposition();
		}
		else
		{
			this.ObjFriendInvate.SetActive(false);
			this.tabButtom.Reposition();
			return;
		}
		if (UnitySingleton<DataManager>.Instance.FriendInvite.Count > 1)
		{
			this.Friendinvatenum.text = UnitySingleton<DataManager>.Instance.FriendInvite.Count.ToString();
		}
		else
		{
			this.Friendinvatenum.text = string.Empty;
		}
	}

	public void ShowColosseum()
	{
		this.objShowPanel.SetActive(false);
		this.objChat.SetActive(false);
		this.Btn_LevelUpAward.SetActive(false);
		this.btnAutoFinght.SetActive(false);
	}

	public void ShowEndSkyArean(bool bShow)
	{
		this.btnEndArea.SetActive(bShow);
	}

	public void ShowNormal()
	{
		base.gameObject.SetActive(true);
		this.objShowPanel.SetActive(true);
		this.objChat.SetActive(true);
		this.btnEndArea.SetActive(false);
		this.btnAutoFinght.SetActive(true);
	}

	public void ShowDemonBtn(bool bShow)
	{
		// DemonObj is null until init has run. In the DOTA scene the button stays hidden, as
		// InitCompnent left it.
		if (this.bInit && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_DOTA)
		{
			this.DemonObj.SetActive(bShow);
			this.tabButtom.Reposition();
		}
	}

	/// <summary>
	/// Dispatches on the clicked widget's name; names not listed do nothing.
	/// </summary>
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (name)
		{
		case "btnEndArea":
			// The quick end runs only when function 28 is usable; otherwise the click does
			// nothing.
			if (UnitySingleton<DataManager>.Instance.FunctionCanUse(28))
			{
				UnitySingleton<SceneManager>.Instance.QuickEndArea();
			}
			break;
		case "Btn_Treasure":
		{
			ulong treasureGoodsCreateID = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TreasureGoodsCreateID;
			// If using the treasure goods fails, the stored create id is cleared and the button
			// hidden, so later init or BShowBtn(true) calls keep it off.
			if (treasureGoodsCreateID != 0uL && !UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseGoodsByCreateID(treasureGoodsCreateID))
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TreasureGoodsCreateID = 0uL;
				this.BShowBtn(false);
			}
			break;
		}
		case "Btn_LevelUpAward":
			if (UnitySingleton<UIManager>.Instance.CheckOpenLevelUpAward())
			{
				UnitySingleton<UIManager>.Instance.ShowLevelUpAward();
			}
			else
			{
				// When the award is no longer open, a tip is shown and the button hidden.
				string tip = UnitySingleton<DataManager>.Instance.GetString(108115);
				UnitySingleton<UIManager>.Instance.ShowTip(0, tip);
				this.LevelUpAwardShowBtn(false);
			}
			break;
		case "SprIcon":
		{
			Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(this.NowShowGoodsId);
			if (goods != null)
			{
				UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods, ShowType.SHOW_BOTTOM);
			}
			break;
		}
		case "Btn_Equip":
		{
			// Sends an equip request for the showcased goods, or shows a tip if the goods has left
			// the inventory. Either way, the showcase then advances to the next queued goods.
			Goods goods2 = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(this.NowShowGoodsId);
			if (goods2 != null)
			{
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_EQUIP
				{
					nGoodID = (int)goods2.ID,
					nBackPackPosIndex = goods2.PackegPos
				}));
			}
			else
			{
				UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100273));
			}
			this.CloseGoodsShow();
			break;
		}
		case "Btn_Close":
			this.CloseGoodsShow();
			break;
		case "btn_FoeAdd":
			this._showFoeAdd();
			break;
		case "btn_TeamRequest":
			// Only the head of teamquest is offered. The box id 100448 routes the answer to
			// OnMessageBox, which removes that head.
			if (UnitySingleton<DataManager>.Instance.teamquest.Count > 0)
			{
				string strContent2 = UnitySingleton<DataManager>.Instance.GetString(100448, UnitySingleton<DataManager>.Instance.teamquest[0].szName);
				UnitySingleton<UIManager>.Instance.CreateTip(false, 100448, strContent2, this);
			}
			break;
		case "btn_TreadRequest":
			// Trade audits work the same way, keyed 100452.
			if (UnitySingleton<DataManager>.Instance.auditTrade.Count > 0)
			{
				string strContent = UnitySingleton<DataManager>.Instance.GetString(100452, UnitySingleton<DataManager>.Instance.auditTrade[0].szApplyerName);
				UnitySingleton<UIManager>.Instance.CreateTip(false, 100452, strContent, this);
			}
			break;
		case "btn_demon":
			UnitySingleton<UIManager>.Instance.ShowUIRoom(3);
			break;
		case "BtnTired":
			UnitySingleton<UIManager>.Instance.CreateTip(true, 192059);
			break;
		}
	}

	/// <summary>
	/// Unlike the other badges, the foe count is shown even for a single entry.
	/// </summary>
	public void showFoeAdd()
	{
		if (UnitySingleton<DataManager>.Instance.FoeAddList.Count > 0)
		{
			this.objFoeAdd.SetActive(true);
			this.labFoeNum.text = UnitySingleton<DataManager>.Instance.FoeAddList.Count.ToString();
		}
		else
		{
			this.objFoeAdd.SetActive(false);
		}
		this.tabButtom.Reposition();
	}

	public void ReSetBottomBtn()
	{
		// Sets the table's repositionNow flag instead of calling Reposition directly.
		this.tabButtom.repositionNow = true;
	}

	/// <summary>
	/// Prompts for the first name in FoeAddList with box id 120. Precondition: FoeAddList is
	/// non-empty, since index 0 is read.
	/// </summary>
	private void _showFoeAdd()
	{
		string strContent = UnitySingleton<DataManager>.Instance.GetString(110317, new string[]
		{
			UnitySingleton<DataManager>.Instance.FoeAddList[0]
		});
		UnitySingleton<UIManager>.Instance.CreateTip(false, 120, strContent, this);
	}

	public override void OnMessageBox(int index, EBtnType btnType)
	{
		// Box 120: OK sends a relation add for the head name with type 3. Any button then drops
		// the head, refreshes the badge and, while names remain, opens the next prompt, so names
		// are handled strictly one at a time. With two names, answering the first leaves one and
		// opens a box for it.
		if (index == 120)
		{
			if (btnType == EBtnType.OK)
			{
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_NRELATION_ADD
				{
					szName = UnitySingleton<DataManager>.Instance.FoeAddList[0],
					nType = 3
				}));
			}
			UnitySingleton<DataManager>.Instance.FoeAddList.RemoveAt(0);
			this.showFoeAdd();
			if (UnitySingleton<DataManager>.Instance.FoeAddList.Count > 0)
			{
				this._showFoeAdd();
			}
		}
		else if (index == 100448)
		{
			// Box 100448: OK sends agreement 1 and Cancel sends 0 for the head request's user id;
			// other buttons send nothing. In every case the head is removed and the badge
			// refreshed.
			if (btnType == EBtnType.OK)
			{
				if (UnitySingleton<DataManager>.Instance.teamquest.Count > 0)
				{
					UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_ANSWERREQUESTJOINTEAM
					{
						bAgreed = 1,
						dwReqUserID = UnitySingleton<DataManager>.Instance.teamquest[0].dwReqUserID
					}));
				}
			}
			else if (btnType == EBtnType.Cancel && UnitySingleton<DataManager>.Instance.teamquest.Count > 0)
			{
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_ANSWERREQUESTJOINTEAM
				{
					bAgreed = 0,
					dwReqUserID = UnitySingleton<DataManager>.Instance.teamquest[0].dwReqUserID
				}));
			}
			UnitySingleton<DataManager>.Instance.teamquest.RemoveAt(0);
			this.ShowTeamQuest();
		}
		else if (index == 100452)
		{
			// Box 100452: answers the head applicant's family join with 1 on OK and 0 on Cancel.
			if (btnType == EBtnType.OK)
			{
				if (UnitySingleton<DataManager>.Instance.auditTrade.Count > 0)
				{
					UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_FAMILY_JOINANSWER
					{
						ucAgreed = 1,
						szName = UnitySingleton<DataManager>.Instance.auditTrade[0].szApplyerName
					}));
				}
			}
			else if (btnType == EBtnType.Cancel)
			{
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_FAMILY_JOINANSWER
				{
					ucAgreed = 0,
					szName = UnitySingleton<DataManager>.Instance.auditTrade[0].szApplyerName
				}));
			}
		}
	}

	/// <summary>
	/// Only sit-down messages of type 3 go further; the same body is then re-read as a move-to-area
	/// message.
	/// </summary>
	public void MeditationMsg(CmdInfo cmd)
	{
		MSGS2C_SITDOWN sitdownMsg = MySerializer.Deserialize<MSGS2C_SITDOWN>(cmd.body);
		byte msgtype = sitdownMsg.msgtype;
		if (msgtype != 3)
		{
			return;
		}
		this.OnMoveMsg(cmd);
	}

	private void OnMoveMsg(CmdInfo cmd)
	{
		MSGS2C_SITDOWN_TO_DOUBLE_AREA moveMsg = MySerializer.Deserialize<MSGS2C_SITDOWN_TO_DOUBLE_AREA>(cmd.body);
		// Travels to the server's destination map and x/z position, with the height fixed at 10
		// and the goods create id passed through.
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GoMapPoint((uint)moveMsg.nDestMapID, new Vector3((float)moveMsg.nDestX, 10f, (float)moveMsg.nDestZ), moveMsg.nGoodsCreateID);
	}

	/// <summary>
	/// Showing re-checks the treasure id and the main-scene condition, so a request to show can
	/// still hide the button; hiding is unconditional.
	/// </summary>
	public void BShowBtn(bool bshow)
	{
		if (bshow)
		{
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TreasureGoodsCreateID != 0uL && UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.EMT_MAIN_SCENE)
			{
				this.Btn_Treasure.gameObject.SetActive(bshow);
			}
			else
			{
				this.Btn_Treasure.gameObject.SetActive(false);
			}
		}
		else
		{
			this.Btn_Treasure.gameObject.SetActive(bshow);
		}
	}

	/// <summary>
	/// The same rule for the level-up award, gated by CheckOpenLevelUpAward.
	/// </summary>
	public void LevelUpAwardShowBtn(bool bshow)
	{
		if (bshow)
		{
			if (UnitySingleton<UIManager>.Instance.CheckOpenLevelUpAward())
			{
				this.Btn_LevelUpAward.gameObject.SetActive(bshow);
			}
			else
			{
				this.Btn_LevelUpAward.gameObject.SetActive(false);
			}
		}
		else
		{
			this.Btn_LevelUpAward.gameObject.SetActive(bshow);
		}
	}

	/// <summary>
	/// On first use, creates the FlyGoods pool from the Resources prefab with 3 objects, then
	/// launches one icon.
	/// </summary>
	public void CreatFlyGoods(string IconName, string levelname)
	{
		if (!UnitySingleton<PoolManager>.Instance.HasThisPool("FlyGoods"))
		{
			GameObject prefab = Resources.Load("FlyGoods") as GameObject;
			UnitySingleton<PoolManager>.Instance.CreatePool("FlyGoods", prefab, 3, false);
		}
		this.GetFlyAsset(IconName, levelname);
	}

	private void GetFlyAsset(string IconName, string levelname)
	{
		GameObject flyObj = UnitySingleton<PoolManager>.Instance.GetPool("FlyGoods").GetObject();
		// Pooled objects are reparented and repositioned on each reuse, and both tweens are reset
		// before new targets are set.
		flyObj.transform.parent = base.transform;
		flyObj.transform.localPosition = new Vector3(0f, 150f, 1010f);
		flyObj.GetComponent<TweenScale>().Reset();
		flyObj.GetComponent<TweenPosition>().Reset();
		Vector3 to = flyObj.GetComponent<TweenPosition>().to;
		// Target x tracks the TopLeft anchor: -580 + (x + 613) equals x + 33, so an anchor at -400
		// sends icons to -367. Y is 720, and z keeps the tween's own value.
		to = new Vector3(-580f + (this.TopLeft.transform.localPosition.x + 613f), 720f, to.z);
		flyObj.GetComponent<TweenPosition>().to = to;
		// An empty level name hides the background frame.
		if (!string.IsNullOrEmpty(levelname))
		{
			flyObj.transform.FindChild("bg").gameObject.SetActive(true);
			flyObj.transform.FindChild("bg").GetComponent<UISlicedSprite>().spriteName = levelname;
		}
		else
		{
			flyObj.transform.FindChild("bg").gameObject.SetActive(false);
		}
		flyObj.transform.FindChild("DropGoodsIcon").GetComponent<UISprite>().spriteName = IconName;
		flyObj.SetActive(true);
		UIBottom.FlyGoods flyGoods = default(UIBottom.FlyGoods);
		flyGoods.tranObj = flyObj;
		flyGoods.begintime = UnitySingleton<GameApp>.Instance.ServerTime;
		// A launch within 200 ServerTime units of the previous one waits 0.2 s longer than that
		// one on both tweens, so a burst plays in sequence: three quick drops get delays d, d+0.2
		// and d+0.4.
		if (this.flygoodslist.Count > 0 && UnitySingleton<GameApp>.Instance.ServerTime - this.flygoodslist[this.flygoodslist.Count - 1].begintime < 200uL)
		{
			float delay = this.flygoodslist[this.flygoodslist.Count - 1].tranObj.GetComponent<TweenScale>().delay + 0.2f;
			flyGoods.tranObj.GetComponent<TweenScale>().delay = delay;
			delay = this.flygoodslist[this.flygoodslist.Count - 1].tranObj.GetComponent<TweenPosition>().delay + 0.2f;
			flyGoods.tranObj.GetComponent<TweenPosition>().delay = delay;
		}
		flyGoods.tranObj.GetComponent<TweenScale>().Play(true);
		flyGoods.tranObj.GetComponent<TweenPosition>().Play(true);
		// The list stays in launch order; the stagger check relies on this when it reads the last
		// entry.
		this.flygoodslist.Add(flyGoods);
	}

	private void FixedUpdate()
	{
		// Sweeps about once per second of fixed time, returning any icon launched 2200 or more
		// ServerTime units ago to the pool. The index advances only when nothing was removed,
		// because RemoveAt shifts the next entry into i.
		if (this.delattime <= 0f)
		{
			this.delattime = 1f;
			int i = 0;
			while (i < this.flygoodslist.Count)
			{
				if (UnitySingleton<GameApp>.Instance.ServerTime - this.flygoodslist[i].begintime >= 2200uL)
				{
					UnitySingleton<PoolManager>.Instance.BackPool("FlyGoods", this.flygoodslist[i].tranObj);
					this.flygoodslist.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
		else
		{
			this.delattime -= Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// While a goods is on show, only its id is queued, so CloseGoodsShow must look it up again
	/// later.
	/// </summary>
	public void AddNewGoods(Goods goods)
	{
		if (this.bShowNewGoods)
		{
			this.ShowQueue.Enqueue(goods.ID);
		}
		else
		{
			this.ShowNewGoods(goods);
		}
	}

	private void ShowNewGoods(Goods goods)
	{
		if (!this.bShowNewGoods)
		{
			this.NewGoods.SetActive(true);
			this.bShowNewGoods = true;
		}
		this.NowShowGoodsId = goods.ID;
		// If the goods has no GoodsData entry, only the id changes and the previous icon and
		// labels stay.
		GoodsData goodsData = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
		if (goodsData != null)
		{
			this.GoodsIcon.spriteName = goodsData.IconName;
			// Quality above 1 shows a quality frame. A level above 0 picks a sprite by
			// concatenation: GoodLevel 2 gives "Icon_0036".
			if (goodsData.Quality > 1)
			{
				this.GoodsLevel.gameObject.SetActive(true);
				this.GoodsLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsData.Quality);
			}
			else
			{
				this.GoodsLevel.gameObject.SetActive(false);
			}
			if (goodsData.GoodLevel > 0)
			{
				this.GoodsLevel1.gameObject.SetActive(true);
				this.GoodsLevel1.spriteName = "Icon_00" + (34 + goodsData.GoodLevel);
				this.GoodsLevel1.MakePixelPerfect();
			}
			else
			{
				this.GoodsLevel1.gameObject.SetActive(false);
			}
			this.ValueLabel.text = goods.GetAttackValue().ToString();
		}
	}

	private void CloseGoodsShow()
	{
		// Dequeues until it finds goods still in the inventory that BetterGoods accepts,
		// discarding the rest. If all are discarded, the panel stays open with the current goods,
		// and the next close, with the queue now empty, hides it.
		if (this.ShowQueue.Count > 0)
		{
			bool found = false;
			while (!found && this.ShowQueue.Count > 0)
			{
				Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(this.ShowQueue.Dequeue());
				if (goods != null && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BetterGoods(goods))
				{
					found = true;
					this.ShowNewGoods(goods);
				}
			}
		}
		else
		{
			this.NewGoods.SetActive(false);
			this.bShowNewGoods = false;
		}
	}

	/// <summary>
	/// The null checks here and in ShowBtnTired let these run before init; the text is forwarded to
	/// UIProceeds.
	/// </summary>
	public void ShowProceeds(string str)
	{
		if (this.uiProceeds != null)
		{
			this.uiProceeds.SetInfo(str);
		}
	}

	public void ShowBtnTired(bool bshow)
	{
		if (this.BtnTired != null)
		{
			this.BtnTired.SetActive(bshow);
		}
	}
}
