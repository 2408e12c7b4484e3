/*
 * Drives the equipment refining window for one item at a time. InitData fills it from the server's
 * info message and records the shared state: showgoods, CurStart, MaxLuckyValue and UpStratGem.
 * The refine button sends a recast request. ShowNewProp then shows the preview and swaps the
 * refine button for the replace/give-up pair. RetShow moves the preview into the current column.
 * Star upgrades go through a confirmation tip, then OnMessageBox, then the server, then UpStrat.
 * Show must run first because InitCompent looks up every child component. The effect is loaded
 * once by a coroutine, and Update hides it after each playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 装备炼制UI
/// </summary>
public class UIRefine : UIWindow
{
    //星级的最大数量
    private const int MaxStrat = 5;
    //炼制装备
    private UISprite GoodsIcon;
    private UISlicedSprite IconLevel;
    private UILabel GoodsName;
    private UILabel GoodsLevel;
    //幸运值
    private UILabel LuckyValue;
    //装备属性Label,原始属性
    private UILabel PropOld;
    //装备属性Label,新属性
    private UILabel PropNew;
    //使用的银币数量
    private UILabel UseMoney;
    //使用的魔币数量
    private UILabel UseGem;
    //是否使用银币炼制的check
    private UICheckbox CheckMoney;
    //是否使用魔币炼制的check
    private UICheckbox CheckGem;
    //重炼按钮
    private GameObject RefineBtn;
    //替换或放弃按钮
    private GameObject CheckBtn;
    //幸运值的进度条
    private UISlider LuckySlider;
    //星级布局组件
    private UITweener[] Strat = new UITweener[MaxStrat];
    //幸运值的最大值
    private int MaxLuckyValue = 0;
    //炼制描述界面
    private GameObject HelpPanel;
    //是否打开描述界面
    private bool bShowHelp = false;
    //当前星级
    private int CurStart = 0;
    //提升星级值
    private int[] UpStratGem = new int[4];
    //提升星级按钮
    private GameObject UpBtn;
    //初始化组件
    bool bInit = false;
    //炼制的装备
    private Goods showgoods = null;
    /// <summary>
    /// Static table data looked up by showgoods.OrgName; UpGoods reads its GoodIndex for logging,
    /// so it must be set whenever showgoods is.
    /// </summary>
    private GoodsData goodsdata = null;

	UnityEngine.Animation effect;//炼制特效
	/// <summary>
	/// Set true whenever the effect is started; Update only checks and hides the effect while this
	/// is true.
	/// </summary>
	bool beffect;
    //初始化组件
    private void InitCompent()
    {
		beffect = false;
        // Child lookups happen only on the first call; later shows just clear the previous item's
        // data through Reset.
        if (bInit)
        {
            Reset();
            return;
        }
        bInit = true;

        GoodsIcon = transform.FindChild("SpriteIcon").GetComponent<UISprite>();
        IconLevel = transform.FindChild("SpriteLevel").GetComponent<UISlicedSprite>();
        GoodsName = transform.FindChild("LabelName").GetComponent<UILabel>();
        GoodsLevel = transform.FindChild("LabelLevel").GetComponent<UILabel>();
        LuckyValue = transform.FindChild("LabelLucky").GetComponent<UILabel>();
        PropOld = transform.FindChild("LabelOld").GetComponent<UILabel>();
        PropNew = transform.FindChild("LabelNew").GetComponent<UILabel>();
        UseMoney = transform.FindChild("LabelMoney").GetComponent<UILabel>();
        UseGem = transform.FindChild("LabelGem").GetComponent<UILabel>();
        CheckMoney = transform.FindChild("CheckCom").GetComponent<UICheckbox>();
        CheckGem = transform.FindChild("CheckGem").GetComponent<UICheckbox>();
        RefineBtn = transform.FindChild("Btn_Refine").gameObject;
        CheckBtn = transform.FindChild("CheckBtn").gameObject;
        // The path begins with a space and must match the child's name in the hierarchy exactly,
        // or GetComponent is called on null.
        LuckySlider = transform.FindChild(" LuckyValue").GetComponent<UISlider>();
        UpBtn = transform.FindChild("BtnAddStart").gameObject;
        for (int i = 0; i < MaxStrat; i++)
        {
            // Each star's Foreground tween is disabled so it only plays when UpStrat enables it
            // for a newly gained star.
            Strat[i] = transform.FindChild("Startgroup/ start" + i.ToString() + "/Foreground").GetComponent<UITweener>();
            Strat[i].enabled = false; ;
        }

        HelpPanel = transform.FindChild("DescPanel").gameObject;
        // Clears the freshly found widgets so the first show starts empty, the same as later
        // shows.
        Reset();

		effect = null;
    }

    //重置
    public void Reset()
    {
        // Returns every widget and every state field to the no-item state; InitData calls it
        // before filling in a new item.
        GoodsIcon.gameObject.SetActive(false);
        IconLevel.gameObject.SetActive(false);
        GoodsName.text = GoodsLevel.text = LuckyValue.text = PropOld.text = PropNew.text = UseMoney.text = UseGem.text = string.Empty;

        //默认银币炼制
        CheckMoney.isChecked = true;
        // The refine button and the replace/give-up group are always toggled as a pair, so exactly
        // one is visible.
        RefineBtn.SetActive(true);
        CheckBtn.SetActive(false);

        //幸运值的数值
        LuckySlider.sliderValue = 0;
        //星级
        for (int i = 0; i < MaxStrat; i++)
        {
            Strat[i].gameObject.SetActive(false);
            // Rewinds each star tween so a later enable plays it from the start.
            Strat[i].Reset();
        }

        HelpPanel.SetActive(false);
        bShowHelp = false;
        //强化星级
        UpBtn.SetActive(false);
        CurStart = 0;
        MaxLuckyValue = 0;

        // With showgoods null, the refine click shows the selection tip and the icon click does
        // nothing.
        showgoods = null;
        goodsdata = null;

    }

    public override void Show()
    {
        // Components must exist and be reset before the base window is shown.
        InitCompent();
        base.Show();

		// The effect is loaded only while none exists; the instance is kept across later shows.
		if (effect == null)
		{
			StartCoroutine(LoadEffect());
		}
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                Onclick(name);
                break;
        }
    }

    //按键
    private void Onclick(string name)
    {
        switch (name)
        {
            //按下炼制
            case "Btn_Refine":
                //发送炼制
                if (showgoods != null)
                {
                    MSGC2S_RECASTGOODS msg = new MSGC2S_RECASTGOODS();
                    msg.goodid = showgoods.ID;
                    // Type 0 pays with silver and type 1 with gems; silver is chosen if both boxes
                    // are checked.
                    if (CheckMoney.isChecked)
                    msg.type = 0;
                    else if (CheckGem.isChecked)
                    msg.type = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192619));//请选择炼制的装备
                }
                break;
            //按下放弃
            case "Btn_GiveUp":
                // A non-empty PropNew means a preview is pending; give-up restores the refine
                // button locally without waiting for the reply.
                if (!PropNew.text.Equals(string.Empty))
                {
                    //发送放弃
                    MSGC2S_RECASTGOODSSURE msg = new MSGC2S_RECASTGOODSSURE();
                    msg.type = 0;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    PropNew.text = string.Empty;
                    RefineBtn.SetActive(true);
                    CheckBtn.SetActive(false);
                }
                break;
            //按下替换
            case "Btn_Replace":
                // Replace only sends the choice; the display changes when RetShow handles the
                // server's reply.
                if (!PropNew.text.Equals(string.Empty))
                {
                    //发送替换
                    MSGC2S_RECASTGOODSSURE msg = new MSGC2S_RECASTGOODSSURE();
                    msg.type = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            //按下添加星级
            case "BtnAddStart":
                if (CurStart < MaxStrat)
                {
                    // UpStratGem[0] holds the cost of star 2, so at CurStart 1 the cost of star 2
                    // is shown, and at CurStart 4 index 3 gives star 5. The 1 passed here is the
                    // index that OnMessageBox checks for.
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(115259, UpStratGem[CurStart - 1].ToString()), this);
                }
                break;
            //按下帮助
            case "Btn_Help":
                // Help toggles open and closed; Btn_HelpOK below only closes it.
                if (bShowHelp)
                {
                    HelpPanel.SetActive(false);
                    bShowHelp = false;
                }
                else
                {
                    HelpPanel.SetActive(true);
                    bShowHelp = true;
                }
                break;
            case "SpriteIcon":
                if(showgoods!=null)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips( showgoods, ShowType.SHOW_REFINE);
                }
                break;
            case "Btn_HelpOK":
                HelpPanel.SetActive(false);
                bShowHelp = false;
                break;
            default:
                break;

        }
    }

    //设置星级显示
    private void SetStart(int stratnum)
    {
        // Shows the first stratnum stars at a fixed scale and hides the rest. For example,
        // stratnum 3 shows Strat[0] to Strat[2] and hides Strat[3] and Strat[4].
        for (int i = 0; i < stratnum; i++)
        {
            Strat[i].gameObject.SetActive(true);
            Strat[i].transform.localScale = new Vector3(30.0f,30.0f,1.0f);
        }
        for (int i = stratnum; i < MaxStrat; i++)
        {
            Strat[i].gameObject.SetActive(false);
        }
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Only the OK answer on the star-upgrade tip (index 1) sends a request, and it asks for
        // the level one above CurStart.
        if (btnType == EBtnType.OK && index == 1)
        {
            if (CurStart < MaxStrat)
            {
                //强化星级
                MSGC2S_RECASTUPGRADESTARGOODS msg = new MSGC2S_RECASTUPGRADESTARGOODS();
                msg.goodid = showgoods.ID;
                msg.slevel = CurStart + 1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
        }
    }

    //界面初始化显示（炼制装备的信息）
    public void InitData(MSGS2C_RECASTINFO msg)
    {
        Reset();

        //初始化装备
        showgoods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods(((int)msg.ngoodid));
        if (showgoods != null)
        {
            goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName);
            if (goodsdata != null)
            {
                GoodsIcon.spriteName = goodsdata.IconName;
                GoodsIcon.gameObject.SetActive(true);
                // Quality 1 gets no frame sprite; higher qualities show one.
                if (goodsdata.Quality > 1)
                {
                    IconLevel.gameObject.SetActive(true);
                    IconLevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
                }
                else
                {
                    IconLevel.gameObject.SetActive(false);
                }
                //设置名字
                GoodsName.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
                //设置等级
                GoodsLevel.text = goodsdata.LevelLimit.ToString();
                //设置幸运值
                LuckyValue.text = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_LUCKY_VAL).ToString() + "/" + msg.nLuckyMax.ToString();
                //计算幸运值
                MaxLuckyValue = msg.nLuckyMax;
                // A maximum of 0 is shown as full, which also avoids dividing by zero below.
                if (MaxLuckyValue == 0)
                {
                    LuckyValue.text = "MAX";
                    LuckySlider.sliderValue = 1.0f;
                }
                else
                {
                    // Multiplying by 1.0f forces float division. For example, luck 30 with a
                    // maximum of 120 gives a slider value of 0.25.
                    LuckySlider.sliderValue =  ((1.0f * showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_LUCKY_VAL)) / MaxLuckyValue);
                }

                //显示装备原始属性
                BinarySerializer bin = new BinarySerializer(msg.data);
                SetOldProp(bin,true);
                UseMoney.text = msg.nGoldNums.ToString();
                UseGem.text = msg.nGemNums.ToString();

                // The costs for stars 2 to 5 go into indices 0 to 3, read by the BtnAddStart case.
                UpStratGem[0] = msg.nStar2GemNums;
                UpStratGem[1] = msg.nStar3GemNums;
                UpStratGem[2] = msg.nStar4GemNums;
                UpStratGem[3] = msg.nStar5GemNums;
            }
        }
        else
        {
            return;
        }
    }
    //设置旧属性
    private void SetOldProp(BinarySerializer bin,bool b_init)
    {
        //旧属性
        int SumNum = bin.ReadInt();
        List<AddonInfo> OldAddinfo = new List<AddonInfo>();
        for (int i = 0; i < SumNum; i++)
        {
            AddonInfo newinfo = new AddonInfo();
            newinfo.type = bin.ReadInt();
            newinfo.value1 = bin.ReadInt();
            OldAddinfo.Add(newinfo);
        }
        bin = null;

        string tstr = string.Empty;
        foreach (AddonInfo adinfo in showgoods.Addons.Values)
        {
            bool b_tcol = false;
            string tcol = string.Empty;
            int TempSum = 0;
            for(int t=0;t<SumNum;t++)
            {
                if(OldAddinfo[t].type==adinfo.type)
                {
                    // If no entry matches, TempSum stays 0 and the first stream entry's value is
                    // appended below.
                    TempSum = t;
                    // The colour comes from comparing the item's current value with the stream
                    // value for the same type.
                    tcol = UnitySingleton<DataManager>.Instance.GetPropColor(adinfo.value1, OldAddinfo[t].value1);
                    break;
                }
            }
            string tempstr = GoodsManager.Instance.GetAddonString( adinfo, false);
            if (!tempstr.Equals(string.Empty))
            {
                if (!tcol.Equals(string.Empty))
                {
                    tempstr = tcol + tempstr;
                    b_tcol = true;
                }
                // Appends the stream value in red. The extra "[-]" closes the colour prefix,
                // giving tcol + text + [ff0000](v)[-] + [-].
                tempstr = tempstr + "[ff0000](" + OldAddinfo[TempSum].value1.ToString() + ")[-]";
                if(b_tcol)
                {
                    tempstr = tempstr + "[-]";
                }
                tstr = tstr + tempstr + "\n";
            }

            // The star-class addon sets the stars and CurStart only on the initial fill. UpStrat
            // passes false because it sets stars itself.
            if (adinfo.type == (int)EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS && b_init)
            {
                SetStart(adinfo.value1);
                CurStart = adinfo.value1;
                if (CurStart < MaxStrat)
                {
                    UpBtn.SetActive(true);
                }
                else
                {
                    UpBtn.SetActive(false);
                }
            }

        }
        PropOld.text = tstr;
    }
    //设置新属性
    private void SetNewPorp(BinarySerializer bin)
    {
        // The stream gives a count and then (type, value1, value2) triples. Colour compares value1
        // with value2, and value2 is appended in red.
        int SumSec = bin.ReadInt();
        string tstr = string.Empty;
        for (int i = 0; i < SumSec; i++)
        {
            AddonInfo newinfo = new AddonInfo();
            newinfo.type = bin.ReadInt();
            newinfo.value1 = bin.ReadInt();
            newinfo.value2 = bin.ReadInt();

            string tempstr = GoodsManager.Instance.GetAddonString(newinfo, false);

            bool b_tcol = false;
            string tcol = UnitySingleton<DataManager>.Instance.GetPropColor(newinfo.value1, newinfo.value2 );
            if(!tcol.Equals(string.Empty))
            {
                tempstr = tcol + tempstr;
                b_tcol = true;
            }

            if (tempstr != string.Empty)
            {
                tempstr = tempstr + "[ff0000](" + newinfo.value2.ToString() + ")[-]";
                if (b_tcol)
                {
                    tempstr = tempstr + "[-]";
                }
                tstr = tstr + tempstr + "\n";
            }
        }
        PropNew.text = tstr;
    }
    //炼制预览
    public void ShowNewProp(MSGS2C_RECASTPRE msg)
    {
        if (msg.nGoodid == showgoods.ID)
        {
            BinarySerializer bin = new BinarySerializer(msg.data);
            // The preview only appears for the item shown; messages for other ids are ignored.
            SetNewPorp(bin);

            RefineBtn.SetActive(false);
            CheckBtn.SetActive(true);

			// Setting beffect lets Update hide the effect once the animation finishes.
			if (effect != null)
			{
				effect.gameObject.SetActive(true);
				effect.Play();
				beffect = true;
			}
        }
    }

    //炼制替换或放弃返回
    public void RetShow(MSGS2C_RECASTRET  msg)
    {
        // Handles the reply to replace or give-up: the preview text becomes the current column and
        // the refine button returns.
        if (msg.nGoodsid == showgoods.ID)
        {
            PropOld.text = PropNew.text;
            PropNew.text = string.Empty;
            RefineBtn.SetActive(true);
            CheckBtn.SetActive(false);
			if (effect != null)
			{
				effect.gameObject.SetActive(true);
				effect.Play();
				beffect = true;
			}
        }

        
    }
    //星级强化提升返回
    public void UpStrat(MSGS2C_RECASTUPGRADESTARTRET msg)
    {
        if(msg.nGoodid!=showgoods.ID)
        {
            return;
        }
        // The server's level replaces CurStart. The upgrade button stays available below MaxStrat
        // (5).
        CurStart = msg.nSLevel;
        if(CurStart<MaxStrat)
        {
            UpBtn.SetActive(true);
        }
        else
        {
            UpBtn.SetActive(false);
        }
        //设置星级显示
        MaxLuckyValue = msg.nSLuckyMax;
        // Only the zero case is handled here; non-zero luck is redrawn when UpGoods receives the
        // updated item.
        if(MaxLuckyValue==0)
        {
            LuckyValue.text = "MAX";
            LuckySlider.sliderValue = 1.0f;
        }

        //播放星级强化动态效果
        Strat[msg.nSLevel-1].gameObject.SetActive (true);
        Strat[ msg.nSLevel-1].Reset();
        Strat [ msg.nSLevel-1].enabled = true;
        //设置装备属性
        BinarySerializer bin = new BinarySerializer(msg.data);
        // The data holds the old block and then the new block. Both reads use the same serializer,
        // so this order is required; the null assigned inside SetOldProp only clears its own
        // parameter.
        SetOldProp(bin,false);
        SetNewPorp(bin);
        //设置使用的货币
        UseMoney.text = msg.nGoldNums.ToString();
        UseGem.text = msg.nGemNums.ToString();
    }
    //刷新装备
    public void UpGoods(Goods goods )
    {
        // Updates are ignored while the window is hidden.
        if(!showWindow)
        {
            return;
        }
        // Before/after values are logged only when an item was already shown; the first item for a
        // window is not logged.
        bool b_isnew = true;
        if(showgoods!=null)
        {
            b_isnew = false;

            // The log entry is built in order: Init, timestamp, item index, then the "Before"
            // values read from the old item.
            MySingleton<NMLoger>.Instance.Init();
            MySingleton<NMLoger>.Instance.Now();
            MySingleton<NMLoger>.Instance.ItemIdx(goodsdata.GoodIndex);
            MySingleton<NMLoger>.Instance.Add("BeforeLevel", showgoods.GetAttackValue());
            MySingleton<NMLoger>.Instance.Add("BeforeStarLevel", showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS));
        }
        showgoods = goods;

        if (!b_isnew)
        {
            MySingleton<NMLoger>.Instance.Add("AfterLevel", showgoods.GetAttackValue());
            MySingleton<NMLoger>.Instance.Add("AterSterLevel", showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS));
            SDKManager.Instance.NMLog(4, 4, MySingleton<NMLoger>.Instance.Logs);
        }

        //计算幸运值
        if (MaxLuckyValue != 0)
        {
            LuckyValue.text = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_LUCKY_VAL).ToString() + "/" + MaxLuckyValue.ToString();
            LuckySlider.sliderValue = ((1.0f * showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_LUCKY_VAL)) / MaxLuckyValue);
        }
        else
        {
            LuckyValue.text = "MAX";
            LuckySlider.sliderValue = 1.0f;
        }

    }

    void Update()
    {
        // Checked every frame; the effect is hidden only after a started playback has stopped.
        if (beffect && effect != null && !effect.isPlaying)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
            beffect = false;
        }
    }
	
	IEnumerator LoadEffect()
	{
		// Waits for the download to finish before instantiating the resource.
		yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_jinglian", AssetType.Effect));
		GameObject effectobj = Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_jinglian", AssetType.Effect)) as GameObject;
		// Asks the asset manager to clear the source after 5.0 seconds; the instance created above
		// is kept.
		UnitySingleton<AssetManager>.Instance.Clear("effect_jinglian", AssetType.Effect, 5.0f);
		effectobj.transform.parent = transform;
		effectobj.transform.localPosition = new Vector3(-10, -10, -40);
		effectobj.transform.localScale = Vector3.one;
		effect = effectobj.GetComponent<UnityEngine.Animation>();
		if (effect != null)
		{
			// The animation plays once per Play call, and the object stays hidden until a preview
			// or result starts it.
			effect.wrapMode = WrapMode.Once;
			effectobj.SetActive (false);
		}
	}
}
