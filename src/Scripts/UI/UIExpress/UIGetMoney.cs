/*
 * Runs a window with two daily actions: entering copy room 2702 and turning gems into gold. Show
 * calls InitCompent and then InitCount. InitCount reads today's counters from the player's script
 * data and the TouchInfo config, and fills in remaining counts, the next gem price, the gold for
 * the player's level, and the button sprites. A Use click sends the conversion, with a
 * confirmation unless "K_GoldenBox" is 1, then locks the button for 2.5 s while FixedUpdate counts
 * down. ChangeNum and ChangeNum_ take new counter values and update the labels, but only after
 * InitCompent has run.
 */
using UnityEngine;

public class UIGetMoney : UIWindow
{

    bool bInit;
    UILabel countRoomLabe;
    UILabel countGoldenLable;
    UILabel lab1;
    UILabel goldenLable;
    UILabel moneyLable;
    UISlicedSprite enterSpr;
    UISlicedSprite useSpr;
    GameObject effect;
    int delayTime;


    /// <summary>
    /// Room index sent in the enter request. The daily count is read from a script-data key with
    /// the same number fixed in its name.
    /// </summary>
    private int CurShowRoomID = 2702;
    /// <summary>
    /// False while the conversion effect plays, and also set false by ChangeNum when no conversions
    /// remain. FixedUpdate sets it back to true once showTime drops below zero.
    /// </summary>
    private bool bCanClick = true;
    /// <summary>
    /// Seconds left in the button lock. Reset to 2.5 each time a conversion is sent.
    /// </summary>
    private float showTime = 2.5f;
    /// <summary>
    /// VIP suffix added to countGoldenLable. Kept so ChangeNum can add it again after rewriting the
    /// number.
    /// </summary>
    string sVIp = string.Empty;

    /// <summary>
    /// Whether conversions remain. When the lock ends, it decides whether FixedUpdate passes true
    /// as the third argument to SetBtnSprite.
    /// </summary>
    bool bGet = true;
    void InitCompent()
    {
        // bInit is set only at the end, after every child lookup has succeeded.
        if (bInit) return;
        countRoomLabe = transform.FindChild("Frame1/Lable3_").GetComponent<UILabel>();
        countGoldenLable = transform.FindChild("Frame2/Lable3_").GetComponent<UILabel>();
        lab1 = transform.FindChild("Frame2/Lable3").GetComponent<UILabel>();
        goldenLable = transform.FindChild("Frame2/Lable_gold").GetComponent<UILabel>();
        moneyLable = transform.FindChild("Frame2/Lable_money").GetComponent<UILabel>();
        enterSpr = transform.FindChild("Frame1/Btn_Enter/bg").GetComponent<UISlicedSprite>();
        useSpr = transform.FindChild("Frame2/Btn_Use/bg").GetComponent<UISlicedSprite>();
        effect = transform.FindChild("Frame2/lianjin_effect").gameObject;
        effect.SetActive(false);
        bInit = true;
    }

    public override void Show()
    {
        InitCompent();
        InitCount();
        // Labels are filled before base.Show, so the window opens with current counts.
        base.Show();
    }

    public override void Hide()
    {
        effect.SetActive(false);
        base.Hide();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIGETMONEY;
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

    void _OnClik(string name)
    {
        switch (name)
        {
            case "Btn_Close":
                {
                    Hide();
                }
                break;
            case "Btn_Enter":
                {
                    // Remaining entries are Roomcount minus today's count. At zero or below the
                    // click is ignored without a message.
                    if (UnitySingleton<DataManager>.Instance.TouchInfo.Roomcount - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(WANLINGSTONECOST.day_entercount_room_2702.ToString()) <= 0)
                    {                       
                        return;
                    }

                    MSGC2S_COPYROOM_ENTER MSGENTER = new MSGC2S_COPYROOM_ENTER();
                    MSGENTER.index = CurShowRoomID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(MSGENTER));
                    Hide();
                }
                break;
            case "Btn_Use":
                {
                    // Clicks during the 2.5 s lock are ignored.
                    if(bCanClick)
                    {
                        BtnUse();
                    }
                    
                }
                break;
            default:
                break;
        }
    }

    void FixedUpdate()
    {
        if (!bCanClick)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts down in
            // real seconds.
            showTime -= Time.deltaTime;
            if (showTime < 0)
            {
                effect.SetActive(false);
                bCanClick = true;
                // Ends the lock. The button sprite gets true as the third argument only when bGet
                // says no conversions remain.
                if (bGet)
                {
                    Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME);
                }
                else
                {
                    Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME,true);
                }
            }
        }
    }

    void BtnUse()
    {
        // Remaining conversions are base count − used today + VIP bonus. For example, 3 − 2 + 1 =
        // 2 allows a click, while 3 − 4 + 1 = 0 returns without a message.
        if (UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(WANLINGSTONECOST.GemToGoldCount_Day.ToString()) + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum() <= 0)
        {
            return;
        }

        // The price is read back from goldenLable, so that label must always hold a plain number.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= int.Parse(goldenLable.text))
        {
            if (LocalSetting.GetOnlineSetting("K_GoldenBox") != 1)//1没弹框，0弹框
            {
                string temp = UnitySingleton<DataManager>.Instance.GetString(110282);
                temp = temp.Replace("$1$", "[00ff00]" + goldenLable.text + "[-]");                                                
                // Shows a check tip of type 0 with "$1$" replaced by the green price. The answer
                // arrives in OnCheckMessageTips.
                UnitySingleton<UIManager>.Instance.CreatCheckTips(0, temp, this);
            }
            else
            {
                // Without the tip, sends at once and starts the same 2.5 s lock that
                // OnCheckMessageTips uses.
                MSGC2S_MISC_GEMTOGOLD MSGEMTOGOLD = new MSGC2S_MISC_GEMTOGOLD();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(MSGEMTOGOLD));
                effect.SetActive(true);
                bCanClick = false;
                Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME,true);
                showTime = 2.5f;           
            }
        }
        else
        {
            UnitySingleton<UIManager>.Instance.GemNotEnough();        
        }
    }

    void InitCount()
    {
        // Empty script data counts as 0 uses. The room label is held at "0" when uses go above
        // Roomcount.
        string sroom = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(WANLINGSTONECOST.day_entercount_room_2702.ToString());
        int room = 0;
        int vipNum = UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum();
        if (!sroom.Equals(string.Empty))
        {
             room = int.Parse(sroom);      
        }
        if (room <= UnitySingleton<DataManager>.Instance.TouchInfo.Roomcount)
        {
            countRoomLabe.text = (UnitySingleton<DataManager>.Instance.TouchInfo.Roomcount - room).ToString();
        } 
        else
        {
            countRoomLabe.text = "0";
        }

		string sGolden = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(WANLINGSTONECOST.GemToGoldCount_Day.ToString()).ToString();
        int Golden = 0;
        if (!sGolden.Equals(string.Empty))
        {
            Golden = int.Parse(sGolden);
        }
        // Unlike the room label, this count is not held at zero, and it includes the VIP bonus.
        countGoldenLable.text = (UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount - Golden + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum()).ToString();
       
        SetGold();
        // The price table is indexed by conversions already used. Once the cap is reached, the
        // last tier is shown instead. For example, with cap 3 + 1 = 4: used 2 shows touchPays[2],
        // and used 4 shows touchPays[3].
        if (Golden >= UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum())
        {
            goldenLable.text = UnitySingleton<DataManager>.Instance.TouchInfo.touchPay.touchPays[Golden-1].PayGem.ToString();
        } 
        else
        {
           goldenLable.text = UnitySingleton<DataManager>.Instance.TouchInfo.touchPay.touchPays[Golden].PayGem.ToString(); 
        }
        

        // The two SetBtnSprite calls differ only by the third argument, chosen here by whether
        // conversions remain. bGet keeps that choice for FixedUpdate.
        if (UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount - Golden + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum() <= 0)
        {
            Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME, true);
            bGet = false;
        }
        else
        {
            Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME);
            bGet = true;
        }

        if (int.Parse(countRoomLabe.text) <= 0)
        {
            Helper.SetBtnSprite(enterSpr, EBTN_TYPE.BTN_BULE_FRAME, true);
        }
        else
        {
            Helper.SetBtnSprite(enterSpr, EBTN_TYPE.BTN_BULE_FRAME);
        }

        // With a VIP bonus, both labels move 50 units left to make room for the added "(VIP
        // level+bonus …)" suffix.
        if (vipNum > 0)
        {
            sVIp = "[ffcc00](VIP" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + "+" + vipNum.ToString() + UnitySingleton<DataManager>.Instance.GetString(151056) + ")[-]";
            countGoldenLable.transform.localPosition = new Vector3(-225, -125, -20);
            lab1.transform.localPosition = new Vector3(-320, -125, -20);
            countGoldenLable.text = countGoldenLable.text + sVIp;
        } 
        else
        {
            sVIp = string.Empty;
            countGoldenLable.transform.localPosition = new Vector3(-175, -125, -20);
            lab1.transform.localPosition = new Vector3(-270, -125, -20);
        }
    }

    /// <summary>
    /// Uses the first getGold entry whose Level equals the player's level. If none matches,
    /// moneyLable keeps its old text.
    /// </summary>
    void SetGold()
    {
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.TouchInfo.getGolds.getGold.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.TouchInfo.getGolds.getGold[i].Level == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
            {
                moneyLable.text = UnitySingleton<DataManager>.Instance.TouchInfo.getGolds.getGold[i].Value.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// curNum is the new count of conversions used today. It repeats InitCount's label and price
    /// logic, and when none remain it marks the button unavailable.
    /// </summary>
    public  void ChangeNum(int curNum)
    {       
        if (bInit)
        {
            countGoldenLable.text = (UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount - curNum + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum()).ToString() + sVIp;
            SetGold();

            if (curNum < UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum())
            {
                goldenLable.text = UnitySingleton<DataManager>.Instance.TouchInfo.touchPay.touchPays[curNum].PayGem.ToString();
            }
            else
            {
                goldenLable.text = UnitySingleton<DataManager>.Instance.TouchInfo.touchPay.touchPays[curNum-1].PayGem.ToString();
            }

            if (UnitySingleton<DataManager>.Instance.TouchInfo.Getgoldcount-curNum + UnitySingleton<DataManager>.Instance.GetMyVipAlchemyNum() <= 0)
            {
                bGet = false;
                bCanClick = false;
                Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME, true);
            }
        } else
        {
            return;
        }
    }

    /// <summary>
    /// Sets the remaining rooms to Roomcount − curNum without holding it at zero, then picks the
    /// enter sprite by whether any remain.
    /// </summary>
    public void ChangeNum_(int curNum)
    {
        if (bInit)
        {
            int room = 0;
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(WANLINGSTONECOST.day_entercount_room_2702.ToString()) != string.Empty)
            {
                room = int.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue(WANLINGSTONECOST.day_entercount_room_2702.ToString()));
            }

            countRoomLabe.text = (UnitySingleton<DataManager>.Instance.TouchInfo.Roomcount - curNum).ToString();
            if (int.Parse(countRoomLabe.text) <= 0)
            {
                Helper.SetBtnSprite(enterSpr, EBTN_TYPE.BTN_BULE_FRAME, true);
            }
            else
            {
                Helper.SetBtnSprite(enterSpr, EBTN_TYPE.BTN_BULE_FRAME);
            }
        }
        else
        {
            return;
        }     
    }
    public override void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
        int val = 0;
        // The checkbox state is saved as "K_GoldenBox" 1 or 0 before acting on the button. A value
        // of 1 makes later BtnUse calls skip this tip.
        if (bCheck)
        {
            val = 1;
            LocalSetting.SetOnlineSetting("K_GoldenBox", val);
        }
        else
        {
            LocalSetting.SetOnlineSetting("K_GoldenBox", val);
        }
        switch (btnType)
        {
            // Sends the conversion and starts the 2.5 s lock, as the no-tip path in BtnUse does.
            case EBtnType.OK:
                {
                    MSGC2S_MISC_GEMTOGOLD MSGEMTOGOLD = new MSGC2S_MISC_GEMTOGOLD();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(MSGEMTOGOLD));
                    Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME, true);
                    effect.SetActive(true);
                    bCanClick = false;
                    Helper.SetBtnSprite(useSpr, EBTN_TYPE.BTN_BULE_FRAME, true);
                    showTime = 2.5f;     
                }
                break;
            case EBtnType.Cancel:
                // Cancel stores 0 whatever the checkbox said, so the next click asks again.
                val = 0;
                LocalSetting.SetOnlineSetting("K_GoldenBox", val);
                break;
        }
    }
}
