/*
 * Handles messages from the game server: each handler deserializes a command body and pushes the
 * result into the player, data, UI, sound and scene singletons. Most dispatchers first read the
 * body as a small header message to get its msgtype. They then pass the same CmdInfo to a
 * sub-handler, which reads the whole body again as the specific message type.
 * DeserializePlayerData routes binary player blocks by their type code, after making sure the
 * player exists. The match-room handlers share DataManager.matchState between calls, and outgoing
 * requests go out through gameNet.
 */
using System;
using System.Text;
using UnityEngine;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{
    //接受到服务器传来的数据信息
    void DeserializePlayerData(uint id, uint type, byte[] data)
    {
        // CreatePlayer runs before the switch so that every case that calls GetPlayer(id) finds a
        // player object. A type code that no case matches does nothing beyond this call.
        UnitySingleton<PlayerManager>.Instance.CreatePlayer(id);	//新建玩家
        switch ((ECBINARYDATAWITHCLIENT)type)
        {
            // Each case hands the raw block to one deserializer and does no parsing of its own.
            // Cases that call GetPlayer(id) apply the block to the player with that id. Cases that
            // call GetMainPlayer ignore id and always write to the local player.
            case ECBINARYDATAWITHCLIENT.ECB_BASEPROPERTY://玩家基础属性
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).SetBaseInfo(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_QUEST:   //玩家当前任务
                // Quest data is cleared before SetData, so each quest block replaces the whole
                // quest list rather than merging into it. The quest tracker is shown only after
                // the new data is in place.
                UnitySingleton<QuestManager>.Instance.ClearAllData();
                UnitySingleton<QuestManager>.Instance.SetData(data);
                UnitySingleton<UIManager>.Instance.ShowQuestTrack();
                break;
            case ECBINARYDATAWITHCLIENT.ECB_PACKET://玩家物品包裹信息
                DeserializeGoods(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_EQUIPMENT: // 玩家装备信息【只有自己能查看】
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeEquipment(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_BATTLEPROPERTY: // 战斗相关属性
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).SetFightBaseInfo(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_SKILL: //技能信息
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).SetSkillInfo(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_ARRAYPROPERT:
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializePlayerArrayproperty(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_EQUIPMENTSNAPSHOT://装备快照【所有玩家都需要知道装备快照】
                // The main player's own snapshot is skipped, so the snapshot is applied only to
                // other players.
                if (!UnitySingleton<PlayerManager>.Instance.IsMainPlayer(id))
                {
                    UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeEquipQuick(data);
                }
                break;
            case ECBINARYDATAWITHCLIENT.ECB_SCRIPTDATA:
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeScriptData(data);
                break;
            case ECBINARYDATAWITHCLIENT.ESB_GOODSCOOLDOWN://玩家物品冷却数据
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeGoodsCDListData(data);
                break;
            case ECBINARYDATAWITHCLIENT.ESB_TYPECOOLDOWN://玩家物品类型冷却数据
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeTypeGoodsCDListData(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_BUFFS://Buff
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeBuff(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_DRAGONS_BASE:
                UnitySingleton<DataManager>.Instance.dragonState.SetData(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_DRAGONS_FIGHT:
                UnitySingleton<DataManager>.Instance.dragonTotal.SetData(data);
                break;
            case ECBINARYDATAWITHCLIENT.ESB_RELATION:  //玩家关系
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).SetSocialInfo(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_TITLE:  //称号
                // The title ID is read from the first four bytes in the machine's byte order. Any
                // later bytes are ignored. A block shorter than four bytes makes BitConverter
                // throw an ArgumentException.
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).TitleID=BitConverter.ToUInt32(data, 0);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_DEPOT:  //新仓库
                UnitySingleton<DataManager>.Instance.DeserializeStorage(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_RIDE:	//骑乘
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeRide(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_SETTING:  //系统设置
                // System settings go to the static LocalSetting rather than to a player object, so
                // the id has no effect on this case.
                LocalSetting.SetSettingCD(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_ARENARECORDLIST:  //决斗记录
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeDuelMiliaryExploits(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_PKDATA:  //pkdata
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializePKData(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_ACHIEVEMENT:			//achievement
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeAchievement(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_SOCIAL:    //社交
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeSocialInfo(data);
                break;
            //转生信息
            case ECBINARYDATAWITHCLIENT.ECB_DAIMON:
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeDaimon(data);
                break;
            //初始化MISC
            case ECBINARYDATAWITHCLIENT.ECB_MISC:
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializeMISC(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_VITALITY:
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeActives(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_VITALITYSTAGE:
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeActivesMap(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_LOTTERY:
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeTempleRecord(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_WINGSILLUSION:
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeRideIllusion(data);
                break;
            //宠物
            case ECBINARYDATAWITHCLIENT.ECB_PET:
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializePet(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_PETSHOW:
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializePetShow(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_PETSKILL:
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializePetSkill(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_PETSKILLBOOK:
                UnitySingleton<PlayerManager>.Instance.GetPlayer(id).DeserializePetSkillBook(data);
                break;
            case ECBINARYDATAWITHCLIENT.ECB_OBNENIX:           //obnenix
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializeObnenix(data);
                break;
        }
    }

    void DeserializeMonsterData(UInt32 ID, byte[] data)
    {
        // The monster is created directly from the block, with no type switch as used for player
        // data.
        UnitySingleton<MonsterManager>.Instance.CreateMonster(ID, data);
    }

    void DeserializeGoods(byte[] data)
    {
        // Package data always goes to the main player, so the caller's player id has no effect on
        // where items are stored.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeserializePackeg(data);
    }
    //消息处理
    /// <summary>
    /// 强化的消息处理函数
    /// </summary>
    void OnUpgrade(CmdInfo cmd)
    {
        // Only msgtype is read from this header. Each branch re-reads cmd.body as its own message
        // type, which works only if every upgrade message starts with the same header layout.
        MSGS2C_UPGRADE msg = MySerializer.Deserialize<MSGS2C_UPGRADE>(cmd.body);
        switch ((EUpgradeType)msg.msgtype)
        {
            case EUpgradeType.EUT_QUERY:
                {
                    OnGoodsUpgrade(cmd);
                }
                break;
            case EUpgradeType.EUT_UPDATEGOODSPRO:
                {
                    GoodUpdate(cmd);
                    // UpFountion runs after GoodUpdate, so the check it triggers sees the item's
                    // updated properties.
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion((int)ECheckConType.FUNCTION_GEM_UPGRADE);
                }
                break;
            case EUpgradeType.EUT_RESULT:
                {
                    StrenthResult(cmd);
                }
                break;
        }
    }
    /// <summary>
    /// 强化查询返回数据
    /// </summary>
    /// <param name="cmd"></param>
    void OnGoodsUpgrade(CmdInfo cmd)
    {
        MSGS2C_UPGRADEINFO msg = MySerializer.Deserialize<MSGS2C_UPGRADEINFO>(cmd.body);
        // The package window moves to the strengthen tab only when it exists and shows another
        // tab. If the window is absent, no window is opened, but SetGoodUpInfo still receives the
        // data.
        if (null != UnitySingleton<UIManager>.Instance.GetUIPapkage() && UnitySingleton<UIManager>.Instance.GetUIPapkage().showType != MenuLeftType.UISTRENGHTHEN)
        {
            UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UISTRENGHTHEN);
        }
        UnitySingleton<UIManager>.Instance.SetGoodUpInfo(msg);
    }
    /// <summary>
    /// 强化更新
    /// </summary>
    /// <param name="cmd"></param>
    void GoodUpdate(CmdInfo cmd)
    {
        MSGS2C_UPDATEGOODSPRO msg = MySerializer.Deserialize<MSGS2C_UPDATEGOODSPRO>(cmd.body);
        int index = 0;
        // GetPlayerGoods finds the item by ID and returns its slot through index. That index is
        // then passed to GoodsUpdate together with the serialized property data.
        Goods good = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)msg.nGoodsID, out index);
        BinarySerializer bs = new BinarySerializer(msg.data);
        // GoodsUpdate returns true when the equipment display must change. The equip part is the
        // GoodIndex of the item's template, which is looked up by OrgName. That part is then
        // refreshed on the character.
        if (good.GoodsUpdate(bs, index))
        {
            int equipPart = UnitySingleton<GoodsManager>.Instance.GetGoods(good.OrgName).GoodIndex;
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeEquipmentShow(equipPart, true);
        }
        // The UI is refreshed only for the strengthen tab, which also plays a forced sound, or for
        // the refine tab. With any other tab open, the item is updated but nothing is redrawn.
        if (UnitySingleton<UIManager>.Instance.GetLeftType() == MenuLeftType.UISTRENGHTHEN)
        {
            UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound511", false);
            UnitySingleton<UIManager>.Instance.UpdateGoodShow(good);
        }
        else if (UnitySingleton<UIManager>.Instance.GetLeftType() == MenuLeftType.UIREFINE)
        {
            UnitySingleton<UIManager>.Instance.GetUIForgin().uiRefine.UpGoods(good);
        }

    }
    /// <summary>
    /// 强化结果
    /// </summary>
    /// <param name="cmd"></param>
    void StrenthResult(CmdInfo cmd)
    {
        MSGS2C_UPGRADERESULT msg = MySerializer.Deserialize<MSGS2C_UPGRADERESULT>(cmd.body);
        // The result message only triggers a redraw; the item's data is not changed here.
        Goods good = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)msg.nGoodsID);
        if (UnitySingleton<UIManager>.Instance.GetLeftType() == MenuLeftType.UISTRENGHTHEN)
        {
            UnitySingleton<UIManager>.Instance.UpdateGoodShow(good);
        }

    }

    void OnBuffAdd(CmdInfo cmd)
    {
        MSGS2C_ADDBUFF msg = MySerializer.Deserialize<MSGS2C_ADDBUFF>(cmd.body);
        // The target is looked up by the type and ID pair. A missing role only logs a warning and
        // the buff is dropped, so a buff that arrives before its role exists is lost.
        if (MySingleton<RoleManager>.Instance.HasRole((uint)msg.nTragType, (uint)msg.nTragetID))
        {
            // BasicBuff is built from the buff ID, level and remaining time as sent, with no
            // conversion.
            MySingleton<RoleManager>.Instance.GetRole((uint)msg.nTragType, (uint)msg.nTragetID).BuffAdd(new BasicBuff(msg.nBuffID, msg.nBuffLevel, msg.ulRemain));
        }
        else
        {
            Helper.LogWarning("Not found this role OnBuffAdd.");
        }
    }

    void OnBuffDel(CmdInfo cmd)
    {
        MSGS2C_DELBUFF msg = MySerializer.Deserialize<MSGS2C_DELBUFF>(cmd.body);
        // Removal follows the same lookup rule as adding: if no role matches the pair, only a
        // warning is logged.
        if (MySingleton<RoleManager>.Instance.HasRole((uint)msg.nTragType, (uint)msg.nTragetID))
        {
            MySingleton<RoleManager>.Instance.GetRole((uint)msg.nTragType, (uint)msg.nTragetID).BuffDel(msg.nBuffID);
        }
        else
        {
            Helper.LogWarning("Not found this role OnBuffDel.");
        }
    }

    void OnBuffTimeout(CmdInfo cmd)
    {
        MSGS2C_BUFFTIMEOUT msg = MySerializer.Deserialize<MSGS2C_BUFFTIMEOUT>(cmd.body);
    }
    void OnDuplicateRewardsMsg(CmdInfo cmd)
    {
        MSGS2C_ROOMSTATIS msg = MySerializer.Deserialize<MSGS2C_ROOMSTATIS>(cmd.body);
        // Same header-then-body pattern: msgtype picks the room-statistics sub-handler, and that
        // handler re-reads the body as its own message type.
        switch ((ROOMSTATISTYPE)msg.msgtype)
        {
            case ROOMSTATISTYPE.GET_ALLGOODS:
                {
                    OnShowDuplicateR(cmd);
                }
                break;
            case ROOMSTATISTYPE.SELECT_SUCC:
                {
                    OnshowDuplicateSelect(cmd);
                }
                break;
            case ROOMSTATISTYPE.SHOW_UI:
                {
                    OnShowAllRewards(cmd);
                }
                break;
        }
    }
    void OnShowDuplicateR(CmdInfo cmd)
    {
        MSGS2C_ROOMSTATISINFO msg = MySerializer.Deserialize<MSGS2C_ROOMSTATISINFO>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowDuplicate(msg);
    }
    void OnshowDuplicateSelect(CmdInfo cmd)
    {
        MSGS2C_ROOMSTATISSELECT msg = MySerializer.Deserialize<MSGS2C_ROOMSTATISSELECT>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowDuplicateSelect(msg);
    }
    void OnShowAllRewards(CmdInfo cmd)
    {
        // The full reward list goes straight to ShowAllGoods, with no copy kept on the client.
        MSGS2C_ROOMSTATISS_ALLGOODS msg = MySerializer.Deserialize<MSGS2C_ROOMSTATISS_ALLGOODS>(cmd.body); ;
        UnitySingleton<UIManager>.Instance.ShowAllGoods(msg);
    }


    void OnTalk(CmdInfo info)
    {
        MSGS2C_NEWCHAT msg = MySerializer.Deserialize<MSGS2C_NEWCHAT>(info.body);
        UnitySingleton<UIManager>.Instance.OnChat(msg);
        // Every chat message goes to the UI. Only nType 4 also plays a forced sound.
        if (msg.nType == 4)
        {
            UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound506", false);
        }
    }

    void OnRankMessage(CmdInfo info)
    {
        // Param is cast to byte, so only its low eight bits choose the case. Only value 1 is
        // handled; any other value is dropped.
        byte type = (byte)info.Param;
        switch (type)
        {
            case 1: //获取排行榜信息
                OnRank(info.body);
                break;
        }
    }
    void OnRank(byte[] data)
    {

        RelationUserListCmd cmd = MySerializer.Deserialize<RelationUserListCmd>(data);
        switch ((ERANKLIST)cmd.nType)
        {
            // Public-war rankings are shown like all others, but they also send a request for the
            // previous week's ranking. The reply to that request arrives as a separate message.
            case ERANKLIST.RANK_USER_PUBLICWAR:
                UnitySingleton<UIManager>.Instance.ShowRank(cmd);

                MSGC2S_PUBLICWAR_PREWEEKRANK curserRank = new MSGC2S_PUBLICWAR_PREWEEKRANK();
                // GetGameNet() is used here, while the other send paths in this class use the
                // gameNet field directly.
                GetGameNet().Send(MySerializer.Serialize(curserRank));
                break;
            default:
                UnitySingleton<UIManager>.Instance.ShowRank(cmd);
                break;
        }

    }

    void OnFeedBackMsg(CmdInfo info)
    {
        // As in OnRankMessage, only the low byte of Param is used. Only value 4 is passed on to
        // the feedback handler.
        byte type = (byte)info.Param;
        switch (type)
        {
            case 4:
                OnFeedBack(info.body);
                break;
        }
    }
    void OnFeedBack(byte[] data)
    {
        EventLogSuggestResult result = MySerializer.Deserialize<EventLogSuggestResult>(data);
        UnitySingleton<UIManager>.Instance.SendResult(result);
    }

    public void CheckRoleInfo(uint playerid)
    {
        MSGC2S_PLAYER_INFO info = new MSGC2S_PLAYER_INFO();
        // The player ID is narrowed from uint to int for the request. IDs above int.MaxValue would
        // wrap to negative values.
        info.playerid = (int)playerid;
        // Unlike SendMsg, this call does not check gameNet for null first.
        gameNet.Send(MySerializer.Serialize(info));
    }
    /// <summary>
    /// 表情消息
    /// </summary>
    void OnExpress(CmdInfo cmd)
    {
        MSGS2C_EXPRESS msg = MySerializer.Deserialize<MSGS2C_EXPRESS>(cmd.body);
        switch ((ExpressState)msg.msgtype)
        {
            // The info state goes to the scene manager as the express room type, together with the
            // whole command. Every other state goes to the UI, including STATE_USEGOODS, which has
            // its own case with the same call.
            case ExpressState.STATE_INFO:
                {
                    UnitySingleton<SceneManager>.Instance.SetFightType(SCENETYPE.ROOM_USAGE_EXPRESS, cmd);
                }
                break;
            case ExpressState.STATE_USEGOODS:
                {
                    UnitySingleton<UIManager>.Instance.OnExpress((byte)msg.msgtype, cmd);
                }
                break;
            default:
                {
                    UnitySingleton<UIManager>.Instance.OnExpress((byte)msg.msgtype, cmd);
                }
                break;

        }
    }

    /// <summary>
    /// 角色播放动作
    /// </summary>
    /// <param name="cmd"></param>
    void OnPlayAction(CmdInfo cmd)
    {
        MSGS2C_SHRAPPLAYACTION action = MySerializer.Deserialize<MSGS2C_SHRAPPLAYACTION>(cmd.body);
        // GetRole takes the type and ID pair from the message. If no role matches, the action is
        // ignored without any log.
        Role role = MySingleton<RoleManager>.Instance.GetRole(action.type, action.id);
        if (null != role)
        {
            // Only needLoop equal to 1 means looping. The duration is converted from milliseconds
            // to seconds; for example, 1500 becomes 1.5f.
            role.PlayAction((int)action.nActionID, action.needLoop == 1 ? true : false, (float)action.millisecond / 1000f);
        }
    }

    public void SendMsg<T>() where T : new()
    {
        // For a reference type T, default(T) is null, so a new T() is created. For a value type,
        // default(T) is never null, so its default value is serialized as it is. Either way, a
        // message with default field values is sent.
        T aa = default(T);
        T  cc = (aa == null ? new T() : aa);
        // When gameNet is null, nothing is sent and no error is raised.
        if(gameNet != null)
            gameNet.Send(MySerializer.Serialize(cc));
    }

    public void SendMsg<T>(T t) where T : new()
    {
        // Serializes the caller's own instance. As above, nothing is sent while gameNet is null.
        if(gameNet != null)
            gameNet.Send(MySerializer.Serialize(t));
    }
    /// <summary>
    /// 系统设置
    /// </summary>
    /// <param name="info"></param>
    void OnSetting(CmdInfo info)
    {
        MSGS2C_SYSSETTING msg = MySerializer.Deserialize<MSGS2C_SYSSETTING>(info.body);
        switch ((ESYSSETTINGTYPE)msg.msgtype)
        {
            case ESYSSETTINGTYPE.TYPE_ESCAPE:
                {
                    // The body is read a second time as the escape-setting message to get
                    // nLeftsysEscapeTime. Any other setting type is read and then ignored.
                    MSGS2C_SYSSETTING_ESCAPE setInfo = MySerializer.Deserialize<MSGS2C_SYSSETTING_ESCAPE>(info.body);
                    LocalSetting.SysSetting.lastSettingTime = setInfo.nLeftsysEscapeTime;
                }
                break;
        }

    }
    /// <summary>
    /// 组队副本
    /// </summary>
    /// <param name="info"></param>
    void OnTeamRoom(CmdInfo info)
    {
        // Outside the main scene, the message is handed to SetTempMsg and the handler returns. No
        // tip, match state or UI change happens on this path.
        if (!UnitySingleton<UIManager>.Instance.IsMainScene)
        {
            UnitySingleton<NetManager>.Instance.SetTempMsg(info);
            return;
        }
        MSGS2C_MATCHROOM msg = MySerializer.Deserialize<MSGS2C_MATCHROOM>(info.body);
        // The match tip is shown for every msgtype before the switch, including types that no case
        // below handles.
        UnitySingleton<UIManager>.Instance.ShowMatchTip(msg.msgtype, info);
        switch ((ESHOW_MATCH_MSG)msg.msgtype)
        {
            case ESHOW_MATCH_MSG.SHOW_TEAM_MEMBERS:
                UpdateRoomTeamMember(info);
                break;
            case ESHOW_MATCH_MSG.SHOW_ENTER_CHECK:
                UpdateEnterCheck(info);
                break;
            case ESHOW_MATCH_MSG.SHOW_MATCH_TIME:
                UpdateMatchTime(info);
                break;

            case ESHOW_MATCH_MSG.SHOW_MATCH_END:
                MatchEnd(info);
                break;
            case ESHOW_MATCH_MSG.SHOW_ROOM_SYS:
                RoomSystem(info);
                break;
        }
    }


    /// <summary>
    /// 显示副本第二个提示
    /// </summary>
    /// <param name="cmd"></param>
    void RoomSystem(CmdInfo cmd)
    {
        MSGS2C_MATCHROOM_CREATENOTIFY msg = MySerializer.Deserialize<MSGS2C_MATCHROOM_CREATENOTIFY>(cmd.body);
        UnitySingleton<UIManager>.Instance.RoomSysMsg(msg.szName, msg.index, msg.matchindex);
    }

    /// <summary>
    /// 组队倒计时
    /// </summary>
    /// <param name="cmd"></param>

    void UpdateEnterCheck(CmdInfo cmd)
    {
        MSGS2C_MATCHROOM_UPDATEENTERCHECK msg = MySerializer.Deserialize<MSGS2C_MATCHROOM_UPDATEENTERCHECK>(cmd.body);
        // matchState is shared by these handlers: 1 after the enter check, 2 once match timing
        // syncs, and 0 when the match ends.
        UnitySingleton<DataManager>.Instance.matchState = 1;
        UnitySingleton<UIManager>.Instance.SetMateState(false);
        UnitySingleton<UIManager>.Instance.UpdateEnterCheck(msg);
        // The order matters: the mate state is cleared, then the check data is applied, then
        // HideEnterCheck(1) runs last, after UpdateEnterCheck has used the new data.
        UnitySingleton<UIManager>.Instance.HideEnterCheck(1);
    }
    /// <summary>
    /// 副本开始后入场倒计时
    /// </summary>
    /// <param name="cmd"></param>
    void UpdateMatchTime(CmdInfo cmd)
    {
        MSGS2C_SYNCMATCHINFO msg = MySerializer.Deserialize<MSGS2C_SYNCMATCHINFO>(cmd.body);
        UnitySingleton<DataManager>.Instance.matchState = 2;

        UnitySingleton<UIManager>.Instance.SetMateState(true);
        // The synced timing is stored in DataManager before ShowMatchInfo runs, so the match info
        // display reads the new values.
        UnitySingleton<DataManager>.Instance.UpdateMatchTime(msg);
        UnitySingleton<UIManager>.Instance.ShowMatchInfo();

    }

    /// <summary>
    /// 结束组队副本
    /// </summary>
    /// <param name="cmd"></param>
    void MatchEnd(CmdInfo cmd)
    {
        MSGS2C_ENDMATCHROOM msg = MySerializer.Deserialize<MSGS2C_ENDMATCHROOM>(cmd.body);
        // Ending a match resets matchState to 0, hides all match UI and clears the stored match
        // time. The message body is read but none of its fields are used.
        UnitySingleton<DataManager>.Instance.matchState = 0;
        UnitySingleton<UIManager>.Instance.SetMateState(false);
        UnitySingleton<UIManager>.Instance.HideMatchAllUI();
        UnitySingleton<DataManager>.Instance.ClearMatchTime();
    }

    //活跃与成就
    void OnAchievement(CmdInfo info)
    {
        MSGS2C_ACHIEVEMENT msg = MySerializer.Deserialize<MSGS2C_ACHIEVEMENT>(info.body);
        // Achievement and vitality updates share one message family. msgtype picks the
        // sub-handler, which re-reads the body as its own type.
        switch ((ECHIEVEMSGTYPE)msg.msgtype)
        {
            case ECHIEVEMSGTYPE.ENU_UPDATE_ACHIEVEMENT_REACH://成就完成
                OnAchievementReach(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_ACHIEVEMENT_REWARD://奖励领取完成
                OnAchievementReward(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_ACHIEVEMENT_CDKEY://cdKEY
                OnAchievementCDkey(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_VITALITY_REACH://单个成就完成
                OnVitalityReach(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_VITALITY_STAGE_REACH://地图进度完成
                OnVitalityMapReach(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_VITALITY_REWARD://单个成就奖励
                OnViSucReward(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_VITALITY_STAGE_REWARD://阶段奖励
                OnViStageSucReward(info);
                break;
            case ECHIEVEMSGTYPE.ENU_UPDATE_VITALITY_CLEAR:   //清除数据
                OnClearActive(info);
                break;
        }
    }
    /// <summary>
    /// 成就完成
    /// </summary>
    /// <param name="info"></param>
    void OnAchievementReach(CmdInfo info)
    {
        MSGS2C_ACHIEVEMENT_REACH msg = MySerializer.Deserialize<MSGS2C_ACHIEVEMENT_REACH>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateAchievementReach(msg);
    }
    /// <summary>
    /// 奖励领取成功
    /// </summary>
    /// <param name="info"></param>
    void OnAchievementReward(CmdInfo info)
    {
        MSGS2C_ACHIEVEMENT_REWARD msg = MySerializer.Deserialize<MSGS2C_ACHIEVEMENT_REWARD>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateAchievementReward(msg);
    }

    /// <summary>
    /// 成就cd
    /// </summary>
    /// <param name="info"></param>
    void OnAchievementCDkey(CmdInfo info)
    {
        MSGS2C_ACHIEVEMENT_CDKEY msg = MySerializer.Deserialize<MSGS2C_ACHIEVEMENT_CDKEY>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateAchievementCDkey(msg);
    }

    /// <summary>
    ///活跃单个成就完成
    /// </summary>
    void OnVitalityReach(CmdInfo info)
    {
        MSGS2C_VITALITY_REACH msg = MySerializer.Deserialize<MSGS2C_VITALITY_REACH>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateActiveReach(msg.nAchieveID);
        // The popup text comes from a chain of lookups: the vitality config entry for nAchieveID
        // gives a string ID, and GetString turns that into the displayed text. ShowReach receives
        // the value 1 along with this text.
        UnitySingleton<UIManager>.Instance.ShowReach(1, UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.GetActives(msg.nAchieveID).srtingID));
        // The reward badge count is refreshed after the main player's state has been updated.
        UnitySingleton<UIManager>.Instance.ShowRewardNum();
    }
    /// <summary>
    /// 活跃地图进度完成
    /// </summary>
    void OnVitalityMapReach(CmdInfo info)
    {
        MSGS2C_VITALITY_STAGE_REACH msg = MySerializer.Deserialize<MSGS2C_VITALITY_STAGE_REACH>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateActiveStageReach(msg.nStageID);
        UnitySingleton<UIManager>.Instance.ShowRewardNum();
    }

    /// <summary>
    /// 活跃单个成就奖励
    /// </summary>
    void OnViSucReward(CmdInfo info)
    {
        MSGS2C_VITALITY_REWARD msg = MySerializer.Deserialize<MSGS2C_VITALITY_REWARD>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateActiveReward(msg.nAchieveID);
    }

    /// <summary>
    /// 活跃地图阶段奖励
    /// </summary>
    void OnViStageSucReward(CmdInfo info)
    {
        MSGS2C_VITALITY_STAGE_REWARD msg = MySerializer.Deserialize<MSGS2C_VITALITY_STAGE_REWARD>(info.body);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpdateActiveStageReward(msg.nStageID);
        // The active-step display refreshes only after the stage reward has been recorded.
        UnitySingleton<UIManager>.Instance.UpdateActiveStep();
    }

    /// <summary>
    /// 活跃清除数据
    /// </summary>
    /// <param name="info"></param>
    void OnClearActive(CmdInfo info)
    {
        // Both the single-entry list and the stage map are emptied. The message body is not read.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives.Clear();
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActivesMap.Clear();
    }

    void OnPayLock(CmdInfo cmd)
    {
        MSGS2C_MISC_RECHARGELOCKSTATE info = MySerializer.Deserialize<MSGS2C_MISC_RECHARGELOCKSTATE>(cmd.body);
        // Payment is allowed only when state is 0; any other value blocks it.
        KAKAOIAPManager.SetCanPay(info.state == 0);
    }
    /// <summary>
    /// 商战
    /// </summary>
    /// <param name="cmd"></param>
    void OnTradeWar(CmdInfo cmd)
    {
        MSGS2C_FVF info = MySerializer.Deserialize<MSGS2C_FVF>(cmd.body);
        // Trade-war messages use the same header-then-body dispatch. A msgtype with no case is
        // ignored.
        switch ((ClientTradeWar)info.msgtype)
        {
            case ClientTradeWar.TRADE_WAR_MSGTYPE_QUERY:
                OpenTradeWarMsg(cmd);
                break;
            case ClientTradeWar.TRADE_WAR_MSGTYPE_MEMBERLIST:
                OnTradeWarMember(cmd);
                break;
            case ClientTradeWar.TRADE_WAR_MSGTYPE_UPPEERJOB:
                OnUpdateMemberJob(cmd);
                break;
            case ClientTradeWar.TRADE_WAR_MSGTYPE_WORSHIP:
                OnUpdateWorsh(cmd);
                break;
            case ClientTradeWar.TRADE_WAR_MSG_LEFTTIME:
                GetRoomLifeTime(cmd);
                break;
            case ClientTradeWar.TRADE_WAR_MSGTYPE_WARINFO:  //帮派战信息
                GetNewTradeOccupy(cmd);
                break;
            case ClientTradeWar.TRADE_WAR_MSGTYPE_TIMES:    //连续获得次数
                OnTradeWarCount(cmd);
                break;
        }
    }
    void OnTradeWarCount(CmdInfo cmd)
    {
        MSGS2C_FVF_QUERYCONWINTIMES info = MySerializer.Deserialize<MSGS2C_FVF_QUERYCONWINTIMES>(cmd.body);
        // The win count is narrowed to int and stored on this manager rather than in DataManager.
        TradeWarCount = (int)info.conWinTimes;
    }

    void OpenTradeWarMsg(CmdInfo cmd)
    {
        MSGS2C_FVF_QUERYINFO info = MySerializer.Deserialize<MSGS2C_FVF_QUERYINFO>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowTtradeWar(info);
    }

    void OnTradeWarMember(CmdInfo cmd)
    {
        MSGS2C_FVF_QUERYMEMBERLIST info = MySerializer.Deserialize<MSGS2C_FVF_QUERYMEMBERLIST>(cmd.body);
        // The member table is rebuilt from scratch on each list. Indexer assignment means a
        // repeated playerID keeps its last entry.
        UnitySingleton<DataManager>.Instance.TradeWarMenber.Clear();
        // Loops info.num times, so the list must hold at least that many entries in data.
        for (int i = 0; i < info.num; i++)
        {
            UnitySingleton<DataManager>.Instance.TradeWarMenber[info.data[i].playerID]=info.data[i];
        }
        UnitySingleton<UIManager>.Instance.ShowCityMemberUI(true);
    }

    void OnUpdateMemberJob(CmdInfo cmd)
    {
        MSGS2C_FVF_APPOINT info = MySerializer.Deserialize<MSGS2C_FVF_APPOINT>(cmd.body);
        // Only members already in the table are updated; an unknown playerID is not added. The
        // appoint popup and member list refresh run in both cases.
        if (UnitySingleton<DataManager>.Instance.TradeWarMenber.ContainsKey(info.MemberInfo.playerID))
        {
            UnitySingleton<DataManager>.Instance.TradeWarMenber[info.MemberInfo.playerID] = info.MemberInfo;
        }
        UnitySingleton<UIManager>.Instance.AppointSuccess(info.MemberInfo);
        UnitySingleton<UIManager>.Instance.UpdateTradeMember();
        
    }
    void OnUpdateWorsh(CmdInfo cmd)
    {
        MSGS2C_FVF_WORSHIP info = MySerializer.Deserialize<MSGS2C_FVF_WORSHIP>(cmd.body);
        UnitySingleton<UIManager>.Instance.UpdateWorsh(info.worshipNum);
    }

    void GetRoomLifeTime(CmdInfo cmd)
    {
        MSGS2C_FVF_LEFTTIME info = MySerializer.Deserialize<MSGS2C_FVF_LEFTTIME>(cmd.body);
        // A non-zero leftTime is treated as an end time in seconds. ServerTime is cast to long and
        // divided by 1000 to get seconds, and the difference is passed on. For example, leftTime
        // 1000600 with ServerTime 1000000000 ms gives 600. A zero leftTime passes 0 directly.
        if (info.leftTime != 0)
        {
            UnitySingleton<UIManager>.Instance.TradeWarLifeTime(info.leftTime - (long)UnitySingleton<GameApp>.Instance.ServerTime / 1000);
        }
        else
        {
            UnitySingleton<UIManager>.Instance.TradeWarLifeTime(0);
        }
    }

    void GetNewTradeOccupy(CmdInfo cmd)
    {
        MSGS2C_FVF_FAMILYOCCUPY info = MySerializer.Deserialize<MSGS2C_FVF_FAMILYOCCUPY>(cmd.body);
        UnitySingleton<UIManager>.Instance.GetNewTradeOccupy(info);
    }

    //宠物
    void OnPetMsg(CmdInfo cmd)
    {
        MSGS2C_NEWPET msg = MySerializer.Deserialize<MSGS2C_NEWPET>(cmd.body);
        // PET_MSGTYPE is compared both with literal numbers and with EPETMSGTYPE values. Each case
        // re-reads the body as its own pet message type.
        switch (msg.PET_MSGTYPE)
        {
            case 1://增加宠物
                {
                    MSGS2C_NEWPETADD addMsg = MySerializer.Deserialize<MSGS2C_NEWPETADD>(cmd.body);
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AddPet(addMsg.data);
                    // The package-full tip is shown only when the pet package is full after the
                    // pet is added.
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegIsFull((int)ECommonPackageType.COMMON_PACKET_TYPE_PET))
                    {
                        UnitySingleton<UIManager>.Instance.ShowPackageTips(true, 2);
                    }
                }
                break;
            case 2://删除宠物
                {
                    MSGS2C_NEWPETDEL delMsg = MySerializer.Deserialize<MSGS2C_NEWPETDEL>(cmd.body);
                    // The pet's skill info is removed before the existence check, so it is dropped
                    // even when no pet data is found.
                    UnitySingleton<DataManager>.Instance.DelOnePetSkillInfo(delMsg.nPetID);
                    // petData is fetched before DeletPet, so ChangePetNum still receives the
                    // removed pet's data.
                    PetData petData = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(delMsg.nPetID);
                    if (petData != null)
                    {
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeletPet(delMsg.nPetID);
                        UnitySingleton<UIManager>.Instance.GetUIPapkage().ChangePetNum(petData, (int)ECommonPackageType.COMMON_PACKET_TYPE_PET);
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegIsFull((int)ECommonPackageType.COMMON_PACKET_TYPE_PET))
                        {
                            UnitySingleton<UIManager>.Instance.ShowPackageTips(false, 2);
                        }
                    }
                    else
                    {
                        Helper.LogError("删除宠物出错--------");
                    }
                }
                break;
            case 5://显示他人宠物数据
                {
                    ShowPetMsg(cmd);
                }
                break;
            case 7://更新宠物个人数据
                {
                    MSGS2C_UPDATEPETALL addMsg = MySerializer.Deserialize<MSGS2C_UPDATEPETALL>(cmd.body);
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ReshPet(addMsg.data);
                }
                break;
            case 6:
                {
                    MSGS2C_UPDATEPETPRO petPro = MySerializer.Deserialize<MSGS2C_UPDATEPETPRO>(cmd.body);
                    // The whole parsed message is stored as it is in CurPetSquadProMsg and
                    // replaces the previous one.
                    UnitySingleton<DataManager>.Instance.CurPetSquadProMsg = petPro;
                }
                break;
            case 9:
                {
                    MSGS2C_PETEXPAND openPetLock = MySerializer.Deserialize<MSGS2C_PETEXPAND>(cmd.body);
                    // The box lock display updates before petCurPackageNum is set to the new
                    // maximum.
                    UnitySingleton<UIManager>.Instance.GetUIPapkage().UpPetBoxLock();
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum = openPetLock.nMaxPetNum;
                }
                break;
            case (int)EPETMSGTYPE.ENU_RECALC_SKILL:  //资质转换
                UpdatePetSkill(cmd);
                break;
            case (int)EPETMSGTYPE.ENU_NEW_RESET_SKILL:  //替换全部资质
                UpdatePetAllSkill(cmd);
                break;
            case (int)EPETMSGTYPE.ENU_PRE_RESET_SKILL:  //刷新技能前
                PetSkillRefresh(cmd);
                break;
            case (int)EPETMSGTYPE.ENU_DEVOUR://吞噬
                MSGS2C_DEVOURRESULT result = MySerializer.Deserialize<MSGS2C_DEVOURRESULT>(cmd.body);
                UnitySingleton<UIManager>.Instance.GetUIPet().GetAddEngery(result.nChangeValue);
                // The same nChangeValue is passed to the pet UI and also written to CurEngery.
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery = result.nChangeValue;
                break;
            case (int)EPETMSGTYPE.ENU_PET_FORMATION:  //队列多属性
                MSGS2C_USERFORMATIONPRO introProMsg = MySerializer.Deserialize<MSGS2C_USERFORMATIONPRO>(cmd.body);
                UnitySingleton<UIManager>.Instance.GetSquadProMsg(introProMsg);
                break;

        }
        // After the switch, every pet message reaches the pet UI while it exists, including types
        // that no case handles.
        if (UnitySingleton<UIManager>.Instance.GetUIPet() != null)
        {
            UnitySingleton<UIManager>.Instance.GetUIPet().SendPetMsg(cmd);
        }
    }

    void PetSkillRefresh(CmdInfo cmd)
    {
        MSGS2C_SKILLRECASTPRE refresh = MySerializer.Deserialize<MSGS2C_SKILLRECASTPRE>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowRefreshSkill(refresh);
    }

    void UpdatePetAllSkill(CmdInfo cmd)
    {
        MSGS2C_NEWPETREFRESH skill = MySerializer.Deserialize<MSGS2C_NEWPETREFRESH>(cmd.body);
        UnitySingleton<DataManager>.Instance.UpdatePetAllSkill(skill);
    }

    void UpdatePetSkill(CmdInfo cmd)
    {
        MSGS2C_SKILLRECAST skill = MySerializer.Deserialize<MSGS2C_SKILLRECAST>(cmd.body);
        UnitySingleton<DataManager>.Instance.UpdatePetSkill(skill);
        UnitySingleton<UIManager>.Instance.ShowPetSkill(skill.nPetID, false);
    }
    void ShowPetMsg(CmdInfo cmd)
    {
        MSGS2C_SHOWNEWPET msg = MySerializer.Deserialize<MSGS2C_SHOWNEWPET>(cmd.body);
        // Another player's pet display updates only when that player already exists on the client;
        // otherwise the message is dropped.
        if (UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID) != null)
        {
            UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nPlayerID).UpdatePetShow(msg);
        }
    }
}
