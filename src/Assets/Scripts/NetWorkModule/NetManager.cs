/*
 * Handles server-to-client quest, backpack, NPC-talk and level-arena messages, and drives the
 * login and game-server connection sequences. Each handler decodes `cmd.body` into a typed message
 * with `MySerializer`. It then updates the quest, player, goods or data singletons before
 * refreshing the UI. The backpack and arena messages are umbrellas: they read `msgtype` and pass
 * the same `cmd` to a sub-handler, which decodes the body again as its own type. The login
 * coroutines start a connection and poll `IsConnecting` once per frame. Once connected, they
 * select the first key and send a version check without CRC. They also save the endpoint or
 * credentials in `reIp`/`reSport` and `reName`/`rePassword`/`reType` for the reconnect paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{
    /// <summary>
    /// Writes the failed state straight onto the quest found by quest and group ID. The lookup
    /// result is dereferenced without a check, so the quest must already be registered in
    /// QuestManager.
    /// </summary>
    private void OnQusetFailed(CmdInfo cmd)
    {
        MSGS2C_QUESTFAILED msgs = MySerializer.Deserialize<MSGS2C_QUESTFAILED>(cmd.body);
        UnitySingleton<QuestManager>.Instance.GetQuestByID(msgs.nQuestID, msgs.nGroupID).mQuestState = EQuestState.QUEST_STATE_FAILED;
    }

    private void OnQuestAddGroup(CmdInfo cmd)
    {
        MSGS2C_QUESTADDGROUP msgs = MySerializer.Deserialize<MSGS2C_QUESTADDGROUP>(cmd.body);
        // The new group starts with an empty quest dictionary. Quests are added to it later by
        // group ID, and `m_nTotalSubCount` records how many the server says the group holds.
        QuestGroup group = new QuestGroup();
        group.m_mQuests = new Dictionary<int, Quest>();
        group.m_nGroupID = msgs.nGroupID;
        group.m_strGroupName = msgs.szGroupName;
        group.m_nQuestStartTime = msgs.startTime;
        group.m_nTotalSubCount = msgs.nSubQuestCount;
        UnitySingleton<QuestManager>.Instance.AddGroup(group);
    }

    private void OnQuestComplete(CmdInfo cmd)
    {
        // The quest is completed in QuestManager before the FinishTask guide trigger fires, so
        // guide logic sees the updated quest state.
        MSGS2C_QUESTCOMPLETE msgs = MySerializer.Deserialize<MSGS2C_QUESTCOMPLETE>(cmd.body);
        UnitySingleton<QuestManager>.Instance.QuestComplete(msgs.nQuestID, msgs.nGroupID);
        UnitySingleton<UIManager>.Instance.OnGuide(GuideTriggerType.FinishTask, msgs.nGroupID, msgs.nQuestID);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(7);
        // Short-circuit order: the charge guide is shown only when the flag is set, a charge
        // message exists, and `GetQuestLog(7, 2)` finds a log entry. If any of the three fails,
        // nothing is shown.
        if ((UnitySingleton<UIManager>.Instance.bShowChargeGuide && (UnitySingleton<UIManager>.Instance.ChargeMsg != null)) && (UnitySingleton<QuestManager>.Instance.GetQuestLog(7, 2) != null))
        {
            UnitySingleton<UIManager>.Instance.BShowUI();
        }
    }

    private void OnAddQuset(CmdInfo cmd)
    {
        MSGS2C_QUESTADD msgs = MySerializer.Deserialize<MSGS2C_QUESTADD>(cmd.body);
        UnitySingleton<SoundManager>.Instance.PlaySound("p_sound800", false);
        int QusetId = 0;
        // `AddQuest` returns the new quest's ID through the out parameter. That ID, not a message
        // field, is what the AcceptTask guide trigger receives, so this call must come before
        // `OnGuide`.
        UnitySingleton<QuestManager>.Instance.AddQuest(msgs.data, msgs.nGroupID, out QusetId);
        UnitySingleton<UIManager>.Instance.ShowQuestAccept();
        UnitySingleton<UIManager>.Instance.OnGuide(GuideTriggerType.AcceptTask, msgs.nGroupID, QusetId);
    }

    private void OnNPCTalk(CmdInfo cmd)
    {
        MSGS2C_OPENNEWTALKBOX msgs = MySerializer.Deserialize<MSGS2C_OPENNEWTALKBOX>(cmd.body);
        // Style 1 opens the NPC talk box. Style 2 closes the main UI first and then opens the
        // scripted talk. Any other style is ignored.
        if (msgs.ucStyle == 1)
        {
            UnitySingleton<UIManager>.Instance.ShowNewNpcTalk(msgs);
        }
        else if (msgs.ucStyle == 2)
        {
            UnitySingleton<UIManager>.Instance.CloseUIMain();
            UnitySingleton<UIManager>.Instance.ShowNewScriptTalk(msgs);
        }
        msgs = null;
    }

    private void OnDetail(CmdInfo cmd)
    {
        MSGS2C_QUESTDETAIL msgs = MySerializer.Deserialize<MSGS2C_QUESTDETAIL>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowTalkDetail(msgs);
        // The message's `_state` is cast directly to `GuideTriggerType`, so the server's state
        // values must line up with that enum's values.
        UnitySingleton<UIManager>.Instance.OnGuide((GuideTriggerType) msgs._state, (int) msgs.groupID, (int) msgs.questID);
        msgs = null;
    }

    private void OnPackeg(CmdInfo cmd)
    {
        // The body is decoded here only to read `msgtype`. `StorageMsg` receives the raw command
        // for every subtype, including values with no case below (7, 8, 11, 13 and others), which
        // get no further handling.
        MSGS2C_BACKPACK msgs = MySerializer.Deserialize<MSGS2C_BACKPACK>(cmd.body);
        UnitySingleton<UIManager>.Instance.StorageMsg(cmd);
        switch (msgs.msgtype)
        {
            case 1:
                OnAddGoods(cmd);
                break;

            case 2:
                OnEquip(cmd);
                break;

            case 3:
                OnUnEuqip(cmd);
                break;

            case 4:
                OnNumChange(cmd);
                break;

            case 5:
                OnDeleteGoods(cmd);
                break;

            case 6:
                OnPickUp(cmd);
                break;

            case 9:
                OnUpSize(cmd);
                break;

            case 10:
                OnUpTime(cmd);
                break;

            case 12:
                OpenTheDepot(cmd);
                break;
                
            case 14:
                OpenDemple(cmd);
                break;
        }
    }

    private void OpenDemple(CmdInfo cmd)
    {
        MSGS2C_OPEN_REWARDPACKET msgs = MySerializer.Deserialize<MSGS2C_OPEN_REWARDPACKET>(cmd.body);
        // The reward packet contents are decoded into DataManager's temporary storage before the
        // temple pack UI opens, so the UI shows the freshly received items.
        UnitySingleton<DataManager>.Instance.DeserializeTemStorage(msgs.data);
        UnitySingleton<UIManager>.Instance.ShowTemplePack(cmd);
    }

    private void OpenTheDepot(CmdInfo cmd)
    {
        MSGS2C_OPEN_DEPOT msgs = MySerializer.Deserialize<MSGS2C_OPEN_DEPOT>(cmd.body);
        // The depot contents are loaded into DataManager before the depot interface opens, so the
        // interface reads current data.
        UnitySingleton<DataManager>.Instance.DeserializeStorage(msgs.data);
        UnitySingleton<UIManager>.Instance.OpenUI(INTERFACE_TYPE.INTERFACE_TYPE_DEPOT);
    }

    private void OnUpSize(CmdInfo cmd)
    {
        MSGS2C_CONTAINER_SIZE msgs = MySerializer.Deserialize<MSGS2C_CONTAINER_SIZE>(cmd.body);
        // Only container type 1 is handled; other types are ignored. The +1 turns the highest slot
        // index into a slot count: `nMaxPosIndex` 39 gives 40 usable slots. The unlock timer is
        // reset to 0 because the expansion has finished.
        if (msgs.nType == 1)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime = 0;
            UnitySingleton<UIManager>.Instance.GetUIPapkage().UpBoxLock(1, msgs.nMaxPosIndex + 1);
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem = msgs.nMaxPosIndex + 1;
        }
    }

    private void OnUpTime(CmdInfo cmd)
    {
        MSGS2C_CONTAINER_UNLOCKING msgs = MySerializer.Deserialize<MSGS2C_CONTAINER_UNLOCKING>(cmd.body);
        // Starts an unlock countdown for container type 1. The end time is stored on the main
        // player, and slot `nPosIndex` is marked with lock mode 2. `OnUpSize` uses mode 1 with a
        // slot count instead.
        if (msgs.nType == 1)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime = msgs.nEndTime;
            UnitySingleton<UIManager>.Instance.GetUIPapkage().UpBoxLock(2, msgs.nPosIndex);
        }
    }

    private void OnPickUp(CmdInfo cmd)
    {
        // Pickups of drops that are not known locally are ignored entirely.
        MSGS2C_PICKUP msgs = MySerializer.Deserialize<MSGS2C_PICKUP>(cmd.body);
        DropGoods goods = UnitySingleton<GoodsManager>.Instance.GetDropGoods(msgs.nGoodID);
        if (goods != null)
        {
            string addGood = string.Empty;
            // If the target backpack slot already holds goods, the pickup becomes an amount change
            // on that stack. Otherwise, the Goods carried by the drop are placed into the slot
            // with the server's amount.
            Goods templist = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods((int) msgs.nPosIndexInBackPack);
            if (templist != null)
            {
                addGood = templist.OrgName;
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeGoodsNum(templist.ID, (int) msgs.nAmount);
            }
            else
            {
                templist = goods.GetGoods();
                if (templist != null)
                {
                    addGood = templist.OrgName;
                    templist.PackegPos = (int) msgs.nPosIndexInBackPack;
                    templist.Amount = (int) msgs.nAmount;
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AddPackegGoods(templist);
                }
                templist = null;
            }
            // In both branches, the drop is removed from GoodsManager's registry and its scene
            // object is destroyed, so it cannot be picked up twice on the client.
            UnitySingleton<GoodsManager>.Instance.DeleteDropGoods(msgs.nGoodID);
            templist = null;
            goods.DestoryDrop();
        }
        goods = null;
    }

    private void OnAddGoods(CmdInfo cmd)
    {
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("p_sound803", false);
        MSGS2C_ADDGOOD msgs = MySerializer.Deserialize<MSGS2C_ADDGOOD>(cmd.body);
        // The new item's slot comes from `girdIndex`, and its remaining fields come from the
        // nested serialized `data` read by `SetBaseInfo`. The item is added to the backpack before
        // the template lookup by `OrgName`.
        Goods pack = new Goods();
        pack.PackegPos = msgs.girdIndex;
        BinarySerializer seria = new BinarySerializer(msgs.data);
        pack.SetBaseInfo(seria);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AddPackegGoods(pack);
        GoodsData goodsData = UnitySingleton<GoodsManager>.Instance.GetGoods(pack.OrgName);
        if (goodsData != null)
        {
            UnitySingleton<UIManager>.Instance.CreatFlyGoods(goodsData.IconName, UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsData.Quality));
            // These three template indexes skip the "better equipment" comparison and go straight
            // to an automatic equip request.
            if (((goodsData.GoodIndex == 0x2af8) || (goodsData.GoodIndex == 0x32c8)) || (goodsData.GoodIndex == 0x3a98))
            {
                // The equip request is sent only when equipment slot 10 is empty, so an item
                // already in that slot is never replaced automatically. The request carries the
                // new item's ID and backpack position.
                if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PlayerEquipment.ContainsKey(10))
                {
                    MSGC2S_EQUIP meq = new MSGC2S_EQUIP();
                    meq.nGoodID = (int) pack.ID;
                    meq.nBackPackPosIndex = pack.PackegPos;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(meq));
                }
            }
            else if ((goodsData.Type == 2) && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BetterGoods(pack))
            {
                UnitySingleton<UIManager>.Instance.BetterEquipTips(pack);
            }
        }
        // The same name comparison appears in `OnNumChange` and `OnDeleteGoods`. All three refresh
        // the draw and mail counters, so those displays follow every change to that item.
        if (pack.OrgName.Equals("圣殿令牌"))
        {
            UnitySingleton<UIManager>.Instance.ShowDrawNum();
            UnitySingleton<UIManager>.Instance.ShowEmailNewNum();
        }
        goodsData = null;
        pack = null;
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(3);
        // The full-backpack tip is raised with container 1 here. `OnDeleteGoods` lowers it with
        // the same argument once space frees up.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegIsFull(1))
        {
            UnitySingleton<UIManager>.Instance.ShowPackageTips(true, 1);
        }
    }

    private void OnEquip(CmdInfo cmd)
    {
        MSGS2C_EQUIP msgs = MySerializer.Deserialize<MSGS2C_EQUIP>(cmd.body);
        // Only statuses 1 and 2 change equipment. Any other status leaves equipment unchanged but
        // still runs `UpFountion(3)`.
        if ((msgs.nStatus == 1) || (msgs.nStatus == 2))
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeEquipment(msgs);
        }
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(3);
    }

    private void OnUnEuqip(CmdInfo cmd)
    {
        MSGS2C_UNEQUIP msgs = MySerializer.Deserialize<MSGS2C_UNEQUIP>(cmd.body);
        // Status 1 removes the equipment. Any other status only logs an error with the item ID.
        if (msgs.nStatus == 1)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnEquip(msgs);
        }
        else
        {
            Helper.LogError("卸载装备出错 " + msgs.nID);
        }
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(3);
    }

    private void OnNumChange(CmdInfo cmd)
    {
        MSGS2C_AMOUNTCHANGED msgs = MySerializer.Deserialize<MSGS2C_AMOUNTCHANGED>(cmd.body);
        // `nContainerType` is cast to `PLAYER_EXTEND_ID`. Containers other than the backpack and
        // quest packet only trigger the final `UpFountion(3)`.
        switch (((PLAYER_EXTEND_ID) msgs.nContainerType))
        {
            case PLAYER_EXTEND_ID.PEI_PACKET:
            {
                // The item is read before `ChangeGoodsNum` runs, so `Amount` below is still the
                // old amount.
                Goods tempGoods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(msgs.nID);
                GoodsData goodsData = null;
                // The fly-icon animation plays only on an increase that the server has not
                // suppressed with `ucNotShow`. For example, 3 → 5 animates but 5 → 3 does not.
                if (((tempGoods != null) && (tempGoods.Amount < (int) msgs.nAmount)) && (msgs.ucNotShow == 0))
                {
                    goodsData = UnitySingleton<GoodsManager>.Instance.GetGoods(tempGoods.OrgName);
                    if (goodsData != null)
                    {
                        UnitySingleton<UIManager>.Instance.CreatFlyGoods(goodsData.IconName, UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsData.Quality));
                    }
                }
                if ((goodsData == null) && (tempGoods != null))
                {
                    goodsData = UnitySingleton<GoodsManager>.Instance.GetGoods(tempGoods.OrgName);
                }
                // Runs even when the item was not found locally; the call receives the raw ID and
                // new amount.
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeGoodsNum(msgs.nID, (int) msgs.nAmount);
                if ((tempGoods != null) && tempGoods.OrgName.Equals("圣殿令牌"))
                {
                    UnitySingleton<UIManager>.Instance.ShowDrawNum();
                    UnitySingleton<UIManager>.Instance.ShowEmailNewNum();
                }
                tempGoods = null;
                break;
            }
            case PLAYER_EXTEND_ID.PEI_QUESTPACKET:
                // Quest-packet counts are kept in DataManager's temporary storage, not in the
                // player's backpack.
                UnitySingleton<DataManager>.Instance.ChangeTemGoodsCount(msgs.nID, (int) msgs.nAmount);
                break;
        }
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(3);
    }

    private void OnDeleteGoods(CmdInfo cmd)
    {
        MSGS2C_REMOVEGOOD msgs = MySerializer.Deserialize<MSGS2C_REMOVEGOOD>(cmd.body);
        if (msgs.nContainerType == 1)
        {
            // The item is fetched before deletion so its name is still available afterwards for
            // the UI update, the drug-list check and the name comparison.
            Goods temp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(msgs.nID);
            if (temp != null)
            {
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeletePackegGoods(msgs.nID);
                UnitySingleton<UIManager>.Instance.ChangeGoods(temp, 2);
                // Freeing a slot may end the full state, so the full-backpack tip is hidden when
                // there is room again.
                if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegIsFull(1))
                {
                    UnitySingleton<UIManager>.Instance.ShowPackageTips(false, 1);
                }
                GoodsData goodsdate = UnitySingleton<GoodsManager>.Instance.GetGoods(temp.OrgName);
                if (goodsdate.UseType == 3)
                {
                    UnitySingleton<UIManager>.Instance.DeletDrugList();
                }
                if (temp.OrgName.Equals("圣殿令牌"))
                {
                    UnitySingleton<UIManager>.Instance.ShowDrawNum();
                    UnitySingleton<UIManager>.Instance.ShowEmailNewNum();
                }
            }
            else
            {
                Helper.LogError("删除物品出错 " + msgs.nID);
            }
        }
        else if (msgs.nContainerType == 2)
        {
            // Equipment is found by item ID but removed by the template's `EquipType`, so a
            // template lookup is needed first.
            Goods temp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipmentByID(msgs.nID);
            if (temp != null)
            {
                GoodsData goodsdate = UnitySingleton<GoodsManager>.Instance.GetGoods(temp.OrgName);
                if (goodsdate == null)
                {
                    // Returning here also skips the final `UpFountion(3)` at the end of the
                    // method.
                    return;
                }
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeleteEquip(goodsdate.EquipType);
                UnitySingleton<UIManager>.Instance.ChangeGoods(temp, 2);
            }
        }
        else if (msgs.nContainerType == 0x11)
        {
            // For container 0x11, the temple pack UI receives the raw command and reads the
            // removal from it itself.
            UnitySingleton<UIManager>.Instance.ShowTemplePack(cmd);
            if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegIsFull(1))
            {
                UnitySingleton<UIManager>.Instance.ShowPackageTips(false, 1);
            }
        }
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(3);
    }

    private void OnLevelAeena(CmdInfo cmd)
    {
        MSGS2C_LEVELARENA msgs = MySerializer.Deserialize<MSGS2C_LEVELARENA>(cmd.body);
        // Dispatches like `OnPackeg`: each sub-handler decodes the same body again as its own
        // type. Subtypes 3 and 6, and any unlisted value, are ignored.
        switch (msgs.msgtype)
        {
            case 1:
                OnReturnLevelArean(cmd);
                break;

            case 2:
                OnAreanPlayerList(cmd);
                break;

            case 4:
                OnResult(cmd);
                // After the result panel opens, the quick-end control is hidden.
                UnitySingleton<UIManager>.Instance.ShowEndAreanQuick(false);
                break;

            case 5:
                OnClearCD(cmd);
                break;

            case 7:
                OnReward(cmd);
                break;

            case 8:
                OnSkyFloorFight(cmd);
                break;
        }
    }

    public void OnSkyFloorFight(CmdInfo cmd)
    {
        // The raw command goes to SceneManager with the level-arena scene type, which starts the
        // fight scene. `OnAreanFightInfo` does exactly the same.
        UnitySingleton<SceneManager>.Instance.SetFightType(SCENETYPE.ROOM_USAGE_LEVELARENA, cmd);
    }

    private void OnReward(CmdInfo cmd)
    {
        MSGS2C_LEVELARENA_GET_REWARD msgs = MySerializer.Deserialize<MSGS2C_LEVELARENA_GET_REWARD>(cmd.body);
        UnitySingleton<UIManager>.Instance.GetReward(msgs);
    }

    private void OnResult(CmdInfo cmd)
    {
        MSGS2C_LEVELARENA_RESULT msgs = MySerializer.Deserialize<MSGS2C_LEVELARENA_RESULT>(cmd.body);
        UnitySingleton<UIManager>.Instance.OpenAreanResult(msgs);
    }

    private void OnClearCD(CmdInfo cmd)
    {
        MSGS2C_LEVELARENA_CLEAR_CD msgs = MySerializer.Deserialize<MSGS2C_LEVELARENA_CLEAR_CD>(cmd.body);
        // The stored next-challenge time is cleared first, then a confirmation tip is shown using
        // text from DataManager's string table.
        UnitySingleton<UIManager>.Instance.ClearNextTime();
        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100362));
    }

    private void OnReturnLevelArean(CmdInfo cmd)
    {
        MSGS2C_RETURNLARENALIST msgs = MySerializer.Deserialize<MSGS2C_RETURNLARENALIST>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowArean(msgs);
    }

    private void OnAreanPlayerList(CmdInfo cmd)
    {
        MSGS2C_LEVELARENA_PLAYER_LIST msgs = MySerializer.Deserialize<MSGS2C_LEVELARENA_PLAYER_LIST>(cmd.body);
        // Type 2 fills the arena's right-hand list. Every other type fills the sky ranking
        // instead.
        if (msgs.nType == 2)
        {
            UnitySingleton<UIManager>.Instance.InitAreanRight(msgs);
        }
        else
        {
            UnitySingleton<UIManager>.Instance.InitSkyRank(msgs);
        }
    }

    private void OnAreanFightInfo(CmdInfo cmd)
    {
        UnitySingleton<SceneManager>.Instance.SetFightType(SCENETYPE.ROOM_USAGE_LEVELARENA, cmd);
    }

    public IEnumerator Login(string ip, ushort sport)
    {
        // Waits one second before connecting. Afterwards, the host and port text are joined with
        // no separator to form the lookup key; for example, "host" and 7000 give "host7000".
        yield return new WaitForSeconds(1f);
        string _sport = sport.ToString();
        string _iptrans = ip + _sport;
        // The mapped domain and port are used only when an entry exists and the IP-translation
        // switch is off. Otherwise the given host and port are used unchanged.
        if (UnitySingleton<DataManager>.Instance.IptransList.ContainsKey(_iptrans) && (!GameApp.gameShows.IpTransOff))
        {
            this.gameNet.Connect(UnitySingleton<DataManager>.Instance.IptransList[_iptrans].Domain, UnitySingleton<DataManager>.Instance.IptransList[_iptrans].Domainport);
        }
        else
        {
            this.gameNet.Connect(ip, sport);
        }
        // Yielding 0 resumes on the next frame, so the connection state is polled once per frame
        // until the attempt ends.
        while (this.gameNet.IsConnecting)
        {
            yield return 0;
        }
        if (this.gameNet.State == NetState.Connected)
        {
            UserVerifyVerCmd verifyCmd = new UserVerifyVerCmd {
                dwTimestamp = 0,
                version = 20141022
            };
            // The original host and port are saved, not the mapped domain, so anything that reuses
            // them starts from the unmapped endpoint.
            UnitySingleton<NetManager>.Instance.reIp = ip;
            UnitySingleton<NetManager>.Instance.reSport = sport;
            // The gateway key is selected before the first send. The version check then goes out
            // before the password-logon command, which carries the user ID and temporary login ID
            // obtained earlier, not a name or password.
            this.gameNet.SetUseGatewayServerFirstKey();
            this.gameNet.SendNoCRC(MySerializer.Serialize(verifyCmd));
            PasswdLogonUserCmd verifyCmd1 = new PasswdLogonUserCmd();
            verifyCmd1.dwUserID = UnitySingleton<GameApp>.Instance.dwUserId;
            verifyCmd1.loginTempID = UnitySingleton<GameApp>.Instance.loginTempID;
            verifyCmd1.pstrName = "\0";
            verifyCmd1.pstrPassword = "\0";
            this.gameNet.SendNoCRC(MySerializer.Serialize(verifyCmd1));
            this.gameNet.SetHasLogin(true);
        }
        else
        {
            // A failed connection only shows a tip and logs a message; no retry is started here.
            UnitySingleton<UIManager>.Instance.CreateTip(true, 100274);
            Helper.Log("连接失败，请检查网络.");
        }
    }

    public IEnumerator ReConnetToLoginServer()
    {
        // After three seconds, the login-server sequence is restarted with the name, password and
        // type saved by the last `LoginLoginServer` call.
        yield return new WaitForSeconds(3f);
        base.StartCoroutine(LoginLoginServer(this.reName, this.rePassword, this.reType));
    }

    public void ReConnetToGameServer()
    {
        // The server-select request is rebuilt entirely from GameApp's currently chosen account,
        // server type, zone and network type, so those fields must still be set when a reconnect
        // happens.
        SelectServerQuestCmd cmd = new SelectServerQuestCmd {
            accid = UnitySingleton<GameApp>.Instance.Accid,
            gametype = UnitySingleton<GameApp>.Instance.CurChoseServerType,
            zoneid = UnitySingleton<GameApp>.Instance.CurChoseServerId,
            zoneindex = UnitySingleton<GameApp>.Instance.CurChoseMaxServerID,
            nettype = UnitySingleton<GameApp>.Instance.NteType
        };
        this.SendSelectServerQuestCmd(cmd);
        UnitySingleton<UIManager>.Instance.ShowServerWait(true);
    }

    private void reConnetEnterGame()
    {
        // Client data is cleared before the character is re-selected, so stale state from the
        // dropped session is not kept. The character chosen is the main user's ID.
        UnitySingleton<GameApp>.Instance.ReConnetClearData();
        LoginSelectUserCmd selectUserCmd = new LoginSelectUserCmd {
            charNo = UnitySingleton<PlayerManager>.Instance.GetMainUserID()
        };
        this.gameNet.SendNoCRC(MySerializer.Serialize(selectUserCmd));
        UnitySingleton<UIManager>.Instance.ShowServerWait(true);
    }

    /// <summary>
    /// The credentials are stored in GameApp first. Both branches null-terminate the strings (e.g.
    /// "abc" becomes "abc\0") and differ only in command type: platform 0 sends
    /// `UserLoginInLoginCmd`, and any other platform sends the base variant.
    /// </summary>
    public void SendLoginMsg(string userid, string password)
    {
        UnitySingleton<GameApp>.Instance.UserID = userid;
        UnitySingleton<GameApp>.Instance.PassWord = password;
        if (SDKManager.PlatformID == 0)
        {
            UserLoginInLoginCmd cmd = new UserLoginInLoginCmd {
                pstrName = userid + "\0",
                pstrPassword = password + "\0"
            };
            cmd.pstrIP = this.pstrIP;
            cmd.gmaetype = (int)GameApp.GameType;
            loginNet.SendNoCRC(MySerializer.Serialize(cmd));
        }
        else
        {
            UserLoginBaseInLoginCmd cmd = new UserLoginBaseInLoginCmd {
                pstrName = userid + "\0",
                pstrPassword = password + "\0"
            };
            cmd.pstrIP = this.pstrIP;
            cmd.gmaetype = (int)GameApp.GameType;
            this.loginNet.SendNoCRC(MySerializer.Serialize(cmd));
        }
    }

    /// <summary>
    /// Runs in two phases. If the login connection is down, this call only connects and sends the
    /// version check. Credentials are sent only by a call made while the connection is already up.
    /// Name, password and type are saved first for `ReConnetToLoginServer`.
    /// </summary>
    public IEnumerator LoginLoginServer(string name, string password, int type)
    {
        this.reName = name;
        this.rePassword = password;
        this.reType = type;
        if (this.loginNet.State != NetState.Connected)
        {
            UnitySingleton<GameApp>.Instance.NteType = 0;
            // Type 0 picks a random local-network endpoint, and type 1 a random outer-network
            // endpoint. Type 2 uses a fixed endpoint and sets network type 1. Any other type
            // starts no connection.
            if (type == 0)
            {
                ServerNetIP ip = UnitySingleton<GameApp>.Instance.Gameconfigure.LNet.GetRandomLocalNetIP();
                this.loginNet.Connect(ip.Ip, ip.Port);
            }
            else if (type == 1)
            {
                ServerNetIP ip = UnitySingleton<GameApp>.Instance.Gameconfigure.ONet.GetRandomOutNetIP();
                this.loginNet.Connect(ip.Ip, ip.Port);
            }
            else if (type == 2)
            {
                UnitySingleton<GameApp>.Instance.NteType = 1;
                this.loginNet.Connect("192.168.1.239", 6101);
            }
            UnitySingleton<UIManager>.Instance.ShowServerWait(true);
        }
        else
        {
            this.loginNet.SetUseLoginServerFirstKey();
            if (!UnitySingleton<GameApp>.Instance.bFastLogin)
            {
                this.SendLoginMsg(name, password);
            }
            else
            {
                // Fast login sends the 64-byte MAC instead of a name and password, and records the
                // MAC string as the user ID with an empty password.
                stUserQuickLoginInLoginCmd cmd = new stUserQuickLoginInLoginCmd {
                    mac = Helper.GetMac64Bytes()
                };
                UnitySingleton<GameApp>.Instance.UserID = Helper.GetMacStr();
                UnitySingleton<GameApp>.Instance.PassWord = string.Empty;
                this.loginNet.SendNoCRC(MySerializer.Serialize(cmd));
            }
            yield break;
        }
        while (this.loginNet.IsConnecting)
        {
            // In a Unity coroutine, a yielded integer waits one frame, so the 20 has no effect on
            // timing.
            yield return 20;
        }
        if (this.loginNet.State == NetState.Connected)
        {
            if (!UnitySingleton<GameApp>.Instance.bFastLogin)
            {
                UnitySingleton<GameApp>.Instance.UserID = name;
            }
            else
            {
                UnitySingleton<GameApp>.Instance.UserID = Helper.GetMacStr();
            }
            UnitySingleton<GameApp>.Instance.PassWord = password;
            UserVerifyVerCmd verifyCmd = new UserVerifyVerCmd {
                dwTimestamp = 0,
                version = 20141022
            };
            this.loginNet.SetUseLoginServerFirstKey();
            // `bLoginRecv` is set before the version check is sent, so the response is received on
            // the login path. `SetHasLogin` follows the send.
            this.loginNet.bLoginRecv = true;
            this.loginNet.SendNoCRC(MySerializer.Serialize(verifyCmd));
            this.loginNet.SetHasLogin(true);
        }
    }

    public IEnumerator RegAccount(string accID, string passWD, int type)
    {
        // The registration flag and the account details are stored in GameApp before connecting,
        // so later handling can tell a registration apart from a login.
        UnitySingleton<GameApp>.Instance.nowIsReg = true;
        UnitySingleton<GameApp>.Instance.regAcc = accID;
        UnitySingleton<GameApp>.Instance.regPW = passWD;
        // Follows the same two phases as `LoginLoginServer`: the register command is sent only
        // when the connection is already up. Otherwise this call connects and sends just the
        // version check.
        if (this.loginNet.State != NetState.Connected)
        {
            UnitySingleton<GameApp>.Instance.NteType = 0;
            if (type == 0)
            {
                ServerNetIP ip = 
                    UnitySingleton<GameApp>.Instance.Gameconfigure.LNet.GetRandomLocalNetIP();
                this.loginNet.Connect(ip.Ip, ip.Port);
            }
            else if (type == 1)
            {
                ServerNetIP ip = 
                    UnitySingleton<GameApp>.Instance.Gameconfigure.ONet.GetRandomOutNetIP();
                this.loginNet.Connect(ip.Ip, ip.Port);
            }
            else if (type == 2)
            {
                UnitySingleton<GameApp>.Instance.NteType = 0;
                this.loginNet.Connect("192.168.1.239", 0x2329);
            }
            UnitySingleton<UIManager>.Instance.ShowServerWait(true);
        }
        else
        {
            UserLoginRegisterCmd regMsg = new UserLoginRegisterCmd {
                pstrName = accID,
                pstrPassword = passWD
            };
            this.loginNet.SendNoCRC(MySerializer.Serialize(regMsg));
            yield break;
        }
        while (this.loginNet.IsConnecting)
        {
            yield return 20;
        }
        if (this.loginNet.State == NetState.Connected)
        {
            UserVerifyVerCmd verifyCmd = new UserVerifyVerCmd {
                dwTimestamp = 0,
                version = 20141022
            };
            this.loginNet.SetUseLoginServerFirstKey();
            this.loginNet.bLoginRecv = true;
            this.loginNet.SendNoCRC(MySerializer.Serialize(verifyCmd));
            this.loginNet.SetHasLogin(true);
        }
    }

    private void DeserializeData(uint objID, byte[] edata, int objType)
    {
        // The compressed data is LZW-decoded into a fixed buffer of `DECODE_BUFLEN` bytes.
        // `outsize` is not consulted, so later parsing relies on the sizes stored in the data.
        LZW l = new LZW();
        byte[] data = new byte[DECODE_BUFLEN];
        l.SetEncoderData(edata, (uint) edata.Length);
        int outsize = 0;
        l.lzw_decode(data, (uint) DECODE_BUFLEN, out outsize);
        if (objType == 100)
        {
            SerializeBinaryHeader header = MySerializer.Deserialize<SerializeBinaryHeader>(data);
            uint pos = 0;
            uint len = 0;
            uint allmemberType = 0;
            // Player data is a run of members, each an 8-byte header (type, size) followed by
            // `size` bytes. For example, a member of size 12 at pos 0 has its header at 0–7 and
            // payload at 8–19, and the next member starts at 20.
            while (pos < header.size)
            {
                // The sum is computed in `long` so a large `pos` cannot wrap around the `uint`
                // range and slip past the bounds check.
                if (((long) pos + 8L) > header.data.Length)
                {
                    break;
                }
                SerializeBinaryMember meb = MySerializer.Deserialize<SerializeBinaryMember>(header.data, (int) pos, 8);
                len = meb.size;
                allmemberType = meb.type;
                // A member of type 0x3e8 ends the walk before its payload is read.
                if (allmemberType == 0x3e8)
                {
                    break;
                }
                pos += 8;
                // The earlier check guarantees `pos` is at most the array length here, so the
                // subtraction cannot underflow. A payload running past the end stops parsing
                // instead of throwing.
                if (len > ((uint) header.data.Length - pos))
                {
                    break;
                }
                byte[] bData = new byte[len];
                Array.Copy(header.data, (long) pos, bData, 0L, (long) len);
                // Each member's payload is copied into its own array and handed to the player
                // deserializer along with its type.
                this.DeserializePlayerData(objID, meb.type, bData);
                pos += len;
            }
        }
        else if (objType == 300)
        {
            this.DeserializeMonsterData(objID, data);
        }
        // The model is created only after all data has been applied. Object types other than 100
        // and 300 are decoded and then discarded with no model.
        if (objType == 100)
        {
            UnitySingleton<PlayerManager>.Instance.GetPlayer(objID).CreateModel();
        }
        else if (objType == 300)
        {
            UnitySingleton<MonsterManager>.Instance.GetMonster(objID).CreateModel();
        }
    }

    private void OnPlayerData(byte[] body)
    {
        Helper.LogWarning("OnPlayerData.......");
        MSGS2C_PLAYERDATAANSWER msgs = MySerializer.Deserialize<MSGS2C_PLAYERDATAANSWER>(body);
        // Player answers are always decoded as object type 100, keyed by the message's character
        // ID.
        this.DeserializeData(msgs.dwCharID, msgs.data, 100);
    }
}
