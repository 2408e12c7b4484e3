// Stand-in for the game's servers: more answers for PvP: the arena fight in its room, the duel's end, the world-tree war.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

public partial class SrvGate
{
	public const int ARENA_MAP = 1501;
	static readonly HashSet<uint> s_arenaRoom = new HashSet<uint>();	//在竞技场房间里的角色

	// 分给本文件的消息 (由 PvpAndPve 转来)
	void ArenaDuelAndTreeWar(byte package, byte[] body, ref bool handled)
	{
		if (package == 73 && body.Length > 14 && body[14] == 1 && s_duelQueue.Contains(role.Id))
			DuelLater(DUEL_FIND, DuelFound);	//报名了决斗: 稍后配上对手
		if (package == CMD.MSG_C2LOGIC_BASEMSG && body.Length > 14 && body[14] == (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT)
			DuelRank();	//进图 (决斗完回来也是): 决斗圣殿的排名
		if (handled || body.Length < 15)
			return;
		if (package == (byte)stMessageGameServerToClient.MOVE_LEVELARENA)
			switch (body[14])
			{
				case 3:	//MSGC2S_BEGINLARENAWAR
					ArenaFight(MySerializer.Deserialize<MSGC2S_BEGINLARENAWAR>(body).playerid);
					handled = true;
					break;
				case 4:	//MSGC2S_ENDLARENAWAR
					ArenaEnd();
					handled = true;
					break;
				case 10:	//MSGC2S_LARENA_BASESKILLUSE: 竞技场与劫镖的战斗里的一下
					CopyStrike(MySerializer.Deserialize<MSGC2S_LARENA_BASESKILLUSE>(body));
					handled = true;
					break;
				case 9:	//MSGC2S_LARENA_LEAVE_ROOM
					if (s_arenaRoom.Remove(role.Id))
						SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
					handled = true;
					break;
			}
		else if (package == 73 && body[14] == 3)	//MSGC2S_PUBLICWAR_LEAVE: 决斗完了回原来的地图
		{
			if (s_duels.Remove(role.Id))
				SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
			handled = true;
		}
		else if (package == 77 && body[14] == 18 && MySerializer.Deserialize<MSGC2S_MISC_CHUANSONG>(body).type == 3)
		{
			WorldTreeJoin();
			handled = true;
		}
		else if (package == 77 && body[14] == 17)	//MSGC2S_MISC_WORLDTREEWARRESULT
		{
			conn.Send(TreeResult());
			handled = true;
		}
		else if (package == CMD.MSG_C2LOGIC_BASEMSG && body[14] == (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT && role.MapId == WORLD_TREE_MAP)
		{
			//到了世界之树: 打开战况 (客户端随即来问两阵营首领的血量)
			MSGS2C_SCRIPT_OPEN_INTERFACE o = new MSGS2C_SCRIPT_OPEN_INTERFACE();
			o.nType = (int)INTERFACE_TYPE.INTERFACE_TYPE_WORLD_WAR_REPORT;
			conn.Send(o);
		}
	}

	// N2/N14 挑战: 用掉一次挑战, 进竞技场房间 (角色所在地图不变, 离开时回去), 对手的影像随之下发
	void ArenaFight(uint foe)
	{
		SrvArenaState s = Arena();
		List<SrvArenaEntry> l = Ladder();
		int at = l.FindIndex(e => e.Id == foe);
		if (at < 0 || s.Target != 0 || s.Attacks >= ARENA_DAY_ATTACKS * (1 + s.Bought) || s.NextAttack > NowSec())
		{
			SendArenaInfo();	//不能挑战 (冷却中, 次数用完): 以竞技场的现状作答, 客户端重开竞技场窗口
			return;
		}
		s.Attacks++;
		SetVar("LevelArenaCount_Day", s.Attacks);
		s.Target = foe;
		s.TargetRank = (uint)(at + 1);
		s_arenaRoom.Add(role.Id);
		CopyFight(l[at], ArenaEnd);
		SendRgnEnter(ARENA_MAP, 20f, 23f, (uint)SCENETYPE.ROOM_USAGE_LEVELARENA, 0, new object());
		MSGS2C_LEVELARENAARENAINFO m = new MSGS2C_LEVELARENAARENAINFO();
		m.data = WarInfo(l[at]);
		typeof(MSGS2C_LEVELARENAARENAINFO).GetField("num", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, m.data.Length);
		conn.Send(m);
	}

	// 对手的影像 (Player.SetWarInfo 读的): 血量按等级, 装备无 (用职业的默认武器); 技能为本职业到了等级的 (同 GrantSkills), 影像靠它出手
	static byte[] WarInfo(SrvArenaEntry f)
	{
		SrvBlob b = new SrvBlob().UInt(f.Id).Str(f.Name).Byte((byte)f.Level).Byte(f.Occ).Byte(1);
		b.UInt(CopyHp(f)).UInt((uint)(50 + f.Level * 10)).UInt(0).Byte(f.Head).Byte(0);
		List<SrvSkillDef> skills = new List<SrvSkillDef>(SkillTable.Values).FindAll(d => d.Occupation == f.Occ && d.Levels.Count > 0 && d.Levels[0][0] <= f.Level);
		b.Int(0).Int(skills.Count);
		foreach (SrvSkillDef d in skills)
			b.Int(d.Id).Int(0);	//技能, 冷却
		return b.ToArray();
	}

	// 结束挑战: 倒下的一方输 (CopyStrike), 都没倒下则战力高者胜 (同战力挑战者胜), 胜则与对手互换名次; 记入双方战报, 进入冷却, 发奖
	void ArenaEnd()
	{
		SrvArenaState s = Arena();
		List<SrvArenaEntry> l = Ladder();
		int at = l.FindIndex(e => e.Id == s.Target), self = (int)ArenaRank() - 1;
		if (s.Target == 0 || at < 0)
			return;
		SrvArenaEntry foe = l[at];
		bool win = EndCopyFight(RolePower(role) >= foe.Power);
		if (win && at < self)
		{
			l[at] = l[self];
			l[self] = foe;
			s.HighRank = Math.Min(s.HighRank, (uint)(at + 1));
		}
		MSGS2C_RETURNLARENALIST.History h = new MSGS2C_RETURNLARENALIST.History();
		h.nOtherPlayerID = foe.Id;
		h.Playername = foe.Name;
		h.ucIsAttack = 2;
		h.ucWin = (byte)(win ? 2 : 1);	//客户端 (Item_AreanHistroy) 以 2 为胜, 与结果的 ucResult 一样
		h.ucChange = win && at < self ? self - at : 0;	//升了几名 (客户端 Item_AreanHistroy 读名次的升降, 0 为不变)
		h.nLevel = (uint)foe.Level;
		h.headID = foe.Head;
		h.nTime = NowSec();
		s.History.Insert(0, h);
		if (foe.Role != null)
		{
			//对手是角色: 他的战报记一条被挑战 (胜负、名次升降与挑战者相反)
			h.nOtherPlayerID = role.Id;
			h.Playername = role.Name;
			h.ucIsAttack = 1;
			h.ucWin = (byte)(win ? 1 : 2);
			h.ucChange = -h.ucChange;
			h.nLevel = (uint)role.Level;
			h.headID = role.Head;
			s_arena[foe.Id].History.Insert(0, h);
		}
		s.Target = 0;
		s.NextAttack = NowSec() + ARENA_CD;
		MSGS2C_LEVELARENA_RESULT r = new MSGS2C_LEVELARENA_RESULT();
		r.ucResult = (byte)(win ? 2 : 1);
		r.nRank = ArenaRank();
		r.nRewardGold = (uint)(role.Level * (win ? 200 : 100));
		r.nRewardWeiWang = (uint)(win ? 20 : 10);
		role.Money += (int)r.nRewardGold;
		conn.Send(r);
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		AddPrestige((int)r.nRewardWeiWang);
	}

	// N2/O16 与对手影像之战 (竞技场、劫镖): 影像与它的血量 (WarInfo 下发的), 主角在战中的血量 (从满血打起, 同客户端
	// SceneManager.EnterSceneWar), 影像各技能放出的时刻, 结束之法 (ArenaEnd/RobEnd; 打完为 null); 开打起顶上倒计时的 30 秒
	// (Player.beginAutoWar 的 ShowTopDuel) 到了则按战力结束
	const int COPY_FIGHT_SECONDS = 30;
	SrvArenaEntry copy;
	uint copyHp, fightHp;
	readonly Dictionary<int, long> copyUsed = new Dictionary<int, long>();
	Action copyEnd;
	Timer copyTimer;

	static uint CopyHp(SrvArenaEntry f)
	{
		return (uint)(100 + f.Level * 20);
	}

	void CopyFight(SrvArenaEntry f, Action end)
	{
		if (copyTimer != null)
			copyTimer.Dispose();
		copyTimer = null;
		copy = f;
		copyHp = CopyHp(f);
		fightHp = role.MaxHp;
		copyUsed.Clear();
		copyEnd = end;
	}

	// 打完: 倒下的一方输, 都没倒下 (时限到了, 提前结束) 则按战力 (stronger: 主角的战力不低于对手)
	bool EndCopyFight(bool stronger)
	{
		copyEnd = null;
		return copyHp == 0 || fightHp > 0 && stronger;
	}

	// 一下: nSelf 1 为主角打影像, 0 为影像打主角; 同世界里放技能 (开始技能、伤害结果、技能结束), 本级的 CoolDownTime 未过则不回
	// (主角的冷却同世界里的, 见 Cooling; 影像的另记, 它的技能等级是那个角色的, 守擂者为 1). 一方倒下则打完, 主角倒下则随后站起
	void CopyStrike(MSGC2S_LARENA_BASESKILLUSE m)
	{
		SrvRoleSkillsAndGear state;
		int level;
		if (copyEnd == null || !SkillTable.ContainsKey(m.nSkillID) || SkillTable[m.nSkillID].Type == 5)	//被动技能不出手
			return;
		if (copyTimer == null)
		{
			SrvRole who = role;
			Action end = copyEnd;
			copyTimer = new Timer(_ => { lock (SrvWorld.Lock) { if (!conn.Closed && role == who && copyEnd == end) end(); } }, null, COPY_FIGHT_SECONDS * 1000, Timeout.Infinite);
		}
		int player = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		if (m.nSelf == 1)
		{
			if (Cooling(m.nSkillID))
				return;
			uint hurt = Math.Min(copyHp, (uint)(10 + 5 * role.Level));
			copyHp -= hurt;
			Strike(m.nSkillID, player, copy.Id, copyHp, hurt);
			EndSkill(m.nSkillID);
		}
		else
		{
			if (!skillsAndGearState.TryGetValue(copy.Id, out state) || !state.Skills.TryGetValue(m.nSkillID, out level))
				level = 1;
			if (Cooling(copyUsed, m.nSkillID, level))
				return;
			uint hurt = Math.Min(fightHp, (uint)(10 + 5 * copy.Level));
			fightHp -= hurt;
			copyUsed[m.nSkillID] = Strike(copy.Id, level, m.nSkillID, player, role.Id, fightHp, hurt, null);
			EndSkill(copy.Id, level, m.nSkillID, null);
		}
		Program.Log("gate", (m.nSelf == 1 ? role.Name + " hits " + copy.Name : copy.Name + " hits " + role.Name) + " with skill " + m.nSkillID + ", hp " + fightHp + " : " + copyHp);
		if (copyHp > 0 && fightHp > 0)
			return;
		SendDead(BaseObject.OBJECT_TYPE.NTYPE_PLAYER, m.nSelf == 1 ? role.Id : copy.Id, BaseObject.OBJECT_TYPE.NTYPE_PLAYER, m.nSelf == 1 ? copy.Id : role.Id);
		copyEnd();
		if (fightHp > 0)
			return;
		MSGS2C_RELIVE r = new MSGS2C_RELIVE();
		r.nTargType = player;
		r.nTargetID = (int)role.Id;
		r.nHP = (int)role.Hp;
		r.nMP = (int)role.Mp;
		conn.Send(r);
	}
}

// N11 世界之树战: 有阵营的角色传送到世界之树 (地图 1301), 那里两阵营的首领 (万分比血量, 本区一份) 等着对方来打
public partial class SrvGate
{
	public const int WORLD_TREE_MAP = 1301;
	static readonly Dictionary<int, int[]> s_worldTree = new Dictionary<int, int[]>();	//区 -> 当天 (服务器时钟的第几天), 阵营 1, 2 首领的血量 (万分比)

	// 当天的一场 (活动表里每天都有): 新的一天两首领满血站起
	int[] WorldTree()
	{
		int[] hp;
		int today = (int)(SrvWorld.NowMs() / 86400000);
		if (!s_worldTree.TryGetValue(ticket.Zone.zoneid, out hp) || hp[0] != today)
			s_worldTree[ticket.Zone.zoneid] = hp = new int[] { today, 10000, 10000 };
		return hp;
	}

	MSGS2C_MISC_WORLDTREEWARRESULT TreeResult()
	{
		int[] hp = WorldTree();
		MSGS2C_MISC_WORLDTREEWARRESULT m = new MSGS2C_MISC_WORLDTREEWARRESULT();
		m.nCamp1HpFactor = hp[1];
		m.nCamp2HpFactor = hp[2];
		return m;
	}

	// 首领是地图 1301 的怪物: 阵营 1 的部落首领, 阵营 2 的联盟首领 (战况窗口的寻路点 1301部落首领寻路 / 1301联盟首领寻路)
	static readonly string[] LeaderNames = { null, "TribeLeader", "AllianceLeader" };

	// 是世界之树的哪个阵营的首领 (不是为 0)
	int LeaderCamp(SrvShape s)
	{
		return role.MapId == WORLD_TREE_MAP ? Math.Max(0, Array.IndexOf(LeaderNames, s.Name)) : 0;
	}

	// 首领被打中: 本区这个首领的血量 (万分比) 随之降, 世界之树里的角色都收到战况
	void LeaderHit(int camp, uint hp, uint maxHp)
	{
		WorldTree()[camp] = (int)(hp * 10000L / maxHp);
		MSGS2C_MISC_WORLDTREEWARRESULT m = TreeResult();
		foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
			if (g.role.MapId == WORLD_TREE_MAP)
				g.conn.Send(m);
	}

	// 世界之树里看得见首领 s (在它周围格里) 的其他在线角色: 首领倒下, 他们也看见
	List<SrvGate> LeaderWatchers(SrvShape s)
	{
		return OnlineIn(ticket.Zone.zoneid).FindAll(g => g != this && g.clientMap == WORLD_TREE_MAP && !g.loading && SrvMaps.Cell(WORLD_TREE_MAP, g.role.X, g.role.Z, s.X, s.Z) <= 1);
	}

	void WorldTreeJoin()
	{
		if (role.Country != 1 && role.Country != 2)
		{
			Notify(160121);
			return;
		}
		WorldTree();
		role.MapId = WORLD_TREE_MAP;
		role.X = role.Z = 10f;
		Program.Log("gate", role.Name + " of camp " + role.Country + " joins the world-tree war");
		SendRgnEnter(WORLD_TREE_MAP, role.X, role.Z, (uint)SCENETYPE.ROOM_USAGE_WORLDTREE, 0);
	}
}

// N7 决斗: 报名后配上对手 (没有别人排队时是竞技场守擂者的影像, 等级最近的), 倒计时后进决斗场 (地图 1601);
// 时间到按战力定胜负, 发军勋与结果; 玩家确认后回原来的地图
public partial class SrvGate
{
	public const int DUEL_MAP = 1601;
	const int DUEL_FIND = 3, DUEL_READY = 3, DUEL_TIME = 8, DUEL_WIN = 20, DUEL_LOSE = 5;
	const float DUEL_AT = 10f;	//进决斗场之处
	static readonly Dictionary<uint, SrvArenaEntry> s_duels = new Dictionary<uint, SrvArenaEntry>();	//决斗中的角色 -> 对手
	static readonly Dictionary<uint, int> s_honour = new Dictionary<uint, int>();	//本周的军勋
	static Dictionary<uint, int> s_lastWeekHonour = new Dictionary<uint, int>();	//上周的军勋
	static readonly Dictionary<uint, int[]> s_duelRecord = new Dictionary<uint, int[]>();	//决斗的胜, 负, 连胜
	static long s_honourWeek = HonourWeekNow();
	static readonly Dictionary<int, long> s_templePrizeWeek = new Dictionary<int, long>();	//各区已发过上周奖品的那一周
	Timer duelTimer;

	// 服务器时钟的第几周 (周一 0 点起, 1970-01-01 是周四)
	static long HonourWeekNow()
	{
		return (SrvWorld.NowMs() / 86400000 + 3) / 7;
	}

	// N8 到了新的一周: 本周的军勋留作上周的 (隔了不止一周则上周无人), 本周从零算起
	static void DuelWeek()
	{
		long week = HonourWeekNow();
		if (week <= s_honourWeek)
			return;
		s_lastWeekHonour = week == s_honourWeek + 1 ? new Dictionary<uint, int>(s_honour) : new Dictionary<uint, int>();
		s_honour.Clear();
		s_honourWeek = week;
	}

	// 进图的属性 (World.cs BaseProperty, ArrayProperty) 里的本周军勋, 胜, 负, 连胜
	public static int[] DuelData(SrvRole r)
	{
		int honour;
		int[] record;
		DuelWeek();
		s_honour.TryGetValue(r.Id, out honour);
		if (!s_duelRecord.TryGetValue(r.Id, out record))
			record = new int[3];
		return new int[] { honour, record[0], record[1], record[2] };
	}

	// 决斗圣殿的 "我的排名" (publicwar_self_rank): 本周决斗排行 (PvpAndPve.cs Rank) 里的名次, 不在榜上为 0
	void DuelRank()
	{
		DuelWeek();
		SetVar("publicwar_self_rank", ZoneRanked(r => s_honour.ContainsKey(r.Id), r => (uint)s_honour[r.Id]).IndexOf(role) + 1);
		LastWeekTop3();	//新的一周: 上周的奖品
	}

	// N8 上周决斗的前三名 (本区; 军勋高者在前, 同分按战力), 奖品是圣殿令牌;
	// 本区本周头一回算出时 (进图或看排行) 各按名次的奖品发一封系统邮件, 每周一次
	TempleRankReward[] LastWeekTop3()
	{
		DuelWeek();
		List<SrvRole> all = ZoneRanked(r => s_lastWeekHonour.ContainsKey(r.Id), r => (uint)s_lastWeekHonour[r.Id]);
		TempleRankReward[] top = new TempleRankReward[Math.Min(3, all.Count)];
		for (int i = 0; i < top.Length; i++)
			top[i] = new TempleRankReward { rank = i + 1, rewardGoodsIndex = (uint)GoodsByName("圣殿令牌").Index, szName = all[i].Name, playerID = all[i].Id };
		long given;
		if (s_templePrizeWeek.TryGetValue(ticket.Zone.zoneid, out given) && given == s_honourWeek)
			return top;
		s_templePrizeWeek[ticket.Zone.zoneid] = s_honourWeek;
		foreach (TempleRankReward t in top)
			Deliver(t.playerID, new SrvMail { Title = "Duel temple", Text = "Place " + t.rank + " of last week's duel ranking: your prize is attached.", Goods = GoodsTable[(int)t.rewardGoodsIndex], Amount = 1 });
		return top;
	}

	void DuelLater(int seconds, Action next)
	{
		if (duelTimer != null)
			duelTimer.Dispose();
		SrvRole who = role;
		duelTimer = new Timer(_ => { lock (SrvWorld.Lock) { if (!conn.Closed && role == who) next(); } }, null, seconds * 1000, Timeout.Infinite);
	}

	static DuelTeamMember DuelMember(SrvArenaEntry e, int team, string server)
	{
		DuelTeamMember m = new DuelTeamMember();
		m.uid = e.Id;
		m.level = (byte)e.Level;
		m.occupation = e.Occ;
		m.gender = e.Role != null ? e.Role.Gender : (byte)1;
		m.camp = e.Role != null ? e.Role.Country : (byte)0;
		m.teamid = team;
		m.szUserName = e.Name;
		m.szServerName = server;
		m.headid = e.Head;
		return m;
	}

	void DuelFound()
	{
		if (!s_duelQueue.Remove(role.Id))
			return;
		SrvGate other = OnlineIn(ticket.Zone.zoneid).Find(g => s_duelQueue.Remove(g.role.Id));	//同区还在排队的角色, 两人都出队
		if (other != null)
		{
			other.DuelMatched(new SrvArenaEntry { Role = role });
			DuelMatched(new SrvArenaEntry { Role = other.role });
			return;
		}
		SrvArenaEntry foe = null;
		foreach (SrvArenaEntry e in Ladder())
			if (e.Role == null && (foe == null || Math.Abs(e.Level - role.Level) < Math.Abs(foe.Level - role.Level)))
				foe = e;
		DuelMatched(foe);
	}

	void DuelMatched(SrvArenaEntry foe)
	{
		s_duels[role.Id] = foe;
		MSGS2C_PUBLICWAR_SUCCES m = new MSGS2C_PUBLICWAR_SUCCES();
		m.nType = 1;
		m.lefttime = DUEL_READY;
		m.data = new DuelTeamMember[] { DuelMember(new SrvArenaEntry { Role = role }, 1, ticket.Zone.szName), DuelMember(foe, 2, ticket.Zone.szName) };
		m.num = m.data.Length;
		conn.Send(m);
		DuelLater(DUEL_READY, () =>
		{
			SetVar("Public_Arena_HonourNum", Var("Public_Arena_HonourNum") + 1);
			SendRgnEnter(DUEL_MAP, DUEL_AT, DUEL_AT, (uint)SCENETYPE.ROOM_USAGE_ARENAPUBLIC, 0);
			DuelLater(DUEL_TIME, DuelEnd);
		});
	}

	void DuelEnd()
	{
		SrvArenaEntry foe;
		if (!s_duels.TryGetValue(role.Id, out foe))
			return;
		bool win = RolePower(role) > foe.Power || RolePower(role) == foe.Power && (foe.Role == null || role.Id < foe.Id);	//两个角色战力相同: 先建的胜
		int honour;
		int[] record;
		DuelWeek();
		s_honour.TryGetValue(role.Id, out honour);
		s_honour[role.Id] = honour += win ? DUEL_WIN : DUEL_LOSE;
		if (!s_duelRecord.TryGetValue(role.Id, out record))
			s_duelRecord[role.Id] = record = new int[3];
		record[win ? 0 : 1]++;
		record[2] = win ? record[2] + 1 : 0;
		SetVar("publicwar_winnum_daily", win ? Var("publicwar_winnum_daily") + 1 : 0);	//今日连胜 (PvpAndPve.cs DayVars: 新的一天归零)
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_HONOUR, honour);
		MSGS2C_PUBLICWAR_RESULT r = new MSGS2C_PUBLICWAR_RESULT();
		r.nResult = win ? 1 : 0;
		r.basehonour = win ? DUEL_WIN : DUEL_LOSE;
		conn.Send(r);
	}
}
