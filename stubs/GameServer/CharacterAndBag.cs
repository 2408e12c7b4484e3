// Stand-in for the game's servers: the answers for the character, info and maps, and for the bag, items, storage and shops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>物品表 (客户端的 data/Android/xml_goods_goods) 里服务器要用的列</summary>
public class SrvGoodsDef
{
	public int Index;
	public string Name;
	public int Type;		//1 消耗品, 2 装备
	public int UseType;
	public int MaxNum = 1;
	public int Price;
	public int EquipType;
	public int LevelLimit;
	public int OccLimit;
	public int Quality;
	public List<int[]> Addons = new List<int[]>();	//type, value1, value2
}

/// <summary>背包/仓库里的一件物品</summary>
public class SrvGoods
{
	public uint Id;
	public SrvGoodsDef Def;
	public int Pos;
	public int Amount;
}

/// <summary>时空裂隙 (C18): 问过的钥匙; 进去后回去的地图与位置, 关闭时刻 (秒, 0 为未进)</summary>
public class SrvRift
{
	public uint Key;
	public int Map;
	public float X, Z;
	public uint End;
}

/// <summary>角色的背包、装备、仓库</summary>
public class SrvBag
{
	public int Size = 48;
	public int DepotSize = 48;
	public int UnlockPos = -1, UnlockAt;	//计时开格: 哪一格, 何时 (秒)
	public int DepotUnlockPos = -1, DepotUnlockAt;	//仓库的计时开格
	public uint NextId = 1;
	public readonly List<SrvGoods> Items = new List<SrvGoods>();
	public readonly Dictionary<int, SrvGoods> Equip = new Dictionary<int, SrvGoods>();	//装备位 -> 物品
	public readonly List<SrvGoods> Depot = new List<SrvGoods>();

	public SrvGoods Find(uint id)
	{
		return Items.Find(g => g.Id == id);
	}

	public int FreePos(List<SrvGoods> list, int size)
	{
		for (int p = 0; p < size; p++)
			if (!list.Exists(g => g.Pos == p))
				return p;
		return -1;
	}
}

public partial class SrvGate
{
	static readonly Dictionary<uint, SrvBag> bags = new Dictionary<uint, SrvBag>();
	static Dictionary<int, SrvGoodsDef> goodsTable;
	uint bagSentFor;	//本连接已下发背包的角色

	/// <summary>新角色的起始物品 (按职业的新手武器, 药水)</summary>
	static readonly string[] StartWeapon = { "sword_novice", "sword_novice", "bow_novice", "staff_novice" };

	static Dictionary<int, SrvGoodsDef> GoodsTable
	{
		get
		{
			if (goodsTable != null)
				return goodsTable;
			goodsTable = new Dictionary<int, SrvGoodsDef>();
			string data = Environment.GetEnvironmentVariable("GAME_DATA");
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Program.SourceDir(), "..", "..", "data");
			string file = Path.Combine(data, "Android", "xml_goods_goods.unity3d");
			if (!File.Exists(file))
				return goodsTable;
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "<GoodAttr\\b([^>]*?)(/>|>(.*?)</GoodAttr>)", RegexOptions.Singleline))
			{
				SrvGoodsDef d = new SrvGoodsDef();
				string a = m.Groups[1].Value;
				d.Index = IntAttr(a, "Index");
				d.Name = Regex.Match(a, "\\bOrigName=\"([^\"]*)\"").Groups[1].Value;
				d.Type = IntAttr(a, "Type");
				d.UseType = IntAttr(a, "UseType");
				d.MaxNum = Math.Max(1, IntAttr(a, "MaxNum"));
				d.Price = IntAttr(a, "price");
				d.EquipType = IntAttr(a, "Equiptype");
				d.LevelLimit = IntAttr(a, "Levellimit");
				d.OccLimit = IntAttr(a, "Occlimit");
				d.Quality = IntAttr(a, "Quality");
				foreach (Match ad in Regex.Matches(m.Groups[3].Value, "<Addon\\b([^>]*)"))
					d.Addons.Add(new int[] { IntAttr(ad.Groups[1].Value, "type"), IntAttr(ad.Groups[1].Value, "Value1"), IntAttr(ad.Groups[1].Value, "Value2") });
				goodsTable[d.Index] = d;
			}
			return goodsTable;
		}
	}

	static readonly Dictionary<string, List<int[]>> grids = new Dictionary<string, List<int[]>>();

	/// <summary>背包各格的开格元宝与等待秒数 (客户端的 xml_other_packetdepot)</summary>
	// 背包 (PacketGrids) 或仓库 (DepotGrids) 各格开启的元宝与等待秒数 (xml_other_packetdepot)
	static List<int[]> Grids(string part)
	{
		List<int[]> list;
		if (grids.TryGetValue(part, out list))
			return list;
		list = new List<int[]>();
		string file = DataFile("xml_other_packetdepot");
		Match packet = Regex.Match(File.Exists(file) ? File.ReadAllText(file) : "", "<" + part + ">(.*?)</" + part + ">", RegexOptions.Singleline);
		foreach (Match g in Regex.Matches(packet.Groups[1].Value, "<Grid\\b([^>]*)"))
			list.Add(new int[] { IntAttr(g.Groups[1].Value, "gem"), IntAttr(g.Groups[1].Value, "time") });
		return grids[part] = list;
	}

	// 开格 (1 等时间到后免费开下一格, 2 付元宝开到所点的格): 容器的格子表, 已开格数, 计时开的格与时刻
	void Expand(MSGC2S_CONTAINER_EXPAND m, List<int[]> grids, ref int size, ref int unlockPos, ref int unlockAt)
	{
		if (m.nExpandPosIndex < size || m.nExpandPosIndex >= grids.Count)
			return;
		int cost = 0;
		for (int i = size; i <= m.nExpandPosIndex; i++)
			cost += grids[i][0];
		int now = (int)(SrvWorld.NowMs() / 1000);
		if (m.nExpandType == 1 && m.nExpandPosIndex != size)
			return;
		if (m.nExpandType == 1 && grids[size][1] > 0 && (unlockPos != size || now < unlockAt))
		{
			//需等时间: 开始计时 (或仍在计时), 告诉客户端何时开
			if (unlockPos != size)
			{
				unlockPos = size;
				unlockAt = now + grids[size][1];
			}
			MSGS2C_CONTAINER_UNLOCKING u = new MSGS2C_CONTAINER_UNLOCKING();
			u.nType = m.nType;
			u.nPosIndex = (byte)size;
			u.nEndTime = unlockAt;
			conn.Send(u);
			return;
		}
		if (m.nExpandType == 2 && cost > role.Gem)
		{
			Notify(NOT_ENOUGH_GEM);	//元宝不足
			return;
		}
		if (m.nExpandType == 2)
		{
			role.Gem -= cost;
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		}
		size = m.nExpandPosIndex + 1;
		MSGS2C_CONTAINER_SIZE r = new MSGS2C_CONTAINER_SIZE();
		r.nType = m.nType;
		r.nMaxPosIndex = (byte)(size - 1);
		conn.Send(r);
		Program.Log("gate", role.Name + " opens " + (m.nType == 1 ? "the bag" : "the warehouse") + " to " + size + " slots for " + (m.nExpandType == 2 ? cost : 0) + " gems");
	}

	/// <summary>主角数据的背包段 (Player.DeserializePackeg): 格数, 计时开格的时刻 (秒, 不在计时为 0), 物品数 0 (物品进图后再发)</summary>
	public static byte[] PacketData(SrvRole r)
	{
		SrvBag b;
		if (!bags.TryGetValue(r.Id, out b))
			b = new SrvBag();
		return new SrvBlob().Int(b.Size).Int(b.UnlockPos == b.Size ? b.UnlockAt : 0).Int(0).ToArray();
	}

	static SrvGoodsDef GoodsByName(string name)
	{
		foreach (SrvGoodsDef d in GoodsTable.Values)
			if (d.Name == name)
				return d;
		return null;
	}

	SrvBag Bag
	{
		get
		{
			SrvBag b;
			if (!bags.TryGetValue(role.Id, out b))
			{
				bags[role.Id] = b = new SrvBag();
				string weapon = StartWeapon[role.Occupation < StartWeapon.Length ? role.Occupation : 0];
				BagGive(b, GoodsByName(weapon), 1, false);
				BagGive(b, GoodsByName("hp_potion_small"), 5, false);
				BagGive(b, GoodsByName("mp_potion_small"), 3, false);
				BagGive(b, GoodsByName("gift_lv1"), 1, false);
			}
			return b;
		}
	}

	/// <summary>放入背包: 先叠到同类未满的格, 余下占空格; 返回放不下的数量</summary>
	int BagGive(SrvBag b, SrvGoodsDef def, int amount, bool notify)
	{
		if (def == null)
			return amount;
		return Put(b.Items, b.Size, 1, b, def, amount, notify ? SendAddGoods : (Action<SrvGoods>)null);
	}

	/// <summary>放入一个容器: 先叠同类未满的格, 余下占空格 (added 为空则不通知客户端); 返回放不下的数量</summary>
	int Put(List<SrvGoods> list, int size, uint container, SrvBag b, SrvGoodsDef def, int amount, Action<SrvGoods> added)
	{
		foreach (SrvGoods g in list)
		{
			if (amount <= 0)
				break;
			if (g.Def != def || g.Amount >= def.MaxNum)
				continue;
			int add = Math.Min(amount, def.MaxNum - g.Amount);
			g.Amount += add;
			amount -= add;
			if (added != null)
				SendAmount(container, g);
		}
		while (amount > 0)
		{
			int pos = b.FreePos(list, size);
			if (pos < 0)
				break;
			SrvGoods g = new SrvGoods();
			g.Id = b.NextId++;
			g.Def = def;
			g.Pos = pos;
			g.Amount = Math.Min(amount, def.MaxNum);
			amount -= g.Amount;
			list.Add(g);
			if (added != null)
				added(g);
		}
		return amount;
	}

	/// <summary>Goods.SetBaseInfo (与 Goods.GoodsUpdate) 的布局: 物品自身的附加属性 (GoodsAddons); s: 物主的技能与装备状态</summary>
	static byte[] GoodsBlob(SrvGoods g, SrvRoleSkillsAndGear s)
	{
		SrvBlob b = new SrvBlob();
		b.Int((int)BaseObject.OBJECT_TYPE.NTYPE_GOODS).UInt(g.Id).Int(0).Str(g.Def.Name);
		b.Int(0).Int(0).Float(0f).Float(0f).Float(0f).Int(g.Pos).Float(0f).Short(0).Short(0);
		b.UInt((uint)g.Def.Index).Int(g.Amount).ULong(g.Id);
		List<int[]> addons = GoodsAddons(g, s);
		b.Int(addons.Count);
		foreach (int[] a in addons)
			b.Int(a[0]).Int(a[1]).Int(a[2]);
		return b.ToArray();
	}

	/// <summary>本角色的一件物品</summary>
	byte[] GoodsBlob(SrvGoods g)
	{
		return GoodsBlob(g, SkillsAndGearOf(role.Id));
	}

	void SendAddGoods(SrvGoods g)
	{
		MSGS2C_ADDGOOD m = new MSGS2C_ADDGOOD();
		m.girdIndex = g.Pos;
		m.data = GoodsBlob(g);
		m.num = m.data.Length;
		conn.Send(m);
	}

	void SendAmount(uint container, SrvGoods g)
	{
		MSGS2C_AMOUNTCHANGED m = new MSGS2C_AMOUNTCHANGED();
		m.nContainerType = container;
		m.nID = g.Id;
		m.nAmount = (uint)g.Amount;
		conn.Send(m);
	}

	void SendRemove(uint container, SrvGoods g)
	{
		MSGS2C_REMOVEGOOD m = new MSGS2C_REMOVEGOOD();
		m.nContainerType = container;
		m.nID = g.Id;
		conn.Send(m);
	}

	/// <summary>飘字提示: 语言表里的串</summary>
	void Notify(int stringid)
	{
		MSGS2C_STRINGTABLEFORMATNOTIFY m = new MSGS2C_STRINGTABLEFORMATNOTIFY();
		m.stringid = stringid;
		m.data = new byte[4];	//参数串为空: 只有结尾的 0 (客户端按 num - 4 取串)
		m.num = m.data.Length;
		conn.Send(m);
	}

	void SendGold()
	{
		MSGS2C_SCRIPT_CHANGE_PRO m = new MSGS2C_SCRIPT_CHANGE_PRO();
		m.nTragType = (int)AroundRoleType.PLAYER;
		m.nTragetID = (int)role.Id;
		m.nProType = (int)NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD;
		m.nProValue = role.Money;
		conn.Send(m);
	}

	/// <summary>从背包拿掉 n 个: 数量变化或整格删除</summary>
	void BagTake(SrvGoods g, int n)
	{
		g.Amount -= n;
		if (g.Amount > 0)
			SendAmount(1, g);
		else
		{
			Bag.Items.Remove(g);
			SendRemove(1, g);
		}
	}

	/// <summary>背包里合乎条件的物品共有几个</summary>
	int BagCount(Predicate<SrvGoods> match)
	{
		int n = 0;
		foreach (SrvGoods g in Bag.Items)
			if (match(g))
				n += g.Amount;
		return n;
	}

	/// <summary>从背包里合乎条件的各格共拿掉 n 个 (先查过够数)</summary>
	void BagTake(Predicate<SrvGoods> match, int n)
	{
		for (int left = n; left > 0; )
		{
			SrvGoods g = Bag.Items.Find(match);
			int k = Math.Min(left, g.Amount);
			BagTake(g, k);
			left -= k;
		}
	}

	/// <summary>随身商店 (nNpcID 0): 药水与本职业的新手武器, 价格 = 物品表价格 (金钱), 不限量</summary>
	List<SrvGoodsDef> ShopList(int npc)
	{
		List<SrvGoodsDef> list = new List<SrvGoodsDef>();
		foreach (SrvGoodsDef d in GoodsTable.Values)
			if (d.Price > 0 && (d.Type != 2 || d.OccLimit == 0 || d.OccLimit == role.Occupation))
				list.Add(d);
		list.Sort((a, b) => a.Index.CompareTo(b.Index));
		return list;
	}

	static List<SrvGoodsDef> MallList()
	{
		List<SrvGoodsDef> list = new List<SrvGoodsDef>();
		foreach (SrvGoodsDef d in GoodsTable.Values)
			if ((d.Type == 1 && d.Price > 0) || (d.Type == 2 && d.EquipType == FASHION))
				list.Add(d);
		list.Sort((a, b) => a.Index.CompareTo(b.Index));
		return list;
	}

	const int FASHION = 13;	//时装的装备位

	/// <summary>商城元宝价: 道具为金钱价 / 5, 时装为品质 x 50</summary>
	static int MallPrice(SrvGoodsDef d)
	{
		return d.EquipType == FASHION ? d.Quality * 50 : Math.Max(1, d.Price / 5);
	}

	/// <summary>升级礼包里的东西: 金钱, 然后物品名与个数 (最后一项是下一档礼包)</summary>
	static readonly Dictionary<string, object[]> Gifts = new Dictionary<string, object[]>
	{
		{ "gift_lv1", new object[] { 200, "hp_potion_small", 2, "gift_lv5", 1 } },
		{ "gift_lv5", new object[] { 500 } },
	};

	void OpenGift(string gift, int n)
	{
		object[] inside;
		if (!Gifts.TryGetValue(gift, out inside))
			return;
		role.Money += (int)inside[0] * n;
		SendGold();
		for (int i = 1; i + 1 < inside.Length; i += 2)
			BagGive(Bag, GoodsByName((string)inside[i]), (int)inside[i + 1] * n, true);
	}

	void GoodsBaseMsg(byte type, byte[] body, ref bool handled)
	{
		switch (type)
		{
			case (byte)stMessageGameServerToClient.REQ_USEGOOD:
				{
					MSGC2S_USEGOOD m = MySerializer.Deserialize<MSGC2S_USEGOOD>(body);
					SrvGoods g = Bag.Find((uint)m.nGoodID);
					if (g != null && g.Def.Name.EndsWith(RIFT_KEY) && g.Def.LevelLimit <= role.Level)
					{
						handled = true;
						AskRift(g);
						break;
					}
					MSGS2C_PLAYERUSEGOOD r = new MSGS2C_PLAYERUSEGOOD();
					r.nPlayerID = (int)role.Id;
					int n = Math.Max(1, m.num);
					if (g == null || g.Def.Type != 1 || g.Amount < n || g.Def.LevelLimit > role.Level || role.Hp == 0)	//倒下的角色不用 (C15)
					{
						r.cResult = 1;
						if (g != null && g.Def.LevelLimit > role.Level)
							Notify(LEVEL_TOO_LOW);	//E3: 等级不够的物品 (如 5 级礼包)
					}
					else
					{
						r.cResult = (byte)ItemOperateResult.RESULT_USE_SUCCESS;
						r.unGoodIndex = (uint)g.Def.Index;
						r.qUseTime = (ulong)SrvWorld.NowMs();
						BagTake(g, n);
						Program.Log("gate", role.Name + " uses " + n + " " + g.Def.Name + ", " + g.Amount + " left");
						OpenGift(g.Def.Name, n);
					}
					conn.Send(r);
					handled = true;
					break;
				}
			case (byte)stMessageGameServerToClient.REQ_CLEARUPPACKET:
				{
					MSGC2S_CLEARUPPACKET m = MySerializer.Deserialize<MSGC2S_CLEARUPPACKET>(body);
					if (m.nType != 1 && m.nType != DEPOT_CONTAINER)
						break;
					//背包或仓库: 按物品类别、编号排, 依次占前面的格
					List<SrvGoods> items = m.nType == 1 ? Bag.Items : Bag.Depot;
					items.Sort((x, y) => x.Def.Type != y.Def.Type ? x.Def.Type.CompareTo(y.Def.Type) : x.Def.Index != y.Def.Index ? x.Def.Index.CompareTo(y.Def.Index) : x.Pos.CompareTo(y.Pos));
					SrvBlob data = new SrvBlob().Int(items.Count);
					for (int i = 0; i < items.Count; i++)
					{
						items[i].Pos = i;
						data.UInt(items[i].Id).Byte((byte)i);
					}
					MSGS2C_CLEARUPPACKET r = new MSGS2C_CLEARUPPACKET();
					r.type = m.nType;
					r.data = data.ToArray();
					r.num = r.data.Length;
					conn.Send(r);
					handled = true;
					break;
				}
			case 28:	//MSGC2S_SHOPOPEN
				{
					MSGC2S_SHOPOPEN m = MySerializer.Deserialize<MSGC2S_SHOPOPEN>(body);
					List<SrvGoodsDef> list = ShopList(m.nNpcID);
					MSGS2C_SHOPOPEN r = new MSGS2C_SHOPOPEN();
					r.nNpcID = m.nNpcID;
					r.data = new ShopGoods[list.Count];
					for (int i = 0; i < list.Count; i++)
					{
						ShopGoods sg = new ShopGoods();
						sg.posindex = (byte)i;
						sg.index = (uint)list[i].Index;
						sg.pricetype = (byte)(m.nNpcID == -1 ? eGameMoney.GAME_MONEY_GOLD : eGameMoney.GAME_MONEY_CASH);	//金钱; 商会商店 (-1) 用商会贡献
						sg.dwPrice = (uint)list[i].Price;
						sg.dwNum = -1;
						r.data[i] = sg;
					}
					r.num = list.Count;
					conn.Send(r);
					handled = true;
					break;
				}
			case 24:	//MSGC2S_SHOPBUY
				{
					MSGC2S_SHOPBUY m = MySerializer.Deserialize<MSGC2S_SHOPBUY>(body);
					List<SrvGoodsDef> list = ShopList(m.nNpcID);
					handled = true;
					if (m.posindex >= list.Count || list[m.posindex].Index != (int)m.dwIdx || m.unAmount == 0)
						break;
					SrvGoodsDef d = list[m.posindex];
					int n = (int)Math.Min(m.unAmount, 999u);
					long cost = (long)d.Price * n;
					SrvFamilyMember member = m.nNpcID == -1 ? (FamilyOf(role.Id) == null ? null : FamilyOf(role.Id).Member(role.Id)) : null;
					if (m.nNpcID == -1 && (member == null || cost > member.Contribute))
					{
						Notify(NOT_ENOUGH_CONTRIBUTION);
						break;
					}
					if (m.nNpcID == -1)
					{
						int got = n - BagGive(Bag, d, n, true);
						member.Contribute -= (uint)(d.Price * got);
						Program.Log("gate", role.Name + " buys " + got + " " + d.Name + " in the union shop, contribution " + member.Contribute);
						break;
					}
					if (cost > role.Money)
					{
						Program.Log("gate", role.Name + " cannot pay " + cost + " for " + d.Name);
						Notify(NOT_ENOUGH_MONEY);
						break;
					}
					int left = BagGive(Bag, d, n, true);
					if (left == n)
					{
						Notify(BAG_FULL);
						break;
					}
					role.Money -= (int)(d.Price * (n - left));
					SendGold();
					Program.Log("gate", role.Name + " buys " + (n - left) + " " + d.Name + ", gold " + role.Money);
					break;
				}
			case 48:	//MSGC2S_INCREMENTSHOPOPEN: 商城: 道具页 (消耗品) 与时装页
				{
					handled = true;
					List<SrvGoodsDef> list = MallList();
					MSGS2C_INCREMENTSHOPOPEN r = new MSGS2C_INCREMENTSHOPOPEN();
					r.data = new MallGoods[list.Count];
					for (int i = 0; i < list.Count; i++)
					{
						MallGoods mg = new MallGoods();
						mg.posindex = (byte)i;
						mg.index = (uint)list[i].Index;
						mg.type = (byte)(list[i].EquipType == FASHION ? 2 : 1);	//1 道具页, 2 时装页
						mg.pricetype = 1;	//元宝
						mg.oldprice = mg.newprice = (uint)MallPrice(list[i]);
						r.data[i] = mg;
					}
					r.num = list.Count;
					conn.Send(r);
					break;
				}
			case 49:	//MSGC2S_INCREMENTSHOPBUY
				{
					MSGC2S_INCREMENTSHOPBUY m = MySerializer.Deserialize<MSGC2S_INCREMENTSHOPBUY>(body);
					handled = true;
					List<SrvGoodsDef> list = MallList();
					if (m.posindex >= list.Count || list[m.posindex].Index != (int)m.dwIndex || m.unAmount == 0)
						break;
					SrvGoodsDef d = list[m.posindex];
					int n = (int)Math.Min(m.unAmount, 999u);
					if (MallPrice(d) * n > role.Gem)
					{
						Notify(NOT_ENOUGH_GEM);	//元宝不足
						break;
					}
					int got = n - BagGive(Bag, d, n, true);
					if (got == 0)
					{
						Notify(BAG_FULL);
						break;
					}
					role.Gem -= MallPrice(d) * got;
					SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
					Program.Log("gate", role.Name + " buys " + got + " " + d.Name + " in the mall, gems " + role.Gem);
					break;
				}
			case 25:	//MSGC2S_SHOPSELL
				{
					MSGC2S_SHOPSELL m = MySerializer.Deserialize<MSGC2S_SHOPSELL>(body);
					int gain = 0;
					foreach (uint id in m.GoodsID)
					{
						SrvGoods g = id == 0 ? null : Bag.Find(id);
						if (g == null)
							continue;
						gain += g.Def.Price * g.Amount;
						BagTake(g, g.Amount);
					}
					role.Money += gain;
					SendGold();
					MSGS2C_SHOPSELLRET r = new MSGS2C_SHOPSELLRET();
					r.nState = gain > 0 ? 1 : 0;
					conn.Send(r);
					Program.Log("gate", role.Name + " sells for " + gain + ", gold " + role.Money);
					handled = true;
					break;
				}
		}
	}

	/// <summary>目标信息包 (64): 战斗力分项 = 角色基础 (等级 x 100) + 身上装备的附加属性值</summary>
	void TargetInfoMsg(byte type, byte[] body, ref bool handled)
	{
		if (type == 1)	//MSGC2S_PLAYER_INFO: 查看他人, 回其主角数据 (进图时那份)
		{
			handled = true;
			SrvRole other = RoleById((uint)MySerializer.Deserialize<MSGC2S_PLAYER_INFO>(body).playerid);
			if (other == null)
				return;
			//他身上的装备: 件数, 再每件的装备位与物品 (Player.DeserializeEquipment 所读); 进图的主角数据里仍是空的 (自己的另行下发)
			SrvBlob worn = new SrvBlob();
			SrvBag b;
			bags.TryGetValue(other.Id, out b);
			worn.Int(b == null ? 0 : b.Equip.Count);
			if (b != null)
				foreach (KeyValuePair<int, SrvGoods> e in b.Equip)
					worn.Int(e.Key).Bytes(GoodsBlob(e.Value, SkillsAndGearOf(other.Id)));
			MSGS2C_PLAYER_INFO info = new MSGS2C_PLAYER_INFO();
			info.playerid = other.Id;
			info.data = SrvBlob.PlayerData(other, worn.ToArray());
			info.num = info.data.Length;
			conn.Send(info);
			return;
		}
		if (type != (byte)MSGTARGETINFOTYPE.MSG_GETFIGHTPOWER)
			return;
		handled = true;
		MSGS2C_GETFIGHTPOWER r = (MSGS2C_GETFIGHTPOWER)Activator.CreateInstance(typeof(MSGS2C_GETFIGHTPOWER), true);
		r.nRoleBaseFightPower = role.Level * 100;
		r.nTotalFightPower = TotalPower(role);
		r.nEquipInlayFightPower = r.nTotalFightPower - TotalPower(role, false);	//孔里宝石的一份
		r.nDragonFightPower = DragonPower(role);
		r.nEquipBaseFightPower = r.nTotalFightPower - r.nRoleBaseFightPower - r.nEquipInlayFightPower - r.nDragonFightPower;
		conn.Send(r);
	}

	/// <summary>总战力 (D2 分项之和): 角色基础 (等级 x 100) + 身上每件装备的攻击值 (Goods.GetAttackValue 按物品自身与孔里宝石的附加属性所算) + 龙纹 (DragonPower); 进图、竞技场同用</summary>
	public static int TotalPower(SrvRole r, bool gems = true)
	{
		int power = r.Level * 100;
		SrvBag b;
		if (bags.TryGetValue(r.Id, out b))
			foreach (SrvGoods g in b.Equip.Values)
			{
				float atk = 0f;
				foreach (int[] a in gems ? WornAddons(g, SkillsAndGearOf(r.Id)) : GoodsAddons(g, SkillsAndGearOf(r.Id)))	//gems: 算上孔里的宝石 (D2 的装备一项不算)
					atk += AddonPower(a[0], a[1], r.Occupation);
				power += (int)atk;
			}
		return power + DragonPower(r);
	}

	static readonly int[] DragonAddons = { 20, 21, 22, 24, 26, 27, 28, 29, 30, 31, 48, 51, 49, 52, 50, 53 };	//龙纹合计的 HP ... 韧性, 物理、法术的穿透、减免、反弹 (DragonTotals 的前 16 项) 按装备的哪种附加属性算战力

	/// <summary>龙纹的战力 (D2 的龙纹一项): 其合计按装备附加属性的权重 (AddonPower)</summary>
	static int DragonPower(SrvRole r)
	{
		float[] t = DragonTotals(SkillsAndGearOf(r.Id));
		float atk = 0f;
		for (int i = 0; i < DragonAddons.Length; i++)
			atk += AddonPower(DragonAddons[i], (int)(i < 10 ? t[i] : Math.Round(t[i] * 100)), r.Occupation);	//小数 0.05 即装备的 5 (%)
		return (int)atk;
	}

	//GoodsManager.GetAddonAtckValue 的权重 (类型 20-55; 物理的几项只算战士、猎手 (职业 1, 2), 法术的几项只算法师)
	static readonly float[] AddonWeight = { 0.2f, 0.02f, 2, 0, 2, 0, 2, 2, 4, 4, 3, 3, 2, 2, 0.2f, 0.02f, 2, 2, 0, 0, 2, 2, 2, 2, 4, 4, 3, 3, 100, 40, 50, 100, 40, 50, 0.2f, 0.02f };
	static readonly int[] PhyAddons = { 22, 32, 40, 48 }, EleAddons = { 24, 33, 41, 51 };

	static float AddonPower(int type, int value, int occupation)
	{
		bool phy = occupation == 1 || occupation == 2;
		if (type < 20 || type > 55 || Array.IndexOf(phy ? EleAddons : PhyAddons, type) >= 0)
			return 0f;
		return value * AddonWeight[type - 20];
	}

	/// <summary>总战力变了 (升级、穿脱装备): MSGS2C_TOTALFIGHTPOWER, 客户端 OnUpTotalPower 更新顶部战力</summary>
	void SendTotalPower()
	{
		MSGS2C_TOTALFIGHTPOWER m = (MSGS2C_TOTALFIGHTPOWER)Activator.CreateInstance(typeof(MSGS2C_TOTALFIGHTPOWER), true);
		m.nTotalFightPower = TotalPower(role);
		conn.Send(m);
	}

	/// <summary>主角数据的战斗属性 (Player.SetFightBaseInfo, MaxHp/MaxMp 之后): 物理攻击下限、上限, 法术攻击下限、上限, 护甲, 抗性, 命中, 闪避,
	/// 暴击, 韧性; 各加上身上装备与其孔里宝石的该项附加属性 (WornAddons)</summary>
	public static int[] Battle(SrvRole r)
	{
		int atk = 10 + r.Level * 2;
		int[] v = { atk, atk + 5, atk, atk + 5, 5 + r.Level, 5 + r.Level, 50, 20, 10, 10 };
		SrvBag b;
		if (bags.TryGetValue(r.Id, out b))
			foreach (SrvGoods g in b.Equip.Values)
				foreach (int[] a in WornAddons(g, SkillsAndGearOf(r.Id)))
					if (Array.IndexOf(BattleAddons, a[0]) >= 0)
						v[Array.IndexOf(BattleAddons, a[0])] += a[1];
		float[] dragon = DragonTotals(SkillsAndGearOf(r.Id));	//龙纹的合计: 攻击加到物理、法术的上下限
		for (int i = 0; i < v.Length; i++)
			v[i] += (int)dragon[DragonBattle[i]];
		return v;
	}

	static readonly int[] BattleAddons = { 23, 22, 25, 24, 40, 41, 28, 29, 30, 31 };	//Battle 各项的附加属性: 物理下限、上限, 法术下限、上限, 护甲, 抗性, 命中, 闪避, 暴击, 韧性
	static readonly int[] DragonBattle = { 2, 2, 3, 3, 4, 5, 6, 7, 8, 9 };	//Battle 各项所加的龙纹合计 (DragonFight) 的项
	static readonly PlayerUpdatePropType[] BattleProps = { PlayerUpdatePropType.PropPhyMinAtk, PlayerUpdatePropType.PropPhyMaxAtk, PlayerUpdatePropType.PropEleMinAtk, PlayerUpdatePropType.PropEleMaxAtk,
		PlayerUpdatePropType.PropBattleArmor, PlayerUpdatePropType.PropResist, PlayerUpdatePropType.PropHitValue, PlayerUpdatePropType.PropDodgeValue, PlayerUpdatePropType.PropCtValue, PlayerUpdatePropType.PropTenValue };
	int[] battleSent;	//告诉过客户端的战斗属性 (Battle)

	/// <summary>身上的装备变了: 总战力, 然后变了的战斗属性 (MSGS2C_PROPERTIESCHANGED, isShow 1: 客户端飘字, 打开的角色页的战力随之更新)</summary>
	void SendGearChanged()
	{
		SendTotalPower();
		int[] now = Battle(role);
		List<MSGS2C_PROPERTIESCHANGED.S_Proper> changed = new List<MSGS2C_PROPERTIESCHANGED.S_Proper>();
		for (int i = 0; i < now.Length; i++)
			if (battleSent == null || now[i] != battleSent[i])
				changed.Add(new MSGS2C_PROPERTIESCHANGED.S_Proper { type = (int)BattleProps[i], _value = now[i] });
		battleSent = now;
		MSGS2C_PROPERTIESCHANGED m = new MSGS2C_PROPERTIESCHANGED();
		m.nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		m.nTargetID = (int)role.Id;
		m.isShow = 1;
		m.data = changed.ToArray();
		m.num = m.data.Length;
		conn.Send(m);
	}

	const uint DEPOT_CONTAINER = 9;	//仓库的容器号
	const int NOT_ENOUGH_MONEY = 100960;	//语言表: 金钱不足
	const int LEVEL_TOO_LOW = 100121;	//语言表: 等级不足
	const int NOT_ENOUGH_CONTRIBUTION = 160990;	//语言表: 商会贡献不足
	const int BAG_FULL = 110240;	//语言表: 背包已满

	/// <summary>放入仓库: 先叠同类, 余下占空格; 返回放不下的数量</summary>
	int DepotStore(SrvBag b, SrvGoodsDef def, int amount)
	{
		return Put(b.Depot, b.DepotSize, DEPOT_CONTAINER, b, def, amount, g =>
		{
			MSGS2C_DEPOT_ADDGOOD r = new MSGS2C_DEPOT_ADDGOOD();
			r.girdIndex = (uint)g.Pos;
			r.data = GoodsBlob(g);
			r.num = r.data.Length;
			conn.Send(r);
		});
	}

	void DropOrGoHomeMsg(byte type, byte[] body, ref bool handled)
	{
		switch (type)
		{
			case 11:	//MSGC2S_MISC_GOODSDROP: 丢弃背包里的物品
				{
					MSGC2S_MISC_GOODSDROP m = MySerializer.Deserialize<MSGC2S_MISC_GOODSDROP>(body);
					handled = true;
					SrvGoods g = Bag.Find(m.nGoodsID);
					if (g == null)
						break;
					BagTake(g, g.Amount);
					Program.Log("gate", role.Name + " destroys " + g.Def.Name);
					break;
				}
			case 12:	//MSGC2S_MISC_GOHOMECITY: 回城 (出生地图的出生点)
				{
					handled = true;
					SrvRole home = new SrvRole();
					role.MapId = SrvWorld.StartMap;
					role.X = home.X;
					role.Z = home.Z;
					SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
					Program.Log("gate", role.Name + " returns to the home city, map " + role.MapId);
					break;
				}
		}
	}

	/// <summary>穿上背包里的一件装备 (身上那格的先卸回背包), 回 MSGS2C_EQUIP 与总战力; 穿不上为 false</summary>
	bool Wear(SrvGoods g)
	{
		SrvBag b = Bag;
		if (g == null || g.Def.Type != 2 || g.Def.EquipType <= 0 || g.Def.LevelLimit > role.Level || (g.Def.OccLimit != 0 && g.Def.OccLimit != role.Occupation))
			return false;
		int slot = g.Def.EquipType;
		SrvGoods old;
		if (b.Equip.TryGetValue(slot, out old))
		{
			//身上的先卸回背包 (新装备腾出的格)
			b.Equip.Remove(slot);
			MSGS2C_UNEQUIP u = new MSGS2C_UNEQUIP();
			u.nStatus = 1;
			u.nID = (int)old.Id;
			u.nPos = slot;
			u.nBackPackIndex = -1;
			conn.Send(u);
		}
		b.Items.Remove(g);
		b.Equip[slot] = g;
		MSGS2C_EQUIP r = new MSGS2C_EQUIP();
		r.nStatus = (int)EQUIPNEW.EQUIPNEW_NULLWEAR;
		r.nEquipID = (int)g.Id;
		r.nRemoveBackPackPosIndex = g.Pos;
		r.nEquipPosType = slot;
		conn.Send(r);
		if (old != null)
		{
			old.Pos = g.Pos;
			b.Items.Add(old);
			SendAddGoods(old);
		}
		SendGearChanged();
		Program.Log("gate", role.Name + " equips " + g.Def.Name + " at " + slot);
		return true;
	}

	void BackpackMsg(byte type, byte[] body, ref bool handled)
	{
		SrvBag b = Bag;
		switch (type)
		{
			case 1:	//MSGC2S_EQUIP
				handled = true;
				Wear(b.Find((uint)MySerializer.Deserialize<MSGC2S_EQUIP>(body).nGoodID));
				break;
			case 7:	//MSGC2S_OPEN_DEPOT: 仓库的格数与物品
				{
					handled = true;
					SrvBlob data = new SrvBlob().Int(b.DepotSize).Int(b.DepotUnlockPos == b.DepotSize ? b.DepotUnlockAt : 0).Int(b.Depot.Count);
					foreach (SrvGoods g in b.Depot)
						data.Int(g.Pos).Bytes(GoodsBlob(g));
					MSGS2C_OPEN_DEPOT r = (MSGS2C_OPEN_DEPOT)Activator.CreateInstance(typeof(MSGS2C_OPEN_DEPOT), true);
					r.data = data.ToArray();
					r.num = r.data.Length;
					conn.Send(r);
					break;
				}
			case 3:	//MSGC2S_DEPOT_IN: 背包 -> 仓库
				{
					MSGC2S_DEPOT_IN m = MySerializer.Deserialize<MSGC2S_DEPOT_IN>(body);
					handled = true;
					SrvGoods g = b.Find(m.nGoodID);
					if (g == null || m.nNum <= 0)
						break;
					int n = Math.Min(m.nNum, g.Amount);
					int left = PutWithEnhancements(g, b.NextId, () => DepotStore(b, g.Def, n));
					if (n - left > 0)
						BagTake(g, n - left);
					Program.Log("gate", role.Name + " deposits " + (n - left) + " " + g.Def.Name);
					break;
				}
			case 4:	//MSGC2S_DEPOT_OUT: 仓库 -> 背包
				{
					MSGC2S_DEPOT_OUT m = MySerializer.Deserialize<MSGC2S_DEPOT_OUT>(body);
					handled = true;
					SrvGoods g = b.Depot.Find(x => x.Id == m.nGoodID);
					if (g == null || m.bNum <= 0)
						break;
					int n = Math.Min(m.bNum, g.Amount);
					int moved = n - PutWithEnhancements(g, b.NextId, () => BagGive(b, g.Def, n, true));
					if (moved <= 0)
						break;
					g.Amount -= moved;
					if (g.Amount > 0)
						SendAmount(DEPOT_CONTAINER, g);
					else
					{
						b.Depot.Remove(g);
						SendRemove(DEPOT_CONTAINER, g);
					}
					Program.Log("gate", role.Name + " withdraws " + moved + " " + g.Def.Name);
					break;
				}
			case 5:	//MSGC2S_CONTAINER_EXPAND: 背包 (1) 或仓库 (9) 开格
				{
					MSGC2S_CONTAINER_EXPAND m = MySerializer.Deserialize<MSGC2S_CONTAINER_EXPAND>(body);
					handled = true;
					if (m.nType == 1)
						Expand(m, Grids("PacketGrids"), ref b.Size, ref b.UnlockPos, ref b.UnlockAt);
					else if (m.nType == DEPOT_CONTAINER)
						Expand(m, Grids("DepotGrids"), ref b.DepotSize, ref b.DepotUnlockPos, ref b.DepotUnlockAt);
					break;
				}
			case 2:	//MSGC2S_UNEQUIP
				{
					MSGC2S_UNEQUIP m = MySerializer.Deserialize<MSGC2S_UNEQUIP>(body);
					handled = true;
					SrvGoods g;
					int pos = b.FreePos(b.Items, b.Size);
					MSGS2C_UNEQUIP r = new MSGS2C_UNEQUIP();
					r.nID = (int)m.nGoodID;
					r.nPos = (int)m.nPos;
					if (!b.Equip.TryGetValue((int)m.nPos, out g) || g.Id != m.nGoodID || pos < 0)
					{
						r.nStatus = 0;	//背包满或没有此装备
						conn.Send(r);
						break;
					}
					b.Equip.Remove((int)m.nPos);
					g.Pos = pos;
					b.Items.Add(g);
					r.nStatus = 1;
					r.nBackPackIndex = pos;
					conn.Send(r);
					SendGearChanged();
					Program.Log("gate", role.Name + " unequips " + g.Def.Name + " to " + pos);
					break;
				}
		}
	}

	/// <summary>分解: 装备没了, 换回等级 / 10 颗一级红宝石</summary>
	void ReduceGoods(MSGC2S_REDUCE_BEGIN m, ref bool handled)
	{
		handled = true;
		SrvGoods g = Bag.Find((uint)m.nGoodID);
		if (g == null || g.Def.Type != 2 || g.Def.UseType != 1 || g.Def.LevelLimit < 20)
			return;
		BagTake(g, 1);
		BagGive(Bag, GoodsByName("gem_ruby_1"), g.Def.LevelLimit / 10, true);
		Program.Log("gate", role.Name + " breaks down " + g.Def.Name);
	}

	/// <summary>称号升一级: 下一称号所需声望与累计功勋 (客户端的 xml_other_titlelist) 角色都够才升 (功勋本服无处可得, 为 0)</summary>
	void UpgradeTitle(ref bool handled)
	{
		handled = true;
		string file = DataFile("xml_other_titlelist");
		MatchCollection list = Regex.Matches(File.Exists(file) ? File.ReadAllText(file) : "", "<Title\\b([^>]*)");
		int cur = role.Title;
		if (cur >= list.Count || IntAttr(list[cur].Groups[1].Value, "Prestige") > role.Prestige || IntAttr(list[cur].Groups[1].Value, "totalExploit") > 0)
			return;
		role.Title = cur + 1;
		MSGS2C_TITLE_UPGRADE r = new MSGS2C_TITLE_UPGRADE();
		r.msgtype = (byte)EMTITLE.EMTITLE_TITLEUPGRADE;	//客户端 OnTitle 按 EMTITLE 分
		r.nPlayerID = (int)role.Id;
		r.nTitle = (uint)(cur + 1);
		conn.Send(r);
		Program.Log("gate", role.Name + " rises to title " + (cur + 1));
	}

	public const int TRANSPORT_GEMS = 5;	//元宝传送的价格

	void MapTransport(MSGC2S_VIP_TRANSPROT m, ref bool handled)
	{
		if (m.usetype != 1)
			return;	//VIP 次数传送: VIP 由 RechargeAndRewards.cs 的服务处理
		handled = true;
		int level = MapEnterLevel(m.nMapId);
		if (level < 0 || m.nMapId == role.MapId || level > role.Level)
			return;
		if (role.Gem < TRANSPORT_GEMS)
		{
			Notify(NOT_ENOUGH_GEM);	//元宝不足
			return;
		}
		role.Gem -= TRANSPORT_GEMS;
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		role.MapId = m.nMapId;
		SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
		Program.Log("gate", role.Name + " teleports to map " + role.MapId + " for " + TRANSPORT_GEMS + " gems");
	}

	/// <summary>地图的进入等级 (xml_other_mapconfig), 表里没有此图为 -1</summary>
	int MapEnterLevel(int mapId)
	{
		string file = DataFile("xml_other_mapconfig");
		Match map = Regex.Match(File.Exists(file) ? File.ReadAllText(file) : "", "MAPID=\"" + mapId + "\"[^>]*MapEnterLevel=\"(\\d+)\"");
		return map.Success ? int.Parse(map.Groups[1].Value) : -1;
	}

	const float TRANSMIT_REACH = 1.5f;	//离传送点这么近算走到
	static string transmitTable;	//xml_other_maptransmitinfo: 每步都查, 读一次
	const int MAP_LEVEL_TOO_LOW = 100208;	//语言表: 等级不足 (客户端世界地图的传送用的同一提示, UIMap.ShowTransmit)

	/// <summary>D7: 从 (fromX, fromZ) 走进本图的传送点 (xml_other_maptransmitinfo, camp 0 或本阵营) 就进下一张图, 站在其通回本图的
	/// 传送点往图中心一步 (出了它的范围, 回去的路马上能走), 进图消息同传送; 进入等级不够则提示等级不足</summary>
	void Transmit(float fromX, float fromZ)
	{
		string table = transmitTable ?? (transmitTable = File.ReadAllText(DataFile("xml_other_maptransmitinfo")));
		foreach (Match item in TransmitItems(table, role.MapId))
		{
			float ex = IntAttr(item.Value, "posx"), ez = IntAttr(item.Value, "posz");
			int next = IntAttr(item.Value, "nextid"), camp = IntAttr(item.Value, "camp"), from = role.MapId;
			if ((camp != 0 && camp != role.Country) || !InReach(role.X, role.Z, ex, ez) || InReach(fromX, fromZ, ex, ez))
				continue;
			int level = MapEnterLevel(next);
			if (level < 0)
				continue;
			if (level > role.Level)
			{
				Notify(MAP_LEVEL_TOO_LOW);
				return;
			}
			walk = null;
			role.MapId = next;
			foreach (Match back in TransmitItems(table, next))
				if (IntAttr(back.Value, "nextid") == from)
				{
					role.X = IntAttr(back.Value, "posx");
					role.Z = IntAttr(back.Value, "posz");
					role.X += Math.Sign(SrvMaps.Size(next) / 2 - role.X) * 2 * TRANSMIT_REACH;
					role.Z += Math.Sign(SrvMaps.Size(next) / 2 - role.Z) * 2 * TRANSMIT_REACH;
				}
			SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
			Program.Log("gate", role.Name + " walks from map " + from + " into map " + next);
			return;
		}
	}

	static MatchCollection TransmitItems(string table, int map)
	{
		return Regex.Matches(Regex.Match(table, "<Map id=\"" + map + "\">(.*?)</Map>", RegexOptions.Singleline).Groups[1].Value, "<Item\\b[^>]*");
	}

	static bool InReach(float x, float z, float ex, float ez)
	{
		return (x - ex) * (x - ex) + (z - ez) * (z - ez) <= TRANSMIT_REACH * TRANSMIT_REACH;
	}

	partial void CharacterAndBag(byte package, byte[] body, ref bool handled)
	{
		//进图后第一条逻辑消息时下发背包 (主角数据里的背包是空的)
		if (bagSentFor != role.Id)
		{
			bagSentFor = role.Id;
			battleSent = Battle(role);	//进图的主角数据里的
			foreach (SrvGoods g in Bag.Items)
				SendAddGoods(g);
			//身上的装备 (主角数据里也是空的): 先入包再穿上
			foreach (KeyValuePair<int, SrvGoods> e in Bag.Equip)
			{
				SendAddGoods(e.Value);
				MSGS2C_EQUIP r = new MSGS2C_EQUIP();
				r.nStatus = (int)EQUIPNEW.EQUIPNEW_NULLWEAR;
				r.nEquipID = (int)e.Value.Id;
				r.nRemoveBackPackPosIndex = e.Value.Pos;
				r.nEquipPosType = e.Key;
				conn.Send(r);
			}
		}
		if (handled || body.Length < 15)
			return;
		if (package == CMD.MSG_C2LOGIC_BASEMSG && body[14] == (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT)
		{
			AskCamp();	//进图完成: 不占此消息 (时间同步照常)
			RiftCountdown();
		}
		else if (package == (byte)stMessageGameServerToClient.MOVE_SCRIPT && body[14] == 1)	//MSGC2S_SCRIPT_MSGBOX
			handled = CharacterScriptAnswer(MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body));
		else if (package == CMD.MSG_C2LOGIC_BASEMSG)
			GoodsBaseMsg(body[14], body, ref handled);
		else if (package == (byte)stMessageGameServerToClient.MOVE_BACKPACK)
			BackpackMsg(body[14], body, ref handled);
		else if (package == 64)	//MSGC2S_TARGET_INFO
			TargetInfoMsg(body[14], body, ref handled);
		else if (package == 77)	//MSGC2S_MISC
			DropOrGoHomeMsg(body[14], body, ref handled);
		else if (package == 14 && body[14] == 2)	//MSGC2S_REDUCE_BEGIN: 分解 20 级以上的装备
			ReduceGoods(MySerializer.Deserialize<MSGC2S_REDUCE_BEGIN>(body), ref handled);
		else if (package == 66 && body[14] == 1)	//MSGC2S_UPGRADETITLE
			UpgradeTitle(ref handled);
		else if (package == 46 && body[14] == 6)	//MSGC2S_VIP_TRANSPROT: 世界地图传送 (usetype 1 花元宝)
			MapTransport(MySerializer.Deserialize<MSGC2S_VIP_TRANSPROT>(body), ref handled);
	}

	// D10: 没有阵营的角色到 CAMP_LEVEL 级后进图, 服务器请其选阵营 (推荐本区人少的魏 1 / 蜀 2); 选定即入该阵营,
	// 第三个选择 (3) 由服务器分到人少的那个
	const int CAMP_SCRIPT = 9101, CAMP_LEVEL = 20;

	void AskCamp()
	{
		if (role.Country != 0 || role.Level < CAMP_LEVEL)
			return;
		SendMsgBox(CAMP_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_CHOICE, 0, 0, new int[] { FewerCamp(), 0, 0, 0, 0 }, string.Empty);
	}

	// 本区角色较少的阵营 (1 或 2)
	int FewerCamp()
	{
		int[] n = new int[256];
		foreach (SrvAccount a in SrvWorld.Accounts.Values)
			foreach (SrvRole r in a.RolesIn(ticket.Zone.zoneid))
				n[r.Country]++;
		return n[1] <= n[2] ? 1 : 2;
	}

	/// <summary>脚本对话框的回答 (本文件的脚本号), 其他的留给别的文件</summary>
	bool CharacterScriptAnswer(MSGC2S_SCRIPT_MSGBOX m)
	{
		if (m.nScriptID == OPENING_SCRIPT)
		{
			Program.Log("gate", role.Name + " plays the opening cut-scene");
			return true;
		}
		if (m.nScriptID == RIFT_SCRIPT)
		{
			if (m.nReturn == 1)
				EnterRift();
			return true;
		}
		if (m.nScriptID != CAMP_SCRIPT)
			return false;
		if (role.Country != 0 || m.nReturn < 1 || m.nReturn > 3)
			return true;
		role.Country = (byte)(m.nReturn == 3 ? FewerCamp() : m.nReturn);
		MSGS2C_SCRIPT_CHANGE_CAMP c = new MSGS2C_SCRIPT_CHANGE_CAMP();
		c.nTragType = (int)AroundRoleType.PLAYER;
		c.nTragetID = (int)role.Id;
		c.nCampValue = role.Country;
		conn.Send(c);
		Program.Log("gate", role.Name + " joins camp " + role.Country);
		return true;
	}

	// C18: 时空之匙 (33/41 级) 开时空裂隙 (地图 600): 先问 (脚本对话框 OK, C21), 确定后用掉一把钥匙进去;
	// 裂隙开 RIFT_TIME 秒, 进图后下方倒计时 (C20), 时间到送回原处
	const string RIFT_KEY = "时空之匙";
	const int RIFT_SCRIPT = 9102, RIFT_MAP = 600, RIFT_TIME = 600;
	static readonly Dictionary<uint, SrvRift> rifts = new Dictionary<uint, SrvRift>();	//角色 -> 问过的钥匙, 进去后: 回去的地图与位置, 关闭时刻
	Timer riftTimer;

	void AskRift(SrvGoods key)
	{
		if (role.MapId == RIFT_MAP)
			return;
		rifts[role.Id] = new SrvRift { Key = key.Id };
		SendMsgBox(RIFT_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_OK, 155085, 0, null, string.Empty);
	}

	void EnterRift()
	{
		SrvRift r;
		SrvGoods key = rifts.TryGetValue(role.Id, out r) && r.End == 0 ? Bag.Find(r.Key) : null;
		if (key == null || role.MapId == RIFT_MAP)
			return;
		BagTake(key, 1);
		r.Map = role.MapId;
		r.X = role.X;
		r.Z = role.Z;
		r.End = NowSec() + RIFT_TIME;
		role.MapId = RIFT_MAP;
		SendRgnEnter(RIFT_MAP, role.X, role.Z, 0, 0);
		Program.Log("gate", role.Name + " opens the time-space rift with " + key.Def.Name);
		if (riftTimer != null)
			riftTimer.Dispose();
		SrvRole who = role;
		riftTimer = new Timer(_ => { lock (SrvWorld.Lock) { if (!conn.Closed && role == who) LeaveRift(); } }, null, RIFT_TIME * 1000, Timeout.Infinite);
	}

	void LeaveRift()
	{
		SrvRift r;
		if (role.MapId != RIFT_MAP || !rifts.TryGetValue(role.Id, out r) || r.End == 0)
			return;
		role.MapId = r.Map;
		role.X = r.X;
		role.Z = r.Z;
		SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
		Program.Log("gate", role.Name + "'s time-space rift closes");
	}

	void RiftCountdown()
	{
		SrvRift r;
		if (role.MapId != RIFT_MAP || !rifts.TryGetValue(role.Id, out r) || r.End == 0)
			return;
		if (r.End <= NowSec())
		{
			LeaveRift();	//已关闭 (此间重新登录过)
			return;
		}
		MSGS2C_SHOWREGIONRECOUNTDIALOG c = new MSGS2C_SHOWREGIONRECOUNTDIALOG();
		c.mapid = c.regionid = RIFT_MAP;
		c.internalid = (uint)EREGIONCOUNTDIALOGTYPE.ERCDTYPE_COMMON;
		c.timeleft = r.End - NowSec();
		c.stringid = 155086;
		c.data = new byte[4];
		c.num = c.data.Length;
		conn.Send(c);
	}

	/// <summary>主角数据里的技能 (Player.SetSkillInfo): 重新登录的客户端只从这里知道已掌握的技能 (技能由 EquipmentAndSkills.cs 授予)</summary>
	public static byte[] SkillData(SrvRole r)
	{
		SrvRoleSkillsAndGear s;
		SrvBlob b = new SrvBlob();
		if (!skillsAndGearState.TryGetValue(r.Id, out s))
			return b.Int(0).ToArray();
		b.Int(s.Skills.Count);
		foreach (KeyValuePair<int, int> k in s.Skills)
			b.Int(k.Key).Int(k.Value).Int(SkillTable[k.Key].Levels[k.Value - 1][3]).ULong(0);
		return b.ToArray();
	}

	// C1: 开场剧情 (GM movie): 剧情 VIEW 与 FIRST 脚本框; 客户端即回 FIRST 框, 跳过剧情后再报场景载入完成
	const int OPENING_SCRIPT = 9103;

	string PlayOpening()
	{
		MSGS2C_PLAYVIEW v = (MSGS2C_PLAYVIEW)Activator.CreateInstance(typeof(MSGS2C_PLAYVIEW), true);
		v.id = role.Id;
		v.nScriptID = OPENING_SCRIPT;
		conn.Send(v);
		SendMsgBox(OPENING_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_FIRST, 0, 0, null, string.Empty);
		return "opening cut-scene";
	}
}
