/*
 * Runs the duel-temple matchmaking window. Show resolves child widgets once, fills the main
 * player's stats and last five duel records from PlayerManager, then resets match state through
 * EndMate. The start button toggles between sending a match request and a cancel request. The
 * server's success message (MateSucess) picks either a queue countdown (type 0) or a locked start
 * countdown (type 1) and splits the sent members into the player's team and the opposing team.
 * FixedUpdate then ticks that countdown once per second until EndMate sets showType back to -1.
 */
using UnityEngine;

public class UIDuelTemple : UIWindow
{
    /// <summary>
    /// Set by InitCompent so that child lookups run only on the first Show.
    /// </summary>
    private bool bInit = false;

    private UILabel labMyNameLv;
    private UILabel LvLabel;
    private UILabel labMyWinNum;
    private UILabel labMyMilitaryRank; //官阶
    private UILabel labCredit;
    private UILabel labMyFightNum;
    private UILabel labMyWinNumToday;
    private UISlicedSprite sprMyHead;
    private UISprite sprBtn;
    private UILabel labMyRank;
    private UILabel labFightLeft;
    private UILabel labWinRate;
    private UILabel labMyFightPower;

    private UIDuelTeam uiTeamOne;
    private UIDuelTeam uiTeamTwo;

    private GameObject objHelp;

    /// <summary>
    /// True only after the server reports a type-0 match, so until that reply arrives the start
    /// button sends another match request instead of a cancel.
    /// </summary>
    private bool bStartMate;
    /// <summary>
    /// -1 means no countdown is running; 0 and 1 mirror the nType of the last success message and
    /// choose which label FixedUpdate refreshes.
    /// </summary>
    private int showType = -1;
    /// <summary>
    /// Cleared by _ShowMyInfo when no challenges are left; Btn_StartMate does nothing while it is
    /// false.
    /// </summary>
    private bool canFight = true;
    /// <summary>
    /// Cleared by a type-1 success message, so Btn_Close is ignored until EndMate sets it again.
    /// </summary>
    private bool bCanClose = true;
    private GameObject objBtn;
    private UILabel labButtonTip;
    private UILabel labStartTip;

    public override void Show()
    {
        base.Show();
        // Must come first: every label and sprite used below is null until InitCompent has
        // resolved it.
        InitCompent();
        labStartTip.gameObject.SetActive(false);
        objBtn.SetActive(true);
        labButtonTip.text = UnitySingleton<DataManager>.Instance.GetString(110269);
        bStartMate = false;
        _ShowMyInfo();
        ShowMilitaryExploits();
        EndMate();
    }

    //显示玩家自己的数据
    void _ShowMyInfo()
    {
        Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        labMyNameLv.text = player.DisName;
        LvLabel.text = "LV." + player.byLevel;
        if (player.duelHonour > 0)
        {
            MilitaryRankInfo militaryInfo = UnitySingleton<DataManager>.Instance.GetMilitaryRankName(player.duelHonour);
            if (militaryInfo != null)
            {
                labFightLeft.text = UnitySingleton<DataManager>.Instance.GetString(militaryInfo.NameIndex);
            }
        }
        else
        {
            labFightLeft.text = string.Empty;
        }
        sprMyHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(player.byHead);//头像
        labCredit.text = player.duelHonour.ToString();//军勋
        labMyWinNumToday.text = "X " + player.GetIntData("publicwar_winnum_daily");//今日连胜     
        int rankNum = player.GetIntData("publicwar_self_rank");//我的排名    
        if (rankNum > 0)
        {
            labMyRank.text = rankNum.ToString();
        }
        else
        {
            labMyRank.text = UnitySingleton<DataManager>.Instance.GetString(110356);
        }
        //今日剩余挑战次数
        int fightLeft = 15 - player.GetIntData("Public_Arena_HonourNum");//今日挑战次数
        if (fightLeft <= 0)
        {
            labMyFightNum.text = UnitySingleton<DataManager>.Instance.GetString(110355);
            //开始匹配按钮置灰
            Helper.SetBtnSprite(sprBtn, EBTN_TYPE.BTN_BULE,true);
            canFight = false;
        }
        else
        {
            labMyFightNum.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(115058), fightLeft.ToString());
            Helper.SetBtnSprite(sprBtn, EBTN_TYPE.BTN_BULE, false);
            canFight = true;
        }
        labMyWinNum.text = player.duelContineWinNum.ToString();//连胜次数
        labMyFightPower.text = player.PowerValue.ToString();//战斗力
        // This label is filled with the count returned by GetSameGoodsNum for the named goods.
        labWinRate.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("圣殿令牌").ToString();
        player = null;
        uiTeamOne.InitShowTeamOne();
        uiTeamTwo.InitShowTeamTwo();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only the widget name is checked; the event type is ignored, so any event from these
        // buttons acts.
        switch (name)
        {
            case "Btn_Help":
                objHelp.SetActive(true);
                break;
            case "Btn_CloseHelp":
                objHelp.SetActive(false);
                break;
            case "Btn_Close":
                if (bCanClose)
                {
                    if (bStartMate)
                    {
                        SendMate(false);
                    }
                    Hide();
                }
                break;
            case "Btn_StartMate":
                if (canFight)
                {
                    if (bStartMate)
                    {
                        SendMate(false);
                    }
                    else
                    {
                        SendMate(true);
                    }
                }
                break;
            case "Btn_Rank":
                RelationUserListCmd cmd = new RelationUserListCmd();
                cmd.nType = 4;
                // Sent without CRC, unlike the match and cancel messages in SendMate, and the
                // window then closes.
                UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(cmd));
                Hide();
                break;
        }
    }

    /// <summary>
    /// True sends a match request, false a cancel request; neither changes local state, which is
    /// only updated by MateSucess and EndMate.
    /// </summary>
    void SendMate(bool bMate)
    {
        if (bMate)
        {
            MSGC2S_PUBLICWAR_MATCH msg = new MSGC2S_PUBLICWAR_MATCH();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
        else
        {
            MSGC2S_PUBLICWAR_REMOVE msg = new MSGC2S_PUBLICWAR_REMOVE();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }

        bInit = true;

        labMyNameLv = transform.FindChild("Label_Name").GetComponent<UILabel>();
        LvLabel = transform.FindChild("Label_Lv").GetComponent<UILabel>();
        
        labMyWinNum = transform.FindChild("Label_WinNum").GetComponent<UILabel>();
        labMyMilitaryRank = transform.FindChild("Label_MilitaryRank").GetComponent<UILabel>();
        labCredit = transform.FindChild("Label_Credit").GetComponent<UILabel>();
        labMyFightNum = transform.FindChild("Label_FightNum").GetComponent<UILabel>();
        labMyFightPower = transform.FindChild("Label_pow").GetComponent<UILabel>();
        labFightLeft = transform.FindChild("Label_per").GetComponent<UILabel>();
        labWinRate = transform.FindChild("Label_win").GetComponent<UILabel>();
        labMyRank = transform.FindChild("Label_rank").GetComponent<UILabel>();
        labMyWinNumToday = transform.FindChild("Label_WinDayNum").GetComponent<UILabel>();
        sprMyHead = transform.FindChild("Info/Sprit_Head").GetComponent<UISlicedSprite>();

        objHelp = transform.FindChild("UIHelp").gameObject;
        uiTeamOne = transform.FindChild("TeamOne").GetComponent<UIDuelTeam>();//我的队伍
        uiTeamTwo = transform.FindChild("TeamTwo").GetComponent<UIDuelTeam>();//对方队伍

        objBtn = transform.Find("Btn_StartMate").gameObject;
        sprBtn = objBtn.transform.FindChild("Background").GetComponent<UISprite>();
        labButtonTip = objBtn.transform.FindChild("Label").GetComponent<UILabel>();
        labStartTip = transform.FindChild("Label_StartTip").GetComponent<UILabel>();



        //战绩
        sprFightWin = new UISlicedSprite[6];
        labFightInfo = new UILabel[6];
        for (int i = 1; i < 6; i++)
        {
            labFightInfo[i - 1] = transform.FindChild("Grid_Info/Item_DuelInfo_" + i + "/Label_Info").GetComponent<UILabel>();
            sprFightWin[i - 1] = transform.FindChild("Grid_Info/Item_DuelInfo_" + i + "/Sprit_win").GetComponent<UISlicedSprite>();
        }
    }

    private UILabel[] labFightInfo;
    private UISlicedSprite[] sprFightWin;
    //显示战绩
    void ShowMilitaryExploits()
    {
        System.Collections.Generic.List<DuelRecod> recods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().duelFightRecord;
        // Exactly five rows are shown; records beyond the fifth are ignored and rows without a
        // record are hidden.
        for (int i = 0; i < 5; i++)
        {
            if (i < recods.Count)
            {
                labFightInfo[i].gameObject.SetActive(true);
                sprFightWin[i].gameObject.SetActive(true);
                labFightInfo[i].text = UnitySingleton<DataManager>.Instance.GetString(110271) + " [ff0000]" + UnitySingleton<DataManager>.Instance.GetString(110272) + "[-] " + recods[i].strName + GetWinLab(recods[i].ucResult);
                sprFightWin[i].spriteName = getWinIcon(recods[i].ucResult);
            }
            else
            {
                labFightInfo[i].gameObject.SetActive(false);
                sprFightWin[i].gameObject.SetActive(false);
            }
        }
    }

    private string GetWinLab(byte result)
    {
        // A result of 0 gives the loss text; any other byte gives the win text, the same split
        // getWinIcon uses.
        return result == 0 ? UnitySingleton<DataManager>.Instance.GetString(100211) : UnitySingleton<DataManager>.Instance.GetString(100212);
    }

    private string getWinIcon(byte result)
    {
        return result == 0 ? "lose_icon" : "win_icon";
    }
    /// <summary>
    /// Seconds remaining in the current countdown, set from the server and decremented by
    /// FixedUpdate.
    /// </summary>
    int lastTime;
    /// <summary>
    /// Applies a server match message: type 0 shows a queue countdown on the button and starts the
    /// random opponent display; type 1 hides the button and blocks closing.
    /// </summary>
    public void MateSucess(MSGS2C_PUBLICWAR_SUCCES mateMsg)
    {
        lastTime = mateMsg.lefttime;
        showType = mateMsg.nType;
        if (showType == 0)
        {
            labButtonTip.text = UnitySingleton<DataManager>.Instance.GetString(110268) + "(" + lastTime + ")";
            uiTeamTwo.ShowRandow();
            bStartMate = true;
        }
        else if (showType == 1)
        {
            labStartTip.gameObject.SetActive(true);
            labStartTip.text = lastTime + UnitySingleton<DataManager>.Instance.GetString(110270);
            objBtn.SetActive(false);
            bCanClose = false;
        }

        

        if (mateMsg.num > 0)
        {
            // Members are grouped by the first entry's teamid; everyone with a different id goes
            // into teamTwo. The loop walks data.Length, not num.
            int teamId = mateMsg.data[0].teamid;
            System.Collections.Generic.List<DuelTeamMember> teamOne = new System.Collections.Generic.List<DuelTeamMember>();
            System.Collections.Generic.List<DuelTeamMember> teamTwo = new System.Collections.Generic.List<DuelTeamMember>();
            bool bAdvantage = false;
            for (int i = 0; i < mateMsg.data.Length; i++)
            {
                if (mateMsg.data[i].teamid == teamId)
                {
                    teamOne.Add(mateMsg.data[i]);
                }
                else
                {
                    teamTwo.Add(mateMsg.data[i]);
                }
                if (mateMsg.data[i].uid == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
                {
                    bAdvantage = mateMsg.data[i].teamid == teamId;//mate的队伍和主角的编号相同
                }
            }
            // The player's own team always goes to uiTeamOne with the flag true. Example: teamids
            // [7,7,9] with the player in 9 gives teamOne {7,7} and teamTwo {9}; bAdvantage is
            // false, so uiTeamOne shows {9}.
            if (bAdvantage)
            {
                uiTeamOne.ShowTeamMembers(teamOne, true);
                uiTeamTwo.ShowTeamMembers(teamTwo,false);
            }
            else
            {
                uiTeamOne.ShowTeamMembers(teamTwo, true);
                uiTeamTwo.ShowTeamMembers(teamOne, false);
            }  
        }
    }

    public override void Hide()
    {
        // A cancel request is sent on every hide, whether or not a match was pending.
        SendMate(false);
        base.Hide();
    }

    /// <summary>
    /// Resets all matching state and widgets to idle; Show calls it too, so reopening never shows a
    /// stale countdown.
    /// </summary>
    public void EndMate()
    {
        showType = -1;
        bCanClose = true;
        labButtonTip.text = UnitySingleton<DataManager>.Instance.GetString(110269);
        objBtn.SetActive(true);
        labStartTip.gameObject.SetActive(false);
        bStartMate = false;
        uiTeamTwo.EndRandomShow();
    }

    /// <summary>
    /// Accumulates frame time down from 1; each time it reaches 0.01 or less, one second has
    /// passed.
    /// </summary>
    float oneSecond = 1;
    private void FixedUpdate()
    {
        if (showType != -1)
        {
            // A negative lastTime can only come from the server value, since the tick below clamps
            // at 0; in that case the countdown is frozen.
            if (lastTime < 0)
            {
                return;
            }
            if (oneSecond <= 0.01f)
            {
                lastTime--;
                oneSecond = 1;
            }
            else
            {
                // Returning here means labels are rewritten only on whole-second ticks.
                oneSecond -= Time.deltaTime;
                return;
            }
            // At zero the label keeps showing 0 each second until EndMate stops the countdown.
            if (lastTime <= 0)
            {
                lastTime = 0;
            }
            if (showType == 0)
            {
                labButtonTip.text = UnitySingleton<DataManager>.Instance.GetString(110268) + "(" + lastTime + ")";
            }
            else if (showType == 1)
            {
                labStartTip.text = lastTime + UnitySingleton<DataManager>.Instance.GetString(110270);
            }
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIDUEL;
    }
}
