// Stand-in for the game's servers: the answers to the jobs of areas F (equipment enhancement) and G (skills & soul-refine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>技能表 (客户端的 data/Android/xml_skill_skill_*) 里服务器要用的列: 各级的学习条件</summary>
public class SrvSkillDef
{
	public int Id;
	public int Occupation;
	public readonly List<int[]> Levels = new List<int[]>();	//LevelLimit, MoneyCost, LilianCost
}

/// <summary>一个角色在 F/G 区的状态: 已掌握的技能</summary>
public class SrvRoleFG
{
	public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();	//技能 -> 等级
	public int SkillsKnownAtLevel;	//按此角色等级发过新技能
	public readonly Dictionary<uint, int> Strengthen = new Dictionary<uint, int>();	//物品 -> 强化等级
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
	static readonly Dictionary<uint, SrvRoleFG> fgState = new Dictionary<uint, SrvRoleFG>();
	static Dictionary<int, SrvSkillDef> skillTable;

	static string DataFile(string bundle)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Program.SourceDir(), "..", "..", "data");
		return Path.Combine(data, "Android", bundle + ".unity3d");
	}

	static int FgAttr(string attrs, string name)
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
					d.Id = FgAttr(s.Groups[1].Value, "SKILL_ID");
					d.Occupation = FgAttr(s.Groups[1].Value, "SkillOcc");
					foreach (Match lv in Regex.Matches(s.Groups[2].Value, "<SKILL_LV\\b([^>]*)>"))
						d.Levels.Add(new int[] { FgAttr(lv.Groups[1].Value, "LevelLimit"), FgAttr(lv.Groups[1].Value, "MoneyCost"), FgAttr(lv.Groups[1].Value, "LilianCost") });
					skillTable[d.Id] = d;
				}
			}
			return skillTable;
		}
	}

	SrvRoleFG FG
	{
		get
		{
			SrvRoleFG s;
			if (!fgState.TryGetValue(role.Id, out s))
				fgState[role.Id] = s = new SrvRoleFG();
			return s;
		}
	}

	/// <summary>角色等级够了的本职业技能自动掌握 (1 级), 逐个通知客户端</summary>
	void GrantSkills()
	{
		SrvRoleFG s = FG;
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

	partial void AreaFG(byte package, byte[] body, ref bool handled)
	{
		//进图后第一条逻辑消息 (及升级后): 下发已掌握的技能
		if (!fgState.ContainsKey(role.Id) || FG.SkillsKnownAtLevel != role.Level)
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
		}
	}

	// G1: 升级技能: 下一级的等级、金钱、历练都够才升, 扣费后回新等级
	bool LearnSkill(MSGC2S_LEARN_SKILL m)
	{
		SrvSkillDef d;
		int level;
		if (!SkillTable.TryGetValue(m.nSkillID, out d) || !FG.Skills.TryGetValue(m.nSkillID, out level))
			return true;
		if (level >= d.Levels.Count)
			return true;
		int[] next = d.Levels[level];
		if (next[0] > role.Level || next[1] > role.Money || next[2] > role.LifeExp)
		{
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
		FG.Skills[d.Id] = level + 1;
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
				d.Level = FgAttr(m.Groups[1].Value, "level");
				d.Price = FgAttr(m.Groups[1].Value, "price");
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
	SrvGoods FgGoods(uint id)
	{
		SrvGoods g = DeBag.Find(id);
		if (g == null)
			foreach (SrvGoods e in DeBag.Equip.Values)
				if (e.Id == id)
					g = e;
		return g;
	}

	int StrengthenLevel(uint id)
	{
		int lv;
		return FG.Strengthen.TryGetValue(id, out lv) ? lv : 0;
	}

	// F1: 查询强化: 下一级的费用与提升的属性 (强化表), 不需要强化石, 成功率 100%
	bool UpgradeInfo(uint id)
	{
		SrvGoods g = FgGoods(id);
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
		SrvGoods g = FgGoods(m.goodid);
		if (g == null || g.Def.Type != 2)
			return true;
		int level = StrengthenLevel(m.goodid);
		SrvUpgradeDef next;
		if (level >= role.Level || !UpgradeTable.TryGetValue(level + 1, out next) || next.Price > role.Money)
		{
			Program.Log("gate", role.Name + " can't strengthen " + g.Def.Name + " to " + (level + 1));
			return true;
		}
		role.Money -= next.Price;
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD, role.Money);
		FG.Strengthen[g.Id] = level + 1;
		Program.Log("gate", role.Name + " strengthens " + g.Def.Name + " to " + (level + 1));
		MSGS2C_UPDATEGOODSPRO a = new MSGS2C_UPDATEGOODSPRO();
		a.nPlayerID = role.Id;
		a.nGoodsID = g.Id;
		a.data = StrengthenedBlob(g, level + 1);
		a.num = a.data.Length;
		conn.Send(a);
		return true;
	}

	/// <summary>Goods.GoodsUpdate 的布局 (同 GoodsBlob): 基础属性按强化表逐级提升, 加上强化等级</summary>
	byte[] StrengthenedBlob(SrvGoods g, int level)
	{
		SrvBlob b = new SrvBlob();
		b.Int((int)BaseObject.OBJECT_TYPE.NTYPE_GOODS).UInt(g.Id).Int(0).Str(g.Def.Name);
		b.Int(0).Int(0).Float(0f).Float(0f).Float(0f).Int(g.Pos).Float(0f).Short(0).Short(0);
		b.UInt((uint)g.Def.Index).Int(g.Amount).ULong(g.Id);
		b.Int(g.Def.Addons.Count + 1);
		foreach (int[] a in g.Def.Addons)
		{
			int add = 0;
			for (int l = 1; l <= level; l++)
			{
				SrvUpgradeDef d;
				if (UpgradeTable.TryGetValue(l, out d))
					foreach (KeyValuePair<int, float> pr in d.Props)
						if (pr.Key == a[0])
							add += (int)(a[1] * pr.Value);
			}
			b.Int(a[0]).Int(a[1] + add).Int(a[2]);
		}
		b.Int((int)EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL).Int(level).Int(0);
		return b.ToArray();
	}
}
