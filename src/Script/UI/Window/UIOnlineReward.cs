/*
 * Online-time reward window with five stages in a row. Show caches widgets, then InitData fills
 * each stage from DataManager.OnlineReward and applies the player's current stage (OnlineRewardID)
 * and elapsed time. ChangeId lays out claimed, current and locked stages and moves the timer and
 * button under the current one; ChangeTime sets the remaining seconds; FixedUpdate counts them
 * down and, at zero, enables the claim button, which sends one claim request per enablement.
 */
using UnityEngine;
using System;

public class UIOnlineReward : UIWindow
{
    ItemQuestRewardGoods[] goodsItem = new ItemQuestRewardGoods[5];

    GameObject[] SprGetBg = new GameObject[5];  

    UILabel[] ShowTimeLable = new UILabel[5];

    UISlicedSprite[] ItemBg = new UISlicedSprite[5];

    GameObject TimeObj;

    GameObject BtnGetObj;

    UILabel TimeLable;

    UISlicedSprite BtnBg;

    /// <summary>
    /// Seconds left until the current stage can be claimed.
    /// </summary>
    int RewardTime = 0;

    /// <summary>
    /// True while a countdown runs; set by ChangeId, cleared when it reaches zero.
    /// </summary>
    bool timeGo = false;

    bool bClick = false;

    bool bInit = false;

    bool bShow = false;

    /// <summary>
    /// Accumulates fixed-step time toward the next whole second.
    /// </summary>
    float ShowTime = 0;

    void InitCompent()
    {
        if (bInit)
            return;
        for (int i = 0; i < 5; ++i)
        {
            goodsItem[i] = transform.FindChild("Reward/Item_Reward" + i.ToString()).GetComponent<ItemQuestRewardGoods>();
            SprGetBg[i] = goodsItem[i].transform.FindChild("Spr_GetBg").gameObject;
            ItemBg[i] = goodsItem[i].transform.FindChild("Sprite_Goods").GetComponent<UISlicedSprite>();
            ShowTimeLable[i] = goodsItem[i].transform.FindChild("Lable").GetComponent<UILabel>();
        }
        TimeObj = transform.FindChild("Time").gameObject;
        TimeLable = TimeObj.transform.FindChild("Lable_Time_").GetComponent<UILabel>();
        BtnGetObj = transform.FindChild("Btn_GetReward").gameObject;
        BtnBg = BtnGetObj.transform.FindChild("Background").GetComponent<UISlicedSprite>();
        bInit = true;
    }

    void InitData()
    {
        if (UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward.Count != 0)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward.Count; ++i)
            {
                ShowTimeLable[i].text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].DescTextID);
                // A stage with one goods entry is shown only if it has occupation 0; with several,
                // the one matching the player's occupation is shown, else the slot keeps its
                // previous content.
                if (UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods.Count == 1)
                {
                    if (UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods[0].Occupation == 0)
                    {
                        RewardInfo(goodsItem[i], UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods[0]);
                    }
                }
                else if(UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods.Count>1)
                {
                    for (int j = 0; j < UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods.Count; ++j)
                    {
                        if (UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods[j].Occupation == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation)
                        {
                            RewardInfo(goodsItem[i], UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[i].rewardgoods[j]);
                            break;
                        }
                    }
                }
            }
            // Stages past the configured count are cleared and hidden; this only happens when at
            // least one stage exists.
            for (int i = UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward.Count; i < 5; ++i)
            {
                goodsItem[i].ClearInfo();
                goodsItem[i].gameObject.SetActive(false);
            }
        }
        BtnGetObj.SetActive(true);
        // Order matters: ChangeId resets RewardTime to the stage's full time, then ChangeTime
        // subtracts the time already spent.
        ChangeId(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID"));
        ChangeTime(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardTime"));
    }

    void RewardInfo(ItemQuestRewardGoods goods, RewardGood goodsinfo)
    {
        goods.Init(goodsinfo.Index, goodsinfo.Num,true);
    }

    public void ChangeTime(int OnlineRewardTime)
    {
        // Stage id 5 means all stages are claimed, so RewardTime is left alone. Otherwise, e.g. a
        // stage time of 300 with 120 already spent leaves 180 seconds. The label updates only
        // while the window is shown.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID") != 5)
            RewardTime = UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("OnlineRewardID")].Time - OnlineRewardTime;
        if (bShow)
            TimeLable.text = MySingleton<Helper>.Instance.SetLastTimeShow(RewardTime, 3);
    }

    public void ChangeId(int OnlineRewardID)
    {
        // Needs the cached widgets; before the first Show this does nothing.
        if (bInit)
        {
            timeGo = true;
            TimeObj.SetActive(true);
            Helper.SetBtnSprite(BtnBg, EBTN_TYPE.BTN_GREEN, true);
            // Stage 0: nothing claimed, the first stage shows in full color, the rest greyed, and
            // timer and button sit under the first slot.
            if (OnlineRewardID == 0)
            {
                for (int i = 0; i < 5; ++i)
                {
                    SprGetBg[i].SetActive(false);
                    if(i>0)
                        ItemBg[i].color = new Color(0.4f, 0.4f, 0.4f, 1);
                    else
                        ItemBg[i].color = new Color(1, 1, 1, 1);
                }
                TimeObj.transform.localPosition = new Vector3(-310, TimeObj.transform.localPosition.y, TimeObj.transform.localPosition.z);
                BtnGetObj.transform.localPosition = new Vector3(-310, BtnGetObj.transform.localPosition.y, BtnGetObj.transform.localPosition.z);
            }
            else
            {
                // For ids 1-5 the first id stages are claimed: faded with the got marker; later
                // stages are greyed.
                for (int i = 0; i < OnlineRewardID; ++i)
                {
                    SprGetBg[i].SetActive(true);
                    ItemBg[i].color = new Color(1, 1, 1, 0.24f);
                }
                for (int i = OnlineRewardID; i < 5; ++i)
                {
                    SprGetBg[i].SetActive(false);
                    ItemBg[i].color = new Color(0.4f, 0.4f, 0.4f, 1);
                }
                if (OnlineRewardID != 5)
                {
                    // Timer and button move 200 units per stage, e.g. stage 2 puts them at x = 90,
                    // and the current stage gets full color.
                    TimeObj.transform.localPosition = new Vector3(-310 + 200 * OnlineRewardID, TimeObj.transform.localPosition.y, TimeObj.transform.localPosition.z);
                    BtnGetObj.transform.localPosition = new Vector3(-310 + 200 * OnlineRewardID, BtnGetObj.transform.localPosition.y, BtnGetObj.transform.localPosition.z);
                    ItemBg[OnlineRewardID].color = new Color(1, 1, 1, 1);
                    RewardTime = UnitySingleton<DataManager>.Instance.OnlineReward.onlinereward[OnlineRewardID].Time;
                    TimeLable.text = MySingleton<Helper>.Instance.SetLastTimeShow(RewardTime, 3);
                }
                else
                {
                    // All five claimed: timer and button are hidden.
                    TimeObj.SetActive(false);
                    BtnGetObj.SetActive(false);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (timeGo)
        {
            if (RewardTime > 0)
            {
                // Each time more than one second has accumulated, one second is removed and the
                // remainder is dropped by resetting to 0.
                ShowTime += Time.fixedDeltaTime;
                if (ShowTime > 1)
                {
                    RewardTime -= 1;
                    TimeLable.text = MySingleton<Helper>.Instance.SetLastTimeShow(RewardTime, 3);
                    ShowTime = 0;
                }
            }
            else
            {
                // At zero the countdown stops, the timer hides, the button sprite switches to the
                // call without the extra flag and claiming is allowed.
                timeGo = false;
                TimeObj.SetActive(false);
                Helper.SetBtnSprite(BtnBg, EBTN_TYPE.BTN_GREEN);
                bClick = true;
            }
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIONLINEREWARD;
    }

    public override void Show()
    {
        base.Show();
        // bShow gates label updates from ChangeTime while the window is hidden.
        bShow = true;
        InitCompent();
        InitData();
    }

    public override void Hide()
    {
        bShow = false;
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "Btn_GetReward":
                // Ignored until the countdown ends; clearing bClick after sending allows one
                // request until the next countdown finishes.
                if (!bClick)
                    return;
                MSGC2S_MISC_GETONLINEREWARD RewardPacket = new MSGC2S_MISC_GETONLINEREWARD();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(RewardPacket));
                bClick = false;
                break;
        }
    }
}
