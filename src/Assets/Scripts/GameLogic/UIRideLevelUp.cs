/*
 * Drives the ride (wing) upgrade window: it reads the main player's wing level, experience, gold,
 * gems and stone count, shows the cost of a single upgrade and of a one-key upgrade, and sends the
 * matching upgrade request to the server. Show builds the components, then ShowRide fixes the
 * carousel position before showRideItem loads the 3D view and its five Item_RideInfo slots. When
 * the server reports new experience, ExpChange starts an experience-bar animation that FixedUpdate
 * advances step by step; a level change then also refreshes the carousel. InitUp must run before a
 * request is sent, because the animation eases from the values it snapshots.
 */
using System;
using System.Collections;
using Protocol;
using UnityEngine;

public class UIRideLevelUp : UIRideWindow
{
	/// <summary>
	/// Five carousel slots; the item at index i shows wing group curshowPos + i, so index 2 is the
	/// middle slot.
	/// </summary>
	private Item_RideInfo[] itemWing = new Item_RideInfo[5];

	private bool bInit;

	private UILabel labExp;

	private UILabel labLv;

	private UILabel labStone;

	private UILabel labCostMoney;

	private UILabel labStoneOneKey;

	private UILabel labCostMoneyOneKey;

	private UISlider sliExp;

	private UILabel labMyGold;

	private UILabel labMyGem;

	private Camera sourceCamera;

	private UISprite sprRideStone;

	private UISprite sprRideStoneQ;

	private UISprite sprRideStoneOneKey;

	private UISprite sprRideStoneQOneKey;

	/// <summary>
	/// Cost and requirement values filled by _showGoodConsume and ShowRide; HaveEnough and
	/// HaveEnoughToUpStar read them later, so they reflect the last refresh rather than a live
	/// query.
	/// </summary>
	private int curRideStoneID;

	private int needStone;

	private int needMoney;

	private int needLevel;

	private int haveStone;

	/// <summary>
	/// Gems needed to cover the stone shortfall of one single upgrade; needTGem is the same figure
	/// for the one-key upgrade.
	/// </summary>
	private int gemStuff;

	private int needTGem;

	private int OneKeyneedTStone;

	private int OneKeyneedTMoney;

	private GameObject objView;

	/// <summary>
	/// Wing group that holds the current level; curshowPos is the group shown in slot 0, which can
	/// be negative so that early groups still sit in the middle.
	/// </summary>
	private int curLvPos;

	private int curWingLv;

	private int curshowPos;

	private GameObject objBCollider;

	private GameObject objLeftTip;

	private GameObject objRightTip;

	private Transform objTLPos;

	private Transform objBRPos;

	private UISprite sprUpLevel;

	private UISprite sprOneKeyUp;

	private TweenScale tsUp;

	private TweenScale tsDown;

	/// <summary>
	/// Snapshot taken by InitUp before a request: yValue is the experience shown so far, pValue is
	/// the bar maximum and yLvl is the level before the upgrade.
	/// </summary>
	private float yValue;

	private int pValue;

	private uint yLvl;

	/// <summary>
	/// Amount added to yValue on each fixed step while the experience bar animates.
	/// </summary>
	private float fixnum;

	/// <summary>
	/// Time elapsed in the bar animation; ExpChange resets it to 0 and the animation ends once it
	/// reaches 1 second.
	/// </summary>
	private float sTime = 1f;

	/// <summary>
	/// Click debounce: while bWaitClick is set, both upgrade buttons are ignored until clickTime
	/// has counted down about one second.
	/// </summary>
	private bool bWaitClick;

	/// <summary>
	/// Cleared by LevelUpNow while the slots play their upgrade state, so the buttons do nothing
	/// during that delay.
	/// </summary>
	private bool canUp = true;

	private float clickTime = 1f;

	private GameObject objGTip;

	private bool bTipInit;

	private UILabel labtipName;

	private UILabel labTipDesc;

	private UILabel labtipSellNum;

	private UILabel labtipLevel;

	private UISprite sprtipIcon;

	private UISprite sprtipIconQ;

	/// <summary>
	/// isbegin marks a running bar animation; showEnd marks that its end-of-animation handling has
	/// been done for this run.
	/// </summary>
	private bool isbegin;

	private bool showEnd;

	/// <summary>
	/// Opens the stone info popup and turns on the blocking colliders. The child lookups and the
	/// text are filled only on the first call after the view is created, because bTipInit is reset
	/// only when objView is recreated or hidden; later calls just reactivate objGTip.
	/// </summary>
	private void showTip(GoodsData gd)
	{
		if (objView != null)
		{
			objBCollider.gameObject.SetActive(true);
			UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(true);
			if (!bTipInit)
			{
				bTipInit = true;
				objGTip = objView.transform.FindChild("Anchor/UIStoneInfo").gameObject;
				labtipName = objGTip.transform.FindChild("Label_Name").GetComponent<UILabel>();
				labTipDesc = objGTip.transform.FindChild("Label_desc").GetComponent<UILabel>();
				labtipSellNum = objGTip.transform.FindChild("Label_sellnum").GetComponent<UILabel>();
				labtipLevel = objGTip.transform.FindChild("Label_UseLevel").GetComponent<UILabel>();
				objGTip.transform.FindChild("btnCloseInfo").GetComponent<UIEventSend>().uiController = this;
				objGTip.transform.FindChild("btnCloseInfo2").GetComponent<UIEventSend>().uiController = this;
				sprtipIcon = objGTip.transform.FindChild("sprStone").GetComponent<UISprite>();
				sprtipIconQ = objGTip.transform.FindChild("sprStoneQ").GetComponent<UISprite>();
				labtipName.text = UnitySingleton<DataManager>.Instance.GetNameColor(gd.Quality) + UnitySingleton<DataManager>.Instance.GetString(gd.TextName);
				string text = UnitySingleton<DataManager>.Instance.GetString(gd.DescID);
				// A nonzero From is a string ID for the source text, which is appended on a new
				// line.
				if (gd.From != 0)
				{
					text = text + "\n" + UnitySingleton<DataManager>.Instance.GetString(gd.From);
				}
				labTipDesc.text = text;
				labtipSellNum.text = gd.Price + UnitySingleton<DataManager>.Instance.GetString(100057);
				labtipLevel.text = UnitySingleton<DataManager>.Instance.GetString(100046) + gd.LevelLimit + UnitySingleton<DataManager>.Instance.GetString(100048);
				sprtipIcon.spriteName = gd.IconName;
				// The quality frame sprite is shown only for quality above 1.
				if (gd.Quality > 1)
				{
					sprtipIconQ.gameObject.SetActive(true);
					sprtipIconQ.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(gd.Quality);
				}
				else
				{
					sprtipIconQ.gameObject.SetActive(false);
				}
			}
			objGTip.SetActive(true);
		}
	}

	/// <summary>
	/// Caches child widgets once per component lifetime; every method that touches a label or
	/// slider calls this first. The child paths must match the window's hierarchy, or GetComponent
	/// on a null transform will throw.
	/// </summary>
	private void InitCompent()
	{
		if (!bInit)
		{
			bInit = true;
			labCostMoney = base.transform.FindChild("Lab_CostMoney").GetComponent<UILabel>();
			labCostMoneyOneKey = base.transform.FindChild("Lab_CostMoney_OneKey").GetComponent<UILabel>();
			labStone = base.transform.FindChild("Lab_StoneNum").GetComponent<UILabel>();
			labStoneOneKey = base.transform.FindChild("Lab_StoneNum_OneKey").GetComponent<UILabel>();
			labExp = base.transform.FindChild("Lab_Exp").GetComponent<UILabel>();
			labLv = base.transform.FindChild("Lab_Lv").GetComponent<UILabel>();
			sliExp = base.transform.FindChild("Slider_Exp").GetComponent<UISlider>();
			tsUp = base.transform.FindChild("Slider_Exp/bgup").GetComponent<TweenScale>();
			tsDown = base.transform.FindChild("Slider_Exp/bgdwon").GetComponent<TweenScale>();
			objTLPos = base.transform.FindChild("PanelPos/TopLeft");
			objBRPos = base.transform.FindChild("PanelPos/BottomRight");
			sourceCamera = GameObject.FindGameObjectWithTag("UIRoot").transform.FindChild("Camera").GetComponent<Camera>();
			labMyGem = base.transform.FindChild("Lab_MyGem").GetComponent<UILabel>();
			labMyGold = base.transform.FindChild("Lab_MyGold").GetComponent<UILabel>();
			objLeftTip = base.transform.FindChild("sprLeft").gameObject;
			objRightTip = base.transform.FindChild("sprRight").gameObject;
			sprUpLevel = base.transform.FindChild("Btn_Up/Background").GetComponent<UISprite>();
			sprOneKeyUp = base.transform.FindChild("Btn_OneKeyLevelUp/Background").GetComponent<UISprite>();
			sprRideStone = base.transform.FindChild("spr_stone").GetComponent<UISprite>();
			sprRideStoneQ = base.transform.FindChild("spr_stoneQ").GetComponent<UISprite>();
			sprRideStoneOneKey = base.transform.FindChild("spr_stone_OneKey").GetComponent<UISprite>();
			sprRideStoneQOneKey = base.transform.FindChild("spr_stoneQ_OneKey").GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// The order matters: InitCompent must run before tsUp and tsDown are used, and ShowRide sets
	/// curshowPos before showRideItem builds the slots from it.
	/// </summary>
	public override void Show()
	{
		base.Show();
		InitCompent();
		tsUp.gameObject.SetActive(false);
		tsDown.gameObject.SetActive(false);
		ShowRide();
		showRideItem();
		if (UnitySingleton<UIManager>.Instance.IsShowGuide)
		{
			showGuide(true);
			ShowWingEffect(true);
		}
		else
		{
			ShowWingEffect(false);
		}
	}

	public void showGuide(bool bShow)
	{
		if (objView != null)
		{
			objView.transform.FindChild("Collider").gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// Called when wing experience changes while the window is open. If the level did not change,
	/// the bar eases from the old experience to the new value and the buttons lock for 1.5 seconds;
	/// if the level rose, the bar first fills to the old maximum (pValue) and the buttons lock for
	/// 3 seconds.
	/// </summary>
	public void ExpChange()
	{
		if (showWindow)
		{
			InitCompent();
			int num = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv;
			WingInfo wingInfo = UnitySingleton<DataManager>.Instance.wingInfos[num - 1];
			labMyGold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
			labMyGem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
			// SetMovState reads itemWing, so the slots must already exist from showRideItem.
			SetMovState();
			sTime = 0f;
			isbegin = true;
			if ((int)yLvl == num)
			{
				// fixnum is the difference times fixedDeltaTime. For example, with a step of 0.02
				// seconds there are 50 steps in the one-second animation, so a gain of 100 adds 2
				// per step. Abs keeps the step positive, so yValue only ever rises.
				fixnum = Mathf.Abs((float)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsExp - yValue) / (1f / Time.fixedDeltaTime);
				StartCoroutine(LevelUpNow(1.5f));
			}
			else
			{
				fixnum = Mathf.Abs((float)pValue - yValue) / (1f / Time.fixedDeltaTime);
				StartCoroutine(LevelUpNow(3f));
			}
			needMoney = wingInfo.Gold;
			_showGoodConsume(wingInfo);
		}
	}

	private void ShowWingEffect(bool show)
	{
		if (objView != null)
		{
			Animation animation = objView.transform.FindChild("Anchor/UI_wing_burn").GetComponent<Animation>();
			if (animation != null)
			{
				if (show)
				{
					animation.gameObject.SetActive(true);
					animation.Play();
				}
				else
				{
					animation.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Maps a level to its group. Levels 1 to 6 give group 0, levels 7 to 11 give group 1, and so
	/// on, because wLv - 2 is used above level 1. For example, level 7 gives (7 - 2) / 5 = 1 and
	/// curshowPos = -1, which places the group in slot index 2.
	/// </summary>
	private void setCurLvPos(int wLv)
	{
		if (wLv > 1)
		{
			curLvPos = (wLv - 2) / 5;
		}
		else
		{
			curLvPos = (wLv - 1) / 5;
		}
		curshowPos = curLvPos - 2;
	}

	/// <summary>
	/// Refreshes every cost label for the given level entry and updates the cached requirement
	/// fields; labels turn red where the player falls short.
	/// </summary>
	private void _showGoodConsume(WingInfo info)
	{
		Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		string text = UnitySingleton<DataManager>.Instance.GetString(110255);
		if (mainPlayer.byLevel < info.LevelLimit)
		{
			text = text.Replace("$1$", "[ff0000]" + info.LevelLimit + "[-]");
			SetBtnState(false);
		}
		else
		{
			text = text.Replace("$1$", "[00ff00]" + info.LevelLimit + "[-]");
			SetBtnState(true);
		}
		needLevel = info.LevelLimit;
		labLv.text = text;
		labCostMoney.text = info.Gold.ToString();
		if (mainPlayer.pMoney < info.Gold)
		{
			labCostMoney.color = Color.red;
		}
		else
		{
			labCostMoney.color = Color.green;
		}
		GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(info.StuffIndex);
		string goodsName = goods.GoodsName;
		sprRideStoneOneKey.spriteName = (sprRideStone.spriteName = goods.IconName);
		if (goods.Quality > 1)
		{
			sprRideStoneQ.gameObject.SetActive(true);
			sprRideStoneQOneKey.gameObject.SetActive(true);
			sprRideStoneQOneKey.spriteName = (sprRideStoneQ.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality));
		}
		else
		{
			sprRideStoneQ.gameObject.SetActive(false);
			sprRideStoneQOneKey.gameObject.SetActive(false);
		}
		curRideStoneID = info.StuffIndex;
		haveStone = mainPlayer.GetSameGoodsNum(goodsName);
		needStone = info.StuffCount;
		labStone.text = haveStone + "/" + needStone;
		if (haveStone < needStone)
		{
			labStone.color = Color.red;
			// Example: 3 stones needed, 1 held, and 10 gems per stone give (3 - 1) * 10 = 20 gems.
			gemStuff = (needStone - haveStone) * info.Gems;
		}
		else
		{
			labStone.color = Color.green;
			gemStuff = 0;
		}
		// Counts the single upgrades needed to reach TotalExp. For example, TotalExp 100, current
		// experience 30 and 20 experience per upgrade give ceil(70 / 20) = 4, so the one-key cost
		// is four times the stones and gold.
		int num = Mathf.CeilToInt(1f * (float)(info.TotalExp - (int)mainPlayer.m_nWingsExp) / (float)info.Exp);
		OneKeyneedTStone = info.StuffCount * num;
		OneKeyneedTMoney = info.Gold * num;
		labCostMoneyOneKey.text = OneKeyneedTMoney.ToString();
		if (mainPlayer.pMoney < OneKeyneedTMoney)
		{
			labCostMoneyOneKey.color = Color.red;
		}
		else
		{
			labCostMoneyOneKey.color = Color.green;
		}
		labStoneOneKey.text = haveStone + "/" + OneKeyneedTStone;
		if (haveStone < OneKeyneedTStone)
		{
			labStoneOneKey.color = Color.red;
			needTGem = (OneKeyneedTStone - haveStone) * info.Gems;
		}
		else
		{
			labStoneOneKey.color = Color.green;
			needTGem = 0;
		}
	}

	/// <summary>
	/// Redraws the whole panel from the main player's current state. It returns early with a logged
	/// error when the wing level is 0 or beyond the wingInfos table, leaving the labels as they
	/// were.
	/// </summary>
	public void ShowRide()
	{
		if (showWindow)
		{
			InitCompent();
			Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
			labMyGold.text = mainPlayer.pMoney.ToString();
			labMyGem.text = mainPlayer.pGem.ToString();
			int num = (int)mainPlayer.m_WingLv;
			curWingLv = num;
			canUp = true;
			if (num == 0)
			{
				Helper.LogError("神翼等级为0，无法开放");
				return;
			}
			// This runs before the bounds check, so curshowPos is updated even for an out-of-range
			// level.
			setCurLvPos(num);
			if (num > UnitySingleton<DataManager>.Instance.wingInfos.Count)
			{
				Helper.LogError("神翼等级错误");
				return;
			}
			WingInfo wingInfo = UnitySingleton<DataManager>.Instance.wingInfos[num - 1];
			needLevel = wingInfo.LevelLimit;
			needMoney = wingInfo.Gold;
			labExp.text = mainPlayer.m_nWingsExp + " / " + wingInfo.TotalExp;
			string text = UnitySingleton<DataManager>.Instance.GetString(110255);
			if (mainPlayer.byLevel < wingInfo.LevelLimit)
			{
				text = text.Replace("$1$", "[ff0000]" + wingInfo.LevelLimit + "[-]");
				SetBtnState(false);
			}
			else
			{
				SetBtnState(true);
				text = text.Replace("$1$", "[00ff00]" + wingInfo.LevelLimit + "[-]");
			}
			labLv.text = text;
			_showGoodConsume(wingInfo);
			// A zero TotalExp shows an empty bar instead of dividing by zero.
			if (wingInfo.TotalExp == 0)
			{
				sliExp.sliderValue = 0f;
			}
			else
			{
				sliExp.sliderValue = 1f * (float)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsExp / (float)wingInfo.TotalExp;
			}
		}
	}

	/// <summary>
	/// Both buttons share the level requirement; when it is not met they are drawn with the extra
	/// true flag.
	/// </summary>
	private void SetBtnState(bool canUse)
	{
		if (canUse)
		{
			Helper.SetBtnSprite(sprOneKeyUp, EBTN_TYPE.BTN_GREEN);
			Helper.SetBtnSprite(sprUpLevel, EBTN_TYPE.BTN_GREEN);
		}
		else
		{
			Helper.SetBtnSprite(sprOneKeyUp, EBTN_TYPE.BTN_GREEN, true);
			Helper.SetBtnSprite(sprUpLevel, EBTN_TYPE.BTN_GREEN, true);
		}
	}

	/// <summary>
	/// Checks the single upgrade in order: level, then gold, then stones. A level shortfall fails
	/// without any message. A stone shortfall opens a gem confirmation (type 0) unless the "K_Ride"
	/// setting is 1; in that case it just returns false, and the Btn_Up handler decides whether to
	/// pay with gems.
	/// </summary>
	private bool HaveEnough()
	{
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < needLevel)
		{
			return false;
		}
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney < needMoney)
		{
			UnitySingleton<UIManager>.Instance.CreateTip(true, 110251);
			return false;
		}
		if (haveStone < needStone)
		{
			if (LocalSetting.GetOnlineSetting("K_Ride") != 1)
			{
				string text = string.Empty;
				// With a VIP discount below 1, the gem cost shown is the discounted and truncated
				// value, and the discount text (rate times 10) is appended.
				if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0 && UnitySingleton<DataManager>.Instance.GetMyVipRabate() < 1f)
				{
					text = UnitySingleton<DataManager>.Instance.GetString(100386, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel + " " + UnitySingleton<DataManager>.Instance.GetMyVipRabate() * 10f);
					text = UnitySingleton<DataManager>.Instance.GetString(110253, (int)(UnitySingleton<DataManager>.Instance.GetMyVipRabate() * (float)gemStuff) + text);
				}
				else
				{
					text = UnitySingleton<DataManager>.Instance.GetString(110253, gemStuff.ToString());
				}
				UnitySingleton<UIManager>.Instance.CreatCheckTips(0, text, this);
				return false;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Updates the carousel after the wing level changes. It compares the stored group, show
	/// position and snapshot level with fresh values from setCurLvPos, refreshes all five slots
	/// when the group moved, and plays the level-up effect on the middle slot when the level rose.
	/// </summary>
	private void ShowModel()
	{
		int num = curshowPos;
		int num2 = curLvPos;
		int num3 = (int)yLvl;
		int num4 = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv;
		curWingLv = num4;
		setCurLvPos(num4);
		if (num != curshowPos || num3 != curWingLv)
		{
			if (num2 != curLvPos)
			{
				for (int i = 0; i < 5; i++)
				{
					itemWing[i]._SetData(curshowPos + i, false);
				}
			}
			for (int j = 0; j < 5; j++)
			{
				if (j == 2 && num3 < curWingLv)
				{
					// The effect index is the level's place within its group of five. For example,
					// level 7 gives 6 % 5 = 1 and effect 0, while level 6 gives 0, which is mapped
					// to 5, and effect 4.
					int num5 = (num4 - 1) % 5;
					if (num5 == 0)
					{
						num5 = 5;
					}
					StartCoroutine(itemWing[2].ShowEffect(num5 - 1));
					StartCoroutine(itemWing[j]._SetData(curshowPos + j, 1.5f));
				}
				else
				{
					itemWing[j]._SetData(curshowPos + j, false);
				}
			}
		}
		if (num2 != curLvPos)
		{
			ShowWingEffect(true);
		}
		SetMovState();
	}

	/// <summary>
	/// One fixed step of the bar animation. For the first second it adds fixnum to yValue and shows
	/// yValue against pValue; then, if the level rose, it flashes the bar and refreshes the
	/// carousel, and finally it snaps the label and slider to the real experience and the new
	/// level's TotalExp.
	/// </summary>
	private void ShowExpChang()
	{
		if (isbegin)
		{
			if (sTime < 1f)
			{
				sTime += Time.fixedDeltaTime;
				yValue += fixnum;
				labExp.text = ((int)yValue).ToString() + " / " + pValue;
				if (pValue == 0)
				{
					sliExp.sliderValue = 0f;
				}
				else
				{
					sliExp.sliderValue = yValue / (float)pValue;
				}
			}
			else
			{
				if (!showEnd)
				{
					if (yLvl < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv)
					{
						StartCoroutine(ShowSlider());
						ShowModel();
						showEnd = true;
					}
					else
					{
						showEnd = true;
					}
				}
				if (showEnd)
				{
					pValue = UnitySingleton<DataManager>.Instance.wingInfos[(int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv - 1].TotalExp;
					labExp.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsExp + " / " + pValue;
					if (pValue == 0)
					{
						sliExp.sliderValue = 0f;
					}
					else
					{
						sliExp.sliderValue = 1f * (float)(int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsExp / (float)pValue;
					}
					isbegin = false;
					showEnd = false;
				}
			}
		}
	}

	/// <summary>
	/// Flash effect: both bar overlays stretch from width 0 to 800 over 0.5 seconds, then after 0.7
	/// seconds they are collapsed, disabled and hidden again.
	/// </summary>
	private IEnumerator ShowSlider()
	{
		tsUp.gameObject.SetActive(true);
		tsDown.gameObject.SetActive(true);
		tsUp.Reset();
		tsDown.Reset();
		tsUp.from = new Vector3(0f, 4f, 1f);
		tsDown.from = new Vector3(0f, 4f, 1f);
		tsUp.to = new Vector3(800f, 4f, 1f);
		tsDown.to = new Vector3(800f, 4f, 1f);
		tsUp.duration = 0.5f;
		tsDown.duration = 0.5f;
		tsUp.enabled = true;
		tsDown.enabled = true;
		yield return new WaitForSeconds(0.7f);
		tsUp.gameObject.transform.localScale = new Vector3(0f, 4f, 1f);
		tsDown.gameObject.transform.localScale = new Vector3(0f, 4f, 1f);
		tsUp.enabled = false;
		tsDown.enabled = false;
		tsUp.gameObject.SetActive(false);
		tsDown.gameObject.SetActive(false);
	}

	private void FixedUpdate()
	{
		ShowExpChang();
		checkClickTime();
	}

	/// <summary>
	/// FixedUpdate calls this, and there Time.deltaTime equals the fixed step, so the debounce
	/// lasts about one second of fixed steps.
	/// </summary>
	private void checkClickTime()
	{
		if (bWaitClick)
		{
			clickTime -= Time.deltaTime;
			if (clickTime <= 0.01f)
			{
				bWaitClick = false;
				clickTime = 1f;
			}
		}
	}

	/// <summary>
	/// One-key version of HaveEnough, using the one-key gold and stone totals. When stones are
	/// short and "K_RideOneKey" is not 1, it shows confirmation type 1. When the setting is 1, it
	/// returns false either way and only warns if gems are short, leaving the gem payment to the
	/// Btn_OneKeyLevelUp handler.
	/// </summary>
	private bool HaveEnoughToUpStar()
	{
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < needLevel)
		{
			return false;
		}
		int num = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv;
		WingInfo wingInfo = UnitySingleton<DataManager>.Instance.wingInfos[num - 1];
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney < OneKeyneedTMoney)
		{
			UnitySingleton<UIManager>.Instance.CreateTip(true, 110251);
			return false;
		}
		if (OneKeyneedTStone > haveStone)
		{
			if (LocalSetting.GetOnlineSetting("K_RideOneKey") != 1)
			{
				needTGem = (OneKeyneedTStone - haveStone) * wingInfo.Gems;
				string text = string.Empty;
				if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel > 0 && UnitySingleton<DataManager>.Instance.GetMyVipRabate() < 1f)
				{
					text = UnitySingleton<DataManager>.Instance.GetString(100386, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel + " " + UnitySingleton<DataManager>.Instance.GetMyVipRabate() * 10f);
					text = UnitySingleton<DataManager>.Instance.GetString(110253, (int)(UnitySingleton<DataManager>.Instance.GetMyVipRabate() * (float)needTGem) + text);
				}
				else
				{
					text = UnitySingleton<DataManager>.Instance.GetString(110253, needTGem.ToString());
				}
				UnitySingleton<UIManager>.Instance.CreatCheckTips(1, text, this);
				return false;
			}
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= needTGem)
			{
				return false;
			}
			UnitySingleton<UIManager>.Instance.GemNotEnough();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Snapshots the current level, experience and TotalExp so that ExpChange and ShowModel can
	/// compare them with the values that arrive after the server replies.
	/// </summary>
	public void InitUp()
	{
		pValue = UnitySingleton<DataManager>.Instance.wingInfos[(int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv - 1].TotalExp;
		yValue = (float)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsExp;
		yLvl = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv;
	}

	/// <summary>
	/// Both upgrade buttons share one flow: debounce, refuse at level 36, and while canUp is set
	/// snapshot state, try a normal upgrade, and otherwise pay with gems if auto-confirm is on and
	/// gems suffice. If none of these apply, a generic tip is shown.
	/// </summary>
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (name)
		{
		case "Btn_OneKeyLevelUp":
		{
			if (bWaitClick)
			{
				break;
			}
			clickTime = 1f;
			bWaitClick = true;
			Player oneKeyPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
			if (oneKeyPlayer.m_WingLv == 36)
			{
				UnitySingleton<UIManager>.Instance.ShowTip(EMessageTipType.Normal, UnitySingleton<DataManager>.Instance.GetString(120506));
			}
			else if (canUp)
			{
				InitUp();
				ShowModel();
				if (HaveEnoughToUpStar())
				{
					SendUpStar(0);
				}
				else if (LocalSetting.GetOnlineSetting("K_RideOneKey") == 1 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= needTGem)
				{
					SendUpStar(1);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.ShowTip(EMessageTipType.Normal, UnitySingleton<DataManager>.Instance.GetString(130351));
				}
			}
			break;
		}
		case "Btn_Up":
		{
			if (bWaitClick)
			{
				break;
			}
			clickTime = 1f;
			bWaitClick = true;
			Player upPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
			if (upPlayer.m_WingLv == 36)
			{
				UnitySingleton<UIManager>.Instance.ShowTip(EMessageTipType.Normal, UnitySingleton<DataManager>.Instance.GetString(120506));
			}
			else if (canUp)
			{
				InitUp();
				ShowModel();
				if (HaveEnough())
				{
					SendLevelUp(0);
				}
				else if (LocalSetting.GetOnlineSetting("K_Ride") == 1 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= gemStuff)
				{
					SendLevelUp(1);
				}
				else
				{
					UnitySingleton<UIManager>.Instance.ShowTip(EMessageTipType.Normal, UnitySingleton<DataManager>.Instance.GetString(130351));
				}
			}
			break;
		}
		case "spr_stone":
		case "spr_stone_OneKey":
			showTip(UnitySingleton<GoodsManager>.Instance.GetGoods(curRideStoneID));
			break;
		case "btnCloseInfo":
		case "btnCloseInfo2":
			objBCollider.gameObject.SetActive(false);
			UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
			objGTip.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Puts every slot into its upgrade state and blocks new requests for Delay seconds.
	/// </summary>
	private IEnumerator LevelUpNow(float Delay)
	{
		for (int i = 0; i < 5; i++)
		{
			itemWing[i].SetUpState(true);
		}
		canUp = false;
		yield return new WaitForSeconds(Delay);
		for (int j = 0; j < 5; j++)
		{
			itemWing[j].SetUpState(false);
		}
		canUp = true;
	}

	private void SendUpStar(byte useGem)
	{
		MSGC2S_UPGRADEWINGSSTAR mSG = new MSGC2S_UPGRADEWINGSSTAR();
		mSG.useGems = useGem;
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSG));
	}

	/// <summary>
	/// Handles the gem confirmation from HaveEnough (type 0) or HaveEnoughToUpStar (type 1). A
	/// checked box stores the setting, so later shortfalls skip the dialog; OK sends the request
	/// with gems, and Cancel does nothing.
	/// </summary>
	public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
	{
		switch (btnType)
		{
		case EBtnType.OK:
			switch (type)
			{
			case 0:
				if (bCheck)
				{
					LocalSetting.SetOnlineSetting("K_Ride", 1);
				}
				SendLevelUp(1);
				break;
			case 1:
				if (bCheck)
				{
					LocalSetting.SetOnlineSetting("K_RideOneKey", 1);
				}
				SendUpStar(1);
				break;
			}
			break;
		case EBtnType.Cancel:
			break;
		}
	}

	/// <summary>
	/// With useGem 0 the checks are run again, so an accidental call without resources sends
	/// nothing; useGem 1 always sends.
	/// </summary>
	private void SendLevelUp(byte useGem)
	{
		if (useGem == 1 || HaveEnough())
		{
			MSGC2S_UPGRADEWINGS mSG = new MSGC2S_UPGRADEWINGS();
			mSG.useGems = useGem;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSG));
		}
	}

	/// <summary>
	/// Tears down the 3D view and clears the references UIManager held into it. The first time the
	/// window closes while HotKey[16] is not 1, it plays the wing button effect and asks the server
	/// to set that key to 1.
	/// </summary>
	public override void Hide()
	{
		if (!showWindow)
		{
			return;
		}
		ClearAllItem();
		UnityEngine.Object.Destroy(objView.gameObject);
		UnitySingleton<UIManager>.Instance.tranWingCamera = null;
		UnitySingleton<UIManager>.Instance.sysWingBase = null;
		UnitySingleton<UIManager>.Instance.sysWingPro = null;
		UnitySingleton<UIManager>.Instance.sysWingTopTip = null;
		objView = null;
		bTipInit = false;
		UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[16] != 1)
		{
			UnitySingleton<UIManager>.Instance.ShowWingBtnEffect();
			MSGC2S_SETHOTKEY mSGC2S_SETHOTKEY = new MSGC2S_SETHOTKEY();
			mSGC2S_SETHOTKEY.ucIndex = 16;
			mSGC2S_SETHOTKEY.unKeyVal = 1u;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_SETHOTKEY));
		}
		base.Hide();
	}

	private void UpdateAllWing()
	{
		for (int i = 0; i < 5; i++)
		{
			itemWing[i].UpdateWingShow();
		}
	}

	/// <summary>
	/// Slots are nulled so that showRideItem fetches them again from a freshly instantiated view.
	/// </summary>
	private void ClearAllItem()
	{
		for (int i = 0; i < 5; i++)
		{
			itemWing[i].DestoryMe();
			itemWing[i] = null;
		}
	}

	/// <summary>
	/// Loads the ViewRide prefab when no view exists, registers its text and camera objects with
	/// UIManager, fits its viewport to this window's corner markers, and binds the five slots to
	/// groups curshowPos through curshowPos + 4.
	/// </summary>
	private void showRideItem()
	{
		if (objView == null)
		{
			objView = UnityEngine.Object.Instantiate(Resources.Load("ViewRide")) as GameObject;
			objView.SetActive(true);
			bTipInit = false;
		}
		objView.transform.localPosition = new Vector3(-10f, 0f, 0f);
		UnitySingleton<UIManager>.Instance.sysWingBase = objView.transform.FindChild("Anchor/sysBase").GetComponent<HUDText>();
		UnitySingleton<UIManager>.Instance.sysWingPro = objView.transform.FindChild("Anchor/showProp").GetComponent<HUDText>();
		UnitySingleton<UIManager>.Instance.sysWingTopTip = objView.transform.FindChild("Anchor(Top)/UINormalTip").GetComponent<UITopTip>();
		UnitySingleton<UIManager>.Instance.tranWingCamera = objView.transform.FindChild("ViewCamera");
		UIViewport uIViewport = objView.transform.FindChild("ViewCamera").GetComponent<UIViewport>();
		uIViewport.topLeft = objTLPos;
		uIViewport.bottomRight = objBRPos;
		uIViewport.sourceCamera = sourceCamera;
		objBCollider = objView.transform.FindChild("Collider").gameObject;
		objBCollider.SetActive(false);
		Transform transform = objView.transform.FindChild("Anchor/Panel").transform;
		for (int i = 0; i < 5; i++)
		{
			itemWing[i] = transform.FindChild("Item_RideInfo" + i).GetComponent<Item_RideInfo>();
			itemWing[i].InitData(curshowPos + i, this);
		}
		SetMovState();
	}

	/// <summary>
	/// With N = wingInfos.Count / 5 groups, the left arrow hides when the first group is in the
	/// middle (curshowPos -2) and the right arrow hides at N - 3, when the last group is in the
	/// middle. For example, 36 entries give N = 7 and a right limit of 4.
	/// </summary>
	private void SetMovState()
	{
		int num = UnitySingleton<DataManager>.Instance.wingInfos.Count / 5;
		for (int i = 0; i < 5; i++)
		{
			if (curshowPos <= -2)
			{
				objLeftTip.SetActive(false);
				itemWing[i].SetCanMovLeft(false);
			}
			else
			{
				objLeftTip.SetActive(true);
				itemWing[i].SetCanMovLeft(true);
			}
			if (curshowPos >= num - 3)
			{
				objRightTip.SetActive(false);
				itemWing[i].SetCanMovRight(false);
			}
			else
			{
				objRightTip.SetActive(true);
				itemWing[i].SetCanMovRight(true);
			}
		}
	}

	/// <summary>
	/// Runs after a slide towards later groups. The view moves one group, then the array rotates
	/// left so the old first slot becomes slot 4 and shows the group after slot 3, and the panel
	/// offset returns to zero. Past the limit it clamps and changes nothing.
	/// </summary>
	public override void MoveNextEnd()
	{
		curshowPos++;
		if (curshowPos > UnitySingleton<DataManager>.Instance.wingInfos.Count / 5 - 3)
		{
			curshowPos = UnitySingleton<DataManager>.Instance.wingInfos.Count / 5 - 3;
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			itemWing[i].MovUp();
		}
		Item_RideInfo item_RideInfo = itemWing[0];
		for (int j = 0; j < 4; j++)
		{
			itemWing[j] = itemWing[j + 1];
		}
		itemWing[4] = item_RideInfo;
		itemWing[4].MovEnd(itemWing[3].GetCurPos() + 1);
		Transform transform = objView.transform.FindChild("Anchor/Panel").transform;
		transform.localPosition = Vector3.zero;
		SetMovState();
	}

	/// <summary>
	/// Mirror of MoveNextEnd: the view moves one group back, the last slot is recycled to index 0
	/// showing the group before slot 1, and curshowPos is clamped at -2.
	/// </summary>
	public override void MoveUpEnd()
	{
		curshowPos--;
		if (curshowPos < -2)
		{
			curshowPos = -2;
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			itemWing[i].MovDown();
		}
		Item_RideInfo item_RideInfo = itemWing[4];
		for (int num = 3; num >= 0; num--)
		{
			itemWing[num + 1] = itemWing[num];
		}
		itemWing[0] = item_RideInfo;
		itemWing[0].MovFirst(itemWing[1].GetCurPos() - 1);
		Transform transform = objView.transform.FindChild("Anchor/Panel").transform;
		transform.localPosition = Vector3.zero;
		SetMovState();
	}
}
