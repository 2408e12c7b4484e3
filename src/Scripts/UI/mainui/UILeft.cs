/*
 * Left-side HUD container that owns the quest/team tracker and several event-specific panels, and
 * routes game events to them. InitCompent finds the five child panels once. Show, the mode Show*
 * methods and the trade-war methods call it, but the quest and team forwarders and the boss and
 * gods updaters do not, so those depend on an earlier call that did. The special-mode methods hide
 * the quest tracker so the mode's panel takes its place.
 */
using UnityEngine;

public class UILeft : UIWindow
{
    UIQuestTrack uiQuestTrack;
    UIFightInfo uifightinfo;
    UIBossResult uiBoss;
    UIGodsCemteryMessage uiGods;
    UITradeWarInfo uiTradeWarInfo;

    private bool bInit;

    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            uiQuestTrack = transform.Find("UITaskAndTeam").GetComponent<UIQuestTrack>();
            uifightinfo = transform.FindChild("UIFightInfo").GetComponent<UIFightInfo>();
            uiBoss = transform.FindChild("UIBossResult").GetComponent<UIBossResult>();
            uiGods = transform.FindChild("UIGodsCemteryMessage").GetComponent<UIGodsCemteryMessage>();
            uiTradeWarInfo = transform.FindChild("UITradeWarInfo").GetComponent<UITradeWarInfo>();
        }
    }

    public void ShowDemon(bool bShow)
    {
        InitCompent();
        uiQuestTrack.ShowDemon(bShow);
    }

    /// <summary>
    /// InitCompent is not called here, so uiQuestTrack is still null unless Show or another
    /// initializing method has run.
    /// </summary>
    public void ShowQuestTrack()
    {
        uiQuestTrack.showQuest();
    }

    public void FoceShowQuest()
    {
        uiQuestTrack.SetQuestTrackOut();
    }

    public void QuestTrackUpdate(int qID, int gID)
    {
        uiQuestTrack.UpdateTrack(qID, gID);
    }
    
    public void QuestTrackAdd(Quest quest)
    {
        uiQuestTrack.addTrack(quest,true);
    }

    public void QuestTrackDel(int qID, int gID)
    {
        uiQuestTrack.delTrack(qID,gID);
    }

    public void TeamDestroy()
    {
        // showWindow comes from UIWindow; while the window is hidden, team changes are dropped
        // instead of forwarded.
        if (showWindow)
            uiQuestTrack.TeamDestroy();
    }

    public void OutTeam(uint uID)
    {
        if(showWindow)
            uiQuestTrack.DelTeamMember(uID);
    }

    public void UpdateTeam()
    {
        if (showWindow)
            uiQuestTrack.updateTeamInfo();
    }

    public void AddTeam(TeamMemberInfo mem)
    {
        if(showWindow)
            uiQuestTrack.addTeam(mem);
    }
    
    #region 世界BOSS

    public void UpdateBossShow(MSGS2C_UPDATELEADERWARREGION hurtInfo)
    {
        // uiBoss is null until InitCompent has run, so early updates are ignored instead of
        // throwing.
        if(uiBoss == null)
        {
            return;
        }
        uiBoss.UpdateShow(hurtInfo);
    }

    public void ShowBossResult()
    {
        if(uiBoss == null)
        {
            return;
        }
        // Only hides the boss panel.
        uiBoss.Hide();
    }

    #endregion

    #region 诸神之战

    public void UpdateGodsShow(MSGS2C_SHOWREGIONRECOUNTDIALOG msg)
    {
        if (uiGods != null)
        {
            // Shown before being filled, so every region update also makes the panel visible.
            uiGods.Show();
            uiGods.UpdateData(msg); 
        }
    }

    public void UpdateBuff()
    {
        if (uiGods != null)
        {
            uiGods.UpdateBuff();
        }
    }

    public void ShowGods()
    {
        InitCompent();
        // Clears the tracker so the gods panel takes its place on the left.
        uiQuestTrack.gameObject.SetActive(false);
        if (uiGods != null)
        {
            uiGods.Show();

        }
    }
    #endregion

    #region 惊魂10分钟

    public void UpdateMonster()
    {
        
    }

    public void ShowMonster()
    {
        InitCompent();
        uiQuestTrack.gameObject.SetActive(false);
    }

    #endregion
    
    #region 世界BOSS
    public void ShowworldBoss()
    {
        InitCompent();
        uiQuestTrack.gameObject.SetActive(false);
        // Both the tracker and the fight info are hidden, since the world boss mode uses neither.
        uifightinfo.gameObject.SetActive(false);
    }

    #endregion 
    /// <summary>
    /// Resets the default layout: tracker shown, fight info and gods panel hidden. The boss panel
    /// is initialized only in the leader-war scene. The camp-battle check runs last so it can
    /// replace the tracker with the fight-info panel.
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitCompent();
        uiQuestTrack.Show();
        uifightinfo.gameObject.SetActive(false);
        uiGods.Hide();
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEADERWAR)
        {
            uiBoss.InitShow();
        }
        else
        {
            uiBoss.Hide();
        }

        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE)
        {
            uiQuestTrack.gameObject.SetActive(false);
            uifightinfo.Show();
        }
    }

    public void CampWarMsg(CmdInfo cmd)
    {
        if (uifightinfo != null)
        {
            uifightinfo.CampWarMsg(cmd);
        }
    }

    public void ShowTradeWarLeftInfo(bool bshow)
    {
        InitCompent();
        if (uiTradeWarInfo != null)
        {
            uiTradeWarInfo.ShowLeftUI(bshow);
            // Tracker visibility is always the opposite of the trade-war panel's, so one of them
            // is on screen.
            uiQuestTrack.gameObject.SetActive(!bshow);
        }
    }

    public void GetMonsterNum(uint count)
    {
        // Like the other trade-war forwarders, this calls InitCompent, so it works even before
        // Show has run.
        InitCompent();
        if (uiTradeWarInfo != null)
        {
            uiTradeWarInfo.GetMonsterNum(count);
        }
    }

    public void TradeWarLifeTime(long time)
    {
        InitCompent();
        if (uiTradeWarInfo != null)
        {
            uiTradeWarInfo.TradeWarLifeTime(time);
        }
    }

    public void GetNewTradeOccupy(MSGS2C_FVF_FAMILYOCCUPY data)
    {
        InitCompent();
        if (uiTradeWarInfo != null)
        {
            uiTradeWarInfo.GetNewTradeOccupy(data);
        }
    }

    public void SendMsg(bool bsend)
    {
        InitCompent();
        if (uiTradeWarInfo != null)
        {
            uiTradeWarInfo.SendMsg(bsend);
        }
    }
}
