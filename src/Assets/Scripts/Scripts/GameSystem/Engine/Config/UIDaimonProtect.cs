/*
 * Shows one daimon's detail panel (icon, name, level, effect, experience bar and equip button) and
 * animates the experience gained when other daimons are swallowed into it. SetDaimonInfo fills the
 * panel and caches the player's copy in CurDaimon. RestSetPro then previews a swallow: it sums the
 * chosen daimons' experience and draws the projected level on the second bar, PowerBar_.
 * UpdateShow starts the animation, and FixedUpdate runs it for one second of fixed steps. Each
 * time the main bar fills, it rolls over through UpdateSlider; at the end it copies the previewed
 * level and value into the live labels. Clicks route through OnUIEvent to the swallow layout, to
 * closing back to the daimon UI, or to an equip or unequip request sent over the game net.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDaimonProtect : UIWindow
{
	/// <summary>
	/// Guards InitCompent so that the child lookups run only once for each window instance.
	/// </summary>
	private bool bInit;

	private UISlicedSprite daimonSpr;

	private UILabel nameLable;

	private UILabel leveLable;

	private UILabel curEffectLable;

	private UILabel curExpLable;

	private UILabel proLable;

	private UILabel levelAddLable;

	private UILabel curExptAddLable;

	private UILabel nexEffectAddLabl;

	private UISlider slider;

	private GameObject Btn_Swallow;

	private GameObject Btn_Close;

	private GameObject Btn_IsEquip;

	private UILabel IsEquipLable;

	private UISlicedSprite IsEquipBg;

	private int daimonId;

	/// <summary>
	/// The player's own Daimon with daimonId; RestSetPro, FixedUpdate, OnIsEquip and the bool
	/// SetBntState all read it, so SetDaimonInfo must run before them.
	/// </summary>
	private Daimon CurDaimon;

	/// <summary>
	/// Seconds left in the fill animation; it is set back to 1 when a run ends and on every level
	/// rollover.
	/// </summary>
	private float lasttime = 1f;

	private TweenAlpha expSlider;

	private TweenAlpha expSlider_;

	/// <summary>
	/// Second bar that shows the previewed total after swallowing; its Foreground_ fade is
	/// expSlider_.
	/// </summary>
	private UISlider slider_;

	private GameObject GemAndGoldObj;

	private GameObject UpGradeEffectObj;

	private GameObject NeedGoldObj;

	private GameObject DescLable;

	private UILabel GoldLable;

	private UILabel GemLable;

	private UILabel UpNeedGoldLable;

	private UILabel CurEffectValue;

	private GameObject MaxValueObj;

	/// <summary>
	/// The instantiated tip effect; it stays null until UpdateShowMain finishes, and Show checks it
	/// to decide whether to start the load.
	/// </summary>
	private GameObject effectobj;

	private Animation effect;

	/// <summary>
	/// True while the effect is playing, so that FixedUpdate can hide the effect once its single
	/// play stops.
	/// </summary>
	private bool beffect;

	//判断是否开始播放实时升级
	private bool bshoweffect;

	//吞噬过后 经验总值增加
	private float addNum;

	private float CurSliderValue;

	/// <summary>
	/// Experience drawn by the running animation within curLevel; it restarts at 0 on each
	/// rollover.
	/// </summary>
	private float CurMainExp;

	/// <summary>
	/// Level predicted by RestSetPro; 0 when it returns early at max level. FixedUpdate rolls the
	/// bar over only while curLevel is below it.
	/// </summary>
	private int newlevel;

	/// <summary>
	/// Level the animation is currently drawing; SetDaimonInfo starts it at the daimon's level.
	/// </summary>
	private int curLevel;

	/// <summary>
	/// Current experience plus the swallowed experience, from RestSetPro; UpdateSlider uses it to
	/// set the step rate after a rollover.
	/// </summary>
	private int updateExp;

	/// <summary>
	/// Set after an equip click so that UpdateShow skips the swallow animation; InitData and
	/// ShowSwallow clear it.
	/// </summary>
	private bool IsPostion;
	private static Dictionary<string, int> og;

	public UIDaimonProtect()
	{
	}

	/// <summary>
	/// Each path must exist: FindChild returns null for a missing child, and the chained
	/// .gameObject or GetComponent then raises a NullReferenceException.
	/// </summary>
	private void InitCompent()
	{
		if (bInit)
		{
			return;
		}
		GemAndGoldObj = base.transform.FindChild("GoldAndGem")
			.gameObject;
		UpGradeEffectObj = base.transform.FindChild("MagicDetailed/UpGradeEffect")
			.gameObject;
		NeedGoldObj = base.transform.FindChild("MagicDetailed/NeedGold")
			.gameObject;
		DescLable = base.transform.FindChild("MagicDetailed/GoldDesc")
			.gameObject;
		GoldLable = GemAndGoldObj.transform.FindChild("goldlable")
			.GetComponent<UILabel>();
		GemLable = GemAndGoldObj.transform.FindChild("gemlable")
			.GetComponent<UILabel>();
		daimonSpr = base.transform.FindChild("MagicDetailed/MagicIcon")
			.GetComponent<UISlicedSprite>();
		nameLable = base.transform.FindChild("MagicDetailed/name")
			.GetComponent<UILabel>();
		leveLable = base.transform.FindChild("MagicDetailed/level_")
			.GetComponent<UILabel>();
		levelAddLable = UpGradeEffectObj.transform.FindChild("levelAdd_")
			.GetComponent<UILabel>();
		curEffectLable = base.transform.FindChild("MagicDetailed/curEffect_")
			.GetComponent<UILabel>();
		curExptAddLable = base.transform.FindChild("MagicDetailed/curExptAdd_")
			.GetComponent<UILabel>();
		nexEffectAddLabl = UpGradeEffectObj.transform.FindChild("nextceffectAdd_")
			.GetComponent<UILabel>();
		curExpLable = base.transform.FindChild("MagicDetailed/curExp_")
			.GetComponent<UILabel>();
		slider = base.transform.FindChild("MagicDetailed/PowerBar")
			.GetComponent<UISlider>();
		Btn_Swallow = base.transform.FindChild("Btn_Swallow")
			.gameObject;
		Btn_Close = base.transform.FindChild("Btn_Close")
			.gameObject;
		Btn_IsEquip = base.transform.FindChild("Btn_IsEquip")
			.gameObject;
		IsEquipLable = Btn_IsEquip.transform.FindChild("Label")
			.GetComponent<UILabel>();
		IsEquipBg = Btn_IsEquip.transform.FindChild("bg")
			.GetComponent<UISlicedSprite>();
		expSlider = slider.transform.FindChild("Foreground")
			.GetComponent<TweenAlpha>();
		slider_ = base.transform.FindChild("MagicDetailed/PowerBar_")
			.GetComponent<UISlider>();
		expSlider_ = slider_.transform.FindChild("Foreground_")
			.GetComponent<TweenAlpha>();
		UpNeedGoldLable = NeedGoldObj.transform.FindChild("GoldLable")
			.GetComponent<UILabel>();
		CurEffectValue = base.transform.FindChild("MagicDetailed/curEffectValue")
			.GetComponent<UILabel>();
		MaxValueObj = base.transform.FindChild("MagicDetailed/curMaxValue")
			.gameObject;
		bInit = true;
		effect = null;
	}

	/// <summary>
	/// Puts the panel back in its browsing layout on every Show: right-hand position, its three
	/// buttons visible, and the cost, preview, max-level and gold/gem widgets hidden.
	/// </summary>
	private void InitData()
	{
		base.transform.localPosition = new Vector3(220f, 71f, -90f);
		Btn_Swallow.SetActive(true);
		Btn_Close.SetActive(true);
		Btn_IsEquip.SetActive(true);
		DescLable.SetActive(true);
		NeedGoldObj.SetActive(false);
		UpGradeEffectObj.gameObject.SetActive(false);
		curExptAddLable.gameObject.SetActive(false);
		MaxValueObj.SetActive(false);
		GemAndGoldObj.SetActive(false);
		IsPostion = false;
	}

	public override void Show()
	{
		InitCompent();
		InitData();
		base.Show();
		// Loads the effect only when no instance exists yet.
		if (effectobj == null)
		{
			StartCoroutine(UpdateShowMain());
		}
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
			_OnClik(name);
			break;
		}
	}

	/// <summary>
	/// name is the clicked object's name, matching the button children found in InitCompent.
	/// </summary>
	private void _OnClik(string name)
	{
		switch (name)
		{
		case "Btn_Swallow":
			ShowSwallow();
			break;
		case "Btn_Close":
			Hide();
			UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowReturnUI();
			break;
		case "Btn_IsEquip":
			OnIsEquip();
			// Set after the request is sent, so a later UpdateShow does not play the swallow
			// animation.
			IsPostion = true;
			break;
		}
	}

	/// <summary>
	/// Moves the panel to the left, hides its own buttons, shows the player's current gold and
	/// gems, and opens the swallow chooser; RestCheckInfo restores this layout.
	/// </summary>
	public void ShowSwallow()
	{
		base.transform.localPosition = new Vector3(-248f, 71f, -90f);
		Btn_Swallow.SetActive(false);
		Btn_Close.SetActive(false);
		Btn_IsEquip.SetActive(false);
		GoldLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
		GemLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
		GemAndGoldObj.SetActive(true);
		UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowSwallowChooseUI();
		IsPostion = false;
	}

	/// <summary>
	/// Unlike InitData, this leaves the preview, cost and max-level widgets as they are.
	/// </summary>
	public void RestCheckInfo()
	{
		base.transform.localPosition = new Vector3(220f, 71f, -90f);
		Btn_Swallow.SetActive(true);
		Btn_Close.SetActive(true);
		Btn_IsEquip.SetActive(true);
		GemAndGoldObj.SetActive(false);
	}

	/// <summary>
	/// Calls Show first so the widgets exist. LevelList is indexed by level - 1, so level 1 reads
	/// entry 0. With curexp 30 and NeedExp 120, both bars start at 0.25.
	/// </summary>
	public void SetDaimonInfo(Daimon daimon)
	{
		Show();
		daimonId = daimon.id;
		daimonSpr.spriteName = daimon.GetIconName();
		nameLable.text = daimon.GetShowName();
		leveLable.text = "LV." + daimon.level;
		curEffectLable.text = daimon.GetPropDesc();
		CurEffectValue.text = daimon.GetPropValue();
		curExpLable.text = daimon.curexp + "/" + daimon.daimoninfo.LevelList[daimon.level - 1].NeedExp;
		slider.sliderValue = (float)daimon.curexp / (float)daimon.daimoninfo.LevelList[daimon.level - 1].NeedExp;
		// Later reads go to the player's copy of the daimon, fetched by id, not to the object
		// passed in.
		CurDaimon = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonId);
		//判断是否穿上
		SetBntState((int)daimon.pos);
		expSlider.enabled = false;
		slider_.sliderValue = (float)daimon.curexp / (float)daimon.daimoninfo.LevelList[daimon.level - 1].NeedExp;
		expSlider_.enabled = false;
		bshoweffect = false;
		beffect = false;
		// Stops an effect still playing from the daimon shown before.
		if (effect != null && effect.isPlaying)
		{
			effect.Stop();
			effect.gameObject.SetActive(false);
		}
		CurSliderValue = slider.sliderValue;
		CurMainExp = (float)daimon.curexp;
		// The preview labels start at the current level and value, so FixedUpdate's copy-back
		// changes nothing when no level was gained.
		levelAddLable.text = "LV." + daimon.level;
		nexEffectAddLabl.text = daimon.GetPropValue();
		// At the last LevelList entry, the max marker replaces the experience text and the bar is
		// drawn full.
		if (daimon.level == daimon.daimoninfo.LevelList.Count)
		{
			curExpLable.gameObject.SetActive(false);
			MaxValueObj.SetActive(true);
			slider.sliderValue = 1f;
		}
		else
		{
			curExpLable.gameObject.SetActive(true);
			MaxValueObj.SetActive(false);
		}
		curLevel = daimon.level;
	}

	/// <summary>
	/// pos above zero gets sprite Btn_01 and string 100029; zero or below gets Btn_02_1 and string
	/// 100028.
	/// </summary>
	public void SetBntState(int pos)
	{
		if (pos > 0)
		{
			IsEquipBg.spriteName = "Btn_01";
			IsEquipLable.text = UnitySingleton<DataManager>.Instance.GetString(100029);
		}
		else
		{
			IsEquipBg.spriteName = "Btn_02_1";
			IsEquipLable.text = UnitySingleton<DataManager>.Instance.GetString(100028);
		}
	}

	/// <summary>
	/// Same choice, but it reads CurDaimon.pos. When the daimon is not equipped,
	/// Helper.SetBtnSprite is called with true as a third argument if IsCanEquip is false.
	/// </summary>
	public void SetBntState(bool IsCanEquip)
	{
		if (CurDaimon.pos > 0)
		{
			IsEquipBg.spriteName = "Btn_01";
			IsEquipLable.text = UnitySingleton<DataManager>.Instance.GetString(100029);
		}
		else
		{
			IsEquipBg.spriteName = "Btn_02_1";
			IsEquipLable.text = UnitySingleton<DataManager>.Instance.GetString(100028);
			if (IsCanEquip)
			{
				Helper.SetBtnSprite(IsEquipBg, EBTN_TYPE.BTN_GREEN);
			}
			else
			{
				Helper.SetBtnSprite(IsEquipBg, EBTN_TYPE.BTN_GREEN, true);
			}
		}
	}

	public int SetSwallowMainID()
	{
		return daimonId;
	}

	/// <summary>
	/// Runs when the main bar fills during the animation: it moves to the next level, restarts its
	/// experience at 0 and resets the one-second timer. With updateExp 500, addNum becomes 10 per
	/// step. Once curLevel reaches 9, it does nothing.
	/// </summary>
	private void UpdateSlider()
	{
		if (curLevel < 9)
		{
			addNum = (float)updateExp / 50f;
			lasttime = 1f;
			curLevel++;
			CurMainExp = 0f;
			slider.sliderValue = CurMainExp / (float)CurDaimon.daimoninfo.LevelList[curLevel - 1].NeedExp;
		}
	}

	/// <summary>
	/// Hides the effect after its single play ends, and steps the fill animation while bshoweffect
	/// is set.
	/// </summary>
	private void FixedUpdate()
	{
		if (beffect && effect != null && !effect.isPlaying)
		{
			effect.Stop();
			effect.gameObject.SetActive(false);
			beffect = false;
		}
		if (bshoweffect)
		{
			lasttime -= Time.fixedDeltaTime;
			if (lasttime > 0f)
			{
				// addNum is the gain divided by 50, so with Unity's default 0.02 s fixed step, the
				// one second adds the whole gain. A gain of 100 adds 2 per step over about 50
				// steps.
				CurMainExp += addNum;
				curExpLable.text = (int)CurMainExp + "/" + CurDaimon.daimoninfo.LevelList[curLevel - 1].NeedExp;
				slider.sliderValue = CurMainExp / (float)CurDaimon.daimoninfo.LevelList[curLevel - 1].NeedExp;
				// The bar rolls over only while a higher level was predicted, so no level-up
				// happens when newlevel is 0.
				if (slider.sliderValue >= 1f && curLevel < newlevel)
				{
					UpdateSlider();
				}
			}
			else
			{
				// When the second is over, this commits the previewed level and value into the
				// live labels, hides the preview and cost widgets, and refreshes gold and gems.
				bshoweffect = false;
				lasttime = 1f;
				slider_.sliderValue = 0f;
				slider_.gameObject.SetActive(false);
				leveLable.text = levelAddLable.text;
				CurEffectValue.text = nexEffectAddLabl.text;
				UpGradeEffectObj.SetActive(false);
				curExptAddLable.gameObject.SetActive(false);
				NeedGoldObj.SetActive(false);
				DescLable.SetActive(true);
				GoldLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
				GemLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
				// Clears the preview texts for the next RestSetPro.
				levelAddLable.text = (curExptAddLable.text = (nexEffectAddLabl.text = null));
				// Checks CurDaimon.level, not curLevel, when deciding whether to show the max
				// marker.
				if (CurDaimon.level == CurDaimon.daimoninfo.LevelList.Count)
				{
					curExpLable.gameObject.SetActive(false);
					MaxValueObj.SetActive(true);
					slider.sliderValue = 1f;
				}
				else
				{
					curExpLable.gameObject.SetActive(true);
					MaxValueObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Acts only after InitCompent has run and when the refresh did not come from an equip click.
	/// It hides the preview bar and plays the effect if it has loaded.
	/// </summary>
	public void UpdateShow()
	{
		if (bInit && !IsPostion)
		{
			slider_.sliderValue = 0f;
			slider_.gameObject.SetActive(false);
			if (effect != null)
			{
				effect.gameObject.SetActive(true);
				effect.Play();
				beffect = true;
			}
			bshoweffect = true;
		}
	}

	/// <summary>
	/// Waits for the download, instantiates the effect under this panel and sets WrapMode.Once so
	/// that FixedUpdate can see it stop.
	/// </summary>
	private System.Collections.IEnumerator UpdateShowMain()
	{
		yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_Express_tip", AssetType.Effect));
		effectobj = (GameObject)Object.Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_Express_tip", AssetType.Effect));
		effectobj.transform.parent = base.transform;
		effectobj.transform.localPosition = new Vector3(-150f, 140f, -60f);
		effectobj.transform.localScale = Vector3.one;
		effect = effectobj.GetComponent<Animation>();
		if (effect != null)
		{
			effect.wrapMode = WrapMode.Once;
			effectobj.SetActive(false);
		}
		UnitySingleton<AssetManager>.Instance.Unload("effect_Express_tip", AssetType.Effect);
	}

	/// <summary>
	/// Previews swallowing the given daimons. The experience sum doubles as the gold cost shown.
	/// Example: level 2, curexp 50, swallowed 200 gives 250. If LevelList[1].NeedExp is 100 and
	/// LevelList[2].NeedExp is 300, the loop stops at j = 2 and newlevel = 3. Reaching the last
	/// entry gives newlevel = LevelList.Count.
	/// </summary>
	public void RestSetPro(List<int> SwallowId)
	{
		newlevel = 0;
		int num = 0;
		if (CurDaimon.IsMaxLevel())
		{
			return;
		}
		for (int i = 0; i < SwallowId.Count; i++)
		{
			num += GetDaimonExp(SwallowId[i]);
		}
		if (num > 0)
		{
			curExptAddLable.gameObject.SetActive(true);
			NeedGoldObj.SetActive(true);
			DescLable.SetActive(false);
			UpNeedGoldLable.text = num.ToString();
		}
		else
		{
			curExptAddLable.gameObject.SetActive(false);
			NeedGoldObj.SetActive(false);
			DescLable.SetActive(true);
		}
		curExpLable.gameObject.SetActive(true);
		MaxValueObj.SetActive(false);
		curExptAddLable.text = "+" + num;
		addNum = (float)num / 50f;
		// From here on, num includes the current experience, so the level search compares the
		// total against each level's NeedExp.
		num += CurDaimon.curexp;
		updateExp = num;
		if (num < CurDaimon.daimoninfo.LevelList[CurDaimon.level - 1].NeedExp)
		{
			slider_.sliderValue = (float)num / (float)CurDaimon.daimoninfo.LevelList[CurDaimon.level - 1].NeedExp;
			// Restarts the preview bar's fade from the start.
			expSlider_.Reset();
			expSlider_.enabled = true;
			slider_.gameObject.SetActive(true);
			UpGradeEffectObj.SetActive(false);
			levelAddLable.text = "LV." + CurDaimon.level;
			nexEffectAddLabl.text = CurDaimon.GetPropValue();
		}
		else if (num >= CurDaimon.daimoninfo.LevelList[CurDaimon.level - 1].NeedExp)
		{
			for (int j = CurDaimon.level - 1; j < CurDaimon.daimoninfo.LevelList.Count; j++)
			{
				if (num < CurDaimon.daimoninfo.LevelList[j].NeedExp || (num >= CurDaimon.daimoninfo.LevelList[j].NeedExp && j == CurDaimon.daimoninfo.LevelList.Count - 1))
				{
					newlevel = j + 1;
					UpGradeEffectObj.SetActive(true);
					levelAddLable.text = "LV." + newlevel;
					nexEffectAddLabl.text = "+" + CurDaimon.daimoninfo.LevelList[newlevel - 1]._Value;
					slider_.sliderValue = 1f;
					expSlider_.Reset();
					expSlider_.enabled = true;
					slider_.gameObject.SetActive(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Experience one daimon gives when swallowed: curexp plus BaseExp, plus the current level's
	/// _Value when Addonproptype is "DAIMON_ADD_EXP". An id the player lacks gives 0. Example: 40 +
	/// 100 + 20 = 160.
	/// </summary>
	private int GetDaimonExp(int daimonid)
	{
		int num = 0;
		Daimon daimon = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(daimonid);
		if (daimon != null)
		{
			num += daimon.curexp + daimon.daimoninfo.BaseExp;
			if (daimon.daimoninfo.Addonproptype.Equals("DAIMON_ADD_EXP"))
			{
				num += daimon.daimoninfo.LevelList[daimon.level - 1]._Value;
			}
		}
		return num;
	}

	/// <summary>
	/// Sends unequip when CurDaimon.pos is above zero and equip otherwise, with only CurDaimon.id
	/// in the message; the panel itself is not changed here.
	/// </summary>
	private void OnIsEquip()
	{
		if (CurDaimon.pos > 0)
		{
			MSGC2S_DAIMON_UNEQUIP mSGC2S_DAIMON_UNEQUIP = new MSGC2S_DAIMON_UNEQUIP();
			mSGC2S_DAIMON_UNEQUIP.id = CurDaimon.id;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_DAIMON_UNEQUIP));
		}
		else
		{
			MSGC2S_DAIMON_EQUIP mSGC2S_DAIMON_EQUIP = new MSGC2S_DAIMON_EQUIP();
			mSGC2S_DAIMON_EQUIP.id = CurDaimon.id;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_DAIMON_EQUIP));
		}
	}
}
