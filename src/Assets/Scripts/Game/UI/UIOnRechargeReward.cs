/*
 * Shows up to three recharge reward tiers from a server message held by UIManager. Each tier has a
 * goods list, a displayed price and a buy button whose look follows a purchase limit. OpenUI calls
 * Show, which caches the child widgets once, blanks every label and drops the stored message, and
 * then OpenUI reads UIManager.Instance.RewardMsg and fills each tier. The message stays in msg for
 * UpdateRecharge, UpdateDollarStr and the buy buttons, which index data[0] to data[2] directly, so
 * they expect OpenUI to have run with a message holding three tiers. Buying looks up the tier's
 * recharge amount in the pay config and hands a pay request to the SDK bridge.
 */
using UnityEngine;
using Games.GlobeDefine;
using Games.Item;
using Games.Chat;


public class UIOnRechargeReward : UIWindow
{

    #region 界面变量

    /// <summary>
    /// Guards InitCompent so the child lookups run only on the first Show.
    /// </summary>
    private bool bInit;


    //----标题面板
    UILabel LabTitle;//标题
    UILabel LabDesc;//内容

    //----奖品部分
    UILabel LabGoods0;
    UILabel LabGoods1;
    UILabel LabGoods2;


    UILabel LableMoney0;
    UILabel LableMoney1;
    UILabel LableMoney2;

    UISlicedSprite SprBtnBg0;
    UISlicedSprite SprBtnBg1;
    UISlicedSprite SprBtnBg2;

    #endregion

    #region 数据

    /// <summary>
    /// Set by OpenUI and cleared by InitData on every Show; the update and click handlers read it
    /// without a null check.
    /// </summary>
    MSGS2C_MISC_RECHARGEGIFT_KOR msg;


    #endregion


    /// <summary>
    /// 初始化
    /// </summary>
    private void InitCompent()
    {

        if (bInit == true)
        {
            return;
        }
        LabTitle = transform.FindChild("TitleLable").GetComponent<UILabel>();
        LabDesc = transform.FindChild("DescLable").GetComponent<UILabel>();

        LabGoods0 = transform.FindChild("Goods/Goods0/goodsLable").GetComponent<UILabel>();
        LabGoods1 = transform.FindChild("Goods/Goods1/goodsLable").GetComponent<UILabel>();
        LabGoods2 = transform.FindChild("Goods/Goods2/goodsLable").GetComponent<UILabel>();

        LableMoney0 = transform.FindChild("Goods/Goods0/moneyLable").GetComponent<UILabel>();
        LableMoney1 = transform.FindChild("Goods/Goods1/moneyLable").GetComponent<UILabel>();
        LableMoney2 = transform.FindChild("Goods/Goods2/moneyLable").GetComponent<UILabel>();


        SprBtnBg0 = transform.FindChild("Goods/Goods0/Btn_Buy0/bg").GetComponent<UISlicedSprite>();
        SprBtnBg1 = transform.FindChild("Goods/Goods1/Btn_Buy1/bg").GetComponent<UISlicedSprite>();
        SprBtnBg2 = transform.FindChild("Goods/Goods2/Btn_Buy2/bg").GetComponent<UISlicedSprite>();

        bInit = true;
    }

    public override void Show()
    {
        base.Show();
        // InitCompent must run before InitData, because InitData writes to the labels that
        // InitCompent caches.
        InitCompent();
        InitData();



    }

    void InitData()
    {

        // Labels are blanked here because OpenUI appends goods lines with +=; without this, a
        // second opening would repeat the previous list.
        LabTitle.text = "";
        LabDesc.text = "";

        LabGoods0.text = "";
        LabGoods1.text = "";
        LabGoods2.text = "";

        LableMoney0.text = "";
        LableMoney1.text = "";
        LableMoney2.text = "";

        msg = null;
    }

    public void OpenUI()
    {
        // Show resets msg to null, so the message has to be read after it, not before.
        Show();

        msg = UIManager.Instance.RewardMsg;

        //标题
        LabTitle.text = msg.szTitle;
        LabDesc.text = msg.szContext;

        //奖励
        for (int i = 0; i < msg.num; i++)
        {
            // Tier i feeds widget set i, so a msg.num above 3 leaves the extra tiers unshown;
            // every tier is read as exactly six goods slots.
            if (i == 0)
            {
                for (int j = 0; j < 6; j++)
                {
                    GoodsData goods = GoodsManager.Instance.GetGoods(msg.data[i].goods[j].nGoodsIndex);

                    // Slots whose index has no GoodsData are skipped, so a tier with two real
                    // goods produces two lines such as "name*5\n".
                    if (goods != null)
                    {
                        LabGoods0.text += DataManager.Instance.GetString(goods.TextName) + "*" + msg.data[i].goods[j].nGoodsNum.ToString() + "\n";
                    }

                }

                // The recharge amount is turned into a displayed price by getDollarStr; an amount
                // missing from the pay config shows as empty.
                LableMoney0.text = this.getDollarStr((int)msg.data[0].nRecharge);

                // The button look depends on purchases so far against the tier's limit.
                this.UpdateBtn(msg.data[0].nRecCount, msg.data[0].nLimitCount, SprBtnBg0);

            }
            else if (i == 1)
            {
                for (int j = 0; j < 6; j++)
                {
                    GoodsData goods = GoodsManager.Instance.GetGoods(msg.data[i].goods[j].nGoodsIndex);

                    if (goods != null)
                    {
                        LabGoods1.text += DataManager.Instance.GetString(goods.TextName) + "*" + msg.data[i].goods[j].nGoodsNum.ToString() + "\n";
                    }
                }
                LableMoney1.text = this.getDollarStr((int)msg.data[1].nRecharge);

                this.UpdateBtn(msg.data[1].nRecCount, msg.data[1].nLimitCount, SprBtnBg1);

            }
            else if (i == 2)
            {
                //-------奖励-------

                for (int j = 0; j < 6; j++)
                {
                    GoodsData goods = GoodsManager.Instance.GetGoods(msg.data[i].goods[j].nGoodsIndex);

                    if (goods != null)
                    {
                        LabGoods2.text += DataManager.Instance.GetString(goods.TextName) + "*" + msg.data[i].goods[j].nGoodsNum.ToString() + "\n";
                    }


                }
                LableMoney2.text = this.getDollarStr((int)msg.data[2].nRecharge);

                this.UpdateBtn(msg.data[2].nRecCount, msg.data[2].nLimitCount, SprBtnBg2);
            }

        }
    }


    /// <summary>
    /// Scans moneyPayConfig.infos for the first entry whose costNum equals costnum and returns the
    /// SDK's display amount for that entry's pay ID; with no match it returns string.Empty.
    /// </summary>
    string getDollarStr(int costnum)
    {

        string index = string.Empty;

        for (int i = 0; i < DataManager.Instance.moneyPayConfig.infos.Count; i++)
        {

            if (DataManager.Instance.moneyPayConfig.infos[i].costNum == costnum)
            {

                index = SDKManager.Instance.GetDispAmount(DataManager.Instance.moneyPayConfig.infos[i].StrPayID);

                break;
            }
        }
        return index;

    }

    public override void Hide()
    {
        base.Hide();
    }


    /// <summary>
    /// Stores the new purchase count on every tier whose recharge amount equals nRecharge and
    /// refreshes that tier's button; it always walks three tiers, so msg must hold at least three.
    /// </summary>
    public void UpdateRecharge(uint nRecharge, int nRecCount)
    {
        for (int i = 0; i < 3; i++)
        {
            if (msg.data[i].nRecharge == nRecharge)
            {
                msg.data[i].nRecCount = nRecCount;
                switch (i)
                {
                    case 0:
                        this.UpdateBtn(nRecCount, msg.data[i].nLimitCount, SprBtnBg0);
                        break;

                    case 1:
                        this.UpdateBtn(nRecCount, msg.data[i].nLimitCount, SprBtnBg1);
                        break;

                    case 2:
                        this.UpdateBtn(nRecCount, msg.data[i].nLimitCount, SprBtnBg2);
                        break;
                }
            }
        }

    }

    //更新显示
    public void UpdateDollarStr()
    {

        // Recomputes all three price labels from the pay config and the SDK; like UpdateRecharge,
        // it assumes three tiers.
        LableMoney0.text = this.getDollarStr((int)msg.data[0].nRecharge);
        LableMoney1.text = this.getDollarStr((int)msg.data[1].nRecharge);
        LableMoney2.text = this.getDollarStr((int)msg.data[2].nRecharge);


    }

    #region UI事件
    /// <summary>
    /// 界面上的按钮事件
    /// </summary>
    /// <param name="name"></param>
    /// <param name="envent"></param>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                {
                    Hide();
                }
                break;
            case "Btn_Buy0":
                {
                    // A negative nLimitCount means no limit; otherwise a purchase starts only
                    // while nRecCount is below the limit, so a limit of 1 with a count of 1 blocks
                    // it. This is the same rule UpdateBtn uses for the look.
                    if (msg.data[0].nLimitCount < 0)
                    {
                        this.OnRecharge((int)msg.data[0].nRecharge);
                    }
                    else
                    {
                        if (msg.data[0].nRecCount < msg.data[0].nLimitCount)
                        {
                            this.OnRecharge((int)msg.data[0].nRecharge);
                        }
                    }
                }
                break;

            case "Btn_Buy1":
                {
                    if (msg.data[1].nLimitCount < 0)
                    {
                        this.OnRecharge((int)msg.data[1].nRecharge);
                    }
                    else
                    {
                        if (msg.data[1].nRecCount < msg.data[1].nLimitCount)
                        {
                            this.OnRecharge((int)msg.data[1].nRecharge);
                        }

                    }
                }
                break;

            case "Btn_Buy2":
                {
                    if (msg.data[2].nLimitCount < 0)
                    {
                        this.OnRecharge((int)msg.data[2].nRecharge);
                    }
                    else
                    {
                        if (msg.data[2].nRecCount < msg.data[2].nLimitCount)
                        {
                            this.OnRecharge((int)msg.data[2].nRecharge);
                        }


                    }
                }
                break;


        }
    }

    /// <summary>
    /// Finds the first pay config entry with this costNum and sends the server id, costNum times
    /// 100, the pay ID and "1" to the Android side; for example, a costNum of 30 is sent as "3000".
    /// With no match, nothing is sent.
    /// </summary>
    void OnRecharge(int costnum)
    {

        for (int i = 0; i < DataManager.Instance.moneyPayConfig.infos.Count; i++)
        {

            if (DataManager.Instance.moneyPayConfig.infos[i].costNum == costnum)
            {
                MoneyPayInfo info = DataManager.Instance.moneyPayConfig.infos[i];

                int oldcostnum = DataManager.Instance.moneyPayConfig.infos[i].costNum * 100;

                // The server wait indicator is turned on before the pay request goes out.
                UIManager.Instance.ShowServerWait(true, 1);

                string[] strArr = new string[] { GameApp.Instance.CurChoseServerId.ToString(), oldcostnum.ToString(), info.StrPayID, "1" };
                SDKManager.UnityToAndroid(U2SMESSAGE.pay.ToString(), SDKManager.Instance.arrToStr(strArr));

                break;
            }
        }

    }

    /// <summary>
    /// Both states use the green sprite; the false state only adds the extra true argument to
    /// Helper.SetBtnSprite.
    /// </summary>
    private void SetBtnState(UISlicedSprite bg, bool bshow)
    {
        if (bshow == true)
        {
            Helper.SetBtnSprite(bg, EBTN_TYPE.BTN_GREEN);
        }
        else
        {
            Helper.SetBtnSprite(bg, EBTN_TYPE.BTN_GREEN, true);
        }
    }

    /// <summary>
    /// A count below zero always gives the active look; otherwise the button is active while num
    /// &lt; count, so num 2 with count 3 is active and num 3 with count 3 is not.
    /// </summary>
    void UpdateBtn(int num, int count, UISlicedSprite bg)
    {
        if (count < 0)
        {
            this.SetBtnState(bg, true);
        }
        else
        {
            if (num < count)
            {
                this.SetBtnState(bg, true);
            }
            else
            {
                this.SetBtnState(bg, false);
            }
        }
    }
    #endregion
}
