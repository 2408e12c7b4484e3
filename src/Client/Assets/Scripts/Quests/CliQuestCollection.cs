/*
 * Reads a quest group header, then exactly m_nTotalSubCount quests from the same stream, each
 * tagged with the group's ID and indexed by quest ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class QuestGroup
{
    public Dictionary<int, Quest> m_mQuests;

    public ulong m_nQuestStartTime;
    public string m_strGroupName;
    public int m_nGroupID;
    public int m_nTotalSubCount;

    public QuestGroup()
    {
        m_nQuestStartTime = 0;
        m_strGroupName = string.Empty;
    }

    public static QuestGroup SetData(BinarySerializer bin)
    {
        QuestGroup pGroup = new QuestGroup();
        pGroup.m_nGroupID = bin.ReadInt();
        pGroup.m_strGroupName = bin.ReadString();
        pGroup.m_nQuestStartTime = bin.ReadULong();
        pGroup.m_nTotalSubCount = bin.ReadInt();
        pGroup.m_mQuests = new Dictionary<int, Quest>();

        for (int i = 0; i < pGroup.m_nTotalSubCount; i++)
        {
            Quest pQuest = new Quest(pGroup.m_nGroupID);
            pQuest.SetData(bin);
            // Dictionary.Add throws on a repeated quest ID, and each Quest.SetData call may also
            // add that quest to QuestManager's active list.
            pGroup.m_mQuests.Add(pQuest.m_nQuestID, pQuest);
        }
        return pGroup;
    }
}

public class QuestLogItem
{
    public int nAlreadyDoneTimes;
    public ulong n64LastAcceptTime;
    public ulong n64LastFinishTime;
}
