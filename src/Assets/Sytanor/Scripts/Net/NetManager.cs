/*
 * Turns server replies into client state and UI updates. It covers the registration result,
 * per-server user info on the login screen, and the large logic-to-client package stream.
 * OnLogicToClient routes on cmd.Param to one handler per feature. Most handlers first deserialize
 * cmd.body as a small header type to read msgtype, then deserialize the same body again as the
 * concrete subtype. Handlers write into the shared DataManager, PlayerManager and GameApp
 * singletons before calling UIManager, so the UI reads data that is already updated. Subtypes
 * without a case are silently ignored, except at the top level, where they are logged.
 */
using System;
using Net;
using Obj;


public partial class NetManager : UnitySingleton<NetManager>, IManager
{
    /// <summary>
    /// Handles the registration reply. It hides the wait indicator and shows a tip for failure or a
    /// duplicate account. On success it may log in automatically with the credentials kept in
    /// GameApp. It always ends by clearing nowIsReg.
    /// </summary>
    public void OnRegister(CmdInfo cmd)
    {
        // Hidden before the switch so the wait overlay is gone whatever the result, including
        // results that match no case.
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        UserRegisterResultCmd msg = MySerializer.Deserialize<UserRegisterResultCmd>(cmd.body);

        switch (msg.result)
        {
            // UNKNOW and FAILD share one tip. A result outside the four listed values shows
            // nothing but still reaches the nowIsReg reset.
            case (int)REGTYPE.EREGISTER_RESULT_UNKNOW:
            case (int)REGTYPE.EREGISTER_RESULT_FAILD:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 110335);
                break;
            case (int)REGTYPE.EREGISTER_RESULT_REPEAT:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 110336);
                break;
            case (int)REGTYPE.EREGISTER_RESULT_SUCESS:
                // Auto-login is sent only when AssetLevel is non-zero. With AssetLevel 0 the
                // client just fills the login ID from the registration.
                if (UnitySingleton<GameApp>.Instance.AssetLevel != 0)
                {
                    UserLoginInLoginCmd tempCmd = new UserLoginInLoginCmd();
                    // Every string field gets a trailing NUL character appended, so an account
                    // "abc" goes out as four characters.
                    tempCmd.pstrName = UnitySingleton<GameApp>.Instance.regAcc + "\0";
                    tempCmd.pstrPassword = UnitySingleton<GameApp>.Instance.regPW + "\0";
                    tempCmd.pstrIP = pstrIP + "\0";
                    tempCmd.gmaetype = (int)GameApp.GameType;
                    // The login request goes over loginNet without CRC, not over the game
                    // connection returned by GetGameNet.
                    loginNet.SendNoCRC(MySerializer.Serialize(tempCmd));

                }

                // Runs on every success, whether or not the auto-login request was sent.
                UnitySingleton<UIManager>.Instance.SetLoginIDByRegister();
                break;
        }
        // Reset after every outcome, so a later reply is not handled as part of registration.
        UnitySingleton<GameApp>.Instance.nowIsReg = false;
    }
    //显示登录界面用户信息
    public void OnShowUserInfo(CmdInfo cmd)
    {
        // Each message adds one entry built from serverid, userlevel and szUserName; nothing is
        // cleared beforehand.
        UpdateLoginUserInfo msg = MySerializer.Deserialize<UpdateLoginUserInfo>(cmd.body);
        // 存储数据
        UnitySingleton<GameApp>.Instance.AddUserInfo(msg.serverid, msg.userlevel, msg.szUserName);
    }

    /// <summary>
    /// 服务器发给客户端的完整消息。
    /// </summary>
    public void OnLogicToClient(CmdInfo cmd)
    {
        // Param picks the feature. Some cases use MSG2PACKAGE members and others literal values.
        // C# rejects duplicate case constants, so no literal can equal an enum member used here.
        // Each handler deserializes cmd.body itself, so this method never reads the body.
        switch (cmd.Param)
        {
            case (uint)MSG2PACKAGE.ID_MSG_BASE:
                OnMsgBase(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_NEW_MOVE:
                OnMsgNewMove(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_SKILL_USE:
                OnSkillUseMSG(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_QUEST:
                OnQuest(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_PACKAGE:
                OnPackeg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_SCRIPT:
                OnMsgScript(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_EOUTE:
                OnLevelAeena(cmd);
                break;
            case 58:
                OnItemDrop(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_UPGRADE:
                OnUpgrade(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_PADATA:
                OnPAData(cmd);
                break;
            case 60:
                OnMakeEquip(cmd);
                break;
            case 42:
                OnDuplicateRewardsMsg(cmd);
                break;
            case 61:
                OnRefine(cmd);
                break;
            case 62:
                OnDragonMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_TRADE:
                OnTradeMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_RELATION:
                OnRelationMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_EMAIL:
                OnEmail(cmd);
                break;
            case 63:
                OnSocial(cmd);
                break;
            case 64:
                OnCheckInfo(cmd);
                break;
            case 65:
                OnExpress(cmd);
                break;
            case 66:
                OnTitle(cmd);
                break;
            case 41:
                OnView(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_TEAM:
                OnMsgTeam(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_CUBE:
                // The cube package and literal 70 pass the raw cmd straight to UIManager, which
                // parses it itself.
                UnitySingleton<UIManager>.Instance.UIMagicCubeMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_WING:
                OnMsgWing(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_SETTINGS:
                OnSetting(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_TREASURE:
                OnTreasureMsg(cmd);
                break;
            case 70:
                UnitySingleton<UIManager>.Instance.ActivitesUIMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_SITDOWN:
                SitDownMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_PUBLICWAR:
                DuelMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_CAMPBATTLE:
                FightInfoMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_LEADERWARREGION:
                WorldBossMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_MISC:
                OnMiSCMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_ACHIEVEMENT:
                OnAchievement(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_GUILD:
                OnTeamRoom(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_VIPMATCH:
                OnVIPMessage(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_DAIMON:
                OnDaiMon(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_EVENTLOG:
                OnEventLog(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_COPYROOM:
                OnReCopyRoomMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_COUNTRY:
                OnActiveCountry(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_TRADEWAR:
                OnTradeWar(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_SUIT:
                OnSmelt(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_PET:
                OnPetMsg(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_PRE:
                OnAccumulate(cmd);
                break;
            case (uint)MSG2PACKAGE.ID_MSG_MONTHSIGN:
                OnMonthSignMsg(cmd);
                break;
            default:
                // Unknown packages are only logged. Nothing is thrown, so the stream keeps being
                // processed.
                Helper.Log("未处理消息, msg.Param:" + cmd.Param);
                break;
        }
    }
    /// <summary>
    /// Reads only msgtype from the MSGS2C_PRE header, then hands the whole cmd to the matching
    /// handler, which deserializes it again as its own type. A msgtype outside the four checked
    /// values does nothing.
    /// </summary>
    public void OnAccumulate(CmdInfo cmd)
    {
        MSGS2C_PRE msg = MySerializer.Deserialize<MSGS2C_PRE>(cmd.body);
        if (msg.msgtype == (byte)SPEECIALQUESTMSGTYPE.CLEAR)
        {
            //清除神器活动
            OnClearEverQuest();
        }
        else if (msg.msgtype == (byte)SPEECIALQUESTMSGTYPE.ADDLIST)
        {
            //增加任务
            OnEverQuest(cmd);
        }
        else if (msg.msgtype == (byte)SPEECIALQUESTMSGTYPE.SING)
        {
            //进度完成
            OnEverQuestReward(cmd);

        }
        else if (msg.msgtype == (byte)SPEECIALQUESTMSGTYPE.TOTALREWARDS)
        {
            //总进度奖励
            OnEverQuestTotalReward(cmd);
        }
    }
    //特殊任务活动
    void OnEverQuest(CmdInfo cmd) //3神器
    {
        // Rebuilds the whole special-quest map from one message. Key 0 holds the total-rewards
        // state and goods. Each quest is stored under its nQuestID.
        MSGS2C_PRE_SPECIALQUESTLIST msg = MySerializer.Deserialize<MSGS2C_PRE_SPECIALQUESTLIST>(cmd.body);
        // After Clear the map is empty, so the summary entry at key 0 is always created fresh
        // through the Add branch.
        UnitySingleton<DataManager>.Instance.EverQuestList.Clear();
        if (UnitySingleton<DataManager>.Instance.EverQuestList.ContainsKey(0))
        {
            UnitySingleton<DataManager>.Instance.EverQuestList[0] = new EverQuestList();
            UnitySingleton<DataManager>.Instance.EverQuestList[0].nState = msg.nTotalRewardsState;
            UnitySingleton<DataManager>.Instance.EverQuestList[0].goods = msg.goods;
        }
        else
        {
            UnitySingleton<DataManager>.Instance.EverQuestList.Add(0, new EverQuestList());
            UnitySingleton<DataManager>.Instance.EverQuestList[0].nState = msg.nTotalRewardsState;
            UnitySingleton<DataManager>.Instance.EverQuestList[0].goods = msg.goods;
        }
        // Iterates msg.num entries, not data.Length, so data must hold at least num entries or
        // indexing throws. If a quest ID repeats within one message, the later entry replaces the
        // earlier one.
        for (int i = 0; i < msg.num; i++)
        {
            int nspid = msg.data[i].nQuestID;
            if (UnitySingleton<DataManager>.Instance.EverQuestList.ContainsKey(nspid))
            {
                UnitySingleton<DataManager>.Instance.EverQuestList[nspid] = msg.data[i];

            }
            else
            {
                UnitySingleton<DataManager>.Instance.EverQuestList.Add(nspid, msg.data[i]);
            }
        }
        // The flag and the cached message are set before the UI calls, so anything reading
        // DataManager during those calls sees the new list.
        UnitySingleton<DataManager>.Instance.HaveEverQuest = true;
        UnitySingleton<DataManager>.Instance.EevrQuestMSG = msg;
        UnitySingleton<UIManager>.Instance.ShowEverQuest(msg); //展示
        UnitySingleton<UIManager>.Instance.ShowEverQuestNum();
        // This overload takes a bool, unlike the message overload above; it is called last, after
        // the count refresh.
        UnitySingleton<UIManager>.Instance.ShowEverQuest(true);
    }
    /// <summary>
    /// Updates one quest's state. An ID not already in the map is not added, but the UI is
    /// refreshed either way.
    /// </summary>
    void OnEverQuestReward(CmdInfo cmd)//4神器
    {
        MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY msg = MySerializer.Deserialize<MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY>(cmd.body);
        if (UnitySingleton<DataManager>.Instance.EverQuestList.ContainsKey(msg.nQuestID))
        {
            UnitySingleton<DataManager>.Instance.EverQuestList[msg.nQuestID].nState = msg.nState;
        }
        UnitySingleton<UIManager>.Instance.UpDateEverQuest(msg);
        UnitySingleton<UIManager>.Instance.ShowEverQuestNum();
    }
    /// <summary>
    /// The total-rewards state lives on the summary entry at key 0. If no list has arrived yet,
    /// only the UI is updated.
    /// </summary>
    void OnEverQuestTotalReward(CmdInfo cmd)//5神器
    {
        MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE msg = MySerializer.Deserialize<MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE>(cmd.body);
        if (UnitySingleton<DataManager>.Instance.EverQuestList.ContainsKey(0))
        {
            UnitySingleton<DataManager>.Instance.EverQuestList[0].nState = msg.nTotalRewardsState;
        }
        UnitySingleton<UIManager>.Instance.UpDateEverQuest(msg);
        UnitySingleton<UIManager>.Instance.ShowEverQuestNum();
    }
    /// <summary>
    /// Public, and also reached from the CLEAR subtype. Data is cleared before the panel is hidden
    /// and the count refreshed.
    /// </summary>
    public void OnClearEverQuest() //6神器
    {
        UnitySingleton<DataManager>.Instance.ClearEverQuest(); //清除
        UnitySingleton<UIManager>.Instance.ShowEverQuest(false);
        UnitySingleton<UIManager>.Instance.ShowEverQuestNum();
    }

    /// <summary>
    /// Only the recast subtype with nState 1 has an effect. It plays the sound, then passes the
    /// suit and goods IDs to the UI. Every other case is dropped.
    /// </summary>
    void OnSmelt(CmdInfo cmd)
    {
        MSGS2C_SUIT msg = MySerializer.Deserialize<MSGS2C_SUIT>(cmd.body);

        if (msg.msgtype == (byte)SUITMSGTYPE.STC_SUIT_RECAST)
        {
            MSGS2C_SUIT_RECAST msg2 = MySerializer.Deserialize<MSGS2C_SUIT_RECAST>(cmd.body);
            if (msg2.nState == 1)
            {
                UnitySingleton<SoundManager>.Instance.PlaySoundForce("UI_gongming", false);
                UnitySingleton<UIManager>.Instance.UpSmeltInfo(msg2.nSuitID, msg2.nGoodid);
            }
        }
    }

    /// <summary>
    /// The enter subtype only caches uid-to-name pairs and never reaches CampWarMsg. Every other
    /// subtype, listed or not, falls to the default and goes to the UI with the raw cmd.
    /// </summary>
    void FightInfoMsg(CmdInfo cmd)
    {
        MSGS2C_CAMPBATTLE head = MySerializer.Deserialize<MSGS2C_CAMPBATTLE>(cmd.body);
        switch (head.msgtype)
        {
            case (int)STOC_CAMPBATTLE_DIS.ENTERCAMPBATTLE:
                MSGS2C_ENTERCAMPBATTLE msg = MySerializer.Deserialize<MSGS2C_ENTERCAMPBATTLE>(cmd.body);
                for (int i = 0; i < msg.num; i++)
                {
                    // Indexer assignment, so a uid already present gets its name overwritten
                    // instead of throwing as Add would.
                    UnitySingleton<DataManager>.Instance.campFightJoinPlayer[msg.pInfo[i].uid] = msg.pInfo[i].szName;
                }
                break;
            case (int)STOC_CAMPBATTLE_DIS.CAMPMATCHSTART:
            case (int)STOC_CAMPBATTLE_DIS.CAMPBATTLESTATUS:
            case (int)STOC_CAMPBATTLE_DIS.RANKCAMPMATCH:
            case (int)STOC_CAMPBATTLE_DIS.BEGINCAMPBATTLE:
            case (int)STOC_CAMPBATTLE_DIS.CAMPSTATUSCHANGE:
            case (int)STOC_CAMPBATTLE_DIS.UPDATECAMPSTATUS:
            case (int)STOC_CAMPBATTLE_DIS.PLAYERTELEPORT:
            case (int)STOC_CAMPBATTLE_DIS.UPDATECAMPGUARD:
            case (int)STOC_CAMPBATTLE_DIS.NPCPOSLIST:
            case (int)STOC_CAMPBATTLE_DIS.UPDATEENCAMPLIST:
            case (int)STOC_CAMPBATTLE_DIS.OPENRANKCAMPLIST:
            default:
                UnitySingleton<UIManager>.Instance.CampWarMsg(cmd);
                break;
        }
    }

    /// <summary>
    /// Handles only the re-enter notice and the room-info reply. Other copy-room subtypes are
    /// ignored.
    /// </summary>
    void OnReCopyRoomMsg(CmdInfo cmd)
    {
        MSGS2C_COPYROOM head = MySerializer.Deserialize<MSGS2C_COPYROOM>(cmd.body);
        switch (head.msgtype)
        {
            case (int)STOC_COPYROOM.NOTIFYENTER:
                OnRoomReEnter();
                break;
            case (int)STOC_COPYROOM.GETCOPYROOMINFO:
                OnRoomLifeTime(cmd);
                break;
        }
    }

    void OnRoomReEnter()
    {
        // Counted once per re-enter notice, and never reset in this code.
        UnitySingleton<DataManager>.Instance.GoDuplicateTime++;
        UnitySingleton<UIManager>.Instance.closeCutdonwTip();
        UnitySingleton<UIManager>.Instance.showContinueDuplicate(false);
        UnitySingleton<UIManager>.Instance.closeroomlevelfinger();
        UnitySingleton<UIManager>.Instance.RoomLifeTime();
    }

    void OnRoomLifeTime(CmdInfo cmd)
    {
        MSGS2C_COPYROOM_INFO msg = MySerializer.Deserialize<MSGS2C_COPYROOM_INFO>(cmd.body);
        // ServerTime is cast to long and then integer-divided by 1000 before subtracting. For
        // example, ServerTime 4,940,500 gives 4940, and endtime 5000 then gives a LifeTime of 60.
        UnitySingleton<UIManager>.Instance.LifeTime = msg.endtime - (long)UnitySingleton<GameApp>.Instance.ServerTime / 1000;
    }

    void OnActiveCountry(CmdInfo cmd)
    {
        MSGS2C_COUNTRY head = MySerializer.Deserialize<MSGS2C_COUNTRY>(cmd.body);

        // Only the value-notify subtype is handled; its variable name and value pass to the UI
        // unchanged.
        switch (head.msgtype)
        {
            case (byte)COUNTRY_MSG_INFO_DIS.MCI_NTF_VALUE:
                CountryInfo(cmd);
                break;
        }
    }

    void CountryInfo(CmdInfo cmd)
    {
        MSGS2C_COUNTRY_GETVAR msg = MySerializer.Deserialize<MSGS2C_COUNTRY_GETVAR>(cmd.body);

        UnitySingleton<UIManager>.Instance.CountryActiveValue(msg.szVarName, msg.nValue);
    }

    void OnEventLog(CmdInfo cmd)
    {
        MSGS2C_EVENTLOG head = MySerializer.Deserialize<MSGS2C_EVENTLOG>(cmd.body);
        switch (head.msgtype)
        {
            case (int)STOC_EVENTLOG_DIS.S2C_EVENTLOG_LIST:
                OnEventLogList(cmd);
                break;
            case (int)STOC_EVENTLOG_DIS.S2C_EVENTLOG_ADD:
                OnAddEventLog(cmd);
                break;
        }
    }

    /// <summary>
    /// Replaces the local event log with the server's full list and sorts it newest first. Later
    /// inserts rely on that order.
    /// </summary>
    void OnEventLogList(CmdInfo cmd)
    {
        MSGS2C_EVENTLOG_LIST msg = MySerializer.Deserialize<MSGS2C_EVENTLOG_LIST>(cmd.body);
        UnitySingleton<DataManager>.Instance.EventLogList.Clear();
        for (int i = 0; i < msg.data.Length; i++)
        {
            UnitySingleton<DataManager>.Instance.EventLogList.Add(msg.data[i]);
        }
        UnitySingleton<DataManager>.Instance.EventLogList.Sort(ComperEventTime);
    }

    /// <summary>
    /// Sorts in descending nEventTime: returns -1 when a is later, so a comes first. List.Sort is
    /// not stable, so entries with equal times may change order.
    /// </summary>
    int ComperEventTime(stEventLog a, stEventLog b)
    {
        return (a.nEventTime > b.nEventTime ? -1 : (a.nEventTime < b.nEventTime ? 1 : 0));
    }

    void OnAddEventLog(CmdInfo cmd)
    {
        MSGS2C_EVENTLOG_ADD msg = MySerializer.Deserialize<MSGS2C_EVENTLOG_ADD>(cmd.body);
        // Inserted at the front without re-sorting. Newest-first order holds only if the added
        // event is not older than the current first entry.
        UnitySingleton<DataManager>.Instance.EventLogList.Insert(0, msg.data);
    }

    void OnBlackScreen(CmdInfo cmd)
    {
        MSGS2C_WINDOWSEFFECT msg = MySerializer.Deserialize<MSGS2C_WINDOWSEFFECT>(cmd.body);
        // nTime is divided by 1000 before being passed along with nType.
        UnitySingleton<UIManager>.Instance.ShowEffect(msg.nTime / 1000, msg.nType);

    }

    void OnPlayAEffect(CmdInfo cmd)
    {
        MSGS2C_PLAYAEFFECT msg = MySerializer.Deserialize<MSGS2C_PLAYAEFFECT>(cmd.body);
        // Only effect id 1 is handled. If the main player's m_nWingsState is 1, a change-wing
        // request is sent on the game connection before the effect starts.
        switch (msg.nAEid)
        {
            case 1:
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsState == 1)
                {
                    MSGC2S_CHANGEWINGSTATE cmsg = new MSGC2S_CHANGEWINGSTATE();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(cmsg));
                }
                // The coroutine runs on this MonoBehaviour, so it stops if this object is disabled
                // or destroyed.
                StartCoroutine(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PlayAEffect());
                break;
        }
    }

    void OnDaiMon(CmdInfo cmd)
    {
        MSGS2C_DAIMON head = MySerializer.Deserialize<MSGS2C_DAIMON>(cmd.body);
        // Each subtype updates the main player. The daimon panel's EventMsg call after the switch
        // runs for every subtype, matched or not, and always after the player data has changed.
        switch (head.msgtype)
        {
            case (int)DAIMON_MSG.STC_DAIMON_ADD:
                OnAddDaimon(cmd);
                break;
            case (int)DAIMON_MSG.STC_DAIMON_MOD:
                MSGS2C_DAIMON_MOD msgMod = MySerializer.Deserialize<MSGS2C_DAIMON_MOD>(cmd.body);
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeDaimonProp(msgMod);
                break;
            case (int)DAIMON_MSG.STC_DAIMON_DEL:
                MSGS2C_DAIMON_DEL msgDel = MySerializer.Deserialize<MSGS2C_DAIMON_DEL>(cmd.body);
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeleteDaimon(msgDel.id);
                break;
            case (int)DAIMON_MSG.STC_DAIMON_UPDATEUNLOCKNUM:
                MSGS2C_DAIMON_UPDATEUNLOCKNUM msgUpUnLockNum = MySerializer.Deserialize<MSGS2C_DAIMON_UPDATEUNLOCKNUM>(cmd.body);
                // The explicit byte cast keeps only the low 8 bits in the default unchecked
                // context, so 300 would become 44.
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum = (byte)msgUpUnLockNum.nUnlockNum;
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().NextNeedLevel = msgUpUnLockNum.nNextUnLockLevel;
                break;
            case (int)DAIMON_MSG.STC_DAIMON_UPDATESPACENUM:
                MSGS2C_DAIMON_UPDATESPACENUM msgUpdateSpace = MySerializer.Deserialize<MSGS2C_DAIMON_UPDATESPACENUM>(cmd.body);
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum = (byte)msgUpdateSpace.nSpaceNum; //当前跟神格开启数量
                break;
            case (int)DAIMON_MSG.STC_DAIMON_EQUIPUPDATELIST:
                MSGS2C_DAIMON_EQUIPUPDATELIST msgup = MySerializer.Deserialize<MSGS2C_DAIMON_EQUIPUPDATELIST>(cmd.body);
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpDaimonPos(msgup);
                break;
        }
        // Forwarded only while the daimon UI exists. When it is closed, the player data above is
        // still updated.
        if (UnitySingleton<UIManager>.Instance.GetUIDaimon() != null)
        {
            UnitySingleton<UIManager>.Instance.GetUIDaimon().EventMsg(cmd);
        }

    }

    /// <summary>
    /// Builds a Daimon from the message fields. daimoninfo is looked up in DataManager by baseIndex
    /// rather than read from the message.
    /// </summary>
    void OnAddDaimon(CmdInfo cmd)
    {
        MSGS2C_DAIMON_ADD msgAdd = MySerializer.Deserialize<MSGS2C_DAIMON_ADD>(cmd.body);
        Daimon dai = new Daimon();
        dai.baseIndex = msgAdd.baseIndex;
        dai.id = msgAdd.id;
        dai.curexp = msgAdd.curexp;
        dai.daimoninfo = UnitySingleton<DataManager>.Instance.GetDaimonInfoByIndex(msgAdd.baseIndex); //神格信息.
        dai.level = msgAdd.level;
        dai.pos = msgAdd.pos;
        dai.procState = msgAdd.procState;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AddDaimon(dai);
    }

    /// <summary>
    /// Only the VIP-value subtype is handled; all others reach the empty default.
    /// </summary>
    void OnVIPMessage(CmdInfo cmd)
    {
        MSGS2C_VIPMATCH msg = MySerializer.Deserialize<MSGS2C_VIPMATCH>(cmd.body);
        switch (msg.msgtype)
        {
            case (int)STOC_VIPMATCH_DIS.UPDATAVIPVALUE:   // 更新VIP经验
                OnVipExpUpdate(cmd);
                break;
            default:
                break;
        }
    }
    void OnVipExpUpdate(CmdInfo cmd)
    {
        MSGS2C_UPDATEVIPVALUE msg = MySerializer.Deserialize<MSGS2C_UPDATEVIPVALUE>(cmd.body);
        // VipLevel is read before and after m_Vip is set, so the level is derived from the stored
        // value. A rise from 2 to 4 calls showVipGoods(2, 4); an unchanged or lower level skips
        // the gift popup.
        int lastLv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_Vip = msg.value;
        int nowLv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel;
        if (nowLv > lastLv)
        {
            UnitySingleton<UIManager>.Instance.showVipGoods(lastLv, nowLv);
        }
        // Both VIP refreshes run on every update, even without a level change.
        UnitySingleton<UIManager>.Instance.UpdateShowVIPUI();
        UnitySingleton<UIManager>.Instance.UpdataVipIcon();
    }

    void OnMiSCMsg(CmdInfo cmd)
    {
        // Routes misc subtypes to small handlers. Subtypes without a case are dropped with no log.
        MSGS2C_MISC head = MySerializer.Deserialize<MSGS2C_MISC>(cmd.body);
        switch (head.msgtype)
        {
            case (int)STOC_MISC_SUBMSG.STC_MISC_NO_WARRENGION:  // 当前没有当前区域战斗
                MISCNOWAR(cmd);
                break;
            // 诸神 *******************************************
            case (int)STOC_MISC_SUBMSG.STC_MISC_GODCEMETERRY_REWARD:
                GodsCemteryReward(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.STC_MISC_GODCEMETERRY_BUFFBUY:
                GodsCemteryBuff(cmd);
                break;
            // 诸神 **********************************************
            case (int)STOC_MISC_SUBMSG.LEADERWAR_BOSSBUFF:
                OnDemonBuyBuff(cmd);
                break;

            case (int)STOC_MISC_SUBMSG.LEADERWARREGION_REWARDRESULT:
                OnGetBossRewardResult(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.OPENALLFUNTIME:              // 客户端关于限制加载所有功能
                Utility.Log.Warning("收到服务器要求开启所有功能的消息!");
                // CancelFunctionLimit flips bLimitFunction rather than setting it, so a second
                // such message returns it to its previous value.
                CancelFunctionLimit();
                break;
            case (int)STOC_MISC_SUBMSG.LEADERWARREGION_KILLSTATUS:
                OnGetBossKill(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.CONVOYREFRESH_REFERSH:
                OnRefreshProtectGood(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.WORLDTREEWARRESULT:
                OnWorldWarReport(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.SETCONVOYID:
                OnProtectStateChange(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.UPDATE_FASHION:
                OnFashionChange(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.NOTICE_LOTTERY_STATUS:
                OnPayLock(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.LOTTERY_ADDLOG:
                OnTempleRecord(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.LOTTERY_DRAW:
                OnTempleDraw(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.OPEN_GODCEMETERY:
                OnGodsCemteryEnter(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.FIRSTRECHARGE_PERMONTH:
                OnMonthyCharge(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.UPDATE_RECHARGEGUIDE:   //充值推荐
                OnGoodsOnSale(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.RECHARGE_GIFT:
                OnRechargeReward(cmd);
                break;
            case (int)STOC_MISC_SUBMSG.RECHARGE_GIFT_UPDATE:
                RechargeReward(cmd);
                break;
        }
    }

    void OnGodsCemteryEnter(CmdInfo cmd)
    {
        MSGS2C_MISC_OPEN_GODCEMETERY msg = MySerializer.Deserialize<MSGS2C_MISC_OPEN_GODCEMETERY>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowGodsCemtery(msg);
    }

    void RechargeReward(CmdInfo cmd)
    {
        MSGS2C_MISC_RECHARGEGIFT_UPDATE_KOR msg = MySerializer.Deserialize<MSGS2C_MISC_RECHARGEGIFT_UPDATE_KOR>(cmd.body);
        UnitySingleton<UIManager>.Instance.UpdateRecharge(msg.nRecharge, msg.nRecCount);
    }

    void OnTempleRecord(CmdInfo cmd)
    {
        MSGS2C_MISC_ADDLOTTERYLOG msg = MySerializer.Deserialize<MSGS2C_MISC_ADDLOTTERYLOG>(cmd.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AddTempleRecord(msg.index, msg.count);
    }

    void OnTempleDraw(CmdInfo cmd)
    {
        MSGS2C_MISC_LOTTERY msg = MySerializer.Deserialize<MSGS2C_MISC_LOTTERY>(cmd.body);
        // type 1 with result 0 shows the drawn item ID. result 1 shows -1 whatever the type. Any
        // other pair shows nothing.
        if (msg.type == 1 && msg.result == 0)   //抽奖成功是type=1  id→道具ID
        {
            UnitySingleton<UIManager>.Instance.ShowTemDrawResult(msg.id);
        }
        if (msg.result == 1)
        {
            UnitySingleton<UIManager>.Instance.ShowTemDrawResult(-1);
        }
    }

    void OnMonthyCharge(CmdInfo cmd)
    {
        MSGS2C_MISC_FIRSTRECHARGE_PERMONTH msg = MySerializer.Deserialize<MSGS2C_MISC_FIRSTRECHARGE_PERMONTH>(cmd.body);
        // The monthly first-charge window opens only when the month-charge function check passes.
        // Otherwise the message is dropped.
        if (UnitySingleton<DataManager>.Instance._FunctionCanUse((int)GameOpenType.GMTP_MONTH_CHARGE, false))
        {
            UnitySingleton<UIManager>.Instance.ShowMonthyFirstChargeUI(msg);
        }
    }

    void OnGoodsOnSale(CmdInfo cmd)  //充值推荐
    {
        MSGS2C_MISC_RECHARGEGUIDE msg = MySerializer.Deserialize<MSGS2C_MISC_RECHARGEGUIDE>(cmd.body);
        // Only stores the guide and raises the flag; nothing is displayed here.
        UnitySingleton<UIManager>.Instance.bShowChargeGuide = true;
        UnitySingleton<UIManager>.Instance.ChargeMsg = msg;
    }

    void OnRechargeReward(CmdInfo cmd)
    {
        MSGS2C_MISC_RECHARGEGIFT_KOR msg = MySerializer.Deserialize<MSGS2C_MISC_RECHARGEGIFT_KOR>(cmd.body);
        // Stored on UIManager for later use; no UI call is made.
        UnitySingleton<UIManager>.Instance.RewardMsg = msg;
    }

    void OnFashionChange(CmdInfo cmd)
    {
        MSGS2C_MISC_FASHION msg = MySerializer.Deserialize<MSGS2C_MISC_FASHION>(cmd.body);
        // nPlace selects where to find the item to update: the worn fashion slot, the backpack, or
        // the store held by DataManager.
        if (msg.nPlace == (int)SSGootType.SGT_EQUIPON)
        {
            Goods good = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment((int)EquipmentPlace.WEAR_FASHION);
            // Updated only if a fashion item is worn and its ID matches. Otherwise the message
            // changes nothing.
            if (good != null && good.ID == msg.nGoodID)
            {
                BinarySerializer reader = new BinarySerializer(msg.data);
                // The data bytes are applied to the item. When GoodsUpdate returns false, the worn
                // look is refreshed using the GoodIndex looked up by OrgName. The slot UI refresh
                // below runs in both cases.
                if (!good.GoodsUpdate(reader, (int)SSGootType.SGT_EQUIPON))
                {
                    int index = UnitySingleton<GoodsManager>.Instance.GetGoods(good.OrgName).GoodIndex;
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeEquipmentShow(index, true);
                }
                UnitySingleton<UIManager>.Instance.EquipEquipment((int)EquipmentPlace.WEAR_FASHION);
            }
        }
        else if (msg.nPlace == (int)SSGootType.SGT_BACKPACK)
        {
            Goods good = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods((uint)msg.nGoodID);
            if (good != null)
            {
                BinarySerializer reader = new BinarySerializer(msg.data);
                // Here the GoodsUpdate result is ignored and no UI is refreshed, as in the store
                // branch.
                good.GoodsUpdate(reader, (int)SSGootType.SGT_BACKPACK);
            }
        }
        else if (msg.nPlace == (int)SSGootType.SGT_STORE)
        {
            Goods good = UnitySingleton<DataManager>.Instance.GetSGoods((uint)msg.nGoodID);
            if (good != null)
            {
                BinarySerializer reader = new BinarySerializer(msg.data);
                good.GoodsUpdate(reader, (int)SSGootType.SGT_STORE);
            }
        }

    }

    void OnProtectStateChange(CmdInfo cmd)
    {
        MSGS2C_MISC_YUNBIAOID msg = MySerializer.Deserialize<MSGS2C_MISC_YUNBIAOID>(cmd.body);
        // Only players already known to PlayerManager are updated. An unknown target ID is
        // ignored.
        Player ts = UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nTargetID);
        if (ts != null)
        {
            ts.m_BiaoCheID = msg.nBiaocheID;
            ts.SetProtectCarState();
        }
    }

    void OnWorldWarReport(CmdInfo cmd)
    {
        MSGS2C_MISC_WORLDTREEWARRESULT msg = MySerializer.Deserialize<MSGS2C_MISC_WORLDTREEWARRESULT>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowWorldWarReport(msg.nCamp1HpFactor, msg.nCamp2HpFactor);
    }

    void OnRefreshProtectGood(CmdInfo cmd)
    {
        MSGS2C_MISC_REFRESHCONVOY msg = MySerializer.Deserialize<MSGS2C_MISC_REFRESHCONVOY>(cmd.body);
        UnitySingleton<UIManager>.Instance.ReFreshProtectGood(msg.nConvoyID);
    }

    void CancelFunctionLimit()
    {
        // Toggles the flag instead of clearing it, so the result depends on its current value.
        UnitySingleton<DataManager>.Instance.bLimitFunction = !UnitySingleton<DataManager>.Instance.bLimitFunction;
    }

    void MISCNOWAR(CmdInfo cmd)
    {
        // The body is not read. Receiving the subtype is enough to show the tip.
        UnitySingleton<UIManager>.Instance.CreateTip(false, (int)GameUIMessageType.GM_NOWAIT);
    }

    void GodsCemteryReward(CmdInfo cmd)
    {
        MSGS2C_MISCGODCENETERYREWARD msg = MySerializer.Deserialize<MSGS2C_MISCGODCENETERYREWARD>(cmd.body);
        // Only nRet 1 refreshes the UI; any other value is dropped silently. The buff handlers
        // below follow the same pattern.
        if (msg.nRet == 1)
        {
            UnitySingleton<UIManager>.Instance.UpdateGodsCemtery();
        }
    }

    void GodsCemteryBuff(CmdInfo cmd)
    {
        MSGS2C_MISCGODCENETERYBUFFBUY msg = MySerializer.Deserialize<MSGS2C_MISCGODCENETERYBUFFBUY>(cmd.body);
        if (msg.nRet == 1)
        {
            UnitySingleton<UIManager>.Instance.UpdateBuff();
        }
    }

    void OnDemonBuyBuff(CmdInfo cmd)
    {
        MSGS2C_MISC_DOTABUFFBUY msg = MySerializer.Deserialize<MSGS2C_MISC_DOTABUFFBUY>(cmd.body);
        if (msg.nRet == 1)
        {
            UnitySingleton<UIManager>.Instance.DemonUpdateBuff();
        }
    }

    public void OnGetBossRewardResult(CmdInfo cmd)
    {
        MSGS2C_MISCLEADERWARREGIONREWARD msg = MySerializer.Deserialize<MSGS2C_MISCLEADERWARREGIONREWARD>(cmd.body);
        // Only a successful claim closes the boss result view.
        if (msg.nRet == 1)//领取成功
        {
            UnitySingleton<UIManager>.Instance.ShowCloseBossResult();
        }
    }

    public void OnGetBossKill(CmdInfo cmd)
    {
        MSGS2C_MISCLEADERWARREGIONSTATUS msg = MySerializer.Deserialize<MSGS2C_MISCLEADERWARREGIONSTATUS>(cmd.body);        
    }

    void WorldBossMsg(CmdInfo cmd)
    {
        MSGS2C_LEADERWARREGION msg = MySerializer.Deserialize<MSGS2C_LEADERWARREGION>(cmd.body);

        // Only END, UPDATE and the enter list are handled; other subtypes are ignored.
        switch (msg.msgtype)
        {
            case (int)STOC_LEADERWARREGION.END:
                OnWorldBossEnd(cmd);
                break;
            case (int)STOC_LEADERWARREGION.UPDATE:
                OnWorldBossHurtUpdate(cmd);
                break;
            case (int)STOC_LEADERWARREGION.ENTERLEADERWARREGION:
                bossenterplayer(cmd);
                break;
        }
    }
    void bossenterplayer(CmdInfo cmd)
    {
        MSGS2C_ENTERLEADERWARREGION msg = MySerializer.Deserialize<MSGS2C_ENTERLEADERWARREGION>(cmd.body);
        for (int i = 0; i < msg.num; i++)
        {
            // Indexer assignment, so a repeated uid overwrites its name. Entries are never removed
            // here.
            UnitySingleton<DataManager>.Instance.leaderwarjoinplayers[msg.data[i].uid] = msg.data[i].szName;
        }
    }
    void OnWorldBossEnd(CmdInfo cmd)
    {
        MSGS2C_RANKLEADERWARREGION msg = MySerializer.Deserialize<MSGS2C_RANKLEADERWARREGION>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowBossResult(msg);
    }

    void OnWorldBossHurtUpdate(CmdInfo cmd)
    {
        MSGS2C_UPDATELEADERWARREGION msg = MySerializer.Deserialize<MSGS2C_UPDATELEADERWARREGION>(cmd.body);
        UnitySingleton<UIManager>.Instance.UpdateBossShow(msg);
    }

    void DuelMsg(CmdInfo cmd)
    {
        MSGS2C_PUBLICWAR head = MySerializer.Deserialize<MSGS2C_PUBLICWAR>(cmd.body);

        // Each duel subtype goes to its own handler. The refresh subtype passes the raw cmd, which
        // the UI parses itself.
        switch (head.msgtype)
        {
            case (int)STOC_PUBLICWAR.PUBLICWAR_MATCHEND:
                DuelMateEnd(cmd);
                break;
            case (int)STOC_PUBLICWAR.PUBLICWAR_MATCHSUCCES:
                DuelMateSuccess(cmd);
                break;
            case (int)STOC_PUBLICWAR.PUBLICWAR_RESULT:
                DuelResult(cmd);
                break;
            case (int)STOC_PUBLICWAR.REFRESH: //刷新或客户端清除条件
                CancelDuelLimit(cmd);
                break;
            case (int)STOC_PUBLICWAR.PREWEEKRANK:
                ShowLastTempleReward(cmd);
                break;
        }
    }

    public void ShowLastTempleReward(CmdInfo cmd)
    {
        MSGS2C_PUBLICWAR_PREWEEKRANK msg = MySerializer.Deserialize<MSGS2C_PUBLICWAR_PREWEEKRANK>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowTempleRewards(msg);
    }
    void CancelDuelLimit(CmdInfo cmd)
    {
        UnitySingleton<UIManager>.Instance.ShowDuelTime(cmd);
    }
    void DuelResult(CmdInfo cmd)
    {
        MSGS2C_PUBLICWAR_RESULT msg = MySerializer.Deserialize<MSGS2C_PUBLICWAR_RESULT>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowDuelResult(msg);
    }

    void DuelMateEnd(CmdInfo cmd)
    {
        UnitySingleton<UIManager>.Instance.EndDuelMate();
    }

    void DuelMateSuccess(CmdInfo cmd)
    {
        MSGS2C_PUBLICWAR_SUCCES msg = MySerializer.Deserialize<MSGS2C_PUBLICWAR_SUCCES>(cmd.body);
        UnitySingleton<UIManager>.Instance.DuelMateSucess(msg);
    }

    void SitDownMsg(CmdInfo cmd)
    {
        MSGS2C_SITDOWN head = MySerializer.Deserialize<MSGS2C_SITDOWN>(cmd.body);

        // Four sit-down subtypes. The value and time updates pass both the parsed message and the
        // raw cmd to the UI.
        switch (head.msgtype)
        {
            case (int)STOC_SITDOWN.SITDOWN_EXPUPDATE:
                SitExpUpdate(cmd);
                break;
            case (int)STOC_SITDOWN.SITDOWN_TOTALTIMEUPDATE:
                sitTimeUpdate(cmd);
                break;
            case (int)STOC_SITDOWN.SITDOWN_UPDATE_AREA:
                SitDownToDoubleArea(cmd);
                break;
            case (int)STOC_SITDOWN.SITDOWN_ACTIVITYEND: //海天盛宴
                OpenSeaSkyGrandBanquet(cmd);
                break;
        }
    }

    void OpenSeaSkyGrandBanquet(CmdInfo cmd)
    {
        MSGS2C_SITDOWN_ACTIVITYEND msg = MySerializer.Deserialize<MSGS2C_SITDOWN_ACTIVITYEND>(cmd.body);
        UnitySingleton<UIManager>.Instance.OpenSeaSky(msg.nActivityExp, msg.nActivityLilian);
    }
    
    void SitExpUpdate(CmdInfo cmd)
    {
        MSGS2C_SITDOWN_VALUE msg = MySerializer.Deserialize<MSGS2C_SITDOWN_VALUE>(cmd.body);
        UnitySingleton<UIManager>.Instance.UpdatePracticeData(msg, cmd);
    }

    void sitTimeUpdate(CmdInfo cmd)
    {
        MSGS2C_SITDOWN_TOTAL_TIME msg = MySerializer.Deserialize<MSGS2C_SITDOWN_TOTAL_TIME>(cmd.body);
        UnitySingleton<UIManager>.Instance.UpdatePracticeTime(msg, cmd);
    }

    void SitDownToDoubleArea(CmdInfo cmd)
    {
        UnitySingleton<UIManager>.Instance.MeditationMsg(cmd);
    }

    void OnTreasureMsg(CmdInfo cmd)
    {
        // Every treasure message goes to UIBuriedMsg first. A CALLMAGICAL message then also goes
        // to TreasureInfo, so that subtype reaches the UI twice.
        UnitySingleton<UIManager>.Instance.UIBuriedMsg(cmd);
        MSGS2C_TREASURE msgtre = MySerializer.Deserialize<MSGS2C_TREASURE>(cmd.body);
        if (msgtre.msgtype == (int)STOC_TREASURE.MS_CALLMAGICAL)
        {
            MSGS2C_TREASURE_CALLMONSTERNOTIFY rmTsNf = MySerializer.Deserialize<MSGS2C_TREASURE_CALLMONSTERNOTIFY>(cmd.body);
            UnitySingleton<UIManager>.Instance.TreasureInfo(rmTsNf);
        }
    }
}
