/*
 * Shows the temple ranking window: a scrolling list of ranked players, the local player's own
 * rank, and three reward slots for the top ranks. InitComponent runs once; it caches the widgets
 * and clones the hidden rItem template into a pool of 28 Item_DuelRank rows under the grid.
 * ShowRank turns the server list into TempleRankInfo entries and draws the first page, and
 * OnUpdatePage maps the pool rows onto the list at a given offset. ShowRankRewards fills the
 * reward slots and relies on ShowRank having already run InitComponent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One rank list entry, copied field by field from UserRankList: dwValue becomes honour and
/// dwValue2 becomes fight power.
/// </summary>
public struct TempleRankInfo
{
    public uint PlayerID;
    public byte bCamp;
    public uint honour;
    public string playerName;
    public int rank;
    public uint fightPower;

    public TempleRankInfo(UserRankList info)
    {
        PlayerID = info.accid;
        bCamp = info.camp;
        honour = info.dwValue;
        playerName = info.szRoleName;
        rank = info.nRank;
        fightPower = info.dwValue2;
    }
}

public class UITempleRank : UIWindow
{
    private bool bInit;
    private Item_DuelRankReward[] reward;
    private UIGrid grid;
    private UILabel labMyRank;
    private UIDragControl dragC;
    private List<Item_DuelRank> itemRanks = new List<Item_DuelRank>();
    private List<TempleRankInfo> rankinfolist = new List<TempleRankInfo>();

    private void InitComponent()
    {
        if(bInit)
        {
            return;
        }
        bInit = true;

        reward = new Item_DuelRankReward[3];

        for (int i = 0; i < 3; i++)
        {
            reward[i] = transform.FindChild("Reward/Item0" + (i + 1).ToString()).GetComponent<Item_DuelRankReward>();
            reward[i].ShowEmpty();
        }
        //添加Grid
        grid = transform.FindChild("RankList/Grid").GetComponent<UIGrid>();
        labMyRank = transform.FindChild("Lable_myrank").GetComponent<UILabel>();
        GameObject objItem = transform.FindChild("rItem").gameObject;
        dragC = transform.FindChild("RankList").GetComponent<UIDragControl>();
        objItem.SetActive(false);
        if(objItem != null)
        {
            // A fixed pool of 28 rows is reused for every page; rows past the end of the data are
            // hidden rather than destroyed.
            for(int i =0 ; i<28 ; i++)
            {
                GameObject itemobj = (GameObject)Instantiate(objItem);
                itemobj.name = string.Format("rItem{0:00}",i);
                itemobj.transform.parent = grid.transform  ;
                itemobj.transform.localPosition = Vector3.zero ;
                itemobj.transform.localScale = Vector3.one ; 
               Item_DuelRank Itemrank = itemobj.GetComponent<Item_DuelRank>();
               itemRanks.Add(Itemrank);
            }
        }
    }

    public void ShowRank(RelationUserListCmd rankList)
    {
        InitComponent();
        base.Show();
        labMyRank.text = UnitySingleton<DataManager>.Instance.GetString(100203);

        //show rank
        rankinfolist.Clear();
        // The reward slots are blanked on every refresh so that rewards from an earlier call do
        // not linger until ShowRankRewards fills them again.
        for (int i = 0; i < 3; i++)
        {
            reward[i].ShowEmpty();
        }
        //空榜单处理
        if (rankList.data == null)
        {
            // With no data the entry list is already cleared, so paging hides all 28 rows and the
            // own-rank label keeps its default text.
            OnUpdatePage(0);
            return;
        }
        uint myID = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
        // Stays 0 when the local player's ID is not in the list, which selects the default text
        // below.
        int myrank = 0;
        for (int i = 0; i < rankList.data.Length; i++)
        {
            rankinfolist.Add(new TempleRankInfo(rankList.data[i]));
            if(rankList.data[i].accid == myID)
            {
                myrank = rankList.data[i].nRank;
            }
        }

        if (myrank > 0)
        {
            labMyRank.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100201), myrank);
        }
        else
            labMyRank.text = UnitySingleton<DataManager>.Instance.GetString(100203);

        // The drag control is given the entry count before the first page is drawn.
        dragC.Init(rankinfolist.Count, 7, 0);
        OnUpdatePage(0);
        base.Show();
    }

    public void ShowRankRewards(MSGS2C_PUBLICWAR_PREWEEKRANK rankrewards)
    {
        for (int i = 0; i < rankrewards.reward.Length; i++)
        {
            // Reward ranks 1 to 3 map to slots 0 to 2; a higher rank is only logged as an error.
            if (rankrewards.reward[i].rank > 3)
            {
                Helper.LogError("Rank is Error ");
            }
            else
            {
                reward[rankrewards.reward[i].rank - 1].ShowGoods(rankrewards.reward[i].rewardGoodsIndex, rankrewards.reward[i].szName, rankrewards.reward[i].playerID);
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUpdatePage(int index)
    {
        // Row i shows entry index + i: with 40 entries and index 20, rows 0–19 show entries 20–39
        // and rows 20–27 are hidden.
        for (int i = 0; i < itemRanks.Count; i++)
        {
            if (i + index < rankinfolist.Count)
                itemRanks[i].Show(rankinfolist[index + i]);
            else
                itemRanks[i].Hide();
        }
        // Asks the grid to lay out its rows again, since the set of active rows may have changed.
        grid.repositionNow = true;
    }
}
