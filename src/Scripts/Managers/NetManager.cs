/*
 * Turns server messages for wings, teams, view events, titles, target info, social relations and
 * mail into client state and UI updates. Each top-level handler deserializes the command body once
 * as a generic header to read its subtype, then passes the same command to a helper that
 * deserializes the body again as the specific message. Helpers write into shared state held by
 * DataManager, PlayerManager and SDKManager, and then tell UIManager to redraw. Subtypes no switch
 * lists are silently ignored. Most UI calls act on whatever panel UIManager holds, and mail
 * helpers skip UI work when the mail panel is absent.
 */
using UnityEngine;
using System;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{

    public void OnMsgWing(CmdInfo cmd)
    {
        // Only msgtype is read from this generic form; the full body is parsed again by the chosen
        // helper, so every wing message must share this header layout.
        MSGS2C_WINGS msg = MySerializer.Deserialize<MSGS2C_WINGS>(cmd.body);
        switch ((uint)msg.msgtype)
        {
            //经验更新
            case (uint)EMWINGS.EMWINGS_UPGRADE:
                // Experience changes apply only to the local player, unlike star, state and
                // illusion updates, which carry a player id.
                OnWingExpUp(cmd);
                break;
            //升星
            case (uint)EMWINGS.EMWINGS_UPGRADE_STAR:
                OnWingStarUp(cmd);
                break;
            //改变形态
            case (uint)EMWINGS.EMWINGS_CHANGE_STATE:
                OnWingStateChange(cmd);
                break;
            //重算已获得幻化属性列表
            case (uint)EMWINGS.EMWINGS_ILLUSION_REBUY:
                // A rebuy refreshes the remaining time of an illusion the player already owns,
                // while an unlock creates the entry.
                OnWingReUpdate(cmd);
                break;
            //使用幻化
            case (uint)EMWINGS.EMWINGS_BROADCAST_ILLUSION:
                OnWingIllusionChange(cmd);
                break;
            //解锁幻化
            case (uint)EMWINGS.EMWINGS_ILLUSION_UNLOCK:
                OnIllusionUnLock(cmd);
                break;
        }
    }
    //重算已获得幻化属性列表
    private void OnWingReUpdate(CmdInfo cmd)
    {
        // Reads the entry already stored under this illusion id, so the id must have been unlocked
        // before. The renew id set on unlock is kept because only the id and time are overwritten.
        MSGS2C_WINGS_ILLUSION_REBUY msg = MySerializer.Deserialize<MSGS2C_WINGS_ILLUSION_REBUY>(cmd.body);
        ///处理属性
        RideIllusionInfo info = UnitySingleton<DataManager>.Instance.mainIllusionIndex[msg.nIllusionID];
        info.illusionID = msg.nIllusionID;
        info.LastSecond = msg.nSecond;
        // The entry is written back after it is changed, so the update sticks whether
        // RideIllusionInfo is a value type or a reference type.
        UnitySingleton<DataManager>.Instance.mainIllusionIndex[info.illusionID] = info;
        UnitySingleton<UIManager>.Instance.UpdataIllusion();
    }

    //解锁幻化
    public void OnIllusionUnLock(CmdInfo cmd)
    {
        MSGS2C_WINGS_ILLUSION_UNLOCK msg = MySerializer.Deserialize<MSGS2C_WINGS_ILLUSION_UNLOCK>(cmd.body);
        // A fresh record replaces any earlier entry for the same id, so unlocking twice keeps only
        // the latest time and renew link.
        RideIllusionInfo info = new RideIllusionInfo();
        info.illusionID = msg.nIllusionID;
        info.LastSecond = msg.nSecond;
        info.renewID = msg.nLinkID;
        UnitySingleton<DataManager>.Instance.mainIllusionIndex[info.illusionID] = info;
        UnitySingleton<UIManager>.Instance.IllusionUnlock(msg.nIllusionID);
    }
    //使用幻化
    private void OnWingIllusionChange(CmdInfo cmd)
    {
        MSGS2C_WINGS_ILLUSION msg = MySerializer.Deserialize<MSGS2C_WINGS_ILLUSION>(cmd.body);
        // Any visible player can change illusion, so the lookup may miss; a player not loaded on
        // this client is skipped with no state kept.
        if (UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID) != null)
        {
            UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID).SetWingIllusion((int)msg.nIllusionID);
            // Only the local player's own change redraws the illusion panel; other players just
            // change their model.
            if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() == msg.nPlayerID)
            {
                UnitySingleton<UIManager>.Instance.UpdataIllusion();
            }
        }
    }

    ///经验更新
    private void OnWingExpUp(CmdInfo cmd)
    {
        MSGS2C_WINGS_UPGRADE msg = MySerializer.Deserialize<MSGS2C_WINGS_UPGRADE>(cmd.body);
        // The new total is stored directly on the main player before the wing panel is told to
        // redraw its experience display.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsExp = msg.nWingsExp;
        UnitySingleton<UIManager>.Instance.WingChangeExp();
    }
    //升星
    private void OnWingStarUp(CmdInfo cmd)
    {
        MSGS2C_WINGS_UPGRADE_STAR msg = MySerializer.Deserialize<MSGS2C_WINGS_UPGRADE_STAR>(cmd.body);
        // Star changes for players this client has not loaded are dropped, so nothing is kept to
        // apply when they appear later.
        if (UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID) == null)
            return;
        UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID).ChangeWingLv(msg.nWings);
        // Every known player gets the new wing level on the model, but only the local player's
        // change reopens or refreshes the wing panel.
        if (msg.nPlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            UnitySingleton<UIManager>.Instance.ShowWing();
        }

    }

    //改变翅膀形态
    private void OnWingStateChange(CmdInfo cmd)
    {
        MSGS2C_WINGS_CHANGE_STATE msg = MySerializer.Deserialize<MSGS2C_WINGS_CHANGE_STATE>(cmd.body);
        // Form changes are applied only to players the client currently knows; unknown ids are
        // ignored.
        if (UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID) != null)
        {
            UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID).ChangeWingState(msg.nWingsState);
        }
    }

    private void OnMsgTeam(CmdInfo cmd)
    {
        MSGS2C_TEAM msg = MySerializer.Deserialize<MSGS2C_TEAM>(cmd.body);
        // The team header carries its subtype in byType, compared as a byte, and the matching
        // helper parses the full body again.
        switch (msg.byType)
        {
            case (byte)EMTEAMINFO.EMTEAMINFO_TEAM_QUESTIN:
                OnTeamInvit(cmd);
                break;
            case (byte)EMTEAMINFO.EMTEAMINFO_TEAM_LIST:
                OnTeamMember(cmd);
                break;
            case (byte)EMTEAMINFO.EMTEAMINFO_UPDATA_MEMBERINFO:
                UpdateTeamMember(cmd);
                break;
            //队伍上线
            case (byte)EMTEAMINFO.EMTEAMINFO_USER_ONLINE:
                TeamMemberUpLine(cmd);
                break;
            //队伍下线
            case (byte)EMTEAMINFO.EMTEAMINFO_USER_OFFLINE:
                TeamMemberOffLine(cmd);
                break;
            //更换队长
            case (byte)EMTEAMINFO.EMTEAMINFO_NEW_LEADER:
                ChangeTeamLeader(cmd);
                break;
            //队伍离开队伍
            case (byte)EMTEAMINFO.EMTEAMINFO_USER_OUTTEAM:
                TeamMemberOut(cmd);
                break;
            //队伍解散
            case (byte)EMTEAMINFO.EMTEAMINFO_TEAMDESTROY:
                // Disbanding carries no body the client needs, so the helper takes no command.
                teamDestroy();
                break;
            case (byte)EMTEAMINFO.EMTEAMINFO_ROOM_QUESTIN:
                QuestTem(cmd);
                break;
        }
    }

    private void QuestTem(CmdInfo cmd)
    {
        MSGS2C_QUESTIFAGREED2LETMEIN msg = MySerializer.Deserialize<MSGS2C_QUESTIFAGREED2LETMEIN>(cmd.body);
        // Join requests are queued in teamquest and shown; nothing is removed here, so the UI side
        // must take entries off the queue when they are answered.
        UnitySingleton<DataManager>.Instance.teamquest.Add(msg);
        UnitySingleton<UIManager>.Instance.ShowTeamQuest();
    }

    /// <summary>
    /// 玩家离队
    /// </summary>
    /// <param name="cmd"></param>
    private void TeamMemberOut(CmdInfo cmd)
    {
        MSGS2C_DELETETEAMMEMBER msg = MySerializer.Deserialize<MSGS2C_DELETETEAMMEMBER>(cmd.body);
        // When the local player is the one leaving, every team member who is visible on screen
        // gets name color code 2 before the whole team record is cleared below.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; i++)
        {
            if (msg.id == UnitySingleton<PlayerManager>.Instance.GetMainUserID() && UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID) != null)
            {
                UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID).UpdateNameColor(UnitySingleton<DataManager>.Instance.teamMember[i].szName, 2);
            }
        }
        // Leaving by the local player is handled as a full disband: leader id reset, member list
        // cleared and team UI closed.
        if (msg.id == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            teamDestroy();
        }
        else
        {
            // When someone else leaves, the matching entry gets name color 2 if visible, is
            // removed from teamMember, and the team UI drops that id.
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; i++)
            {
                if (UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID == msg.id)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID) != null)
                    {
                        UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID).UpdateNameColor(UnitySingleton<DataManager>.Instance.teamMember[i].szName, 2);
                    }
                    UnitySingleton<DataManager>.Instance.teamMember.RemoveAt(i);
                    UnitySingleton<UIManager>.Instance.OutTeam(msg.id);
                }
            }
        }
    }

    private void TeamMemberUpLine(CmdInfo cmd)
    {
        MSGS2C_USERONLINE msg = MySerializer.Deserialize<MSGS2C_USERONLINE>(cmd.body);
        // Every entry with the matching id is marked online with 1; the panel is redrawn even if
        // no member matched.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID == msg.id)
            {
                UnitySingleton<DataManager>.Instance.teamMember[i].byOnline = 1;
            }
        }
        UnitySingleton<UIManager>.Instance.UpdateUITeam();
    }

    private void TeamMemberOffLine(CmdInfo cmd)
    {
        MSGS2C_USEROFFLINE msg = MySerializer.Deserialize<MSGS2C_USEROFFLINE>(cmd.body);
        // Mirror of the online case: matching entries get byOnline 0, and the panel always
        // redraws.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.teamMember[i].dwUserID == msg.id)
            {
                UnitySingleton<DataManager>.Instance.teamMember[i].byOnline = 0;
            }
        }
        UnitySingleton<UIManager>.Instance.UpdateUITeam();
    }
    private void ChangeTeamLeader(CmdInfo cmd)
    {
        MSGS2C_CHANGETEAMLEADER msg = MySerializer.Deserialize<MSGS2C_CHANGETEAMLEADER>(cmd.body);
        // Only the stored leader id changes; the member list stays as it is, and both the team
        // panel and the leader marker over heads are redrawn.
        UnitySingleton<DataManager>.Instance.teamLeaderID = msg.nNewLeaderID;
        UnitySingleton<UIManager>.Instance.UpdateUITeam();
        UnitySingleton<UIManager>.Instance.UpdateHeadLeader();

    }

    //处理队伍解散
    private void teamDestroy()
    {
        // The leader id goes back to 0 and all members are cleared, so any later list message
        // rebuilds the team from scratch.
        UnitySingleton<DataManager>.Instance.teamLeaderID = 0;
        UnitySingleton<DataManager>.Instance.teamMember.Clear();
        UnitySingleton<UIManager>.Instance.TeamDestroy();
        UnitySingleton<UIManager>.Instance.UpdateHeadLeader();
    }

    /// <summary>
    /// 玩家入队
    /// </summary>
    /// <param name="cmd"></param>
    private void OnTeamMember(CmdInfo cmd)
    {
        MSGS2C_ADDTEAMMEMBERLIST msg = MySerializer.Deserialize<MSGS2C_ADDTEAMMEMBERLIST>(cmd.body);
        // The leader is taken from every list message, even when every entry in it is skipped
        // below.
        UnitySingleton<DataManager>.Instance.teamLeaderID = msg.dwLeaderID;
        UnitySingleton<UIManager>.Instance.UpdateHeadLeader();

        // Only the first msg.num entries of msg.data are read, so num must not exceed the array
        // length.
        for (int i = 0; i < msg.num; i++)
        {
            // The local player and ids already in teamMember are skipped, so a list repeated by
            // the server adds no duplicates. For example, a list of three with the local player
            // and one known member adds just one new entry.
            if (msg.data[i].dwUserID == UnitySingleton<PlayerManager>.Instance.GetMainUserID() || UnitySingleton<DataManager>.Instance.TeamHaveMember(msg.data[i].dwUserID))
                continue;
            TeamMemberInfo tm = new TeamMemberInfo();
            // Each member is copied into a new TeamMemberInfo so the stored entry does not share
            // the message object.
            tm.CopyData(msg.data[i]);
            UnitySingleton<DataManager>.Instance.teamMember.Add(tm);
            UnitySingleton<UIManager>.Instance.AddTeam(tm);
            if (UnitySingleton<PlayerManager>.Instance.GetPlayer(tm.dwUserID) != null)
            {
                // Name color code 1 marks a visible player as a team member; code 2 is used when
                // they leave.
                UnitySingleton<PlayerManager>.Instance.GetPlayer(tm.dwUserID).UpdateNameColor(tm.szName, 1);
            }
        }
    }


    /// <summary>
    /// 更新队伍信息
    /// </summary>
    /// <param name="cmd"></param>
    private void UpdateTeamMember(CmdInfo cmd)
    {
        MSGS2C_UPDATETEAMMEMBERINFO msg = MySerializer.Deserialize<MSGS2C_UPDATETEAMMEMBERINFO>(cmd.body);
        // DataManager applies the change to the matching member, then the team panel redraws from
        // the stored list.
        UnitySingleton<DataManager>.Instance.UpdataTeamMemberInfo(msg);
        UnitySingleton<UIManager>.Instance.UpdateUITeam();
    }

    /// <summary>
    /// 更新战队组队队伍信息
    /// </summary>
    /// <param name="cmd"></param>
    private void UpdateRoomTeamMember(CmdInfo cmd)
    {
        MSGS2C_UPDATE_TEAMWAR_MEMBERINFO msg = MySerializer.Deserialize<MSGS2C_UPDATE_TEAMWAR_MEMBERINFO>(cmd.body);
        // Team war member updates go through their own DataManager method but redraw the same team
        // panel.
        UnitySingleton<DataManager>.Instance.UpdataRoomTeamMemberInfo(msg);
        UnitySingleton<UIManager>.Instance.UpdateUITeam();
    }

    void OnTeamInvit(CmdInfo cmd)
    {
        MSGS2C_QUESTIFAGREED2JOINTEAM msg = MySerializer.Deserialize<MSGS2C_QUESTIFAGREED2JOINTEAM>(cmd.body);
        // An invite is accepted at once only while the main player is auto-fighting and the team
        // shortcut slot of HotKey holds 1; any other state queues it for the player to answer.
        if (PlayerManager.Instance.GetMainPlayer().bAutoFight && PlayerManager.Instance.GetMainPlayer().HotKey[(byte)EMSHORTCUTINDEX.EMSHORTCUTINDEX_PLAYERTEAM] == 1)
        {
            // The reply echoes the inviter's id from the request with bAgreed set to 1, so the
            // server can tie the answer to that invite.
            MSGC2S_ANSWERINVITE2TEAM _msg = new MSGC2S_ANSWERINVITE2TEAM();
            _msg.dwReqUserID = msg.dwReqUserID;
            _msg.bAgreed = 1;
            gameNet.Send(MySerializer.Serialize(_msg));
        }
        else
        {
            /*保存没有的队伍邀请*/
            UnitySingleton<DataManager>.Instance.teamInvite.Add(msg);
            /*显示UI*/
            UnitySingleton<UIManager>.Instance.showTeamInvite();
        }
    }

    void OnView(CmdInfo cmd)
    {
        MSGS2C_VIEW view = MySerializer.Deserialize<MSGS2C_VIEW>(cmd.body);
        switch ((uint)view.msgtype)
        {
            case (uint)EMVIEW.EMVIEW_PLAYTIPS:
                OnShock(cmd);
                break;
            case (uint)EMVIEW.EMVIEW_PLAYEVENTVIEW:
                // The new-player flag is set before the view is played, so UI code run by
                // ShowFristTip already sees it as true.
                UnitySingleton<DataManager>.Instance.isNewPlayer = true;
                OnPlayVideo(cmd);
                break;
        }
    }

    void OnPlayVideo(CmdInfo cmd)
    {
        MSGS2C_PLAYVIEW view = MySerializer.Deserialize<MSGS2C_PLAYVIEW>(cmd.body);
        //根据id在string表里显示一段文字
        UnitySingleton<UIManager>.Instance.ShowFristTip(view.nScriptID,cmd);
    }

    void OnShock(CmdInfo cmd)
    {
        MSGS2C_PLAYFREQUENCY view = MySerializer.Deserialize<MSGS2C_PLAYFREQUENCY>(cmd.body);
        // Frequency and duration arrive as unsigned fields and are cast to int for the shake
        // display.
        UnitySingleton<UIManager>.Instance.ShowShock((int)view.nFrequency, (int)view.nSecond);
    }

    void OnTitle(CmdInfo cmd)
    {
        MSGS2C_TITLE view = MySerializer.Deserialize<MSGS2C_TITLE>(cmd.body);
        switch ((uint)view.msgtype)
        {
            case (uint)EMTITLE.EMTITLE_TITLEUPGRADE:
                OnUpdateTitle(cmd);
                break;
            case (uint)EMTITLE.EMTITLE_REWARD:
                OnGetMoney(cmd);
                break;
        }
    }

    void OnUpdateTitle(CmdInfo cmd)
    {
        MSGS2C_TITLE_UPGRADE msg = MySerializer.Deserialize<MSGS2C_TITLE_UPGRADE>(cmd.body);
        Player player = PlayerManager.Instance.GetPlayer((uint)msg.nPlayerID);
        //显示奖励人数
        UnitySingleton<UIManager>.Instance.ShowRewardNum();
        if (player != null)
        {
            // The title id is stored on any known player before its visual title is changed below.
            player.TitleID = msg.nTitle;
            if (player.ID == PlayerManager.Instance.GetMainUserID())
            {
                // For the local player the title panel is shown and the main player's UpFountion
                // is called with the title-give limit value before the title visual changes.
                UnitySingleton<UIManager>.Instance.ShowTitleUI();
                PlayerManager.Instance.GetMainPlayer().UpFountion((int)EMFUNCTIONLIMIT.EMFUNCTIONLIMIT_TILEGIVE);
            }
            player.ChangeTitle((int)msg.nTitle);
        }
        player = null;
    }

    void OnGetMoney(CmdInfo cmd)
    {
        MSGS2C_TITLE_REWARD msg = MySerializer.Deserialize<MSGS2C_TITLE_REWARD>(cmd.body);
        // Only a result of 1 starts the timer display; other results change nothing.
        if (msg.nRet == 1)
        {
            //全服致嘉奖1分钟后才能获得下一次奖励
            UnitySingleton<UIManager>.Instance.bShowTime(true);
        }
    }

    void OnCheckInfo(CmdInfo cmd)
    {
        MSGS2C_TARGET_INFO msg = MySerializer.Deserialize<MSGS2C_TARGET_INFO>(cmd.body);
        switch ((uint)msg.msgtype)
        {
            case (uint)EMTARGETINFO.EMTARGETINFO_OTHERPLAYER:
                OnOtherPlayerInfo(cmd);
                break;
            case (uint)EMTARGETINFO.EMTARGETINFO_UPFIGHTPOWER:
                OnUpPowerValue(cmd);
                break;
            case (uint)EMTARGETINFO.EMTARGETINFO_UPTOTLEFIGHTPOWER:
                OnUpTotalPower(cmd);
                break;
            case (uint)EMTARGETINFO.EMTARGETINFO_TIREDTIME:
                // Tiredness info is passed to the UI as the raw command, which the UI parses
                // itself.
                UnitySingleton<UIManager>.Instance.OnTired(cmd);
                break;
            default:
                break;
        }
    }

    void OnOtherPlayerInfo(CmdInfo cmd)
    {
        MSGS2C_PLAYER_INFO msg = MySerializer.Deserialize<MSGS2C_PLAYER_INFO>(cmd.body);
        // Info about the local player is ignored; only other players are built into a temporary
        // Player for display.
        if(msg.playerid != PlayerManager.Instance.GetMainUserID())
        {
            Player player = new Player();
            // The body is LZW-compressed; it is expanded into a fixed buffer of DECODE_BUFLEN
            // bytes and then read as a header holding a size and a block of tagged sections.
            LZW lzw = new LZW();
            byte[] decodebuf = new byte[DECODE_BUFLEN];
            lzw.SetEncoderData(msg.data, (uint)msg.num);
            int len;
            lzw.lzw_decode(decodebuf, DECODE_BUFLEN, out len);
            SerializeBinaryHeader header = MySerializer.Deserialize<SerializeBinaryHeader>(decodebuf);
            uint pos = 0;
            uint curLength = 0;
            uint type = 0;
            // Each section starts with an 8-byte member header giving its size and type, followed
            // by size bytes of data. For example, a member of size 40 at pos 0 moves pos to 8,
            // copies bytes 8 to 47, and leaves pos at 48 for the next member.
            while (pos < header.size)
            {
                // The loop stops when data is missing or fewer than 8 bytes remain for a member
                // header, so a short buffer never reads past its end.
                if (header.data == null || (long)pos + 8 > header.data.Length)
                    break;
                SerializeBinaryMember member = MySerializer.Deserialize<SerializeBinaryMember>(header.data, (int)pos, 8);
                curLength = member.size;
                type = member.type;
                // Type 1000 ends the walk even if header.size says more bytes follow.
                if (type == 1000)
                    break;
                pos += 8;
                // The sum is taken as long so it cannot wrap in uint. A size of 0xFFFFFFF8 at pos
                // 8 would wrap to 0 in uint and pass the check, but as long it is far larger than
                // the data and stops the loop.
                if ((long)pos + curLength > header.data.Length)
                    break;
                byte[] data = new byte[curLength];
                Array.Copy(header.data, pos, data, 0, curLength);
                // Section types not listed here are skipped over by size, so unknown sections do
                // not break the parse.
                switch ((ECBINARYDATAWITHCLIENT)type)
                {
                    case ECBINARYDATAWITHCLIENT.ECB_BASEPROPERTY:
                        player.SetBaseInfo(data);
                        break;
                    case ECBINARYDATAWITHCLIENT.ECB_EQUIPMENT:
                        player.DeserializeEquipment(data);
                        break;
                    case ECBINARYDATAWITHCLIENT.ECB_BATTLEPROPERTY:
                        player.SetFightBaseInfo(data);
                        break;
                    case ECBINARYDATAWITHCLIENT.ECB_SOCIAL:
                        player.DeserializeSocialInfo(data);
                        break;
                    case ECBINARYDATAWITHCLIENT.ECB_PET:
                        player.DeserializePet(data);
                        break;
                    case ECBINARYDATAWITHCLIENT.ECB_PETSKILL:
                        player.DeserializePetSkill(data);
                        break;
                }
                pos += curLength;
            }
            // The Player is built only from the parsed sections, so any section the message leaves
            // out stays at its default.
            UnitySingleton<UIManager>.Instance.ShowCheckInfo(player);
        }
    }

    /// <summary>
    /// 获得更新的玩家战斗力
    /// </summary>
    /// <param name="info"></param>
    private void OnUpPowerValue(CmdInfo info)
    {
        MSGS2C_GETFIGHTPOWER msg = MySerializer.Deserialize<MSGS2C_GETFIGHTPOWER>(info.body);
        // The message is handed to the UI as is; no power value is stored here.
        UnitySingleton<UIManager>.Instance.OnUpPowerValue(msg);
    }
    /// <summary>
    /// 获得总战力值
    /// </summary>
    /// <param name="info"></param>
    private void OnUpTotalPower(CmdInfo info)
    {
        MSGS2C_TOTALFIGHTPOWER msg = MySerializer.Deserialize<MSGS2C_TOTALFIGHTPOWER>(info.body);
        // The total is stored on the main player before the top-left display shows it, so later
        // reads of PowerValue match what is drawn.
        PlayerManager.Instance.GetMainPlayer().PowerValue = msg.nTotalFightPower;
        UnitySingleton<UIManager>.Instance.ChangeTopLeftPower(msg.nTotalFightPower);
    }

    void OnSocial(CmdInfo cmd)
    {
        MSGS2C_NRELATION msg = MySerializer.Deserialize<MSGS2C_NRELATION>(cmd.body);
        // Social messages keep their subtype in Param; the two listed cases with no handler are
        // received and dropped.
        switch ((uint)msg.Param)
        {
            case (uint)EMNRELATION.EMNRELATION_LIST:
                OnRelationList(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_ADD:
                OnAddRelation(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_UPDATE:
                OnUpdateRelation(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_REMOVE:
                OnDeleteRelation(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_CHECK:
                OnCheckPlayer(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_BEADDNOTIFY:
                OnAddNotice(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_ENEMYATTACK:
                OnFoeList(cmd);
                break;
            case (uint)EMNRELATION.EMNRELATION_NMDEMONLIST:
                OnFriendForFacebook(cmd);
                break;
            case (uint)EMNRELATION.EREALTION_UPDATA_ONEINFO:
                break;
            case (uint)EMNRELATION.EREALTION_SEND_ALLGUILDMAIL:
                break;
        }
    }
    //抓取Facebook好友在线状态
    private void OnFriendForFacebook(CmdInfo cmd)
    {
        MSGS2C_NRELATION_NMDEMONLIST msg = MySerializer.Deserialize<MSGS2C_NRELATION_NMDEMONLIST>(cmd.body);
        // For each of the first msg.num entries, the record is stored in DataManager and then the
        // offline time is copied to the first SDK friend whose user_id equals accid; later matches
        // with the same id are not updated.
        for (int i = 0; i < msg.num; i++)
        {
          //添加FB好友信息
            UnitySingleton<DataManager>.Instance.SetFacebookFriendsInfo(msg.infos[i]);
            //更新FB在线时间
            for (int j = 0; j < SDKManager.Instance.facebookfriends_in.Count; j++)
            {
                if (SDKManager.Instance.facebookfriends_in[j].user_id == msg.infos[i].accid)
                {
                    SDKManager.Instance.facebookfriends_in[j].offlinetime = msg.infos[i].offlinetime;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 添加敌人通知
    /// </summary>
    private void OnFoeList(CmdInfo cmd)
    {
        MSGS2C_ENEMYATTACK msg = MySerializer.Deserialize<MSGS2C_ENEMYATTACK>(cmd.body);
        // A name is queued only if it is not already a foe and not already waiting in FoeAddList,
        // so repeated attack notices show the prompt once per name.
        if (UnitySingleton<DataManager>.Instance.GetFoe(msg.szName) == null && !UnitySingleton<DataManager>.Instance.FoeAddList.Contains(msg.szName))
        {
            UnitySingleton<DataManager>.Instance.FoeAddList.Add(msg.szName);
            UnitySingleton<UIManager>.Instance.showFoeAdd();
        }
    }

    private void OnRelationList(CmdInfo cmd)
    {
        MSGS2C_NRELATION_LIST msg = MySerializer.Deserialize<MSGS2C_NRELATION_LIST>(cmd.body);
        // Friend and black types fill their own lists, and any other type value is treated as the
        // foe list.
        if (msg.nType == (uint)E_NRELATION_TYPE.NRELATION_FRIEND)
        {
            // Each list message replaces the whole list: it is cleared, filled with the first
            // msg.num entries, then sorted.
            UnitySingleton<DataManager>.Instance.FriendList.Clear();
            for (int i = 0; i < msg.num; i++)
            {
                UnitySingleton<DataManager>.Instance.FriendList.Add(msg.data[i]);
            }
            UnitySingleton<DataManager>.Instance.SortFrendList();
        }
        else if (msg.nType == (uint)E_NRELATION_TYPE.NRELATION_BLACK)
        {
            UnitySingleton<DataManager>.Instance.BlackList.Clear();
            for (int i = 0; i < msg.num; i++)
            {
                UnitySingleton<DataManager>.Instance.BlackList.Add(msg.data[i]);
            }
            UnitySingleton<DataManager>.Instance.SortBlackList();
        }
        else
        {
            UnitySingleton<DataManager>.Instance.FoeList.Clear();
            for (int i = 0; i < msg.num; i++)
            {
                UnitySingleton<DataManager>.Instance.FoeList.Add(msg.data[i]);
            }
            UnitySingleton<DataManager>.Instance.SortFoeList();
        }
    }

    private void OnAddRelation(CmdInfo cmd)
    {
        MSGS2C_NRELATION_ADD msg = MySerializer.Deserialize<MSGS2C_NRELATION_ADD>(cmd.body);
        // As in the full list, any type other than friend or black is added to the foe list; the
        // UI is told the raw type either way.
        if (msg.nType == (uint)E_NRELATION_TYPE.NRELATION_FRIEND)
        {
            UnitySingleton<DataManager>.Instance.FriendList.Add(msg.data);
            UnitySingleton<DataManager>.Instance.SortFrendList();
        }
        else if (msg.nType == (uint)E_NRELATION_TYPE.NRELATION_BLACK)
        {
            UnitySingleton<DataManager>.Instance.BlackList.Add(msg.data);
            UnitySingleton<DataManager>.Instance.SortBlackList();
        }
        else
        {
            UnitySingleton<DataManager>.Instance.FoeList.Add(msg.data);
            UnitySingleton<DataManager>.Instance.SortFoeList();
        }
        UnitySingleton<UIManager>.Instance.AddRelation((int)msg.nType);
    }

    private void OnUpdateRelation(CmdInfo cmd)
    {
        MSGS2C_NRELATION_UPDATE msg = MySerializer.Deserialize<MSGS2C_NRELATION_UPDATE>(cmd.body);
        // The lists are searched in order friends, black list, foes, and only the first match is
        // updated before returning, so an id in more than one list changes only its friend entry.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.FriendList.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.FriendList[i].id == msg.id)
            {
                UnitySingleton<DataManager>.Instance.FriendList[i].level = msg.level;
                UnitySingleton<DataManager>.Instance.FriendList[i].mapid = msg.mapid;
                UnitySingleton<DataManager>.Instance.FriendList[i].occupation = msg.occupation;
                UnitySingleton<DataManager>.Instance.FriendList[i].camp = msg.camp;
                UnitySingleton<DataManager>.Instance.FriendList[i].bLine = msg.bLine;
                // Only friend entries take bCancelObnenix; the black and foe branches below copy
                // the other fields only.
                UnitySingleton<DataManager>.Instance.FriendList[i].bCancelObnenix = msg.bCancelObnenix;
                UnitySingleton<DataManager>.Instance.SortFrendList();
                UnitySingleton<UIManager>.Instance.UpdateRelation((int)E_NRELATION_TYPE.NRELATION_FRIEND);
                return;
            }
        }

        for (int i = 0; i < UnitySingleton<DataManager>.Instance.BlackList.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.BlackList[i].id == msg.id)
            {
                UnitySingleton<DataManager>.Instance.BlackList[i].level = msg.level;
                UnitySingleton<DataManager>.Instance.BlackList[i].mapid = msg.mapid;
                UnitySingleton<DataManager>.Instance.BlackList[i].occupation = msg.occupation;
                UnitySingleton<DataManager>.Instance.BlackList[i].camp = msg.camp;
                UnitySingleton<DataManager>.Instance.BlackList[i].bLine = msg.bLine;
                UnitySingleton<DataManager>.Instance.SortBlackList();
                UnitySingleton<UIManager>.Instance.UpdateRelation((int)E_NRELATION_TYPE.NRELATION_BLACK);
                return;
            }
        }

        // If no list holds the id, nothing changes and no UI redraw happens.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.FoeList.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.FoeList[i].id == msg.id)
            {
                UnitySingleton<DataManager>.Instance.FoeList[i].level = msg.level;
                UnitySingleton<DataManager>.Instance.FoeList[i].mapid = msg.mapid;
                UnitySingleton<DataManager>.Instance.FoeList[i].occupation = msg.occupation;
                UnitySingleton<DataManager>.Instance.FoeList[i].camp = msg.camp;
                UnitySingleton<DataManager>.Instance.FoeList[i].bLine = msg.bLine;
                UnitySingleton<DataManager>.Instance.SortFoeList();
                UnitySingleton<UIManager>.Instance.UpdateRelation((int)E_NRELATION_TYPE.NRELATION_ENEMY);
                return;
            }
        }
    }

    private void OnDeleteRelation(CmdInfo cmd)
    {
        MSGS2C_NRELATION_REMOVE msg = MySerializer.Deserialize<MSGS2C_NRELATION_REMOVE>(cmd.body);
        // A type with no case deletes nothing, but the UI is still told to redraw for that type.
        switch ((E_NRELATION_TYPE)msg.nType)
        {
            case E_NRELATION_TYPE.NRELATION_BLACK:
                UnitySingleton<DataManager>.Instance.DeleteBlackList(msg.id);
                break;
            case E_NRELATION_TYPE.NRELATION_ENEMY:
                UnitySingleton<DataManager>.Instance.DeleteFoeList(msg.id);
                break;
            case E_NRELATION_TYPE.NRELATION_FRIEND:
                UnitySingleton<DataManager>.Instance.DeleteFrendList(msg.id);
                break;
        }
        UnitySingleton<UIManager>.Instance.DeleteRelation((int)msg.nType);
    }

    private void OnCheckPlayer(CmdInfo cmd)
    {
        MSGS2C_NRELATION_CHECK msg = MySerializer.Deserialize<MSGS2C_NRELATION_CHECK>(cmd.body);
        // The private chat opens only when the server returns a non-empty name; an empty name
        // leaves the UI as it is.
        if (!msg.strname.Equals(string.Empty))
        {
            UnitySingleton<UIManager>.Instance.ShowPrivateChat(msg.strname);
        }
    }

    private void OnAddNotice(CmdInfo cmd)
    {
        MSGS2C_NRELATION_BEADDNOTIFY msg = MySerializer.Deserialize<MSGS2C_NRELATION_BEADDNOTIFY>(cmd.body);
        // Only friend-add notices are queued as invites; other relation types are ignored.
        if (msg.nType == (uint)E_NRELATION_TYPE.NRELATION_FRIEND)
        {
            UnitySingleton<DataManager>.Instance.AddFriendInvite(msg.szName);
            UnitySingleton<UIManager>.Instance.ShowFriendInvite();
        }
    }

	void OnEmail(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD msg = MySerializer.Deserialize<MSGS2C_MAILRECORD>(cmd.body);
        // Mail messages carry the subtype in Param and are handed to the matching helper, which
        // parses the body again.
        switch((uint)msg.Param)
        {
            case (uint)EMMAILRECORD.EMMAILRECORD_LIST:
                OnEmailList(cmd);
                break;
            case (uint)EMMAILRECORD.EMMAILRECORD_ADD:
                OnAddEmail(cmd);
                break;
            case (uint)EMMAILRECORD.EMMAILRECORD_GET:
                OnGetEmailInfo(cmd);
                break;
            case (uint)EMMAILRECORD.EMMAILRECORD_DEL:
                OnDeletEmail(cmd);
                break;
            case (uint)EMMAILRECORD.EMMAILRECORD_REMOVE:
                OnRemove(cmd);
                break;
            case (uint)EMMAILRECORD.EMMAILRECORD_UPDATE:
                OnUpDateEmail(cmd);
                break;
            case (uint)EMMAILRECORD.EMMAILRECORD_SEND:
                OnResultSendEmail(cmd);
                break;
        }
    }

    void OnEmailList(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD_LIST msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_LIST>(cmd.body);
        // The server list fully replaces the local mail list; the UI is not told here and must
        // read EmailList itself.
        UnitySingleton<DataManager>.Instance.EmailList.Clear();
        for (int i = 0; i < msg.num; i++)
        {
            UnitySingleton<DataManager>.Instance.EmailList.Add(msg.emaillist[i]);
        }
    }

    void OnAddEmail(CmdInfo cmd)
    {
        // The sound is played before the message is parsed, so it plays for every add notice.
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound506", false);
        MSGS2C_MAILRECORD_ADD msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_ADD>(cmd.body);
        UnitySingleton<DataManager>.Instance.EmailList.Add(msg.data);
        // The new mail is sorted into place before the mail panel adds it, so the panel works from
        // the sorted list.
        UnitySingleton<DataManager>.Instance.EmailSort();
        // Without an open mail panel the mail is only stored, and the unread count is not
        // refreshed until later.
        if(UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
        {
            UnitySingleton<UIManager>.Instance.GetEmailUI().AddEmail();
            UnitySingleton<UIManager>.Instance.ShowEmailNewNum();
        }
    }

    void OnGetEmailInfo(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD_CONTENT msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_CONTENT>(cmd.body);
        // GetEmail must find this mail id, since the state is set on its result directly; the mail
        // is marked read even if no panel is open.
        UnitySingleton<DataManager>.Instance.GetEmail(msg.mailid).nState = (int)E_MAILRECORD_STATUS.EMAILRECORD_READ;
        if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
        {
            UnitySingleton<UIManager>.Instance.GetEmailUI().SetEmailInfo(msg);
            UnitySingleton<UIManager>.Instance.ShowEmailNewNum();
        }
    }

    void OnDeletEmail(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD_DEL msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_DEL>(cmd.body);
        // Three delete modes: whole list, read mails only, or one mail by id; any other value
        // changes no list.
        if (msg.delType == (uint)E_MAILRECORD_DEL_TYPE.EMAILRECORD_DEL_WHOLE)
        {
            UnitySingleton<DataManager>.Instance.EmailList.Clear();
            if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
            {
                UnitySingleton<UIManager>.Instance.GetEmailUI().InitEmail(false);
            }
        }
        else if (msg.delType == (uint)E_MAILRECORD_DEL_TYPE.EMAILRECORD_DEL_READED)
        {
            int i = 0;
            // The index advances only when the current mail is kept, because RemoveAt shifts the
            // next mail into place. For states read, read, unread: i stays 0 for two removals,
            // then moves to 1 and the loop ends with one unread mail left.
            while (i < UnitySingleton<DataManager>.Instance.EmailList.Count)
            {
                if (UnitySingleton<DataManager>.Instance.EmailList[i].nState == (int)E_MAILRECORD_STATUS.EMAILRECORD_READ)
                {
                    UnitySingleton<DataManager>.Instance.EmailList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
            {
                UnitySingleton<UIManager>.Instance.GetEmailUI().InitEmail(false);
            }
        }
        else if (msg.delType == (uint)E_MAILRECORD_DEL_TYPE.EMAILRECORD_DEL_SIGLE)
        {
            // Mail ids are taken as unique: the loop stops at the first match.
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.EmailList.Count; i++)
            {
                if (UnitySingleton<DataManager>.Instance.EmailList[i].mailid == msg.mailid)
                {
                    UnitySingleton<DataManager>.Instance.EmailList.RemoveAt(i);
                    break;
                }
            }
            if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
            {
                UnitySingleton<UIManager>.Instance.GetEmailUI().DeleteOne(msg.mailid);
            }
        }
        // The unread count is refreshed after any delete mode, but only while the mail panel is
        // open.
        if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
        {
            UnitySingleton<UIManager>.Instance.ShowEmailNewNum();
        }
    }

    void OnRemove(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD_REMOVE msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_REMOVE>(cmd.body);
        // Taking the attachment only sets accessory to 0 on the stored mail; the mail itself stays
        // in the list.
        UnitySingleton<DataManager>.Instance.GetEmail(msg.mailid).accessory = 0;
        if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
        {
            UnitySingleton<UIManager>.Instance.GetEmailUI().RemoveGoods(msg.mailid);
        }
    }

    void OnUpDateEmail(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD_UPDATE msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_UPDATE>(cmd.body);
        // Updates are applied by the mail panel only; nothing is stored in DataManager, so an
        // update that arrives while the panel is closed is lost.
        if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
        {
            UnitySingleton<UIManager>.Instance.GetEmailUI().UpDateEmail(msg);
        }
    }

    void OnResultSendEmail(CmdInfo cmd)
    {
        MSGS2C_MAILRECORD_SEND msg = MySerializer.Deserialize<MSGS2C_MAILRECORD_SEND>(cmd.body);
        // The compose fields are cleared only on success, so a failed send keeps the player's text
        // for another try.
        if (msg.nResult == (uint)SEND_MAILRECORD.SENM_MAILRECORD_SUCCES)
        {
            if (UnitySingleton<UIManager>.Instance.GetEmailUI() != null)
            {
                UnitySingleton<UIManager>.Instance.GetEmailUI().ClearWrite();
            }
        }
    }

    void OnRelationMsg(CmdInfo cmd)
    {
        MSGS2C_RELATION msg = MySerializer.Deserialize<MSGS2C_RELATION>(cmd.body);
        // Param is compared as a byte here; trade is the only relation subtype handled.
        switch (msg.Param)
        {
            case (byte)EMRELATION.EMRELATION_TRADE:
                OnRalationTrade(cmd);
                break;
        }
    }
}
