/*
 * Shows a duel team: three member slots plus detail labels for the record, military rank, server,
 * name and level. InitShowTeamOne puts the local player in the centre slot, and InitShowTeamTwo
 * shows an empty placeholder team. ShowTeamMembers fills slots from server data and locks the
 * slots no member uses. Only the two InitShowTeam methods run InitCompent, so one of them must be
 * called before ShowTeamMembers, ShowRandow or EndRandomShow. The random head animation always
 * runs on the centre slot, index 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDuelTeam : MonoBehaviour
{
    private bool bInit;
    private UILabel labFightResult;
    private UILabel labMilitaryRank;
    private UILabel labServerName;
    private UILabel labName;
    private UILabel labLv;
    private Item_DuelMember[] itemDual;

    private void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        bInit = true;
        labFightResult = transform.FindChild("Label_FightInfo").GetComponent<UILabel>();
        labLv = transform.FindChild("Label_Lv").GetComponent<UILabel>();
        labMilitaryRank = transform.FindChild("Label_MilitaryRank").GetComponent<UILabel>();
        labServerName = transform.FindChild("Label_Servis").GetComponent<UILabel>();
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        itemDual = new Item_DuelMember[3];
        // The children are named Item_PlayerInfo1 to Item_PlayerInfo3 and stored at indices 0 to
        // 2.
        for (int i = 1; i <= 3; i++)
        {
            itemDual[i -1] = transform.FindChild("Item_PlayerInfo" + i.ToString() ).GetComponent<Item_DuelMember>();
        }
    }

    private void showDetail(DuelTeamMember info, bool bShowInfo)
    {
        //战绩
        int totcount = info.winvalue + info.failvalue;
        int winrate = 0;
        if (totcount != 0)
        {
            // The 1f factor forces float division: 3 wins and 1 loss give 1f*3/4*100 = 75, and
            // with no games the rate stays 0 so nothing is divided by zero.
            winrate = (int)(1f * info.winvalue / totcount * 100);
        }

        // The military rank comes from the honour value and is only looked up when honour is
        // positive; zero or less clears the label.
        if(info.honour >0)
        {
            MilitaryRankInfo milirank = UnitySingleton<DataManager>.Instance.GetMilitaryRankName(info.honour);
            if(milirank != null && bShowInfo)
                labMilitaryRank.text = UnitySingleton<DataManager>.Instance.GetString(milirank.NameIndex);

        }else
            labMilitaryRank.text = string.Empty;

        // Level and server are always shown. When details are hidden, rank and name become
        // placeholders and the record label is left unchanged.
        labLv.text = info.level.ToString();
        labServerName.text = info.szServerName;
        if(bShowInfo)
        {
            // The record reads total games, a DataManager text, wins, the same text again, then
            // the rate with a percent sign.
            labFightResult.text = totcount.ToString() + UnitySingleton<DataManager>.Instance.GetString(192617) + " "
                + info.winvalue.ToString() + UnitySingleton<DataManager>.Instance.GetString(192617) + " " + winrate.ToString() + "%";
            labName.text = info.szUserName;
        }else
        {
            labMilitaryRank.text = "???";
            labName.text = "???";
        }
    }
    
    private void showMainP()
    {
        Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        // Same record and rank logic as showDetail, but read from the local player's duel
        // counters, with the server name taken from GameApp.
        int totcount = player.duelWinNum + player.duelFailNum;
        int winrate = 0;
        if (totcount != 0)
        {
            winrate = (int)(1f * player.duelWinNum / totcount * 100);
        }
        labFightResult.text = totcount.ToString() + UnitySingleton<DataManager>.Instance.GetString(192617) + " " + 
            player.duelWinNum.ToString() + UnitySingleton<DataManager>.Instance.GetString(192617) + " " + winrate.ToString() + "%";
        if (player.duelHonour > 0)
        {
            MilitaryRankInfo milirank = UnitySingleton<DataManager>.Instance.GetMilitaryRankName(player.duelHonour);
            if (milirank != null)
                labMilitaryRank.text = UnitySingleton<DataManager>.Instance.GetString(milirank.NameIndex);
        }else
        labMilitaryRank.text = string.Empty;
        labServerName.text = UnitySingleton<GameApp>.Instance.CurChoseServerName;
        labName.text = player.DisName;
        labLv.text = player.byLevel.ToString();
        player = null;
    }

    public void EndRandomShow()
    {
        itemDual[1].EndRandomShow();
    }

    /// <summary>
    /// 显示同组成员
    /// </summary>
    public void ShowTeamMembers(List<DuelTeamMember> member,bool bShowInfo)
    {
        // One member goes to the centre slot with both sides locked. Two or more fill slots from
        // index 0 in order, and with exactly two the third slot is locked. An empty list changes
        // nothing.
        if (member.Count == 1)
        {
            itemDual[0].ShowLock();
            itemDual[2].ShowLock();
            itemDual[1].ShowMember(member[0],bShowInfo);
            showDetail(member[0], bShowInfo);
        }
        else if (member.Count > 1)
        {
            // The detail labels always describe the first member of the list.
            showDetail(member[0], bShowInfo);
            for (int i = 0; i < member.Count; i++)
            {
                itemDual[i].ShowMember(member[i],bShowInfo);
            }
            if(member.Count == 2)
            {
                itemDual[2].ShowLock();
            }
        }
    }

    public void ShowRandow()
    {
        itemDual[1].ShowRandom();
    }

    private void ShowDetailEmpty()
    {
        labFightResult.text = "???";
        labMilitaryRank.text = "???";
        labServerName.text = "???";
        labName.text = "???";
        labLv.text = "???";
    } 

    public void InitShowTeamOne()
    {
        InitCompent();
        itemDual[0].ShowLock();
        itemDual[2].ShowLock ();
        showMainP();
        itemDual[1].ShowMain();
    }

    public void InitShowTeamTwo()
    {
        InitCompent();
        itemDual[0].ShowLock();
        itemDual[2].ShowLock();
        itemDual[1].ShowEmpty();
        ShowDetailEmpty();
    }
}
