// Stand-in for the game's servers: the answers that end a PvE fight: O4 dungeon result and loot cards,
// O9 gods cemetery floors and buff, O11 world-boss rank and reward.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>角色在副本里的一趟: 出来时回到的地方, 开始时间, 通关后的奖励牌</summary>
public class SrvDungeonRun
{
	public SrvRoom Room;
	public int ReturnMap;
	public float ReturnX, ReturnZ;
	public uint Start;
	public bool Cleared;
	public int Picks;				//还能翻的牌数
	public int[][] Cards;			//每张牌: 物品, 数量, 已翻 (1)
}

public partial class SrvGate
{
	const int ROOM_CARDS = 6;
	static readonly Dictionary<uint, SrvDungeonRun> s_runs = new Dictionary<uint, SrvDungeonRun>();

	// PvpAndPve 之后: 杀怪后看副本是否通关, 翻牌/查看全部奖励
	void FightRewards(byte package, byte[] body, ref bool handled)
	{
		switch (package)
		{
			case (byte)stMessageGameServerToClient.MOVE_SKILL:
				if (body.Length >= 15 && body[14] == 1)	//MSGC2S_USESKILL: WorldAndCombat.cs 已算过伤害
				{
					DungeonCheck();
					BossCheck();
					GodsCheck();
				}
				break;
			case (byte)stMessageGameServerToClient.MOVE_SCRIPT:
				if (!handled && body.Length > 14 && body[14] == 1)	//MSGC2S_SCRIPT_MSGBOX
					handled = GodsAnswer(MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body));
				break;
			case 77:	//MSGC2S_MISC
				if (!handled && body.Length > 14 && body[14] == 4)	//MSGC2S_MISC_GODCENETERYBUFFBUY
					handled = GodsBuff();
				else if (!handled && body.Length > 14 && body[14] == 8)	//MSGC2S_MISC_LEADERWARREGIONRANK
					handled = BossRank();
				else if (!handled && body.Length > 14 && body[14] == 7)	//MSGC2S_MISC_LEADERWARREGIONREWARD
					handled = BossReward();
				break;
			case (byte)stMessageGameServerToClient.RGNC2S_ROOMEVENT:
				handled = RoomCards(body);
				break;
		}
	}

	// 进副本 (EnterRoom): 角色到副本的地图, 副本里的怪都活着
	void DungeonStart(SrvRoom r)
	{
		SrvDungeonRun run = new SrvDungeonRun();
		run.Room = r;
		run.ReturnMap = role.MapId;
		run.ReturnX = role.X;
		run.ReturnZ = role.Z;
		run.Start = NowSec();
		s_runs[role.Id] = run;
		role.MapId = r.Map;
		role.X = role.Z = 5f;
		Dictionary<uint, uint> hps;
		if (monsterHp.TryGetValue(role, out hps))
			foreach (SrvShape s in SrvMaps.Shapes(r.Map))
				hps.Remove(s.Id);
	}

	// 离开副本 (WorldAndCombat.cs OutOfRooms): 没通关的, 角色记回进副本前的地方
	void DungeonLeft(SrvDungeonRun run)
	{
		s_runs.Remove(role.Id);
		if (run.Cleared)
			return;
		role.MapId = run.ReturnMap;
		role.X = run.ReturnX;
		role.Z = run.ReturnZ;
	}

	// 副本的怪全倒下: 通关动画, 星级 (用时越短越高) 与可翻的牌; 角色的位置记回副本外 (离开时回去)
	void DungeonCheck()
	{
		SrvDungeonRun run;
		Dictionary<uint, uint> hps;
		if (!s_runs.TryGetValue(role.Id, out run) || run.Cleared || role.MapId != run.Room.Map || !monsterHp.TryGetValue(role, out hps))
			return;
		List<SrvShape> foes = SrvMaps.Shapes(run.Room.Map).FindAll(s => s.MonsterType == 0);
		uint hp;
		if (foes.Count == 0 || foes.Exists(s => !hps.TryGetValue(s.Id, out hp) || hp > 0))
			return;
		run.Cleared = true;
		role.MapId = run.ReturnMap;
		role.X = run.ReturnX;
		role.Z = run.ReturnZ;
		uint used = NowSec() - run.Start;
		run.Picks = 1;
		run.Cards = new int[ROOM_CARDS][];
		for (int i = 0; i < ROOM_CARDS; i++)	//每张牌: 副本表里的一样掉落物品与数量
		{
			int[] g = run.Room.Goods.Count == 0 ? new int[] { 0, 0 } : run.Room.Goods[s_draw.Next(run.Room.Goods.Count)];
			run.Cards[i] = new int[] { g[0], g[1], 0 };
		}
		Program.Log("gate", role.Name + " clears dungeon " + run.Room.Id + " in " + used + "s");

		MSGS2C_SCRIPT_ROOMRESULT end = NewMsg<MSGS2C_SCRIPT_ROOMRESULT>();
		end.nResult = 1;
		conn.Send(end);
		MSGS2C_ROOMSTATISINFO info = new MSGS2C_ROOMSTATISINFO();
		info.nCanSelectCount = run.Picks;
		info.showTime = (int)Math.Max(0, ROOM_LIFETIME - (int)used);
		info.nStarLevel = used <= ROOM_LIFETIME / 6 ? 3 : used <= ROOM_LIFETIME / 2 ? 2 : 1;
		info.cost = new MoneyCost[6];
		for (int i = 0; i < info.cost.Length; i++)
			info.cost[i] = new MoneyCost();
		info.paygoods = new PayGoods[0];
		conn.Send(info);
	}

	// 奖励牌: 1 翻一张 (入包), 2 看全部牌
	bool RoomCards(byte[] body)
	{
		SrvDungeonRun run;
		if (body.Length < 15 || !s_runs.TryGetValue(role.Id, out run) || !run.Cleared)
			return true;
		if (body[14] == 1)
		{
			int pos = MySerializer.Deserialize<MSGC2S_ROOMSTATISSELECT>(body).nPos;
			if (run.Picks <= 0 || pos < 0 || pos >= ROOM_CARDS || run.Cards[pos][2] != 0)
				return true;
			SrvGoodsDef def;
			GoodsTable.TryGetValue(run.Cards[pos][0], out def);
			if (def != null && BagGive(Bag, def, run.Cards[pos][1], true) > 0)
			{
				Notify(BAG_FULL);	//背包已满
				return true;
			}
			run.Picks--;
			run.Cards[pos][2] = 1;
			MSGS2C_ROOMSTATISSELECT m = new MSGS2C_ROOMSTATISSELECT();
			m.reward = CardReward(run, pos);
			conn.Send(m);
		}
		else if (body[14] == 2)
		{
			MSGS2C_ROOMSTATISS_ALLGOODS m = NewMsg<MSGS2C_ROOMSTATISS_ALLGOODS>();
			m.rewards = new DuplicateReward[ROOM_CARDS];
			for (int i = 0; i < ROOM_CARDS; i++)
				m.rewards[i] = CardReward(run, i);
			m.num = m.rewards.Length;
			conn.Send(m);
		}
		return true;
	}

	static DuplicateReward CardReward(SrvDungeonRun run, int pos)
	{
		DuplicateReward r = new DuplicateReward();
		r.nPos = pos;
		r.strGoodsName = GoodsText(run.Cards[pos][0]);
		r.nNumber = run.Cards[pos][1];
		return r;
	}

	/// <summary>物品在语言表里的名字 (物品表的 TextName__)</summary>
	static string GoodsText(int index)
	{
		XElement goods = SrvRoom.Table("xml_goods_goods"), lang = SrvRoom.Table("xml_language_language");
		string text = null;
		foreach (XElement g in goods.Descendants("GoodAttr"))
			if (SrvRoom.Int(g, "Index") == index)
				text = (string)g.Attribute("TextName__");
		foreach (XElement t in lang.Elements("tip"))
			if ((string)t.Attribute("id") == text)
				return (string)t.Attribute("str");
		return index.ToString();
	}
}

// O10/O11 世界BOSS 的输出与奖励: 出手时记下角色的输出, BOSS 倒下时可领奖 (脚本变量 leaderwar_reward); 领奖按钮要排名与奖励, 领取入包
public partial class SrvGate
{
	static readonly Dictionary<SrvRole, uint> s_bossHurt = new Dictionary<SrvRole, uint>();

	static List<SrvShape> Bosses()
	{
		return SrvMaps.Shapes(WORLD_BOSS_MAP).FindAll(s => s.MonsterType == 0);
	}

	// O10: 出手后记下角色的输出, 战场上的人都看到输出榜 (MSGS2C_UPDATELEADERWARREGION); BOSS 倒下则他这场结束, 回排名 (BossRank)
	void BossCheck()
	{
		Dictionary<uint, uint> hps;
		uint hp, hurt = 0, was;
		if (role.MapId != WORLD_BOSS_MAP || !monsterHp.TryGetValue(role, out hps) || Bosses().Count == 0)
			return;
		foreach (SrvShape s in Bosses())
			hurt += hps.TryGetValue(s.Id, out hp) ? s.MaxHp - hp : 0;	//这里 BOSS 的血量按角色各算: 打掉的全是他的
		if (hurt == 0 || s_bossHurt.TryGetValue(role, out was) && was == hurt)
			return;
		s_bossHurt[role] = hurt;
		foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
			if (g.role != null && s_bossPlayers.ContainsKey(g.role.Id))
				g.BossHurtUpdate();
		if (Bosses().Exists(s => !hps.TryGetValue(s.Id, out hp) || hp > 0))
			return;
		Program.Log("gate", role.Name + " fells the world boss, damage " + hurt);
		SetVar("leaderwar_reward", 1);
		BossRank();
	}

	void BossHurtUpdate()
	{
		uint hurt;
		MSGS2C_UPDATELEADERWARREGION m = new MSGS2C_UPDATELEADERWARREGION();
		foreach (SrvShape s in Bosses())
			m.leader_total_hp_value += s.MaxHp;
		m.self_damageoutput_value = s_bossHurt.TryGetValue(role, out hurt) ? hurt : 0;
		m.hurtInfo = BossRanks().ConvertAll(kv => new BossWarHurtUpdateInfo { uid = kv.Key.Id, damageoutput_value = kv.Value }).ToArray();
		m.num = m.hurtInfo.Length;
		conn.Send(m);
	}

	// 名次 (输出高者在前) 从 1 起, 不在榜上为 0
	int BossPlace(List<KeyValuePair<SrvRole, uint>> ranks)
	{
		return ranks.FindIndex(kv => kv.Key == role) + 1;
	}

	// 输出榜: 本区在线的角色 (下线的不再上榜)
	List<KeyValuePair<SrvRole, uint>> BossRanks()
	{
		List<KeyValuePair<SrvRole, uint>> l = new List<KeyValuePair<SrvRole, uint>>(s_bossHurt);
		List<SrvGate> online = OnlineIn(ticket.Zone.zoneid);
		l.RemoveAll(kv => !online.Exists(g => g.role == kv.Key));
		l.Sort((a, b) => b.Value.CompareTo(a.Value));
		return l;
	}

	// 奖励: 第 n 名 小红药/小蓝药 各 (6 - n) 个, 五名之后各 1 个
	static uint[] BossRewardIds = { 10001, 10002, 0, 0, 0 };

	static uint BossRewardCount(int place, int i)
	{
		return BossRewardIds[i] == 0 ? 0u : (uint)Math.Max(1, 6 - place);
	}

	bool BossRank()
	{
		List<KeyValuePair<SrvRole, uint>> ranks = BossRanks();
		int place = BossPlace(ranks);
		uint total = 0, hurt;
		foreach (SrvShape s in Bosses())
			total += s.MaxHp;
		MSGS2C_RANKLEADERWARREGION m = new MSGS2C_RANKLEADERWARREGION();
		m.leader_total_hp_value = Math.Max(1, total);
		m.self_damageoutput_value = s_bossHurt.TryGetValue(role, out hurt) ? hurt : 0;
		m.reward_ids = new uint[5];
		m.reward_counts = new uint[5];
		for (int i = 0; i < 5 && place > 0; i++)
		{
			m.reward_ids[i] = BossRewardIds[i];
			m.reward_counts[i] = BossRewardCount(place, i);
		}
		List<BossWarHurtResultInfo> rows = new List<BossWarHurtResultInfo>();
		for (int i = 0; i < ranks.Count && i < 5; i++)
		{
			BossWarHurtResultInfo r = new BossWarHurtResultInfo();
			r.szName = ranks[i].Key.Name;
			r.damageoutput_value = ranks[i].Value;
			rows.Add(r);
		}
		m.hurtInfo = rows.ToArray();
		m.num = m.hurtInfo.Length;
		conn.Send(m);
		return true;
	}

	bool BossReward()
	{
		MSGS2C_MISCLEADERWARREGIONREWARD m = new MSGS2C_MISCLEADERWARREGIONREWARD();
		int place = BossPlace(BossRanks());
		if (Var("leaderwar_reward") == 0 || place == 0)
		{
			conn.Send(m);	//nRet 0: 没有可领的奖励
			return true;
		}
		for (int i = 0; i < 5; i++)
		{
			SrvGoodsDef def;
			if (GoodsTable.TryGetValue((int)BossRewardIds[i], out def))
				BagGive(Bag, def, (int)BossRewardCount(place, i), true);
		}
		SetVar("leaderwar_reward", 0);
		m.nRet = 1;	//客户端以 1 为领取成功
		conn.Send(m);
		return true;
	}
}

/// <summary>角色在神墓里的这一趟</summary>
public class SrvGodsRun
{
	public int Dead;		//进本层时已倒下的怪数
	public int Pending;		//已过、等领奖的层 (0 无)
	public bool Last;		//那是最后一层
	public float X, Z;		//每层的入口: 开始这一趟的地方
	public uint Since;		//上次记入今日神墓时间 (GodsCemetery_Daily_Time) 的时刻
}

// O9 神墓里: 每层打倒一个怪即过层, 弹出本层奖励 (脚本 GODS_REWARD, 限时领取); 领了进下一层 (怪重生); 表里最后一层
// 过了弹出结束 (GODS_END), 领了这一趟结束. 天神 BUFF 每级花 (级+1)^2*10 元宝, 最高 10 级
public partial class SrvGate
{
	const int GODS_SCRIPT = 9121, GODS_REWARD_TIME = 10, GODS_BUFF_MAX = 10;
	static readonly Dictionary<uint, SrvGodsRun> s_godsRun = new Dictionary<uint, SrvGodsRun>();

	int DeadCount()
	{
		Dictionary<uint, uint> hps;
		int n = 0;
		if (monsterHp.TryGetValue(role, out hps))
			foreach (uint hp in hps.Values)
				if (hp == 0)
					n++;
		return n;
	}

	/// <summary>神墓表里第 floor 层的奖励, 没有这层为 null</summary>
	static XElement GodsFloor(int floor)
	{
		foreach (XElement r in SrvRoom.Table("xml_other_GodsCemtery").Element("GodsCemtery").Elements("Reward"))
			if (SrvRoom.Int(r, "Schedule") == floor)
				return r;
		return null;
	}

	// GodsBegin 开始了一趟
	void GodsRunStart()
	{
		SrvGodsRun run = new SrvGodsRun();
		run.Dead = DeadCount();
		run.X = role.X;
		run.Z = role.Z;
		run.Since = NowSec();
		s_godsRun[role.Id] = run;
	}

	void GodsCheck()
	{
		SrvGodsRun run;
		if (!s_godsRun.TryGetValue(role.Id, out run) || run.Pending != 0 || DeadCount() <= run.Dead)
			return;
		run.Pending = Math.Max(1, Var("GodsCemetery_Schedule") / 100);
		run.Last = GodsFloor(run.Pending + 1) == null;
		SetVar("GodsCemetery_Daily_Time", Var("GodsCemetery_Daily_Time") + (int)(NowSec() - run.Since));	//今日在神墓的秒数 (结束窗口读)
		run.Since = NowSec();
		SendMsgBox(GODS_SCRIPT, run.Last ? SCRIPT_SHOW_TYPE.MSG_TYPE_GODS_END : SCRIPT_SHOW_TYPE.MSG_TYPE_GODS_REWARD, 0, GODS_REWARD_TIME, null, string.Empty);
		Program.Log("gate", role.Name + " clears floor " + run.Pending + " of the gods cemetery");
	}

	// 领过层的奖励 (经验, 历练, 物品); 不是最后一层则进下一层: 层数面板刷新, 回到入口, 本图倒下的怪重生
	bool GodsAnswer(MSGC2S_SCRIPT_MSGBOX m)
	{
		SrvGodsRun run;
		if (m.nScriptID != GODS_SCRIPT)
			return false;
		if (!s_godsRun.TryGetValue(role.Id, out run) || run.Pending == 0)
			return true;	//奖励窗口关上时也会回一次
		XElement floor = GodsFloor(run.Pending);
		if (floor != null)
		{
			AddExp(SrvRoom.Int(floor, "Exp"));
			role.LifeExp += SrvRoom.Int(floor, "Lilian");
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_LILIAN, role.LifeExp);
			foreach (XElement g in floor.Elements("Goods"))
			{
				SrvGoodsDef def;
				if (GoodsTable.TryGetValue(SrvRoom.Int(g, "ID"), out def))
					BagGive(Bag, def, SrvRoom.Int(g, "Count"), true);
			}
		}
		if (run.Last)
		{
			s_godsRun.Remove(role.Id);
			Program.Log("gate", role.Name + " ends the gods cemetery run on floor " + run.Pending);
			return true;
		}
		SetVar("GodsCemetery_Schedule", (run.Pending + 1) * 100);
		SendGodsFloor();
		MSGS2C_SETPOS at = new MSGS2C_SETPOS();	//到下一层的入口
		at.nTargType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		at.nTargetID = (int)role.Id;
		at.nPosX = role.X = run.X;
		at.nPosZ = role.Z = run.Z;
		conn.Send(at);
		Dictionary<uint, uint> hps;
		if (monsterHp.TryGetValue(role, out hps))
			foreach (SrvShape s in SrvMaps.Shapes(role.MapId))
				hps.Remove(s.Id);
		SendAround();
		run.Dead = DeadCount();
		run.Pending = 0;
		MSGS2C_MISCGODCENETERYREWARD r = new MSGS2C_MISCGODCENETERYREWARD();
		r.nRet = 1;	//客户端以 1 为成功 (关掉奖励窗口)
		conn.Send(r);
		return true;
	}

	bool GodsBuff()
	{
		int level = Var("godcemetery_buff_level"), gem = (level + 1) * (level + 1) * 10;
		if (!s_godsRun.ContainsKey(role.Id) || level >= GODS_BUFF_MAX)
			return true;
		if (!ExpressPay(gem))
			return true;
		SetVar("godcemetery_buff_level", level + 1);
		MSGS2C_MISCGODCENETERYBUFFBUY r = new MSGS2C_MISCGODCENETERYBUFFBUY();
		r.nRet = 1;
		conn.Send(r);
		return true;
	}
}
