/*
 * Drives one row of a quest list: it shows either one step of an achievement chain or one daily
 * reward, with its reward goods, progress text and a claim button. CheckQueue is the entry point
 * and picks the path: a type above 1 goes through the achievement steps to SetData, otherwise
 * SetDayData fills the row. Both paths store curtype, curscriptId and curIdx, which GetGoods later
 * reads to choose and fill the claim message, and set canGet, which gates the button. goods and
 * goods2 are kept so a tap on an icon can open the matching goods tip.
 */
using UnityEngine;

public class Item_Task : UIWindow
{

    /// <summary>
    /// Looked up once by InitCompent; every setter writes into these child widgets, so they must
    /// exist before any data is shown.
    /// </summary>
    private UIReward uiReward;

    private UILabel completLabel;
    private UILabel nameLabel;
    private UILabel goodsNumLabel;
    private UILabel headLab;
    private GameObject isGet;
    private GameObject otherGoods;
    private UISlicedSprite iconSpr;
    private UISlicedSprite level;
    private UISlicedSprite btn_bg;
    /// <summary>
    /// True only while the shown reward can be claimed now; _OnClick checks it before sending
    /// anything.
    /// </summary>
    private bool canGet;
    private int curtype;
    private int curscriptId;
    private int curIdx;
    /// <summary>
    /// Main reward goods shown in IconSpr; also the goods whose tip opens when the icon is tapped.
    /// </summary>
    private GoodsData goods;
    /// <summary>
    /// Second reward shown in the "other" slot, set only by SetOther; used for that slot's tip.
    /// </summary>
    private GoodsData goods2;
    private GameObject btn_Get;
    private UICheckbox uiCheckbox;
    /// <summary>
    /// Guards InitCompent so the child lookups run once per instance, however many times the row is
    /// refilled.
    /// </summary>
    private bool bInit;
    private int nReward = -1;
    System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, TagPlayerAchieves>> myAchieves;
    System.Collections.Generic.Dictionary<int, AchieveParams> achieveParams = new System.Collections.Generic.Dictionary<int, AchieveParams>();

    /// <summary>
    /// Caches the row's child widgets; SetDayData does not call it, so it relies on CheckQueue
    /// having run first.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        nameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        headLab = transform.FindChild("HeadLabel").GetComponent<UILabel>();
        goodsNumLabel = transform.FindChild("GoodsNumLabel").GetComponent<UILabel>();
        completLabel = transform.FindChild("CompletLabel").GetComponent<UILabel>();
        iconSpr = transform.FindChild("IconSpr").GetComponent<UISlicedSprite>();
        level = transform.FindChild("Level").GetComponent<UISlicedSprite>();
        uiCheckbox = transform.GetComponent<UICheckbox>();
        btn_Get = transform.FindChild("btn_Get").gameObject;
        isGet = transform.FindChild("isGet").gameObject;
        btn_bg = transform.FindChild("btn_Get/Background").GetComponent<UISlicedSprite>();
        otherGoods = transform.FindChild("other").gameObject;
    }

    /// <summary>
    /// Records the type and script index for GetGoods and hides the extra-goods slot, which only
    /// SetOther shows again.
    /// </summary>
    public void CheckQueue(int type, int scriptIdx)
    {
        InitCompent();

        curtype = type;
        curscriptId = scriptIdx;

        otherGoods.SetActive(false);

        // Types 0 and 1 are daily rewards; anything above 1 is an achievement chain read from the
        // player's achievement record.
        if (type > 1)
        {
            myAchieves = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerAchieves;
            // With no record for this chain at all, step 1 is shown as not yet done.
            if (myAchieves.ContainsKey(scriptIdx))
            {
                int tmpInt = 0;

                // When the step table for this type and index can't be had, the row is left
                // unfilled.
                if (!UnitySingleton<DataManager>.Instance.GetMyAchievement(type, scriptIdx))
                {
                    return;
                }

                // Walks the chain's steps in the dictionary's key order and shows the first one
                // that decides the row: an unclaimed finished step (nReward 0), a step missing
                // from the player's record (not done, -1), or the last step when it is already
                // claimed (1). Example: steps 1, 2, 3 with step 1 claimed and step 2 absent shows
                // step 2 as not done; all three claimed shows step 3 as claimed. Claimed steps
                // before the last are passed over.
                foreach (int key in UnitySingleton<DataManager>.Instance.myAchievement[type][scriptIdx].Keys)
                {
                    tmpInt++;
                    if (myAchieves[scriptIdx].ContainsKey(key))
                    {
                        if (myAchieves[scriptIdx][key].nReward == 0)
                        {
                            SetData(type, scriptIdx, key, 0);
                            break;
                        }
                        if (tmpInt == UnitySingleton<DataManager>.Instance.myAchievement[type][scriptIdx].Count && myAchieves[scriptIdx][key].nReward == 1)
                        {
                            SetData(type, scriptIdx, key, 1);
                            break;
                        }
                    }
                    else
                    {
                        SetData(type, scriptIdx, key, -1);
                        break;
                    }
                }
            }
            else
            {
                SetData(type, scriptIdx, 1, -1);
            }

            // The player's achievement map is only held for the span of this call.
            myAchieves = null;
        }
        else
        {
            SetDayData(type, scriptIdx);
        }
    }

    /// <summary>
    /// Fills the row for a daily reward; type is 1-based here, so type 1 reads achievement[0], and
    /// scriptIdx picks the entry in its pecial list.
    /// </summary>
    public void SetDayData(int type, int scriptIdx)
    {
        AchievementSpecial data = UnitySingleton<DataManager>.Instance.activeReward.achievementSet.achievement[type - 1].pecial[scriptIdx];
        int needLevel = data.level;
        string tmpStr = data.ScriptName;
        // maxcount2 and maxcount3 are the two amounts shown; which label gets which depends on how
        // many rewards the entry lists.
        int maxcount2 = 0;
        int maxcount3 = 0;
        switch (tmpStr)
        {
            case "tianti_reward_count_day":
                int arenaRank = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("LevelArenaRewardRank");
                // A positive rank is matched against the arena reward brackets by minrank and
                // maxrank; if several brackets match, the last one wins. A rank of 0 falls back to
                // the last bracket in the list.
                if (arenaRank > 0)
                {
                    for (int i = 0; i < UnitySingleton<DataManager>.Instance.AreanDayReward.Count; i++)
                    {
                        if (arenaRank >= UnitySingleton<DataManager>.Instance.AreanDayReward[i].minrank && arenaRank <= UnitySingleton<DataManager>.Instance.AreanDayReward[i].maxrank)
                        {
                            goods = UnitySingleton<GoodsManager>.Instance.GetGoods(UnitySingleton<DataManager>.Instance.AreanDayReward[i].goods.id);
                            maxcount2 = UnitySingleton<DataManager>.Instance.AreanDayReward[i].goods.count;
                        }
                    }
                }
                else
                {
                    goods = UnitySingleton<GoodsManager>.Instance.GetGoods(UnitySingleton<DataManager>.Instance.AreanDayReward[UnitySingleton<DataManager>.Instance.AreanDayReward.Count - 1].goods.id);
                    maxcount2 = UnitySingleton<DataManager>.Instance.AreanDayReward[UnitySingleton<DataManager>.Instance.AreanDayReward.Count - 1].goods.count;
                }
                break;

            case "honour_reward_count_day":
                int rank = UnitySingleton<DataManager>.Instance.GetMilitaryRankName(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().duelHonour).level;
                // Amount grows with the rank level and the player's level. Example: rank level 14
                // and player level 40 give (14 / 70) * 5000 * 20 = 20000 plus 40 / 20 * 1000 =
                // 2000, so 22000.
                maxcount2 = (int)((rank / 70.0f) * 5000.0f * 20.0f + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel / 20.0f * 1000.0f);
                maxcount3 = UnitySingleton<DataManager>.Instance.GetMilitaryRankName(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().duelHonour).Count;
                break;

            case "title_reward_count_day":
                int titleID = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().TitleID;
                // TitleID is 1-based into TitleList; a player with no title (0) is shown the first
                // title's rewards.
                if (titleID > 0)
                {
                    maxcount2 = UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[titleID - 1].RewardGold;
                    maxcount3 = UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[titleID - 1].RewardLilian;
                }
                else
                {
                    maxcount2 = UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[0].RewardGold;
                    maxcount3 = UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[0].RewardLilian;
                }
                break;
        }
        // The entry's own icon is the fallback; it is replaced by the goods icon below whenever a
        // goods item is found.
        iconSpr.spriteName = Helper.GetIconString(data.Icon);
        nameLabel.text = UnitySingleton<DataManager>.Instance.GetString(data.StringID);
        headLab.text = UnitySingleton<DataManager>.Instance.GetString(data.HeadID);
        int tmpcount = data.pecialReward.Count;
        // For every script except the arena one, the main goods shown is the last item in the
        // entry's reward list; the arena case already chose its goods from the rank bracket.
        if (tmpcount > 0 && !tmpStr.Equals("tianti_reward_count_day"))
        {
            goods = UnitySingleton<GoodsManager>.Instance.GetGoods(data.pecialReward[tmpcount - 1].Name);
        }
        if (goods == null)
        {
            Helper.LogError("not find goods:" + data.pecialReward[0].Name);
        }
        else
        {
            iconSpr.spriteName = goods.IconName;
            if (goods.Quality > 1)
            {
                level.gameObject.SetActive(true);
                level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
            }
            else
            {
                level.gameObject.SetActive(false);
            }
        }
        // With two or more reward items, the main label shows maxcount3 and the first reward item
        // moves into the "other" slot with maxcount2; with one item, the main label shows
        // maxcount2.
        if (tmpcount > 1)
        {
            goodsNumLabel.text = maxcount3.ToString();
            SetOther(data.pecialReward[0].Index, maxcount2);
        }
        else
        {
            goodsNumLabel.text = maxcount2.ToString();
        }
        // Locked when the player is below the required level, or when the entry with Index 1 is
        // shown and the player has no arena reward rank yet; the button stays visible with the
        // extra flag set but canGet is false.
        if (needLevel > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel || (data.Index == 1 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("LevelArenaRewardRank") == 0))
        {
            completLabel.color = Color.red;
            completLabel.text = "0 / 1";
            btn_Get.SetActive(true);
            Helper.SetBtnSprite(btn_bg, EBTN_TYPE.BTN_GREEN, true);
            canGet = false;
            isGet.SetActive(false);
        }
        else
        {
            completLabel.color = Color.green;
            // 140002 is a string table id, shared with the finished state in SetData.
            completLabel.text = UnitySingleton<DataManager>.Instance.GetString(140002);
            // A stored value of 0 under the entry's script name means today's reward has not been
            // taken, so the row becomes claimable; any other value shows the claimed mark instead
            // of the button.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(data.ScriptName) == 0)
            {
                btn_Get.SetActive(true);
                Helper.SetBtnSprite(btn_bg, EBTN_TYPE.BTN_GREEN);
                canGet = true;
                isGet.SetActive(false);
                // Claimable daily rows get a name starting with "0" plus the type and index, e.g.
                // type 1 and index 2 give "0Item_Task12".
                gameObject.name = "0Item_Task" + type.ToString() + scriptIdx.ToString();
            }
            else
            {
                btn_Get.SetActive(false);
                isGet.SetActive(true);
            }
        }
        data = null;
        return;
    }

    /// <summary>
    /// Shows a second reward in the "other" slot; if the goods id is unknown the slot stays hidden,
    /// as CheckQueue left it. The count label is hidden when num is 0 or less.
    /// </summary>
    void SetOther(int index, int num)
    {
        goods2 = UnitySingleton<GoodsManager>.Instance.GetGoods(index);
        if (goods2 == null)
        {
            Helper.LogError("not find goods:" + index);
            return;

        }
        otherGoods.SetActive(true);
        otherGoods.transform.FindChild("Icon").GetComponent<UISlicedSprite>().spriteName = goods2.IconName;
        otherGoods.transform.FindChild("level").GetComponent<UISlicedSprite>().spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods2.Quality);
        UILabel label = otherGoods.transform.FindChild("num").GetComponent<UILabel>();
        if (num > 0)
        {
            label.gameObject.SetActive(true);
            label.text = num.ToString();
        }
        else
        {
            label.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fills the row for one achievement step; nReward is -1 for not done, 0 for done but
    /// unclaimed, 1 for claimed. If the step config or its Achieves entry is missing, the row keeps
    /// whatever it showed before.
    /// </summary>
    public void SetData(int type, int scriptIdx, int idx, int nReward)
    {
        InitCompent();

        curIdx = idx;
        AchievementQueue data = UnitySingleton<DataManager>.Instance.GetMyAchievement(type, scriptIdx, idx);

        Achieves isopen = UnitySingleton<DataManager>.Instance.GetAchieves(scriptIdx, idx);

        if (data == null || isopen == null)
        {
            return;
        }

        if (nReward == 0)
        {
            // Unclaimed finished rows get a "0" prefix plus the script index in their name, like
            // claimable daily rows.
            gameObject.name = "0Item_Task" + scriptIdx.ToString();
        }

        // Target value for the step; progress is shown as the player's current value against it.
        int achievementvalue = data.ScriptParams;
        headLab.text = UnitySingleton<DataManager>.Instance.GetString(isopen.headID);
        nameLabel.text = UnitySingleton<DataManager>.Instance.GetString(data.StringID);

        // Only the first reward item is shown on an achievement row.
        goods = UnitySingleton<GoodsManager>.Instance.GetGoods(data.reward[0].Name);

        if (goods == null)
        {
            Helper.LogError("not find goods:" + data.reward[0].Name);
            return;
        }
        iconSpr.spriteName = goods.IconName;

        // A count of 1 or less hides the number, so single items show just the icon.
        if (data.reward[0].Count > 1)
        {
            goodsNumLabel.gameObject.SetActive(true);
            goodsNumLabel.text = data.reward[0].Count.ToString();
        }
        else
        {
            goodsNumLabel.gameObject.SetActive(false);
        }
        if (goods.Quality > 1)
        {
            level.gameObject.SetActive(true);
            level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
        }
        else
        {
            level.gameObject.SetActive(false);
        }
        int value = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(isopen.scriptName);

        // Steps marked with isSpecialDsp 1 hide the real counter and show "0 / 1" instead.
        int isOK = isopen.isSpecialDsp;
        if (isOK != 1)
        {
            completLabel.text = value.ToString() + " / " + achievementvalue.ToString();
        }
        else
        {
            completLabel.text = "0 / 1";
        }

        // Starts from the not-done look (red, button locked, no claimed mark); the two branches
        // below then override it for claimed and claimable steps.
        btn_Get.SetActive(true);
        Helper.SetBtnSprite(btn_bg, EBTN_TYPE.BTN_GREEN, true);
        canGet = false;
        isGet.SetActive(false);
        completLabel.color = Color.red;

        if (nReward == 1)
        {
            btn_Get.SetActive(false);
            isGet.SetActive(true);
            completLabel.text = UnitySingleton<DataManager>.Instance.GetString(140002);
            completLabel.color = Color.green;
        }
        else if (nReward == 0)
        {
            completLabel.color = Color.green;
            btn_Get.SetActive(true);
            Helper.SetBtnSprite(btn_bg, EBTN_TYPE.BTN_GREEN);
            canGet = true;
            isGet.gameObject.SetActive(false);
            completLabel.text = UnitySingleton<DataManager>.Instance.GetString(140002);
        }
        data = null;
        isopen = null;
    }

    /// <summary>
    /// Only clicks are handled; every other UI event is ignored.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// name is the name of the clicked child object, which matches the children found in
    /// InitCompent.
    /// </summary>
    public void _OnClick(string name)
    {
        switch (name)
        {
            case "IconSpr":
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods, ShowType.SHOW_OTHER);
                break;

            case "other":
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods2, ShowType.SHOW_OTHER);
                break;

            // 领取奖励
            case "btn_Get":
                // Claiming is refused unless the last SetData or SetDayData marked the row
                // claimable.
                if (canGet)
                {
                    GetGoods();
                }
                break;

            default:
                break;

        }
    }
    /// <summary>
    /// Only hides the button and shows the claimed mark; passing true leaves the row as it is.
    /// </summary>
    public void BtnShow(bool bShow)
    {
        if (!bShow)
        {
            btn_Get.SetActive(false);
            isGet.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the claim request matching the row's last fill; the row's display is not changed here.
    /// </summary>
    public void GetGoods()
    {
        if (curtype > 1)
        {
            // Achievement claims carry the chain's script index and the step index that SetData
            // recorded.
            MSGC2S_REWARDACHIEVEMENT msg = new MSGC2S_REWARDACHIEVEMENT();
            msg.nScriptIdx = curscriptId;
            msg.nIdx = curIdx;

            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else
        {
            // For daily rows the script index alone selects the message; values other than 0, 1
            // and 2 send nothing.
            if (curscriptId == 0)
            {
                //天梯每日奖励
                MSGC2S_LARENA_GET_REWARD msg = new MSGC2S_LARENA_GET_REWARD();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
            if (curscriptId == 1)
            {
                //攻城略地
                MSGC2S_PUBLICWAR_REWARD msg = new MSGC2S_PUBLICWAR_REWARD();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
            if (curscriptId == 2)
            {
                //太守每日奖励
                MSGC2S_REWARDTITLE msg = new MSGC2S_REWARDTITLE();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
        }
    }

}
