// Stand-in for the game's servers: the answers for the world, HUD, movement and combat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

public partial class SrvGate
{
	partial void WorldAndCombat(byte package, byte[] body, ref bool handled)
	{
		if (!QuestTable.Contains(PkQuest))
			QuestTable.Add(PkQuest);
		switch (package)
		{
			case (byte)stMessageGameServerToClient.REQ_PLAYERDATA:
				if (body.Length > 15 && body[14] == 1)	//MSGC2S_PKDATA_SETPKSTATE
					handled = SetPkState(body[15]);
				break;
			case (byte)stMessageGameServerToClient.LOGIC_MOVE:
				handled = OnMove(body);
				break;
			case (byte)stMessageGameServerToClient.MOVE_SCRIPT:
				if (body.Length > 14 && body[14] == 1)	//MSGC2S_SCRIPT_MSGBOX
					handled = handled || Revive(MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body));
				break;
			case 77:	//MSGC2S_MISC 9: MSGC2S_LEADERWARREGIONLEAVE
				if (body.Length > 14 && body[14] == 9)
					handled = LeaveRoom();
				break;
			case 68:	//MSGC2S_WINGS 2: MSGC2S_CHANGEWINGSTATE
				if (!handled && body.Length > 14 && body[14] == 2)
					handled = Fly();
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
					case (byte)stMessageGameServerToClient.MSGC2S_RUNSCRIPT:
						{
							//GM 的 "as 角色 ...": 服务器代为行动的角色站到这位 GM 的世界里
							string[] w = SrvWorld.Text(MySerializer.Deserialize<MSGC2S_RUNSCRIPT>(body).szContent).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
							SrvAccount owner;
							SrvRole r = w.Length >= 3 && w[0].Equals("as", StringComparison.OrdinalIgnoreCase) ? FindRoleIn(ticket.Zone.zoneid, w[1], out owner) : null;
							if (r != null && !played.Contains(r))
								played.Add(r);
						}
						break;
					case (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT:
						//进图完成: 预告周围的怪物与 NPC (其余照常由网关处理)
						loading = false;
						SendAround();
						TellAround();
						SendSkillBar();
						if (backClock == null)	//此后每秒看倒下的怪物是否该站起
							backClock = new Timer(_ => { lock (SrvWorld.Lock) { if (conn.Closed) backClock.Dispose(); else if (StandAgain()) SendAround(); } }, null, 1000, 1000);
						break;
					case (byte)stMessageGameServerToClient.REQ_USEGOOD:
						Restore(MySerializer.Deserialize<MSGC2S_USEGOOD>(body));	//用掉药水由 CharacterAndBag.cs 回
						break;
					case (byte)stMessageGameServerToClient.REQ_PICKUPGOODS:
						PickUp(MySerializer.Deserialize<MSGC2S_PICKUP>(body));
						handled = true;
						break;
					case (byte)stMessageGameServerToClient.REQ_LEAVECOPYROOM:
						handled = LeaveRoom();
						break;
					case (byte)stMessageGameServerToClient.MOVE_QUESTSHAPE:
						OnQuestShape(MySerializer.Deserialize<MSGC2S_QUESTSHAPEINFO>(body));
						handled = true;
						break;
				}
				break;
		}
	}

	// C13: 杀戮的试炼 (任务组 3 的第 31 个, 10 级起村长发放): 接了它, 引导表 (接任务 3,31) 飞出 PK 模式按钮 (新功能 34);
	// 此后每次进图按钮都在 (UIMainController.InitMainScene 看 QuestIsAccept(31, 3))
	static readonly SrvQuestDef PkQuest = new SrvQuestDef { Group = 3, Id = 31, Npc = NPC_ELDER, Level = 10, Name = 937101, Desc = 937102,
		Title = "Trial of Arms", Text = "Learn to fight other heroes", Target = "bandit", TargetName = 930008, Need = 1, Money = 100 };

	// PK 模式 (PK 状态表: 0 和平, 1 阵营, 3 杀戮, 4 商会), 按角色记下; 本人与看得见他的玩家都得知 (名字颜色)
	static readonly Dictionary<uint, byte> pkStates = new Dictionary<uint, byte>();

	// 进图的 PK 数据 (ECB_PKDATA): 所选的模式, Player.DeserializePKData 所读
	public static byte[] PkData(SrvRole r)
	{
		byte mode;
		pkStates.TryGetValue(r.Id, out mode);
		return new byte[] { mode };
	}

	bool SetPkState(byte state)
	{
		if (state != 0 && state != 1 && state != 3 && state != 4)
			return true;
		pkStates[role.Id] = state;
		MSGS2C_PKDATA_SETPKSTATE m = new MSGS2C_PKDATA_SETPKSTATE();
		m.nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		m.nTargetID = (int)role.Id;
		m.cPKState = state;
		SendSeen(m, Watchers());
		Program.Log("gate", role.Name + " sets PK mode " + state);
		return true;
	}

	// 客户端只留主角周围 3x3 格 (地图表 AREA_WIDTH) 里的形象, 其外的当即删掉: 只预告这些格里活着的 (怪物与其他玩家);
	// 上次名单里有、这次没有的玩家 (走远了, 换了图或副本) 从客户端删掉
	void SendAround()
	{
		if (loading)
			return;
		StandAgain();
		Dictionary<uint, uint> hps;
		monsterHp.TryGetValue(role, out hps);
		List<SrvShape> shapes = SrvMaps.Shapes(role.MapId).FindAll(x => SrvMaps.Cell(role.MapId, x.X, x.Z, role.X, role.Z) <= 1
			&& (hps == null || !hps.ContainsKey(x.Id) || hps[x.Id] > 0) && (LeaderCamp(x) == 0 || WorldTree()[LeaderCamp(x)] > 0));	//倒下的世界之树首领当天谁也看不见
		List<SrvRole> players = PlayersAround();
		foreach (uint id in shown)
			if (!players.Exists(r => r.Id == id))
				conn.Send(new MSGS2C_RGNDELSHAPE { nTargetID = (int)id, nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER });
		shown.Clear();
		players.ForEach(r => shown.Add(r.Id));
		MSGS2C_ADDSHAPEINDEXARROUND a = new MSGS2C_ADDSHAPEINDEXARROUND();
		a.type = (sbyte)RoleManager.GRID_TYPE.GRID_3X3;
		a.data = new AroundRole[shapes.Count + players.Count];
		for (int i = 0; i < a.data.Length; i++)
		{
			a.data[i] = new AroundRole();
			a.data[i].type = (uint)(i < shapes.Count ? BaseObject.OBJECT_TYPE.NTYPE_MONSTER : BaseObject.OBJECT_TYPE.NTYPE_PLAYER);
			a.data[i].id = i < shapes.Count ? shapes[i].Id : players[i - shapes.Count].Id;
		}
		a.num = (uint)a.data.Length;
		conn.Send(a);
	}

	// 本连接的 GM 代为行动过的角色
	readonly List<SrvRole> played = new List<SrvRole>();

	// 同区同图、客户端所示的地图也相同、相邻格里的其他玩家: 在线的, 以及这位 GM 代为行动的; 决斗场里只有配上的对手,
	// 不论两人站在哪 (对手是影像则无人)
	List<SrvRole> PlayersAround()
	{
		List<SrvRole> list = new List<SrvRole>(played);
		foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
			if (g.role != null && !list.Contains(g.role))
				list.Add(g.role);
		SrvArenaEntry foe;
		if (s_duels.TryGetValue(role.Id, out foe) && clientMap == DUEL_MAP)
			return list.FindAll(r => r == foe.Role && ShownMap(r) == DUEL_MAP);
		return list.FindAll(r => r != role && r.MapId == role.MapId && ShownMap(r) == clientMap && CopyRunOf(r) == copyRun && SrvMaps.Cell(role.MapId, r.X, r.Z, role.X, role.Z) <= 1);
	}

	// 角色的客户端所示的地图 (进房间不换角色的地图, 见 SendRgnEnter); 不在线的 (GM 代为行动的) 为角色的地图
	static int ShownMap(SrvRole r)
	{
		SrvGate g = ClientOf(r);
		return g != null ? g.clientMap : r.MapId;
	}

	// 角色的客户端所在的那一趟副本; 不在线的在世界里 (null)
	static object CopyRunOf(SrvRole r)
	{
		SrvGate g = ClientOf(r);
		return g != null ? g.copyRun : null;
	}

	// 角色在线的连接 (不在线的为 null)
	static SrvGate ClientOf(SrvRole r)
	{
		SrvGate g;
		return online.TryGetValue(r.Id, out g) && !g.conn.Closed && g.role == r ? g : null;
	}

	// 主角进图或走进别的格: 原先与现在看得见他的在线玩家也重新得知他们周围有谁
	void TellAround()
	{
		foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
			if (g != this && g.role != null && (g.shown.Contains(role.Id) || g.PlayersAround().Contains(role)))
				g.SendAround();
	}

	/// <summary>服务器时钟拨到 shift (控制台的 clock, GM 的 tradewar): 各区在线的角色当即得知游戏时间</summary>
	public static void MoveClock(long shift)
	{
		SrvWorld.ClockShiftMs = shift;
		foreach (ServerInfo z in SrvWorld.Zones)
			foreach (SrvGate g in OnlineIn(z.zoneid))
				g.SendGameTime();
	}

	// 客户端按 id 索要形象: 每个回一条 RGNADDSHAPE (Monster.SetBaseInfo 的布局, LZW)
	void OnQuestShape(MSGC2S_QUESTSHAPEINFO m)
	{
		if (m.data == null || loading)
			return;
		foreach (QuestData q in m.data)
		{
			SrvRole other = q != null && q.nTargType == (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER ? PlayersAround().Find(x => x.Id == (uint)q.nTargetID) : null;
			if (other != null)
				SendShape(other.Id, q.nTargType, clientMap == DUEL_MAP ? DUEL_AT : other.X, clientMap == DUEL_MAP ? DUEL_AT : other.Z, 5f, SrvBlob.ShapeData(other));	//决斗的对手站在进场之处
			if (q == null || q.nTargType != (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER)
				continue;
			SrvShape s = clientMap == role.MapId ? SrvMaps.Find(role.MapId, (uint)q.nTargetID) : null;	//换图前要的形象, 到了房间里不答
			if (s == null)
				continue;
			SendShape(s.Id, q.nTargType, s.X, s.Z, 3f, SrvBlob.Lzw(s.Blob(role.MapId)));
		}
	}

	// 一个形象 (玩家, 怪物, 地上的物品) 在 (x, z), data 为它的数据块
	void SendShape(uint id, int type, float x, float z, float speed, byte[] data)
	{
		MSGS2C_RGNADDSHAPE a = new MSGS2C_RGNADDSHAPE();
		a.nTargetID = (int)id;
		a.nTargType = type;
		a.pos_x = a.des_x = x;
		a.pos_z = a.des_z = z;
		a.speed = speed;
		a.data = data;
		a.num = a.data.Length;
		conn.Send(a);
	}

	// 移动: 服务器记下主角的位置; 走出地图的一步被挡下 (BLOCKEDDOWN), 客户端停在边上
	bool OnMove(byte[] body)
	{
		if (body.Length < 23)
			return false;
		float x = role.X, z = role.Z;
		walk = null;	//新的一步取代还在走的寻路段
		bool r = OnMoveStep(body);
		if (SrvMaps.Cell(role.MapId, x, z, role.X, role.Z) > 0)
		{
			SendAround();	//走进了别的格
			TellAround();
		}
		Transmit(x, z);	//走到传送点换图
		return r;
	}

	bool OnMoveStep(byte[] body)
	{
		switch (MySerializer.Deserialize<MSGC2S_NEWMOVE>(body).byType)
		{
			case 1:	//MSGC2S_C2LOGIC_SHAPEMOVE: 摇杆起步/转向
				{
					MSGC2S_C2LOGIC_SHAPEMOVE m = MySerializer.Deserialize<MSGC2S_C2LOGIC_SHAPEMOVE>(body);
					SetRolePos(m.fStartX, m.fStartZ);
					role.Dir = m.fFaceDir;
					foreach (SrvGate g in Watchers())	//看得见他的玩家看他起步/转向
						g.conn.Send(new MSGS2C_LOGIC2C_SHAPEMOVE { nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER, nTargetID = (int)role.Id, fStartX = role.X, fStartZ = role.Z, fFaceDir = m.fFaceDir, fMoveDir = m.fMoveDir });
					return true;
				}
			case 2:	//MSGC2S_C2LOGIC_SHAPEMOVE_STOP
				{
					MSGC2S_C2LOGIC_SHAPEMOVE_STOP m = MySerializer.Deserialize<MSGC2S_C2LOGIC_SHAPEMOVE_STOP>(body);
					SetRolePos(m.fEndX, m.fEndZ);
					foreach (SrvGate g in Watchers())
						g.conn.Send(new MSGS2C_LOGIC2C_SHAPEMOVE_STOP { nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER, nTargetID = (int)role.Id, fEndX = role.X, fEndZ = role.Z });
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
					else
						Walk(m.fDestX, m.fDestZ);
					return true;
				}
		}
		return false;
	}

	// 寻路的一段: 服务器照客户端的步速 (MoveController.speed, 6 米/秒) 随着走, 走进别的格就预告那里 (走到 NPC 跟前时它已在场)
	Timer walk;

	void Walk(float toX, float toZ)
	{
		float x = role.X, z = role.Z, len = Math.Max(1f, (float)Math.Sqrt((toX - x) * (toX - x) + (toZ - z) * (toZ - z)));
		int map = role.MapId;
		foreach (SrvGate g in Watchers())	//看得见他的玩家看他走这一段
			g.conn.Send(new MSGS2C_MOVESTEP { nTargetID = (int)role.Id, nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER, fStartX = x, fStartZ = z, fDestX = toX, fDestZ = toZ });
		DateTime start = DateTime.UtcNow;
		Timer t = null;
		walk = t = new Timer(_ =>
		{
			lock (SrvWorld.Lock)
			{
				if (walk != t || conn.Closed || role.MapId != map)
				{
					t.Dispose();
					return;
				}
				float f = Math.Min(1f, (float)(DateTime.UtcNow - start).TotalSeconds * 6f / len), ox = role.X, oz = role.Z;
				SetRolePos(x + (toX - x) * f, z + (toZ - z) * f);
				if (f >= 1f)
					walk = null;
				if (SrvMaps.Cell(map, ox, oz, role.X, role.Z) > 0)
				{
					SendAround();
					TellAround();
				}
				Transmit(ox, oz);
			}
		}, null, 100, 100);
	}

	// 技能栏 (快捷键 0..4): 主角数据里全是 0, 新角色把最先掌握的技能放进第一格, 进图时逐格下发
	static readonly Dictionary<uint, uint[]> skillBars = new Dictionary<uint, uint[]>();

	void SendSkillBar()
	{
		uint[] bar;
		if (!skillBars.TryGetValue(role.Id, out bar))
		{
			skillBars[role.Id] = bar = new uint[5];
			GrantSkills();	//先让客户端知道已掌握的技能
			foreach (int id in SkillsAndGear.Skills.Keys)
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

	// 主角数据里的快捷键 (World.cs BaseProperty): 存下的挂机设置、快捷药等 (EquipmentAndSkills.cs 的 HotKeys); 技能栏 0..4 在
	// 客户端知道技能之前不能给 (UIMainController.SetSkill 按已掌握的技能找), 由 SendSkillBar 进图后下发
	public static uint SavedHotKey(uint roleId, int index)
	{
		SrvRoleSkillsAndGear state;
		uint v;
		if (index == (int)HOTKEY_FUNTION_INDEX.HOTKEY_INDEX_POTION_AUTO && (!skillsAndGearState.TryGetValue(roleId, out state) || !state.HotKeys.ContainsKey(index)))
			return (uint)GoodsByName("hp_potion_small").Index;	//快捷药: 新角色放小红药
		return index >= 5 && skillsAndGearState.TryGetValue(roleId, out state) && state.HotKeys.TryGetValue(index, out v) ? v : 0;
	}

	// 每个角色眼中的怪物血量 (怪物表的 MaxHP 起算)
	static readonly Dictionary<SrvRole, Dictionary<uint, uint>> monsterHp = new Dictionary<SrvRole, Dictionary<uint, uint>>();

	// 刷怪区域里倒下的怪物过一会儿 (服务器时钟) 满血站起: 每个角色眼中各记站起的时刻 (毫秒); 在副本, 世界 BOSS 战场
	// 与神墓的一趟里不站起 (那里倒下的怪由 FightRewards.cs 清点, 进副本与神墓的下一层时全部站起)
	const int MONSTER_BACK_SECONDS = 30;
	static readonly Dictionary<SrvRole, Dictionary<uint, long>> monsterBack = new Dictionary<SrvRole, Dictionary<uint, long>>();
	Timer backClock;

	// 到时的怪物站起 (血量记录删掉, 回到怪物表的 MaxHP); 有则为 true, 由 SendAround 告诉角色
	bool StandAgain()
	{
		Dictionary<uint, long> back;
		Dictionary<uint, uint> hps;
		if (!monsterBack.TryGetValue(role, out back) || !monsterHp.TryGetValue(role, out hps) || s_inRoom.ContainsKey(role.Id) || s_bossPlayers.ContainsKey(role.Id) || s_godsRun.ContainsKey(role.Id))
			return false;
		List<uint> up = new List<uint>(back.Keys).FindAll(id => back[id] <= SrvWorld.NowMs());
		foreach (uint id in up)
		{
			back.Remove(id);
			hps.Remove(id);
		}
		return up.Count > 0;
	}

	// 放技能: 对怪物在射程内 (按服务器记下的角色位置) 就开始技能并回伤害结果, 血量扣到 0 则怪物死亡; 对玩家见 HitPlayer
	bool OnUseSkill(MSGC2S_USESKILL m)
	{
		Program.Log("gate", role.Name + " uses skill " + m.nSkillID + " on " + m.nTargetType + "/" + m.nTargetID + " from (" + m.fCastPosX + ", " + m.fCastPosZ + ") at (" + m.nTargetX + ", " + m.nTargetY + ")");
		if (role.Hp == 0 || Cooling(m.nSkillID))	//倒下的角色不出手; 冷却未过的技能不回
			return true;
		Dictionary<uint, uint> hps;
		if (!monsterHp.TryGetValue(role, out hps))
			monsterHp[role] = hps = new Dictionary<uint, uint>();
		uint hp;
		SrvShape s = null;
		if (m.nTargetType == (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER)
			return HitPlayer(m);
		float reach = SkillRange(m.nSkillID);
		if (m.nTargetType == (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER)
			s = SrvMaps.Find(role.MapId, (uint)m.nTargetID);
		else if (m.nTargetType == 0)	//不选目标的技能 (普攻): 打射程内最近的活着的怪物
		{
			float best = (reach + 1f) * (reach + 1f);
			foreach (SrvShape c in SrvMaps.Shapes(role.MapId))
			{
				float cx = role.X - c.X, cz = role.Z - c.Z;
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
		int leader = LeaderCamp(s);	//世界之树的首领: 血量是本区一份, 只有敌方阵营能打
		if (leader != 0 && leader == role.Country)
			return true;
		if (leader != 0)	//一方首领倒下, 当天的胜负已分: 另一方首领不再挨打
			hp = WorldTree()[3 - leader] == 0 ? 0 : (uint)(WorldTree()[leader] * (long)s.MaxHp / 10000);
		float dx = role.X - s.X, dz = role.Z - s.Z;
		if (hp == 0 || dx * dx + dz * dz > (reach + 3f) * (reach + 3f))
			return true;
		uint hurt = Math.Min(hp, (uint)(10 + 5 * role.Level));
		hps[s.Id] = hp -= hurt;
		if (leader != 0)
			LeaderHit(leader, hp, s.MaxHp);
		Program.Log("gate", role.Name + " hits " + s.Name + " with skill " + m.nSkillID + " for " + hurt + ", hp " + hp + "/" + s.MaxHp);

		Strike(m.nSkillID, (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER, s.Id, hp, hurt);
		PetFights();	//出战的宠物随战
		if (hp > 0)
			StrikeBack(s);
		else
		{
			if (!monsterBack.ContainsKey(role))
				monsterBack[role] = new Dictionary<uint, long>();
			monsterBack[role][s.Id] = leader == 0 ? SrvWorld.NowMs() + MONSTER_BACK_SECONDS * 1000L : NextDaySec() * 1000L;	//世界之树的首领新的一天才站起 (血量是本区一份)
			AddExp(s.Exp);
			QuestKill(s.Name);
			Drop(s);
			SendDead(BaseObject.OBJECT_TYPE.NTYPE_PLAYER, role.Id, BaseObject.OBJECT_TYPE.NTYPE_MONSTER, s.Id, leader == 0 ? null : LeaderWatchers(s));
		}
		EndSkill(m.nSkillID);
		return true;
	}

	// C8: 各角色放出 (Strike) 各技能的时刻 (服务器的时钟); 本级的 CoolDownTime 未过, 再放则不回
	static readonly Dictionary<uint, Dictionary<int, long>> skillUsed = new Dictionary<uint, Dictionary<int, long>>();

	bool Cooling(int skill)
	{
		Dictionary<int, long> used;
		int level;
		return skillUsed.TryGetValue(role.Id, out used) && SkillsAndGear.Skills.TryGetValue(skill, out level) && Cooling(used, skill, level);
	}

	// 该级的技能在 used (放出的时刻) 里的冷却未过
	static bool Cooling(Dictionary<int, long> used, int skill, int level)
	{
		long at;
		if (!used.TryGetValue(skill, out at))
			return false;
		long since = SrvWorld.NowMs() - at;
		return since >= 0 && since < SkillTable[skill].Levels[level - 1][3];	//时钟拨回 (clock reset) 则不算
	}

	// 技能的射程: 本职业技能表 (SkillTable) 里它第一级的 RangeMax (别的职业的技能或没有则 3 米). 服务器按它记下的位置判断,
	// 余量同战士 3 米的技能原有的: 不选目标时 +1 米找怪, 选了目标 (怪物或玩家) +3 米
	float SkillRange(int skill)
	{
		SrvSkillDef d;
		return SkillTable.TryGetValue(skill, out d) && d.Occupation == role.Occupation ? d.Range : 3f;
	}

	// 目标被施法者打倒
	void SendDead(BaseObject.OBJECT_TYPE casterType, uint caster, BaseObject.OBJECT_TYPE targetType, uint target, List<SrvGate> seen = null)
	{
		MSGS2C_SKILLATKDEAD d = new MSGS2C_SKILLATKDEAD();
		d.nCasterType = (int)casterType;
		d.nCasterID = caster;
		d.nTargetType = (int)targetType;
		d.nTargetID = target;
		SendSeen(d, seen);
	}

	// 本连接与 seen (看得见主角的在线玩家, 打玩家时) 都得知
	void SendSeen(object m, List<SrvGate> seen)
	{
		conn.Send(m);
		if (seen != null)
			foreach (SrvGate g in seen)
				g.conn.Send(m);
	}

	// 看得见主角的在线玩家 (同区, 主角在他们的周围格里)
	List<SrvGate> Watchers()
	{
		return OnlineIn(ticket.Zone.zoneid).FindAll(g => g != this && g.role != null && g.PlayersAround().Contains(role));
	}

	// 主角的技能打中目标: 开始技能与伤害结果 (目标余下 hp)
	void Strike(int skill, int targetType, uint targetId, uint hp, uint hurt, List<SrvGate> seen = null)
	{
		if (!skillUsed.ContainsKey(role.Id))
			skillUsed[role.Id] = new Dictionary<int, long>();
		skillUsed[role.Id][skill] = Strike(role.Id, 1, skill, targetType, targetId, hp, hurt, seen);
	}

	// 玩家 caster 该级的技能打中目标: 开始技能与伤害结果; 放出的时刻
	long Strike(uint caster, int level, int skill, int targetType, uint targetId, uint hp, uint hurt, List<SrvGate> seen)
	{
		MSGS2C_BEGINSKILL b = new MSGS2C_BEGINSKILL();
		b.nSkillID = skill;
		b.nSkillLevel = level;
		b.nCasterType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		b.nCasterID = caster;
		b.nTargetType = targetType;
		b.nTargetID = targetId;
		b.nSkillUseTime = (ulong)SrvWorld.NowMs();	//服务器的时钟: 客户端的 ServerTime 随它
		SendSeen(b, seen);

		MSGS2C_SKILLHURTRESULT h = new MSGS2C_SKILLHURTRESULT();
		h.nCasterType = b.nCasterType;
		h.nCasterID = caster;
		h.nTargetType = targetType;
		h.nTargetID = targetId;
		h.nFinalHP = hp;
		h.nSkillID = skill;
		h.nSkillLevel = level;
		h.nHpHurt = (int)hurt;	//客户端以 (uint) 读它, 前面自加 "-"
		SendSeen(h, seen);
		return (long)b.nSkillUseTime;
	}

	void EndSkill(int skill, List<SrvGate> seen = null)
	{
		EndSkill(role.Id, 1, skill, seen);
	}

	void EndSkill(uint caster, int level, int skill, List<SrvGate> seen)
	{
		MSGS2C_SKILLEND e = new MSGS2C_SKILLEND();
		e.nSkillID = skill;
		e.nSkillLevel = level;
		e.nCasterType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		e.nCasterID = caster;
		SendSeen(e, seen);
	}

	// N13: 非和平模式下打别的玩家 (射程内才中): 扣他的血, 打人者成为一时的凶手 (红名), 时限内头像闪烁; 被打的与周围的
	// 玩家也看见这一击, 血扣到 0 则他倒下, 弹出死亡框 (凶手是打人者)
	const uint TEMP_KILLER_SECONDS = 10;

	bool HitPlayer(MSGC2S_USESKILL m)
	{
		SrvRole t = PlayersAround().Find(x => x.Id == (uint)m.nTargetID);
		byte mode;
		pkStates.TryGetValue(role.Id, out mode);
		if (t == null || mode == 0 || t.Hp == 0)
			return true;
		float dx = m.fCastPosX - t.X, dz = m.fCastPosZ - t.Z, reach = SkillRange(m.nSkillID) + 3f;
		if (dx * dx + dz * dz > reach * reach)
			return true;
		uint hurt = Math.Min(t.Hp, (uint)(10 + 5 * role.Level));
		t.Hp -= hurt;
		List<SrvGate> seen = Watchers();
		Strike(m.nSkillID, (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER, t.Id, t.Hp, hurt, seen);
		if (t.Hp == 0)
		{
			SendDead(BaseObject.OBJECT_TYPE.NTYPE_PLAYER, role.Id, BaseObject.OBJECT_TYPE.NTYPE_PLAYER, t.Id, seen);
			SrvGate victim = seen.Find(g => g.role == t);	//GM 代为行动的角色不在线: 没有死亡框
			if (victim != null)
				victim.DeathBox(role.Name);
			CampKill(t);
		}
		EndSkill(m.nSkillID, seen);
		MSGS2C_PKDATA_ADDTEMPKILLER k = new MSGS2C_PKDATA_ADDTEMPKILLER();
		k.nKillerID = role.Id;
		k.nBeginTime = (uint)(SrvWorld.NowMs() / 1000);
		k.nTimeout = TEMP_KILLER_SECONDS;
		conn.Send(k);
		Program.Log("gate", role.Name + " hits " + t.Name + " for " + hurt + " and turns red for " + TEMP_KILLER_SECONDS + " s");
		return true;
	}

	// 挨打的怪物还手: 按怪物表的物理攻击扣主角的血
	void StrikeBack(SrvShape s)
	{
		if (role.Hp == 0)
			return;
		uint hurt = Math.Min(role.Hp, (uint)s.Attack);
		role.Hp -= hurt;
		MSGS2C_SKILLHURTRESULT h = new MSGS2C_SKILLHURTRESULT();
		h.nCasterType = (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER;
		h.nCasterID = s.Id;
		h.nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		h.nTargetID = role.Id;
		h.nFinalHP = role.Hp;
		h.nFinalMP = role.Mp;
		h.nHpHurt = (int)hurt;
		conn.Send(h);
		Program.Log("gate", s.Name + " hits " + role.Name + " for " + hurt + ", hp " + role.Hp + "/" + role.MaxHp);
		if (role.Hp == 0)
			Die(s);
	}

	// C17: 离开副本或世界 BOSS 战场 (PvpAndPve.cs 记着角色在哪), 回到原来的地图 (BOSS 战场则回出生地图); 三处记录都清掉
	bool LeaveRoom()
	{
		if (!OutOfRooms())
			return true;
		Program.Log("gate", role.Name + " leaves the dungeon for map " + role.MapId);
		SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
		return true;
	}

	// 三处记录清掉, 角色记回原来的地方 (没通关的副本: 进副本前的地方); 登录时也是 (进的是房间外的世界). 有过记录为 true
	bool OutOfRooms()
	{
		SrvDungeonRun run;
		if (s_runs.TryGetValue(role.Id, out run))
			DungeonLeft(run);
		if (!(s_inRoom.Remove(role.Id) | s_bossPlayers.Remove(role.Id) | s_robs.Remove(role.Id)))
			return false;
		if (role.MapId == WORLD_BOSS_MAP)
			role.MapId = SrvWorld.StartMap;
		return true;
	}

	// C14: 展开/收起翅膀 (新角色已有一阶神翼, 见 PetsDaimonsAndSettings.cs), 倒下时不能飞
	static readonly Dictionary<uint, byte> flying = new Dictionary<uint, byte>();

	bool Fly()
	{
		byte state;
		flying.TryGetValue(role.Id, out state);
		if (role.Hp == 0)
			return true;
		MSGS2C_WINGS_CHANGE_STATE m = new MSGS2C_WINGS_CHANGE_STATE();
		m.nPlayerID = role.Id;
		m.nWingsState = flying[role.Id] = (byte)(1 - state);
		conn.Send(m);
		return true;
	}

	// C15: 主角倒下, 弹出死亡框 (回城复活免费, 原地复活花元宝)
	const int DEATH_SCRIPT = 9001, RELIVE_GEM = 10;

	void Die(SrvShape s)
	{
		SendDead(BaseObject.OBJECT_TYPE.NTYPE_MONSTER, s.Id, BaseObject.OBJECT_TYPE.NTYPE_PLAYER, role.Id);
		DeathBox(s.Name);
	}

	// 死亡框, 写着凶手 (怪物或别的玩家)
	void DeathBox(string killer)
	{
		SendMsgBox(DEATH_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_DEATH, 0, 30, new int[] { 1, 1, 1, RELIVE_GEM, 0 }, killer);	//可回城, 显示凶手, 复活丹 1 个, 元宝
		Program.Log("gate", role.Name + " is killed by " + killer);
	}

	// 死亡框的回答: 1 原地复活 (元宝不够则提示), 2 回出生点复活
	bool Revive(MSGC2S_SCRIPT_MSGBOX m)
	{
		if (m.nScriptID != DEATH_SCRIPT)
			return false;
		if (role.Hp > 0)
			return true;
		if (m.nReturn == 1)
		{
			if (role.Gem < RELIVE_GEM)
			{
				Notify(NOT_ENOUGH_GEM);
				return true;
			}
			role.Gem -= RELIVE_GEM;
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		}
		role.Hp = role.MaxHp;
		role.Mp = role.MaxMp;
		MSGS2C_RELIVE r = new MSGS2C_RELIVE();
		r.nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		r.nTargetID = (int)role.Id;
		r.nHP = (int)role.Hp;
		r.nMP = (int)role.Mp;
		SendSeen(r, Watchers());
		if (m.nReturn != 1)
		{
			//复活在前: 客户端的 Player.UpdatePos 丢掉死人的强制移动
			MoveToStart();
		}
		Program.Log("gate", role.Name + " revives (" + m.nReturn + ")");
		return true;
	}

	// 回到本图的出生点 (回城复活, R2 脱困)
	void MoveToStart()
	{
		List<SrvGate> seen = Watchers();	//在原地看得见主角的玩家
		MSGS2C_FORCEMOVE f = new MSGS2C_FORCEMOVE();
		f.nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		f.nTargetID = (int)role.Id;
		f.fStartX = role.X;
		f.fStartY = role.Z;
		f.fDestX = role.X = new SrvRole().X;
		f.fDestY = role.Z = new SrvRole().Z;
		f.unTime = 1;	//1 毫秒: 当即放到出生点 (0 则客户端按 6 米/秒滑过去, 路上还在出招)
		SendSeen(f, seen);
		SendAround();
		TellAround();	//出生点周围的玩家看见他 (如走进别的格)
	}

	// C19: 杀怪得经验 (怪物表的 Exp); 经验表 (xml_other_playerexp) 里下一级的经验到了就升级
	void AddExp(int exp)
	{
		ulong[] table = ExpTable();
		if (role.Level < table.Length && role.Exp < table[role.Level])
			role.Exp = table[role.Level];	//经验表的本级起点
		role.Exp += (ulong)exp;
		MSGS2C_ADDPLAYEREXP a = new MSGS2C_ADDPLAYEREXP();
		a.unExp = role.Exp;
		a.AddExp = exp;
		conn.Send(a);
		Program.Log("gate", role.Name + " gains " + exp + " exp, " + role.Exp);
		int from = role.Level;
		while (role.Level + 1 < table.Length && role.Exp >= table[role.Level + 1])
		{
			role.Level++;
			role.MaxHp += 20;
			role.MaxMp += 10;
			if (role.Hp > 0)	//倒下的角色升级不站起: 等死亡框的复活
			{
				role.Hp = role.MaxHp;
				role.Mp = role.MaxMp;
			}
			MSGS2C_PLAYERLEVELUP u = new MSGS2C_PLAYERLEVELUP();
			u.nPlayerID = role.Id;
			u.ucChangeLevel = (byte)role.Level;
			u.unExp = role.Exp;
			u.unPrvExp = table[role.Level];
			u.unNextExp = role.Level + 1 < table.Length ? table[role.Level + 1] : 0;
			u.usBaseMaxHp = (ushort)role.MaxHp;
			u.usBaseMaxMp = (ushort)role.MaxMp;
			conn.Send(u);
			SendRestore();	//升级回满
			DaimonLevelUp(role.Level - 1);
			Program.Log("gate", role.Name + " reaches level " + role.Level);
		}
		if (role.Level > from)
		{
			SendGearChanged();	//总战力与随等级变了的战斗属性 (Battle): 打开的角色页随之更新
			foreach (SrvGate g in Watchers())	//周围的玩家眼中的等级: 形象重发 (客户端的 PLAYERLEVELUP 只管主角)
				g.SendShape(role.Id, (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER, role.X, role.Z, 5f, SrvBlob.ShapeData(role));
		}
	}

	static ulong[] expTable;

	static ulong[] ExpTable()
	{
		if (expTable != null)
			return expTable;
		List<ulong> t = new List<ulong>();
		t.Add(0);
		string file = SrvMaps.DataFile("xml_other_playerexp");
		if (File.Exists(file))
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "<Exp Level=\"(\\d+)\" Experience=\"(\\d+)\""))
				t.Add(ulong.Parse(m.Groups[2].Value));
		return expTable = t.ToArray();
	}

	// C12: 倒下的怪物在原地掉一瓶小红药 (id 取自背包的编号, 捡起时即为包里的那件), 走近即捡
	static readonly Dictionary<uint, List<SrvGoods>> drops = new Dictionary<uint, List<SrvGoods>>();

	void Drop(SrvShape s)
	{
		SrvGoods g = new SrvGoods();
		g.Id = Bag.NextId++;
		g.Def = GoodsByName("hp_potion_small");
		g.Amount = 1;
		Mine(drops).Add(g);
		SendShape(g.Id, (int)BaseObject.OBJECT_TYPE.NTYPE_ITEM, s.X, s.Z, 0f, SrvBlob.Lzw(GoodsBlob(g)));
	}

	void PickUp(MSGC2S_PICKUP m)
	{
		List<SrvGoods> list;
		if (m.nGoodIDArray == null || !drops.TryGetValue(role.Id, out list))
			return;
		foreach (int id in m.nGoodIDArray)
		{
			SrvGoods d = list.Find(x => x.Id == (uint)id);
			if (d == null)
				continue;
			SrvBag b = Bag;
			int before = b.Items.Count;
			if (BagGive(b, d.Def, d.Amount, false) > 0)
				continue;	//背包满
			list.Remove(d);
			SrvGoods g = b.Items.Count > before ? b.Items[b.Items.Count - 1] : b.Items.Find(x => x.Def == d.Def);
			if (b.Items.Count > before)
				g.Id = d.Id;
			MSGS2C_PICKUP r = new MSGS2C_PICKUP();
			r.nGoodID = d.Id;
			r.nPosIndexInBackPack = (uint)g.Pos;
			r.nAmount = (uint)g.Amount;
			conn.Send(r);
			Program.Log("gate", role.Name + " picks up " + d.Def.Name + ", " + g.Amount + " in the bag");
		}
	}

	// C11: 药水按物品表的回复属性 (EGAP_RESTORE_HP/MP_VALUE_ADD) 回血回蓝
	void Restore(MSGC2S_USEGOOD m)
	{
		SrvGoods g = Bag.Find((uint)m.nGoodID);
		int n = Math.Max(1, m.num);
		if (g == null || g.Def.Type != 1 || g.Amount < n || role.Hp == 0)
			return;
		foreach (int[] a in g.Def.Addons)
			if (a[0] == (int)EGOODS_ADDON_PRO.EGAP_RESTORE_HP_VALUE_ADD)
				role.Hp = Math.Min(role.MaxHp, role.Hp + (uint)(a[1] * n));
			else if (a[0] == (int)EGOODS_ADDON_PRO.EGAP_RESTORE_MP_VALUE_ADD)
				role.Mp = Math.Min(role.MaxMp, role.Mp + (uint)(a[1] * n));
		SendRestore();
	}

	// 当前的 HP/MP 告诉客户端 (喝药, 升级回满)
	void SendRestore()
	{
		MSGS2C_RESTORE r = new MSGS2C_RESTORE();
		r.nActorType = r.nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		r.nActorID = r.nTargetID = (int)role.Id;
		r.nCurHp = r.nDestHp = (int)role.Hp;
		r.nCurMp = r.nDestMp = (int)role.Mp;
		conn.Send(r);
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
	public int Attack, Exp;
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
			s.Attack = Attr(row.Value, "Phy_Attack", 0);
			s.Exp = Attr(row.Value, "Exp", 0);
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

	// 两点相隔几格 (客户端按地图表的 AREA_WIDTH/AREA_HEIGHT 分格)
	public static int Cell(int map, float x1, float z1, float x2, float z2)
	{
		int w;
		if (!areas.TryGetValue(map, out w))
		{
			Match m = Regex.Match(ReadData("xml_other_mapconfig"), "MAPID=\"" + map + "\"[^>]*>\\s*<MAP_REGION_LIST>\\s*<REGION[^>]*\\bAREA_WIDTH=\"(\\d+)\"");
			areas[map] = w = m.Success ? int.Parse(m.Groups[1].Value) : 10;
		}
		return Math.Max(Math.Abs((int)x1 / w - (int)x2 / w), Math.Abs((int)z1 / w - (int)z2 / w));
	}

	static readonly Dictionary<int, int> areas = new Dictionary<int, int>();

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
