/*
 * Drives the monthly sign-in window: a 30-cell grid of daily rewards, up to five selectable
 * milestone rewards, and sign, fill-sign and claim buttons. InitCompent builds the grid once.
 * InitShow then reads the sign message from DataManager, fills the cells, caches each milestone's
 * claimed flag in GetRewardState and selects the first milestone. Clicks send sign, fill-sign
 * (after a confirm tip) or claim requests, and ReshSignCount and the two-argument
 * UpdateExtraRewardState apply the server's answers to msg and the buttons.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
 

public class UISignReward : UIWindow
{
    private const int MaxRewardCount = 30;
    private const int MaxRewardItem = 5;
    private const int MaxReward = 4;
 
    List<Item_SignReward> signrewardlist = new List<Item_SignReward>();
    ItemQuestRewardGoods[] reward = new ItemQuestRewardGoods[MaxReward];
    UICheckbox[] checkreward = new UICheckbox[MaxRewardItem];
    UILabel[] checkrewardLable = new UILabel[MaxRewardItem];

    bool bInit = false;
    UILabel SignCountLable;
    UILabel NoSignCountLable;
    UILabel CountLable;
    UILabel TimeLable;
    UISlicedSprite SprSignBg;
    UISlicedSprite SprNoSignBg;
    UISlicedSprite SprGetBg;
    GameObject ObjGetBtn;
    GameObject ObjReward;
    GameObject SprGet;
    Transform ObjParent;
    MSGS2C_MONTHSIGN_GETINFO msg;
    /// <summary>
    /// Set together with the matching button sprites; each click handler sends nothing while its
    /// flag is false.
    /// </summary>
    bool BGet = false;
    bool BSign = false;
    bool BExraSign = false;
    int NoSignCount = 0;
    /// <summary>
    /// The milestone currently shown. The claim request sends it, and UpdateExtraRewardState(byte)
    /// reacts only to this value.
    /// </summary>
    byte CurRewardCount = 0;
    /// <summary>
    /// Maps a milestone sign count to its claimed flag, where 1 means claimed.
    /// </summary>
    Dictionary<byte, byte> GetRewardState = new Dictionary<byte, byte>();
    private void InitCompent()
    {
        if (bInit == false)
        {   
            SignCountLable = transform.FindChild("Label/SignCountLabel").GetComponent<UILabel>();
            NoSignCountLable = transform.FindChild("Label/NoSignCountLabel").GetComponent<UILabel>();
            CountLable = transform.FindChild("Label/CountLabel").GetComponent<UILabel>();
            TimeLable = transform.FindChild("Label/TimeLabel").GetComponent<UILabel>();
            SprSignBg = transform.FindChild("Btn/Btn_Sign/Background").GetComponent<UISlicedSprite>();
            SprNoSignBg = transform.FindChild("Btn/Btn_FillSign/Background").GetComponent<UISlicedSprite>();
            ObjGetBtn = transform.FindChild("Btn/Btn_Get").gameObject;
            SprGetBg = ObjGetBtn.transform.FindChild("Background").GetComponent<UISlicedSprite>();
            ObjReward = transform.FindChild("SignGoods").gameObject;
            ObjParent = transform.FindChild("SignReward");
            SprGet = transform.FindChild("sprGet").gameObject;
            // One loop clones the 30 grid cells and, for its first indices, also caches the four
            // goods slots and the five milestone checkboxes.
            for (int i = 0; i < MaxRewardCount; i++)
            {
                // Ten cells per row, 100 units apart, so i = 13 lands at (300, -100).
                int posx = (i % 10) * 100;
                int posy = -((i / 10) * 100);
                Item_SignReward map = Instantiate(ObjReward).GetComponent<Item_SignReward>();
                map.name = "RewardGoods" + Helper.IntToString(i, 2);
                map.transform.parent = ObjParent;
                map.transform.localPosition = new Vector3(posx, posy, 0);
                map.transform.localScale = Vector3.one;
                signrewardlist.Add(map);
                if (i < MaxReward)
                {
                    reward[i] = transform.FindChild("Reward/goods" + i).GetComponent<ItemQuestRewardGoods>();
                }
                if (i < MaxRewardItem)
                {
                    checkreward[i] = transform.FindChild("Btn/Btn_Reward" + i).GetComponent<UICheckbox>();
                    checkrewardLable[i] = checkreward[i].transform.FindChild("Label").gameObject.GetComponent<UILabel>();
                }
            }

            bInit = true;
        }
    }
    /// <summary>
    /// Used when the message has no milestones: hides the goods, count text, claim button and
    /// claimed mark.
    /// </summary>
    private void HideReward()
    {
        for (int i = 0; i < MaxReward; i++)
        {
            reward[i].gameObject.SetActive(false);
        }

        CountLable.text = string.Empty;
        ObjGetBtn.SetActive(false);
        SprGet.SetActive(false);
    }

    private void ShowExtraReward(ExtraReward extrareward,byte num)
    {    
        
        checkreward[num].isChecked = true;
        List<ExtraRewardGoods> list = new List<ExtraRewardGoods>();

        // Must be set before UpdateExtraRewardState, which ignores any count other than
        // CurRewardCount.
        CurRewardCount = extrareward.ucCount;
        CountLable.text = UnitySingleton<DataManager>.Instance.GetString(160446, extrareward.ucCount.ToString());
        UpdateExtraRewardState(extrareward.ucCount);

        // Goods with index 0 are skipped and the rest are packed to the front, so entries [A, 0,
        // B, 0] fill slots 0 and 1 and hide slots 2 and 3.
        for (int i = 0; i < MaxReward; i++)
        {
            if (extrareward.RewardGoodsList[i].nGoodsIndex != 0)
            {
                list.Add(extrareward.RewardGoodsList[i]);
            }
        } 
        for (int i = 0; i < list.Count; i++)
        { 
            reward[i].Init((int)list[i].nGoodsIndex, (int)list[i].nGoodsNum); 
            reward[i].gameObject.SetActive(true);
        }

        for (int i = list.Count; i < MaxReward; i++)
        {
            reward[i].gameObject.SetActive(false);
        }


        list = null;
    }

    /// <summary>
    /// Type 0 only refreshes the count label and buttons. A positive type also marks day count as
    /// signed (1-based, so cell count - 1) and, if that count is a milestone, refreshes the claim
    /// button.
    /// </summary>
    public void ReshSignCount(byte count,byte type)
    {
        msg.ucSignCount = count;
        SignCountLable.text = count.ToString();

        UpdateSignBtnState();
        if (type > 0)
        {
            signrewardlist[count - 1].UpdateState(true);
            
            if (GetRewardState.ContainsKey(count))
            {
                UpdateExtraRewardState(msg.ucSignCount);
            }
        }
    }
    public void UpdateSignBtnState()
    {
        // Widgets exist only after InitCompent, so earlier calls do nothing.
        if (bInit)
        {

            // Signing is enabled when the player's NewMonthSignFlag_DAY value is 0 and the sign
            // count is still below the month's maximum.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("NewMonthSignFlag_DAY") == 0 && msg.ucSignCount < msg.ucMaxSignCount)
            {
                Helper.SetBtnSprite(SprSignBg, EBTN_TYPE.BTN_GREEN);
                BSign = true;
            }
            else
            {
                Helper.SetBtnSprite(SprSignBg, EBTN_TYPE.BTN_GREEN, true);
                BSign = false;
            }

            // Fill-sign is enabled while MonthSign_ExtraCount is positive, and the same number is
            // shown in the label.
            NoSignCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("MonthSign_ExtraCount");
            if (NoSignCount > 0)
            {
                BExraSign = true;
                Helper.SetBtnSprite(SprNoSignBg, EBTN_TYPE.BTN_GREEN);
            }
            else
            {
                BExraSign = false;
                Helper.SetBtnSprite(SprNoSignBg, EBTN_TYPE.BTN_GREEN, true);
            }
            NoSignCountLable.text = NoSignCount.ToString();
        }
    }

    /// <summary>
    /// There are three outcomes for the selected milestone. If it is not yet reached (milestone 10
    /// with 7 signs), the button shows but claiming is blocked. If it is reached and claimed, the
    /// button hides and the claimed mark shows. If it is reached and unclaimed, the button is
    /// enabled. A reached count must already be a key of GetRewardState.
    /// </summary>
    private void UpdateExtraRewardState(byte count)
    {
        if (CurRewardCount == count)
        {
            if (count > msg.ucSignCount)
            {
                BGet = false;
                Helper.SetBtnSprite(SprGetBg, EBTN_TYPE.BTN_GREEN, true);
                ObjGetBtn.SetActive(true);
                SprGet.SetActive(false);
            }
            else
            {
                if (GetRewardState[count] == 1)
                {
                    BGet = false;
                    ObjGetBtn.SetActive(false);
                    SprGet.SetActive(true);
                }
                else
                {
                    BGet = true;
                    Helper.SetBtnSprite(SprGetBg, EBTN_TYPE.BTN_GREEN);
                    ObjGetBtn.SetActive(true);
                    SprGet.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Applies a claim result to both the lookup and the matching msg.data entry; a count missing
    /// from the lookup is not added there. It then refreshes the button through the one-argument
    /// overload.
    /// </summary>
    public void UpdateExtraRewardState(byte count,byte isget)
    {
        if (GetRewardState.ContainsKey(count))
        {
            GetRewardState[count] = isget;
        }
        for(int i=0;i<msg.num;i++)
        {
            if (msg.data[i].ucCount == count)
            {
                msg.data[i].ucIsGet = isget;
                break;
            }
        }
        UpdateExtraRewardState(count);
    }
    
    

    #region 重写接口
    public override void Show()
    {
        // Widgets must exist before InitShow fills them, and base.Show runs after the content is
        // ready.
        InitCompent();
        InitShow();
        base.Show();
    }
    #endregion

    #region 事件响应
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    public void InitShow()
    {
        GetRewardState.Clear();
        // The template cell stays hidden; only its clones in the grid are used.
        ObjReward.SetActive(false);
        msg = UnitySingleton<DataManager>.Instance.SignMsg;
        bool bget = false;
        TimeLable.text = msg.szDesc;

        // Fills min(ucMaxSignCount, 30) cells, and when the month is shorter the remaining cells
        // are cleared. Day i + 1 is marked signed when i < ucSignCount, so 3 signs mark days 1 to
        // 3.
        if (msg.ucMaxSignCount > signrewardlist.Count)
        {
            for (int i = 0; i < signrewardlist.Count; i++)
            {
                bget = false;
                if (i < msg.ucSignCount)
                {
                    bget = true;
                }
                signrewardlist[i].SetRewardData(msg.nDayReward[i], i + 1, bget);
            }
        }
        else
        {
            for (int i = 0; i < msg.ucMaxSignCount; i++)
            {
                bget = false;
                if (i < msg.ucSignCount)
                {
                    bget = true;
                }
                signrewardlist[i].SetRewardData(msg.nDayReward[i], i + 1, bget);
            }
            for (int i = msg.ucMaxSignCount; i < signrewardlist.Count; i++)
            {
                signrewardlist[i].ClearData();
            }
        }

        // Shows one checkbox per milestone entry up to msg.num and loads its claimed flag into the
        // lookup; unused checkboxes are hidden below.
        for (int i = 0; i < msg.num; i++)
        {
            checkreward[i].gameObject.SetActive(true);
            checkrewardLable[i].text = UnitySingleton<DataManager>.Instance.GetString(160445, msg.data[i].ucCount.ToString());
            if (!GetRewardState.ContainsKey(msg.data[i].ucCount))
            {
                GetRewardState.Add(msg.data[i].ucCount, msg.data[i].ucIsGet);
            }
            else
            {
                GetRewardState[msg.data[i].ucCount] = msg.data[i].ucIsGet;
            }
        }
        for (int i = msg.num; i < MaxRewardItem; i++)
        {
            checkreward[i].gameObject.SetActive(false);
        }

        if (msg.num > 0)
        {
            ShowExtraReward(msg.data[0], 0);
        }
        else
        {
            HideReward();
        }
        // Type 0 refreshes the labels and buttons without marking any cell.
        ReshSignCount(msg.ucSignCount, 0);
    }

    public void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_FillSign":
                // The tip uses 99737 as both its index and its string id, and OnMessageBox checks
                // that index before sending the fill-sign request.
                if (BExraSign)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 99737, UnitySingleton<DataManager>.Instance.GetString(99737, UnitySingleton<DataManager>.Instance.SinginRewardInfo.SignCost.ToString()),this);
                }
                break;
            case "Btn_Sign":
                if (BSign)
                {
                    MSGC2S_MONTHSIGN_DO data = new MSGC2S_MONTHSIGN_DO();
                    // ucType 1 is a normal sign; the confirmed fill-sign path sends 2.
                    data.ucType = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(data));
                }
                break;
            case "Btn_Get":
                if (BGet)
                {
                    MSGC2S_MONTHSIGN_GETEXTRAREWARD data=new MSGC2S_MONTHSIGN_GETEXTRAREWARD();
                    data.ucCount = CurRewardCount;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(data));
                }
                break;
            // Each reward button selects the milestone at the same index in msg.data.
            case "Btn_Reward0":
                ShowExtraReward(msg.data[0], 0);
                break;
            case "Btn_Reward1":
                ShowExtraReward(msg.data[1], 1);
                break;
            case "Btn_Reward2": 
                ShowExtraReward(msg.data[2], 2); 
                break; 
            case "Btn_Reward3":  
                ShowExtraReward(msg.data[3], 3); 
                break;
            case "Btn_Reward4":
                ShowExtraReward(msg.data[4], 4);
                break;
        }
    }
    #endregion

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 99737)
                {
                    MSGC2S_MONTHSIGN_DO data = new MSGC2S_MONTHSIGN_DO();
                    data.ucType = 2;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(data));
                }
                break;
        }
    }
}
