// Stand-in for the game's servers: the answers for equipment enhancement and for skills & soul-refine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>技能表 (客户端的 data/Android/xml_skill_skill_*) 里服务器要用的列: 各级的学习条件</summary>
public class SrvSkillDef
{
	public int Id;
	public int Occupation;
	public int Type;	//SkillType: 5 为被动技能
	public readonly List<int[]> Levels = new List<int[]>();	//LevelLimit, MoneyCost, LilianCost, CoolDownTime (毫秒)
	public float Range = 3f;	//第一级的射程 RangeMax (没有则 3 米)
}

/// <summary>一个角色的技能与装备状态: 已掌握的技能</summary>
public class SrvRoleSkillsAndGear
{
	public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();	//技能 -> 等级
	public int SkillsKnownAtLevel;	//按此角色等级发过新技能
	public readonly Dictionary<uint, int> Strengthen = new Dictionary<uint, int>();	//物品 -> 强化等级
	public readonly Dictionary<int, uint> HotKeys = new Dictionary<int, uint>();	//技能栏以外的快捷键
	public readonly Dictionary<uint, int> Suit = new Dictionary<uint, int>();	//物品 -> 套装 (熔炼所得)
	public readonly Dictionary<int, int> Dragons = new Dictionary<int, int>();	//龙纹点 -> 等级
	public int DragonUp;	//升级中的龙纹点
	public uint DragonEnd;	//其升级结束的时刻 (秒)
	public readonly Dictionary<uint, List<int[]>> Refined = new Dictionary<uint, List<int[]>>();	//物品 -> 洗练属性 (type, value)
	public List<int[]> RefinePending;	//洗练预览, 待替换
	public readonly Dictionary<uint, int> Stars = new Dictionary<uint, int>();	//物品 -> 升过的星级
	public readonly Dictionary<uint, int[]> Holes = new Dictionary<uint, int[]>();	//物品 -> 5 个孔里的宝石 (物品表 Index)
	public readonly Dictionary<uint, int> Opened = new Dictionary<uint, int>();	//物品 -> 打开的孔数 (打孔后)
	public uint RefineItem;
	public System.Threading.Timer DragonTimer;
}

/// <summary>强化表 (data/Android/xml_other_goodsupgrade) 的一级: 费用与各属性的提升比例</summary>
public class SrvUpgradeDef
{
	public int Level;
	public int Price;
	public readonly List<KeyValuePair<int, float>> Props = new List<KeyValuePair<int, float>>();	//EGOODS_ADDON_PRO, propup
}

public partial class SrvGate
{
	static readonly Dictionary<uint, SrvRoleSkillsAndGear> skillsAndGearState = new Dictionary<uint, SrvRoleSkillsAndGear>();
	static Dictionary<int, SrvSkillDef> skillTable;

	static string DataFile(string bundle)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Program.SourceDir(), "..", "..", "data");
		return Path.Combine(data, "Android", bundle + ".unity3d");
	}

	static int IntAttr(string attrs, string name)
	{
		Match m = Regex.Match(attrs, "\\b" + name + "=\"(-?\\d+)\"");
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	static Dictionary<int, SrvSkillDef> SkillTable
	{
		get
		{
			if (skillTable != null)
				return skillTable;
			skillTable = new Dictionary<int, SrvSkillDef>();
			string list = DataFile("xml_skill_skillList");
			if (!File.Exists(list))
				return skillTable;
			foreach (Match f in Regex.Matches(File.ReadAllText(list), "FName=\"([^\"]+)\\.xml\""))
			{
				string file = DataFile("xml_skill_" + f.Groups[1].Value);
				if (!File.Exists(file))
					continue;
				foreach (Match s in Regex.Matches(File.ReadAllText(file), "<SKILL\\b([^>]*)>(.*?)</SKILL>", RegexOptions.Singleline))
				{
					SrvSkillDef d = new SrvSkillDef();
					d.Id = IntAttr(s.Groups[1].Value, "SKILL_ID");
					d.Occupation = IntAttr(s.Groups[1].Value, "SkillOcc");
					d.Type = IntAttr(s.Groups[1].Value, "SkillType");
					foreach (Match lv in Regex.Matches(s.Groups[2].Value, "<SKILL_LV\\b([^>]*)>"))
						d.Levels.Add(new int[] { IntAttr(lv.Groups[1].Value, "LevelLimit"), IntAttr(lv.Groups[1].Value, "MoneyCost"), IntAttr(lv.Groups[1].Value, "LilianCost"), IntAttr(lv.Groups[1].Value, "CoolDownTime") });
					Match range = Regex.Match(s.Groups[2].Value, "<SKILL_LV\\b[^>]*\\bRangeMax=\"([\\d.]+)\"");
					if (range.Success)
						d.Range = float.Parse(range.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
					skillTable[d.Id] = d;
				}
			}
			return skillTable;
		}
	}

	SrvRoleSkillsAndGear SkillsAndGear
	{
		get { return Mine(skillsAndGearState); }
	}

	/// <summary>角色等级够了的本职业技能自动掌握 (1 级), 逐个通知客户端</summary>
	void GrantSkills()
	{
		SrvRoleSkillsAndGear s = SkillsAndGear;
		if (s.SkillsKnownAtLevel == role.Level && s.Skills.Count > 0)
			return;
		s.SkillsKnownAtLevel = role.Level;
		foreach (SrvSkillDef d in SkillTable.Values)
		{
			if (d.Occupation != role.Occupation || d.Levels.Count == 0 || d.Levels[0][0] > role.Level || s.Skills.ContainsKey(d.Id))
				continue;
			s.Skills[d.Id] = 1;
			MSGS2C_PLAYERADDSKILL a = new MSGS2C_PLAYERADDSKILL();
			a.nSkillID = d.Id;
			a.nSkillLevel = 1;
			a.nSkillCD = d.Levels[0][3];
			conn.Send(a);
		}
	}

	/// <summary>属性变化通知 (脚本包 CHANGEPRO): 金钱, 历练, 元宝 ...</summary>
	void SendProp(NotifyProChangeType type, int value)
	{
		MSGS2C_SCRIPT_CHANGE_PRO m = new MSGS2C_SCRIPT_CHANGE_PRO();
		m.nTragType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		m.nTragetID = (int)role.Id;
		m.nProType = (int)type;
		m.nProValue = value;
		conn.Send(m);
	}

	/// <summary>费用 cost 金钱 (gem: 元宝) 不够: 同强化, 提示金钱不足 (元宝不足)</summary>
	bool Lacks(int cost, bool gem = false)
	{
		if (cost <= (gem ? role.Gem : role.Money))
			return false;
		Notify(gem ? NOT_ENOUGH_GEM : NOT_ENOUGH_MONEY);
		return true;
	}

	partial void EquipmentAndSkills(byte package, byte[] body, ref bool handled)
	{
		//进图后第一条逻辑消息 (及升级后): 下发已掌握的技能
		if (!skillsAndGearState.ContainsKey(role.Id) || SkillsAndGear.SkillsKnownAtLevel != role.Level)
			GrantSkills();
		if (body.Length < 15)
			return;
		byte type = body[14];
		switch (package)
		{
			case (byte)stMessageGameServerToClient.MOVE_UPGRADE:
				if (type == 1)
					handled = UpgradeInfo(MySerializer.Deserialize<MSGC2S_QUESTUPGRADEINFO>(body).goodid);
				else if (type == 2)
					handled = UpgradeGoods(MySerializer.Deserialize<MSGC2S_UPGRADEGOODS>(body));
				break;
			case (byte)stMessageGameServerToClient.MOVE_SKILL:
				if (type == 2)
					handled = LearnSkill(MySerializer.Deserialize<MSGC2S_LEARN_SKILL>(body));
				break;
			case (byte)MSG2PACKAGE.ID_MSG_SUIT:
				if (type == (byte)SUITMSGTYPE.STC_SUIT_RECAST)
					handled = SuitRecast(MySerializer.Deserialize<MSGC2S_SUIT_RECAST>(body).nGoodID);
				break;
			case (byte)stMessageGameServerToClient.MOVE_MACHINING:
				if (type == 1)
					handled = MakeInfo(MySerializer.Deserialize<MSGC2S_QUESTMACHININGINFO>(body));
				else if (type == 2)
					handled = MakeGoods(MySerializer.Deserialize<MSGC2S_MACHININGGOODS>(body));
				break;
			case 15:	//魔方 (MSGC2S_INLAY)
				if (type == 4)
					handled = ComposeStone(MySerializer.Deserialize<MSGC2S_COMPOSESTONE>(body));
				else if (type == 6)
					handled = TransformStone(MySerializer.Deserialize<MSGC2S_TRANSFORMSTONE>(body));
				else if (type == 2)
					handled = InlayStone(MySerializer.Deserialize<MSGC2S_INLAYSTONE>(body));
				else if (type == 1)
					handled = PunchHole(MySerializer.Deserialize<MSGC2S_PUNCHHOLE>(body));
				else if (type == 3)
					handled = ExtirStone(MySerializer.Deserialize<MSGC2S_EXTIRSTONE>(body));
				else if (type == 5)
					handled = UpgradeStone(MySerializer.Deserialize<MSGC2S_UPGRADESTONE>(body));
				break;
			case (byte)stMessageGameServerToClient.MOVE_RECAST:
				if (type == 1)
					handled = RecastInfo(MySerializer.Deserialize<MSGC2S_QUESTRECASTINFO>(body).goodid);
				else if (type == 2)
					handled = RecastGoods(MySerializer.Deserialize<MSGC2S_RECASTGOODS>(body));
				else if (type == 3)
					handled = RecastSure(MySerializer.Deserialize<MSGC2S_RECASTGOODSSURE>(body).type);
				else if (type == 4)
					handled = AddStar(MySerializer.Deserialize<MSGC2S_RECASTUPGRADESTARGOODS>(body));
				break;
			case (byte)stMessageGameServerToClient.MOVE_DRAGON:
				if (type == 1)
					handled = DragonUpgrade(MySerializer.Deserialize<MSGC2S_DRAGON_UPGRADE>(body).nDragonID);
				break;
			case CMD.MSG_C2LOGIC_BASEMSG:
				if (type == (byte)stMessageGameServerToClient.REQ_SETHOTKEY && !handled)
					handled = SetHotKey(MySerializer.Deserialize<MSGC2S_SETHOTKEY>(body));
				break;
		}
	}

	// G2: 技能栏 (快捷键 0..4, WorldAndCombat.cs 的 skillBars): 放已掌握的技能或清空; 其他快捷键照存
	bool SetHotKey(MSGC2S_SETHOTKEY m)
	{
		if (m.ucIndex < 5)
		{
			uint[] bar;
			if (!skillBars.TryGetValue(role.Id, out bar))
				skillBars[role.Id] = bar = new uint[5];
			if (m.unKeyVal != 0 && !SkillsAndGear.Skills.ContainsKey((int)m.unKeyVal))
				return true;
			bar[m.ucIndex] = m.unKeyVal;
		}
		else
			SkillsAndGear.HotKeys[m.ucIndex] = m.unKeyVal;
		Program.Log("gate", role.Name + " hotkey " + m.ucIndex + " = " + m.unKeyVal);
		MSGS2C_SETHOTKEY a = new MSGS2C_SETHOTKEY();
		a.cResult = 1;
		a.ucIndex = m.ucIndex;
		a.unKeyVal = m.unKeyVal;
		conn.Send(a);
		return true;
	}

	// G1: 升级技能: 下一级的等级、金钱、历练都够才升, 扣费后回新等级
	bool LearnSkill(MSGC2S_LEARN_SKILL m)
	{
		SrvSkillDef d;
		int level;
		if (!SkillTable.TryGetValue(m.nSkillID, out d) || !SkillsAndGear.Skills.TryGetValue(m.nSkillID, out level))
			return true;
		if (level >= d.Levels.Count)
			return true;
		int[] next = d.Levels[level];
		if (next[0] > role.Level || next[1] > role.Money || next[2] > role.LifeExp)
		{
			if (next[0] > role.Level || next[1] > role.Money)
				Notify(next[0] > role.Level ? LEVEL_TOO_LOW : NOT_ENOUGH_MONEY);
			Program.Log("gate", role.Name + " can't raise skill " + d.Id + " to " + (level + 1));
			return true;
		}
		if (next[1] > 0)
		{
			role.Money -= next[1];
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		}
		if (next[2] > 0)
		{
			role.LifeExp -= next[2];
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_LILIAN, role.LifeExp);
		}
		SkillsAndGear.Skills[d.Id] = level + 1;
		Program.Log("gate", role.Name + " raises skill " + d.Id + " to " + (level + 1));
		MSGS2C_LEARN_SKILL a = new MSGS2C_LEARN_SKILL();
		a.nSkillID = d.Id;
		a.nNewLevel = level + 1;
		conn.Send(a);
		return true;
	}

	static Dictionary<int, SrvUpgradeDef> upgradeTable;

	static Dictionary<int, SrvUpgradeDef> UpgradeTable
	{
		get
		{
			if (upgradeTable != null)
				return upgradeTable;
			upgradeTable = new Dictionary<int, SrvUpgradeDef>();
			string file = DataFile("xml_other_goodsupgrade");
			if (!File.Exists(file))
				return upgradeTable;
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "<GoodsUpgrade\\b([^>]*?)(/>|>(.*?)</GoodsUpgrade>)", RegexOptions.Singleline))
			{
				SrvUpgradeDef d = new SrvUpgradeDef();
				d.Level = IntAttr(m.Groups[1].Value, "level");
				d.Price = IntAttr(m.Groups[1].Value, "price");
				foreach (Match pr in Regex.Matches(m.Groups[3].Value, "<Property\\b[^>]*\\bname=\"(\\w+)\"[^>]*\\bpropup=\"([\\d.]+)\""))
				{
					EGOODS_ADDON_PRO t;
					if (Enum.TryParse(pr.Groups[1].Value, out t))
						d.Props.Add(new KeyValuePair<int, float>((int)t, float.Parse(pr.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)));
				}
				upgradeTable[d.Level] = d;
			}
			return upgradeTable;
		}
	}

	/// <summary>背包或身上的一件物品</summary>
	SrvGoods HeldGoods(uint id)
	{
		SrvGoods g = Bag.Find(id);
		if (g == null)
			foreach (SrvGoods e in Bag.Equip.Values)
				if (e.Id == id)
					g = e;
		return g;
	}

	int StrengthenLevel(uint id)
	{
		int lv;
		return SkillsAndGear.Strengthen.TryGetValue(id, out lv) ? lv : 0;
	}

	// F1: 查询强化: 下一级的费用与提升的属性 (强化表), 不需要强化石, 成功率 100%
	bool UpgradeInfo(uint id)
	{
		SrvGoods g = HeldGoods(id);
		if (g == null || g.Def.Type != 2)
			return true;
		int level = StrengthenLevel(id);
		SrvUpgradeDef next;
		UpgradeTable.TryGetValue(level + 1, out next);
		MSGS2C_UPGRADEINFO a = new MSGS2C_UPGRADEINFO();
		a.goodid = id;
		a.nDestLevel = level + 1;
		a.nPrice = next == null ? 0 : next.Price;
		a.szGoodName = string.Empty;
		a.nBaseOdds = 10000;
		List<UpAddon> ups = new List<UpAddon>();
		if (next != null)
			foreach (KeyValuePair<int, float> pr in next.Props)
			{
				UpAddon u = new UpAddon();
				u.type = pr.Key;
				u.prop = pr.Value;
				ups.Add(u);
			}
		a.data = ups.ToArray();
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	// F1: 强化: 不超过角色等级, 下一级在表里且金钱够, 扣费后升一级并下发物品的新属性
	bool UpgradeGoods(MSGC2S_UPGRADEGOODS m)
	{
		SrvGoods g = HeldGoods(m.goodid);
		if (g == null || g.Def.Type != 2)
			return true;
		int level = StrengthenLevel(m.goodid);
		SrvUpgradeDef next = null;
		if (level >= role.Level || !UpgradeTable.TryGetValue(level + 1, out next) || next.Price > role.Money)
		{
			if (level >= role.Level || next != null)
				Notify(level >= role.Level ? LEVEL_TOO_LOW : NOT_ENOUGH_MONEY);
			Program.Log("gate", role.Name + " can't strengthen " + g.Def.Name + " to " + (level + 1));
			return true;
		}
		role.Money -= next.Price;
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		SkillsAndGear.Strengthen[g.Id] = level + 1;
		Program.Log("gate", role.Name + " strengthens " + g.Def.Name + " to " + (level + 1));
		SendGoodsPro(g);
		return true;
	}

	/// <summary>下发装备的新属性 (强化、套装、洗练、宝石之后); 身上的, 再发总战力与战斗属性</summary>
	void SendGoodsPro(SrvGoods g)
	{
		MSGS2C_UPDATEGOODSPRO u = new MSGS2C_UPDATEGOODSPRO();
		u.nPlayerID = role.Id;
		u.nGoodsID = g.Id;
		u.data = GoodsBlob(g);
		u.num = u.data.Length;
		conn.Send(u);
		if (Bag.Equip.ContainsValue(g))
			SendGearChanged();
	}

	/// <summary>物品换了物品号 (进出仓库): 它的强化、套装、洗练、星级、宝石与孔随之</summary>
	void MoveEnhancements(uint from, uint to)
	{
		SrvRoleSkillsAndGear s = SkillsAndGear;
		MoveEnhancements(s.Strengthen, from, to);
		MoveEnhancements(s.Suit, from, to);
		MoveEnhancements(s.Refined, from, to);
		MoveEnhancements(s.Stars, from, to);
		MoveEnhancements(s.Holes, from, to);
		MoveEnhancements(s.Opened, from, to);
	}

	/// <summary>放进另一个容器 (put 返回放不下的数量): 不叠的 (装备) 在那里是新物品号 (容器的下一个), 它的强化、宝石等随之; 放不下则留在原号</summary>
	int PutWithEnhancements(SrvGoods g, uint nextId, Func<int> put)
	{
		uint id = g.Def.MaxNum == 1 ? nextId : g.Id;
		MoveEnhancements(g.Id, id);
		int left = put();
		if (left > 0)
			MoveEnhancements(id, g.Id);
		return left;
	}

	static void MoveEnhancements<T>(Dictionary<uint, T> d, uint from, uint to)
	{
		T v;
		if (d.Remove(from, out v))
			d[to] = v;
	}

	/// <summary>一个角色的技能与装备状态 (没有的为空状态, 不记下)</summary>
	public static SrvRoleSkillsAndGear SkillsAndGearOf(uint id)
	{
		SrvRoleSkillsAndGear s;
		return skillsAndGearState.TryGetValue(id, out s) ? s : new SrvRoleSkillsAndGear();
	}

	/// <summary>物品自身的附加属性 (GoodsBlob 所写, Goods.GoodsUpdate 所读): 基础属性按强化表逐级提升 (每级为当前值加基础值 x 比例, 向上取整, 如强化窗口
	/// UI_GoodsStrengthen.SetUpProperty 所算), 装备加上强化等级、套装、洗练属性、孔里的宝石; s: 物主的技能与装备状态</summary>
	static List<int[]> GoodsAddons(SrvGoods g, SrvRoleSkillsAndGear s)
	{
		int level, suit;
		s.Strengthen.TryGetValue(g.Id, out level);
		s.Suit.TryGetValue(g.Id, out suit);
		List<int[]> refined;
		if (!s.Refined.TryGetValue(g.Id, out refined))
			refined = new List<int[]>();
		int[] holes;
		if (!s.Holes.TryGetValue(g.Id, out holes))
			holes = new int[5];
		List<int[]> addons = new List<int[]>();
		foreach (int[] a in g.Def.Addons)
		{
			int add = 0;
			for (int l = 1; l <= level; l++)
			{
				SrvUpgradeDef d;
				if (UpgradeTable.TryGetValue(l, out d))
					foreach (KeyValuePair<int, float> pr in d.Props)
						if (pr.Key == a[0])
							add = (int)Math.Ceiling(a[1] + add + a[1] * pr.Value) - a[1];
			}
			if (a[0] == (int)EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE || a[0] == (int)EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE)
				add = OpenHoles(g, s) - a[1];
			addons.Add(new int[] { a[0], a[0] == (int)EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS ? Star(g, s) : a[1] + add, a[2] });
		}
		if (g.Def.Type != 2)
			return addons;
		addons.Add(new int[] { (int)EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL, level, 0 });
		if (suit > 0)
			addons.Add(new int[] { (int)EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE, suit, 0 });
		foreach (int[] r in refined)
			addons.Add(new int[] { r[0], r[1], 0 });
		for (int i = 0; i < holes.Length; i++)
			if (holes[i] != 0)
				addons.Add(new int[] { (int)EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1 + i, holes[i], 0 });
		return addons;
	}

	/// <summary>身上一件装备计入战斗属性与战力的附加属性: 它自身的 (GoodsAddons), 再加孔里每颗宝石在物品表里的 (如 Goods.GetAttackValue 加上 GetInlayAtackValue)</summary>
	static List<int[]> WornAddons(SrvGoods g, SrvRoleSkillsAndGear s)
	{
		List<int[]> addons = GoodsAddons(g, s);
		int[] holes;
		SrvGoodsDef gem;
		if (s.Holes.TryGetValue(g.Id, out holes))
			foreach (int h in holes)
				if (GoodsTable.TryGetValue(h, out gem))
					addons.AddRange(gem.Addons);
		return addons;
	}

	static string suitTable;
	static readonly Random enhanceRandom = new Random();

	static string SuitTable
	{
		get { return suitTable ?? (suitTable = File.Exists(DataFile("xml_other_suit")) ? File.ReadAllText(DataFile("xml_other_suit")) : ""); }
	}

	/// <summary>物品表里的品质 (Quality)</summary>
	static int GoodsQuality(int index)
	{
		return IntAttr(GoodsRow(index), "Quality");
	}

	/// <summary>物品表里一件物品的属性 (CharacterAndBag.cs 的 SrvGoodsDef 之外的列)</summary>
	static string GoodsRow(int index)
	{
		return Regex.Match(File.ReadAllText(DataFile("xml_goods_goods")), "<GoodAttr\\b[^>]*\\bIndex=\"" + index + "\"[^>]*>").Value;
	}

	// F6: 熔炼 (套装重铸): 按装备等级与品质的消耗 (套装表 Recast) 扣材料与金钱, 随机给一个含此部位的套装
	bool SuitRecast(uint id)
	{
		SrvGoods g = HeldGoods(id);
		if (g == null || g.Def.Type != 2)
			return true;
		Match cost = Regex.Match(SuitTable, "<Recast\\b[^>]*\\bLevel=\"" + g.Def.LevelLimit + "\"[^>]*\\bQuality=\"" + GoodsQuality(g.Def.Index) + "\"[^>]*>");
		List<int> suits = new List<int>();
		foreach (Match su in Regex.Matches(SuitTable, "<Suit\\b([^>]*)>(.*?)</Suit>", RegexOptions.Singleline))
			if (Regex.IsMatch(su.Groups[2].Value, "<Item\\b[^>]*\\bPos=\"" + g.Def.EquipType + "\""))
				suits.Add(IntAttr(su.Groups[1].Value, "Index"));
		int gold = IntAttr(cost.Value, "Gold"), stuff = IntAttr(cost.Value, "Stuffid"), count = IntAttr(cost.Value, "Stuffcount");
		SrvGoods have = Bag.Items.Find(x => x.Def.Index == stuff && x.Amount >= count);
		MSGS2C_SUIT_RECAST a = new MSGS2C_SUIT_RECAST();
		a.nGoodid = id;
		if (!cost.Success || suits.Count == 0 || (count > 0 && have == null) || Lacks(gold))
		{
			Program.Log("gate", role.Name + " can't smelt " + g.Def.Name);
			conn.Send(a);
			return true;
		}
		role.Money -= gold;
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		if (count > 0)
			BagTake(have, count);
		SkillsAndGear.Suit[id] = suits[enhanceRandom.Next(suits.Count)];
		Program.Log("gate", role.Name + " smelts " + g.Def.Name + " into suit " + SkillsAndGear.Suit[id]);
		SendGoodsPro(g);
		a.nState = 1;
		a.nSuitID = SkillsAndGear.Suit[id];
		conn.Send(a);
		return true;
	}

	// G4: 炼魂: 守护已激活, 龙纹点的下一级 (xml_other_dragongrain) 的等级、前置点、历练、金钱都够才升;
	// 扣费后开始 (DRAGON_UPGRADE), 成功率 baseratio/10000, uplvtime 秒后结束 (DRAGON_UPGRADE_END)
	bool DragonUpgrade(int id)
	{
		Match point = Regex.Match(DragonGrain.Value, "<Grain\\b[^>]*\\bid=\"" + id + "\"[^>]*>(.*?)</Grain>", RegexOptions.Singleline);
		MatchCollection levels = Regex.Matches(point.Groups[1].Value, "<LevelInfo\\b([^>]*)>");
		int lv, pre;
		SkillsAndGear.Dragons.TryGetValue(id, out lv);
		uint guard;
		SkillsAndGear.HotKeys.TryGetValue(14, out guard);
		string next = lv < levels.Count ? levels[lv].Groups[1].Value : null;
		SkillsAndGear.Dragons.TryGetValue(IntAttr(next ?? "", "pretype"), out pre);
		if (guard != 1 || next == null || SkillsAndGear.DragonUp != 0 || IntAttr(next, "playerlevel") > role.Level || pre < IntAttr(next, "prelevel")
			|| IntAttr(next, "gold") > role.Money || IntAttr(next, "lilian") > role.LifeExp)
		{
			if (next != null && (IntAttr(next, "playerlevel") > role.Level || IntAttr(next, "gold") > role.Money))
				Notify(IntAttr(next, "playerlevel") > role.Level ? LEVEL_TOO_LOW : NOT_ENOUGH_MONEY);
			Program.Log("gate", role.Name + " can't raise dragon point " + id + " to " + (lv + 1));
			return true;
		}
		role.Money -= IntAttr(next, "gold");
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		if (IntAttr(next, "lilian") > 0)
		{
			role.LifeExp -= IntAttr(next, "lilian");
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_LILIAN, role.LifeExp);
		}
		SkillsAndGear.DragonUp = id;
		int secs = IntAttr(next, "uplvtime");
		MSGS2C_DRAGON_UPGRADE a = new MSGS2C_DRAGON_UPGRADE();
		a.nDragonID = id;
		a.nCurLevel = lv;
		a.nEndTime = (int)(SrvWorld.NowMs() / 1000) + secs;
		SkillsAndGear.DragonEnd = (uint)a.nEndTime;
		conn.Send(a);
		int newLevel = enhanceRandom.Next(10000) < IntAttr(next, "baseratio") ? lv + 1 : lv;
		Action end = () =>
		{
			SkillsAndGear.DragonUp = 0;
			float[] was = DragonTotals(SkillsAndGear);
			SkillsAndGear.Dragons[id] = newLevel;
			Program.Log("gate", role.Name + " dragon point " + id + " now " + newLevel);
			MSGS2C_DRAGON_UPGRADE_END e = new MSGS2C_DRAGON_UPGRADE_END();
			e.nDragonID = id;
			e.nNewLevel = newLevel;
			conn.Send(e);
			SendDragonTotals(was);
		};
		if (secs <= 0)
			end();
		else
			SkillsAndGear.DragonTimer = new System.Threading.Timer(_ => { lock (SrvWorld.Lock) { if (!conn.Closed) end(); } }, null, secs * 1000, System.Threading.Timeout.Infinite);
		return true;
	}

	/// <summary>主角数据的龙纹段 (DragonState.SetData): 升级中的点, 其原等级, 结束时刻; 个数 9, 然后 9 × (点, 等级)</summary>
	public static byte[] DragonData(SrvRole r)
	{
		SrvRoleSkillsAndGear s = SkillsAndGearOf(r.Id);
		int lv;
		s.Dragons.TryGetValue(s.DragonUp, out lv);
		SrvBlob d = new SrvBlob().Int(s.DragonUp).Int(lv).UInt(s.DragonUp != 0 ? s.DragonEnd : 0).Int(9);
		for (int i = 1; i <= 9; i++)
		{
			s.Dragons.TryGetValue(i, out lv);
			d.Int(i).Int(lv);
		}
		return d.ToArray();
	}

	//龙纹表 (xml_other_dragongrain), 读一次: 合计在战力、形象、排行里都要算
	static readonly Lazy<string> DragonGrain = new Lazy<string>(() => File.ReadAllText(DataFile("xml_other_dragongrain")));

	//DragonFight 各项 (10 个整数, 7 个小数) 所加的效果种类 (DRAGON_EFFECT_ADD_*): 全属性攻击加到物理与法术攻击
	static readonly string[] DragonKinds = { "HP", "MP", "ALL_ATTACK", "ALL_ATTACK", "ARMOR", "RESIST", "HIT", "DODGE", "CRIT", "TEN",
		"PHY_PEN", "ELE_PEN", "PHY_REDUCE", "ELE_REDUCE", "PHY_REBOUND", "ELE_REBOUND", "CTPOWER" };

	/// <summary>龙纹的合计 (DragonFight 的布局): 每个点当前等级的效果 (详情的当前一栏) 与已激活的阶段 (Show 的 Dist: 其点到了其等级) 的效果, 按种类相加</summary>
	public static float[] DragonTotals(SrvRoleSkillsAndGear s)
	{
		string table = DragonGrain.Value;
		List<string> effects = new List<string>();
		int lv;
		foreach (Match g in Regex.Matches(table, "<Grain\\b([^>]*)>(.*?)</Grain>", RegexOptions.Singleline))
		{
			MatchCollection levels = Regex.Matches(g.Groups[2].Value, "<LevelInfo\\b[^>]*>(.*?)</LevelInfo>", RegexOptions.Singleline);
			if (s.Dragons.TryGetValue(IntAttr(g.Groups[1].Value, "id"), out lv) && lv > 0 && lv <= levels.Count)
				effects.Add(levels[lv - 1].Groups[1].Value);
		}
		foreach (Match d in Regex.Matches(table, "<Dist\\b([^>]*)>(.*?)</Dist>", RegexOptions.Singleline))
			if (s.Dragons.TryGetValue(IntAttr(d.Groups[1].Value, "type"), out lv) && lv >= IntAttr(d.Groups[1].Value, "level"))
				effects.Add(d.Groups[2].Value);
		float[] t = new float[DragonKinds.Length];
		foreach (string e in effects)
			foreach (Match m in Regex.Matches(e, "<Effect\\b[^>]*\\btype=\"DRAGON_EFFECT_ADD_(\\w+)\"[^>]*\\bvalue=\"([-\\d.]+)\""))
				for (int i = 0; i < t.Length; i++)
					if (DragonKinds[i] == m.Groups[1].Value)
						t[i] += float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
		return t;
	}

	/// <summary>主角数据的龙纹合计段 (ECB_DRAGONS_FIGHT), 亦为 MSGS2C_DRAGON_FIGHT_VALUE_CHANGE 的 data (DragonFight.SetData)</summary>
	public static byte[] DragonFightData(SrvRole r)
	{
		float[] t = DragonTotals(SkillsAndGearOf(r.Id));
		SrvBlob b = new SrvBlob();
		for (int i = 0; i < t.Length; i++)
			if (i < 10)
				b.Int((int)t[i]);
			else
				b.Float(t[i]);
		return b.ToArray();
	}

	/// <summary>炼魂结束: 新的合计 (DRAGON_FIGHT_VALUE_CHANGE); 最大 HP/MP 加上其增量, 变了的小数 (穿透 ... 暴击威力), 战力与战斗属性 (Battle) 随之 (SendGearChanged); was: 之前的合计</summary>
	void SendDragonTotals(float[] was)
	{
		float[] now = DragonTotals(SkillsAndGear);
		MSGS2C_DRAGON_FIGHT_VALUE_CHANGE v = new MSGS2C_DRAGON_FIGHT_VALUE_CHANGE();
		v.data = DragonFightData(role);
		v.num = (uint)v.data.Length;
		conn.Send(v);
		role.MaxHp += (uint)(now[0] - was[0]);
		role.MaxMp += (uint)(now[1] - was[1]);
		MSGS2C_PROPERTIESCHANGED m = new MSGS2C_PROPERTIESCHANGED();
		m.nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		m.nTargetID = (int)role.Id;
		m.isShow = 1;
		List<MSGS2C_PROPERTIESCHANGED.S_Proper> props = new List<MSGS2C_PROPERTIESCHANGED.S_Proper> { new MSGS2C_PROPERTIESCHANGED.S_Proper { type = (int)PlayerUpdatePropType.PropMaxHp, _value = role.MaxHp },
			new MSGS2C_PROPERTIESCHANGED.S_Proper { type = (int)PlayerUpdatePropType.PropMaxMp, _value = role.MaxMp } };
		for (int i = 10; i < now.Length; i++)	//合计的 7 个小数, 次序同 PropPhyPen ... PropCtPowerValue
			if (now[i] != was[i])
				props.Add(new MSGS2C_PROPERTIESCHANGED.S_Proper { type = (int)PlayerUpdatePropType.PropPhyPen + i - 10, _value = now[i] });
		m.data = props.ToArray();
		m.num = m.data.Length;
		conn.Send(m);
		SendGearChanged();
	}

	/// <summary>锻造 (opttype 0, MakeGoodsIndex) / 进阶 (1, MakeGoodsIndex2, 要强化 +1 与 1 星) 所得的物品; 费用为原物品的 UpLevelGold</summary>
	SrvGoodsDef MakeTarget(SrvGoods g, byte opttype)
	{
		SrvGoodsDef d;
		GoodsTable.TryGetValue(IntAttr(GoodsRow(g.Def.Index), opttype == 0 ? "MakeGoodsIndex" : "MakeGoodsIndex2"), out d);
		return d;
	}

	// F2: 查询锻造: 所得物品 (同 id, 同位置) 与费用, 不要材料
	bool MakeInfo(MSGC2S_QUESTMACHININGINFO m)
	{
		SrvGoods g = HeldGoods(m.goodid);
		SrvGoodsDef target = g == null ? null : MakeTarget(g, m.opttype);
		if (target == null)
			return true;
		SrvGoods made = new SrvGoods();
		made.Id = g.Id;
		made.Def = target;
		made.Pos = g.Pos;
		made.Amount = 1;
		MSGS2C_MACHININGINFO a = new MSGS2C_MACHININGINFO();
		a.opttype = m.opttype;
		a.nSrcgoodid = g.Id;
		a.nGoldNums = IntAttr(GoodsRow(g.Def.Index), "UpLevelGold");
		a.nNeedLevel = a.nNeedStar = m.opttype;
		a.data = new SrvBlob().Bytes(GoodsBlob(made)).Int(0).ToArray();
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	// F2: 锻造: 金钱够则扣费, 物品变成所得物品 (强化等级不保留时降 5 级), 回新物品与总战力
	bool MakeGoods(MSGC2S_MACHININGGOODS m)
	{
		SrvGoods g = HeldGoods(m.goodid);
		SrvGoodsDef target = g == null ? null : MakeTarget(g, m.opttype);
		int gold = g == null ? 0 : IntAttr(GoodsRow(g.Def.Index), "UpLevelGold");
		MSGS2C_MACHININGRET a = new MSGS2C_MACHININGRET();
		a.opttype = m.opttype;
		a.data = new byte[0];
		//客户端把所得物品显示在身上: 背包里的先穿上 (同穿装备的回复), 穿不上不锻造
		if (target == null || Lacks(gold) || (m.opttype == 1 && (StrengthenLevel(g.Id) < 1 || Star(g) < 1)) || (Bag.Find(g.Id) != null && !Wear(g)))
		{
			Program.Log("gate", role.Name + " can't forge " + m.goodid);
			a.nState = 1;
			conn.Send(a);
			return true;
		}
		role.Money -= gold;
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		Program.Log("gate", role.Name + " forges " + g.Def.Name + " into " + target.Name);
		g.Def = target;
		if (!m.iskeep)
			SkillsAndGear.Strengthen[g.Id] = Math.Max(0, StrengthenLevel(g.Id) - 5);
		a.nState = 2;
		a.data = GoodsBlob(g);
		a.num = a.data.Length;
		conn.Send(a);
		SendGearChanged();
		return true;
	}

	/// <summary>魔方 (镶嵌) 操作的结果: 客户端按 E_RESULT 读 msgtype, 按 InLayOperType 刷新窗口</summary>
	void CubeResult(InLayOperType op)
	{
		MSGS2C_INLAY_RESULT a = new MSGS2C_INLAY_RESULT();
		a.msgtype = (byte)E_RESULT.E_RESULT_OPSUCCEED;
		a.nOperType = (byte)op;
		conn.Send(a);
	}

	// F11: 宝石合成: 4 个同级宝石 + 高一级宝石的 ComposeGold (ComposeType 2 为元宝) 换 1 个高一级宝石; nNum 2 为全部合成
	bool ComposeStone(MSGC2S_COMPOSESTONE m)
	{
		SrvGoodsDef from, to;
		if (!GoodsTable.TryGetValue((int)m.nBasePropIndex, out from) || !GoodsTable.TryGetValue(IntAttr(GoodsRow(from.Index), "UpLevelID"), out to))
			return true;
		string row = GoodsRow(to.Index);
		bool gem = IntAttr(row, "ComposeType") == 2;
		int have = BagCount(x => x.Def == from), cost = IntAttr(row, "ComposeGold");
		int times = m.nNum == 2 ? have / 4 : 1;
		if (cost > 0)
			times = Math.Min(times, (gem ? role.Gem : role.Money) / cost);
		if (times < 1 || have < 4 * times)
		{
			if (have >= 4)
				Lacks(cost, gem);
			Program.Log("gate", role.Name + " can't compose " + from.Name);
			return true;
		}
		if (gem)
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= cost * times);
		else
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost * times);
		BagTake(x => x.Def == from, 4 * times);
		BagGive(Bag, to, times, true);
		Program.Log("gate", role.Name + " composes " + times + " " + to.Name);
		CubeResult(InLayOperType.INLAYOPER_GOODSCOMPOSE);
		return true;
	}

	// F12: 宝石转换: 同一转换组 (xml_other_goodstransform, 同级) 的宝石互换, 每个收目标宝石的 TransformGold; nNum 2 为全部转换
	bool TransformStone(MSGC2S_TRANSFORMSTONE m)
	{
		SrvGoodsDef from, to;
		bool sameGroup = false;
		foreach (Match gr in Regex.Matches(File.ReadAllText(DataFile("xml_other_goodstransform")), "<Group\\b[^>]*>(.*?)</Group>", RegexOptions.Singleline))
			sameGroup |= m.nSrcBasePropIndex != m.nTargetBasePropIndex && gr.Groups[1].Value.Contains("index=\"" + m.nSrcBasePropIndex + "\"") && gr.Groups[1].Value.Contains("index=\"" + m.nTargetBasePropIndex + "\"");
		if (!sameGroup || !GoodsTable.TryGetValue((int)m.nSrcBasePropIndex, out from) || !GoodsTable.TryGetValue((int)m.nTargetBasePropIndex, out to))
			return true;
		int have = BagCount(x => x.Def == from), cost = IntAttr(GoodsRow(to.Index), "TransformGold");
		int times = m.nNum == 2 ? have : 1;
		if (times >= 1 && Lacks(cost * times))
			return true;	//全部转换的钱不够: 整个不做 (同强化)
		if (times < 1 || have < times)
		{
			Program.Log("gate", role.Name + " can't transform " + from.Name);
			return true;
		}
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost * times);
		BagTake(x => x.Def == from, times);
		BagGive(Bag, to, times, true);
		Program.Log("gate", role.Name + " transforms " + times + " " + from.Name + " into " + to.Name);
		CubeResult(InLayOperType.INLAYOPER_TYPE_TRANSFORM);
		return true;
	}

	/// <summary>洗练表 (xml_other_goodsrecast): 按装备等级、星级、部位可洗出的属性与上限</summary>
	List<int[]> RecastProps(SrvGoods g)
	{
		List<int[]> props = new List<int[]>();
		Match row = Regex.Match(File.ReadAllText(DataFile("xml_other_goodsrecast")), "<GoodsRecast\\b[^>]*\\blevel=\"" + g.Def.LevelLimit + "\"[^>]*\\bsLevel=\"" + Star(g) + "\"[^>]*\\bequipType=\"" + g.Def.EquipType + "\"[^>]*>(.*?)</GoodsRecast>", RegexOptions.Singleline);
		foreach (Match pr in Regex.Matches(row.Groups[1].Value, "<Property\\b[^>]*\\bname=\"(\\w+)\"[^>]*\\bValueMax=\"(\\d+)\""))
			props.Add(new int[] { (int)Enum.Parse(typeof(EGOODS_ADDON_PRO), pr.Groups[1].Value), int.Parse(pr.Groups[2].Value) });
		return props;
	}

	/// <summary>洗练的结果: 个数, 然后每条 (type, value[, 旧 value])</summary>
	byte[] RefineData(List<int[]> props, List<int[]> old)
	{
		SrvBlob b = new SrvBlob().Int(props.Count);
		foreach (int[] pr in props)
		{
			b.Int(pr[0]).Int(pr[1]);
			if (old != null)
				b.Int(old.Exists(o => o[0] == pr[0]) ? old.Find(o => o[0] == pr[0])[1] : 0);
		}
		return b.ToArray();
	}

	/// <summary>洗练表 (xml_other_Refine) 的价格行 (按装备等级): 金钱, 元宝, 升 2..5 星的元宝; 没有此行为 null</summary>
	int[] RefinePrice(SrvGoods g)
	{
		Match row = Regex.Match(File.ReadAllText(DataFile("xml_other_Refine")), "<Price\\b[^>]*\\blevel=\"" + g.Def.LevelLimit + "\"[^>]*>");
		return row.Success ? Array.ConvertAll(new[] { "Gold", "Gem", "Star2Gem", "Star3Gem", "Star4Gem", "Star5Gem" }, c => IntAttr(row.Value, c)) : null;
	}

	// F4: 查询洗练: 品质 2 以上的装备, 费用按洗练表的价格行, 当前的洗练属性
	bool RecastInfo(uint id)
	{
		SrvGoods g = HeldGoods(id);
		int[] price = g == null ? null : RefinePrice(g);
		if (price == null || g.Def.Type != 2 || GoodsQuality(g.Def.Index) < 2 || RecastProps(g).Count == 0)
			return true;
		List<int[]> refined;
		SkillsAndGear.Refined.TryGetValue(id, out refined);
		MSGS2C_RECASTINFO a = new MSGS2C_RECASTINFO();
		a.ngoodid = id;
		a.nGoldNums = price[0];
		a.nGemNums = price[1];
		a.nStar2GemNums = price[2];
		a.nStar3GemNums = price[3];
		a.nStar4GemNums = price[4];
		a.nStar5GemNums = price[5];
		a.data = RefineData(refined ?? new List<int[]>(), null);
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	// F4: 洗练: 扣金钱 (type 0) 或元宝, 每条属性在 1..上限 间重洗, 回预览 (新值, 旧值)
	bool RecastGoods(MSGC2S_RECASTGOODS m)
	{
		SrvGoods g = HeldGoods(m.goodid);
		int[] price = g == null ? null : RefinePrice(g);
		List<int[]> props = price == null || g.Def.Type != 2 || GoodsQuality(g.Def.Index) < 2 ? new List<int[]>() : RecastProps(g);
		int cost = price == null ? 0 : price[m.type == 0 ? 0 : 1];
		MSGS2C_RECASTPRE a = new MSGS2C_RECASTPRE();
		a.nGoodid = m.goodid;
		a.data = new byte[0];
		if (props.Count == 0 || Lacks(cost, m.type != 0))
		{
			Program.Log("gate", role.Name + " can't refine " + m.goodid);
			conn.Send(a);
			return true;
		}
		if (m.type == 0)
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost);
		else
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= cost);
		foreach (int[] pr in props)
			pr[1] = 1 + enhanceRandom.Next(pr[1]);
		List<int[]> old;
		SkillsAndGear.Refined.TryGetValue(g.Id, out old);
		SkillsAndGear.RefinePending = props;
		SkillsAndGear.RefineItem = g.Id;
		Program.Log("gate", role.Name + " refines " + g.Def.Name);
		a.nState = 1;
		a.data = RefineData(props, old ?? new List<int[]>());
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	// F4: 替换 (type 1): 预览的属性成为装备的洗练属性, 下发物品的新属性; 否则放弃预览
	bool RecastSure(byte type)
	{
		SrvGoods g = HeldGoods(SkillsAndGear.RefineItem);
		if (type != 1 || g == null || SkillsAndGear.RefinePending == null)
		{
			SkillsAndGear.RefinePending = null;
			return true;
		}
		SkillsAndGear.Refined[g.Id] = SkillsAndGear.RefinePending;
		SkillsAndGear.RefinePending = null;
		SendGoodsPro(g);
		MSGS2C_RECASTRET a = new MSGS2C_RECASTRET();
		a.nState = 1;
		a.nGoodsid = (int)g.Id;
		conn.Send(a);
		return true;
	}

	/// <summary>装备的洗练星级: 升过的, 否则物品表的 EGAP_RANDOMPROP_CLASS</summary>
	int Star(SrvGoods g)
	{
		return Star(g, SkillsAndGear);
	}

	static int Star(SrvGoods g, SrvRoleSkillsAndGear s)
	{
		int star;
		if (s.Stars.TryGetValue(g.Id, out star))
			return star;
		int[] a = g.Def.Addons.Find(x => x[0] == (int)EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS);
		return a == null ? 0 : a[1];
	}

	// F5: 升星: 下一星 (2..5) 要洗练表价格行的元宝, 且洗练表有那一星; 扣元宝后升星, 下发物品与升星结果; 不升则回失败 (元宝不够另有提示)
	bool AddStar(MSGC2S_RECASTUPGRADESTARGOODS m)
	{
		SrvGoods g = HeldGoods(m.goodid);
		int[] price = g == null ? null : RefinePrice(g);
		MSGS2C_RECASTUPGRADESTARTRET a = new MSGS2C_RECASTUPGRADESTARTRET();
		a.nGoodid = m.goodid;
		a.data = new byte[0];
		if (price == null || m.slevel != Star(g) + 1 || m.slevel < 2 || m.slevel > 5 || Lacks(price[m.slevel], true))
		{
			conn.Send(a);
			return true;
		}
		SkillsAndGear.Stars[g.Id] = m.slevel;
		if (RecastProps(g).Count == 0)
		{
			SkillsAndGear.Stars[g.Id] = m.slevel - 1;
			conn.Send(a);
			return true;
		}
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= price[m.slevel]);
		Program.Log("gate", role.Name + " raises " + g.Def.Name + " to star " + m.slevel);
		SendGoodsPro(g);
		List<int[]> refined;
		if (!SkillsAndGear.Refined.TryGetValue(g.Id, out refined))
			refined = new List<int[]>();
		a.nState = 1;
		a.nSLevel = m.slevel;
		a.nGoldNums = price[0];
		a.nGemNums = price[1];
		a.data = new SrvBlob().Bytes(RefineData(refined, null)).Bytes(RefineData(new List<int[]>(), refined)).ToArray();
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	// F7: 镶嵌: 装备已开的孔 (物品表 EGAP_INLAY_OPEN_HOLE) 里第一个空孔放入宝石, 同类宝石 (StoneType) 只能一颗;
	// 收宝石的 InlayGold, 宝石从背包拿走, 下发装备的新属性
	bool InlayStone(MSGC2S_INLAYSTONE m)
	{
		SrvGoods g = HeldGoods(m.nEquipID), stone = Bag.Find(m.nStoneID);
		if (g == null || stone == null || g.Def.Type != 2 || stone.Def.UseType != 6)
			return true;
		int[] holes;
		if (!SkillsAndGear.Holes.TryGetValue(g.Id, out holes))
			SkillsAndGear.Holes[g.Id] = holes = new int[5];
		int free = Array.IndexOf(holes, 0), cost = IntAttr(GoodsRow(stone.Def.Index), "InlayGold"), kind = IntAttr(GoodsRow(stone.Def.Index), "StoneType");
		if (free < 0 || free >= OpenHoles(g) || Array.Exists(holes, h => h != 0 && IntAttr(GoodsRow(h), "StoneType") == kind) || Lacks(cost))
		{
			Program.Log("gate", role.Name + " can't inlay " + stone.Def.Name + " into " + g.Def.Name);
			return true;
		}
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost);
		holes[free] = stone.Def.Index;
		BagTake(stone, 1);
		Program.Log("gate", role.Name + " inlays " + stone.Def.Name + " into " + g.Def.Name + " hole " + (free + 1));
		SendGoodsPro(g);
		CubeResult(InLayOperType.INLAYOPER_TYPE_INLAY);
		return true;
	}

	// F9: 摘除: 孔 (1 起) 里的宝石回到背包, 收宝石的 UnInlayGold, 下发装备的新属性
	bool ExtirStone(MSGC2S_EXTIRSTONE m)
	{
		SrvGoods g = HeldGoods(m.nEquipID);
		int[] holes;
		SrvGoodsDef stone = null;
		if (g != null && SkillsAndGear.Holes.TryGetValue(g.Id, out holes) && m.nHolePos >= 1 && m.nHolePos <= holes.Length)
			GoodsTable.TryGetValue(holes[m.nHolePos - 1], out stone);
		int cost = stone == null ? 0 : IntAttr(GoodsRow(stone.Index), "UnInlayGold");
		if (stone == null || Bag.FreePos(Bag.Items, Bag.Size) < 0 || Lacks(cost))
		{
			Program.Log("gate", role.Name + " can't take a gem out of hole " + m.nHolePos);
			return true;
		}
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost);
		SkillsAndGear.Holes[g.Id][m.nHolePos - 1] = 0;
		BagGive(Bag, stone, 1, true);
		Program.Log("gate", role.Name + " takes " + stone.Name + " out of " + g.Def.Name);
		SendGoodsPro(g);
		CubeResult(InLayOperType.INLAYOPER_TYPE_UNINLAY);
		return true;
	}

	// F10: 升级孔里的宝石: 背包里再有 3 个同样的宝石, 收宝石的 UpLevelGold, 孔里换成高一级的宝石 (UpLevelID)
	bool UpgradeStone(MSGC2S_UPGRADESTONE m)
	{
		SrvGoods g = HeldGoods(m.nEquipID);
		int[] holes;
		SrvGoodsDef from = null, to = null;
		if (g != null && SkillsAndGear.Holes.TryGetValue(g.Id, out holes) && m.nHolePos >= 1 && m.nHolePos <= holes.Length && GoodsTable.TryGetValue(holes[m.nHolePos - 1], out from))
			GoodsTable.TryGetValue(IntAttr(GoodsRow(from.Index), "UpLevelID"), out to);
		int have = BagCount(x => x.Def == from), cost = from == null ? 0 : IntAttr(GoodsRow(from.Index), "UpLevelGold");
		if (to == null || have < 3 || Lacks(cost))
		{
			Program.Log("gate", role.Name + " can't upgrade the gem in hole " + m.nHolePos);
			return true;
		}
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money -= cost);
		BagTake(x => x.Def == from, 3);
		SkillsAndGear.Holes[g.Id][m.nHolePos - 1] = to.Index;
		Program.Log("gate", role.Name + " upgrades the gem in " + g.Def.Name + " to " + to.Name);
		SendGoodsPro(g);
		CubeResult(InLayOperType.INLAYOPER_TYPE_COMPOSE);
		return true;
	}

	/// <summary>装备打开的孔: 打过孔的, 否则物品表的 EGAP_INLAY_OPEN_HOLE</summary>
	int OpenHoles(SrvGoods g)
	{
		return OpenHoles(g, SkillsAndGear);
	}

	static int OpenHoles(SrvGoods g, SrvRoleSkillsAndGear s)
	{
		int open;
		if (s.Opened.TryGetValue(g.Id, out open))
			return open;
		int[] a = g.Def.Addons.Find(x => x[0] == (int)EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
		return a == null ? 0 : a[1];
	}

	// F8: 打孔: 打开下一个孔 (不超过 EGAP_INLAY_MAX_HOLE), 用打孔锥 (xml_other_goodsinlay 该孔的 cotnum 个), 缺的每个收 goodsprice 元宝
	bool PunchHole(MSGC2S_PUNCHHOLE m)
	{
		SrvGoods g = HeldGoods(m.nEquipID);
		int[] max = g == null ? null : g.Def.Addons.Find(x => x[0] == (int)EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE);
		string table = File.ReadAllText(DataFile("xml_other_goodsinlay"));
		MatchCollection costs = Regex.Matches(table, "<Cost\\b([^>]*)>");
		int need = m.nHolePos >= 1 && m.nHolePos <= costs.Count ? IntAttr(costs[m.nHolePos - 1].Groups[1].Value, "cotnum") : 0, have = BagCount(x => x.Def.Name == "打孔锥");
		int gems = Math.Max(0, need - have) * IntAttr(table, "goodsprice");
		if (max == null || m.nHolePos != OpenHoles(g) + 1 || m.nHolePos > max[1] || need == 0 || Lacks(gems, true))
		{
			Program.Log("gate", role.Name + " can't open hole " + m.nHolePos);
			return true;
		}
		BagTake(x => x.Def.Name == "打孔锥", Math.Min(need, have));
		if (gems > 0)
			SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= gems);
		SkillsAndGear.Opened[g.Id] = m.nHolePos;
		Program.Log("gate", role.Name + " opens hole " + m.nHolePos + " of " + g.Def.Name);
		SendGoodsPro(g);
		CubeResult(InLayOperType.INLAYOPER_TYPE_INLAY);
		return true;
	}
}
