// Stand-in for the game's servers: the answers to the jobs of area C (world, HUD, movement and combat).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public partial class SrvGate
{
	partial void AreaC(byte package, byte[] body, ref bool handled)
	{
		switch (package)
		{
			case (byte)stMessageGameServerToClient.LOGIC_MOVE:
				handled = OnMove(body);
				break;
			case (byte)stMessageGameServerToClient.MOVE_SKILL:
				if (body.Length >= 15 && body[14] == 1)	//MSGC2S_USESKILL
					handled = OnUseSkill(MySerializer.Deserialize<MSGC2S_USESKILL>(body));
				break;
			case CMD.MSG_C2LOGIC_BASEMSG:
				if (body.Length < 15)
					break;
				switch (MySerializer.Deserialize<MSGC2S_BASEMSG>(body).byType)
				{
					case (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT:
						//进图完成: 预告周围的怪物与 NPC (其余照常由网关处理)
						SendAround();
						SendSkillBar();
						break;
					case (byte)stMessageGameServerToClient.MOVE_QUESTSHAPE:
						OnQuestShape(MySerializer.Deserialize<MSGC2S_QUESTSHAPEINFO>(body));
						handled = true;
						break;
				}
				break;
		}
	}

	void SendAround()
	{
		List<SrvShape> shapes = SrvMaps.Shapes(role.MapId);
		MSGS2C_ADDSHAPEINDEXARROUND a = new MSGS2C_ADDSHAPEINDEXARROUND();
		a.type = (sbyte)RoleManager.GRID_TYPE.GRID_3X3;
		a.data = new AroundRole[shapes.Count];
		for (int i = 0; i < shapes.Count; i++)
		{
			a.data[i] = new AroundRole();
			a.data[i].type = (uint)BaseObject.OBJECT_TYPE.NTYPE_MONSTER;
			a.data[i].id = shapes[i].Id;
		}
		a.num = (uint)a.data.Length;
		conn.Send(a);
	}

	// 客户端按 id 索要形象: 每个回一条 RGNADDSHAPE (Monster.SetBaseInfo 的布局, LZW)
	void OnQuestShape(MSGC2S_QUESTSHAPEINFO m)
	{
		if (m.data == null)
			return;
		foreach (QuestData q in m.data)
		{
			if (q == null || q.nTargType != (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER)
				continue;
			SrvShape s = SrvMaps.Find(role.MapId, (uint)q.nTargetID);
			if (s == null)
				continue;
			MSGS2C_RGNADDSHAPE a = new MSGS2C_RGNADDSHAPE();
			a.nTargetID = (int)s.Id;
			a.nTargType = q.nTargType;
			a.pos_x = a.des_x = s.X;
			a.pos_z = a.des_z = s.Z;
			a.speed = 3f;
			a.data = SrvBlob.Lzw(s.Blob(role.MapId));
			a.num = a.data.Length;
			conn.Send(a);
		}
	}

	// 移动: 服务器记下主角的位置; 走出地图的一步被挡下 (BLOCKEDDOWN), 客户端停在边上
	bool OnMove(byte[] body)
	{
		if (body.Length < 23)
			return false;
		switch (MySerializer.Deserialize<MSGC2S_NEWMOVE>(body).byType)
		{
			case 1:	//MSGC2S_C2LOGIC_SHAPEMOVE: 摇杆起步/转向
				{
					MSGC2S_C2LOGIC_SHAPEMOVE m = MySerializer.Deserialize<MSGC2S_C2LOGIC_SHAPEMOVE>(body);
					SetRolePos(m.fStartX, m.fStartZ);
					role.Dir = m.fFaceDir;
					return true;
				}
			case 2:	//MSGC2S_C2LOGIC_SHAPEMOVE_STOP
				{
					MSGC2S_C2LOGIC_SHAPEMOVE_STOP m = MySerializer.Deserialize<MSGC2S_C2LOGIC_SHAPEMOVE_STOP>(body);
					SetRolePos(m.fEndX, m.fEndZ);
					return true;
				}
			case 6:	//MSGC2S_MOVESTEP: 寻路的一段
				{
					MSGC2S_MOVESTEP m = MySerializer.Deserialize<MSGC2S_MOVESTEP>(body);
					SetRolePos(m.fStartX, m.fStartZ);
					float size = SrvMaps.Size(role.MapId);
					if (m.fDestX < 0 || m.fDestZ < 0 || m.fDestX > size || m.fDestZ > size)
					{
						MSGS2C_LOGIC2CSHAPEBLOCKEDDOWN b = new MSGS2C_LOGIC2CSHAPEBLOCKEDDOWN();
						b.nType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
						b.nID = (int)role.Id;
						b.fDestX = Math.Min(Math.Max(m.fDestX, 0f), size);
						b.fDestZ = Math.Min(Math.Max(m.fDestZ, 0f), size);
						Program.Log("gate", "move of " + role.Name + " blocked at (" + b.fDestX + ", " + b.fDestZ + ")");
						conn.Send(b);
					}
					return true;
				}
		}
		return false;
	}

	// 技能栏 (快捷键 0..4): 主角数据里全是 0, 新角色把最先掌握的技能放进第一格, 进图时逐格下发
	static readonly Dictionary<uint, uint[]> skillBars = new Dictionary<uint, uint[]>();

	void SendSkillBar()
	{
		uint[] bar;
		if (!skillBars.TryGetValue(role.Id, out bar))
		{
			skillBars[role.Id] = bar = new uint[5];
			GrantSkills();	//AreaFG: 先让客户端知道已掌握的技能
			foreach (int id in FG.Skills.Keys)
				if (bar[0] == 0 || id < bar[0])
					bar[0] = (uint)id;
		}
		for (byte i = 0; i < bar.Length; i++)
		{
			if (bar[i] == 0)
				continue;
			MSGS2C_SETHOTKEY k = new MSGS2C_SETHOTKEY();
			k.cResult = 1;
			k.ucIndex = i;
			k.unKeyVal = bar[i];
			conn.Send(k);
		}
	}

	// 每个角色眼中的怪物血量 (怪物表的 MaxHP 起算)
	static readonly Dictionary<SrvRole, Dictionary<uint, uint>> monsterHp = new Dictionary<SrvRole, Dictionary<uint, uint>>();

	// 对怪物放技能: 在射程内 (按施法位置) 就开始技能并回伤害结果, 血量扣到 0 则怪物死亡
	bool OnUseSkill(MSGC2S_USESKILL m)
	{
		Program.Log("gate", role.Name + " uses skill " + m.nSkillID + " on " + m.nTargetType + "/" + m.nTargetID + " from (" + m.fCastPosX + ", " + m.fCastPosZ + ") at (" + m.nTargetX + ", " + m.nTargetY + ")");
		Dictionary<uint, uint> hps;
		if (!monsterHp.TryGetValue(role, out hps))
			monsterHp[role] = hps = new Dictionary<uint, uint>();
		uint hp;
		SrvShape s = null;
		if (m.nTargetType == (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER)
			s = SrvMaps.Find(role.MapId, (uint)m.nTargetID);
		else if (m.nTargetType == 0)	//不选目标的技能 (普攻): 打施法位置近旁最近的活着的怪物
		{
			float best = 4f * 4f;
			foreach (SrvShape c in SrvMaps.Shapes(role.MapId))
			{
				float cx = m.fCastPosX - c.X, cz = m.fCastPosZ - c.Z;
				if (c.MonsterType == 0 && (!hps.TryGetValue(c.Id, out hp) || hp > 0) && cx * cx + cz * cz <= best)
				{
					best = cx * cx + cz * cz;
					s = c;
				}
			}
			if (s == null)
				return true;
		}
		if (s == null || s.MonsterType != 0)
			return false;
		if (!hps.TryGetValue(s.Id, out hp))
			hp = s.MaxHp;
		float dx = m.fCastPosX - s.X, dz = m.fCastPosZ - s.Z;
		if (hp == 0 || dx * dx + dz * dz > 6f * 6f)
			return true;
		uint hurt = Math.Min(hp, (uint)(10 + 5 * role.Level));
		hps[s.Id] = hp -= hurt;
		Program.Log("gate", role.Name + " hits " + s.Name + " with skill " + m.nSkillID + " for " + hurt + ", hp " + hp + "/" + s.MaxHp);

		MSGS2C_BEGINSKILL b = new MSGS2C_BEGINSKILL();
		b.nSkillID = m.nSkillID;
		b.nSkillLevel = 1;
		b.nCasterType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		b.nCasterID = role.Id;
		b.nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER;
		b.nTargetID = s.Id;
		b.nSkillUseTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		conn.Send(b);

		MSGS2C_SKILLHURTRESULT h = new MSGS2C_SKILLHURTRESULT();
		h.nCasterType = b.nCasterType;
		h.nCasterID = role.Id;
		h.nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER;
		h.nTargetID = s.Id;
		h.nFinalHP = hp;
		h.nSkillID = m.nSkillID;
		h.nSkillLevel = 1;
		h.nHpHurt = -(int)hurt;
		conn.Send(h);

		if (hp == 0)
		{
			MSGS2C_SKILLATKDEAD d = new MSGS2C_SKILLATKDEAD();
			d.nCasterType = b.nCasterType;
			d.nCasterID = role.Id;
			d.nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER;
			d.nTargetID = s.Id;
			conn.Send(d);
		}

		MSGS2C_SKILLEND e = new MSGS2C_SKILLEND();
		e.nSkillID = m.nSkillID;
		e.nSkillLevel = 1;
		e.nCasterType = b.nCasterType;
		e.nCasterID = role.Id;
		conn.Send(e);
		return true;
	}

	void SetRolePos(float x, float z)
	{
		float size = SrvMaps.Size(role.MapId);
		if (x < 0 || z < 0 || x > size || z > size)
			return;
		role.X = x;
		role.Z = z;
	}
}

// 一个怪物或 NPC: 出生在地图配置 (xml_monsterConfing_map<id>_monster_config) 所给区域的中心
public class SrvShape
{
	public uint Id;
	public string Name;
	public uint MonsterType;	//Monster.ENMONSTERTYPE: 0 怪物, 1 功能 NPC
	public byte Level;
	public uint Hp, MaxHp;
	public float X, Z;

	public byte[] Blob(int map)
	{
		SrvBlob b = new SrvBlob();
		b.Int((int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER).UInt(Id).Int(0).Str(Name);
		b.Int(map).Int(map).Float(X).Float(Z).Float(0f).Int(0).Float(3f);
		b.Short(0).Short(0).Byte(Level).UInt(Hp).UInt(MaxHp).UInt(MonsterType).Byte(0).Byte(1);
		b.Int(0);	//buff
		b.Float(1f).Byte(0).Byte(0);
		return b.ToArray();
	}
}

// 地图: 客户端的地图表 (data/Android/xml_maps_map<id>_clinet 的 WalkSetting) 给出边长
public static class SrvMaps
{
	static readonly Dictionary<int, float> sizes = new Dictionary<int, float>();
	static readonly Dictionary<int, List<SrvShape>> shapes = new Dictionary<int, List<SrvShape>>();

	public static SrvShape Find(int map, uint id)
	{
		foreach (SrvShape s in Shapes(map))
			if (s.Id == id)
				return s;
		return null;
	}

	public static List<SrvShape> Shapes(int map)
	{
		List<SrvShape> list;
		if (shapes.TryGetValue(map, out list))
			return list;
		shapes[map] = list = new List<SrvShape>();
		string file = DataFile("xml_monsterConfing_map" + map + "_monster_config");
		if (!File.Exists(file))
			return list;
		string npcs = ReadData("xml_monster_npc"), monsters = ReadData("xml_monster_monster");
		foreach (Match m in Regex.Matches(File.ReadAllText(file), "<Npc left=\"(\\d+)\" right=\"(\\d+)\" top=\"(\\d+)\" bottom=\"(\\d+)\"[\\s\\S]*?<Monster name=\"([^\"]+)\""))
		{
			SrvShape s = new SrvShape();
			s.Id = (uint)(map * 1000 + list.Count + 1);
			s.Name = m.Groups[5].Value;
			s.X = (int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value)) / 2f;
			s.Z = (int.Parse(m.Groups[3].Value) + int.Parse(m.Groups[4].Value)) / 2f;
			Match row = Regex.Match(npcs, "<BaseProperty[^>]*\\bName=\"" + Regex.Escape(s.Name) + "\"[^>]*>");
			s.MonsterType = 1;
			if (!row.Success)
			{
				row = Regex.Match(monsters, "<BaseProperty[^>]*\\bName=\"" + Regex.Escape(s.Name) + "\"[^>]*>");
				s.MonsterType = 0;
			}
			s.Level = (byte)Attr(row.Value, "Level", 1);
			s.MaxHp = s.Hp = (uint)Attr(row.Value, "MaxHP", 100);
			list.Add(s);
		}
		return list;
	}

	static int Attr(string row, string name, int def)
	{
		Match m = Regex.Match(row, "\\b" + name + "=\"(\\d+)\"");
		return m.Success ? int.Parse(m.Groups[1].Value) : def;
	}

	static string ReadData(string bundle)
	{
		string file = DataFile(bundle);
		return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
	}

	public static string DataFile(string bundle)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Program.SourceDir(), "..", "..", "data");
		return Path.Combine(data, "Android", bundle + ".unity3d");
	}

	public static float Size(int map)
	{
		float size;
		if (sizes.TryGetValue(map, out size))
			return size;
		size = 1024f;
		string file = DataFile("xml_maps_map" + map + "_clinet");
		if (File.Exists(file))
		{
			Match m = Regex.Match(File.ReadAllText(file), "<WalkSetting[^>]*\\bSceneWidth=\"(\\d+)\"[^>]*\\bSceneHeight=\"(\\d+)\"[^>]*\\bGridSize=\"(\\d+)\"");
			if (m.Success)
				size = Math.Max(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)) * int.Parse(m.Groups[3].Value);
		}
		sizes[map] = size;
		return size;
	}
}
