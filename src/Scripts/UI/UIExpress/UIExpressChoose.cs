/*
 * Runs the window where the player picks an envoy before starting an express run. Show fills the
 * labels from the server's self-info message and highlights the current envoy through SetEnvoy.
 * Clicking F5 sends a refresh request and starts a highlight animation that Update steps through
 * two full rounds before applying curChoose. The isF5 flag is the shared state: while it is set,
 * SetEnvoy only records the id and Refresh ignores clicks. Refreshes that cost gems pass through a
 * confirmation tip unless the "K_RETip" online setting is 1, and the answers come back through
 * OnCheckMessageTips and OnMessageBox.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class UIExpressChoose : UIWindow
{

    UILabel uiBless;
    UILabel uiRewardGold;
    UILabel uiRewardWeiWang;
    UILabel uiTime;
    UILabel uiNum;
    UILabel uiName;
    UILabel uiF5;
    /// <summary>
    /// Bless percentage: nPowerAddFactor divided by 100 in Show. The Bless click compares it with
    /// 100.
    /// </summary>
    uint curPowerAdd;
    /// <summary>
    /// True while the refresh highlight animation runs. Cleared when the animation ends and by
    /// Hide.
    /// </summary>
    bool isF5;

    /// <summary>
    /// Full reward amounts from the server. SetEnvoy shows them halved with an X2 tag while the
    /// double-reward activity is on.
    /// </summary>
    uint gold;
    uint weiwang;

    /// <summary>
    /// Free refreshes left today, computed in Show. It can go below zero, and any value of 0 or
    /// less makes a refresh cost gems.
    /// </summary>
    private int freeRefreshCount;

    /// <summary>
    /// Id of the envoy currently chosen. Id 5 is special: Refresh and the Call button only show a
    /// tip for it.
    /// </summary>
    int curChoose = 1;
    /// <summary>
    /// Maps envoy id to that envoy's "check" sprite. UpdateEnvoys looks keys up as 1..Count, so the
    /// ids must run from 1 without gaps.
    /// </summary>
    Dictionary<int, UISlicedSprite> Envoys = new Dictionary<int, UISlicedSprite>();

    /// <summary>
    /// Lets Init run only once even though Awake, Show and SetNum all call it. A second SetEnvoys
    /// would throw on the duplicate Dictionary.Add keys.
    /// </summary>
    bool bInit;
    private GameObject SpecialTip;
    private UICheckbox specialCheckbox;
    GameObject TipLable;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (bInit) return;
        bInit = true;
        uiBless = transform.FindChild("LBless").GetComponent<UILabel>();
        uiRewardGold = transform.FindChild("LRewardGold").GetComponent<UILabel>();
        uiRewardWeiWang = transform.FindChild("LRewardWeiwang").GetComponent<UILabel>();
        uiTime = transform.FindChild("LTime").GetComponent<UILabel>();
        uiNum = transform.FindChild("LNum").GetComponent<UILabel>();
        uiName = transform.FindChild("LName").GetComponent<UILabel>();
        uiF5 = transform.FindChild("F5/label").GetComponent<UILabel>();
		SpecialTip = transform.FindChild("SpecialTip").gameObject;
		specialCheckbox = SpecialTip.transform.FindChild("specialCheckbox").GetComponent<UICheckbox>();
        TipLable = transform.FindChild("LReward").gameObject;
        SetEnvoys();        
    }
	
	public void Show(MSGS2C_EXPRESS_SELF_INFO info)
    {
        Init();
        // Worked example: 1 base refresh + 2 from VIP − 1 used today = 2 free refreshes left.
        freeRefreshCount = 1 +  UnitySingleton<DataManager>.Instance.GetVipJurisdiction(EVIPTYPE.EXPRESSREFRESHNUM) - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(WANLINGSTONECOST.EnvoyRefreshCount_Day.ToString());
        base.Show();
        string temp = string.Empty;
        gold = info.nRewardGold;
        weiwang = info.nRewardWeiwang;
        uiName.text = "[ff8000]" + UnitySingleton<DataManager>.Instance.GetString(110053) + "[-]" + UnitySingleton<DataManager>.Instance.GetEnvoyName((int)info.nCurreentEnvoy);
        temp = UnitySingleton<DataManager>.Instance.GetString(110045);     
        // Integer division, so 2550 becomes 25.
        curPowerAdd = info.nPowerAddFactor / 100;
        uiBless.text = string.Format(temp, curPowerAdd);
        // Integer division by 60, so 1800 shows as 30, followed by a text string.
        uiTime.text = UnitySingleton<DataManager>.Instance.TotalExpressTime / 60 + UnitySingleton<DataManager>.Instance.GetString(110064);
        uiF5.text=UnitySingleton<DataManager>.Instance.GetString(160351,UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString()+" "+freeRefreshCount);
        // Must come after gold and weiwang are set, because SetEnvoy writes them into the reward
        // labels.
        SetEnvoy((int)info.nCurreentEnvoy);
    }

    public override void Hide()
    {
        // Clearing the flag keeps a refresh animation cut short by closing the window from
        // blocking SetEnvoy and Refresh the next time the window is shown.
        isF5 = false;
        base.Hide();
    }

    /// <summary>
    /// For each configured envoy, finds the child named "postman"+ID, sets its name label and
    /// registers its check sprite. Missing children are logged and skipped, so Envoys can hold
    /// fewer entries than the config.
    /// </summary>
    void SetEnvoys()
    {
        if (UnitySingleton<DataManager>.Instance.expressRoot != null)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.expressRoot.Envoys.Count; i++)
            {
                EnvoyInfo envoyInfo = UnitySingleton<DataManager>.Instance.expressRoot.Envoys[i];
                Transform envoy = transform.FindChild("postman" + envoyInfo.ID);
                if (envoy != null)
                {
                    envoy.FindChild("Name").GetComponent<UILabel>().text = UnitySingleton<DataManager>.Instance.GetString(envoyInfo.Name);
                    Envoys.Add(envoyInfo.ID, envoy.FindChild("check").GetComponent<UISlicedSprite>());
                    envoy = null;
                }
                else
                {
                    Helper.LogError("Not found this Transform: postman" + UnitySingleton<DataManager>.Instance.expressRoot.Envoys[i].ID);
                }
            }
        }
        else
        {
            Helper.LogError("Express config is null.");
        }
    }

    /// <summary>
    /// Sends at once when "K_RETip" is 1. Otherwise it opens a check tip whose type, 110056, is the
    /// value OnCheckMessageTips matches.
    /// </summary>
    private void RefreshCheck()
    {
        if(LocalSetting.GetOnlineSetting("K_RETip") == 1)
        {
            SendRefresh();
        }
        else
        {
            UnitySingleton<UIManager>.Instance.CreatCheckTips(110056, string.Format(UnitySingleton<DataManager>.Instance.GetString(110056), UnitySingleton<DataManager>.Instance.expressRoot.otherGemCost.RefreshEnvoy), this);
        }
    }

    /// <summary>
    /// Starts the animation right after sending, without waiting for a reply: isF5 is set and the
    /// highlight resets to the first envoy.
    /// </summary>
    void SendRefresh()
    {
        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_REFRESH_ENVOY>();
        isF5 = true;
        SetEnvoysUpdate();
    }

    /// <summary>
    /// Checks run in order. Clicks are ignored while animating. Envoy 5 gets a tip and no request
    /// is sent. A free refresh is sent without confirmation. Otherwise the gem balance is checked
    /// against the RefreshEnvoy cost, and then RefreshCheck runs.
    /// </summary>
    void Refresh()
    {
        if (isF5)
        {
            return;
        }
        if (curChoose == 5)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 2,  string.Format(UnitySingleton<DataManager>.Instance.GetString(110036), UnitySingleton<DataManager>.Instance.GetEnvoyName(5)), this);
            return;
        }
        if (freeRefreshCount > 0)
        {
            SendRefresh();
            return;
        }
        if (UnitySingleton<DataManager>.Instance.expressRoot.otherGemCost.RefreshEnvoy > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem)
        {
            UnitySingleton<UIManager>.Instance.GemNotEnough();
        }
        else
        {
            RefreshCheck();
        }
    }

    void CallAngel()
    {
        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_CALL_ANGEL>();
    }

    void Bless()
    {
        UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_EXPRESS_PRAY>();
    }

    /// <summary>
    /// Calls Init so it works even before Awake or Show. The label becomes the number followed by a
    /// bracketed string built from the VIP level and GetMyVipExpressNum.
    /// </summary>
    public void SetNum(int num)
    {
        Init();
        uiNum.text = num.ToString();
        uiNum.text = uiNum.text + "(" + UnitySingleton<DataManager>.Instance.GetString(160351, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + UnitySingleton<DataManager>.Instance.GetMyVipExpressNum().ToString()) + ")";
    }

    public void SetEnvoy(int id)
    {
        // Stored before the isF5 check, so a choice that arrives during the animation is still
        // applied when the animation calls SetEnvoy(curChoose).
        curChoose = id;
        if (isF5)
        {
            return;
        }
        // Shows only the check sprite whose key matches id and hides the rest. If id is not a key,
        // every sprite is hidden and the reward labels stay as they were.
        foreach (int envoys in Envoys.Keys)
        {
            if (id == envoys)
            {
                Envoys[envoys].gameObject.SetActive(true);
                uiRewardWeiWang.text = weiwang.ToString();
                uiRewardGold.text = gold.ToString();
                TipLable.SetActive(false);
                if(BInTime())
                {
                    TipLable.SetActive(true);
                    // During the activity the halved amount is shown with a green X2. For example,
                    // weiwang 300 shows as "150X2".
                    uiRewardWeiWang.text = (weiwang / 2) + "[1eff00]X2[-]";
                    uiRewardGold.text = (gold / 2) + "[1eff00]X2[-]";
                }
                // Each call starts a new effect instance under the envoy's parent transform.
                StartCoroutine(ShowEffect(Envoys[envoys].transform.parent));
            }
            else
            {
                Envoys[envoys].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Looks only at the first activity whose Vip field is 9. It returns true only when
    /// Helper.BInTime returns 2 for it, and false when no such activity exists.
    /// </summary>
    bool BInTime()
    {
        foreach (ActiveInfo data in UnitySingleton<DataManager>.Instance.ActivitiesInfo.activeiList)
        {
            if (data.Vip == 9)
            {
                if(MySingleton<Helper>.Instance.BInTime(data, 1) == 2)
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }

    void SetEnvoysUpdate()
    {
        // Restarts the animation at key 1 and lights only the first sprite in the dictionary's
        // enumeration.
        next = 1;
        bool first = true;
        foreach (UISlicedSprite sprite in Envoys.Values)
        {
            if (first)
            {
                sprite.gameObject.SetActive(true);
                first = false;
            }
            else
            {
                sprite.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Seconds between highlight steps. After each step it is reset to 0.15 whatever the field was
    /// set to.
    /// </summary>
    public float tempTime = 0.15f;
    /// <summary>
    /// Key of the envoy currently lit by the refresh animation.
    /// </summary>
    int next = 1;

    void Update()
    {
        UpdateEnvoys();
    }

    /// <summary>
    /// Every 0.15 s, moves the light from key next to next+1 and wraps to 1 after Count, counting
    /// one round in step. With 5 envoys the light goes 2,3,4,5,1 (step 1) and 2,3,4,5,1 (step 2).
    /// That is 10 ticks, about 1.5 s, before SetEnvoy(curChoose) shows the real choice.
    /// </summary>
    void UpdateEnvoys()
    {        
        if (isF5)
        {
            tempTime -= Time.deltaTime;
            if (tempTime < 0)
            {
                tempTime = 0.15f;
                Envoys[next].gameObject.SetActive(false);
                next++;
                if (next > Envoys.Count)
                {
                    next = 1;
                    ++step;
                }
                Envoys[next].gameObject.SetActive(true);
                if (step == 2)
                {
                    isF5 = false;
                    SetEnvoy(curChoose);
                    step = 0;
                }
            }
        }
    }

    /// <summary>
    /// Completed animation rounds. Reset to 0 when the animation finishes.
    /// </summary>
    int step;
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Only the OK button acts. The index is read as a UIExpress.EMessageBoxType, and Refresh
        // goes through RefreshCheck, so it may ask a second time.
        if (btnType == EBtnType.OK)
        {
            switch ((UIExpress.EMessageBoxType)index)
            {
                case UIExpress.EMessageBoxType.Refresh:
                    {
                        RefreshCheck();
                    }
                    break;
                case UIExpress.EMessageBoxType.CallAngel:
                    {
                        CallAngel();
                    }
                    break;
                case UIExpress.EMessageBoxType.Bless:
                    {
                        Bless();
                    }
                    break;
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                }
                break;
        }
    }

    void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_Close":
            case "Cancel":
                {
                    Hide();
                }
                break;
            case "F5":
                {
                    Refresh();
                }
                break;
            case "specialOK":
                {
                    // A checked box stores "K_RETip" = 1, so later paid refreshes skip the
                    // confirmation.
                    if (specialCheckbox.isChecked)
                    {
                        LocalSetting.SetOnlineSetting("K_RETip", 1);
                    }
                    SendRefresh();
                    SpecialTip.SetActive(false);
                }
                break;
            case "specialCancel":
                {
                    SpecialTip.SetActive(false);
                }
                break;
			case "Start":
				{
					// Sends the start request and hides the window, then logs a record with
					// today's use count and curChoose as "Quality" through NMLoger and SDKManager.
					MSGC2S_EXPRESS_START sendMsg = new MSGC2S_EXPRESS_START();
					UnitySingleton<NetManager>.Instance.GetGameNet().Send (MySerializer.Serialize (sendMsg));
					Hide ();

                    MySingleton<NMLoger>.Instance.Init();
                    MySingleton<NMLoger>.Instance.Now();
                    MySingleton<NMLoger>.Instance.MyLevel();
                    MySingleton<NMLoger>.Instance.Add("Count", UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(WANLINGSTONECOST.ExpressUseCount_Day.ToString()));
                    MySingleton<NMLoger>.Instance.Add("Quality", curChoose);
                    MySingleton<NMLoger>.Instance.MyMoney();
                    SDKManager.Instance.NMLog(102, 107, MySingleton<NMLoger>.Instance.Logs);
				}
				break;
            case "Call":
                {
                    // For envoy 5 only an information tip is shown. Otherwise a tip with the
                    // CallAngel gem cost is shown.
                    if (curChoose == 5)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 2, string.Format(UnitySingleton<DataManager>.Instance.GetString(110036), UnitySingleton<DataManager>.Instance.GetEnvoyName(5)), this);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 9, string.Format(UnitySingleton<DataManager>.Instance.GetString(110068), UnitySingleton<DataManager>.Instance.expressRoot.otherGemCost.CallAngel, UnitySingleton<DataManager>.Instance.GetEnvoyName(5)), this);
                    }
                }
                break;
            case "Bless":
                {
                    // At 100 a tip is shown. Otherwise a tip shows the bless AddPower divided by
                    // 100 and the NeedGem cost.
                    if (curPowerAdd == 100)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 8, UnitySingleton<DataManager>.Instance.GetString(110066), this);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 8,  string.Format(UnitySingleton<DataManager>.Instance.GetString(110067), UnitySingleton<DataManager>.Instance.expressRoot.bless.AddPower / 100, UnitySingleton<DataManager>.Instance.expressRoot.bless.NeedGem), this);
                    }                    
                }
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Only OK on tip type 110056 does anything. A checked box stores "K_RETip" = 1 before sending,
    /// and Cancel does nothing.
    /// </summary>
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    if(type == 110056)
                    {
                        if (bCheck)
                        {
                            LocalSetting.SetOnlineSetting("K_RETip", 1);
                        }
                        SendRefresh();
                    }
                    break;
                }
            case EBtnType.Cancel:
                {
                   break;
                }
        }
    }
    /// <summary>
    /// Waits for the effect asset to download, then places an instance at z −40 under tran. It
    /// calls Clear with 20 and destroys the instance after 2 s.
    /// </summary>
    IEnumerator ShowEffect(Transform tran)
    {
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_tunshi_tip", AssetType.Effect));
        GameObject effectobj = (GameObject)Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_tunshi_tip", AssetType.Effect));
        effectobj.transform.parent = tran;
        effectobj.transform.localPosition = new Vector3(0, 0, -40);
        effectobj.transform.localScale = Vector3.one;
        effectobj.SetActive(true);
        UnitySingleton<AssetManager>.Instance.Clear("effect_tunshi_tip", AssetType.Effect, 20);
        Destroy(effectobj, 2);
    }
}
