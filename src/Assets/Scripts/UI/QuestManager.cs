/*
 * Keeps the player's quest state and works out which quests each NPC offers. SetData and AddGroup
 * load groups; AddQuest, QuestComplete, UpdateQuestValue, SubmitQuest and DelQuest change single
 * quests; DelQuestGroup closes a whole group. Every change keeps NowQuestList in step with the
 * group dictionaries and tells UIManager's quest track whenever UIManager has an instance. CanGet
 * checks one NPC quest entry against the player, the quest logs and the group limits, and
 * GetCanGetList and GetNPCQuestShow build on it. SetData merges into what is already held, so
 * ClearAllData should run before the data is received again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务管理: 玩家当前的任务组/任务(服务器ECB_QUEST与任务消息填充), 任务记录, 组次数限制,
/// NPC身上可接/可交的任务列表(MSGS2C_NPCLISTANSWER填充)
/// 参数次序: 任务ID在前, 组ID在后 (GetReciveQuest 除外)
/// </summary>
public class QuestManager : UnitySingleton<QuestManager>, IManager
{
    // NPC头顶任务图标
    public const int NPC_QUEST_NONE = -1;      // 没有任务
    /// <summary>
    /// GetNPCQuestShow returns one of these constants, so NONE is -1 and 0 is never returned.
    /// </summary>
    public const int NPC_QUEST_DELIVER = 1;    // 有可交的任务
    public const int NPC_QUEST_ACCEPT = 2;     // 有可接的任务
    public const int NPC_QUEST_DOING = 3;      // 有进行中的任务

    // 当前的任务组  groupID -> QuestGroup
    Dictionary<int, QuestGroup> m_mQuestGroups = new Dictionary<int, QuestGroup>();

    // 任务记录  groupID -> (questID -> QuestLogItem)
    Dictionary<int, Dictionary<int, QuestLogItem>> m_mQuestLogs = new Dictionary<int, Dictionary<int, QuestLogItem>>();

    // 任务组完成次数  groupID -> 次数
    Dictionary<int, int> m_mGroupDoneTimes = new Dictionary<int, int>();

    // 任务组的次数限制(配置表)
    Dictionary<int, QuestGruopInfo> m_mGroupLimit = new Dictionary<int, QuestGruopInfo>();

    // 当前已接(未交)的任务
    public List<Quest> NowQuestList = new List<Quest>();

    // 当前可接的任务 (GetCanGetList 刷新)
    public List<_NpcQuestInfo> QuestCanGetList = new List<_NpcQuestInfo>();

    // NPC名 -> NPC的任务
    public Dictionary<string, NpcQuestList> npcList = new Dictionary<string, NpcQuestList>();

    // groupID -> (questID -> 可接任务信息)
    public Dictionary<int, Dictionary<int, _NpcQuestInfo>> npcListIndex = new Dictionary<int, Dictionary<int, _NpcQuestInfo>>();

    // groupID -> (questID -> 交任务的NPC名)
    public Dictionary<int, Dictionary<int, string>> listTofindSend = new Dictionary<int, Dictionary<int, string>>();

    // groupID -> (questID -> 接任务的NPC名)
    public Dictionary<int, Dictionary<int, string>> listTofindGet = new Dictionary<int, Dictionary<int, string>>();

    /// <summary>
    /// ClearOtherData resets this to 0 along with the NPC lists.
    /// </summary>
    public int LastRequestQuestTime = 0;

    #region IManager 成员
    /// <summary>
    /// There is nothing to prepare, because every dictionary is created by its field initializer.
    /// </summary>
    public bool Init()
    {
        return true;
    }
    #endregion

    /// <summary>
    /// 清除全部任务数据(重新接收玩家任务前)
    /// </summary>
    public void ClearAllData()
    {
        // Group limits from the configuration table survive this call, unlike the player data.
        m_mQuestGroups.Clear();
        m_mQuestLogs.Clear();
        m_mGroupDoneTimes.Clear();
        NowQuestList.Clear();
        // ClearOtherData also empties the NPC lists, so a full clear leaves no player or NPC quest
        // state behind.
        ClearOtherData();
    }

    /// <summary>
    /// 清除NPC任务相关的数据(换线/返回登录/重新接收NPC任务列表前)
    /// </summary>
    public void ClearOtherData()
    {
        QuestCanGetList.Clear();
        npcList.Clear();
        npcListIndex.Clear();
        listTofindSend.Clear();
        listTofindGet.Clear();
        LastRequestQuestTime = 0;
    }

    /// <summary>
    /// 玩家任务数据(ECB_QUEST):
    /// int 组数, 每组 QuestGroup.SetData;
    /// int 记录数, 每条 int groupID, int questID, int 完成次数, ulong 接受时间, ulong 完成时间;
    /// int 组记录数, 每条 int groupID, int 完成次数
    /// </summary>
    public void SetData(byte[] data)
    {
        // Null or empty data leaves existing state untouched instead of clearing it.
        if (data == null || data.Length == 0)
            return;

        // Fields are read strictly in the order above. A wrong count in any section shifts every
        // later read.
        BinarySerializer bin = new BinarySerializer(data);
        int groupNum = bin.ReadInt();
        for (int i = 0; i < groupNum; i++)
        {
            // Groups go through AddGroup, so they merge with groups already held and feed
            // NowQuestList.
            AddGroup(QuestGroup.SetData(bin));
        }

        int logNum = bin.ReadInt();
        for (int i = 0; i < logNum; i++)
        {
            int groupID = bin.ReadInt();
            int questID = bin.ReadInt();
            QuestLogItem item = new QuestLogItem();
            item.nAlreadyDoneTimes = bin.ReadInt();
            item.n64LastAcceptTime = bin.ReadULong();
            item.n64LastFinishTime = bin.ReadULong();
            // A later record for the same group and quest overwrites the earlier one.
            GetLogs(groupID)[questID] = item;
        }

        int groupLogNum = bin.ReadInt();
        for (int i = 0; i < groupLogNum; i++)
        {
            int groupID = bin.ReadInt();
            // Group completion counts are replaced, not added to.
            m_mGroupDoneTimes[groupID] = bin.ReadInt();
        }
    }

    /// <summary>
    /// Creates and stores an empty log table for a group not seen before, so callers can always
    /// write into the result.
    /// </summary>
    Dictionary<int, QuestLogItem> GetLogs(int groupID)
    {
        Dictionary<int, QuestLogItem> logs;
        if (!m_mQuestLogs.TryGetValue(groupID, out logs))
        {
            logs = new Dictionary<int, QuestLogItem>();
            m_mQuestLogs.Add(groupID, logs);
        }
        return logs;
    }

    /// <summary>
    /// 增加任务组(已有则替换组信息, 保留组内任务)
    /// </summary>
    public void AddGroup(QuestGroup group)
    {
        if (group == null)
            return;
        if (group.m_mQuests == null)
            group.m_mQuests = new Dictionary<int, Quest>();

        QuestGroup old;
        // Quests held in the old group but missing from the new one are carried over, and on a
        // clash the new quest wins. Old {1,2} and new {2,3}, for example, give the new 2, 3 and
        // the old 1.
        if (m_mQuestGroups.TryGetValue(group.m_nGroupID, out old) && old.m_mQuests != null)
        {
            foreach (KeyValuePair<int, Quest> kv in old.m_mQuests)
            {
                if (!group.m_mQuests.ContainsKey(kv.Key))
                    group.m_mQuests.Add(kv.Key, kv.Value);
            }
        }
        m_mQuestGroups[group.m_nGroupID] = group;

        // Carried-over quests also pass through AddNowQuest, which skips any already listed.
        foreach (Quest quest in group.m_mQuests.Values)
        {
            AddNowQuest(quest);
        }
    }

    void AddNowQuest(Quest quest)
    {
        // Only quests that are neither NONE nor COMPLETE enter NowQuestList, and the Contains
        // check keeps each one listed once.
        if (quest.mQuestState != EQuestState.QUEST_STATE_NONE && quest.mQuestState != EQuestState.QUEST_STATE_COMPLETE && !NowQuestList.Contains(quest))
        {
            NowQuestList.Add(quest);
        }
    }

    /// <summary>
    /// 接到一个新任务(MSGS2C_QUESTADD)
    /// </summary>
    public void AddQuest(byte[] data, int groupID, out int questID)
    {
        // questID stays 0 when no data arrives.
        questID = 0;
        if (data == null || data.Length == 0)
            return;

        // The quest is read before any lookup, because its ID is known only after SetData.
        Quest quest = new Quest(groupID);
        quest.SetData(new BinarySerializer(data));
        questID = quest.m_nQuestID;

        QuestGroup group;
        // A group not held yet is created on the spot with an empty quest table.
        if (!m_mQuestGroups.TryGetValue(groupID, out group))
        {
            group = new QuestGroup();
            group.m_nGroupID = groupID;
            group.m_mQuests = new Dictionary<int, Quest>();
            m_mQuestGroups.Add(groupID, group);
        }
        Quest old;
        // A re-sent quest replaces the old instance, which is first removed from NowQuestList so
        // that it isn't listed twice.
        if (group.m_mQuests.TryGetValue(questID, out old))
        {
            NowQuestList.Remove(old);
        }
        group.m_mQuests[questID] = quest;
        AddNowQuest(quest);

        // The accept time goes into the log, creating an entry if none exists; the done count is
        // left alone.
        QuestLogItem log = GetQuestLog(questID, groupID);
        if (log == null)
        {
            log = new QuestLogItem();
            GetLogs(groupID)[questID] = log;
        }
        log.n64LastAcceptTime = quest.m_nQuestStartTime;

        // 接了的任务不再是可接任务
        int newID = questID;
        // questID is copied to newID because a lambda cannot capture an out parameter. This
        // removes the accepted quest from the can-get list.
        QuestCanGetList.RemoveAll(info => info.groupID == groupID && info.QuestID == newID);

        // UI calls are skipped when UIManager has no instance, so quest data still updates without
        // it.
        if (UnitySingleton<UIManager>.Instance != null)
            UnitySingleton<UIManager>.Instance.AddQuestTrack(quest);
    }

    public Quest GetQuestByID(int questID, int groupID)
    {
        QuestGroup group;
        // Returns null for an unknown group, for a group with no quest table, or for an unknown
        // quest.
        if (!m_mQuestGroups.TryGetValue(groupID, out group) || group.m_mQuests == null)
            return null;
        Quest quest;
        group.m_mQuests.TryGetValue(questID, out quest);
        return quest;
    }

    /// <summary>
    /// 任务是否已接(进行中或可交)
    /// </summary>
    public bool QuestIsAccept(int questID, int groupID)
    {
        Quest quest = GetQuestByID(questID, groupID);
        if (quest == null)
            return false;
        // Deliverable and in-progress quests count as accepted; NONE and COMPLETE do not.
        return quest.mQuestState != EQuestState.QUEST_STATE_NONE && quest.mQuestState != EQuestState.QUEST_STATE_COMPLETE;
    }

    /// <summary>
    /// 任务目标达成, 可以交任务
    /// </summary>
    public void QuestComplete(int questID, int groupID)
    {
        Quest quest = GetQuestByID(questID, groupID);
        if (quest == null)
            return;
        // Only the state changes, and the quest stays in NowQuestList until it is submitted.
        quest.mQuestState = EQuestState.QUEST_STATE_CANDILIVER;
        if (UnitySingleton<UIManager>.Instance != null)
        {
            UnitySingleton<UIManager>.Instance.UpdateQuestTrack(questID, groupID);
            UnitySingleton<UIManager>.Instance.ShowQuestTargetReach();
        }
    }

    /// <summary>
    /// 任务变量(杀怪数量等)更新
    /// </summary>
    public void UpdateQuestValue(MSGS2C_UPDATEQUESTVAR msg)
    {
        Quest quest = GetQuestByID(msg.nQuestID, msg.nGroupID);
        // An unknown variable name is ignored, but the track still refreshes as long as the quest
        // exists.
        if (quest == null || quest.m_mQuestVariable == null)
            return;
        QuestVariable var;
        if (quest.m_mQuestVariable.TryGetValue(msg.szValName, out var))
        {
            var.m_nCurrentValue = msg.nValue;
        }
        if (UnitySingleton<UIManager>.Instance != null)
            UnitySingleton<UIManager>.Instance.UpdateQuestTrack(msg.nQuestID, msg.nGroupID);
    }

    /// <summary>
    /// 交任务成功: 从当前任务中移除, 记入任务记录
    /// </summary>
    public void SubmitQuest(int questID, int groupID)
    {
        Quest quest = GetQuestByID(questID, groupID);
        if (quest != null)
        {
            // The state becomes COMPLETE before removal, so anything still holding this Quest
            // object sees it as finished.
            quest.mQuestState = EQuestState.QUEST_STATE_COMPLETE;
        }
        RemoveQuest(questID, groupID);

        QuestLogItem log = GetQuestLog(questID, groupID);
        if (log == null)
        {
            log = new QuestLogItem();
            GetLogs(groupID)[questID] = log;
        }
        // The done count rises by one per submit, and CanGet compares it with nQuestRedoTime.
        log.nAlreadyDoneTimes++;
        // The finish time keeps its previous value when GameApp has no instance.
        if (UnitySingleton<GameApp>.Instance != null)
            log.n64LastFinishTime = UnitySingleton<GameApp>.Instance.ServerTime;
    }

    /// <summary>
    /// 删除任务(放弃/失效)
    /// </summary>
    public void DelQuest(int questID, int groupID)
    {
        // Unlike SubmitQuest, this writes no log, so abandoning a quest counts toward neither redo
        // limits nor prerequisite checks.
        RemoveQuest(questID, groupID);
    }

    void RemoveQuest(int questID, int groupID)
    {
        Quest quest = GetQuestByID(questID, groupID);
        if (quest != null)
        {
            // The group lookup cannot miss here, because GetQuestByID found the quest in that
            // group.
            m_mQuestGroups[groupID].m_mQuests.Remove(questID);
            NowQuestList.Remove(quest);
        }
        // The track is told to drop the quest even when no quest was found.
        if (UnitySingleton<UIManager>.Instance != null)
            UnitySingleton<UIManager>.Instance.DelQuestTrack(questID, groupID);
    }

    /// <summary>
    /// 任务组交出(整组完成): 移除组及其任务, 组完成次数+1
    /// </summary>
    public void DelQuestGroup(int groupID)
    {
        QuestGroup group;
        if (m_mQuestGroups.TryGetValue(groupID, out group))
        {
            if (group.m_mQuests != null)
            {
                // The keys are copied first because RemoveQuest removes from this same dictionary,
                // which would break a live enumeration.
                List<int> ids = new List<int>(group.m_mQuests.Keys);
                for (int i = 0; i < ids.Count; i++)
                {
                    RemoveQuest(ids[i], groupID);
                }
            }
            m_mQuestGroups.Remove(groupID);
        }
        // The group count rises even if the group wasn't held. A missing entry reads as 0, so a
        // first completion stores 1.
        int times;
        m_mGroupDoneTimes.TryGetValue(groupID, out times);
        m_mGroupDoneTimes[groupID] = times + 1;
    }

    public QuestLogItem GetQuestLog(int questID, int groupID)
    {
        Dictionary<int, QuestLogItem> logs;
        // Returns null when there is no record for the group or the quest.
        if (!m_mQuestLogs.TryGetValue(groupID, out logs))
            return null;
        QuestLogItem item;
        logs.TryGetValue(questID, out item);
        return item;
    }

    public int GetQuestGroupDoneTime(int groupID)
    {
        int times;
        // An unknown group gives 0, the default value of the out parameter.
        m_mGroupDoneTimes.TryGetValue(groupID, out times);
        return times;
    }

    public void SetGroupLimitNum(int groupID, QuestGruopInfo info)
    {
        // A later call for the same group replaces the earlier info.
        m_mGroupLimit[groupID] = info;
    }

    public QuestGruopInfo GetGroupLimitInfo(int groupID)
    {
        QuestGruopInfo info;
        m_mGroupLimit.TryGetValue(groupID, out info);
        return info;
    }

    /// <summary>
    /// NPC身上的可接任务
    /// </summary>
    public _NpcQuestInfo GetReciveQuest(int groupID, int questID)
    {
        // Returns null if either the group key or the quest key is missing.
        Dictionary<int, _NpcQuestInfo> infos;
        if (!npcListIndex.TryGetValue(groupID, out infos))
            return null;
        _NpcQuestInfo info;
        infos.TryGetValue(questID, out info);
        return info;
    }

    /// <summary>
    /// 接任务的NPC名
    /// </summary>
    public string FindQuestNpcGet(int questID, int groupID)
    {
        Dictionary<int, string> qids;
        string npcName;
        if (listTofindGet.TryGetValue(groupID, out qids) && qids.TryGetValue(questID, out npcName))
            return npcName;
        // Returns an empty string, not null, when no NPC is recorded.
        return string.Empty;
    }

    /// <summary>
    /// 任务是否由界面完成(打开界面而不是寻路到NPC); 本版任务都由NPC接交
    /// </summary>
    public bool UIQuest(Quest quest)
    {
        return false;
    }

    bool PreQuestDone(List<PreQuestItem> items, bool all)
    {
        // With all set, every listed quest must be done; without it, any one is enough, and a null
        // or empty list passes either way. "Done" means a log with a count above 0, so two
        // prerequisites with one done pass in any-mode but fail in all-mode.
        if (items == null || items.Count == 0)
            return true;
        for (int i = 0; i < items.Count; i++)
        {
            QuestLogItem log = GetQuestLog(items[i].questID, items[i].groupID);
            bool done = log != null && log.nAlreadyDoneTimes > 0;
            if (all && !done)
                return false;
            if (!all && done)
                return true;
        }
        return all;
    }

    /// <summary>
    /// 可否接这个任务: 未接, 等级, 职业(32不限), 前置任务, 每天次数, 组次数
    /// </summary>
    bool CanGet(_NpcQuestInfo info)
    {
        // A quest already held in any state cannot be accepted again.
        if (GetQuestByID(info.QuestID, info.groupID) != null)
            return false;
        // Without a main player, the level and occupation checks are skipped rather than failed.
        Player player = UnitySingleton<PlayerManager>.Instance != null ? UnitySingleton<PlayerManager>.Instance.GetMainPlayer() : null;
        if (player != null)
        {
            if (player.byLevel < info.nQuestDisplayLevel)
                return false;
            // Occupation 32 or a negative value allows every occupation; any other value must
            // equal the player's.
            if (info.nQuestOccupation != 32 && info.nQuestOccupation >= 0 && info.nQuestOccupation != player.byOccupation)
                return false;
        }
        // Every quest in m_vPreQuests, and at least one in m_vPreorQuests, must be done.
        if (!PreQuestDone(info.m_vPreQuests, true) || !PreQuestDone(info.m_vPreorQuests, false))
            return false;
        QuestLogItem log = GetQuestLog(info.QuestID, info.groupID);
        // With nQuestRedoTime 1, a quest done once is blocked. A log with 0 completions never
        // blocks, even when nQuestRedoTime is 0.
        if (log != null && log.nAlreadyDoneTimes > 0 && log.nAlreadyDoneTimes >= info.nQuestRedoTime)
            return false;
        QuestGruopInfo limit = GetGroupLimitInfo(info.groupID);
        // A group limit of 0 or below means unlimited. A limit of 2 with two group completions
        // blocks every quest in that group.
        if (limit != null && limit.m_nGroupNumLimit > 0 && GetQuestGroupDoneTime(info.groupID) >= limit.m_nGroupNumLimit)
            return false;
        return true;
    }

    /// <summary>
    /// 刷新可接任务列表 QuestCanGetList
    /// </summary>
    public void GetCanGetList()
    {
        // The list is rebuilt from scratch on each call, covering every entry in npcListIndex.
        QuestCanGetList.Clear();
        foreach (Dictionary<int, _NpcQuestInfo> infos in npcListIndex.Values)
        {
            foreach (_NpcQuestInfo info in infos.Values)
            {
                if (CanGet(info))
                    QuestCanGetList.Add(info);
            }
        }
    }

    /// <summary>
    /// NPC头顶显示的任务图标: 可交 > 可接 > 进行中, 没有任务为-1
    /// </summary>
    public int GetNPCQuestShow(string npcName)
    {
        NpcQuestList list;
        // A null, empty or unknown NPC name gives NONE.
        if (string.IsNullOrEmpty(npcName) || !npcList.TryGetValue(npcName, out list))
            return NPC_QUEST_NONE;

        bool doing = false;
        if (list.questSendList != null)
        {
            for (int i = 0; i < list.questSendList.Count; i++)
            {
                NpcQuestInfo group = list.questSendList[i];
                for (int j = 0; j < group.npcQusetLists.Count; j++)
                {
                    Quest quest = GetQuestByID(group.npcQusetLists[j].QuestID, group.groupID);
                    if (quest == null)
                        continue;
                    // A deliverable quest wins at once, before any accept check runs.
                    if (quest.mQuestState == EQuestState.QUEST_STATE_CANDILIVER)
                        return NPC_QUEST_DELIVER;
                    // In-progress quests only set a flag, because an acceptable quest outranks
                    // them.
                    if (quest.mQuestState == EQuestState.QUEST_STATE_ACTIVE || quest.mQuestState == EQuestState.QUEST_STATE_DOING)
                        doing = true;
                }
            }
        }
        if (list.questGetList != null)
        {
            for (int i = 0; i < list.questGetList.Count; i++)
            {
                NpcQuestInfo group = list.questGetList[i];
                for (int j = 0; j < group.npcQusetLists.Count; j++)
                {
                    // Entries pass through CanGet, so quests the player already holds never show
                    // as acceptable.
                    if (CanGet(group.npcQusetLists[j]))
                        return NPC_QUEST_ACCEPT;
                }
            }
        }
        // DOING is returned only when no quest could be delivered or accepted.
        return doing ? NPC_QUEST_DOING : NPC_QUEST_NONE;
    }
}
