// Stand-in for the game's servers: the answers for pets & wings, for daimons and for settings, support and GM.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public partial class SrvGate
{
	//每个角色的设置状态: 脱机挂机 (escape) 冷却结束时间, 秒
	class PetsAndDaimonsState
	{
		public uint EscapeUntil;
		//魔灵: 当前祭坛 (1-5), 格子数, 下一个 id, 已有魔灵 {id, baseIndex, level, exp, pos}
		public byte Altar = 1, Space = 25;
		public int NextDaimon = 1, Rune;
		public readonly List<int[]> Daimons = new List<int[]>();
		//宠物: 背包格数, 出战的 5 个位置, 已有宠物 (新角色带两只初始宠物)
		public int PetCells = 16, Energy;	//Energy: 魂符吞噬得到的体力, 觉醒时消耗
		public int Tired = PET_TIRED_FULL;	//D9: 出战宠物余下的体力, 到 0 为疲劳
		public readonly uint[] Squad = new uint[5];
		public readonly List<SrvPet> Pets = new List<SrvPet> { new SrvPet { Id = 1, Index = 1, Skill = 5001 }, new SrvPet { Id = 2, Index = 2, Skill = 5002 } };
		//神翼: 等级 (从 1 级开放), 当前经验, 幻化 (0 不用; 新角色永久拥有幻化 1)
		public uint WingLv = 1, WingExp, Illusion;
		//限时幻化 2 (续费项 1) 到期的 UTC 秒: 新角色拥有它, 但时间已到
		public uint IllusionEnd;
	}

	class SrvPet
	{
		public uint Id, Index, Exp, Skill, NewSkill;	//主将技能 (xml_other_petskillset), 洗出待确认的技能
		public byte Level = 1;
		public int Rank, Quality = 1;	//觉醒阶, 品质 (进化一次 +1)
		public byte MaxLevel { get { return (byte)(55 + 5 * Quality); } }	//品质 1 为 60 级, 每进化一次 +5
	}

	const int ESCAPE_CD = 300;
	static readonly Dictionary<uint, PetsAndDaimonsState> petsAndDaimons = new Dictionary<uint, PetsAndDaimonsState>();

	PetsAndDaimonsState PetsAndDaimons
	{
		get { return PetsAndDaimonsOf(role); }
	}

	static PetsAndDaimonsState PetsAndDaimonsOf(SrvRole r)
	{
		PetsAndDaimonsState s;
		if (!petsAndDaimons.TryGetValue(r.Id, out s))
			petsAndDaimons[r.Id] = s = new PetsAndDaimonsState();
		return s;
	}

	// 进图时玩家数据的符文 (Player.pRune)
	public static int Runes(SrvRole r)
	{
		return PetsAndDaimonsOf(r).Rune;
	}

	// 进图时玩家数据的魔灵段, 如 Player.DeserializeDaimon 所读
	public static byte[] DaimonData(SrvRole r)
	{
		PetsAndDaimonsState s = PetsAndDaimonsOf(r);
		int next, slots = DaimonSlots(r.Level, out next);
		SrvBlob b = new SrvBlob().Byte((byte)slots).Byte((byte)next).Byte(s.Altar).Byte(80).Byte(s.Space).Byte((byte)s.Daimons.Count);
		foreach (int[] d in s.Daimons)
			b.Int(d[0]).Int(d[1]).Int(d[2]).Int(d[3]).Byte(0).Byte((byte)d[4]);
		return b.ToArray();
	}

	static string daimonLevelTable;	//xml_other_daimonLevel: 每次升级、装备都查, 读一次

	// Q2: 角色等级开放的魔灵格数与下一格的等级 (xml_other_daimonLevel; 全开为 0)
	static int DaimonSlots(int level, out int next)
	{
		int n = 0;
		next = 0;
		string file = SrvMaps.DataFile("xml_other_daimonLevel");
		if (daimonLevelTable == null)
			daimonLevelTable = File.Exists(file) ? File.ReadAllText(file) : "";
		foreach (Match m in Regex.Matches(daimonLevelTable, "<Level pos=\"\\d+\" level=\"(\\d+)\""))
			if (int.Parse(m.Groups[1].Value) <= level)
				n++;
			else if (next == 0)
				next = int.Parse(m.Groups[1].Value);
		return n;
	}

	// Q2: 升级开了新的魔灵格: MSGS2C_DAIMON_UPDATEUNLOCKNUM
	void DaimonLevelUp(int from)
	{
		int next, was, slots = DaimonSlots(role.Level, out next);
		if (slots == DaimonSlots(from, out was))
			return;
		MSGS2C_DAIMON_UPDATEUNLOCKNUM a = new MSGS2C_DAIMON_UPDATEUNLOCKNUM();
		a.nUnlockNum = slots;
		a.nNextUnLockLevel = (byte)next;
		conn.Send(a);
	}

	// 进图时玩家数据的宠物段, 如 Player.DeserializePet 所读; 属性按等级
	public static byte[] PetData(SrvRole r)
	{
		PetsAndDaimonsState s = PetsAndDaimonsOf(r);
		SrvBlob b = new SrvBlob();
		foreach (uint u in s.Squad)
			b.UInt(u);
		b.Int(s.PetCells).Int(s.Energy).Int(s.Tired).Int(s.Pets.Count);
		foreach (SrvPet p in s.Pets)
			WritePet(b, p);
		return b.ToArray();
	}

	// P13 队首的宠物跟在角色身边: 换阵容时告诉客户端显示它 (0: 收回)
	static MSGS2C_SHOWNEWPET LeadPet(SrvRole r)
	{
		PetsAndDaimonsState s = PetsAndDaimonsOf(r);
		SrvPet lead = s.Pets.Find(x => x.Id == s.Squad[0]);
		MSGS2C_SHOWNEWPET show = new MSGS2C_SHOWNEWPET();
		show.nPlayerID = r.Id;
		show.nPetID = s.Squad[0];
		show.nShowNameIndex = lead == null ? 0 : 938100 + (int)lead.Index;
		show.szName = string.Empty;
		show.modelid = lead == null ? 0 : 9000 + (int)lead.Index;	//模型不能是 0: 客户端把 0 当作已显示的同一只
		show.quality = 1;
		show.fCubage = 1f;
		return show;
	}

	// 进图时玩家数据的宠物显示段 (ECB_PETSHOW), 如 Player.DeserializePetShow 所读: 同换阵容时的队首宠物
	public static byte[] PetShowData(SrvRole r)
	{
		MSGS2C_SHOWNEWPET m = LeadPet(r);
		SrvBlob b = new SrvBlob().UInt(m.nPetID);
		if (m.nPetID != 0)
			b.Int(m.nShowNameIndex).Str(m.szName).Int(m.modelid).Float(m.fCubage).Int(m.quality).Int(m.rank);
		return b.ToArray();
	}

	// 进图时玩家数据的宠物技能段, 如 Player.DeserializePetSkill 所读: 每只 (id, 个数, (技能, 等级 1, 类型 1 主将))
	public static byte[] PetSkillData(SrvRole r)
	{
		PetsAndDaimonsState s = PetsAndDaimonsOf(r);
		SrvBlob b = new SrvBlob().Int(s.Pets.Count);
		foreach (SrvPet p in s.Pets)
			b.UInt(p.Id).UInt(1).UInt(p.Skill).UInt(1).UInt(1);
		return b.ToArray();
	}

	// 一只宠物: id, 索引, 名字 (语言表 938100 + 索引), 模型, 品质, 等级/上限, 经验, 属性 (基础值 + 加成)
	static void WritePet(SrvBlob b, SrvPet p)
	{
		b.UInt(p.Id).UInt(p.Index).Int(938100 + (int)p.Index).Str(string.Empty).Int(0).Float(1f).Int(0);
		b.Int(p.Quality).Int(p.Rank).Int(1).Int(1).Byte(p.Level).Byte(p.MaxLevel).UInt(p.Exp).UInt(100u * p.Level);
		b.UInt(100u * p.Level).UInt(0).UInt(50u * p.Level).UInt(0);
		for (int i = 0; i < 20; i++)
			b.Int(i % 2 == 0 ? 10 * p.Level : 0);
		b.Int(0);
	}

	const int PET_TIRED_FULL = 1200, PET_TIRED_STRIKE = 150;	//宠物体力满值 (UIMorale 按 1200 显示), 每随主角打中一次怪物的消耗

	// D9: 带着出战的宠物打中怪物, 宠物随战消耗体力, 告诉客户端 (MSGS2C_TIREDCHANGED; 到 0 时显示疲劳按钮)
	void PetFights()
	{
		PetsAndDaimonsState s = PetsAndDaimons;
		if (s.Squad[0] == 0 || s.Tired == 0)
			return;
		s.Tired = Math.Max(0, s.Tired - PET_TIRED_STRIKE);
		MSGS2C_TIREDCHANGED t = new MSGS2C_TIREDCHANGED();
		t.tiredValue = s.Tired;
		conn.Send(t);
	}

	// P6 喂养升级: 每只材料宠物给 100 × 其等级的经验, 每只 100 金钱; 升级需 100 × 等级
	static int FeedExp(PetsAndDaimonsState s, SrvPet main, uint[] mats, out int gold, out int level, out uint exp)
	{
		int n = 0;
		exp = main.Exp;
		foreach (uint id in mats ?? new uint[0])
		{
			SrvPet m = s.Pets.Find(x => x.Id == id);
			if (m == null || m == main || Array.IndexOf(s.Squad, id) >= 0)
				continue;
			exp += 100u * m.Level;
			n++;
		}
		for (level = main.Level; level < main.MaxLevel && exp >= 100u * level; level++)
			exp -= 100u * (uint)level;
		gold = 100 * n;
		return n;
	}

	// 进图时玩家数据的骑乘 (神翼) 段, 如 Player.DeserializeRide 所读: 等级, 经验, 状态, 幻化
	public static byte[] RideData(SrvRole r)
	{
		PetsAndDaimonsState s = PetsAndDaimonsOf(r);
		byte state;
		flying.TryGetValue(r.Id, out state);	//C14 Fly() 所记的展开/收起
		return new SrvBlob().UInt(s.WingLv).UInt(s.WingExp).Byte(state).Int((int)s.Illusion).ToArray();
	}

	// 已拥有的神翼幻化, 如 Player.DeserializeRideIllusion 所读: 个数, (幻化, 续费项 -1 = 永久, 到期秒; 已到期为 0)
	public static byte[] IllusionData(SrvRole r)
	{
		return new SrvBlob().Int(2).UInt(1).Int(-1).UInt(0).UInt(2).Int(1).UInt(IllusionLeft(PetsAndDaimonsOf(r))).ToArray();
	}

	static uint IllusionLeft(PetsAndDaimonsState s)
	{
		return s.IllusionEnd > SrvWorld.NowMs() / 1000 ? s.IllusionEnd : 0;
	}

	//限时幻化的续费 (xml_other_fashionrebuylist 的续费项 1): 元宝, 天数
	const int RENEW_GEMS = 10, RENEW_DAYS = 7;

	//祭坛 1-5 的祭祀花费 (金钱, 元宝), 同 xml_other_altar
	static readonly int[,] ALTAR = { { 100, 10 }, { 200, 20 }, { 300, 30 }, { 400, 40 }, { 500, 50 } };
	//符文兑换魔灵的价格 (魔灵索引 → 符文), 同 xml_other_daimonshop
	static readonly Dictionary<int, int> DAIMON_SHOP = new Dictionary<int, int> { { 10001, 10 }, { 10003, 30 }, { 10005, 50 } };

	partial void PetsDaimonsAndSettings(byte package, byte[] body, ref bool handled)
	{
		if (body.Length < 3)
			return;
		switch (package)
		{
			case (byte)LOGICMSG.LOGICMSG_SYSSETTING:
				handled = SysSetting(body);
				break;
			case 80:
				handled = Daimon(body);
				break;
			case 85:
				handled = Pet(body);
				break;
			case 68:	//MSGC2S_WINGS
				handled = Wings(body);
				break;
		}
	}

	// R2: 脱机 (回城脱困), 冷却中则只回剩余时间
	bool SysSetting(byte[] body)
	{
		MSGC2S_SYSSETTING m = MySerializer.Deserialize<MSGC2S_SYSSETTING>(body);
		if (m.msgtype != (byte)ESYSSETTINGTYPE.TYPE_ESCAPE)
			return false;
		PetsAndDaimonsState s = PetsAndDaimons;
		uint now = (uint)(SrvWorld.NowMs() / 1000);
		if (s.EscapeUntil <= now)
		{
			s.EscapeUntil = now + ESCAPE_CD;
			Program.Log("gate", role.Name + " escapes; next escape in " + ESCAPE_CD + "s");
			MoveToStart();	//回到本图的出生点, 同回城复活 (WorldAndCombat.cs Revive)
		}
		MSGS2C_SYSSETTING_ESCAPE a = new MSGS2C_SYSSETTING_ESCAPE();
		a.nLeftsysEscapeTime = s.EscapeUntil;
		conn.Send(a);
		return true;
	}

	// R3: 玩家给 GM 的反馈 (cmd CMD_FEEDBACK, 不经逻辑包): 记下并回结果 0 = 已收到.
	// 需由 SrvGate.Handle 转来: else if (cmd == CMD.CMD_FEEDBACK && keyed && role != null) Feedback(body);
	void Feedback(byte[] body)
	{
		if (body.Length < 2 || body[1] != CMD.EVENTLOG_SUGGEST)
			return;
		EventLogSuggest m = MySerializer.Deserialize<EventLogSuggest>(body);
		string text = m.data == null ? string.Empty : string.Concat(m.data);
		EventLogSuggestResult r = new EventLogSuggestResult();
		r.result = text.Trim().Length > 0 ? 0 : 1;
		Program.Log("gate", role.Name + " feedback to GM: " + text);
		conn.Send(r);
	}

	// Q: 魔灵 (MSGC2S_DAIMON, 逻辑包 80)
	bool Daimon(byte[] body)
	{
		PetsAndDaimonsState s = PetsAndDaimons;
		switch (MySerializer.Deserialize<MSGC2S_DAIMON>(body).msgtype)
		{
			case 1:	// Q2 装备魔灵: 放进第一个空格; 已装备的数目不超过开放的格数
			case 2:	// Q2 卸下魔灵
				{
					int id = MySerializer.Deserialize<MSGC2S_DAIMON_EQUIP>(body).id;	//卸下 (UNEQUIP) 的字段相同
					bool on = MySerializer.Deserialize<MSGC2S_DAIMON>(body).msgtype == 1;
					int[] d = s.Daimons.Find(x => x[0] == id);
					int next, pos = 1;
					if (d == null || (on && s.Daimons.FindAll(x => x[4] != 0).Count >= DaimonSlots(role.Level, out next)))
						return true;
					while (on && s.Daimons.Exists(x => x[4] == pos))
						pos++;
					d[4] = on ? pos : 0;
					MSGS2C_DAIMON_EQUIPUPDATELIST a = new MSGS2C_DAIMON_EQUIPUPDATELIST();
					a.data = s.Daimons.FindAll(x => x[4] != 0).ConvertAll(x => new DaimonPosInfo { ID = x[0], pos = (byte)x[4] }).ToArray();
					a.num = a.data.Length;
					conn.Send(a);
					return true;
				}
			case 3:	// Q4 魔灵背包满时买格子: 每次 5 格, 元宝 40 × (格数 - 25)² / 25, 同客户端的提示; 最多 80 格
				{
					int cost = 40 * (s.Space - 25) * (s.Space - 25) / 25;
					if (s.Space + 5 > 80 || role.Gem < cost)
					{
						Notify(NOT_ENOUGH_GEM);
						return true;
					}
					if (cost > 0)
						SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= cost);
					s.Space += 5;
					MSGS2C_DAIMON_UPDATESPACENUM a = new MSGS2C_DAIMON_UPDATESPACENUM();
					a.nSpaceNum = s.Space;
					conn.Send(a);
					return true;
				}
			case 5:	// Q3 祭坛祭祀: 1 金钱, 2 元宝; 得到本祭坛品质的魔灵, 祭坛升一阶 (5 阶后回到 1)
				{
					MSGC2S_DAIMON_GET m = MySerializer.Deserialize<MSGC2S_DAIMON_GET>(body);
					int cost = ALTAR[s.Altar - 1, m.gettype == 2 ? 1 : 0];
					if (s.Daimons.Count >= s.Space || (m.gettype == 2 ? role.Gem : role.Money) < cost)
						return true;
					if (m.gettype == 2)
					{
						SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= cost);
						SetVar("GemAltarCount", Var("GemAltarCount") + 1);	//今日的元宝祭祀次数 (祭坛窗口按它算剩余)
					}
					else
						SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost);
					int[] d = { s.NextDaimon++, 10000 + s.Altar, 1, 0, 0 };
					s.Daimons.Add(d);
					MSGS2C_DAIMON_UPDATEALTARID a = new MSGS2C_DAIMON_UPDATEALTARID();
					a.nGetRune = 10 * s.Altar;	//每次祭祀另得符文
					SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_RUNE, s.Rune += a.nGetRune);
					s.Altar = (byte)(s.Altar % 5 + 1);
					a.nCurAltarID = s.Altar;
					conn.Send(a);
					SendDaimon(d);
					Program.Log("gate", role.Name + " summons daimon " + d[1] + " for " + cost);
					return true;
				}
			case 6:	// Q5 吞噬: 主魔灵得到被吞者的基础经验 (索引 × 50), 每级需 100 × 等级, 最高 3 级
				{
					MSGC2S_DAIMON_COMPOSE m = MySerializer.Deserialize<MSGC2S_DAIMON_COMPOSE>(body);
					int[] main = s.Daimons.Find(x => x[0] == m.nMainID);
					if (main == null || m.data == null)
						return true;
					foreach (int id in m.data)
					{
						int[] d = s.Daimons.Find(x => x[0] == id && x != main);
						if (d == null)
							continue;
						s.Daimons.Remove(d);
						main[3] += 50 * (d[1] - 10000);
						MSGS2C_DAIMON_DEL del = new MSGS2C_DAIMON_DEL();
						del.id = id;
						conn.Send(del);
					}
					for (; main[2] < 3 && main[3] >= 100 * main[2]; main[2]++)
						main[3] -= 100 * main[2];
					MSGS2C_DAIMON_MOD mod = new MSGS2C_DAIMON_MOD();
					mod.id = main[0];
					mod.level = main[2];
					mod.curexp = main[3];
					mod.pos = (byte)main[4];
					conn.Send(mod);
					return true;
				}
			case 7:	// Q6 以符文兑换魔灵
				{
					MSGC2S_DAIMON_EXCHANGE m = MySerializer.Deserialize<MSGC2S_DAIMON_EXCHANGE>(body);
					int price;
					if (!DAIMON_SHOP.TryGetValue(m.nIndex, out price) || s.Rune < price || s.Daimons.Count >= s.Space)
						return true;
					SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_RUNE, s.Rune -= price);
					int[] d = { s.NextDaimon++, m.nIndex, 1, 0, 0 };
					s.Daimons.Add(d);
					SendDaimon(d);
					return true;
				}
		}
		return false;
	}

	void SendDaimon(int[] d)
	{
		MSGS2C_DAIMON_ADD a = new MSGS2C_DAIMON_ADD();
		a.id = d[0];
		a.baseIndex = d[1];
		a.level = d[2];
		a.curexp = d[3];
		a.pos = (byte)d[4];
		conn.Send(a);
	}

	// P: 宠物 (MSGC2S_NEWPET, 逻辑包 85)
	bool Pet(byte[] body)
	{
		PetsAndDaimonsState s = PetsAndDaimons;
		byte type = MySerializer.Deserialize<MSGC2S_NEWPET>(body).PET_MSGTYPE;
		switch (type)
		{
			case 3:	// P3 出战阵容: 只收自己的宠物, 各不相同
				{
					MSGC2S_PUTOUTPET m = MySerializer.Deserialize<MSGC2S_PUTOUTPET>(body);
					for (int i = 0; i < 5; i++)
					{
						uint id = m.pos != null && i < m.pos.Length ? m.pos[i] : 0;
						s.Squad[i] = s.Pets.Exists(x => x.Id == id) && Array.IndexOf(s.Squad, id, 0, i) < 0 ? id : 0;
					}
					MSGS2C_PUTOUTNEWPET a = new MSGS2C_PUTOUTNEWPET();
					a.pos = (uint[])s.Squad.Clone();
					conn.Send(a);
					conn.Send(LeadPet(role));
					return true;
				}
			case 5:	// P6 预览喂养的结果
			case 6:	// P6 喂养升级
				{
					MSGC2S_PETLEVELUP m = MySerializer.Deserialize<MSGC2S_PETLEVELUP>(body);	//预览 (SHOWPETLEVELINFO) 的字段相同
					SrvPet main = s.Pets.Find(x => x.Id == m.nPetID);
					int gold, level;
					uint exp;
					if (main == null || FeedExp(s, main, m.nDEPetID, out gold, out level, out exp) == 0)
						return true;
					if (type == 5)
					{
						MSGS2C_SHOWPETLEVELINFO a = new MSGS2C_SHOWPETLEVELINFO();
						a.nPetID = main.Id;
						a.nDEPetID = m.nDEPetID;
						a.goldcost = gold;
						a.level = (byte)level;
						a.maxlevel = main.MaxLevel;
						a.exp = exp;
						a.maxexp = 100u * (uint)level;
						a.maxhp = 100u * (uint)level;
						a.phymaxatk = a.elemaxatk = a.armor = a.resist = 10 * level;
						conn.Send(a);
						return true;
					}
					if (gold > role.Money)
					{
						Notify(NOT_ENOUGH_MONEY);
						return true;
					}
					SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= gold);
					foreach (uint id in m.nDEPetID)
						if (id != main.Id && Array.IndexOf(s.Squad, id) < 0 && s.Pets.RemoveAll(x => x.Id == id) > 0)
						{
							MSGS2C_NEWPETDEL del = new MSGS2C_NEWPETDEL();
							del.nPetID = id;
							conn.Send(del);
						}
					main.Level = (byte)level;
					main.Exp = exp;
					SendPetAll(main);
					return true;
				}
			case 7:	// P7 进化: 满级的宠物用 1 块技能石与 200 金钱 (xml_other_petlist 的 quality 2) 升一品; 缺材料则拒绝
				{
					SrvPet pet = s.Pets.Find(x => x.Id == MySerializer.Deserialize<MSGC2S_PETEVOLUTION>(body).nPetID);
					SrvGoods stone = Bag.Items.Find(x => x.Def.Name == "pet_stone");
					if (pet == null || pet.Level < pet.MaxLevel || pet.Quality >= 2)
						return true;
					MSGS2C_EVORESULT a = new MSGS2C_EVORESULT();
					a.nPetID = pet.Id;
					if (stone == null)
						Notify(NOT_ENOUGH_STONE);
					else if (role.Money < EVOLVE_GOLD)
						Notify(NOT_ENOUGH_MONEY);
					else
					{
						BagTake(stone, 1);
						SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= EVOLVE_GOLD);
						pet.Quality++;
						SendPetAll(pet);
						a.nResult = 1;
					}
					conn.Send(a);
					return true;
				}
			case 10:	// P8 吞噬魂符: 每个得 100 × 物品等级³ 体力 (同客户端 UIPetAwaking.GetNeedRunsNum)
				{
					MSGC2S_DEVOURSTONE m = MySerializer.Deserialize<MSGC2S_DEVOURSTONE>(body);
					foreach (RunesInfo r in m.data ?? new RunesInfo[0])
					{
						SrvGoods g = Bag.Find(r.goodid);
						if (g == null || g.Def.Name != "pet_rune" || r.goodnum <= 0 || g.Amount < r.goodnum)
							continue;
						BagTake(g, r.goodnum);
						s.Energy += 100 * r.goodnum;
					}
					MSGS2C_DEVOURRESULT a = new MSGS2C_DEVOURRESULT();
					a.nChangeValue = s.Energy;
					conn.Send(a);
					return true;
				}
			case 8:	// P8 觉醒: 升一阶, 用去 100 体力与 100 金钱 (xml_other_petlist 的 Rank)
				{
					SrvPet pet = s.Pets.Find(x => x.Id == MySerializer.Deserialize<MSGC2S_PETRANKUP>(body).nPetID);
					if (pet == null || pet.Rank >= 1 || s.Energy < 100 || role.Money < 100)
						return true;
					SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= 100);
					s.Energy -= 100;
					pet.Rank++;
					SendPetAll(pet);
					MSGS2C_RANKUPRESULT a = new MSGS2C_RANKUPRESULT();
					a.nResult = 1;
					a.nChangeValue = s.Energy;
					conn.Send(a);
					return true;
				}
			case 13:	// P5 洗技能: 用一块技能石 (xml_other_petlist 的 Recast), 洗出另一个主将技能, 待确认
				{
					MSGC2S_PETSKILLRECAST m = MySerializer.Deserialize<MSGC2S_PETSKILLRECAST>(body);
					SrvPet pet = s.Pets.Find(x => x.Id == m.nPetID);
					SrvGoods stone = Bag.Items.Find(x => x.Def.Name == "pet_stone");
					if (pet == null || m.nOldSkillID != pet.Skill)
						return true;
					if (stone == null)
					{
						Notify(NOT_ENOUGH_STONE);
						return true;
					}
					BagTake(stone, 1);
					pet.NewSkill = pet.Skill == 5001 ? 5002u : 5001u;
					MSGS2C_SKILLRECASTPRE a = new MSGS2C_SKILLRECASTPRE();
					a.nPetID = pet.Id;
					a.nOldSkillID = pet.Skill;
					a.nNewSkillID = pet.NewSkill;
					a.nNewSkillLevel = a.nNewSkillType = 1;
					conn.Send(a);
					return true;
				}
			case 16:	// P5 确认洗出的技能
				{
					SrvPet pet = s.Pets.Find(x => x.NewSkill != 0);
					if (pet == null)
						return true;
					MSGS2C_SKILLRECAST a = new MSGS2C_SKILLRECAST();
					a.PET_MSGTYPE = (byte)EPETMSGTYPE.ENU_RECALC_SKILL;
					a.nPetID = pet.Id;
					a.nOldSkillID = pet.Skill;
					a.nNewSkillID = pet.Skill = pet.NewSkill;
					a.nNewSkillLevel = a.nNewSkillType = 1;
					pet.NewSkill = 0;
					conn.Send(a);
					return true;
				}
			case 9:	// P9 开宠物格: 第 17 格起每格元宝 ((n-16)/3)^2+5)/4 四舍五入, 同客户端的提示
				{
					MSGC2S_PETEXPAND m = MySerializer.Deserialize<MSGC2S_PETEXPAND>(body);
					int cost = 0;
					for (int n = s.PetCells + 1; n <= m.nDestCell; n++)
						cost += (int)(((n - 16) / 3f * ((n - 16) / 3f) + 5) / 4.0f + 0.5f);
					if (m.nDestCell <= s.PetCells || cost > role.Gem)
					{
						Notify(NOT_ENOUGH_GEM);
						return true;
					}
					SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= cost);
					s.PetCells = m.nDestCell;
					MSGS2C_PETEXPAND a = new MSGS2C_PETEXPAND();
					a.nMaxPetNum = s.PetCells;
					conn.Send(a);
					return true;
				}
		}
		return false;
	}

	const int EVOLVE_GOLD = 200;
	const int NOT_ENOUGH_GEM = 160605;	//语言表: 元宝不足
	const int NOT_ENOUGH_STONE = 938320;	//语言表: 技能石不足

	void SendPetAll(SrvPet pet)
	{
		SrvBlob b = new SrvBlob();
		WritePet(b, pet);
		MSGS2C_UPDATEPETALL u = new MSGS2C_UPDATEPETALL();
		u.nPetID = pet.Id;
		u.data = b.ToArray();
		u.num = u.data.Length;
		conn.Send(u);
	}

	// 角色得到经验时, 出战首位 (跟在身边) 的宠物得到同样的经验: 每级需 100 × 等级, 到等级上限为止
	void PetShareExp(int n)
	{
		PetsAndDaimonsState s = PetsAndDaimons;
		SrvPet pet = s.Pets.Find(x => x.Id == s.Squad[0]);
		if (pet == null || pet.Level >= pet.MaxLevel)
			return;
		for (pet.Exp += (uint)n; pet.Level < pet.MaxLevel && pet.Exp >= 100u * pet.Level; pet.Level++)
			pet.Exp -= 100u * pet.Level;
		SendPetAll(pet);
	}

	// P10 神翼强化: 每次 100 金钱 (或 10 元宝) 得 50 经验, 经验满 (100 × 等级, 同 xml_other_wingslist) 后待升星
	bool Wings(byte[] body)
	{
		PetsAndDaimonsState s = PetsAndDaimons;
		byte type = MySerializer.Deserialize<MSGC2S_WINGS>(body).msgtype;
		if (type == 5)	// P11 佩戴 (0: 卸下) 已拥有且未到期的幻化, 广播给角色
		{
			uint id = MySerializer.Deserialize<MSGC2S_WINGSILLUSION>(body).nIllusionID;
			if (id > 2 || (id == 2 && IllusionLeft(s) == 0))
				return true;
			MSGS2C_WINGS_ILLUSION a = new MSGS2C_WINGS_ILLUSION();
			a.nPlayerID = role.Id;
			a.nIllusionID = s.Illusion = id;
			conn.Send(a);
			return true;
		}
		if (type == 4)	// P11 续费限时幻化: 从到期时 (或现在) 起加 7 天, 元宝不足则拒绝
		{
			if (MySerializer.Deserialize<MSGC2S_WINGSILLUSION_REBUY>(body).nIllusionID != 2)
				return true;
			if (role.Gem < RENEW_GEMS)
			{
				Notify(NOT_ENOUGH_GEM);
				return true;
			}
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= RENEW_GEMS);
			s.IllusionEnd = Math.Max(s.IllusionEnd, (uint)(SrvWorld.NowMs() / 1000)) + RENEW_DAYS * 86400;
			MSGS2C_WINGS_ILLUSION_REBUY a = new MSGS2C_WINGS_ILLUSION_REBUY();
			a.nIllusionID = 2;
			a.nSecond = s.IllusionEnd;
			conn.Send(a);
			return true;
		}
		if (type != 1 && type != 3)
			return false;
		// P10 升级 (1: 一次; 3: 一键, 做到本级经验满): 每次得本级 (xml_other_wingslist) 的 Exp, 收 Gold 与 StuffCount 个材料,
		// 缺的材料要求用元宝时每个收 Gems; 经验到本级 TotalExp 升一级 (MSGS2C_WINGS_UPGRADE_STAR), 经验从 0 起
		string list = File.ReadAllText(DataFile("xml_other_wingslist"));
		string row = Regex.Match(list, "<wings\\b[^>]*\\bIndex=\"" + s.WingLv + "\"[^>]*").Value;
		if (row == string.Empty || !Regex.IsMatch(list, "<wings\\b[^>]*\\bIndex=\"" + (s.WingLv + 1) + "\"") || role.Level < IntAttr(row, "LevelLimit"))
			return true;
		int total = IntAttr(row, "TotalExp"), step = Math.Max(1, IntAttr(row, "Exp"));
		int times = type == 3 ? (total - (int)s.WingExp + step - 1) / step : 1;
		bool gems = (type == 1 ? MySerializer.Deserialize<MSGC2S_UPGRADEWINGS>(body).useGems : MySerializer.Deserialize<MSGC2S_UPGRADEWINGSSTAR>(body).useGems) == 1;
		int gold = IntAttr(row, "Gold") * times, stuff = IntAttr(row, "StuffCount") * times, stuffIndex = IntAttr(row, "StuffIndex");
		int lack = Math.Max(0, stuff - BagCount(x => x.Def.Index == stuffIndex)), gemCost = lack * IntAttr(row, "Gems");
		if (role.Money < gold || (lack > 0 && (!gems || role.Gem < gemCost)))
		{
			Notify(role.Money < gold ? NOT_ENOUGH_MONEY : NOT_ENOUGH_GEM);
			return true;
		}
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= gold);
		if (gemCost > 0)
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= gemCost);
		BagTake(x => x.Def.Index == stuffIndex, stuff - lack);
		s.WingExp += (uint)(step * times);
		bool up = s.WingExp >= total;
		if (up)
		{
			s.WingLv++;
			s.WingExp = 0;
		}
		if (up)
		{
			MSGS2C_WINGS_UPGRADE_STAR a = new MSGS2C_WINGS_UPGRADE_STAR();
			a.nPlayerID = role.Id;
			a.nWings = s.WingLv;
			conn.Send(a);
			Program.Log("gate", role.Name + "'s wings reach level " + s.WingLv);
		}
		// 等级在前: 客户端的经验更新 (UIRideLevelUp.ExpChange) 按当时的等级标价
		MSGS2C_WINGS_UPGRADE u = new MSGS2C_WINGS_UPGRADE();
		u.nWingsExp = s.WingExp;
		conn.Send(u);
		return true;
	}
}
