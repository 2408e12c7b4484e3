// Stand-in for the game's servers: the answers for quests & NPCs and for chat, friends, mail and team.
using System;
using System.Collections.Generic;

/// <summary>一个任务 (服务器的任务表): 由哪个 NPC 发放/收取, 前置任务, 目标 (杀怪数), 奖励金钱 (与经验)</summary>
public class SrvQuestDef
{
	public int Group, Id, Npc, Level = 1, Name, Desc, Money, Exp;
	public string Title, Text, Target;
	public int Need;			// 目标数量, 0 = 接了即可交
	public int TargetName;		// 目标名 (语言表 id)
	public int PreGroup, PreId;
}

public class SrvQuestState
{
	public SrvQuestDef Def;
	public EQuestState State;
	public int Value;
	public ulong Start;
}

public class SrvMail
{
	public uint Id;
	public string From, Title, Text, Time;
	public int State = 1;		//1 新, 2 已读
	public long DelTime;
	public SrvGoodsDef Goods;	//附件 (系统邮件), null 为无
	public int Amount;
}

public class SrvRoleQuestsAndFriends
{
	public readonly List<SrvMail> Mails = new List<SrvMail>();
	public readonly Dictionary<int, List<uint>> Relations = new Dictionary<int, List<uint>>();	//1 好友, 2 黑名单, 3 仇人
	public readonly Dictionary<long, SrvQuestState> Quests = new Dictionary<long, SrvQuestState>();
	public readonly HashSet<long> Done = new HashSet<long>();
	public readonly byte[] Bounty = new byte[9];	//悬赏榜 9 格的状态: 0 可接, 1 进行中, 2 完成
	public readonly byte[] BountyQuality = { 1, 2, 3, 4, 5, 1, 2, 3, 4 };	//各格的品质 (刷新时重掷可接的格)
	public int BountyKills;		//进行中的悬赏已杀的山贼
}

public partial class SrvGate
{
	public const int NPC_ELDER = 101001;	//村长: 地图 101 的第一个形象 (SrvMaps: 图号 x 1000 + 序号), 数据里的 VillageChief
	const int NpcNameId = 930001;
	public static readonly List<SrvQuestDef> QuestTable = new List<SrvQuestDef>
	{
		new SrvQuestDef { Group = 1, Id = 1, Npc = NPC_ELDER, Name = 930003, Desc = 930004, Title = "Meet the Elder", Text = "Talk to the village elder", Money = 100 },
		new SrvQuestDef { Group = 1, Id = 2, Npc = NPC_ELDER, Name = 930005, Desc = 930006, Title = "Clear the Fields", Text = "Drive the bandits out", Target = "bandit", TargetName = 930008, Need = 5, Money = 300, Exp = 200, PreGroup = 1, PreId = 1 },
		new SrvQuestDef { Group = 2, Id = 7, Npc = NPC_ELDER, Name = 930009, Desc = 930010, Title = "Bandit Scout", Text = "Fell a bandit near the village", Target = "bandit", TargetName = 930008, Need = 1, Money = 200, PreGroup = 1, PreId = 1 },
	};
	static readonly Dictionary<uint, SrvRoleQuestsAndFriends> questsAndFriendsState = new Dictionary<uint, SrvRoleQuestsAndFriends>();
	/// <summary>在线的角色 (本网关连接)</summary>
	static readonly Dictionary<uint, SrvGate> online = new Dictionary<uint, SrvGate>();
	/// <summary>角色最后一次下线的时间 (秒)</summary>
	static readonly Dictionary<uint, uint> offlineAt = new Dictionary<uint, uint>();

	static SrvGate Online(string name)
	{
		foreach (SrvGate g in online.Values)
			if (!g.conn.Closed && g.role != null && string.Equals(g.role.Name, name, StringComparison.OrdinalIgnoreCase))
				return g;
		return null;
	}

	static List<SrvGate> OnlineIn(int zone)
	{
		List<SrvGate> list = new List<SrvGate>();
		foreach (SrvGate g in online.Values)
			if (!g.conn.Closed && g.ticket.Zone.zoneid == zone)
				list.Add(g);
		return list;
	}

	SrvRoleQuestsAndFriends QuestsAndFriends
	{
		get { return Mine(questsAndFriendsState); }
	}

	static long QKey(int group, int id)
	{
		return ((long)group << 32) | (uint)id;
	}

	static SrvQuestDef FindQuest(int group, int id)
	{
		foreach (SrvQuestDef d in QuestTable)
			if (d.Group == group && d.Id == id)
				return d;
		return null;
	}

	bool listsSent;	//本连接已发过角色的关系、邮件与永久任务列表

	partial void QuestsAndSocial(byte package, byte[] body, ref bool handled)
	{
		if (body.Length < 15)
			return;
		byte type = body[14];
		online[role.Id] = this;
		if (!listsSent)	//每次进图: 好友/黑名单/仇人, 邮件, 永久任务
		{
			listsSent = true;
			for (int t = 1; t <= 3; t++)
				SendRelationList(t);
			SendRelationUpdate();
			SendMailList();
			SendEverQuests();
		}
		if (package == CMD.MSG_C2LOGIC_BASEMSG && type == (byte)stMessageGameServerToClient.MSGC2S_RUNSCRIPT)
			handled = RunScript(SrvWorld.Text(MySerializer.Deserialize<MSGC2S_RUNSCRIPT>(body).szContent));
		else if (package == CMD.MSG_C2LOGIC_BASEMSG && type == (byte)stMessageGameServerToClient.REQ_ROLEQUEST_NPCLIST)
			handled = NpcQuestList();
		else if (package == CMD.MSG_C2LOGIC_BASEMSG && type == (byte)stMessageGameServerToClient.REQ_CHAT_NEW)
			handled = Chat(MySerializer.Deserialize<MSGC2S_NEWCHAT>(body));
		else if (package == CMD.MSG_C2LOGIC_BASEMSG && type == (byte)stMessageGameServerToClient.REQ_TOUCHNPC)
		{
			MSGC2S_TOUCHNPC m = MySerializer.Deserialize<MSGC2S_TOUCHNPC>(body);
			handled = TalkBox((int)m.nNpcID);
		}
		else if (package == (byte)stMessageGameServerToClient.MOVE_RELATION)
			handled = RelationMsg(type, body);
		else if (package == (byte)stMessageGameServerToClient.MOVE_MAILRECORD)
			handled = MailMsg(type, body);
		else if (package == (byte)stMessageGameServerToClient.MOVE_ROLEQUEST)
			handled = QuestMsg(type, body);
		else if (package == 3)	//MSG2PACKAGE.ID_MSG_TEAM
			handled = TeamMsg(type, body);
		else if (package == 70)	//MSGC2S_REWARDQUEST: 每日悬赏
			handled = BountyMsg(type, body);
		else if (package == 67 && type == 6)	//MSGC2S_MATCHROOM_JOIN
			handled = JoinMatch(MySerializer.Deserialize<MSGC2S_MATCHROOM_JOIN>(body));
		else if (package == 84)	//MSGC2S_PRE: 神器活动 (特殊任务)
			handled = EverQuestMsg(type, body);
	}

	// ---------------- H: quests & NPCs ----------------

	public const string NPC_ELDER_NAME = "VillageChief";

	/// <summary>带任务的 NPC 表 (任务标记与可接列表): 各 NPC 的接取/交付任务, 按任务组; 组 id 由 NetManager 与 NpcQuestInfo.SetData 各读一次</summary>
	bool NpcQuestList()
	{
		SrvBlob b = new SrvBlob();
		b.Int(1).Str(NPC_ELDER_NAME);
		for (int list = 0; list < 2; list++)	//接取, 交付 (本 NPC 两者相同)
		{
			List<int> groups = new List<int>();
			foreach (SrvQuestDef d in QuestTable)
				if (d.Npc == NPC_ELDER && !groups.Contains(d.Group))
					groups.Add(d.Group);
			b.Int(groups.Count);
			foreach (int g in groups)
			{
				List<SrvQuestDef> qs = QuestTable.FindAll(d => d.Npc == NPC_ELDER && d.Group == g);
				b.Int(g).Int(g).Int(qs.Count);
				foreach (SrvQuestDef d in qs)
				{
					b.Int(d.Id).Byte((byte)d.Level).Byte((byte)EQuestType.QUESTTYPE_NEW_COMMON).Byte(32).Byte(0).Byte((byte)d.Level).Int(1).Str(d.Name.ToString());
					if (d.PreGroup != 0)
						b.Int(1).Int(d.PreGroup).Int(d.PreId);
					else
						b.Int(0);
					b.Int(0);
				}
			}
		}
		MSGS2C_NPCLISTANSWER a = new MSGS2C_NPCLISTANSWER();
		a.data = SrvBlob.Lzw(b.ToArray());
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	/// <summary>NPC 的任务选项: 可接的 (前置已完成, 未接未做过) 与本 NPC 的进行中/可交的任务</summary>
	List<SrvQuestState> NpcOptions(int npc)
	{
		SrvRoleQuestsAndFriends s = QuestsAndFriends;
		List<SrvQuestState> list = new List<SrvQuestState>();
		foreach (SrvQuestDef d in QuestTable)
		{
			if (d.Npc != npc)
				continue;
			SrvQuestState q;
			if (s.Quests.TryGetValue(QKey(d.Group, d.Id), out q))
				list.Add(q);
			else if (!s.Done.Contains(QKey(d.Group, d.Id)) && role.Level >= d.Level
				&& (d.PreGroup == 0 || s.Done.Contains(QKey(d.PreGroup, d.PreId))))
				list.Add(new SrvQuestState { Def = d, State = EQuestState.QUEST_STATE_NONE });
		}
		return list;
	}

	bool TalkBox(int npc)
	{
		bool known = false;
		foreach (SrvQuestDef d in QuestTable)
			known |= d.Npc == npc;
		if (!known)
			return false;
		List<SrvQuestState> opts = NpcOptions(npc);
		MSGS2C_OPENNEWTALKBOX t = new MSGS2C_OPENNEWTALKBOX();
		t.nNpcID = npc;
		t.ucStyle = 2;
		t.ucNPCtext = NpcNameId;
		t._talk = opts.Count > 0 ? 930002u : 930007u;
		t._talkParams = string.Empty;
		t.data = new NewQuestInfo[opts.Count];
		for (int i = 0; i < opts.Count; i++)
		{
			SrvQuestState q = opts[i];
			NewQuestInfo n = new NewQuestInfo();
			n.name = q.Def.Name;
			n.level = (byte)q.Def.Level;
			n.type = (byte)EQuestType.QUESTTYPE_NEW_COMMON;
			n.state = (byte)q.State;
			n.group = (ushort)q.Def.Group;
			n._quest = (ushort)q.Def.Id;
			n.done = (byte)q.Value;
			n._total = (byte)q.Def.Need;
			t.data[i] = n;
		}
		t.num = t.data.Length;
		conn.Send(t);
		return true;
	}

	MSGS2C_QUESTDETAIL Detail(SrvQuestState q, int npc)
	{
		MSGS2C_QUESTDETAIL d = new MSGS2C_QUESTDETAIL();
		d.groupID = (uint)q.Def.Group;
		d.questID = (uint)q.Def.Id;
		d._name = q.Def.Name;
		d._level = (byte)q.Def.Level;
		d._type = (byte)EQuestType.QUESTTYPE_NEW_COMMON;
		d._state = (byte)q.State;
		d._done = (byte)q.Value;
		d._total = (byte)q.Def.Need;
		d._desc = q.Def.Desc;
		d.npcID = (uint)npc;
		for (int i = 0; i < d.rewardBasic.Length; i++)
			d.rewardBasic[i] = new RewardBasic();
		d.rewardBasic[0]._type = 1;
		d.rewardBasic[0]._value = q.Def.Money;
		d.rewards = new RewardInfo[0];
		return d;
	}

	/// <summary>Quest.SetData 的布局 (名称/描述为语言表 id 的文字)</summary>
	static byte[] QuestBlob(SrvQuestState q)
	{
		SrvBlob b = new SrvBlob();
		b.Int(q.Def.Id).Int(q.Def.Level).Int(0).Int(0).Str(q.Def.Name.ToString()).Str(q.Def.Desc.ToString()).Str(NpcNameId.ToString());
		b.Int((int)EQuestType.QUESTTYPE_NEW_COMMON).Int((int)q.State).Int(q.Def.Level).ULong(q.Start).ULong(0);
		b.Byte(1).Byte(1);
		if (q.Def.PreGroup != 0)
			b.Int(1).Int(q.Def.PreGroup).Int(q.Def.PreId);
		else
			b.Int(0);
		b.Byte(1).Int(0).Int(0).Int(q.Def.Exp > 0 ? 2 : 1).Int(1).Int(q.Def.Money);	//奖励: 无物品, 金钱 (类型 1), 有则经验 (类型 0)
		if (q.Def.Exp > 0)
			b.Int(0).Int(q.Def.Exp);
		if (q.Def.Need > 0)
			b.Int(1).Str(q.Def.Target).Str(q.Def.TargetName.ToString()).Int(q.Value).Int(q.Def.Need);
		else
			b.Int(0);
		return b.ToArray();
	}

	/// <summary>进图的任务数据 (ECB_QUEST, QuestManager.SetData 的布局): 各组 (组号, 组名, 开始时间, 任务数, 各任务的 QuestBlob), 交过的任务记录, 组记录 (无)</summary>
	public static byte[] QuestData(SrvRole r)
	{
		SrvRoleQuestsAndFriends s;
		if (!questsAndFriendsState.TryGetValue(r.Id, out s))
			s = new SrvRoleQuestsAndFriends();
		SrvBlob b = new SrvBlob();
		List<int> groups = new List<int>();
		foreach (SrvQuestState q in s.Quests.Values)
			if (!groups.Contains(q.Def.Group))
				groups.Add(q.Def.Group);
		b.Int(groups.Count);
		foreach (int g in groups)
		{
			List<SrvQuestState> qs = new List<SrvQuestState>(s.Quests.Values).FindAll(q => q.Def.Group == g);
			b.Int(g).Str("group" + g).ULong(qs[0].Start).Int(qs.Count);
			foreach (SrvQuestState q in qs)
				b.Bytes(QuestBlob(q));
		}
		b.Int(s.Done.Count);
		foreach (long key in s.Done)
			b.Int((int)(key >> 32)).Int((int)key).Int(1).ULong(0).ULong(0);
		return b.Int(0).ToArray();
	}

	bool QuestMsg(byte type, byte[] body)
	{
		SrvRoleQuestsAndFriends s = QuestsAndFriends;
		switch (type)
		{
			case 6:	//MSGC2S_TALKBOXSELECT: 选项序号从 1 起, para[0] = NPC
				{
					MSGC2S_TALKBOXSELECT m = MySerializer.Deserialize<MSGC2S_TALKBOXSELECT>(body);
					List<SrvQuestState> opts = NpcOptions(m.para[0]);
					if (m.nSelectRet < 1 || m.nSelectRet > opts.Count)
						return true;
					conn.Send(Detail(opts[m.nSelectRet - 1], m.para[0]));
					return true;
				}
			case 1:	//MSGC2S_ACCEPTQUEST
				{
					MSGC2S_ACCEPTQUEST m = MySerializer.Deserialize<MSGC2S_ACCEPTQUEST>(body);
					SrvQuestState q = NpcOptions((int)m.npcID).Find(x => x.Def.Group == m.groupID && x.Def.Id == m.questID);
					if (q == null || q.State != EQuestState.QUEST_STATE_NONE)
						return true;
					bool newGroup = true;
					foreach (SrvQuestState o in s.Quests.Values)
						newGroup &= o.Def.Group != q.Def.Group;
					q.State = q.Def.Need > 0 ? EQuestState.QUEST_STATE_ACTIVE : EQuestState.QUEST_STATE_CANDILIVER;
					q.Start = (ulong)SrvWorld.NowMs();
					s.Quests[QKey(q.Def.Group, q.Def.Id)] = q;
					if (newGroup)
					{
						MSGS2C_QUESTADDGROUP g = (MSGS2C_QUESTADDGROUP)Activator.CreateInstance(typeof(MSGS2C_QUESTADDGROUP), true);
						g.nGroupID = q.Def.Group;
						g.nSubQuestCount = QuestTable.FindAll(x => x.Group == q.Def.Group).Count;
						g.startTime = q.Start;
						g.szGroupName = "group" + q.Def.Group;
						conn.Send(g);
					}
					MSGS2C_QUESTADD a = new MSGS2C_QUESTADD();
					a.nGroupID = q.Def.Group;
					a.data = QuestBlob(q);
					a.num = a.data.Length;
					conn.Send(a);
					Program.Log("gate", role.Name + " accepts quest " + q.Def.Group + "/" + q.Def.Id);
					if (q.Def.Group == 2 && q.Def.Id == 7)
						RechargeGuide();
					return true;
				}
			case 2:	//MSGC2S_SHELLOUTQUEST
				{
					MSGC2S_SHELLOUTQUEST m = MySerializer.Deserialize<MSGC2S_SHELLOUTQUEST>(body);
					long key = QKey((int)m.groupID, (int)m.questID);
					SrvQuestState q;
					if (!s.Quests.TryGetValue(key, out q) || q.State != EQuestState.QUEST_STATE_CANDILIVER || q.Def.Npc != m.npcID)
						return true;
					s.Quests.Remove(key);
					s.Done.Add(key);
					role.Money += q.Def.Money;
					MSGS2C_SHELLQUESTOUT o = new MSGS2C_SHELLQUESTOUT();
					o.nGroupID = q.Def.Group;
					o.nQuestID = q.Def.Id;
					conn.Send(o);
					SendGold();
					if (q.Def.Exp > 0)
						AddExp(q.Def.Exp);
					SendEverQuestChange();
					Program.Log("gate", role.Name + " hands in quest " + q.Def.Group + "/" + q.Def.Id);
					return true;
				}
			case 5:	//MSGC2S_QUESTDISBAND: 放弃
				{
					MSGC2S_QUESTDISBAND m = MySerializer.Deserialize<MSGC2S_QUESTDISBAND>(body);
					long key = QKey(m.nGroupID, m.nQuestID);
					if (!s.Quests.Remove(key))
						return true;
					MSGS2C_QUESTREMOVE r = new MSGS2C_QUESTREMOVE();
					r.nGroupID = m.nGroupID;
					r.nQuestID = m.nQuestID;
					conn.Send(r);
					return true;
				}
			case 3:	//MSGC2S_QUERYQUESTDETAIL: 任务日志里的详情
				{
					MSGC2S_QUERYQUESTDETAIL m = MySerializer.Deserialize<MSGC2S_QUERYQUESTDETAIL>(body);
					SrvQuestState q;
					if (!s.Quests.TryGetValue(QKey((int)m.groupID, (int)m.questID), out q))
					{
						SrvQuestDef d = FindQuest((int)m.groupID, (int)m.questID);
						if (d == null)
							return true;
						q = new SrvQuestState { Def = d, State = EQuestState.QUEST_STATE_NONE };
					}
					MSGS2C_QUESTDETAIL_V2 v = new MSGS2C_QUESTDETAIL_V2();
					v.msgtype = (byte)QUESTMSGTYPE.QUESTMSGTYPE_GETDETAIL;
					v.groupID = (uint)q.Def.Group;
					v.questID = (uint)q.Def.Id;
					v.data = QuestBlob(q);
					v.num = (uint)v.data.Length;
					conn.Send(v);
					return true;
				}
		}
		return false;
	}

	// 打倒怪物: 以它为目标的进行中任务计数加一, 数够了可以交 (客户端 OnQuestComplete)
	void QuestKill(string monster)
	{
		if (Array.IndexOf(QuestsAndFriends.Bounty, (byte)1) >= 0 && string.Equals(monster, "bandit", StringComparison.OrdinalIgnoreCase) && QuestsAndFriends.BountyKills < BountyNeed)
			QuestsAndFriends.BountyKills++;	//进行中的悬赏 (H7) 也算
		foreach (SrvQuestState q in QuestsAndFriends.Quests.Values)
		{
			if (q.State != EQuestState.QUEST_STATE_ACTIVE || !string.Equals(q.Def.Target, monster, StringComparison.OrdinalIgnoreCase))
				continue;
			MSGS2C_UPDATEQUESTVAR v = new MSGS2C_UPDATEQUESTVAR();
			v.nGroupID = q.Def.Group;
			v.nQuestID = q.Def.Id;
			v.nValue = ++q.Value;
			v.szValName = q.Def.Target;
			conn.Send(v);
			if (q.Value < q.Def.Need)
				continue;
			q.State = EQuestState.QUEST_STATE_CANDILIVER;
			MSGS2C_QUESTCOMPLETE c = (MSGS2C_QUESTCOMPLETE)Activator.CreateInstance(typeof(MSGS2C_QUESTCOMPLETE), true);
			c.nGroupID = q.Def.Group;
			c.nQuestID = q.Def.Id;
			conn.Send(c);
		}
	}

	// ---------------- H8: artifact event ("EverQuest"): quests counted from the role's quest log ----------------

	public const int EVERQUEST_ID = 1;
	/// <summary>活动任务: (任务 id, 描述, 须完成的任务组/任务, 奖励物品原始名, 数量)</summary>
	static readonly object[][] EverQuests = { new object[] { 1, "Hand in Meet the Elder", 1, 1, "hp_potion_small", 3 } };
	const string EVERQUEST_TOTAL = "mp_potion_small";
	static readonly Dictionary<uint, HashSet<int>> everClaimed = new Dictionary<uint, HashSet<int>>();

	HashSet<int> EverClaimed
	{
		get { return Mine(everClaimed); }
	}

	/// <summary>状态: 1 未完成, 2 可领, 3 已领 (0 为总奖励)</summary>
	byte EverState(object[] q)
	{
		if (EverClaimed.Contains((int)q[0]))
			return 3;
		return (byte)(QuestsAndFriends.Done.Contains(QKey((int)q[2], (int)q[3])) ? 2 : 1);
	}

	byte EverTotalState()
	{
		if (EverClaimed.Contains(0))
			return 3;
		foreach (object[] q in EverQuests)
			if (EverState(q) != 3)
				return 1;
		return 2;
	}

	static EverQuestTotalRewards[] EverGoods(string name, int n)
	{
		EverQuestTotalRewards[] g = new EverQuestTotalRewards[6];
		for (int i = 0; i < g.Length; i++)
			g[i] = new EverQuestTotalRewards();
		g[0].nGoodsIndex = GoodsByName(name).Index;
		g[0].nGoodsNum = n;
		return g;
	}

	void SendEverQuests()
	{
		MSGS2C_PRE_SPECIALQUESTLIST l = new MSGS2C_PRE_SPECIALQUESTLIST();
		l.nID = EVERQUEST_ID;
		l.szTitle = "Artifact Hunt";
		l.szDesc = "This week";
		l.nTotalRewardsState = EverTotalState();
		l.goods = EverGoods(EVERQUEST_TOTAL, 2);
		List<EverQuestList> qs = new List<EverQuestList>();
		foreach (object[] q in EverQuests)
		{
			EverQuestList e = new EverQuestList();
			e.nQuestID = (int)q[0];
			e.nFinalValue = 1;
			e.nState = EverState(q);
			e.nCurValue = e.nState == 1 ? 0 : 1;
			e.szQuestDesc = (string)q[1];
			e.szGetDesc = "Quests of Elder Wang";
			e.szRewardDesc = q[5] + " x " + q[4];
			e.goods = EverGoods((string)q[4], (int)q[5]);
			qs.Add(e);
		}
		l.data = qs.ToArray();
		l.num = l.data.Length;
		conn.Send(l);
	}

	void SendEverQuestChange()
	{
		foreach (object[] q in EverQuests)
		{
			MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY n = new MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY();
			n.nID = EVERQUEST_ID;
			n.nQuestID = (int)q[0];
			n.nFinalValue = 1;
			n.nState = EverState(q);
			n.nCurValue = n.nState == 1 ? 0 : 1;
			conn.Send(n);
		}
		MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE t = new MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE();
		t.nID = EVERQUEST_ID;
		t.nTotalRewardsState = EverTotalState();
		conn.Send(t);
	}

	bool EverQuestMsg(byte type, byte[] body)
	{
		string goods = null;
		int n = 0, id;
		if (type == 2)	//MSGC2S_PRE_SPECIALQUEST_GETREWARD: 可领的任务奖励
		{
			id = MySerializer.Deserialize<MSGC2S_PRE_SPECIALQUEST_GETREWARD>(body).nQuestID;
			object[] q = Array.Find(EverQuests, x => (int)x[0] == id);
			if (q == null || EverState(q) != 2)
				return true;
			goods = (string)q[4];
			n = (int)q[5];
		}
		else if (type == 3)	//MSGC2S_PRE_SPECIALQUEST_GETTOTALREWARD: 全部领完后的总奖励
		{
			id = 0;
			if (EverTotalState() != 2)
				return true;
			goods = EVERQUEST_TOTAL;
			n = 2;
		}
		else
			return false;
		if (BagGive(Bag, GoodsByName(goods), n, true) == n)
			return true;	//背包满
		EverClaimed.Add(id);
		SendEverQuestChange();
		Program.Log("gate", role.Name + " claims artifact reward " + id);
		return true;
	}

	// ---------------- I: chat ----------------

	MSGS2C_NEWCHAT ChatFrom(int type, string target, byte[] text)
	{
		MSGS2C_NEWCHAT c = new MSGS2C_NEWCHAT();
		c.nType = type;
		c.nSenderType = 100;
		c.nSenderID = (int)role.Id;
		c.nSenderCamp = role.Country;
		c.strSenderName = role.Name;
		c.strTargetName = target ?? string.Empty;
		c.data = text;
		c.num = text.Length;
		return c;
	}

	/// <summary>按频道转发: 私聊给对方并回显给自己, 队伍给队员, 其余频道给本区在线的人</summary>
	bool Chat(MSGC2S_NEWCHAT m)
	{
		int len = m.data == null ? 0 : Math.Min(m.num, m.data.Length);
		string said = len == 0 ? string.Empty : CONST.MyEncoding.GetString(m.data, 0, len).TrimEnd('\0');
		if (said.Length == 0)
			return true;
		byte[] text = CONST.MyEncoding.GetBytes(said);
		string target = SrvWorld.Text(m.strTargetNam);
		switch ((ECHATTYPE)m.nType)
		{
			case ECHATTYPE.CHAT_PRIVATE:
				{
					SrvGate to = Online(target);
					if (to == null)
						return true;
					MSGS2C_NEWCHAT c = ChatFrom(m.nType, to.role.Name, text);
					to.conn.Send(c);
					if (to != this)
						conn.Send(c);
					return true;
				}
			case ECHATTYPE.CHAT_TEAM:
				{
					foreach (SrvGate g in TeamOf(this))
						g.conn.Send(ChatFrom(m.nType, target, text));
					return true;
				}
			case ECHATTYPE.CHAT_FAMILY:
				return false;
			default:
				foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
					g.conn.Send(ChatFrom(m.nType, target, text));
				return true;
		}
	}

	/// <summary>队伍成员 (在线); 无队伍时为空</summary>
	static List<SrvGate> TeamOf(SrvGate g)
	{
		List<SrvGate> list = new List<SrvGate>();
		SrvTeam t;
		if (teams.TryGetValue(g.role.Id, out t))
			foreach (uint id in t.Members)
			{
				SrvGate o;
				if (online.TryGetValue(id, out o) && !o.conn.Closed)
					list.Add(o);
			}
		return list;
	}

	// ---------------- I14-I16: team ----------------

	public class SrvTeam
	{
		public uint Leader;
		public readonly List<uint> Members = new List<uint>();
	}
	static readonly Dictionary<uint, SrvTeam> teams = new Dictionary<uint, SrvTeam>();
	/// <summary>待答复: (被邀请者/队长, 邀请者/申请者)</summary>
	static readonly HashSet<KeyValuePair<uint, uint>> invites = new HashSet<KeyValuePair<uint, uint>>(), asks = new HashSet<KeyValuePair<uint, uint>>();

	static void SendToOnline(uint id, object msg)
	{
		SrvGate g;
		if (online.TryGetValue(id, out g) && !g.conn.Closed)
			g.conn.Send(msg);
	}

	static void SendTeamList(SrvTeam t)
	{
		MSGS2C_ADDTEAMMEMBERLIST l = new MSGS2C_ADDTEAMMEMBERLIST();
		l.dwLeaderID = t.Leader;
		List<TeamMember> ms = new List<TeamMember>();
		foreach (uint id in t.Members)
		{
			SrvAccount owner;
			SrvRole r = FindRoleById(id, out owner);
			SrvGate g;
			TeamMember m = new TeamMember();
			m.szName = r.Name;
			m.dwUserID = r.Id;
			m.headid = r.Head;
			m.dwCamp = r.Country;
			m.dwGender = r.Gender;
			m.dwOccupation = r.Occupation;
			m.byLevel = (byte)r.Level;
			m.byOnline = (byte)(online.TryGetValue(id, out g) && !g.conn.Closed ? 1 : 0);
			ms.Add(m);
		}
		l.data = ms.ToArray();
		l.num = (byte)l.data.Length;
		foreach (uint id in t.Members)
			SendToOnline(id, l);
	}

	/// <summary>入队: who 加入 leader 的队伍 (无队伍则新建)</summary>
	static void JoinTeam(uint leader, uint who)
	{
		SrvTeam t;
		if (!teams.TryGetValue(leader, out t))
		{
			t = new SrvTeam { Leader = leader };
			t.Members.Add(leader);
			teams[leader] = t;
		}
		if (t.Members.Count >= 4 || teams.ContainsKey(who))
			return;
		t.Members.Add(who);
		teams[who] = t;
		SendTeamList(t);
	}

	/// <summary>离队/被踢: 通知全队; 剩一人则解散</summary>
	static void LeaveTeam(uint who)
	{
		SrvTeam t;
		if (!teams.TryGetValue(who, out t))
			return;
		MSGS2C_DELETETEAMMEMBER d = new MSGS2C_DELETETEAMMEMBER();
		d.id = who;
		foreach (uint id in t.Members)
			SendToOnline(id, d);
		t.Members.Remove(who);
		teams.Remove(who);
		if (t.Members.Count == 1)
		{
			MSGS2C_DELETETEAM x = new MSGS2C_DELETETEAM();
			x.id = t.Members[0];
			SendToOnline(t.Members[0], x);
			teams.Remove(t.Members[0]);
		}
		else if (t.Leader == who)
			ChangeLeader(t, t.Members[0]);
	}

	static void ChangeLeader(SrvTeam t, uint to)
	{
		t.Leader = to;
		MSGS2C_CHANGETEAMLEADER c = new MSGS2C_CHANGETEAMLEADER();
		c.nNewLeaderID = to;
		foreach (uint id in t.Members)
			SendToOnline(id, c);
	}

	/// <summary>from 邀请 to 入队 (from 为队长或无队伍), 或 from 申请加入 to 的队伍</summary>
	static bool Invite(SrvRole from, SrvRole to, bool ask)
	{
		SrvTeam t;
		if (to == null || to == from || teams.ContainsKey(ask ? from.Id : to.Id))
			return false;
		if (!ask && teams.TryGetValue(from.Id, out t) && t.Leader != from.Id)
			return false;
		if (ask && teams.TryGetValue(to.Id, out t) && t.Leader != to.Id)
			return false;
		(ask ? asks : invites).Add(new KeyValuePair<uint, uint>(to.Id, from.Id));
		if (ask)
		{
			MSGS2C_QUESTIFAGREED2LETMEIN q = new MSGS2C_QUESTIFAGREED2LETMEIN();
			q.dwReqUserID = from.Id;
			q.szName = from.Name;
			SendToOnline(to.Id, q);
		}
		else
		{
			MSGS2C_QUESTIFAGREED2JOINTEAM q = new MSGS2C_QUESTIFAGREED2JOINTEAM();
			q.dwReqUserID = from.Id;
			q.szName = from.Name;
			SendToOnline(to.Id, q);
		}
		return true;
	}

	bool TeamMsg(byte type, byte[] body)
	{
		SrvTeam t;
		bool leader = teams.TryGetValue(role.Id, out t) && t.Leader == role.Id;
		SrvAccount owner;
		switch (type)
		{
			case 7:	//MSGC2S_INVITE2TEAM
				Invite(role, FindRoleIn(ticket.Zone.zoneid, SrvWorld.Text(MySerializer.Deserialize<MSGC2S_INVITE2TEAM>(body).szName), out owner), false);
				return true;
			case 8:	//MSGC2S_REQUESTJOINTEAM
				{
					MSGC2S_REQUESTJOINTEAM m = MySerializer.Deserialize<MSGC2S_REQUESTJOINTEAM>(body);
					Invite(role, FindRoleById(m.dwBeReqUserID, out owner), true);
					return true;
				}
			case 9:	//MSGC2S_ANSWERINVITE2TEAM: 同意则入邀请者的队伍
				{
					MSGC2S_ANSWERINVITE2TEAM m = MySerializer.Deserialize<MSGC2S_ANSWERINVITE2TEAM>(body);
					if (invites.Remove(new KeyValuePair<uint, uint>(role.Id, m.dwReqUserID)) && m.bAgreed == 1)
						JoinTeam(m.dwReqUserID, role.Id);
					return true;
				}
			case 10:	//MSGC2S_ANSWERREQUESTJOINTEAM: 队长同意则申请者入队
				{
					MSGC2S_ANSWERREQUESTJOINTEAM m = MySerializer.Deserialize<MSGC2S_ANSWERREQUESTJOINTEAM>(body);
					if (asks.Remove(new KeyValuePair<uint, uint>(role.Id, m.dwReqUserID)) && m.bAgreed == 1 && (leader || t == null))
						JoinTeam(role.Id, m.dwReqUserID);
					return true;
				}
			case 4:	//MSGC2S_LEAVETEAM
				LeaveTeam(role.Id);
				return true;
			case 3:	//MSGC2S_KICKFROMTEAM: 队长踢人
				{
					uint id = MySerializer.Deserialize<MSGC2S_KICKFROMTEAM>(body).dwUserID;
					if (leader && id != role.Id && t.Members.Contains(id))
						LeaveTeam(id);
					return true;
				}
			case 6:	//MSGC2S_CHANGELEADER
				{
					uint id = MySerializer.Deserialize<MSGC2S_CHANGELEADER>(body).dwUserID;
					if (leader && id != role.Id && t.Members.Contains(id))
						ChangeLeader(t, id);
					return true;
				}
		}
		return false;
	}

	// ---------------- I: friends, blacklist, enemies ----------------

	static SrvRole FindRoleIn(int zone, string name, out SrvAccount owner)
	{
		foreach (SrvAccount a in SrvWorld.Accounts.Values)
			foreach (SrvRole r in a.RolesIn(zone))
				if (string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					owner = a;
					return r;
				}
		owner = null;
		return null;
	}

	static SrvRole FindRoleById(uint id, out SrvAccount owner)
	{
		foreach (SrvAccount a in SrvWorld.Accounts.Values)
			foreach (List<SrvRole> list in a.Roles.Values)
				foreach (SrvRole r in list)
					if (r.Id == id)
					{
						owner = a;
						return r;
					}
		owner = null;
		return null;
	}

	List<uint> Relation(int type)
	{
		List<uint> l;
		if (!QuestsAndFriends.Relations.TryGetValue(type, out l))
			QuestsAndFriends.Relations[type] = l = new List<uint>();
		return l;
	}

	static FriendInfo Info(SrvRole r, SrvAccount owner)
	{
		FriendInfo f = new FriendInfo();
		f.id = r.Id;
		f.accid = owner == null ? 0 : owner.Id;
		f.szName = r.Name;
		f.level = (uint)r.Level;
		f.occupation = r.Occupation;
		f.headid = r.Head;
		f.camp = r.Country;
		f.mapid = (uint)r.MapId;
		SrvGate g;
		f.bLine = (byte)(online.TryGetValue(r.Id, out g) && !g.conn.Closed || acted.Contains(r.Id) ? 1 : 0);
		return f;
	}

	void SendRelationList(int type)
	{
		MSGS2C_NRELATION_LIST l = new MSGS2C_NRELATION_LIST();
		l.nType = type;
		List<FriendInfo> infos = new List<FriendInfo>();
		foreach (uint id in Relation(type))
		{
			SrvAccount owner;
			SrvRole r = FindRoleById(id, out owner);
			if (r != null)
				infos.Add(Info(r, owner));
		}
		l.data = infos.ToArray();
		l.num = l.data.Length;
		conn.Send(l);
	}

	/// <summary>上线/下线: 告诉名单里有本角色的每个在线角色 (在线, 地图, 等级)</summary>
	void SendRelationUpdate()
	{
		FriendInfo f = Info(role, null);
		MSGS2C_NRELATION_UPDATE u = new MSGS2C_NRELATION_UPDATE();
		u.id = f.id;
		u.level = f.level;
		u.occupation = f.occupation;
		u.camp = f.camp;
		u.mapid = f.mapid;
		u.bLine = f.bLine;
		foreach (SrvGate g in online.Values)
		{
			SrvRoleQuestsAndFriends o;
			if (g != this && !g.conn.Closed && questsAndFriendsState.TryGetValue(g.role.Id, out o))
				foreach (List<uint> l in o.Relations.Values)
					if (l.Contains(role.Id))
					{
						g.conn.Send(u);
						break;
					}
		}
	}

	void RemoveRelation(int type, uint id)
	{
		if (!Relation(type).Remove(id))
			return;
		MSGS2C_NRELATION_REMOVE rm = new MSGS2C_NRELATION_REMOVE();
		rm.nType = type;
		rm.id = id;
		conn.Send(rm);
	}

	public const int RELATION_MOVE_GEMS = 10;	//传送到好友/仇人身边的价格

	/// <summary>传送到名单里在线的角色所在的地图与位置, 收元宝</summary>
	void MoveToRelation(int type, uint id)
	{
		SrvAccount owner;
		SrvRole r = FindRoleById(id, out owner);
		if (r == null || !Relation(type).Contains(id) || Info(r, owner).bLine == 0)
			return;
		if (role.Gem < RELATION_MOVE_GEMS)
		{
			Notify(NOT_ENOUGH_GEM);	//元宝不足
			return;
		}
		role.Gem -= RELATION_MOVE_GEMS;
		MSGS2C_SCRIPT_CHANGE_PRO g = new MSGS2C_SCRIPT_CHANGE_PRO();
		g.nTragType = (int)AroundRoleType.PLAYER;
		g.nTragetID = (int)role.Id;
		g.nProType = (int)NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM;
		g.nProValue = role.Gem;
		conn.Send(g);
		role.MapId = r.MapId;
		role.X = r.X + 1;
		role.Z = r.Z;
		SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
		Program.Log("gate", role.Name + " moves to " + r.Name + " on map " + role.MapId + " for " + RELATION_MOVE_GEMS + " gems");
	}

	bool RelationMsg(byte type, byte[] body)
	{
		switch (type)
		{
			case 1:	//MSGC2S_NRELATION_ADD: 好友/黑名单/仇人, 三者互斥
				{
					MSGC2S_NRELATION_ADD m = MySerializer.Deserialize<MSGC2S_NRELATION_ADD>(body);
					SrvAccount owner;
					SrvRole r = FindRoleIn(ticket.Zone.zoneid, SrvWorld.Text(m.szName), out owner);
					Program.Log("gate", role.Name + " adds '" + SrvWorld.Text(m.szName) + "' as relation " + m.nType + (r == null ? ": no such role" : ""));
					if (m.nType < 1 || m.nType > 3 || r == null || r == role || Relation(m.nType).Contains(r.Id))
						return true;
					for (int t = 1; t <= 3; t++)
						if (t != m.nType)
							RemoveRelation(t, r.Id);
					Relation(m.nType).Add(r.Id);
					MSGS2C_NRELATION_ADD a = new MSGS2C_NRELATION_ADD();
					a.nType = m.nType;
					a.data = Info(r, owner);
					conn.Send(a);
					SrvGate to;
					if (m.nType == 1 && online.TryGetValue(r.Id, out to) && !to.conn.Closed)
					{
						MSGS2C_NRELATION_BEADDNOTIFY n = new MSGS2C_NRELATION_BEADDNOTIFY();
						n.nType = 1;
						n.szName = role.Name;
						to.conn.Send(n);
					}
					return true;
				}
			case 2:	//MSGC2S_NRELATION_DEL
				{
					MSGC2S_NRELATION_DEL m = MySerializer.Deserialize<MSGC2S_NRELATION_DEL>(body);
					RemoveRelation(m.nType, m.id);
					return true;
				}
			case 4:	//MSGC2S_NRELATION_REVENGEMOVE: 传送到仇人身边
			case 6:	//MSGC2S_NRELATION_FRIENDMOVE: 传送到好友身边
				MoveToRelation(type == 4 ? 3 : 1, type == 4 ? MySerializer.Deserialize<MSGC2S_NRELATION_REVENGEMOVE>(body).id : MySerializer.Deserialize<MSGC2S_NRELATION_FRIENDMOVE>(body).id);
				return true;
			case 7:	//MSGC2S_NRELATION_GETNMDEMONLIST: SDK 给的 Facebook 好友 (账号 id) 在本区的角色
				{
					MSGC2S_NRELATION_GETNMDEMONLIST m = MySerializer.Deserialize<MSGC2S_NRELATION_GETNMDEMONLIST>(body);
					List<GameFriendInfoFacebook> infos = new List<GameFriendInfoFacebook>();
					foreach (SrvAccount a in SrvWorld.Accounts.Values)
						if (Array.IndexOf(m.accid ?? new uint[0], a.Id) >= 0 && a.RolesIn(ticket.Zone.zoneid).Count > 0)
						{
							FriendInfo f = Info(a.RolesIn(ticket.Zone.zoneid)[0], a);
							infos.Add(new GameFriendInfoFacebook { accid = a.Id, roleid = f.id, szName = f.szName, level = f.level, camp = (byte)f.camp, headPic = (byte)f.headid, occupation = (byte)f.occupation, servername = ticket.Zone.szName, isonline = f.bLine, offlinetime = offlineAt.ContainsKey(f.id) ? offlineAt[f.id] : 0 });
						}
					MSGS2C_NRELATION_NMDEMONLIST l = new MSGS2C_NRELATION_NMDEMONLIST();
					l.infos = infos.ToArray();
					l.num = l.infos.Length;
					conn.Send(l);
					return true;
				}
			case 3:	//MSGC2S_NRELATION_CHECK: 本区有此角色时回其名字 (私聊)
				{
					MSGC2S_NRELATION_CHECK m = MySerializer.Deserialize<MSGC2S_NRELATION_CHECK>(body);
					SrvAccount owner;
					SrvRole to = FindRoleIn(ticket.Zone.zoneid, SrvWorld.Text(m.strname), out owner);
					MSGS2C_NRELATION_CHECK c = new MSGS2C_NRELATION_CHECK();
					c.strname = to == null ? string.Empty : to.Name;
					conn.Send(c);
					return true;
				}
		}
		return false;
	}

	// ---------------- I: mail ----------------

	static uint nextMail = 1;
	const uint MAIL_SYSTEM = 100127;	//语言表: 系统 (系统邮件的发件人)

	static Email ToEmail(SrvMail m)
	{
		Email e = new Email();
		e.mailid = m.Id;
		e.delTime = (uint)m.DelTime;
		e.nState = m.State;
		e.nType = 0;
		e.accessory = (ushort)(m.Goods == null ? 0 : 1);
		e.szfromName = m.From ?? string.Empty;
		e.szsendtime = m.Time;
		e.sztitle = m.Title;
		e.fromID = m.From == null ? MAIL_SYSTEM : 0;
		return e;
	}

	/// <summary>系统邮件 (带附件): 存入角色的邮箱, 在线即到</summary>
	void SendSystemMail(string title, string text, SrvGoodsDef goods, int amount)
	{
		SrvMail mail = new SrvMail();
		mail.Title = title;
		mail.Text = text;
		mail.Goods = goods;
		mail.Amount = amount;
		Deliver(role.Id, mail);
	}

	/// <summary>投递: 编号, 时刻, 30 天后删; 存入收件人的邮箱, 在线即到</summary>
	static void Deliver(uint to, SrvMail mail)
	{
		mail.Id = nextMail++;
		mail.Time = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm");
		mail.DelTime = SrvWorld.NowMs() / 1000 + 30 * 24 * 3600;
		SrvRoleQuestsAndFriends dest;
		if (!questsAndFriendsState.TryGetValue(to, out dest))
			questsAndFriendsState[to] = dest = new SrvRoleQuestsAndFriends();
		dest.Mails.Add(mail);
		SrvGate g;
		if (online.TryGetValue(to, out g) && !g.conn.Closed)
		{
			MSGS2C_MAILRECORD_ADD a = new MSGS2C_MAILRECORD_ADD();
			a.data = ToEmail(mail);
			g.conn.Send(a);
		}
	}

	/// <summary>邮件内容; 附件按 UIEmail.SetEmailInfo 的布局: 个数, 每件 类型, 编号, Goods.SetBaseInfo</summary>
	void SendMailContent(SrvMail mail)
	{
		MSGS2C_MAILRECORD_CONTENT c = new MSGS2C_MAILRECORD_CONTENT();
		c.mailid = mail.Id;
		c.sztext = mail.Text;
		c.data = new byte[0];
		if (mail.Goods != null)
		{
			SrvBlob b = new SrvBlob();
			b.Int(1).Int(1).Int(mail.Goods.Index).Bytes(GoodsBlob(new SrvGoods { Id = mail.Id, Def = mail.Goods, Amount = mail.Amount }));
			c.data = b.ToArray();
		}
		c.num = c.data.Length;
		conn.Send(c);
	}

	void SendMailList()
	{
		MSGS2C_MAILRECORD_LIST l = new MSGS2C_MAILRECORD_LIST();
		l.emaillist = QuestsAndFriends.Mails.ConvertAll(ToEmail).ToArray();
		l.num = l.emaillist.Length;
		conn.Send(l);
	}

	bool MailMsg(byte type, byte[] body)
	{
		SrvRoleQuestsAndFriends s = QuestsAndFriends;
		switch (type)
		{
			case 1:	//MSGC2S_MAILRECORD_SEND: 收件人为本区的角色; 在线则即时到达
				{
					MSGC2S_MAILRECORD_SEND m = MySerializer.Deserialize<MSGC2S_MAILRECORD_SEND>(body);
					SrvAccount owner;
					SrvRole to = FindRoleIn(ticket.Zone.zoneid, SrvWorld.Text(m.sztoName), out owner);
					MSGS2C_MAILRECORD_SEND res = new MSGS2C_MAILRECORD_SEND();
					string title = SrvWorld.Text(m.sztitle), text = SrvWorld.Text(m.sztext);
					if (to == null || title.Length == 0 || text.Length == 0)
					{
						res.nResult = 1;
						conn.Send(res);
						return true;
					}
					SrvMail mail = new SrvMail();
					mail.From = role.Name;
					mail.Title = title;
					mail.Text = text;
					conn.Send(res);
					Program.Log("gate", role.Name + " mails '" + title + "' to " + to.Name);
					Deliver(to.Id, mail);
					return true;
				}
			case 2:	//MSGC2S_MAILRECORD_REQUEST: 内容, 标为已读
				{
					MSGC2S_MAILRECORD_REQUEST m = MySerializer.Deserialize<MSGC2S_MAILRECORD_REQUEST>(body);
					SrvMail mail = s.Mails.Find(x => x.Id == m.mailid);
					if (mail == null)
						return true;
					mail.State = 2;
					SendMailContent(mail);
					return true;
				}
			case 4:	//MSGC2S_MAILRECORD_GETITEM: 附件入包; 包满则拒绝, 放下一部分则余下留在邮件里
				{
					SrvMail mail = s.Mails.Find(x => x.Id == MySerializer.Deserialize<MSGC2S_MAILRECORD_GETITEM>(body).mailid);
					if (mail == null || mail.Goods == null)
						return true;
					int left = BagGive(Bag, mail.Goods, mail.Amount, true);
					Program.Log("gate", role.Name + " takes " + (mail.Amount - left) + " " + mail.Goods.Name + " from mail " + mail.Id);
					if (left > 0)
					{
						Notify(BAG_FULL);
						if (left < mail.Amount)
						{
							mail.Amount = left;
							SendMailContent(mail);
						}
						return true;
					}
					mail.Goods = null;
					MSGS2C_MAILRECORD_REMOVE rm = new MSGS2C_MAILRECORD_REMOVE();
					rm.mailid = mail.Id;
					conn.Send(rm);
					MSGS2C_MAILRECORD_UPDATE u = new MSGS2C_MAILRECORD_UPDATE();
					u.mailid = mail.Id;
					u.delTime = (uint)mail.DelTime;
					u.accessory = 0;
					u.readflag = (ushort)mail.State;
					conn.Send(u);
					return true;
				}
			case 3:	//MSGC2S_MAILRECORD_DELQUEST: 1 全部, 2 已读, 3 单封
				{
					MSGC2S_MAILRECORD_DELQUEST m = MySerializer.Deserialize<MSGC2S_MAILRECORD_DELQUEST>(body);
					if (m.delType == 1)
						s.Mails.Clear();
					else if (m.delType == 2)
						s.Mails.RemoveAll(x => x.State == 2);
					else if (m.delType == 3)
					{
						if (s.Mails.RemoveAll(x => x.Id == m.mailid) == 0)
							return true;
					}
					else
						return true;
					MSGS2C_MAILRECORD_DEL d = new MSGS2C_MAILRECORD_DEL();
					d.delType = m.delType;
					d.mailid = m.mailid;
					conn.Send(d);
					return true;
				}
		}
		return false;
	}

	// ---------------- I5: GM console (chat "//command args") ----------------

	/// <summary>由服务器代为行动的角色 (算作在线)</summary>
	static readonly HashSet<uint> acted = new HashSet<uint>();

	/// <summary>GM: 服务器替本区的另一角色 (不在本连接上) 对自己行动: addfriend 加自己为好友, kill 击杀自己,
	/// say 在世界频道说话, invite 邀请自己入队, join 申请加入自己的队伍, room N 开副本 N 的组队匹配</summary>
	string ActAs(string name, string act, string rest)
	{
		SrvAccount owner;
		SrvRole r = FindRoleIn(ticket.Zone.zoneid, name, out owner);
		if (r == null || r == role)
			return "no such role: " + name;
		acted.Add(r.Id);
		switch (act)
		{
			case "addfriend":
				{
					SrvRoleQuestsAndFriends o;
					if (!questsAndFriendsState.TryGetValue(r.Id, out o))
						questsAndFriendsState[r.Id] = o = new SrvRoleQuestsAndFriends();
					List<uint> l;
					if (!o.Relations.TryGetValue(1, out l))
						o.Relations[1] = l = new List<uint>();
					if (!l.Contains(role.Id))
						l.Add(role.Id);
					MSGS2C_NRELATION_BEADDNOTIFY n = new MSGS2C_NRELATION_BEADDNOTIFY();
					n.nType = 1;
					n.szName = r.Name;
					conn.Send(n);
					break;
				}
			case "kill":
				{
					MSGS2C_ENEMYATTACK k = new MSGS2C_ENEMYATTACK();
					k.szName = r.Name;
					conn.Send(k);
					break;
				}
			case "say":
				{
					MSGS2C_NEWCHAT c = ChatFrom((int)ECHATTYPE.CHAT_WORLD, string.Empty, CONST.MyEncoding.GetBytes(rest));
					c.nSenderID = (int)r.Id;
					c.nSenderCamp = r.Country;
					c.strSenderName = r.Name;
					foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
						g.conn.Send(c);
					break;
				}
			case "invite":
			case "join":
				if (!Invite(r, role, act == "join"))
					return "refused";
				break;
			case "express":	//出发护送使者 (O16)
				return ExpressFor(r) ?? "refused";
			case "room":	//开组队副本的匹配: 全区聊天里出现加入链接 (I4)
				{
					int index;
					if (!int.TryParse(rest, out index) || SrvRoom.Find(index) == null)
						return "no such room: " + rest;
					s_teams[(int)r.Id] = new List<uint> { r.Id };
					s_teamSince[(int)r.Id] = SrvWorld.NowMs();
					MSGS2C_MATCHROOM_CREATENOTIFY n = new MSGS2C_MATCHROOM_CREATENOTIFY();
					n.msgtype = (byte)ESHOW_MATCH_MSG.SHOW_ROOM_SYS;
					n.index = index;
					n.matchindex = (int)r.Id;
					n.szName = r.Name;
					foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
						g.conn.Send(n);
					break;
				}
			default:
				return "unknown action: " + act;
		}
		return r.Name + " " + act;
	}

	// H7: 每日悬赏榜: 9 格, 每格一个杀山贼的悬赏 (任务组 900, 任务号 = 格号), 按格的品质给经验与金钱; 同时只能进行一个.
	// 地图上的山贼一只 (倒下不再来), 副本里各一只: 一个悬赏杀一只
	const int BountyGroup = 900, BountyNeed = 1, BountyRefreshGems = 20;
	const float BountyExtraRate = 0.5f;	//额外奖励: 当日完成的悬赏之奖励的比例

	bool BountyMsg(byte type, byte[] body)
	{
		byte[] board = QuestsAndFriends.Bounty;
		int doing = Array.IndexOf(board, (byte)1);	//进行中的格 (0 起)
		switch (type)
		{
			case 1:	//MSGC2S_QUERYREWARDQUESTLIST
				SendBountyList();
				return true;
			case 3:	//MSGC2S_QUERYREWARDQUESTDETAIL: Quest.DaySetData 的布局
				{
					int pos = MySerializer.Deserialize<MSGC2S_QUERYREWARDQUESTDETAIL>(body).nPosID;
					if (pos < 1 || pos > board.Length)
						return true;
					int quality = QuestsAndFriends.BountyQuality[pos - 1];
					SrvBlob b = new SrvBlob();
					b.Int(pos).Int(role.Level).Int(0).Int(0).Str("930101").Str("930101").Str("930102");
					b.Int((int)EQuestType.QUESTTYPE_NEW_COMMON).Int(board[pos - 1]).Int(1).ULong(0).ULong(0).Byte(1).Byte(1).Int(0);
					b.Byte(1).Int(0).Int(0).Int(2).Int(1).Int(100 * quality).Int(2).Int(200 * quality);	//奖励: 经验, 金钱
					b.Int(1).Str("bandit").Str("930103").Int(board[pos - 1] == 2 ? BountyNeed : board[pos - 1] == 1 ? QuestsAndFriends.BountyKills : 0).Int(BountyNeed);
					MSGS2C_QUERYREWARDQUESTDETAIL d = new MSGS2C_QUERYREWARDQUESTDETAIL();
					d.nPosID = pos;
					d.nGroupID = BountyGroup;
					d.nQuestID = (uint)pos;
					d.nRate = 1f;
					d.extrarate = BountyExtraRate;
					d.nQfinshGems = 5 * quality;
					d.data = b.ToArray();
					d.num = d.data.Length;
					conn.Send(d);
					return true;
				}
			case 2:	//MSGC2S_ACCEPTREWARDQUEST: 已有进行中的或此格不可接时拒绝 (ret 0)
				{
					int pos = MySerializer.Deserialize<MSGC2S_ACCEPTREWARDQUEST>(body).nPosID;
					MSGS2C_ACCEPTREWARDQUEST a = new MSGS2C_ACCEPTREWARDQUEST();
					a.nPosID = pos;
					if (pos >= 1 && pos <= board.Length && board[pos - 1] == 0 && doing < 0)
					{
						board[pos - 1] = 1;
						QuestsAndFriends.BountyKills = 0;
						SetVar("reward_quest_accept_day", Var("reward_quest_accept_day") + 1);
						a.ret = 1;
					}
					conn.Send(a);
					return true;
				}
			case 4:	//MSGC2S_SHELLOUTREWARDQUEST: 交进行中的悬赏, 杀够了才可交
				if (doing >= 0 && QuestsAndFriends.BountyKills >= BountyNeed)
				{
					MSGS2C_SHELLOUTREWARDQUEST o = new MSGS2C_SHELLOUTREWARDQUEST();
					o.nPosID = doing + 1;
					BountyDone(doing, o);
				}
				return true;
			case 7:	//MSGC2S_QFINSHREWARDQUEST: 付详情的 nQfinshGems 元宝, 进行中的悬赏立即完成
				if (doing >= 0)
				{
					int gems = 5 * QuestsAndFriends.BountyQuality[doing];
					if (role.Gem < gems)
					{
						Notify(NOT_ENOUGH_GEM);	//元宝不足
						return true;
					}
					SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= gems);
					MSGS2C_QFINSHREWARDQUEST q = new MSGS2C_QFINSHREWARDQUEST();
					q.nPosID = doing + 1;
					BountyDone(doing, q);
				}
				return true;
			case 6:	//MSGC2S_REFRESHREWARDQUESTLIST: 重掷可接各格的品质; 每天免费 5 次 (VIP 加 gemOfferReward 次), 之后每次 20 元宝
				{
					int used = Var("refresh_reward_quest_list_day"), free = 5;
					foreach (System.Text.RegularExpressions.Match m in VipRows())
						if (IntAttr(m.Groups[1].Value, "viplevel") == VipLevel())
							free += IntAttr(m.Groups[1].Value, "gemOfferReward");
					if (used >= free && role.Gem < BountyRefreshGems)
					{
						Notify(NOT_ENOUGH_GEM);
						return true;
					}
					if (used >= free)
						SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= BountyRefreshGems);
					for (int i = 0; i < board.Length; i++)
						if (board[i] == 0)
							QuestsAndFriends.BountyQuality[i] = (byte)SrvWorld.Rand.Next(1, 6);
					SetVar("refresh_reward_quest_list_day", used + 1);
					MSGS2C_REFRESHREWARDQUESTLIST r = new MSGS2C_REFRESHREWARDQUESTLIST();
					r.ret = 1;
					conn.Send(r);	//客户端随即等新的列表 (UpDateList)
					SendBountyList();
					return true;
				}
			case 5:	//MSGC2S_SHELLOUTREWARDQUESTEXTRA: 当日九个悬赏都完成了, 额外奖励领一次
				if (Array.TrueForAll(board, x => x == 2) && Var("reward_quest_shellout_extra_day") == 0)
				{
					int[] extra = BountyExtra();
					AddExp(extra[0]);
					role.Money += extra[1];
					SendGold();
					SetVar("reward_quest_shellout_extra_day", 1);
					conn.Send(new MSGS2C_QUERYREWARDQUESTEXTRA());	//客户端读类型 7 为已领 (收起按钮)
					Program.Log("gate", role.Name + " claims the bounty extra " + extra[0] + " exp, " + extra[1] + " gold");
				}
				return true;
		}
		return false;
	}

	// 悬赏榜的列表, 及额外奖励之数
	void SendBountyList()
	{
		SrvBlob b = new SrvBlob();
		for (int pos = 1; pos <= QuestsAndFriends.Bounty.Length; pos++)
			b.Int(pos).Byte(QuestsAndFriends.BountyQuality[pos - 1]).UInt(BountyGroup).UInt((uint)pos).Byte(QuestsAndFriends.Bounty[pos - 1]);
		MSGS2C_QUERYREWARDQUESTLIST l = new MSGS2C_QUERYREWARDQUESTLIST();
		l.data = b.ToArray();
		l.num = l.data.Length;
		conn.Send(l);
		SendBountyExtra();
	}

	// 额外奖励之数: 客户端读类型 5 为 MSGS2C_QUERYREWARDQUESTEXTRA 的布局 (InitOtherDesc)
	void SendBountyExtra()
	{
		int[] extra = BountyExtra();
		MSGS2C_QUERYREWARDQUESTEXTRA e = new MSGS2C_QUERYREWARDQUESTEXTRA();
		e.msgtype = 5;
		e.nExp = (uint)extra[0];
		e.nGold = (uint)extra[1];
		conn.Send(e);
	}

	// 额外奖励: 当日完成的悬赏之经验与金钱的 BountyExtraRate
	int[] BountyExtra()
	{
		int q = 0;
		for (int i = 0; i < QuestsAndFriends.Bounty.Length; i++)
			if (QuestsAndFriends.Bounty[i] == 2)
				q += QuestsAndFriends.BountyQuality[i];
		return new[] { (int)(100 * q * BountyExtraRate), (int)(200 * q * BountyExtraRate) };
	}

	// 悬赏完成 (交了或立即完成): 按品质给详情所示的经验与金钱, 回客户端
	void BountyDone(int slot, MSGS2C_REWARDQUEST answer)
	{
		int quality = QuestsAndFriends.BountyQuality[slot];
		QuestsAndFriends.Bounty[slot] = 2;
		AddExp(100 * quality);
		role.Money += 200 * quality;
		SendGold();
		conn.Send(answer);
		Program.Log("gate", role.Name + " completes bounty " + (slot + 1) + " for " + 100 * quality + " exp, " + 200 * quality + " gold");
		SendBountyExtra();
	}

	// 新的一天 (PvpAndPve.cs NewDay): 悬赏榜换新, 告诉客户端
	void BountyNewDay()
	{
		SrvRoleQuestsAndFriends s = QuestsAndFriends;
		Array.Clear(s.Bounty, 0, s.Bounty.Length);
		for (int i = 0; i < s.BountyQuality.Length; i++)
			s.BountyQuality[i] = (byte)(i % 5 + 1);
		s.BountyKills = 0;
		SendBountyList();
	}

	// I4: 别人开的组队匹配 (按开者的角色 id), 聊天链接加入
	static readonly Dictionary<int, List<uint>> s_teams = new Dictionary<int, List<uint>>();
	static readonly Dictionary<int, long> s_teamSince = new Dictionary<int, long>();	//队伍开出匹配的时刻

	bool JoinMatch(MSGC2S_MATCHROOM_JOIN m)
	{
		SrvRoom r = SrvRoom.Find(m.index);
		List<uint> team;
		if (r == null || !s_teams.TryGetValue(m.matchindex, out team) || s_matching.ContainsKey(role.Id) || s_inRoom.ContainsKey(role.Id))
			return true;
		if (role.Level < r.Levellimit)
			Notify(100208);
		else if (role.Strength < r.Costpower)
			Notify(160603);
		else
		{
			team.Add(role.Id);
			s_matching[role.Id] = m.index;
			//队里还在匹配的在线角色都得知人数与已匹配的秒数 (如 PvpAndPve.cs SyncMatch)
			TellMatch(team.FindAll(id => s_matching.ContainsKey(id) && s_matching[id] == m.index), m.index, s_teamSince[m.matchindex], team.Count);
		}
		return true;
	}

	/// <summary>GM 脚本: addmoney N, addgem N, addexp N, give 物品 N, mail 物品 N, as 角色 动作; 结果以系统频道消息回给 GM</summary>
	bool RunScript(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string result;
		int n;
		if (w.Length == 2 && w[0].Equals("addmoney", StringComparison.OrdinalIgnoreCase) && int.TryParse(w[1], out n))
		{
			role.Money = Math.Max(0, role.Money + n);
			SendGold();
			result = "money " + role.Money;
		}
		else if (w.Length == 2 && w[0].Equals("addgem", StringComparison.OrdinalIgnoreCase) && int.TryParse(w[1], out n))
		{
			role.Gem = Math.Max(0, role.Gem + n);
			MSGS2C_SCRIPT_CHANGE_PRO gem = new MSGS2C_SCRIPT_CHANGE_PRO();
			gem.nTragType = (int)AroundRoleType.PLAYER;
			gem.nTragetID = (int)role.Id;
			gem.nProType = (int)NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM;
			gem.nProValue = role.Gem;
			conn.Send(gem);
			result = "gems " + role.Gem;
		}
		else if (w.Length == 3 && w[0].Equals("give", StringComparison.OrdinalIgnoreCase) && int.TryParse(w[2], out n) && n > 0 && GoodsByName(w[1]) != null)
		{
			//物品入包, 再弹出"获得物品"框 (脚本的 GETGOODSTIP)
			SrvGoodsDef def = GoodsByName(w[1]);
			int got = n - BagGive(Bag, def, n, true);
			MSGS2C_SCRIPT_GETGOODSTIP tip = new MSGS2C_SCRIPT_GETGOODSTIP();
			tip.szTitle = "GM";
			tip.data = new ServerShowGood[] { new ServerShowGood { nGoodsIndex = def.Index, nGoodsNum = got } };
			tip.num = tip.data.Length;
			if (got > 0)
				conn.Send(tip);
			result = "given " + got + " " + def.Name;
		}
		else if (w.Length == 3 && w[0].Equals("mail", StringComparison.OrdinalIgnoreCase) && int.TryParse(w[2], out n) && n > 0 && GoodsByName(w[1]) != null)
		{
			SendSystemMail("GM", "Goods attached: " + n + " " + w[1], GoodsByName(w[1]), n);	//系统邮件, 附件由收件人取 (I12)
			result = "mailed " + n + " " + w[1];
		}
		else if (w.Length == 2 && w[0].Equals("addexp", StringComparison.OrdinalIgnoreCase) && int.TryParse(w[1], out n) && n > 0)
		{
			AddExp(n);	//同杀怪得经验: 经验, 升级; 升级后够等级的技能
			GrantSkills();
			PetShareExp(n);	//出战的宠物同得经验
			result = "level " + role.Level + ", exp " + role.Exp;
		}
		else if (w.Length <= 2 && w.Length > 0 && w[0].Equals("tradewar", StringComparison.OrdinalIgnoreCase) && (w.Length == 1 || w[1] == "end"))
			result = TradeWarGm(w.Length == 1 ? string.Empty : "end");	//商会战的时钟
		else if (w.Length == 1 && w[0].Equals("movie", StringComparison.OrdinalIgnoreCase))
			result = PlayOpening();	//开场剧情
		else if (w.Length >= 3 && w[0].Equals("as", StringComparison.OrdinalIgnoreCase))
			result = ActAs(w[1], w[2].ToLowerInvariant(), line.Substring(line.IndexOf(w[2]) + w[2].Length).Trim());
		else
			result = "unknown command: " + line;
		Program.Log("gate", role.Name + " runs script '" + line + "': " + result);
		MSGS2C_NEWCHAT c = ChatFrom((int)ECHATTYPE.CHAT_SYSTEM, role.Name, CONST.MyEncoding.GetBytes(result));
		c.strSenderName = string.Empty;
		conn.Send(c);
		return true;
	}
}
