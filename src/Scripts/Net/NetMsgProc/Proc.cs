/*
 * Handles server-to-client commands for the family/trade feature, dragon upgrades, refining,
 * equipment making, PK state, item drops and script message boxes. Each top-level handler
 * deserializes the CmdInfo body as a small header message only to read its subtype. It then passes
 * the same cmd to a sub-handler, which deserializes the full body again as its own message type.
 * Sub-handlers update shared state in the DataManager singleton (tradeInfoList, tradeListIndex,
 * MyTradeInfo, MyTradeMenber, auditTrade, myTradeLog) and on PlayerManager's player objects, then
 * call UIManager to refresh the matching screens.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Fm;



public partial class NetManager :UnitySingleton<NetManager>,IManager
{
    #region OnRalation Trade
    /// <summary>
    /// Applies the social sync only to a player that PlayerManager currently returns for _msg.id;
    /// for an unknown id the message is dropped with no further effect.
    /// </summary>
    private void OnRalationTrade(CmdInfo cmd)
    {
        MSGS2C_RELTAION_SYNC _msg = MySerializer.Deserialize<MSGS2C_RELTAION_SYNC>(cmd.body);
        if (UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.id) != null)
        {
            UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.id).SetSocialInfo(_msg);
        }
    }
    #endregion

    #region OnTradeMsg
    /// <summary>
    /// Dispatches on the msgsubtype byte. Each branch receives the original cmd rather than _msg,
    /// so each sub-handler re-reads the whole body as its own type. Subtypes with an empty case
    /// (apply result, leave) or with no case at all are silently ignored.
    /// </summary>
    private void OnTradeMsg(CmdInfo cmd)
    {
        MSGS2C_FAMILY _msg = MySerializer.Deserialize<MSGS2C_FAMILY>(cmd.body);
        switch (_msg.msgsubtype)
        {
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgQueryCreateFamilay:
                OnQuestCreateTrede(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgCreateFamilayResult:
                OnTradeCreateResult(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgQueryFamilyMemberList:
                OnTradeMember(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgUpdateFamilyMemberInfo:
                TradeUpdateMember(cmd);
                break;
            // 家族基本信息
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgQueryFamilyInfo:
                OnTradeBaseInfo(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgDestoryFamilay:
                OnTradeDestroy();
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgInviteToJoinFamilay:
                OnInviteToTrade(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgApplyToJoinFamilayResult:
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgLeavefamily:
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgKick:
                OnTradeDelMember(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgRecommendList:
                OnTradeInfoListMsg(cmd);
                break;

            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgDissolveFamily:
                OnTradeDestroy();
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgGetNewInfo:
                OnTradeDetailInfo(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgGetAppleList:
                OnTradeAuditList(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgDelAppleList:
                OnDelTradeAuditList(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgAddAppleList:
                OnAddTradeAuditList(cmd);
                break;
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgGetlog:
                OnTradeLog(cmd);
                break;
            // The open-family subtype is routed to the invite-list display, not to a family-info
            // handler.
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgOpenFamily:
                OnInviteList(cmd);
                break;
            // A refused join reuses the join-result handler, which writes the returned state into
            // the cached recommend entry.
            case (byte)MSGS2C_FAMILY_SUBMSG.eMsgRefuseJoinFamily:
                OnJoinTradeResult(cmd);
                break;
        }
    }
    #endregion

    #region 应征入伍
    /// <summary>
    /// Stores the server's join state for one family and notifies the UI. A JFS_OPEN state returns
    /// at once, so neither the cache nor UpdateTradeJoinList ever sees it. For any other state the
    /// cached entry is updated first, then the UI is told.
    /// </summary>
    private void OnJoinTradeResult(CmdInfo cmd)
    {
        MSGS2C_FAMILY_JOIN_RET _msg = MySerializer.Deserialize<MSGS2C_FAMILY_JOIN_RET>(cmd.body);
        if (_msg.nState == (int)JOIN_FAMILAY_STATE.JFS_OPEN) return;

        // tradeListIndex is only overwritten by OnTradeInfoListMsg and never cleared, so a family
        // from an older recommend list can still be found here while tradeInfoList no longer holds
        // it.
        if (UnitySingleton<DataManager>.Instance.tradeListIndex.ContainsKey(_msg.familyID))
        {
            int ind = -1;
            ind = UnitySingleton<DataManager>.Instance.tradeInfoList.IndexOf(UnitySingleton<DataManager>.Instance.tradeListIndex[_msg.familyID]);
            // IsApplay is set before the write-back so that the slot at ind receives the entry
            // that already carries the new state.
            UnitySingleton<DataManager>.Instance.tradeListIndex[_msg.familyID].IsApplay = _msg.nState;
            if (ind != -1)
            {
                UnitySingleton<DataManager>.Instance.tradeInfoList[ind] = UnitySingleton<DataManager>.Instance.tradeListIndex[_msg.familyID];
            }
        }

        // Called even when the family was not in tradeListIndex, so the UI still reflects the
        // result.
        UnitySingleton<UIManager>.Instance.UpdateTradeJoinList(_msg);
    }
    #endregion

    #region OnTradeDestroy
    /// <summary>
    /// Clears every piece of local family state. Every recommend-list entry goes back to JFS_OPEN,
    /// so all families show as joinable again. The audit, log and member caches are emptied, and
    /// the main player's trade data is cleared. Destroy, dissolve and a kick of the main user all
    /// reach this method.
    /// </summary>
    private void OnTradeDestroy()
    {
        for(int i = 0; i < UnitySingleton<DataManager>.Instance.tradeInfoList.Count;i++ )
        {
            UnitySingleton<DataManager>.Instance.tradeInfoList[i].IsApplay = (int)JOIN_FAMILAY_STATE.JFS_OPEN;
        }

        // A zero family id is what OnTradeBaseInfo tests to detect the first info after joining,
        // so the next base-info message after a reset takes its "new family" branch.
        UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID = 0;
        UnitySingleton<DataManager>.Instance.auditTrade.Clear();
        UnitySingleton<DataManager>.Instance.myTradeLog.Clear();
        UnitySingleton<DataManager>.Instance.MyTradeMenber.Clear();
        UnitySingleton<UIManager>.Instance.OutOfTrade();
        // GetMainPlayer is dereferenced without the null check that OnTradeBaseInfo uses.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.ClearTrade();
        UnitySingleton<UIManager>.Instance.ShowQuestTrack();
        UnitySingleton<UIManager>.Instance.ShowTradeLight();
    }
    #endregion

    #region TradeInviteMessage
    private void OnInviteToTrade(CmdInfo cmd)
    {
        MSGS2C_FAMILY_INVITE2JOINFAMILY _msg = MySerializer.Deserialize<MSGS2C_FAMILY_INVITE2JOINFAMILY>(cmd.body);
        UnitySingleton<UIManager>.Instance.SetTradeInvite(_msg);
    }
    #endregion

    #region TradeDelMember
    /// <summary>
    /// When another player is kicked, only that member is removed from the cache, from their player
    /// object and from the UI. When the kicked id equals the main user's id, the whole local family
    /// state is torn down through OnTradeDestroy instead.
    /// </summary>
    private void OnTradeDelMember(CmdInfo cmd)
    {
        MSGS2C_FAMILY_REMOVEMEMBER _msg = MySerializer.Deserialize<MSGS2C_FAMILY_REMOVEMEMBER>(cmd.body);
        if (_msg.playerid != UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            // MyTradeMenber is keyed by character id, which matches the indexer writes in
            // TradeUpdateMember and OnTradeMember.
            UnitySingleton<DataManager>.Instance.MyTradeMenber.Remove(_msg.playerid);
            if (UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.playerid) != null)
            {
                UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.playerid).myTrade.ClearTrade();
            }
            UnitySingleton<UIManager>.Instance.TradeDelMember(_msg.playerid);
        }
        else
        {
            OnTradeDestroy();
        }
    }

    #endregion

    #region 工会成员信息改变
    /// <summary>
    /// Updates one member's info. The indexer assignment inserts a new member or replaces an
    /// existing one under the same charid. The player object is updated only if it is currently
    /// known. Both the member row and the general trade data are then refreshed in the UI.
    /// </summary>
    private void TradeUpdateMember(CmdInfo cmd)
    {
        MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO _msg = MySerializer.Deserialize<MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO>(cmd.body);
        UnitySingleton<DataManager>.Instance.MyTradeMenber[_msg.Info.charid] = _msg.Info;
        if (UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.Info.charid) != null)
        {
            UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.Info.charid).UpdateMyTrade(_msg.Info);
        }

        // Only the main user's own record feeds MyTradeInfo.contribute, keeping the displayed
        // personal contribution in step with the member list.
        if (UnitySingleton<PlayerManager>.Instance.GetMainUserID() == _msg.Info.charid)
        {
            UnitySingleton<DataManager>.Instance.MyTradeInfo.contribute = _msg.Info.uFamilyContribute;
        }
        UnitySingleton<UIManager>.Instance.UpdateTradeMember(_msg.Info);
        UnitySingleton<UIManager>.Instance.UpTradeData();
    }
    #endregion

    #region OnInviteList

    private void OnInviteList(CmdInfo cmd)
    {
        MSGS2C_FAMILY_RECOMMENDLIST _msg = MySerializer.Deserialize<MSGS2C_FAMILY_RECOMMENDLIST>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowInviteList(_msg);
    }
    #endregion

    #region OnTradeLog
    /// <summary>
    /// Replaces the contribution log wholesale: the list is cleared, then the first num entries of
    /// data are copied in order. For example, num = 3 copies data[0], data[1] and data[2]; num = 0
    /// leaves an empty log that is still shown.
    /// </summary>
    private void OnTradeLog(CmdInfo cmd)
    {
        MSGS2C_FAMILY_CONTRIBUTELOG _msg = MySerializer.Deserialize<MSGS2C_FAMILY_CONTRIBUTELOG>(cmd.body);
        UnitySingleton<DataManager>.Instance.myTradeLog.Clear();
        // The loop is bounded by num, not by the length of data.
        for (int i = 0; i < _msg.num; i++)
        {
            UnitySingleton<DataManager>.Instance.myTradeLog.Add(_msg.data[i]);
        }

        UnitySingleton<UIManager>.Instance.ShowTradeLog();
    }
    #endregion

    #region OnAddTradeAuditList
    /// <summary>
    /// Appends one applicant without checking for duplicates, so a repeated add message yields two
    /// entries. The quest hint is refreshed after every change to the audit list.
    /// </summary>
    private void OnAddTradeAuditList(CmdInfo cmd)
    {
        MSGS2C_FAMILY_ADD_JOINLIST _msg = MySerializer.Deserialize<MSGS2C_FAMILY_ADD_JOINLIST>(cmd.body);
        UnitySingleton<DataManager>.Instance.auditTrade.Add(_msg.audit);
        UnitySingleton<UIManager>.Instance.AddTradeAudit(_msg.audit);
        UnitySingleton<UIManager>.Instance.ShowTreadQuest();
    }
    #endregion

    #region OnDelTradeAuditList
    /// <summary>
    /// Removes an applicant by name. The loop removes only the first entry whose szApplyerName
    /// equals szName. The break stops iteration right after RemoveAt, so later indexes are never
    /// visited after the shift. The UI removal runs even when no cached entry matched.
    /// </summary>
    private void OnDelTradeAuditList(CmdInfo cmd)
    {
        MSGS2C_FAMILY_REMOVE_JOINLIST _msg = MySerializer.Deserialize<MSGS2C_FAMILY_REMOVE_JOINLIST>(cmd.body);
        for(int i = 0 ;i < UnitySingleton<DataManager>.Instance.auditTrade.Count ;i++)
        {
            if (UnitySingleton<DataManager>.Instance.auditTrade[i].szApplyerName.Equals(_msg.szName))
            {
                UnitySingleton<DataManager>.Instance.auditTrade.RemoveAt(i);
                break;
            }
        }
        UnitySingleton<UIManager>.Instance.DelOneTradeAudit(_msg.szName);
        UnitySingleton<UIManager>.Instance.ShowTreadQuest();
    }
    #endregion

    #region OnTradeAuditList
    /// <summary>
    /// Full replacement of the audit list: clear, then copy the first num entries of data,
    /// mirroring OnTradeLog.
    /// </summary>
    private void OnTradeAuditList(CmdInfo cmd)
    {
        MSGS2C_FAMILY_ADDFAMILYAPPLYLIST _msg = MySerializer.Deserialize<MSGS2C_FAMILY_ADDFAMILYAPPLYLIST>(cmd.body);
        UnitySingleton<DataManager>.Instance.auditTrade.Clear();
        for (int i = 0; i < _msg.num; i++)
        {
            UnitySingleton<DataManager>.Instance.auditTrade.Add(_msg.data[i]);
        }

        UnitySingleton<UIManager>.Instance.ShowAuditList();
        UnitySingleton<UIManager>.Instance.ShowTreadQuest();
    }
    #endregion

    #region OnTradeDetailInfo
    private void OnTradeDetailInfo(CmdInfo cmd)
    {
        MSGS2C_FAMILY_QUESTFAMILYINFO _msg = MySerializer.Deserialize<MSGS2C_FAMILY_QUESTFAMILYINFO>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowTradeDetail(_msg);
    }
    #endregion

    #region OnTradeCreate
    /// <summary>
    /// Only FAMILAY_CREATE_RESULT_OK reaches the UI; every other error code is ignored here.
    /// </summary>
    private void OnTradeCreateResult(CmdInfo cmd)
    {
        MSGS2C_FAMILY_CREATEFAMILYRESULT _msg = MySerializer.Deserialize<MSGS2C_FAMILY_CREATEFAMILYRESULT>(cmd.body);
        if (_msg.byErrorCode == (byte)FamilayCreateResult.FAMILAY_CREATE_RESULT_OK)
        {
            UnitySingleton<UIManager>.Instance.CreateTradeSuccess();
        }
    }
    #endregion

    #region OnTradeBaseInfo
    /// <summary>
    /// Replaces MyTradeInfo with the received info. A zero family id before the assignment marks
    /// this as the first info since OnTradeDestroy or startup. In that case the main player's
    /// family name is set and the new-family and light indicators are shown. For example, after a
    /// reset sets unFamilyID to 0, the next message gives first = true; a later one for the same
    /// family gives false.
    /// </summary>
    private void OnTradeBaseInfo(CmdInfo cmd)
    {
        MSGS2C_FAMILY_REFRESHFAMILYINFO _msg = MySerializer.Deserialize<MSGS2C_FAMILY_REFRESHFAMILYINFO>(cmd.body);
        bool first = false;
        if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == 0)
        {
            first = true;
        }
        // The whole object is replaced, so any contribute value written earlier by the member
        // handlers is replaced by whatever this message carries.
        UnitySingleton<DataManager>.Instance.MyTradeInfo = _msg;

        UnitySingleton<UIManager>.Instance.ShowQuestTrack();
        UnitySingleton<UIManager>.Instance.ShowTradeUpdate();
        if (first && UnitySingleton<PlayerManager>.Instance.GetMainPlayer() != null)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyName = _msg.familyName;
            UnitySingleton<UIManager>.Instance.ShowNewTrade();
            UnitySingleton<UIManager>.Instance.ShowTradeLight();
        }
    }
    #endregion

    #region OnTradeMember
    /// <summary>
    /// Merges a batch of members into MyTradeMenber without clearing it, so members missing from
    /// this batch stay cached. The main user's id is read once before the loop. For example, num =
    /// 2 with the main user in Info[1] updates both cache rows and copies Info[1].uFamilyContribute
    /// into MyTradeInfo.contribute.
    /// </summary>
    public void OnTradeMember(CmdInfo cmd)
    {
        MSGS2C_FAMILY_ADDFAMILYMEMBERLIST _msg = MySerializer.Deserialize<MSGS2C_FAMILY_ADDFAMILYMEMBERLIST>(cmd.body);
        uint uID = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
        for (int i = 0; i < _msg.num; i++)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.Info[i].charid) != null)
            {
                UnitySingleton<PlayerManager>.Instance.GetPlayer(_msg.Info[i].charid).UpdateMyTrade(_msg.Info[i]);
            }
            UnitySingleton<DataManager>.Instance.MyTradeMenber[_msg.Info[i].charid] = _msg.Info[i];
            if (uID == _msg.Info[i].charid)
            {
                UnitySingleton<DataManager>.Instance.MyTradeInfo.contribute = _msg.Info[i].uFamilyContribute;
            }

        }

        UnitySingleton<UIManager>.Instance.ShowTradeMember();
    }
    #endregion

    #region OnTradeInfoList
    /// <summary>
    /// Forwards the create-family query straight to the UI, which opens the create dialog with it.
    /// </summary>
    private void OnQuestCreateTrede(CmdInfo cmd)
    {
        MSGS2C_FAMILY_CREATEFAMILYQUERY _msg = MySerializer.Deserialize<MSGS2C_FAMILY_CREATEFAMILYQUERY>(cmd.body);
        UnitySingleton<UIManager>.Instance.OpenCreateTrade(_msg);
    }

    /// <summary>
    /// Rebuilds the recommend list in server order. tradeInfoList is cleared first, while
    /// tradeListIndex is only overwritten per familyid and never cleared. If one message repeats a
    /// familyid, the list holds both entries and the index keeps the later one. OnJoinTradeResult
    /// reads both collections.
    /// </summary>
    private void OnTradeInfoListMsg(CmdInfo cmd)
    {
        MSGS2C_FAMILY_ADDFAMILYLIST _msg = MySerializer.Deserialize<MSGS2C_FAMILY_ADDFAMILYLIST>(cmd.body);
        UnitySingleton<DataManager>.Instance.tradeInfoList.Clear();
        for (int i = 0; i < _msg.num; i++)
        {
            UnitySingleton<DataManager>.Instance.tradeInfoList.Add(_msg.trades[i]);
            UnitySingleton<DataManager>.Instance.tradeListIndex[_msg.trades[i].familyid] = _msg.trades[i];
        }

        UnitySingleton<UIManager>.Instance.UpdateTradeList();
    }
    #endregion

    #region Dragon
    /// <summary>
    /// Dispatches dragon messages by msgtype; any other type is ignored.
    /// </summary>
    private void OnDragonMsg(CmdInfo cmd)
    {
        MSGS2C_DRAGON _msg = MySerializer.Deserialize<MSGS2C_DRAGON>(cmd.body);
        switch (_msg.msgtype)
        {
            case (int)DragonSubMsg.eDSMSG_ScriptToClient_DragonUpgrade:
                OnDragonUpMsg(cmd);
                break;
            case (int)DragonSubMsg.eDSMSG_ScriptToClient_UpgradeEnd:
                OnDragonUpEndMsg(cmd);
                break;
            case (int)DragonSubMsg.eDSMSG_ScriptToClient_DragonValueChange:
                OnUpdateDragonValue(cmd);
                break;
        }
    }

    /// <summary>
    /// After the UI shows the upgrade, the main player's FT_DRAGONCARD function state is refreshed;
    /// the upgrade-end handler does the same.
    /// </summary>
    private void OnDragonUpMsg(CmdInfo cmd)
    {
        MSGS2C_DRAGON_UPGRADE _msg = MySerializer.Deserialize<MSGS2C_DRAGON_UPGRADE>(cmd.body);
        UnitySingleton<UIManager>.Instance.OnDragonUpgrade(_msg);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(Fountion_Type.FT_DRAGONCARD);
    }

    private void OnDragonUpEndMsg(CmdInfo cmd)
    {
        MSGS2C_DRAGON_UPGRADE_END _msg = MySerializer.Deserialize<MSGS2C_DRAGON_UPGRADE_END>(cmd.body);
        UnitySingleton<UIManager>.Instance.DragonUpEnd(_msg);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(Fountion_Type.FT_DRAGONCARD);
    }

    /// <summary>
    /// The dragon totals are stored before the UI refresh, so OnDragonUpdate runs after SetData has
    /// received the new values.
    /// </summary>
    private void OnUpdateDragonValue(CmdInfo cmd)
    {
        MSGS2C_DRAGON_FIGHT_VALUE_CHANGE _msg = MySerializer.Deserialize<MSGS2C_DRAGON_FIGHT_VALUE_CHANGE>(cmd.body);
        UnitySingleton<DataManager>.Instance.dragonTotal.SetData(_msg.data);
        UnitySingleton<UIManager>.Instance.OnDragonUpdate();
    }
    #endregion

    #region Refine
    /// <summary>
    /// Dispatches refine messages by msgtype. Whatever the subtype, including unknown ones, the
    /// main player's FT_REFINE function state is refreshed afterwards.
    /// </summary>
    private void OnRefine(CmdInfo cmd)
    {
        MSGS2C_RECAST _msg = MySerializer.Deserialize<MSGS2C_RECAST>(cmd.body);
        switch (_msg.msgtype)
        {
            case (int)Refine_Submsg.Refine_INfo:
                OnRefineInfo(cmd);
                break;
            case (int)Refine_Submsg.Refine_Ret:
                OnRefineRet(cmd);
                break;
            case (int)Refine_Submsg.StartUpRet:
                OnStartUpRet(cmd);
                break;
            case (int)Refine_Submsg.RefineResult:
                OnRet(cmd);
                break;
        }
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(Fountion_Type.FT_REFINE);
    }
    private void OnRefineInfo(CmdInfo cmd)
    {
        MSGS2C_RECASTINFO _msg = MySerializer.Deserialize<MSGS2C_RECASTINFO>(cmd.body);
        UnitySingleton<UIManager>.Instance.GetUIForgin().uiRefine.InitData(_msg);
    }
    /// <summary>
    /// The sound plays before deserializing and whatever nState is; only nState == 1 passes the
    /// preview to the refine panel.
    /// </summary>
    private void OnRefineRet(CmdInfo cmd)
    {
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound512", false);
        MSGS2C_RECASTPRE _msg = MySerializer.Deserialize<MSGS2C_RECASTPRE>(cmd.body);
        if (_msg.nState == 1)
        {
            UnitySingleton<UIManager>.Instance.GetUIForgin().uiRefine.ShowNewProp(_msg);
        }
    }
    /// <summary>
    /// Only nState == 1 shows the refine result; other states do nothing.
    /// </summary>
    private void OnRet(CmdInfo cmd)
    {
        MSGS2C_RECASTRET _msg = MySerializer.Deserialize<MSGS2C_RECASTRET>(cmd.body);
        if (_msg.nState == 1)
        {
            UnitySingleton<UIManager>.Instance.GetUIForgin().uiRefine.RetShow(_msg);
        }
    }
    /// <summary>
    /// As with the other refine replies, only nState == 1 reaches the refine panel.
    /// </summary>
    private void OnStartUpRet(CmdInfo cmd)
    {
        MSGS2C_RECASTUPGRADESTARTRET _msg = MySerializer.Deserialize<MSGS2C_RECASTUPGRADESTARTRET>(cmd.body);

        if (_msg.nState == 1)
        {
            UnitySingleton<UIManager>.Instance.GetUIForgin().uiRefine.UpStrat(_msg);
        }
    }
    #endregion

    #region Equip Make
    /// <summary>
    /// Dispatches equipment-making messages by msgtype; unknown subtypes are dropped.
    /// </summary>
    private void OnMakeEquip(CmdInfo cmd)
    {
        MSGS2C_MACHINING _msg = MySerializer.Deserialize<MSGS2C_MACHINING>(cmd.body);
        switch (_msg.msgtype)
        {
            case (int)Machining_SubMsg.Machining_INfo:
                OnMakeInfo(cmd);
                break;
            case (int)Machining_SubMsg.Machnining_Ret:
                OnMakeResult(cmd);
                break;

        }
    }

    private void OnMakeInfo(CmdInfo cmd)
    {
        MSGS2C_MACHININGINFO _msg = MySerializer.Deserialize<MSGS2C_MACHININGINFO>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowMakeInfo(_msg);
    }
    /// <summary>
    /// Handles the equipment-making reply. The sound always plays. nState 1 only clears the make
    /// panel. nState 2 rebuilds the made item from the serialized bytes in _msg.data and places it
    /// in PACKAGE_PART. It then runs the main player's OnEquip, shows the forge effect and clears
    /// the panel. Any other state does nothing.
    /// </summary>
    private void OnMakeResult(CmdInfo cmd)
    {
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound513", false);
        MSGS2C_MACHININGRET _msg = MySerializer.Deserialize<MSGS2C_MACHININGRET>(cmd.body);
        if (_msg.nState == 1)
        {
            UnitySingleton<UIManager>.Instance.ClearMakeInfo();
        }
        else if (_msg.nState == 2)
        {
            Goods good = new Goods();
            BinarySerializer ser = new BinarySerializer(_msg.data);
            good.SetBaseInfo(ser);
            UnitySingleton<UIManager>.Instance.ChangeGoods(good, (int)BagType.PACKAGE_PART);
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().OnEquip(good);
            // Clearing the local variable does not affect the references already handed to
            // ChangeGoods and OnEquip.
            good = null;
            UnitySingleton<UIManager>.Instance.ShowForgeEffect();
            UnitySingleton<UIManager>.Instance.ClearMakeInfo();
        }
    }
    #endregion

    #region OnPAData
    /// <summary>
    /// Dispatches PK data on cType; only the values 1 and 8 are handled, and all others are
    /// ignored.
    /// </summary>
    private void OnPAData(CmdInfo cmd)
    {
        MSGS2C_PKDATA _msg = MySerializer.Deserialize<MSGS2C_PKDATA>(cmd.body);
        switch (_msg.cType)
        {
            case 1:
                OnSetPKState(cmd);
                break;
            case 8:
                OnAddTemPKIller(cmd);
                break;
        }
    }

    /// <summary>
    /// Applies a PK mode change. It acts only when nTargetType is 100 and the target id, cast to
    /// uint, is a known player. The mode is stored on that player. For the main player, the name
    /// color is recomputed and the UI PK state updated. For anyone else, the name is redrawn with
    /// NC_ALLY using the player's DisName.
    /// </summary>
    private void OnSetPKState(CmdInfo cmd)
    {
        MSGS2C_PKDATA_SETPKSTATE _msg = MySerializer.Deserialize<MSGS2C_PKDATA_SETPKSTATE>(cmd.body);
        if (_msg.nTargetType == 100)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTargetID) != null)
            {
                UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTargetID).bAttackModel = _msg.cPKState;
                if (_msg.nTargetID == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ID)
                {
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetNameColor(UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTargetID));
                    UnitySingleton<UIManager>.Instance.ChangePKState(_msg.cPKState);
                }
                else
                {
                    UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTargetID).UpdateNameColor(UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTargetID).DisName, (int)ENAME_COLOR.NC_ALLY);
                }
            }
        }
    }

    /// <summary>
    /// nTimeout is passed to the UI as a float. bAttackState is set to true here, and nothing in
    /// these handlers sets it back.
    /// </summary>
    private void OnAddTemPKIller(CmdInfo cmd)
    {
        MSGS2C_PKDATA_ADDTEMPKILLER _msg = MySerializer.Deserialize<MSGS2C_PKDATA_ADDTEMPKILLER>(cmd.body);
        UnitySingleton<UIManager>.Instance.SetShowPKState((float)_msg.nTimeout);
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAttackState = true;
    }
    #endregion

    #region OnItemDrop
    /// <summary>
    /// The byte msgtype is compared against an int-cast enum value; only the drop-region subtype is
    /// handled.
    /// </summary>
    private void OnItemDrop(CmdInfo cmd)
    {
        MSGS2C_ITEMDROP _msg = MySerializer.Deserialize<MSGS2C_ITEMDROP>(cmd.body);
        byte type = _msg.msgtype;
        switch (type)
        {
            case (int)ITEM_MSG.MSG_ITEML_DEROPREGION:
                OnDropRegion(cmd);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the dropped item from the serialized bytes in _msg.data. It then creates the ground
    /// drop with the item id cast to uint, using only the fX and fZ coordinates.
    /// </summary>
    private void OnDropRegion(CmdInfo cmd)
    {
        MSGS2C_ITEMDROPREGION _msg = MySerializer.Deserialize<MSGS2C_ITEMDROPREGION>(cmd.body);
        Goods good = new Goods();
        BinarySerializer ser = new BinarySerializer(_msg.data);
        good.SetBaseInfo(ser);
        UnitySingleton<GoodsManager>.Instance.CreateDrop((uint)_msg.nItemID, _msg.fX, _msg.fZ, good);
    }
    #endregion

    #region OnMsgScript
    /// <summary>
    /// Dispatches script messages by msgtype; unlisted types are ignored.
    /// </summary>
    private void OnMsgScript(CmdInfo cmd)
    {
        MSGS2C_SCRIPT _msg = MySerializer.Deserialize<MSGS2C_SCRIPT>(cmd.body);
        switch (_msg.msgtype)
        {
            case (int)SCIPT_MSG.MSG_SCRIPT_MSGBOX:
                OnMsgBoxMessage(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_CHANGEPRO:
                OnMsgChangePro(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_PLAYEFFECT:
                OnPlayEffect(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_MONSTERTALK:
                OnMonsterTalk(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_CHANGECAMP:
                OnChangeCountry(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_OPEN_INTERFACE:
                OnOpenUIMsg(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_ROOMRESULT:
                OnEndCopyRoom(cmd);
                break;
            case (int)SCIPT_MSG.MSG_SCRIPT_GETGOODSTIP:
                ShowServerGoods(cmd);
                break;
        }
    }
    /// <summary>
    /// The UI receives both the parsed message and the raw cmd.
    /// </summary>
    private void ShowServerGoods(CmdInfo cmd)
    {
        MSGS2C_SCRIPT_GETGOODSTIP _msg = MySerializer.Deserialize<MSGS2C_SCRIPT_GETGOODSTIP>(cmd.body);
        UnitySingleton<UIManager>.Instance.showServerGoods(_msg, cmd);
    }
    private void OnEndCopyRoom(CmdInfo cmd)
    {
        MSGS2C_SCRIPT_ROOMRESULT _msg = MySerializer.Deserialize<MSGS2C_SCRIPT_ROOMRESULT>(cmd.body);
        UnitySingleton<UIManager>.Instance.EndAnimation(_msg.nResult);
    }
    private void OnOpenUIMsg(CmdInfo cmd)
    {
        MSGS2C_SCRIPT_OPEN_INTERFACE _msg = MySerializer.Deserialize<MSGS2C_SCRIPT_OPEN_INTERFACE>(cmd.body);
        UnitySingleton<UIManager>.Instance.OpenUI((INTERFACE_TYPE)_msg.nType);
    }
    /// <summary>
    /// Applies a camp change, with the same filter as OnSetPKState: nTragType must be 100 and the
    /// target must be known. The name color is recomputed first. Then camp byte and camp icon are
    /// set on either the main player or the other player. For the main player only, any camp other
    /// than Camp_None also refreshes the quest tracker.
    /// </summary>
    private void OnChangeCountry(CmdInfo cmd)
    {
        MSGS2C_SCRIPT_CHANGE_CAMP _msg = MySerializer.Deserialize<MSGS2C_SCRIPT_CHANGE_CAMP>(cmd.body);
        if (_msg.nTragType == 100)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTragetID) != null)
            {
                UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTragetID).SetNameColor(UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTragetID));
                if (_msg.nTragetID == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ID)
                {
                    // nCampValue is narrowed to byte for m_btCamp, while ChangeCampIcon receives
                    // the original int.
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp = (byte)_msg.nCampValue;
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeCampIcon(_msg.nCampValue);
                    if(_msg.nCampValue != (int)CampType.Camp_None)
                    {
                        UnitySingleton<UIManager>.Instance.ShowQuestTrack();
                    }
                }
                else
                {
                    UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTragetID).m_btCamp = (byte)_msg.nCampValue;
                    UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)_msg.nTragetID).ChangeCampIcon(_msg.nCampValue);
                }
            }
        }
    }
    /// <summary>
    /// Shows a script message box, but only while the UI is in the main scene; otherwise the raw
    /// cmd is handed to SetTempMsg. The box type picks the UI call.
    /// </summary>
    private void OnMsgBoxMessage(CmdInfo cmd)
    {
        MSGS2C_SCRIPT_MSGBOX _msg = MySerializer.Deserialize<MSGS2C_SCRIPT_MSGBOX>(cmd.body);
        if (UnitySingleton<UIManager>.Instance.IsMainScene)
        {
            switch (_msg.nBoxtype)
            {
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_OK:
                    // With non-empty strParams, the text is formatted from nContextIndex plus
                    // parameters and passed as a string. Without them, the bare index is passed to
                    // a different CreateTip overload. The first argument is false here and true
                    // for the timed types.
                    if (!string.IsNullOrEmpty(_msg.strParams))
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, UnitySingleton<DataManager>.Instance.GetString(_msg.nContextIndex, _msg.strParams), _msg.nScriptID, _msg.nBoxtype);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, _msg.nContextIndex, _msg.nScriptID, _msg.nBoxtype);
                    }
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_DEATH:
                    // nParam[0] and nParam[1] become booleans only when they equal 1. nParam[3] is
                    // passed before nParam[2], so the argument order differs from the array order.
                    UnitySingleton<UIManager>.Instance.ShowDeathTip(_msg.nScriptID, _msg.nTime, _msg.szParam,_msg.nParam[0] == 1, _msg.nParam[1] == 1,_msg.nParam[3],_msg.nParam[2],cmd);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_CHOICE:
                    UnitySingleton<UIManager>.Instance.ShowChoseCamp(_msg.nScriptID,true,_msg.nParam[0]);
                    break;
                // Three timed box types share one branch and differ only in the nBoxtype passed
                // on.
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_TIME:
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_TIME_TOP:
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_TIME_BOTTOM:
                    if (!string.IsNullOrEmpty(_msg.strParams))
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, UnitySingleton<DataManager>.Instance.GetString(_msg.nContextIndex, _msg.strParams), _msg.nScriptID, _msg.nBoxtype);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, _msg.nContextIndex, _msg.nScriptID, _msg.nBoxtype);
                    }
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_LASTTIME:
                    // Unlike the OK and timed branches, this one always formats through GetString,
                    // even when strParams is empty.
                    UnitySingleton<UIManager>.Instance.ShowTimeMessageTip(_msg.nScriptID, _msg.nTime, UnitySingleton<DataManager>.Instance.GetString(_msg.nContextIndex , _msg.strParams), cmd);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_FIRST:
                    UnitySingleton<UIManager>.Instance.SetFirstTipID(_msg.nScriptID);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_AUTHENSG:
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_GOD:
                    UnitySingleton<UIManager>.Instance.ShowDemon(_msg.nScriptID, _msg.nContextIndex, _msg.nTime);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_GODS_REWARD:
                    UnitySingleton<UIManager>.Instance.ShowGodsReward(_msg.nScriptID,_msg.nTime);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_GODS_END:
                    UnitySingleton<UIManager>.Instance.ShowGodsEnd(_msg.nScriptID);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_OUTRANGE:
                    // The out-of-range box always formats with strParams and reuses the non-timed
                    // CreateTip form.
                    UnitySingleton<UIManager>.Instance.CreateTip(false, UnitySingleton<DataManager>.Instance.GetString(_msg.nContextIndex,_msg.strParams), _msg.nScriptID, _msg.nBoxtype);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_INCOPY:
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 9999, UnitySingleton<DataManager>.Instance.GetString(_msg.nContextIndex, _msg.strParams));
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_PROTECTGOODS:
                    UnitySingleton<UIManager>.Instance.ShowProtectGood(_msg.nParam[0],_msg.nScriptID,_msg.nParam[1],_msg.nParam[2]);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_BIGTIP:
                    // The second format parameter is built from nParam[0], nParam[1], nParam[0]
                    // joined with spaces; for example, nParam {5, 7, ...} gives "5 7 5". The other
                    // texts come from fixed string ids.
                    UnitySingleton<UIManager>.Instance.ShowMessageBig(_msg.nScriptID, 2, UnitySingleton<DataManager>.Instance.GetString(130780), UnitySingleton<DataManager>.Instance.GetString(151069, _msg.nParam[0] + " " + _msg.nParam[1] + " " + _msg.nParam[0]),
                        UnitySingleton<DataManager>.Instance.GetString(160210),UnitySingleton<DataManager>.Instance.GetString(110205),10);
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_EXPTIP:
                    break;
                case (int)SCRIPT_SHOW_TYPE.MSG_TYPE_GOEXPTIP:
                    UnitySingleton<UIManager>.Instance.ShowTimegoExp(_msg.nScriptID);
                    break;
            }
        }
        else
        {
            SetTempMsg(cmd);
        }
    }
    #endregion
}
