// Stand-in for the game's servers: the answers to the jobs of areas N (PvP: arena, duel, camp war, ranking) and O (PvE: dungeons, events, escort, economy).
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
	public uint Power { get { return (uint)(Level * 100); } }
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
	const int ARENA_DAY_ATTACKS = 5, ARENA_DAY_BUYS = 5, ARENA_BOTS = 20;
	const int ARENA_CD = 600;

	// 每个区一条天梯, 0 号为第 1 名
	static readonly Dictionary<int, List<SrvArenaEntry>> s_ladders = new Dictionary<int, List<SrvArenaEntry>>();
	static readonly Dictionary<uint, SrvArenaState> s_arena = new Dictionary<uint, SrvArenaState>();

	partial void AreaNO(byte package, byte[] body, ref bool handled)
	{
		switch (package)
		{
			case (byte)stMessageGameServerToClient.MOVE_LEVELARENA:
				handled = LevelArena(body);
				break;
			case (byte)MSG2PACKAGE.ID_MSG_COPYROOM:
				handled = CopyRoom(body);
				break;
		}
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

	void SetVar(string name, int value)
	{
		Dictionary<string, int> d;
		if (!s_vars.TryGetValue(role.Id, out d))
			s_vars[role.Id] = d = new Dictionary<string, int>();
		d[name] = value;
		MSGS2C_UPDATESCRIPTVAR m = new MSGS2C_UPDATESCRIPTVAR();
		m.szVarName = name;
		m.szValue = value.ToString();
		conn.Send(m);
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
		SrvArenaState s;
		if (!s_arena.TryGetValue(role.Id, out s))
			s_arena[role.Id] = s = new SrvArenaState();
		return s;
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
		}
		return false;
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
		a.nNextGetRewardTime = (uint)(DateTimeOffset.UtcNow.Date.AddDays(1) - DateTimeOffset.UnixEpoch).TotalSeconds;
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

	void EnterRoom(int id)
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
		MSGS2C_RGNENTER enter = new MSGS2C_RGNENTER();
		enter.nMapID = r.Map;
		enter.nMapResID = r.Map;
		enter.nRegionID = r.Map;
		enter.nRegionResID = r.Map;
		enter.nMaxLevelControl = 200;
		enter.fX = 5f;
		enter.fZ = 5f;
		enter.usage = 0;
		enter.occupationcountry = role.Country;
		conn.Send(enter);
		MSGS2C_COPYROOM_INFO info = new MSGS2C_COPYROOM_INFO();
		info.endtime = NowSec() + ROOM_LIFETIME;
		conn.Send(info);
	}

	void BuyStrength()
	{
		int bought = Var("BuyStrengthCount_Day");
		if (role.Strength >= STRENGTH_MAX)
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
			Notify(160605);
			return;
		}
		role.Gem -= STRENGTH_BUY_GEM;
		role.Strength = Math.Min(STRENGTH_MAX, role.Strength + STRENGTH_BUY);
		SetVar("BuyStrengthCount_Day", bought + 1);
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_STRENGTH, role.Strength);
	}
}

/// <summary>副本表 (与客户端同一份 xml_other_RoomConfigure) 里服务器要用的几列</summary>
public class SrvRoom
{
	public int Id, Type, Levellimit, Costpower, Enternumlimit, Map;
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

	static void Load()
	{
		s_rooms = new Dictionary<int, SrvRoom>();
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Program.SourceDir(), "..", "..", "data");
		string file = Path.Combine(data, "Android", "xml_other_RoomConfigure.unity3d");
		HashSet<int> maps = new HashSet<int>();
		string mapfile = Path.Combine(data, "Android", "xml_other_mapconfig.unity3d");
		if (File.Exists(mapfile))
			foreach (XElement m in XDocument.Load(mapfile).Root.Elements("MAP_ITEM"))
				maps.Add((int)m.Attribute("MAPID"));
		if (!File.Exists(file))
			return;
		foreach (XElement e in XDocument.Load(file).Root.Elements("CopyInfo"))
		{
			SrvRoom r = new SrvRoom();
			r.Id = Int(e, "RoomID");
			r.Type = Int(e, "Roomtype");
			r.Levellimit = Int(e, "Levellimit");
			r.Costpower = Int(e, "Costpower");
			r.Enternumlimit = Int(e, "Enternumlimit");
			r.EnterNumScript = (string)e.Attribute("EnterNumScript") ?? string.Empty;
			r.ScriptName = (string)e.Attribute("ScriptName") ?? string.Empty;
			//副本的场景: 与副本同号的地图
			r.Map = maps.Contains(r.Id) ? r.Id : 0;
			foreach (XElement g in e.Elements("Goods"))
				r.Goods.Add(new int[] { Int(g, "Goodsindex"), Int(g, "GoodsNum") });
			s_rooms[r.Id] = r;
		}
	}

	static int Int(XElement e, string name)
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
		return (uint)(r.Level * 100);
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
					//本区全部角色: 战力高者在前, 同战力按等级, 再按先建者
					List<SrvRole> all = new List<SrvRole>();
					foreach (SrvAccount a in SrvWorld.Accounts.Values)
						all.AddRange(a.RolesIn(ticket.Zone.zoneid));
					all.Sort((x, y) => RolePower(y).CompareTo(RolePower(x)) != 0 ? RolePower(y).CompareTo(RolePower(x))
						: x.Level != y.Level ? y.Level.CompareTo(x.Level) : x.Id.CompareTo(y.Id));
					for (int i = 0; i < all.Count && i < RANK_MAX; i++)
						rows.Add(RankRow(i + 1, all[i].Id, all[i].Name, all[i].Level, all[i].Occupation, all[i].Country, RolePower(all[i])));
					ans.rank = all.IndexOf(role) + 1;
					if (ans.rank > RANK_MAX)
						rows.Add(RankRow(ans.rank, role.Id, role.Name, role.Level, role.Occupation, role.Country, RolePower(role)));
					break;
				}
			default:
				//斗神殿/战神/帮会的积分这里没有记录: 空榜, 未上榜
				break;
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
