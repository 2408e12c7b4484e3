/*
 * Shows the trade-god prayer panel and sends prayer requests for three tiers: normal, high and
 * brute. Show makes the panel visible and calls UpdateShow, which sets up the child references on
 * first use. It then fills the credit bar and the gold and prestige rewards, and greys out or
 * enables each tier from daily counters, VIP level and gem balance. Normal prayers are sent as
 * soon as the button is clicked. High and brute prayers first open a confirmation tip, and
 * OnMessageBox sends them. After any send, clicks are locked for about a second while an effect
 * plays, and FixedUpdate counts that second down.
 */
using UnityEngine;
using proto;

public class UITradeGodDeed : UIController
{
    /// <summary>
    /// Makes InitCompent run only once, so the child lookups and the cost and VIP caching happen a
    /// single time.
    /// </summary>
    private bool bInit = false;
    /// <summary>
    /// UpdateShow checks this flag, so refreshes that arrive while the panel is hidden do nothing.
    /// </summary>
    private bool IsShow = false;
    private UISlider sliTreadeExp;
    private UILabel labExp;
    private GameObject objHigh;
    private GameObject objBrute;
    private UILabel labHighTip;
    private UILabel labNormalTip;
    private UILabel labBruteTip;
    private UISprite sprNormal;
    private UISprite sprhigh;
    private UISprite sprBurte;
    private UILabel labNormalGold;
    private UILabel labNormalPrestige;
    private UILabel labHighGold;
    private UILabel labHighPrestige;
    private UILabel labBurteGold;
    private UILabel labBurtePrestige;

    private int presdige;
   
    private int highGem;
    private int bruteGem;

    private int highNeedVip;
    private int bruteNeedVip;

    /// <summary>
    /// Daily counters read from the main player in UpdateShow. A nonzero value means that tier
    /// counts as used today, and zero means it is available. OnUIEvent checks the same values
    /// before it acts.
    /// </summary>
    private int freeCount;
    private int vip1Count;
    private int vip3Count;
    private int myVip;

    private UILabel labHigGem;
    private UILabel labBruteGem;

    /// <summary>
    /// The click lock. SendPray clears bCanClick and resets showTime to one second, and FixedUpdate
    /// counts down and reopens. UpdateShow also reopens the lock at once.
    /// </summary>
    private float showTime = 1.0f;
    private bool bCanClick = true;
    private GameObject effect;

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        // Costs and VIP requirements are copied only on the first init. Later changes to
        // tradeGodInfo reach neither these fields nor the gem labels set below.
        highGem = UnitySingleton<DataManager>.Instance.tradeGodInfo.HighCost;
        bruteGem = UnitySingleton<DataManager>.Instance.tradeGodInfo.ProCost;

        highNeedVip = UnitySingleton<DataManager>.Instance.tradeGodInfo.HighVip;
        bruteNeedVip = UnitySingleton<DataManager>.Instance.tradeGodInfo.ProVip;
        sliTreadeExp = transform.FindChild("ProgressBar").GetComponent<UISlider>();
        labExp = transform.FindChild("Label_TradeExp").GetComponent<UILabel>();
        
        objHigh = transform.FindChild("Btn_High/objGet").gameObject;
        objBrute = transform.FindChild("Btn_Brute/ObjGet").gameObject;

        labHigGem = objHigh.transform.FindChild("GemLabel").GetComponent<UILabel>();
        labBruteGem = objBrute.transform.FindChild("GemLabel").GetComponent<UILabel>();
        labHigGem.text = highGem.ToString();
        labBruteGem.text = bruteGem.ToString();

        labHighTip = transform.FindChild("Btn_High/Label_HighTip").GetComponent<UILabel>();
        labBruteTip = transform.FindChild("Btn_Brute/Label_BruteTip").GetComponent<UILabel>();
        labNormalTip = transform.FindChild("Btn_Nomal/Label_NormalTip").GetComponent<UILabel>();


        sprNormal = transform.FindChild("Btn_Nomal/Background").GetComponent<UISprite>();
        sprhigh = transform.FindChild("Btn_High/Background").GetComponent<UISprite>();
        sprBurte = transform.FindChild("Btn_Brute/Background").GetComponent<UISprite>();

        labNormalGold = transform.FindChild("Btn_Nomal/Label_NormalGold").GetComponent<UILabel>();
        labNormalPrestige = transform.FindChild("Btn_Nomal/Label_NomalPrestige").GetComponent<UILabel>();

        labHighGold = transform.FindChild("Btn_High/Label_HighGold").GetComponent<UILabel>();
        labHighPrestige = transform.FindChild("Btn_High/Label_HighPrestige").GetComponent<UILabel>();

        labBurteGold = transform.FindChild("Btn_Brute/Label_BruteGold").GetComponent<UILabel>();
        labBurtePrestige = transform.FindChild("Btn_Brute/Label_BrutePrestige").GetComponent<UILabel>();
        effect = transform.FindChild("ModelPos/qiyue01/effect_qianghua").gameObject;
       
    }

    public void Show()
    {
        gameObject.SetActive(true);
        IsShow = true;
        UpdateShow();
    }

    public void HIde()
    {
        gameObject.SetActive(false);
        IsShow = false;
    }
    
    // pray updata trade exp 
    public void UpdateShow()
    {
        if (!IsShow)
        {
            return;
        }
        // Runs lazily here, so the first refresh after Show builds every reference before any
        // label is touched.
        InitCompent();
        // Any refresh ends a running lock early and hides the effect.
        showTime = 1.0f;
        bCanClick = true;
        effect.SetActive(false);

        labExp.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.credit.ToString()
            + " / " + UnitySingleton<DataManager>.Instance.MyTradeInfo.maxCredit;
        // The fill is credit as a fraction of maxCredit, with a float cast so the division is not
        // integer division: 300 of 1000 gives 0.3.
        sliTreadeExp.sliderValue = (float)(UnitySingleton<DataManager>.Instance.MyTradeInfo.credit)
            /UnitySingleton<DataManager>.Instance.MyTradeInfo.maxCredit;
        freeCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("FamilyPrayCount_Free_Day");
        vip1Count = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("FamilyPrayCount_Vip1_Day");
        vip3Count = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("FamilyPrayCount_Vip3_Day");

        Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        myVip = player.VipLevel;

       // Gold grows with the square of a combined level factor. With byLevel 30 and familylevel 2:
       // 1 + 1 = 2, squared 4, so gold is 14000, high shows 70000 and brute 700000.
       float level = 1.0f* player.byLevel/30f + (float)player.myTrade.familylevel / 2f;
        level *= level;

        int gold = (int)(3500 * level);
        
        labNormalGold.text = gold.ToString();
        labHighGold.text = (gold * 5).ToString();
        labBurteGold.text = (gold * 50).ToString();

        // Prestige is linear in player level: 100 at level 21, plus 15 per level above it. Level
        // 31 gives 250, high 1250 and brute 2500. Below level 21 it falls under 100.
        labNormalPrestige.text = (100 + 15 * (player.byLevel - 21)).ToString();
        labHighPrestige.text = (5 * (100 + 15 * (player.byLevel - 21))).ToString();
        labBurtePrestige.text = (10 * (100 + 15 * (player.byLevel - 21))).ToString();

        UpdataButtonState();

        // For the normal tier, a used counter greys the button and shows a red tip, and zero shows
        // the green availability tip.
        if (freeCount > 0)
        {
            sprNormal.color = Color.grey;
            labNormalTip.color = Color.red;
            labNormalTip.text = UnitySingleton<DataManager>.Instance.GetString(110279);// no freecount;
        }
        else
        {
            labNormalTip.text = UnitySingleton<DataManager>.Instance.GetString(110259).Replace("$1$", "1");// 1 free count;
            sprNormal.color = Color.white;
            labNormalTip.color = Color.green;
        }

        // Once the high tier is used, it is greyed and its gem cost is hidden. Otherwise the cost
        // is shown only when the VIP level reaches highNeedVip, and a tip names the required VIP
        // level when it does not.
        if (vip1Count > 0)
        {
            sprhigh.color = Color.grey;
            labHighTip.text = UnitySingleton<DataManager>.Instance.GetString(110279);
            objHigh.SetActive(false);
        }
        else
        {
            if (myVip >= highNeedVip)
            {
                labHighTip.text = string.Empty;
                objHigh.SetActive(true);
            }
            else
            {
                objHigh.SetActive(false);
                labHighTip.text = "VIP" + highNeedVip.ToString() + UnitySingleton<DataManager>.Instance.GetString(110278);
            }
            sprhigh.color = Color.white;
        }
        
        // The brute tier follows the same rules, using vip3Count and bruteNeedVip.
        if (vip3Count > 0)
        {
            objBrute.SetActive(false);
            sprBurte.color = Color.grey;
            labBruteTip.text = UnitySingleton<DataManager>.Instance.GetString(110279);
        }
        else
        {
            if(myVip>=bruteNeedVip)
            {
                labBruteTip.text = string.Empty;
                objBrute.SetActive(true);
            }
            else
            {
                objBrute.SetActive(false);
                labBruteTip.text = "VIP" + bruteNeedVip.ToString() + UnitySingleton<DataManager>.Instance.GetString(110278);
            }
            sprBurte.color = Color.white;
        }
        
    }

    /// <summary>
    /// Colours each gem cost green when the current gems cover it, including an exact match, and
    /// red otherwise. This only changes colours and does not block clicks.
    /// </summary>
    private void UpdataButtonState()
    {
        int pGem = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem;
        if (pGem >= highGem)
        {
            labHigGem.color = Color.green;
        }
        else
        {
            labHigGem.color = Color.red;
        }

        if (pGem >= bruteGem)
        {
            labBruteGem.color = Color.green;
        }
        else
        {
            labBruteGem.color = Color.red;
        }
    }

    void FixedUpdate()
    {
        // Counts down only while locked. When the second runs out, the effect is hidden and clicks
        // are allowed again.
        if (!bCanClick)
        {
            showTime -= Time.deltaTime;
            if (showTime < 0)
            {
                effect.SetActive(false);
                bCanClick = true;
            }
        }
    }



    /// <summary>
    /// The event type is ignored, and only the button name decides. Each condition matches what
    /// UpdateShow displays. High and brute open a confirmation tip whose index, 1 or 2, comes back
    /// through OnMessageBox.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Nomal":
                if (bCanClick && freeCount==0)
                {
                    SendPray(1);
                }
                break;
            case "Btn_High":
                if (bCanClick &&(vip1Count == 0) && myVip >= highNeedVip)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1, 
                        UnitySingleton<DataManager>.Instance.GetString(160352, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString()+" "+highGem.ToString()+" "+ UnitySingleton<DataManager>.Instance.GetString(115219)),this);
                }
                break;
            case "Btn_Brute":
                if (bCanClick && (vip3Count == 0) && myVip >=bruteNeedVip)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 2, UnitySingleton<DataManager>.Instance.GetString(160352, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel.ToString() + " " + bruteGem.ToString() + " " + UnitySingleton<DataManager>.Instance.GetString(115220)), this);
                }
                break;

        }

    }


    /// <summary>
    /// Turns confirmed tip indexes into prayer types: 1 sends type 2 and 2 sends type 3. Normal's
    /// type 1 never passes through here.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.OK)
        {
            if (index == 1)
            {
                SendPray(2);
            }
            else if (index == 2)
            {
                SendPray(3);
            }
        }

    }

    /// <summary>
    /// Serializes the prayer message with its tier type and sends it. It then shows the effect and
    /// locks clicks for showTime seconds, which FixedUpdate counts down.
    /// </summary>
    private  void SendPray(byte type)
    {
        MSGC2S_FAMILY_PRAY msg = new MSGC2S_FAMILY_PRAY();
        msg.prayType = type;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        effect.SetActive(true);
        bCanClick = false;
        showTime = 1.0f;
    }
}
