/*
 * Decodes the quests an NPC offers or takes in and records them in lookup tables on the
 * QuestManager singleton. NpcQuestInfo.SetData reads a group ID and a count, then that many
 * _NpcQuestInfo entries, each stamped with the group ID. The bGet flag chooses the tables: true
 * fills listTofindGet with quest ID to NPC name and npcListIndex with quest ID to the entry
 * itself, while false fills only listTofindSend. Both kinds of table are nested by group ID, and
 * each inner dictionary is created on first use and shared by later calls.
 */
using System.Collections.Generic;
using LitJson;

/*
 * 从服务器发来的数据看到NPC拥有哪些任务
 */
public class NpcQuestList
{
    public string npcName;
    public List<NpcQuestInfo> questGetList;
    public List<NpcQuestInfo> questSendList;
}

public class _NpcQuestInfo
{
    public int groupID;

    public int QuestID;

    //等级
    public int nQuestLevel;

    //任务类型
    public EQuestType nQuestType;

    //职业，32职业不限制
    public int nQuestOccupation;

    //势力的要求，33所有势力类型
    public int nQuestCamp;

    //显示等级下限
    public int nQuestDisplayLevel;

    //每天可做次数
    public int nQuestRedoTime;

    //任务名称
    public string questName;

    public List<PreQuestItem> m_vPreQuests;
    public List<PreQuestItem> m_vPreorQuests;

    public static _NpcQuestInfo SetData(BinarySerializer bin,int gID)
    {
        _NpcQuestInfo info = new _NpcQuestInfo();
        info.groupID = gID;
        info.QuestID = bin.ReadInt();

        // Level, type, camp and display level are unsigned single bytes widened to int, so each
        // falls in 0 to 255; only occupation is read as a signed byte, giving -128 to 127.
        info.nQuestLevel = bin.ReadByte();
        info.nQuestType = (EQuestType)bin.ReadByte();

        info.nQuestOccupation = bin.ReadSbyte();
        info.nQuestCamp = bin.ReadByte();

        info.nQuestDisplayLevel = bin.ReadByte();
        info.nQuestRedoTime = bin.ReadInt();
        info.questName = bin.ReadString();

        int nReqNum = bin.ReadInt();
        info.m_vPreQuests = new List<PreQuestItem>();
        for (int i = 0; i < nReqNum; i++)
        {
            PreQuestItem pQuestItem = new PreQuestItem();
            pQuestItem.groupID = bin.ReadInt();
            pQuestItem.questID = bin.ReadInt();
            info.m_vPreQuests.Add(pQuestItem);
        }

        // A second count-prefixed list with the same group/quest pair layout, read straight after
        // the first.
        nReqNum = bin.ReadInt();
        info.m_vPreorQuests = new List<PreQuestItem>();
        for (int i = 0; i < nReqNum; i++)
        {
            PreQuestItem pQuestItem = new PreQuestItem();
            pQuestItem.groupID = bin.ReadInt();
            pQuestItem.questID = bin.ReadInt();
            info.m_vPreorQuests.Add(pQuestItem);
        }

        return info;
    }
}

public class NpcQuestInfo
{
    public int groupID;

    public List<_NpcQuestInfo> npcQusetLists;

    public static NpcQuestInfo SetData(BinarySerializer bin, string npcName, bool bGet = true)
    {
        NpcQuestInfo info = new NpcQuestInfo();
        info.npcQusetLists = new List<_NpcQuestInfo>();
        info.groupID = bin.ReadInt();

        int nReqNum = bin.ReadInt();
        if (!bGet)
        {
            Dictionary<int, string> qids;
            // Fetch or create the per-group map, so entries from several NPCs and several calls
            // collect in one place.
            if (UnitySingleton<QuestManager>.Instance.listTofindSend.ContainsKey(info.groupID))
            {
                qids = UnitySingleton<QuestManager>.Instance.listTofindSend[info.groupID];
            }
            else
            {
                qids = new Dictionary<int, string>();
                UnitySingleton<QuestManager>.Instance.listTofindSend.Add(info.groupID, qids);
            }

            for (int i = 0; i < nReqNum; i++)
            {
                _NpcQuestInfo npcInfo = _NpcQuestInfo.SetData(bin, info.groupID);
                info.npcQusetLists.Add(npcInfo);
                // On send lists a repeated quest ID is skipped without logging, which keeps the
                // first NPC name recorded for it.
                if (!qids.ContainsKey(npcInfo.QuestID))
                {
                    qids.Add(npcInfo.QuestID, npcName);
                }
            }
        }
        else
        {
            Dictionary<int, string> qids;
            if (UnitySingleton<QuestManager>.Instance.listTofindGet.ContainsKey(info.groupID))
            {
                qids = UnitySingleton<QuestManager>.Instance.listTofindGet[info.groupID];
            }
            else
            {
                qids = new Dictionary<int, string>();
                UnitySingleton<QuestManager>.Instance.listTofindGet.Add(info.groupID, qids);
            }

            Dictionary<int, _NpcQuestInfo> infos;
            if (UnitySingleton<QuestManager>.Instance.npcListIndex.ContainsKey(info.groupID))
            {
                infos = UnitySingleton<QuestManager>.Instance.npcListIndex[info.groupID];
            }
            else
            {
                infos = new Dictionary<int,_NpcQuestInfo>();
                UnitySingleton<QuestManager>.Instance.npcListIndex.Add(info.groupID, infos);
            }

            for (int i = 0; i < nReqNum; i++)
            {
                _NpcQuestInfo npcInfo = _NpcQuestInfo.SetData(bin, info.groupID);
                // Every decoded entry goes into the returned list, duplicates included; only the
                // shared tables skip them.
                info.npcQusetLists.Add(npcInfo);

                // A quest ID already present for this group is logged as an error and the first
                // record is kept; for example, if two NPCs offer quest 7 of group 3, the first
                // NPC's name stays in place.
                if (qids.ContainsKey(npcInfo.QuestID))
                {
                    Helper.LogError("Have Same gID  "+ npcInfo.groupID + "  qID " + npcInfo.QuestID);
                }
                else
                {
                    qids.Add(npcInfo.QuestID, npcName);
                }

                if (infos.ContainsKey(npcInfo.QuestID))
                {
                    Helper.LogError("Have Same gID  " + npcInfo.groupID + "  qID " + npcInfo.QuestID);
                }
                else
                {
                    infos.Add(npcInfo.QuestID, npcInfo);
                }
            }
        }

        return info;
    }
}
