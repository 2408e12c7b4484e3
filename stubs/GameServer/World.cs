// Stand-in for the game's servers: the in-memory state (accounts, zones, roles, login tickets) the login server and gateway answer from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class SrvRole
{
	public uint Id;
	public string Name;
	public int Level = 1;
	public ulong Exp;
	public byte Occupation;
	public byte Gender;
	public byte Head;
	public byte Stature;
	public byte Constellation;
	public byte Country;
	public int MapId;
	public float X = 5f, Z = 5f, Dir;
	public uint Hp = 200, Mp = 100, MaxHp = 200, MaxMp = 100;
	public int Money = 1000, Gem = 0, LifeExp = 0, Strength = 100;
	public int Vip;	//VIP 经验: 充值买到的宝石
	public int Prestige;	//威望: 竞技场、劫镖、护送所得
	public int Title;	//称号: xml_other_titlelist 的第几级 (0 无)
	public bool NeedRename;
}

public class SrvAccount
{
	public uint Id;
	public string Name;
	public string Password;
	public readonly Dictionary<int, List<SrvRole>> Roles = new Dictionary<int, List<SrvRole>>();

	public List<SrvRole> RolesIn(int zone)
	{
		List<SrvRole> list;
		if (!Roles.TryGetValue(zone, out list))
			Roles[zone] = list = new List<SrvRole>();
		return list;
	}
}

public class SrvTicket
{
	public uint LoginTempId;
	public SrvAccount Owner;
	public ServerInfo Zone;
}

public static class SrvWorld
{
	public const uint VERSION = 20141022;
	public const int MAX_ROLES = 3;

	public static readonly object Lock = new object();
	public static readonly Dictionary<string, SrvAccount> Accounts = new Dictionary<string, SrvAccount>();
	public static readonly Dictionary<uint, SrvTicket> Tickets = new Dictionary<uint, SrvTicket>();
	public static readonly List<ServerInfo> Zones = new List<ServerInfo>();
	public static readonly Random Rand = new Random();
	public static int StartMap = 101;
	static uint nextAccount = 1001;
	static uint nextRole = 10001;

	static SrvWorld()
	{
		//出生地图: GAME_START_MAP, 否则客户端地图表 (data/Android/xml_other_mapconfig) 里进入等级最低的图
		string map = Environment.GetEnvironmentVariable("GAME_START_MAP");
		if (!string.IsNullOrEmpty(map))
			StartMap = int.Parse(map);
		else
			StartMap = FirstMap(StartMap);
		//大区 1: 正常 / 新服推荐; 大区 2: 维护 / 爆满排队 (客户端在同一大区内随机排列服务器)
		AddZone(1, 1, "1区 洛阳", (int)ESERVERSTATE.ESERVER_GOOD);
		AddZone(2, 1, "2区 长安", (int)ESERVERSTATE.ESERVER_IDLE);
		AddZone(3, 2, "3区 许昌", (int)ESERVERSTATE.ESERVER_CLOSE);
		AddZone(4, 2, "4区 建业", (int)ESERVERSTATE.ESERVER_FULL);
	}

	static int FirstMap(int def)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Program.SourceDir(), "..", "..", "data");
		string file = Path.Combine(data, "Android", "xml_other_mapconfig.unity3d");
		if (!File.Exists(file))
			return def;
		int best = def, bestLevel = int.MaxValue;
		foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(file), "<MAP_ITEM[^>]*\\bMAPID=\"(\\d+)\"[^>]*\\bMapEnterLevel=\"(\\d+)\""))
		{
			int level = int.Parse(m.Groups[2].Value);
			if (level < bestLevel)
			{
				bestLevel = level;
				best = int.Parse(m.Groups[1].Value);
			}
		}
		return best;
	}

	static void AddZone(int zoneid, int zoneindex, string name, int state)
	{
		ServerInfo s = new ServerInfo();
		s.zoneid = zoneid;
		s.zoneindex = zoneindex;
		s.gametype = (int)EGAMETYPE.Beta;
		s.state = state;
		s.szName = name;
		Zones.Add(s);
	}

	public static ServerInfo FindZone(int zoneid, int zoneindex)
	{
		foreach (ServerInfo s in Zones)
			if (s.zoneid == zoneid && s.zoneindex == zoneindex)
				return s;
		return null;
	}

	public static SrvAccount FindAccount(uint id)
	{
		foreach (SrvAccount a in Accounts.Values)
			if (a.Id == id)
				return a;
		return null;
	}

	public static SrvAccount NewAccount(string name, string password)
	{
		SrvAccount a = new SrvAccount();
		a.Id = nextAccount++;
		a.Name = name;
		a.Password = password;
		Accounts[name] = a;
		return a;
	}

	public static uint NewRoleId()
	{
		return nextRole++;
	}

	/// <summary>角色名在该区是否已被占用</summary>
	public static bool NameTaken(int zone, string name)
	{
		foreach (SrvAccount a in Accounts.Values)
			foreach (SrvRole r in a.RolesIn(zone))
				if (string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase))
					return true;
		return false;
	}

	public static SrvTicket NewTicket(SrvAccount a, ServerInfo zone)
	{
		SrvTicket t = new SrvTicket();
		do
			t.LoginTempId = (uint)Rand.Next(1, int.MaxValue);
		while (Tickets.ContainsKey(t.LoginTempId));
		t.Owner = a;
		t.Zone = zone;
		Tickets[t.LoginTempId] = t;
		return t;
	}

	public static string Text(string s)
	{
		if (s == null)
			return string.Empty;
		int z = s.IndexOf('\0');
		return (z >= 0 ? s.Substring(0, z) : s).Trim();
	}

	/// <summary>服务器时钟拨动的毫秒数 (GM 的 //tradewar 把时钟拨到商会战的开放时间; 测试的在线时长)</summary>
	public static long ClockShiftMs;

	public static long NowMs()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ClockShiftMs;
	}
}

/// <summary>
/// 玩家数据块: BinarySerializer 的布局 (小端, 字符串 = 4字节字节数 + CONST.MyEncoding), 由 SerializeBinaryHeader 包起, 再 LZW 压缩.
/// </summary>
public class SrvBlob
{
	readonly MemoryStream ms = new MemoryStream();
	readonly BinaryWriter w;

	public SrvBlob()
	{
		w = new BinaryWriter(ms);
	}

	public SrvBlob Int(int v) { w.Write(v); return this; }
	public SrvBlob UInt(uint v) { w.Write(v); return this; }
	public SrvBlob Short(short v) { w.Write(v); return this; }
	public SrvBlob Byte(byte v) { w.Write(v); return this; }
	public SrvBlob ULong(ulong v) { w.Write(v); return this; }
	public SrvBlob Float(float v) { w.Write(v); return this; }
	public SrvBlob Bytes(byte[] b) { w.Write(b); return this; }

	public SrvBlob Str(string s)
	{
		byte[] b = CONST.MyEncoding.GetBytes(s ?? string.Empty);
		w.Write(b.Length);
		w.Write(b);
		return this;
	}

	public byte[] ToArray()
	{
		w.Flush();
		return ms.ToArray();
	}

	public static byte[] Lzw(byte[] raw)
	{
		return new LZW().lzw_encode(raw, (uint)raw.Length);
	}

	/// <summary>各段 (type, size, data) 依次排列, 外加 SerializeBinaryHeader(version, size, data) 与 LZW</summary>
	public static byte[] PlayerData(SrvRole r, byte[] equipment = null)
	{
		SrvBlob all = new SrvBlob();
		Section(all, ECBINARYDATAWITHCLIENT.ECB_BASEPROPERTY, BaseProperty(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_BATTLEPROPERTY, BattleProperty(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_ARRAYPROPERT, ArrayProperty(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_PACKET, SrvGate.PacketData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_EQUIPMENT, equipment ?? new SrvBlob().Int(0).ToArray());
		Section(all, ECBINARYDATAWITHCLIENT.ECB_SKILL, SrvGate.SkillData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_QUEST, SrvGate.QuestData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_PKDATA, SrvGate.PkData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_SCRIPTDATA, SrvGate.ScriptData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_TITLE, new SrvBlob().UInt((uint)r.Title).ToArray());
		Section(all, ECBINARYDATAWITHCLIENT.ECB_DRAGONS_BASE, SrvGate.DragonData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_DRAGONS_FIGHT, SrvGate.DragonFightData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_DAIMON, SrvGate.DaimonData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_PET, SrvGate.PetData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_PETSKILL, SrvGate.PetSkillData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_PETSHOW, SrvGate.PetShowData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_RIDE, SrvGate.RideData(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_WINGSILLUSION, SrvGate.IllusionData(r));
		byte[] members = all.ToArray();
		byte[] header = new SrvBlob().UInt(1).UInt((uint)members.Length).Bytes(members).ToArray();
		return Lzw(header);
	}

	// 别的玩家眼中的角色 (RGNADDSHAPE 的形象): 基础属性与 PK 数据 (所选的模式: 杀戮等模式下名字红色)
	public static byte[] ShapeData(SrvRole r)
	{
		SrvBlob all = new SrvBlob();
		Section(all, ECBINARYDATAWITHCLIENT.ECB_BASEPROPERTY, BaseProperty(r));
		Section(all, ECBINARYDATAWITHCLIENT.ECB_PKDATA, SrvGate.PkData(r));
		byte[] members = all.ToArray();
		return Lzw(new SrvBlob().UInt(1).UInt((uint)members.Length).Bytes(members).ToArray());
	}

	static void Section(SrvBlob all, ECBINARYDATAWITHCLIENT type, byte[] data)
	{
		all.UInt((uint)type).UInt((uint)data.Length).Bytes(data);
	}

	// Player.SetBaseInfo
	static byte[] BaseProperty(SrvRole r)
	{
		SrvBlob b = new SrvBlob();
		b.Int(100).UInt(r.Id).Int(0).Str(r.Name);	//模型 0: 按职业性别的本体模型
		b.Int(r.MapId).Int(r.MapId).Float(r.X).Float(r.Z).Float(r.Dir).Int(0).Float(5f);
		b.Short(0).Short(0).Byte((byte)r.Level).ULong(r.Exp).Byte(r.Occupation).Byte(r.Gender);
		b.UInt(r.Hp).UInt(r.Mp).Byte(r.Country);
		for (int i = 0; i < 32; i++)
			b.UInt(SrvGate.SavedHotKey(r.Id, i));
		b.UInt(r.MaxHp).UInt(r.MaxMp).Byte(r.Country).Byte(r.Head).Byte(r.Stature).Byte(r.Constellation);
		b.Int(r.Vip).Byte(0).Int(SrvGate.DuelData(r)[0]).Int(SrvGate.TotalPower(r));	//军勋
		return b.ToArray();
	}

	// Player.SetFightBaseInfo
	static byte[] BattleProperty(SrvRole r)
	{
		SrvBlob b = new SrvBlob();
		b.UInt(r.MaxHp).UInt(r.MaxMp);
		foreach (int v in SrvGate.Battle(r))
			b.Int(v);
		float[] dragon = SrvGate.DragonTotals(SrvGate.SkillsAndGearOf(r.Id));	//7 个小数 (穿透、减免、反弹、暴击威力): 龙纹的合计
		for (int i = 10; i < dragon.Length; i++)
			b.Float(dragon[i]);
		return b.ToArray();
	}

	// Player.DeserializePlayerArrayproperty
	static byte[] ArrayProperty(SrvRole r)
	{
		SrvBlob b = new SrvBlob();
		b.Int(r.Money).Int(r.LifeExp).Int(r.Prestige).Int(r.Gem);
		for (int i = 0; i < 4; i++)
			b.Int(0);
		foreach (int v in SrvGate.DuelData(r))	//军勋, 决斗的胜, 负, 连胜
			b.Int(v);
		b.Int(r.Strength).Int(SrvGate.Runes(r));
		for (int i = 0; i < 4; i++)
			b.Int(0);
		return b.ToArray();
	}
}
