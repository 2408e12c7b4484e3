/*
 * Runs a treasure-map reward pick driven by server messages. UIBuriedMsg reads the message type
 * and dispatches it: move to a map point, fill the six reward slots and the cost table, reveal a
 * picked reward, or show or hide the treasure button. The number of picks is capped at MaxOpenNum,
 * and the next pick costs CostInfo[HaveOpenNum]. A pick is sent at once when it is free, when the
 * checkbox is ticked, or when the cost type is 1; otherwise tip 1 asks for confirmation first.
 * HaveOpenNum advances only when the server's result arrives.
 */
using System;
using UnityEngine;

public class UIBuriedTreasure : UIWindow
{
    private UILabel TimeLabel;
    /// <summary>
    /// Six reward slots, indexed by the digit that follows "Item_Reward" in the child names.
    /// </summary>
    private BuriedItem[] Btn_Item = new BuriedItem[6];
    private UICheckbox Check;
    private float LastTime = 30.0f;
    private bool bInit = false;

    /// <summary>
    /// Replaced as a whole by the server's array in InitData and indexed by the number of picks
    /// made so far.
    /// </summary>
    private StructCost[] CostInfo = new StructCost[6];
    private UISprite MoneyIcon;
    private UILabel MoneyLabel;
    private UILabel GoldLabel;
    private UILabel GemLabel;
    private int HaveOpenNum = 0;
    private int MaxOpenNum;
    private int CurChoseIndex = 0;
    private UILabel LaseNum;
    /// <summary>
    /// Every Show resets the pick counters. The child lookup happens only on the first call.
    /// </summary>
    void InitCompent()
    {
        HaveOpenNum = 0;
        LastTime = 30.0f;
        CurChoseIndex = 0;
        if (bInit)
        {
            Check.isChecked = false;
            return;
        }
        bInit = true;
        TimeLabel = transform.FindChild("Label_Time").GetComponent<UILabel>();
        Check = transform.FindChild("Checkbox").GetComponent<UICheckbox>();
        for (int i = 0; i < 6; i++)
        {
            Btn_Item[i] = new BuriedItem();
            Btn_Item[i] = transform.FindChild("Item_Reward" + i.ToString()).GetComponent<BuriedItem>();
        }
        MoneyIcon = transform.Find("Fream/MoneyIcon").GetComponent<UISlicedSprite>();
        MoneyLabel = transform.Find("Fream/MoneyLabel").GetComponent<UILabel>();
        GoldLabel = transform.Find("Fream/GoldLabel").GetComponent<UILabel>();
        GemLabel = transform.Find("Fream/GemLabel").GetComponent<UILabel>();
        LaseNum = transform.FindChild("Label_TimeNum").GetComponent<UILabel>();
        Check.isChecked = false;
    }
    public override void Show()
    {
        InitCompent();
        // The main UI is closed before this window appears.
        UnitySingleton<UIManager>.Instance.CloseUIMain();
        base.Show();
    }
    public override void Hide()
    {
        //做个Log
        MySingleton<NMLoger>.Instance.Init();
        MySingleton<NMLoger>.Instance.Now();
        MySingleton<NMLoger>.Instance.MyLevel();
        MySingleton<NMLoger>.Instance.MyMoney();
        SDKManager.Instance.NMLog(102, 103, MySingleton<NMLoger>.Instance.Logs);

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
    void _OnClick(string name)
    {
        if (name.StartsWith("Item_Reward"))
        {
            // For example, "Item_Reward3" gives 3. int.Parse throws if the suffix is not numeric.
            int index = int.Parse(name.Replace("Item_Reward", string.Empty));
            if (index < 6)
            {
                // Slots that are not clickable or have already been opened ignore clicks.
                if (Btn_Item[index].bCanClick == false || Btn_Item[index].bHaveClick) return;
                if (HaveOpenNum < MaxOpenNum)
                {
                    CurChoseIndex = index;
                    // Example: with HaveOpenNum 1, CostInfo[1] as type 2 with value 50, and the
                    // box unticked, this skips the send and shows tip 1 with "50" plus a currency
                    // text. OnMessageBox sends the pick once the player confirms.
                    if (CostInfo[HaveOpenNum].nCostValue == 0 || Check.isChecked || CostInfo[HaveOpenNum].nCostType == 1)
                    {
                        MSGC2S_TREASURE_SELECT_REWARD msg = new MSGC2S_TREASURE_SELECT_REWARD();
                        msg.nPos = (byte)CurChoseIndex;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        return;
                    }
                    string str = CostInfo[HaveOpenNum].nCostValue.ToString();
                    str += UnitySingleton<DataManager>.Instance.GetString(100054);
                    str = UnitySingleton<DataManager>.Instance.GetString(100250, str);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, (int)1, str, this);
                }
                else
                {
                    // All allowed picks are used.
                    UnitySingleton<UIManager>.Instance.ShowTip((int)0, UnitySingleton<DataManager>.Instance.GetString(100251));
                }
            }
            return;
        }
        switch (name)
        {
            case "Btn_OK":
                // Closing before any pick asks for confirmation through tip 2; its OK hides the
                // window.
                if (HaveOpenNum == 0)
                {
                    string str = UnitySingleton<DataManager>.Instance.GetString(90646);
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 2, str, this);
                }
                else
                    Hide();
                break;
        }
    }
    public void UIBuriedMsg(CmdInfo cmd)
    {
        // The outer type is deserialized only to read msgtype. Each handler deserializes the same
        // body again as its own message type.
        MSGS2C_TREASURE msg = MySerializer.Deserialize<MSGS2C_TREASURE>(cmd.body);
        switch (msg.msgtype)
        {
            case 1:  //自动寻路到目标点
                OnMoveMsg(cmd);
                break;
            case 2:  //藏宝图信息
                InitData(cmd);
                break;
            case 3: //抽到的物品
                ShowData(cmd);
                break;
            case 4: //开始结束藏宝图活动
                BeginOrEndTreasure(cmd);
                break;
        }
    }
    void OnMoveMsg(CmdInfo cmd)
    {
        MSGS2C_TREASURE_MOVE msg = MySerializer.Deserialize<MSGS2C_TREASURE_MOVE>(cmd.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GoMapPoint((uint)msg.nDestMapID, new Vector3(msg.nDestX, 10, msg.nDestZ), msg.goodscreateid);
    }
    /// <summary>
    /// Calls Show first, so the components exist and the counters are reset before filling. Each
    /// entry is placed by its nPos, not by the loop index. An entry with goods index 0 hides the
    /// window and logs an error, but the loop keeps going.
    /// </summary>
    void InitData(CmdInfo cmd)
    {
        Show();
        MSGS2C_TREASURE_ALLGOODS msg = MySerializer.Deserialize<MSGS2C_TREASURE_ALLGOODS>(cmd.body);
        MaxOpenNum = msg.nMaxCount;
        HaveOpenNum = 0;
        CostInfo = msg.CostInfo;
        for (int i = 0; i < 6; i++)
        {
            if (msg.posGoods[i].nGoodsIndex == 0)
            {
                Hide();
                Helper.LogError("发送的物品ID为0 index为 " + i.ToString());
            }
            Btn_Item[msg.posGoods[i].nPos].Show();
            Btn_Item[msg.posGoods[i].nPos].SetData(msg.posGoods[i].nGoodsIndex, msg.posGoods[i].nNum);
        }
        MoneyLabel.gameObject.SetActive(true);
        ShowCost(0);
        ShowMoney();
    }
    void ShowData(CmdInfo cmd)
    {
        MSGS2C_TREASURE_SELECT_RESULT msg = MySerializer.Deserialize<MSGS2C_TREASURE_SELECT_RESULT>(cmd.body);
        // Results for positions 6 and above are ignored.
        if (msg.nPos < 6)
        {
            Btn_Item[msg.nPos].SetData(msg.nGoodsIndex, msg.nNum, msg.nExp);
            Btn_Item[msg.nPos].Roation();
            HaveOpenNum++;
            // The next cost is shown while picks remain; after the last pick the cost display is
            // hidden.
            if (HaveOpenNum < MaxOpenNum)
                ShowCost(HaveOpenNum);
            else
            {
                MoneyLabel.gameObject.SetActive(false);
                MoneyIcon.gameObject.SetActive(false);
            }

            ShowMoney();
        }
    }
    void BeginOrEndTreasure(CmdInfo cmd)
    {
        MSGS2C_TREASURE_MOVE_STATE msg = MySerializer.Deserialize<MSGS2C_TREASURE_MOVE_STATE>(cmd.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TreasureGoodsCreateID = msg.goodscreateid;
        // A nonzero id shows the treasure button. Zero hides it and stops automatic movement.
        if (msg.goodscreateid != 0)
            UnitySingleton<UIManager>.Instance.BShowBtn(true);
        else
        {
            UnitySingleton<UIManager>.Instance.BShowBtn(false);
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopAutoMove();
        }
    }
    /// <summary>
    /// A cost of 0 hides the icon and shows a text instead. Cost type 1 gets one currency icon and
    /// every other type gets the other.
    /// </summary>
    void ShowCost(int index)
    {
        if (CostInfo[index].nCostValue == 0)
        {
            MoneyIcon.gameObject.SetActive(false);
            MoneyLabel.text = UnitySingleton<DataManager>.Instance.GetString(100252);
        }
        else
        {
            MoneyIcon.gameObject.SetActive(true);
            if (CostInfo[index].nCostType == 1)
                MoneyIcon.spriteName = "Icon_0032";
            else
                MoneyIcon.spriteName = "Icon_0070";
            MoneyLabel.text = CostInfo[index].nCostValue.ToString();
        }
    }
    public void ShowMoney()
    {
        GoldLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
        GemLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();

        // Remaining picks are MaxOpenNum − HaveOpenNum, for example 3 − 1 = 2.
        LaseNum.text = UnitySingleton<DataManager>.Instance.GetString(110285, (MaxOpenNum - HaveOpenNum).ToString());
    }


    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    // Confirmation of a paid pick sends the slot stored in CurChoseIndex when the
                    // item was clicked.
                    if (index == 1)
                    {
                        MSGC2S_TREASURE_SELECT_REWARD msg = new MSGC2S_TREASURE_SELECT_REWARD();
                        msg.nPos = (byte)CurChoseIndex;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else if (index == 2)
                    {
                        Hide();
                    }
            }
                break;
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UITREASURE;
    }
}
