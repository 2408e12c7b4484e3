// Stand-in for the game's servers: the camp battlefield (N10): the battle's match (both camps), entry, kills, countdown, result and leaving.
using System;
using System.Collections.Generic;

// N10 阵营战场 (房间类型 5): 没有阵营的角色不能报名; 匹配时间到了两个阵营都有人才开战 (否则匹配失败), 确认的角色进房间的地图 (阵营战),
// 同一场的角色在一趟里, 另一阵营的是敌人: 击杀记入双方的战绩; 房间的 LastTime (服务器时钟) 到了或一方的人都走了, 战斗结束,
// 还在的角色都得到结果; 结果的确定或离开按钮 (LEAVECAMPBATTLE) 回到进场前的地方
public partial class SrvGate
{
	const int CAMP_ROOM_TYPE = 5, CAMP_KILL_SCORE = 10;
	static readonly Dictionary<object, long> s_campEnd = new Dictionary<object, long>();	//一场 (队伍的那一趟) -> 结束之时 (毫秒)
	static readonly Dictionary<uint, uint[]> s_campStats = new Dictionary<uint, uint[]>();	//角色 -> 击杀, 助攻, 死亡, 积分
	static readonly Dictionary<uint, byte> s_campPk = new Dictionary<uint, byte>();	//在战场里的角色 -> 进场前的 PK 模式

	// 报名: 没有阵营的拒绝 (同世界之树); 是则 true
	bool CampRefused(SrvRoom r)
	{
		if (r.Type != CAMP_ROOM_TYPE || role.Country != 0)
			return false;
		Notify(160121);
		return true;
	}

	// 匹配时间到了: 阵营战场要两个阵营都有人, 开战则记下这一场的结束之时
	static bool CampReady(SrvRoom r, List<SrvGate> team)
	{
		if (r.Type != CAMP_ROOM_TYPE)
			return team.Count >= 2;
		if (!team.Exists(g => g.role.Country == 1) || !team.Exists(g => g.role.Country == 2))
			return false;
		s_campEnd[team] = SrvWorld.NowMs() + r.LastTime * 1000L;
		foreach (SrvGate g in team)
			s_campStats.Remove(g.role.Id);	//结果只列进了这一场的
		return true;
	}

	// 确认进场: 到房间的地图 (进场前的地方记下, 离开时回去)
	void CampEnter(SrvRoom r, object battle)
	{
		if (s_inRoom.ContainsKey(role.Id) || !s_campEnd.ContainsKey(battle))
			return;
		s_inRoom[role.Id] = r.Id;
		s_campStats[role.Id] = new uint[4];
		Program.Log("gate", role.Name + " enters the camp battle " + r.Id + " (camp " + role.Country + ")");
		SendRgnEnter(r.Map, 5f, 5f, (uint)SCENETYPE.ROOM_USAGE_CAMPBATTLE, 0, battle);
		DungeonStart(r);
		s_campPk[role.Id] = PkData(role)[0];
		SetPkState(1);	//战场里是阵营模式: 另一阵营的可打 (客户端的 UseSkill 看 PK 模式与阵营)
	}

	// 这一场里还在的角色 (没断线, 没离开)
	static List<SrvGate> InBattle(object battle)
	{
		return ((List<SrvGate>)battle).FindAll(g => !g.conn.Closed && g.copyRun == battle);
	}

	List<SrvGate> CampMates()
	{
		return copyRun != null && s_campEnd.ContainsKey(copyRun) ? InBattle(copyRun) : new List<SrvGate>();
	}

	bool CampBattle(byte[] body)
	{
		long end;
		int room;
		if (body.Length < 15)
			return false;
		if (body[14] == 1 && copyRun != null && s_campEnd.TryGetValue(copyRun, out end))	//MSGC2S_QUERYCOUNTDOWNCAMPBATTLE
		{
			MSGS2C_COUNTDOWNCAMPBATTLE m = new MSGS2C_COUNTDOWNCAMPBATTLE();
			m.nLeftTime = (uint)Math.Max(0, (end - SrvWorld.NowMs()) / 1000);
			conn.Send(m);
		}
		else if (body[14] == 2 && s_inRoom.TryGetValue(role.Id, out room) && SrvRoom.Find(room).Type == CAMP_ROOM_TYPE)	//MSGC2S_LEAVECAMPBATTLE
		{
			object battle = copyRun;
			LeaveRoom();
			SetPkState(s_campPk[role.Id]);	//回到进场前的 PK 模式
			CampCheck(battle, true);
		}
		return true;
	}

	// 击杀另一阵营的角色: 双方的战绩, 全场得知两阵营的击杀数与排名
	void CampKill(SrvRole t)
	{
		List<SrvGate> mates = CampMates();
		if (!mates.Exists(g => g.role == t && t.Country != role.Country))	//打的是另一阵营的、同一场里的角色
			return;
		uint[] me = s_campStats[role.Id], foe = s_campStats[t.Id];
		me[0]++;
		me[3] += CAMP_KILL_SCORE;
		foe[2]++;
		MSGS2C_KILLEACHCAMPBATTLE k = new MSGS2C_KILLEACHCAMPBATTLE();
		MSGS2C_UPDATECAMPBATTLERANK rank = new MSGS2C_UPDATECAMPBATTLERANK();
		List<CampWarLeftPInfo> list = new List<CampWarLeftPInfo>();
		foreach (SrvGate g in mates)
		{
			uint kills = s_campStats[g.role.Id][0];
			if (g.role.Country == 1)
				k.nCamp1Kills += kills;
			else
				k.nCamp2Kills += kills;
			list.Add(new CampWarLeftPInfo { uid = g.role.Id, camp = g.role.Country, exploit = s_campStats[g.role.Id][3] });
		}
		list.Sort((a, b) => b.exploit.CompareTo(a.exploit));
		rank.data = list.ToArray();
		rank.num = rank.data.Length;
		foreach (SrvGate g in mates)
		{
			g.conn.Send(k);
			rank.nSelfRank = (uint)(list.FindIndex(x => x.uid == g.role.Id) + 1);
			g.conn.Send(rank);
			if (g.role == role || g.role == t)
				g.SendCampReward();
		}
		Program.Log("gate", role.Name + " kills " + t.Name + " in the camp battle");
	}

	void SendCampReward()
	{
		uint[] s = s_campStats[role.Id];
		MSGS2C_PERSONALREWARDCAMPBATTLE m = new MSGS2C_PERSONALREWARDCAMPBATTLE();
		m.nKills = s[0];
		m.nAssists = s[1];
		m.nDies = s[2];
		m.nScore = s[3];
		conn.Send(m);
	}

	// 一场的结束 (每秒查时间, 有人离开时也查阵营): 时间到了或一个阵营没人了, 还在的角色都得到结果
	static void CampCheck(object battle, bool leaving)
	{
		long end;
		if (battle == null || !s_campEnd.TryGetValue(battle, out end))
			return;
		List<SrvGate> left = InBattle(battle);
		if (SrvWorld.NowMs() < end && (!leaving || (left.Exists(g => g.role.Country == 1) && left.Exists(g => g.role.Country == 2))))
			return;
		s_campEnd.Remove(battle);
		List<CampPlayer> players = new List<CampPlayer>();
		foreach (SrvGate g in (List<SrvGate>)battle)
		{
			uint[] s;
			if (s_campStats.TryGetValue(g.role.Id, out s))
				players.Add(new CampPlayer { headid = g.role.Head, occ = g.role.Occupation, gender = g.role.Gender, camp = g.role.Country, szName = g.role.Name, kills = s[0], assists = s[1], dies = s[2] });
		}
		foreach (SrvGate g in left)
		{
			MSGS2C_RESULTCAMPBATTLE r = new MSGS2C_RESULTCAMPBATTLE();
			r.nScore = r.selfExploit = (int)s_campStats[g.role.Id][3];
			r.playerlist = players.ToArray();
			r.num = r.playerlist.Length;
			g.SendCampReward();	//结果窗口 (UICampWar.Open) 也读个人战绩
			g.conn.Send(r);
		}
		Program.Log("gate", "the camp battle ends: " + left.Count + " role(s) in it");
	}

	static void CampDue()
	{
		foreach (object battle in new List<object>(s_campEnd.Keys))
			CampCheck(battle, false);
	}
}
