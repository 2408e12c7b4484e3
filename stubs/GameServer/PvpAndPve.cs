// Stand-in for the game's servers: the answers for PvP (arena, duel, camp war, ranking) and PvE (dungeons, events, escort, economy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

/// <summary>竞技场 (等级竞技场) 的一个名次: 玩家角色, 或开服时占位的守擂者</summary>
public class SrvArenaEntry
{
	public SrvRole Role;
	public uint BotId;
	public string BotName;
	public int BotLevel;
	public byte BotOcc;

	public uint Id { get { return Role != null ? Role.Id : BotId; } }
	public string Name { get { return Role != null ? Role.Name : BotName; } }
	public int Level { get { return Role != null ? Role.Level : BotLevel; } }
	public byte Occ { get { return Role != null ? Role.Occupation : BotOcc; } }
	public byte Head { get { return Role != null ? Role.Head : (byte)0; } }
	public uint Power { get { return Role != null ? (uint)SrvGate.TotalPower(Role) : (uint)(Level * 100); } }
}

/// <summary>角色在竞技场的记录</summary>
public class SrvArenaState
{
	public uint HighRank;
	public int Attacks;		//今日已挑战次数
	public int Bought;		//今日已购买次数
	public uint NextAttack;	//下次可挑战时间 (秒)
	public uint Target;		//正在挑战的对手
	public uint TargetRank;
	public readonly List<MSGS2C_RETURNLARENALIST.History> History = new List<MSGS2C_RETURNLARENALIST.History>();
}

public partial class SrvGate
{
	const int ARENA_DAY_ATTACKS = 5, ARENA_DAY_BUYS = 5, ARENA_BOTS = 20, ARENA_BUY_GEM = 10;
	const int ARENA_CD = 600;

	// 每个区一条天梯, 0 号为第 1 名
	static readonly Dictionary<int, List<SrvArenaEntry>> s_ladders = new Dictionary<int, List<SrvArenaEntry>>();
	static readonly Dictionary<uint, SrvArenaState> s_arena = new Dictionary<uint, SrvArenaState>();

	partial void PvpAndPve(byte package, byte[] body, ref bool handled)
	{
		TreasureMeditationDemonsAndRobbery(package, body, ref handled);
		switch (package)
		{
			case (byte)stMessageGameServerToClient.MOVE_LEVELARENA:
				handled = LevelArena(body);
				break;
			case (byte)MSG2PACKAGE.ID_MSG_COPYROOM:
				handled = CopyRoom(body);
				break;
			case 67:	//MSGC2S_MATCHROOM
				handled = Match(body);
				break;
			case 75:	//MSGC2S_CAMPBATTLE
				handled = CampBattle(body);
				break;
			case 73:	//MSGC2S_PUBLICWAR
				handled = Duel(body);
				break;
			case 65:	//MSGC2S_EXPRESS
				handled = Express(body);
				break;
			case 77:	//MSGC2S_MISC
				handled = handled || NoMisc(body);
				break;
			case CMD.MSG_C2LOGIC_BASEMSG:
				if (body.Length > 14 && body[14] == (byte)stMessageGameServerToClient.REQ_ENTERLEADERWAR_TEST)
				{
					EnterWorldBoss();
					handled = true;
				}
				else if (body.Length > 14 && body[14] == (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT && role.MapId == WORLD_BOSS_MAP)
					BossCountdown();
				else if (!handled && body.Length > 14 && body[14] == (byte)stMessageGameServerToClient.REQ_TOUCHNPC
					&& MySerializer.Deserialize<MSGC2S_TOUCHNPC>(body).nNpcID == CONVOY_NPC)
				{
					ConvoyOpen();
					handled = true;
				}
				else if (!handled && body.Length > 14 && body[14] == (byte)stMessageGameServerToClient.REQ_TOUCHNPC
					&& MySerializer.Deserialize<MSGC2S_TOUCHNPC>(body).nNpcID == GODS_NPC)
				{
					GodsOpen();
					handled = true;
				}
				break;
			case (byte)stMessageGameServerToClient.MOVE_SCRIPT:
				if (body.Length > 14 && body[14] == 1)	//MSGC2S_SCRIPT_MSGBOX
					handled = handled || ConvoyAnswer(MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body));
				break;
		}
		FightRewards(package, body, ref handled);	//O4/O9/O11: FightRewards.cs
		ArenaDuelAndTreeWar(package, body, ref handled);	//N5/N7/N11/N14: ArenaDuelAndTreeWar.cs
	}

	// 角色的脚本变量 (每日次数等), 与客户端 Player.ScriptData 同名
	static readonly Dictionary<uint, Dictionary<string, int>> s_vars = new Dictionary<uint, Dictionary<string, int>>();
	// 在副本里的角色: 副本号
	static readonly Dictionary<uint, int> s_inRoom = new Dictionary<uint, int>();

	int Var(string name)
	{
		Dictionary<string, int> d;
		int v;
		return s_vars.TryGetValue(role.Id, out d) && d.TryGetValue(name, out v) ? v : 0;
	}

	// 进图的脚本变量 (ECB_SCRIPTDATA, Player.DeserializeScriptData 的布局): 角色存着的全部, 个数, 再各 (名, 值)
	public static byte[] ScriptData(SrvRole r)
	{
		Dictionary<string, int> d;
		s_vars.TryGetValue(r.Id, out d);
		SrvBlob b = new SrvBlob().Int(d == null ? 0 : d.Count);
		if (d != null)
			foreach (KeyValuePair<string, int> v in d)
				b.Str(v.Key).Str(v.Value.ToString());
		return b.ToArray();
	}

	void SetVar(string name, int value)
	{
		Mine(s_vars)[name] = value;
		MSGS2C_UPDATESCRIPTVAR m = new MSGS2C_UPDATESCRIPTVAR();
		m.szVarName = name;
		m.szValue = value.ToString();
		conn.Send(m);
	}

	// 角色的每日次数所属之日 (服务器时钟的日子: 1970 年起的天数)
	static readonly Dictionary<uint, long> s_varsDay = new Dictionary<uint, long>();
	// 当日的次数: 名字以 _day 结尾、以 day_ 起头 (副本的进入次数) 的, 及客户端当作今日次数读的这几个
	static readonly string[] DayVars = { "GemAltarCount", "GodsCemetery_Daily_Time", "Public_Arena_HonourNum", "publicwar_winnum_daily", "yunbiaocishu", "ghbs1", "ghbs2", "ghbs3" };

	// 新的一天 (服务器时钟的日子不是角色次数之日): 当日的次数归零并告诉客户端, 占着天梯名次的角色以此名次领今日的竞技场俸禄;
	// 进图后的第一条逻辑消息与在线时的定时推送 (RechargeAndRewards.cs) 时查看, 同签到的新的一天
	void NewDay()
	{
		long today = SrvWorld.NowMs() / 86400000, day;
		if (s_varsDay.TryGetValue(role.Id, out day) && day == today)
			return;
		s_varsDay[role.Id] = today;
		foreach (KeyValuePair<string, int> v in new List<KeyValuePair<string, int>>(Mine(s_vars)))
			if (v.Value != 0 && (v.Key.EndsWith("_day", StringComparison.OrdinalIgnoreCase) || v.Key.StartsWith("day_") || Array.IndexOf(DayVars, v.Key) >= 0))
				SetVar(v.Key, 0);
		BountyNewDay();	//悬赏榜换新
		int place = Ladder().FindIndex(e => e.Role == role) + 1;
		if (place > 0)
			SetVar("LevelArenaRewardRank", place);
		SrvArenaState s = Arena();
		s.Attacks = s.Bought = 0;
		Sit().Seconds = 0;
	}

	// 服务器时钟的下一天之始 (秒)
	static uint NextDaySec()
	{
		return (uint)((SrvWorld.NowMs() / 86400000 + 1) * 86400);
	}

	void SendPro(NotifyProChangeType type, int value)
	{
		MSGS2C_SCRIPT_CHANGE_PRO m = new MSGS2C_SCRIPT_CHANGE_PRO();
		m.nTragType = (int)AroundRoleType.PLAYER;
		m.nTragetID = (int)role.Id;
		m.nProType = (int)type;
		m.nProValue = value;
		conn.Send(m);
	}

	// 得威望: 角色留着 (进图的属性里带上), 客户端随即更新
	void AddPrestige(int n)
	{
		role.Prestige += n;
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_WEIWANG, role.Prestige);
	}

	/// <summary>飘字提示: 语言表里的串</summary>
	static uint NowSec()
	{
		return (uint)(SrvWorld.NowMs() / 1000);
	}

	List<SrvArenaEntry> Ladder()
	{
		List<SrvArenaEntry> l;
		if (!s_ladders.TryGetValue(ticket.Zone.zoneid, out l))
		{
			//开服时天梯由守擂者占满, 名次越高等级越高
			s_ladders[ticket.Zone.zoneid] = l = new List<SrvArenaEntry>();
			string[] surnames = { "张", "王", "李", "赵", "刘", "陈", "杨", "黄", "周", "吴" };
			string[] names = { "子龙", "文远", "伯约", "公明", "元让", "仲谋", "孟起", "汉升", "奉先", "云长" };
			for (int i = 0; i < ARENA_BOTS; i++)
			{
				SrvArenaEntry e = new SrvArenaEntry();
				e.BotId = (uint)(900001 + i);
				e.BotName = surnames[i % 10] + names[(i * 3 + 1) % 10];
				e.BotLevel = Math.Max(1, 40 - i * 2);
				e.BotOcc = (byte)(1 + i % 3);
				l.Add(e);
			}
		}
		return l;
	}

	SrvArenaState Arena()
	{
		return Mine(s_arena);
	}

	/// <summary>角色的名次 (1 起); 初入竞技场排在末位</summary>
	uint ArenaRank()
	{
		List<SrvArenaEntry> l = Ladder();
		for (int i = 0; i < l.Count; i++)
			if (l[i].Role == role)
				return (uint)(i + 1);
		SrvArenaEntry e = new SrvArenaEntry();
		e.Role = role;
		l.Add(e);
		SrvArenaState s = Arena();
		s.HighRank = (uint)l.Count;
		return (uint)l.Count;
	}

	bool LevelArena(byte[] body)
	{
		if (body.Length < 15)
			return false;
		MSGC2S_LEVELARENA m = MySerializer.Deserialize<MSGC2S_LEVELARENA>(body);
		switch (m.msgtype)
		{
			case 1:	//MSGC2S_QUESTARENALIST
				SendArenaInfo();
				SendArenaOpponents();
				return true;
			case 5:	//MSGC2S_LARENA_GET_REWARD
				ArenaSalary();
				return true;
			case 7:	//MSGC2S_LARENA_BUY_COUNT
				ArenaBuy();
				return true;
		}
		return false;
	}

	// M2 竞技场俸禄: 按今日之初的名次 (LevelArenaRewardRank) 发 xml_other_arenareward 该档的银两与威望, 每日一次
	void ArenaSalary()
	{
		int place = Var("LevelArenaRewardRank");
		if (place == 0 || Var("tianti_reward_count_day") != 0)
			return;
		foreach (XElement r in SrvRoom.Table("xml_other_arenareward").Descendants("DayReward"))
			if (SrvRoom.Int(r, "minrank") <= place && place <= SrvRoom.Int(r, "maxrank"))
			{
				role.Money += SrvRoom.Int(r, "gold");
				SendGold();
				AddPrestige(SrvRoom.Int(r, "weiwang"));
				SetVar("tianti_reward_count_day", 1);
				MSGS2C_LEVELARENA_GET_REWARD m = new MSGS2C_LEVELARENA_GET_REWARD();
				m.nGetGold = (uint)SrvRoom.Int(r, "gold");
				m.nGetWeiwang = (uint)SrvRoom.Int(r, "weiwang");
				m.nNextGetRewardTime = NextDaySec();
				conn.Send(m);
			}
	}

	// N3 买挑战次数: 今日的次数用完才能买, 每次花宝石多 5 次 (客户端按 LevelArenaBuyCount_Day x 5 算)
	void ArenaBuy()
	{
		SrvArenaState s = Arena();
		if (s.Attacks < ARENA_DAY_ATTACKS * (1 + s.Bought))
			Notify(110406);	//还有挑战次数
		else if (s.Bought >= ARENA_DAY_BUYS)
			Notify(120104);	//今日不能再买
		else if (role.Gem < ARENA_BUY_GEM)
			Notify(NOT_ENOUGH_GEM);
		else
		{
			role.Gem -= ARENA_BUY_GEM;
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
			SetVar("LevelArenaBuyCount_Day", ++s.Bought);
		}
	}

	void SendArenaInfo()
	{
		uint rank = ArenaRank();
		SrvArenaState s = Arena();
		MSGS2C_RETURNLARENALIST a = new MSGS2C_RETURNLARENALIST();
		a.nCurRank = rank;
		a.nHighRank = Math.Min(s.HighRank, rank);
		a.nRewardRank = rank;
		a.nPerDayMaxAttackCount = (byte)ARENA_DAY_ATTACKS;
		a.nPerDayMaxBuyCount = (byte)ARENA_DAY_BUYS;
		a.nNextCanAttackTime = s.NextAttack > NowSec() ? s.NextAttack : 0;
		a.nNextGetRewardTime = NextDaySec();
		a.data = s.History.ToArray();
		a.nHistoryNum = (uint)a.data.Length;
		conn.Send(a);
	}

	// 可挑战的对手: 名次在自己之前的 5 位 (前 5 名则为其余的前 6 名)
	void SendArenaOpponents()
	{
		List<SrvArenaEntry> l = Ladder();
		int self = (int)ArenaRank() - 1;
		List<MSGS2C_LEVELARENA_PLAYER_LIST.ArenaRank> list = new List<MSGS2C_LEVELARENA_PLAYER_LIST.ArenaRank>();
		for (int i = Math.Max(0, self - 5); i < l.Count && list.Count < 5; i++)
		{
			if (i == self)
				continue;
			SrvArenaEntry e = l[i];
			MSGS2C_LEVELARENA_PLAYER_LIST.ArenaRank r = new MSGS2C_LEVELARENA_PLAYER_LIST.ArenaRank();
			r.nPlayerID = e.Id;
			r.sPlayerName = e.Name;
			r.nLevel = (uint)e.Level;
			r.nFightPower = e.Power;
			r.nRank = (uint)(i + 1);
			r.Occ = e.Occ;
			r.nHeadPic = e.Head;
			list.Add(r);
		}
		MSGS2C_LEVELARENA_PLAYER_LIST a = new MSGS2C_LEVELARENA_PLAYER_LIST();
		a.nType = 2;
		a.nSelfRank = (uint)(self + 1);
		a.data = list.ToArray();
		a.nRanksNum = (uint)a.data.Length;
		conn.Send(a);
	}
}

public partial class SrvGate
{
	const int ROOM_LIFETIME = 1800;	//副本限时 (秒)
	const int STRENGTH_BUY = 10, STRENGTH_BUY_GEM = 10, STRENGTH_DAY_BUYS = 4, STRENGTH_MAX = 60;

	bool CopyRoom(byte[] body)
	{
		if (body.Length < 15)
			return false;
		MSGC2S_COPYROOM m = MySerializer.Deserialize<MSGC2S_COPYROOM>(body);
		switch (m.msgtype)
		{
			case 1:	//MSGC2S_COPYROOM_ENTER
				EnterRoom(MySerializer.Deserialize<MSGC2S_COPYROOM_ENTER>(body).index);
				return true;
			case 2:	//MSGC2S_COPYROOM_BUY_STRENGTH
				BuyStrength();
				return true;
		}
		return false;
	}

	void EnterRoom(int id, object run = null)	//run: 队伍的那一趟 (O2), 单人为新的一趟
	{
		SrvRoom r = SrvRoom.Find(id);
		if (r == null || r.Map == 0 || s_inRoom.ContainsKey(role.Id))
			return;
		if (role.Level < r.Levellimit)
		{
			Notify(100208);
			return;
		}
		if (role.Strength < r.Costpower)
		{
			Notify(160603);
			return;
		}
		if (r.Enternumlimit > 0 && r.EnterNumScript.Length > 0 && Var(r.EnterNumScript) >= r.Enternumlimit)
		{
			Notify(160604);
			return;
		}
		role.Strength -= r.Costpower;
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_STRENGTH, role.Strength);
		if (r.EnterNumScript.Length > 0)
			SetVar(r.EnterNumScript, Var(r.EnterNumScript) + 1);
		s_inRoom[role.Id] = id;
		Program.Log("gate", role.Name + " enters dungeon " + id + " (map " + r.Map + ")");
		SendRgnEnter(r.Map, 5f, 5f, (uint)SCENETYPE.ROOM_USAGE_ONEPLAYE, 0, run ?? new object());
		DungeonStart(r);
		MSGS2C_COPYROOM_INFO info = new MSGS2C_COPYROOM_INFO();
		info.endtime = NowSec() + ROOM_LIFETIME;
		conn.Send(info);
	}

	void BuyStrength()
	{
		int bought = Var("BuyStrengthCount_Day");
		if (role.Strength == STRENGTH_MAX)	//与客户端一样: 只有正好满时不卖, 买来的可超上限
		{
			Notify(121503);
			return;
		}
		if (bought >= STRENGTH_DAY_BUYS)
		{
			Notify(100269);
			return;
		}
		if (role.Gem < STRENGTH_BUY_GEM)
		{
			Notify(NOT_ENOUGH_GEM);
			return;
		}
		role.Gem -= STRENGTH_BUY_GEM;
		role.Strength += STRENGTH_BUY;
		SetVar("BuyStrengthCount_Day", bought + 1);
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_STRENGTH, role.Strength);
	}
}

/// <summary>副本表 (与客户端同一份 xml_other_RoomConfigure) 里服务器要用的几列</summary>
public class SrvRoom
{
	public int Id, Type, Levellimit, Costpower, Enternumlimit, Map, LastTime;
	public string EnterNumScript, ScriptName;
	public readonly List<int[]> Goods = new List<int[]>();

	static Dictionary<int, SrvRoom> s_rooms;

	public static SrvRoom Find(int id)
	{
		if (s_rooms == null)
			Load();
		SrvRoom r;
		return s_rooms.TryGetValue(id, out r) ? r : null;
	}

	/// <summary>客户端同一份数据表 (data/Android 下的 xml 包), 没有时为 null</summary>
	public static XElement Table(string name)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Program.SourceDir(), "..", "..", "data");
		string file = Path.Combine(data, "Android", name + ".unity3d");
		return File.Exists(file) ? XDocument.Load(file).Root : null;
	}

	static void Load()
	{
		s_rooms = new Dictionary<int, SrvRoom>();
		XElement file = Table("xml_other_RoomConfigure");
		HashSet<int> maps = new HashSet<int>();
		XElement mapfile = Table("xml_other_mapconfig");
		if (mapfile != null)
			foreach (XElement m in mapfile.Elements("MAP_ITEM"))
				maps.Add((int)m.Attribute("MAPID"));
		if (file == null)
			return;
		foreach (XElement e in file.Elements("CopyInfo"))
		{
			SrvRoom r = new SrvRoom();
			r.Id = Int(e, "RoomID");
			r.Type = Int(e, "Roomtype");
			r.Levellimit = Int(e, "Levellimit");
			r.Costpower = Int(e, "Costpower");
			r.Enternumlimit = Int(e, "Enternumlimit");
			r.LastTime = Int(e, "LastTime");
			r.EnterNumScript = (string)e.Attribute("EnterNumScript") ?? string.Empty;
			r.ScriptName = (string)e.Attribute("ScriptName") ?? string.Empty;
			//副本的场景: 与副本同号的地图
			r.Map = maps.Contains(r.Id) ? r.Id : 0;
			foreach (XElement g in e.Elements("Goods"))
				r.Goods.Add(new int[] { Int(g, "Goodsindex"), Int(g, "GoodsNum") });
			s_rooms[r.Id] = r;
		}
	}

	public static int Int(XElement e, string name)
	{
		XAttribute a = e.Attribute(name);
		int v;
		return a != null && int.TryParse(a.Value, out v) ? v : 0;
	}
}

// N12 排行榜 (cmd 59): 按请求的 nType 从本区已知角色算出名次
public partial class SrvGate
{
	const int RANK_MAX = 20;	//榜上前 20 名, 自己不在其中时另附自己一行

	static uint RolePower(SrvRole r)
	{
		return (uint)TotalPower(r);
	}

	// 本区有分的角色 (scored): 分高者在前, 同分按战力
	List<SrvRole> ZoneRanked(Predicate<SrvRole> scored, Func<SrvRole, uint> score)
	{
		List<SrvRole> all = new List<SrvRole>();
		foreach (SrvAccount a in SrvWorld.Accounts.Values)
			all.AddRange(a.RolesIn(ticket.Zone.zoneid).FindAll(scored));
		all.Sort((x, y) => score(x) != score(y) ? score(y).CompareTo(score(x)) : RolePower(y).CompareTo(RolePower(x)));
		return all;
	}

	partial void Rank(byte param, byte[] body)
	{
		if (param != 1)
			return;
		RelationUserListCmd req = MySerializer.Deserialize<RelationUserListCmd>(body);
		RelationUserListCmd ans = new RelationUserListCmd();
		ans.nType = req.nType;
		List<UserRankList> rows = new List<UserRankList>();
		switch ((ERANKLIST)req.nType)
		{
			case ERANKLIST.RANK_USER_ARENA:
				{
					List<SrvArenaEntry> l = Ladder();
					for (int i = 0; i < l.Count && i < RANK_MAX; i++)
						rows.Add(RankRow(i + 1, l[i].Id, l[i].Name, l[i].Level, l[i].Occ, 0, l[i].Power));
					for (int i = 0; i < l.Count; i++)
						if (l[i].Role == role)
						{
							ans.rank = i + 1;
							if (i >= RANK_MAX)
								rows.Add(RankRow(i + 1, l[i].Id, l[i].Name, l[i].Level, l[i].Occ, 0, l[i].Power));
						}
					break;
				}
			case ERANKLIST.RANK_USER_FIGHTPOWER:
				{
					//本区全部角色: 战力高者在前, 同战力按等级, 再按新近建的 (新角色能在榜上看到自己)
					List<SrvRole> all = new List<SrvRole>();
					foreach (SrvAccount a in SrvWorld.Accounts.Values)
						all.AddRange(a.RolesIn(ticket.Zone.zoneid));
					all.Sort((x, y) => RolePower(y).CompareTo(RolePower(x)) != 0 ? RolePower(y).CompareTo(RolePower(x))
						: x.Level != y.Level ? y.Level.CompareTo(x.Level) : y.Id.CompareTo(x.Id));
					for (int i = 0; i < all.Count && i < RANK_MAX; i++)
						rows.Add(RankRow(i + 1, all[i].Id, all[i].Name, all[i].Level, all[i].Occupation, all[i].Country, RolePower(all[i])));
					ans.rank = all.IndexOf(role) + 1;
					if (ans.rank > RANK_MAX)
						rows.Add(RankRow(ans.rank, role.Id, role.Name, role.Level, role.Occupation, role.Country, RolePower(role)));
					break;
				}
			case ERANKLIST.RANK_USER_PUBLICWAR:
			case ERANKLIST.RANK_USER_GODS:
				{
					//决斗圣殿: 军勋 (s_honour) 高者在前; 战神: 神墓的层数 (s_godsRoles) 高者在前; 同分按战力. 值二为战力
					bool duel = req.nType == (int)ERANKLIST.RANK_USER_PUBLICWAR;
					DuelWeek();
					Func<SrvRole, uint> score = r => duel ? (uint)s_honour[r.Id] : (uint)(GodsFloorOf(r) / 100);
					List<SrvRole> all = ZoneRanked(r => duel ? s_honour.ContainsKey(r.Id) : s_godsRoles.ContainsKey(r.Id), score);
					ans.rank = all.IndexOf(role) + 1;
					for (int i = 0; i < all.Count; i++)
						if (i < RANK_MAX || all[i] == role)
						{
							UserRankList row = RankRow(i + 1, all[i].Id, all[i].Name, all[i].Level, all[i].Occupation, all[i].Country, score(all[i]));
							row.dwValue2 = RolePower(all[i]);
							rows.Add(row);
						}
					break;
				}
			case ERANKLIST.RANK_FAMILY_POWER:
				{
					//商会: 本区的, 按商会的名次 (FamilyRank); 值为成员的战力之和, 人数/上限
					List<SrvFamily> all = families.FindAll(f => f.Zone == ticket.Zone.zoneid);
					all.Sort((x, y) => FamilyRank(x).CompareTo(FamilyRank(y)));
					for (int i = 0; i < all.Count && i < RANK_MAX; i++)
					{
						uint power = 0;
						foreach (SrvFamilyMember m in all[i].Members)
							power += RoleById(m.RoleId) == null ? 0 : RolePower(RoleById(m.RoleId));
						UserRankList row = RankRow(i + 1, all[i].Id, all[i].Name, all[i].Level, 0, 0, power);
						row.szFamilyName = all[i].Name;
						row.nFamilyPlayerNum = (uint)all[i].Members.Count;
						row.nFamilyTotalPlayerNum = (uint)all[i].MaxCount;
						rows.Add(row);
						if (all[i].Member(role.Id) != null)
							ans.rank = i + 1;
					}
					break;
				}
		}
		ans.data = rows.ToArray();
		ans.num = ans.data.Length;
		conn.Send(ans);
	}

	static UserRankList RankRow(int rank, uint id, string name, int level, byte occ, byte camp, uint value)
	{
		UserRankList r = new UserRankList();
		r.nRank = rank;
		r.accid = id;
		r.szRoleName = name;
		r.nLevel = (uint)level;
		r.occ = occ;
		r.camp = camp;
		r.dwValue = value;
		return r;
	}
}

// O10 世界BOSS: 进入 BOSS 战场 (军团战场景), 并告诉客户端场上的参战者
public partial class SrvGate
{
	public const int WORLD_BOSS_MAP = 1401;
	static readonly Dictionary<uint, string> s_bossPlayers = new Dictionary<uint, string>();

	void EnterWorldBoss()
	{
		s_bossPlayers[role.Id] = role.Name;
		role.MapId = WORLD_BOSS_MAP;
		SendRgnEnter(WORLD_BOSS_MAP, 5f, 5f, (uint)SCENETYPE.ROOM_USAGE_LEADERWAR, 0);
		List<leaderwarhuman> list = new List<leaderwarhuman>();
		foreach (KeyValuePair<uint, string> kv in s_bossPlayers)
		{
			leaderwarhuman h = new leaderwarhuman();
			h.uid = kv.Key;
			h.szName = kv.Value;
			list.Add(h);
		}
		MSGS2C_ENTERLEADERWARREGION m = new MSGS2C_ENTERLEADERWARREGION();
		m.data = list.ToArray();
		m.num = m.data.Length;
		conn.Send(m);
	}

	//O20: 场景载入后, 战场上方的倒计时: 本区这场 BOSS 战 (活动表 LastTime 秒, 自第一人进场起) 还剩的时间
	void BossCountdown()
	{
		uint start;
		if (!s_bossStart.TryGetValue(ticket.Zone.zoneid, out start) || start + WORLD_BOSS_TIME <= NowSec())
			s_bossStart[ticket.Zone.zoneid] = start = NowSec();
		MSGS2C_SHOWREGIONRECOUNTDIALOG c = new MSGS2C_SHOWREGIONRECOUNTDIALOG();
		c.mapid = c.regionid = WORLD_BOSS_MAP;
		c.internalid = (uint)EREGIONCOUNTDIALOGTYPE.ERCDTYPE_LEADERWAR_S;
		c.timeleft = start + WORLD_BOSS_TIME - NowSec();
		c.stringid = 160625;
		c.data = new byte[4];
		c.num = c.data.Length;
		conn.Send(c);
	}

	const int WORLD_BOSS_TIME = 1800;	//与 xml_other_activities 世界BOSS 的 LastTime 一致
	static readonly Dictionary<int, uint> s_bossStart = new Dictionary<int, uint>();
}

// O17 点金手: 每日次数与每次花费的宝石按 xml_other_getmoney, 得到的金钱按角色等级
public partial class SrvGate
{
	bool NoMisc(byte[] body)
	{
		if (body.Length < 15)
			return false;
		switch (body[14])
		{
			case 2:	//MSGC2S_MISC_GEMTOGOLD
				GemToGold();
				return true;
			case 16:	//MSGC2S_MISC_REFRESHCONVOY
				ConvoyRefresh();
				return true;
			case 27:	//MSGC2S_MISC_GODCEMETERY_BEGIN: 0 从第一层开始, 1 花宝石从到过的层接着
				GodsBegin(MySerializer.Deserialize<MSGC2S_MISC_GODCEMETERY_BEGIN>(body).type == 1);
				return true;
			case 23:	//MSGC2S_MISC_LOTTERY: 0 抽一次, 1 抽十次
				TempleDraw(MySerializer.Deserialize<MSGC2S_MISC_LOTTERY>(body).type == 0 ? 1 : 10);
				return true;
		}
		return false;
	}

	void GemToGold()
	{
		XElement t = SrvRoom.Table("xml_other_getmoney");
		int used = Var("GemToGoldCount_Day");
		if (t == null || used >= SrvRoom.Int(t, "getgoldcount"))
			return;
		int gem = 0, gold = 0;
		foreach (XElement e in t.Element("GoldenTouch").Elements("TouchPay"))
			if (SrvRoom.Int(e, "useNumber") == used + 1)
				gem = SrvRoom.Int(e, "payGem");
		foreach (XElement e in t.Element("GetGolds").Elements("GetGold"))
			if (SrvRoom.Int(e, "level") == role.Level)
				gold = SrvRoom.Int(e, "value");
		if (role.Gem < gem)
		{
			Notify(NOT_ENOUGH_GEM);
			return;
		}
		role.Gem -= gem;
		role.Money += gold;
		SetVar("GemToGoldCount_Day", used + 1);
		if (gem > 0)
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
	}
}

// O2 组队副本匹配: 报名后进入该副本的匹配队列, 队列里的角色都得知人数; 这一轮的匹配时间 (客户端数的 40 秒, 按服务器时钟) 到了,
// 队列里两人以上成队: 各自确认后一同进这个副本的同一趟 (花费同单人进入); 只一人则匹配失败, 可单人进入; 都离开队列. 取消则结束匹配
public partial class SrvGate
{
	const int MATCH_TIME = 40;
	// 在匹配中的角色: 副本号
	static readonly Dictionary<uint, int> s_matching = new Dictionary<uint, int>();
	static readonly Dictionary<int, long> s_matchSince = new Dictionary<int, long>();	//副本 -> 这一轮匹配开始之时 (毫秒)
	static readonly Dictionary<uint, KeyValuePair<int, object>> s_matched = new Dictionary<uint, KeyValuePair<int, object>>();	//成队待确认的角色 -> 副本, 队伍的那一趟
	static System.Threading.Timer s_matchClock;

	bool Match(byte[] body)
	{
		if (body.Length < 15)
			return false;
		switch (body[14])
		{
			case 1:	//MSGC2S_CREATEMATCH
				{
					int index = MySerializer.Deserialize<MSGC2S_CREATEMATCH>(body).index;
					SrvRoom r = SrvRoom.Find(index);
					if (r == null || s_inRoom.ContainsKey(role.Id) || CampRefused(r))
						return true;
					if (role.Level < r.Levellimit)
					{
						Notify(100208);
						return true;
					}
					if (role.Strength < r.Costpower)
					{
						Notify(160603);
						return true;
					}
					s_matching[role.Id] = index;
					Program.Log("gate", role.Name + " matches for room " + index);
					if (!s_matchSince.ContainsKey(index))
						s_matchSince[index] = SrvWorld.NowMs();
					if (s_matchClock == null)
						s_matchClock = new System.Threading.Timer(_ => { lock (SrvWorld.Lock) MatchDue(); }, null, 1000, 1000);
					SyncMatch(index);
					return true;
				}
			case 3:	//MSGC2S_MATCHROOM_ENTER_ACK (魔族入侵的在 TreasureMeditationDemonsAndRobbery.cs): 确认 (1) 则进队伍的那一趟
				{
					MSGC2S_MATCHROOM_ENTER_ACK m = MySerializer.Deserialize<MSGC2S_MATCHROOM_ENTER_ACK>(body);
					KeyValuePair<int, object> team;
					if (!s_matched.TryGetValue(role.Id, out team) || !s_matched.Remove(role.Id) || team.Key != m.index || m.result != 1)
						return true;
					if (SrvRoom.Find(team.Key).Type == CAMP_ROOM_TYPE)
						CampEnter(SrvRoom.Find(team.Key), team.Value);
					else
						EnterRoom(team.Key, team.Value);
					return true;
				}
			case 4:	//MSGC2S_MATCHROOM_CANCEL
				{
					int index;
					if (!s_matching.TryGetValue(role.Id, out index))
						return true;
					s_matching.Remove(role.Id);
					conn.Send(new MSGS2C_ENDMATCHROOM());
					SyncMatch(index);
					return true;
				}
			case 5:	//MSGC2S_MATCHROOM_ENTER_SINGLE: 匹配失败后单人进入 (1), 否则作罢
				{
					MSGC2S_MATCHROOM_ENTER_SINGLE m = MySerializer.Deserialize<MSGC2S_MATCHROOM_ENTER_SINGLE>(body);
					if (m.oper == 1)
						EnterRoom(m.index);
					return true;
				}
		}
		return false;
	}

	// 队列里的角色都得知人数与这一轮已匹配的秒数; 没人了这一轮就结束
	static void SyncMatch(int index)
	{
		List<uint> queue = new List<uint>(s_matching.Keys).FindAll(id => s_matching[id] == index);
		long since;
		if (queue.Count == 0 || !s_matchSince.TryGetValue(index, out since))	//魔族入侵的队伍另计
		{
			s_matchSince.Remove(index);
			return;
		}
		TellMatch(queue, index, since, queue.Count);
	}

	// 这些角色中在线的得知副本 index 的匹配人数 number 与自 since 起已匹配的秒数
	static void TellMatch(List<uint> ids, int index, long since, int number)
	{
		foreach (uint id in ids)
		{
			SrvGate g;
			if (!online.TryGetValue(id, out g) || g.conn.Closed)
				continue;
			MSGS2C_SYNCMATCHINFO m = new MSGS2C_SYNCMATCHINFO();
			m.index = index;
			m.time = (int)((SrvWorld.NowMs() - since) / 1000);
			m.number = number;
			g.conn.Send(m);
		}
	}

	// 匹配时间到了的副本 (每秒查一次, 阵营战场的战斗也是): 队列里的角色都离开队列, 在线的两人以上成队, 各自被问是否进入; 只一人则匹配失败
	static void MatchDue()
	{
		foreach (KeyValuePair<int, long> due in new List<KeyValuePair<int, long>>(s_matchSince))
		{
			if (SrvWorld.NowMs() - due.Value < MATCH_TIME * 1000L)
				continue;
			s_matchSince.Remove(due.Key);
			List<SrvGate> team = new List<SrvGate>();
			foreach (uint id in new List<uint>(s_matching.Keys).FindAll(id => s_matching[id] == due.Key))
			{
				SrvGate g;
				s_matching.Remove(id);
				if (online.TryGetValue(id, out g) && !g.conn.Closed)
					team.Add(g);
			}
			bool ready = CampReady(SrvRoom.Find(due.Key), team);	//阵营战场: 两个阵营都有人
			foreach (SrvGate g in team)
			{
				if (!ready)
				{
					g.conn.Send(new MSGS2C_MATCHROOM_FAIL());
					continue;
				}
				s_matched[g.role.Id] = new KeyValuePair<int, object>(due.Key, team);
				MSGS2C_MATCHROOM_ENTER_SYN m = new MSGS2C_MATCHROOM_ENTER_SYN();
				m.index = due.Key;
				m.matchindex = (int)team[0].role.Id;
				g.conn.Send(m);
				g.conn.Send(new MSGS2C_ENDMATCHROOM());	//匹配结束 (客户端的匹配状态清掉), 进不进由确认定
			}
			Program.Log("gate", "match for room " + due.Key + " ends: " + team.Count + " role(s)");
		}
		CampDue();
	}
}

// N6 决斗圣殿: 报名后进入匹配 (30 秒倒计时, 己方队伍先只有自己); 取消报名结束匹配
public partial class SrvGate
{
	const int DUEL_MATCH_TIME = 30, DUEL_SALARY_LEVEL = 30;
	static readonly HashSet<uint> s_duelQueue = new HashSet<uint>();

	bool Duel(byte[] body)
	{
		if (body.Length < 15)
			return false;
		switch (body[14])
		{
			case 1:	//MSGC2S_PUBLICWAR_MATCH
				{
					if (!s_duelQueue.Add(role.Id))
						return true;
					Program.Log("gate", role.Name + " queued for a duel");
					MSGS2C_PUBLICWAR_SUCCES m = new MSGS2C_PUBLICWAR_SUCCES();
					m.nType = 0;
					m.lefttime = DUEL_MATCH_TIME;
					m.data = new DuelTeamMember[] { DuelMember(new SrvArenaEntry { Role = role }, 1, ticket.Zone.szName) };
					m.num = m.data.Length;
					conn.Send(m);
					return true;
				}
			case 2:	//MSGC2S_PUBLICWAR_REMOVE
				if (s_duelQueue.Remove(role.Id))
					conn.Send(new MSGS2C_PUBLICWAR(1));	//PUBLICWAR_MATCHEND
				return true;
			case 4:	//MSGC2S_PUBLICWAR_REWARD: 军勋俸禄
				DuelSalary();
				return true;
			case 5:	//MSGC2S_PUBLICWAR_PREWEEKRANK: 上周前三名
				{
					MSGS2C_PUBLICWAR_PREWEEKRANK m = new MSGS2C_PUBLICWAR_PREWEEKRANK();
					m.reward = LastWeekTop3();
					conn.Send(m);
					return true;
				}
		}
		return false;
	}

	// M2 军勋俸禄: 30 级起 (xml_other_achievement 这一行的 level) 每日一次, 银两按本周军勋的军阶 (xml_other_militaryrankconfig) 与等级,
	// 同奖励中心这一行所示 (Item_Task.SetDayData); 今日已领记在 honour_reward_count_day, 新的一天归零 (NewDay)
	void DuelSalary()
	{
		int honour = DuelData(role)[0], rank = 0;
		if (role.Level < DUEL_SALARY_LEVEL || Var("honour_reward_count_day") != 0)
			return;
		foreach (XElement m in SrvRoom.Table("xml_other_militaryrankconfig").Elements("MilitaryRank"))
		{
			rank = SrvRoom.Int(m, "level");
			if (honour <= SrvRoom.Int(m, "limitHonour"))
				break;
		}
		role.Money += (int)((rank / 70.0f) * 5000.0f * 20.0f + role.Level / 20.0f * 1000.0f);
		SendGold();
		SetVar("honour_reward_count_day", 1);
	}
}

// O14 护送使者: 使者列表 (本区正在护送的), 自己当前的使者与奖励, 出发 (每日次数按 xml_other_express);
// O14/O15 选使者: 刷新 (每日一次免费) 升一等, 召唤得最高等, 祝福加战力乘积; 买护送次数, 清劫镖冷却 (花费按表)
public partial class SrvGate
{
	const int EXPRESS_TIME = 600;	//与 xml_other_express 的 totalNeedTime 一致
	static readonly List<ExpressInfo> s_expresses = new List<ExpressInfo>();
	static readonly List<ExpressInfo> s_expressDue = new List<ExpressInfo>();	//到时而主人不在线的使者
	static System.Threading.Timer s_expressClock;
	static readonly Dictionary<uint, uint[]> s_envoyChoice = new Dictionary<uint, uint[]>();	//角色 -> 选中的使者, 战力乘积 (出发后重来)

	bool Express(byte[] body)
	{
		if (body.Length < 15)
			return false;
		XElement table = SrvRoom.Table("xml_other_express"), count = table.Element("Count"), cost = table.Element("OtherGemCost");
		int perDay = SrvRoom.Int(count, "perDayRefreshExpressCount");
		uint[] choice;
		if (!s_envoyChoice.TryGetValue(role.Id, out choice))
			s_envoyChoice[role.Id] = choice = new uint[] { 1, 100 };
		uint envoy = choice[0], top = (uint)new List<XElement>(table.Element("Envoys").Elements("Envoy")).Count;
		ExpressDue();
		ExpressInfo mine = s_expresses.Find(e => e.nPlayerID == role.Id);
		switch (body[14])
		{
			case 1:	//MSGC2S_EXPRESS_GET_LIST
				SendExpressList(count);
				return true;
			case 2:	//MSGC2S_EXPRESS_GET_SELF_INFO
				SendExpressSelf(mine, choice);
				return true;
			case 3:	//MSGC2S_BUY_EXPRESS_COUNT: 第几次买按表的 BuyExpress 行
				{
					int bought = Var("ExpressBuyCount_Day");
					List<XElement> rows = new List<XElement>(table.Element("BuyExpresses").Elements("BuyExpress"));
					if (bought >= rows.Count)
						Notify(120802);
					else if (ExpressPay(SrvRoom.Int(rows[bought], "needGem")))
					{
						SetVar("ExpressBuyCount_Day", bought + 1);
						SendExpressList(count);
					}
					return true;
				}
			case 4:	//MSGC2S_EXPRESS_PRAY: 战力乘积 10000 为满
				if (choice[1] < 10000 && ExpressPay(SrvRoom.Int(table.Element("Pray"), "needGem")))
					choice[1] = Math.Min(10000, choice[1] + (uint)SrvRoom.Int(table.Element("Pray"), "addPower"));
				SendExpressSelf(mine, choice);
				return true;
			case 5:	//MSGC2S_EXPRESS_REFRESH_ENVOY
				{
					int used = Var("EnvoyRefreshCount_Day");	//用过的免费刷新 (每日一次)
					if (choice[0] < top && (used < 1 || ExpressPay(SrvRoom.Int(cost, "refreshEnvoy"))))
					{
						choice[0]++;
						SetVar("EnvoyRefreshCount_Day", Math.Min(used + 1, 1));	//只记免费的
					}
					SendExpressSelf(mine, choice);
					return true;
				}
			case 6:	//MSGC2S_EXPRESS_CALL_ANGEL
				if (ExpressPay(SrvRoom.Int(cost, "callAngel")))
					choice[0] = top;
				SendExpressSelf(mine, choice);
				return true;
			case 10:	//MSGC2S_EXPRESS_CLEAR_ROBBERY_CD: 劫镖本无冷却 (Rob), 答以即刻可劫
				if (ExpressPay(SrvRoom.Int(cost, "clearRobberyCD")))
					conn.Send(new MSGS2C_EXPRESS_CLEAR_ROBBERY_CD());
				return true;
			case 7:	//MSGC2S_EXPRESS_START
				{
					int used = Var("ExpressUseCount_Day");
					if (mine != null || used >= perDay + Var("ExpressBuyCount_Day"))
						return true;
					StartExpress(role, envoy);
					s_envoyChoice.Remove(role.Id);
					SetVar("ExpressUseCount_Day", used + 1);
					SendExpressList(count);
					return true;
				}
			case 8:	//MSGC2S_EXPRESS_SPEEDUP: 1 加速, 2 立即完成; 花宝石
				{
					uint type = MySerializer.Deserialize<MSGC2S_EXPRESS_SPEEDUP>(body).type;
					XElement speed = null;
					foreach (XElement e in SrvRoom.Table("xml_other_express").Element("SpeedUps").Elements("SpeedUp"))
						if (SrvRoom.Int(e, "type") == type)
							speed = e;
					if (mine == null || speed == null)
						return true;
					int gem = SrvRoom.Int(speed, "needGem");
					if (role.Gem < gem)
					{
						Notify(NOT_ENOUGH_GEM);
						return true;
					}
					role.Gem -= gem;
					SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
					mine.nEndTime -= (uint)SrvRoom.Int(speed, "speedtime");
					if (mine.nEndTime > NowSec())
					{
						SendExpressList(count);
						return true;
					}
					s_expresses.Remove(mine);
					ExpressEnd(mine);
					return true;
				}
		}
		return false;
	}

	// 护送结束 (立即完成或到时): 主人得使者的奖励, 减去每次被劫走的 (nRobberyGetGold 与 nRobberyGetWeiwang)
	void ExpressEnd(ExpressInfo mine)
	{
		MSGS2C_EXPRESS_END end = new MSGS2C_EXPRESS_END();
		end.nEnvoy = mine.nEnvoy;
		end.nRewardGold = ExpressGold(mine.nEnvoy) - mine.nBeRobberyCount * mine.nRobberyGetGold;
		end.nRewardWeiwang = 10 * mine.nEnvoy - mine.nBeRobberyCount * mine.nRobberyGetWeiwang;
		role.Money += (int)end.nRewardGold;
		conn.Send(end);
		SendGold();
		AddPrestige((int)end.nRewardWeiwang);
		Program.Log("gate", role.Name + "'s escort ends: " + end.nRewardGold + " gold, " + end.nRewardWeiwang + " prestige");
	}

	// 到时的使者 (每秒查一次, 也在每条护送消息前): 移出列表, 主人在线即结束护送, 不在线则等他下次进图
	static void ExpressDue()
	{
		uint now = NowSec();
		s_expressDue.AddRange(s_expresses.FindAll(e => e.nEndTime <= now));
		s_expresses.RemoveAll(e => e.nEndTime <= now);
		foreach (ExpressInfo e in s_expressDue.ToArray())
		{
			SrvGate g;
			if (online.TryGetValue(e.nPlayerID, out g) && !g.conn.Closed && g.role.Id == e.nPlayerID)
			{
				s_expressDue.Remove(e);
				g.ExpressEnd(e);
			}
		}
	}

	// 角色出发护送这一等的使者: 记入本区的使者列表
	static void StartExpress(SrvRole r, uint envoy)
	{
		ExpressInfo e = new ExpressInfo();
		e.nPlayerID = r.Id;
		e.nPlayerLevel = (uint)r.Level;
		e.szPlayerName = r.Name;
		e.szFamilyName = string.Empty;
		e.nEnvoy = envoy;
		e.nMaxRobberyCount = (uint)SrvRoom.Int(SrvRoom.Table("xml_other_express").Element("Count"), "maxBeRobberyCount");
		e.nEndTime = NowSec() + EXPRESS_TIME;
		s_expresses.Add(e);
		if (s_expressClock == null)
			s_expressClock = new System.Threading.Timer(_ => { lock (SrvWorld.Lock) ExpressDue(); }, null, 1000, 1000);
	}

	void SendExpressSelf(ExpressInfo mine, uint[] choice)
	{
		MSGS2C_EXPRESS_SELF_INFO m = new MSGS2C_EXPRESS_SELF_INFO();
		m.ucIsExpressing = (byte)(mine != null ? 1 : 0);
		m.nCurreentEnvoy = choice[0];
		m.nExpressNeedTime = EXPRESS_TIME;
		m.nRewardGold = ExpressGold(choice[0]);
		m.nRewardWeiwang = 10 * choice[0];
		m.nRewardAddFactor = 100;
		m.nPowerAddFactor = choice[1];
		conn.Send(m);
	}

	// 花宝石 (不够则提示); 够则扣下
	bool ExpressPay(int gem)
	{
		if (role.Gem < gem)
		{
			Notify(NOT_ENOUGH_GEM);
			return false;
		}
		role.Gem -= gem;
		if (gem > 0)
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		return true;
	}

	uint ExpressGold(uint envoy)
	{
		return (uint)(role.Level * 1000) * envoy;
	}

	void SendExpressList(XElement count)
	{
		MSGS2C_EXPRESS_LIST m = new MSGS2C_EXPRESS_LIST();
		m.nPerDayRefreshExpressCount = SrvRoom.Int(count, "perDayRefreshExpressCount");
		m.nPerDayRefreshRobberyCount = SrvRoom.Int(count, "perDayRefreshRobberyCount");
		m.data = s_expresses.ToArray();
		m.num = m.data.Length;
		conn.Send(m);
	}
}

// O13 运镖: 镖师 NPC 的脚本打开选镖窗口 (当前镖车品质, 双倍时段); 刷新 (每日免费次数后花宝石) 品质升一级; 出发记一次运镖, 玩家带上镖车
public partial class SrvGate
{
	public const uint CONVOY_NPC = 101004;	//地图 101 的第四个形象, 数据里的 ConvoyMaster
	const int CONVOY_SCRIPT = 9111, CONVOY_DOUBLE_HOUR = 20, CONVOY_DOUBLE_TIME = 3600;
	static readonly Dictionary<uint, int> s_convoy = new Dictionary<uint, int>();	//角色选中的镖车品质 1-5

	int ConvoyPos()
	{
		int pos;
		return s_convoy.TryGetValue(role.Id, out pos) ? pos : 1;
	}

	void ConvoyOpen()
	{
		SendMsgBox(CONVOY_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_PROTECTGOODS, 0, 0, new int[] { ConvoyPos(), CONVOY_DOUBLE_HOUR, CONVOY_DOUBLE_TIME, 0, 0 }, string.Empty);
	}

	void ConvoyRefresh()
	{
		XElement t = SrvRoom.Table("xml_other_protectarticle");
		int pos = ConvoyPos(), used = Var("ConvoyFreshCount_Day"), gem = SrvRoom.Int(t, "pGem");
		if (pos >= 5)
			return;
		if (used >= SrvRoom.Int(t, "pFree"))
		{
			if (role.Gem < gem)
			{
				Notify(NOT_ENOUGH_GEM);
				return;
			}
			role.Gem -= gem;
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		}
		s_convoy[role.Id] = pos + 1;
		SetVar("ConvoyFreshCount_Day", used + 1);
		MSGS2C_MISC_REFRESHCONVOY m = new MSGS2C_MISC_REFRESHCONVOY();
		m.nConvoyID = (byte)(pos + 1);
		conn.Send(m);
	}

	bool ConvoyAnswer(MSGC2S_SCRIPT_MSGBOX m)
	{
		if (m.nScriptID != CONVOY_SCRIPT)
			return false;
		int done = Var("yunbiaocishu");
		if (m.nReturn != 1 || done >= SrvRoom.Int(SrvRoom.Table("xml_other_protectarticle"), "protectMaxNum"))
			return true;
		SetVar("yunbiaocishu", done + 1);
		MSGS2C_MISC_YUNBIAOID y = new MSGS2C_MISC_YUNBIAOID();
		y.nTargetID = role.Id;
		y.nBiaocheID = ConvoyPos();
		conn.Send(y);
		return true;
	}
}

// N9 神殿宝库: 每抽一次用掉一个圣殿令牌, 按 xml_other_lottery 的奖项随机得一项入包, 记入抽奖记录
public partial class SrvGate
{
	static readonly Random s_draw = new Random();

	void TempleDraw(int times)
	{
		SrvBag bag = Bag;
		SrvGoods token = bag.Items.Find(g => g.Def.Name == "圣殿令牌");
		MSGS2C_MISC_LOTTERY r = new MSGS2C_MISC_LOTTERY();
		r.msgtype = (byte)STOC_MISC_SUBMSG.LOTTERY_DRAW;	//类里写的 21 是 NOTICE_LOTTERY_STATUS; 客户端按 23 读抽奖结果
		r.type = 1;
		List<XElement> prizes = new List<XElement>(SrvRoom.Table("xml_other_lottery").Element("Group").Elements("Lottery"));
		if (token == null || token.Amount < times || prizes.Count == 0)
		{
			r.result = 1;
			conn.Send(r);
			return;
		}
		BagTake(token, times);
		for (int i = 0; i < times; i++)
		{
			XElement prize = prizes[s_draw.Next(prizes.Count)];
			XElement reward = prize.Element("Reward");
			int index = SrvRoom.Int(reward, "Index"), count = SrvRoom.Int(reward, "Count");
			SrvGoodsDef def;
			GoodsTable.TryGetValue(index, out def);
			BagGive(bag, def, count, true);
			MSGS2C_MISC_ADDLOTTERYLOG log = new MSGS2C_MISC_ADDLOTTERYLOG();
			log.index = index;
			log.count = count;
			conn.Send(log);
			r.id = (byte)SrvRoom.Int(prize, "id");
		}
		conn.Send(r);
	}
}

// O8 神墓: 守墓人 NPC 打开神墓 (本区最高层的玩家, 自己的层数与今日次数); 开始冒险用掉一次, 从第一层起 (或花宝石从到过的层接着), 层数面板显示当前层
public partial class SrvGate
{
	public const uint GODS_NPC = 101005;	//地图 101 的第五个形象, 数据里的 CemeteryKeeper
	const int GODS_DAY = 3;
	static readonly Dictionary<uint, SrvRole> s_godsRoles = new Dictionary<uint, SrvRole>();

	void GodsOpen()
	{
		MSGS2C_MISC_OPEN_GODCEMETERY m = new MSGS2C_MISC_OPEN_GODCEMETERY();
		m.highrank_name = string.Empty;
		foreach (SrvRole r in s_godsRoles.Values)
		{
			uint floor = (uint)(GodsFloorOf(r) / 100);
			if (floor > m.highrank_ceng)
			{
				m.highrank_ceng = floor;
				m.highrank_playerid = r.Id;
				m.highrank_name = r.Name;
			}
		}
		m.self_ceng = (uint)(Var("GodsCemetery_Schedule") / 100);
		m.self_usecount = (uint)Var("GodCemeteryCount_Day");
		m.self_totalcount = GODS_DAY;
		conn.Send(m);
	}

	static int GodsFloorOf(SrvRole r)
	{
		Dictionary<string, int> d;
		int v;
		return s_vars.TryGetValue(r.Id, out d) && d.TryGetValue("GodsCemetery_Schedule", out v) ? v : 0;
	}

	void GodsBegin(bool goOn)
	{
		int used = Var("GodCemeteryCount_Day"), floor = Var("GodsCemetery_Schedule") / 100;
		int gem = (int)((float)Math.Pow(floor / 30f + 1, 3) * 50);	//接着走的价, 同客户端 UIGodsCemtery.SetData
		if (used >= GODS_DAY || (goOn && !ExpressPay(gem)))
			return;
		SetVar("GodCemeteryCount_Day", used + 1);
		SetVar("GodsCemetery_Schedule", goOn ? floor * 100 : 100);	//层数 x100
		s_godsRoles[role.Id] = role;
		GodsRunStart();
		SendGodsFloor();
	}

	// 让客户端刷新战神墓地的层数 (GodsCemetery_Schedule)
	void SendGodsFloor()
	{
		MSGS2C_SHOWREGIONRECOUNTDIALOG c = new MSGS2C_SHOWREGIONRECOUNTDIALOG();
		c.mapid = c.regionid = (uint)role.MapId;
		c.internalid = 10;	//刷新层数
		c.data = new byte[4];
		c.num = c.data.Length;
		conn.Send(c);
	}
}
