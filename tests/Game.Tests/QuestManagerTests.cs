/*
 * Feeds QuestManager binary blocks in the layout the server sends and checks the lists and
 * look-ups the quest windows read. BlobWriter builds the blocks, and Quest, Info and Group each
 * write one quest, one NPC quest entry or one NPC group. The tests chain these into the counts and
 * lists that SetData, AddQuest and NetManager.OnNpcQuestList read in order. Every test starts and
 * ends with an engine reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class QuestManagerTests : IDisposable
{
	readonly QuestManager qm;

	public QuestManagerTests()
	{
		EngineHost.Reset();
		qm = new GameObject("QuestManager").AddComponent<QuestManager>();
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	// ECB_QUEST, MSGS2C_QUESTADDGROUP, QUESTADD, UPDATEQUESTVAR, QUESTCOMPLETE, SHELLQUESTOUT, QUESTREMOVE,
	// GROUPSHELLOUT: the calls the NetManager handlers make, and what the windows read back.
	[Fact]
	public void Handlers_KeepGroupsQuestsAndLogs()
	{
		// The component added in the constructor is the one UnitySingleton returns, so the
		// NetManager handlers reach this same instance.
		Assert.Same(qm, UnitySingleton<QuestManager>.Instance);

		// ECB_QUEST: group 5 with quest 3 (doing, kill 0/10) and quest 4 (already complete); logs
		BlobWriter w = new BlobWriter().Int(1);
		w.Int(5).Text("group5").ULong(1000).Int(2);
		Quest(w, 3, EQuestState.QUEST_STATE_DOING, 1000, ("kill", 0, 10));
		Quest(w, 4, EQuestState.QUEST_STATE_COMPLETE, 1000);
		w.Int(1).Int(2).Int(7).Int(1).ULong(10).ULong(20);   // quest log: group 2 quest 7 done once
		w.Int(1).Int(9).Int(2);                      // group 9 done twice
		qm.ClearAllData();
		qm.SetData(w.Bytes);

		Assert.Equal(new[] { 3 }, qm.NowQuestList.Select(q => q.m_nQuestID));
		Assert.True(qm.QuestIsAccept(3, 5));
		Assert.False(qm.QuestIsAccept(4, 5));
		Assert.False(qm.QuestIsAccept(5, 3));   // quest id first, group second
		Assert.Equal("q3", qm.GetQuestByID(3, 5).m_strQuestName);
		Assert.Equal(1, qm.GetQuestLog(7, 2).nAlreadyDoneTimes);
		Assert.Null(qm.GetQuestLog(2, 7));
		Assert.Equal(2, qm.GetQuestGroupDoneTime(9));

		// QUESTADDGROUP for a group already held keeps its quests
		qm.AddGroup(new QuestGroup { m_nGroupID = 5, m_strGroupName = "renamed", m_mQuests = new Dictionary<int, Quest>() });
		Assert.NotNull(qm.GetQuestByID(3, 5));
		Assert.Single(qm.NowQuestList);

		// QUESTADD
		BlobWriter add = new BlobWriter();
		Quest(add, 8, EQuestState.QUEST_STATE_ACTIVE, 4242);
		// AddQuest reads one quest from the block and reports its id; the 4242 start time becomes
		// the log's last accept time.
		qm.AddQuest(add.Bytes, 6, out int questID);
		Assert.Equal(8, questID);
		Assert.True(qm.QuestIsAccept(8, 6));
		Assert.Equal(2, qm.NowQuestList.Count);
		Assert.Equal(4242ul, qm.GetQuestLog(8, 6).n64LastAcceptTime);

		// UPDATEQUESTVAR, QUESTCOMPLETE
		qm.UpdateQuestValue(new MSGS2C_UPDATEQUESTVAR { nGroupID = 5, nQuestID = 3, nValue = 4, szValName = "kill" });
		Assert.Equal(4, qm.GetQuestByID(3, 5).m_mQuestVariable["kill"].m_nCurrentValue);
		qm.QuestComplete(3, 5);
		Assert.Equal(EQuestState.QUEST_STATE_CANDILIVER, qm.GetQuestByID(3, 5).mQuestState);
		Assert.True(qm.QuestIsAccept(3, 5));

		// SHELLQUESTOUT: gone from the group and the list, counted in the log
		qm.SubmitQuest(3, 5);
		Assert.Null(qm.GetQuestByID(3, 5));
		Assert.False(qm.QuestIsAccept(3, 5));
		Assert.Equal(1, qm.GetQuestLog(3, 5).nAlreadyDoneTimes);
		Assert.Equal(new[] { 8 }, qm.NowQuestList.Select(q => q.m_nQuestID));

		// QUESTREMOVE (given up): gone, not counted
		qm.DelQuest(8, 6);
		Assert.Null(qm.GetQuestByID(8, 6));
		Assert.Empty(qm.NowQuestList);
		// The log entry still exists after DelQuest, with a done count of 0.
		Assert.Equal(0, qm.GetQuestLog(8, 6).nAlreadyDoneTimes);

		// GROUPSHELLOUT: group and its quests gone, group counted
		qm.DelQuestGroup(5);
		Assert.Null(qm.GetQuestByID(4, 5));
		Assert.Equal(1, qm.GetQuestGroupDoneTime(5));

		qm.ClearAllData();
		Assert.Null(qm.GetQuestLog(7, 2));
		Assert.Equal(0, qm.GetQuestGroupDoneTime(9));
	}

	// MSGS2C_NPCLISTANSWER through NetManager.OnNpcQuestList (LZW block), then the look-ups of the
	// quest windows and NPC heads: can-get list (pre-quests, daily redo, group limit), icons, NPC names.
	[Fact]
	public void NpcQuestList_DrivesCanGetListAndNpcIcons()
	{
		NetManager net = new GameObject("NetManager").AddComponent<NetManager>();

		BlobWriter w = new BlobWriter().Int(2);
		w.Int(2).Text("g2").ULong(0).Int(1);
		Quest(w, 20, EQuestState.QUEST_STATE_DOING, 0);
		w.Int(4).Text("g4").ULong(0).Int(1);
		Quest(w, 40, EQuestState.QUEST_STATE_CANDILIVER, 0);
		// Quest 1 of group 1 being done satisfies quest 2's pre-quest (1, 1); quest 3 needs (1,
		// 9), which is not in the log.
		w.Int(2).Int(1).Int(1).Int(1).ULong(0).ULong(0)     // log: quest 1 of group 1 done
			.Int(5).Int(50).Int(1).ULong(0).ULong(0);     // log: quest 50 of group 5 done once
		w.Int(1).Int(3).Int(1);                     // group 3 done once
		qm.SetData(w.Bytes);
		// Group 3 is done once and has a limit of 1, which makes quest 30 unavailable.
		qm.SetGroupLimitNum(3, new QuestGruopInfo { GroupID = 3, m_nGroupNumLimit = 1 });

		// Each NPC is written as its name, then the groups whose quests it gives, then a second
		// group list; chief's second list holds group 2 with quest 20, and merchant's holds group
		// 4 with quest 40.
		BlobWriter npc = new BlobWriter().Int(3);
		npc.Text("chief").Int(1);
		Group(npc, 1, Info(2, "q2", pre: (1, 1)), Info(3, "q3", pre: (1, 9)));
		npc.Int(1);
		Group(npc, 2, Info(20, "q20"));
		npc.Text("merchant").Int(1);
		Group(npc, 3, Info(30, "q30"));           // group limit reached
		npc.Int(1);
		Group(npc, 4, Info(40, "q40"));
		npc.Text("guard").Int(1);
		Group(npc, 5, Info(50, "q50", redo: 1));  // done once, once a day
		npc.Int(0);
		byte[] raw = npc.Bytes;
		// The NPC block is LZW-encoded inside the message, the form OnNpcQuestList reads.
		MSGS2C_NPCLISTANSWER msg = new MSGS2C_NPCLISTANSWER { data = new LZW().lzw_encode(raw, (uint)raw.Length) };
		net.OnNpcQuestList(new CmdInfo(MySerializer.Serialize(msg)));

		Assert.Equal(new[] { "chief", "merchant", "guard" }, qm.npcList.Keys);
		Assert.Equal("q2", qm.GetReciveQuest(1, 2).questName);
		Assert.Null(qm.GetReciveQuest(2, 1));
		Assert.Equal("chief", qm.FindQuestNpcGet(2, 1));
		Assert.Equal("merchant", qm.FindQuestNpcGet(30, 3));
		// Quest 40 appears only in the merchant's second list, and FindQuestNpcGet finds no NPC
		// for it.
		Assert.Equal(string.Empty, qm.FindQuestNpcGet(40, 4));

		qm.GetCanGetList();
		// Only quest 2 remains: 3 lacks its pre-quest, 30 hits the group limit, 50 was done with
		// one redo, and 20 and 40 are already held.
		Assert.Equal(new[] { (1, 2) }, qm.QuestCanGetList.Select(i => (i.groupID, i.QuestID)));

		Assert.Equal(QuestManager.NPC_QUEST_ACCEPT, qm.GetNPCQuestShow("chief"));
		// Quest 40 is in the CANDILIVER state, so the merchant shows deliver; the guard's only
		// quest, 50, is used up.
		Assert.Equal(QuestManager.NPC_QUEST_DELIVER, qm.GetNPCQuestShow("merchant"));
		Assert.Equal(QuestManager.NPC_QUEST_NONE, qm.GetNPCQuestShow("guard"));
		Assert.Equal(QuestManager.NPC_QUEST_NONE, qm.GetNPCQuestShow("nobody"));

		// accepting quest 2 takes it off the can-get list; the chief then only has quest 20 in progress
		BlobWriter add = new BlobWriter();
		Quest(add, 2, EQuestState.QUEST_STATE_ACTIVE, 0);
		qm.AddQuest(add.Bytes, 1, out _);
		// AddQuest updates the can-get list itself, with no new GetCanGetList call.
		Assert.Empty(qm.QuestCanGetList);
		Assert.Equal(QuestManager.NPC_QUEST_DOING, qm.GetNPCQuestShow("chief"));
	}

	// ---- server data blocks, in the layout Quest/QuestGroup/NpcQuestInfo.SetData read ----

	static void Quest(BlobWriter w, int id, EQuestState state, ulong start, params (string name, int cur, int fin)[] vars)
	{
		// Fields in order: id, three ints, name and two more texts, type, state, an int, two
		// 64-bit times with the start first, two bytes, an int, a byte, then the variable count
		// and each variable's name, a text, and the current and final values.
		w.Int(id).Int(10).Int(0).Int(32).Text("q" + id).Text("desc").Text("dist").Int((int)EQuestType.QUESTTYPE_NEW_COMMON).Int((int)state).Int(1)
			.ULong(start).ULong(0).Byte(1).Byte(1).Int(0).Byte(0).Int(vars.Length);
		foreach (var v in vars)
			w.Text(v.name).Text("var").Int(v.cur).Int(v.fin);
	}

	static Action<BlobWriter> Info(int id, string name, (int g, int q)? pre = null, int redo = 0)
	{
		return w =>
		{
			// The redo count is the int before the name; after the name come the pre-quest list (a
			// count, then group and quest) and an empty trailing list.
			w.Int(id).Byte(10).Byte((byte)EQuestType.QUESTTYPE_NEW_COMMON).Byte(32).Byte(33).Byte(1).Int(redo).Text(name);
			if (pre.HasValue)
				w.Int(1).Int(pre.Value.g).Int(pre.Value.q);
			else
				w.Int(0);
			w.Int(0);
		};
	}

	// NetManager reads the group id, then NpcQuestInfo.SetData reads it again, then the count
	static void Group(BlobWriter w, int groupID, params Action<BlobWriter>[] infos)
	{
		w.Int(groupID).Int(groupID).Int(infos.Length);
		foreach (Action<BlobWriter> info in infos)
			info(w);
	}

	class BlobWriter
	{
		readonly List<byte> buf = new List<byte>();
		public byte[] Bytes { get { return buf.ToArray(); } }
		public BlobWriter Int(int v) { buf.AddRange(BitConverter.GetBytes(v)); return this; }
		public BlobWriter ULong(ulong v) { buf.AddRange(BitConverter.GetBytes(v)); return this; }
		public BlobWriter Byte(byte v) { buf.Add(v); return this; }
		/// <summary>
		/// A text is a 4-byte count of its CONST.MyEncoding bytes followed by those bytes, so the
		/// count is in bytes, not characters.
		/// </summary>
		public BlobWriter Text(string s) { byte[] b = CONST.MyEncoding.GetBytes(s); Int(b.Length); buf.AddRange(b); return this; }
	}
}
