// Stand-in for the game's servers: more answers for PvE (events, escort, economy): buried treasure, meditation, demon invasion, robbing envoys.
using System;
using System.Collections.Generic;

/// <summary>角色正在挖的一张藏宝图: 宝藏所在, 挖开后的六张牌</summary>
public class SrvTreasure
{
	public ulong CreateId;
	public int Map;
	public float X, Z;
	public int[][] Cards;		//物品编号, 个数; 挖开后才有
	public readonly List<int> Opened = new List<int>();
}

public partial class SrvGate
{
	public const string TREASURE_MAP = "藏宝图";
	const float TREASURE_AWAY = 10f, TREASURE_NEAR = 5f;
	// 牌面: 物品名与个数; 第几次翻牌的花费 (宝石)
	static readonly object[] TreasureCards = { "hp_potion_small", 3, "mp_potion_small", 3, "gem_ruby_1", 1, "wing_stone", 2, "pet_stone", 2, "打孔锥", 1 };
	static readonly uint[] TreasurePickGem = { 0, 10, 20 };
	static readonly Dictionary<uint, SrvTreasure> s_treasure = new Dictionary<uint, SrvTreasure>();

	// 分给本文件的消息 (由 PvpAndPve 转来)
	void TreasureMeditationDemonsAndRobbery(byte package, byte[] body, ref bool handled)
	{
		SitActed(package);
		if (body.Length < 15)
			return;
		if (package == CMD.MSG_C2LOGIC_BASEMSG && body[14] == (byte)stMessageGameServerToClient.REQ_USEGOOD)
		{
			SrvGoods g = Bag.Find((uint)MySerializer.Deserialize<MSGC2S_USEGOOD>(body).nGoodID);
			if (g != null && g.Def.Name == TREASURE_MAP)
			{
				UseTreasureMap(g);
				handled = true;
			}
		}
		else if (package == 71 && body[14] == 1)	//MSGC2S_TREASURE_SELECT_REWARD
		{
			TreasurePick(MySerializer.Deserialize<MSGC2S_TREASURE_SELECT_REWARD>(body).nPos);
			handled = true;
		}
		else if (package == 67 && body[14] == 6)	//MSGC2S_MATCHROOM_JOIN (QuestsAndSocial.cs 入队后)
			DemonMatchWait(MySerializer.Deserialize<MSGC2S_MATCHROOM_JOIN>(body).matchindex);
		else if (package == 67 && body[14] == 3)	//MSGC2S_MATCHROOM_ENTER_ACK
			handled = DemonEnter(MySerializer.Deserialize<MSGC2S_MATCHROOM_ENTER_ACK>(body)) || handled;
		else if (package == CMD.MSG_C2LOGIC_BASEMSG && body[14] == (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT)
			DemonChapter();
		else if (package == (byte)stMessageGameServerToClient.MOVE_SCRIPT && body[14] == 1
			&& MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body).nScriptID == DEMON_SCRIPT)
		{
			DemonAnswer(MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body).nReturn);
			handled = true;
		}
		else if (package == 65 && body[14] == 12)	//MSGC2S_EXPRESS_GETPLAYERINFO
		{
			RobTarget(MySerializer.Deserialize<MSGC2S_EXPRESS_GETPLAYERINFO>(body).nPlayerID);
			handled = true;
		}
		else if (package == 65 && body[14] == 9)	//MSGC2S_EXPRESS_ROBBERY
		{
			Rob(MySerializer.Deserialize<MSGC2S_EXPRESS_ROBBERY>(body).nTargetPlayerID);
			handled = true;
		}
		else if (package == 65 && body[14] == 11)	//MSGC2S_EXPRESS_WAR_END
		{
			RobEnd();
			handled = true;
		}
		else if (package == 77 && body[14] == 5)	//MSGC2S_MISC_DOTABUFFBUY
		{
			DemonBuff();
			handled = true;
		}
		else if (package == 72 && body[14] == 1)	//MSGC2S_SITDOWN_GET_REWARD
		{
			SitReward();
			handled = true;
		}
	}

	// O12 藏宝图: 用图时宝藏定在离角色 10 步处, 角色自动走去 (底栏的藏宝按钮可再走); 到了再用, 挖开得六张牌, 扣掉图
	void UseTreasureMap(SrvGoods g)
	{
		SrvTreasure t;
		if (!s_treasure.TryGetValue(role.Id, out t) || t.CreateId != g.Id || t.Cards != null)
		{
			s_treasure[role.Id] = t = new SrvTreasure();
			t.CreateId = g.Id;
			t.Map = role.MapId;
			float size = SrvMaps.Size(role.MapId);
			t.X = role.X;
			t.Z = role.Z + TREASURE_AWAY <= size ? role.Z + TREASURE_AWAY : role.Z - TREASURE_AWAY;
		}
		if (t.Map != role.MapId || Math.Abs(role.X - t.X) > TREASURE_NEAR || Math.Abs(role.Z - t.Z) > TREASURE_NEAR)
		{
			MSGS2C_TREASURE_MOVE_STATE s = new MSGS2C_TREASURE_MOVE_STATE();
			s.goodscreateid = t.CreateId;
			conn.Send(s);
			MSGS2C_TREASURE_MOVE m = new MSGS2C_TREASURE_MOVE();
			m.nDestMapID = t.Map;
			m.nDestX = (int)t.X;
			m.nDestZ = (int)t.Z;
			m.goodscreateid = t.CreateId;
			conn.Send(m);
			return;
		}
		BagTake(g, 1);
		List<int[]> cards = new List<int[]>();
		for (int i = 0; i < TreasureCards.Length; i += 2)
			cards.Add(new int[] { GoodsByName((string)TreasureCards[i]).Index, (int)TreasureCards[i + 1] });
		t.Cards = new int[cards.Count][];
		for (int i = 0; i < t.Cards.Length; i++)	//牌洗过: 翻开哪张得哪张
		{
			int k = s_draw.Next(cards.Count);
			t.Cards[i] = cards[k];
			cards.RemoveAt(k);
		}
		MSGS2C_TREASURE_ALLGOODS a = new MSGS2C_TREASURE_ALLGOODS();
		a.nMaxCount = (byte)TreasurePickGem.Length;
		for (int i = 0; i < 6; i++)
		{
			a.CostInfo[i] = new StructCost();
			a.CostInfo[i].nCount = (byte)(i + 1);
			a.CostInfo[i].nCostType = 2;
			a.CostInfo[i].nCostValue = i < TreasurePickGem.Length ? TreasurePickGem[i] : 0;
			a.posGoods[i] = new PosGoods();
			a.posGoods[i].nPos = (byte)i;
			a.posGoods[i].nGoodsIndex = GoodsByName((string)TreasureCards[i * 2]).Index;
			a.posGoods[i].nNum = (int)TreasureCards[i * 2 + 1];
		}
		conn.Send(a);
		conn.Send(new MSGS2C_TREASURE_MOVE_STATE());	//这张图挖完了
	}

	void TreasurePick(byte pos)
	{
		SrvTreasure t;
		if (!s_treasure.TryGetValue(role.Id, out t) || t.Cards == null || pos >= t.Cards.Length || t.Opened.Contains(pos)
			|| t.Opened.Count >= TreasurePickGem.Length)
			return;
		uint gem = TreasurePickGem[t.Opened.Count];
		if (role.Gem < gem)
		{
			Notify(NOT_ENOUGH_GEM);
			return;
		}
		if (gem > 0)
		{
			role.Gem -= (int)gem;
			SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		}
		t.Opened.Add(pos);
		SrvGoodsDef def;
		GoodsTable.TryGetValue(t.Cards[pos][0], out def);
		BagGive(Bag, def, t.Cards[pos][1], true);
		MSGS2C_TREASURE_SELECT_RESULT r = new MSGS2C_TREASURE_SELECT_RESULT();
		r.nPos = pos;
		r.nGoodsIndex = t.Cards[pos][0];
		r.nNum = t.Cards[pos][1];
		conn.Send(r);
	}
}

/// <summary>角色的打坐 (挂机): 是否坐着, 今日坐了多久, 攒下未领的经验与历练</summary>
public class SrvSit
{
	public uint IdleSince;
	public bool Sitting;
	public int Seconds, Exp, Lilian;
}

// O19 打坐修炼: 在野外地图上闲置 20 秒 (不走不打, 不发请求) 角色就坐下, 每坐 5 秒攒下经验 (等级 x 10) 与 1 点历练,
// 一天最多坐 4 小时; 修炼窗口领取时记入角色; 一走动或出手就站起
public partial class SrvGate
{
	const int SIT_IDLE = 20, SIT_TICK = 5, SIT_DAY = 4 * 3600;
	static readonly Dictionary<uint, SrvSit> s_sit = new Dictionary<uint, SrvSit>();
	System.Threading.Timer sitClock;

	SrvSit Sit()
	{
		return Mine(s_sit);
	}

	void SitActed(byte package)
	{
		SrvSit s = Sit();
		if (sitClock == null)	//这次登录的第一个请求: 角色站着进来
		{
			sitClock = new System.Threading.Timer(_ => { lock (SrvWorld.Lock) { if (conn.Closed) sitClock.Dispose(); else if (role != null) SitTick(); } }, null, 1000, 1000);
			s.Sitting = false;
		}
		s.IdleSince = NowSec();
		if (s.Sitting && (package == (byte)stMessageGameServerToClient.LOGIC_MOVE || package == (byte)stMessageGameServerToClient.MOVE_SKILL))
		{
			s.Sitting = false;
			SendState(RoleState.STATE_STAND);
		}
	}

	void SendState(RoleState state)
	{
		MSGS2C_CHANGESTATE m = new MSGS2C_CHANGESTATE();
		m.nTargetType = (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER;
		m.nTargetID = (int)role.Id;
		m.nState = (int)state;
		conn.Send(m);
	}

	void SitTick()
	{
		SrvSit s = Sit();
		uint now = NowSec();
		if (!s.Sitting)
		{
			if (s.IdleSince == 0 || now - s.IdleSince < SIT_IDLE || s.Seconds >= SIT_DAY || role.Hp == 0
				|| s_inRoom.ContainsKey(role.Id) || role.MapId == WORLD_BOSS_MAP)
				return;
			s.Sitting = true;
			SendState(RoleState.STATE_SITDOWN);
			SendSitValue(s);
		}
		else if (s.Seconds >= SIT_DAY)
			return;
		s.Seconds++;
		if (s.Seconds % SIT_TICK == 0)
		{
			s.Exp += role.Level * 10;
			s.Lilian++;
			SendSitValue(s);
		}
	}

	void SendSitValue(SrvSit s)
	{
		MSGS2C_SITDOWN_TOTAL_TIME t = new MSGS2C_SITDOWN_TOTAL_TIME();
		t.nTime = s.Seconds;
		t.nTotalTime = SIT_DAY;
		conn.Send(t);
		MSGS2C_SITDOWN_VALUE v = new MSGS2C_SITDOWN_VALUE();
		v.nExp = s.Exp;
		v.nLilian = s.Lilian;
		conn.Send(v);
	}

	void SitReward()
	{
		SrvSit s = Sit();
		if (s.Exp == 0 && s.Lilian == 0)
			return;
		AddExp(s.Exp);
		role.LifeExp += s.Lilian;
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_LILIAN, role.LifeExp);
		s.Exp = s.Lilian = 0;
		SendSitValue(s);
	}
}

// O7 魔族入侵 (DOTA): 聊天链接加入的魔族队伍匹配 (类型 10 的副本) 等 DEMON_WAIT 秒后以在队的人开打: 队员确认进场后
// 进入与副本同号的地图 (DOTA 场景); 载入后脚本弹出本章介绍 (xml_other_demonInfo), 选进入则开始这一章的第一波
public partial class SrvGate
{
	const int DEMON_WAIT = 10, DEMON_SCRIPT = 1201, DEMON_INTRO = 30, DEMON_WAVE = 60;
	static readonly Dictionary<uint, int> s_demonChapter = new Dictionary<uint, int>();
	System.Threading.Timer demonClock;

	bool InDemonRoom()
	{
		int room;
		return s_inRoom.TryGetValue(role.Id, out room) && SrvRoom.Find(room).Type == 10;
	}

	void DemonMatchWait(int matchindex)
	{
		int index;
		if (!s_matching.TryGetValue(role.Id, out index) || SrvRoom.Find(index).Type != 10)
			return;
		if (demonClock != null)
			demonClock.Dispose();
		demonClock = new System.Threading.Timer(_ =>
		{
			lock (SrvWorld.Lock)
			{
				int now;
				if (conn.Closed || !s_matching.TryGetValue(role.Id, out now) || now != index)
					return;
				MSGS2C_MATCHROOM_ENTER_SYN m = new MSGS2C_MATCHROOM_ENTER_SYN();
				m.index = index;
				m.matchindex = matchindex;
				conn.Send(m);
			}
		}, null, DEMON_WAIT * 1000, System.Threading.Timeout.Infinite);
	}

	bool DemonEnter(MSGC2S_MATCHROOM_ENTER_ACK m)
	{
		int index;
		SrvRoom r = SrvRoom.Find(m.index);
		if (r == null || r.Type != 10 || !s_matching.TryGetValue(role.Id, out index) || index != m.index)
			return false;
		s_matching.Remove(role.Id);
		MSGS2C_ENDMATCHROOM end = new MSGS2C_ENDMATCHROOM();
		end.matchindex = m.matchindex;
		conn.Send(end);
		if (m.result != 1 || r.Map == 0)	//客户端的确定发 1
			return true;
		s_inRoom[role.Id] = r.Id;
		s_demonChapter[role.Id] = 1;
		Program.Log("gate", role.Name + " enters the demon invasion " + r.Id);
		List<uint> team;	//同队进场的看得见彼此 (同一趟); 角色到房间的地图, 离开时回到原处 (如副本)
		s_teams.TryGetValue(m.matchindex, out team);
		SendRgnEnter(r.Map, 5f, 5f, (uint)SCENETYPE.ROOM_USAGE_DOTA, 0, team ?? new object());
		DungeonStart(r);
		return true;
	}

	// 载入地图后: 本章介绍, 倒计时到了自动进入
	void DemonChapter()
	{
		if (!InDemonRoom())
			return;
		SendMsgBox(DEMON_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_GOD, s_demonChapter[role.Id], DEMON_INTRO, null, string.Empty);
	}

	void DemonAnswer(int ret)
	{
		if (!InDemonRoom())
			return;
		if (ret != 1)
		{
			LeaveRoom();
			return;
		}
		//这一章的第一波: 波数, 本波首领数, 下一波的倒计时
		DemonPanel(2002, s_demonChapter[role.Id]);
		DemonPanel(2000, 1);
		DemonPanel(2001, DEMON_WAVE);
	}

	// 魔族浸染: 每升一级花 10 x 级数的平方的宝石, 最高级按 xml_other_demonInfo 的 MaxLv
	void DemonBuff()
	{
		int lv = Var("dota_buff_level"), gem = 10 * (lv + 1) * (lv + 1);
		if (!InDemonRoom() || lv >= SrvRoom.Int(SrvRoom.Table("xml_other_demonInfo").Element("Map"), "MaxLv"))
			return;
		if (role.Gem < gem)
		{
			Notify(NOT_ENOUGH_GEM);
			return;
		}
		role.Gem -= gem;
		SendPro(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		SetVar("dota_buff_level", lv + 1);
		MSGS2C_MISC_DOTABUFFBUY m = (MSGS2C_MISC_DOTABUFFBUY)Activator.CreateInstance(typeof(MSGS2C_MISC_DOTABUFFBUY), true);	//构造是私有的
		m.nRet = 1;	//客户端按 1 刷新
		conn.Send(m);
	}

	void DemonPanel(uint id, int value)
	{
		MSGS2C_SHOWREGIONRECOUNTDIALOG c = new MSGS2C_SHOWREGIONRECOUNTDIALOG();
		c.mapid = c.regionid = (uint)SrvRoom.Find(s_inRoom[role.Id]).Map;
		c.internalid = id;
		c.timeleft = (uint)value;
		c.data = new byte[4];
		c.num = c.data.Length;
		conn.Send(c);
	}
}

// O16 劫使者: 本区别人护送中的使者 (GM 的 "as 角色 express" 让那个角色出发), 点使者看它的主人与被劫次数, 劫得的金钱与威望
public partial class SrvGate
{
	/// <summary>另一个角色 (不在线, 由服务器代为操作) 出发护送第一等的使者</summary>
	public static string ExpressFor(SrvRole r)
	{
		ExpressDue();
		if (s_expresses.Exists(e => e.nPlayerID == r.Id))
			return null;
		StartExpress(r, 1);
		return r.Name + " express";
	}

	// O16 劫镖: 每日次数 (xml_other_express) 内, 对还能被劫的使者开战: 进劫镖房间 (竞技场的地图), 下发使者主人的影像;
	// 打倒对方者胜 (同竞技场, ArenaDuelAndTreeWar.cs 的 CopyStrike), 结束时都没倒下则战力高者胜 (同战力劫镖者胜), 胜则得使者的劫镖奖励; 双方都得知结果; 离开房间回原来的地图
	static readonly Dictionary<uint, uint> s_robs = new Dictionary<uint, uint>();	//劫镖中的角色 -> 使者主人 (结束后为 0)

	void Rob(uint player)
	{
		ExpressInfo e = s_expresses.Find(x => x.nPlayerID == player && x.nEndTime > NowSec());
		SrvAccount account;
		SrvRole owner = FindRoleById(player, out account);
		int used = Var("ExpressRobberyCount_Day");
		if (e == null || owner == null || player == role.Id || e.nBeRobberyCount >= e.nMaxRobberyCount || s_robs.ContainsKey(role.Id)
			|| used >= SrvRoom.Int(SrvRoom.Table("xml_other_express").Element("Count"), "perDayRefreshRobberyCount"))
			return;
		SetVar("ExpressRobberyCount_Day", used + 1);
		s_robs[role.Id] = player;
		SendRgnEnter(ARENA_MAP, 20f, 23f, (uint)SCENETYPE.ROOM_USAGE_EXPRESS, 0, new object());
		SrvRobInfo m = new SrvRobInfo();
		m.playerid = player;
		CopyFight(new SrvArenaEntry { Role = owner }, RobEnd);
		m.data = WarInfo(copy);
		m.num = m.data.Length;
		conn.Send(m);
	}

	void RobEnd()
	{
		uint player;
		if (!s_robs.TryGetValue(role.Id, out player) || player == 0)
			return;
		s_robs[role.Id] = 0;
		ExpressInfo e = s_expresses.Find(x => x.nPlayerID == player);
		SrvAccount account;
		SrvRole owner = FindRoleById(player, out account);
		bool win = EndCopyFight(RolePower(role) >= RolePower(owner)) && e != null;
		MSGS2C_EXPRESS_ADD_FIGHT_RESULT r = new MSGS2C_EXPRESS_ADD_FIGHT_RESULT();
		r.nSrcPlayerID = role.Id;
		r.nDstPlayerID = player;
		r.szSrcName = role.Name;
		r.szDstName = owner.Name;
		r.ucResult = (byte)(win ? 2 : 3);
		if (win)
		{
			e.nBeRobberyCount++;
			r.nGold = e.nRobberyGetGold;	//劫镖窗口打开时算好的 (RobTarget)
			r.nWeiwang = e.nRobberyGetWeiwang;
			role.Money += (int)r.nGold;
			SendGold();
			AddPrestige((int)r.nWeiwang);
		}
		conn.Send(r);
		SrvGate g;
		if (online.TryGetValue(player, out g) && !g.conn.Closed)
			g.conn.Send(r);
		Program.Log("gate", role.Name + (win ? " robs " : " fails to rob ") + owner.Name + "'s envoy");
	}

	void RobTarget(uint player)
	{
		ExpressInfo e = s_expresses.Find(x => x.nPlayerID == player && x.nEndTime > NowSec());
		if (e == null)
			return;
		e.nRobberyGetGold = e.nPlayerLevel * 200 * e.nEnvoy;	//被劫走五分之一的奖励
		e.nRobberyGetWeiwang = 2 * e.nEnvoy;
		MSGS2C_EXPRESS_GETPLAYERINFO m = new MSGS2C_EXPRESS_GETPLAYERINFO();
		m.data = e;
		conn.Send(m);
	}
}

/// <summary>劫镖战的对手影像: 表情/使者消息的 STATE_INFO (客户端 SceneManager.EnterRob 照竞技场的对手消息读)</summary>
public class SrvRobInfo : MSGS2C_EXPRESS
{
	[Member(0)]
	public uint playerid;
	[Member(1, "data")]
	public int num;
	[Member(2)]
	public byte[] data;

	public SrvRobInfo() : base((byte)ExpressState.STATE_INFO) { }
}
