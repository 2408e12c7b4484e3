// Stand-in for the game's servers: answers for recharge, VIP and paid offers, and for daily rewards, sign-in and activities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public partial class SrvGate
{
	// 每个角色的签到状态 (本月)
	class RewardState
	{
		public int SignCount;
		public bool SignedToday;
		public int SignDay = -1;
		public int SignMonth = -1;		//签到次数, 补签与累计奖励所属的月份 (ClockMonth)
		public int ExtraCount = 1;	//可补签次数
		public readonly HashSet<int> ExtraGot = new HashSet<int>();
		public int OnlineId;			//下一档在线奖励 (0..5, 5 = 全部领完)
		public double OnlineSince;		//本档开始计时的时刻 (ClockSec; 进图时按已在线的秒数往前推)
		public int OnlineHeld, ExpHeld;	//本档在线奖励与本小时计时经验已在线的秒数 (下线后保留, 只计在线的时间)
		public readonly Dictionary<int, int> Tasks = new Dictionary<int, int>();	//活跃任务: 0 达成可领, 1 已领
		public readonly Dictionary<int, int> Stages = new Dictionary<int, int>();	//活跃阶段宝箱: 0 可领, 1 已领
		public int SignTotal;			//累计签到次数 (成就)
		public int FirstSign = -1;		//成就 "第一次签到": -1 未达成, 0 可领, 1 已领
		public int PaidMonth = -1;		//最近一次充值的月份 (ClockMonth)
		public int OfferMonth = -1;		//每月首充优惠已确认的月份
		public double ExpSince;			//计时经验: 本小时开始的时刻 (ClockSec)
		public bool ExpOffered;			//计时经验框已弹出, 等待领取
		public readonly int[] GiftCount = new int[3];	//L10 今日各档充值礼包已买次数
		public bool GuideSeen;			//L8 充值推荐已弹出过 (TIPSUCCESS 2)
	}

	bool enteredWorld;	//本连接已进图 (首条逻辑消息已处理)
	System.Threading.Timer rewardClock;	//本连接的定时推送: 在线时长, 计时经验, 每月首充, 新的一天
	const int REWARD_TICK_MS = 5000;

	// L1/L6 充值: 发行商的支付服务确认一笔付款后通知游戏服 (标准输入的 charged: 账号, "服务器|分|SKU|0")
	public static void Charged(string account, string args)
	{
		string[] a = args.Split('|');
		lock (SrvWorld.Lock)
			foreach (SrvGate g in enteredGates.Values)
				if (!g.conn.Closed && g.ticket.Owner.Name == account && g.ticket.Zone.zoneid.ToString() == a[0] && a.Length > 2)
					g.Recharge(a[2], a.Length > 3 && a[3] == "1");
	}

	// L2 未完成订单的复查: 客户端进图时对本地记下的每一单 (RECHARGE_账号) 发一次. 本服的付款都在支付服务通知时 (charged)
	// 当即发放, 没有待发放的订单, 所以什么也不发, 回这一单的状态 (0: 没有待发放的), 客户端删掉本地的记录
	void RechargeVerify(stUserRechargeVerify m)
	{
		stUserRechargeState a = new stUserRechargeState();
		a.orderID = m.orderID;
		conn.Send(a);
		Program.Log("gate", role.Name + " asks after order " + m.orderID + ": nothing pending");
	}

	// L5 VIP: 充值买到的宝石 (PayCost 的 goodsNum) 计入 VIP 经验, 达到 xml_other_vipconfig 的 costmoney 即到该级;
	// 新到的每一级的礼包 (rewardGoodsID) 可领一次 (脚本变量 EVIP_级: 1 可领, 0 已领)
	static MatchCollection VipRows()
	{
		return Regex.Matches(File.ReadAllText(DataFile("xml_other_vipconfig")), "<VipItem\\b([^>]*)");
	}

	int VipLevel()
	{
		int lv = 0;
		foreach (Match m in VipRows())
			if (role.Vip >= IntAttr(m.Groups[1].Value, "costmoney"))
				lv = IntAttr(m.Groups[1].Value, "viplevel");
		return lv;
	}

	void AddVip(int exp)
	{
		int last = VipLevel();
		role.Vip += exp;
		for (int lv = last + 1, now = VipLevel(); lv <= now; lv++)
			SetVar("EVIP_" + lv, 1);
		MSGS2C_UPDATEVIPVALUE v = new MSGS2C_UPDATEVIPVALUE();
		v.value = role.Vip;
		conn.Send(v);
	}

	// MSGC2S_VIP_REWARD: 已到的 VIP 等级的礼包, 每级一次
	void VipReward(int lv)
	{
		if (lv > VipLevel())
			return;
		foreach (Match m in VipRows())
			if (IntAttr(m.Groups[1].Value, "viplevel") == lv && Var("EVIP_" + lv) == 1)
			{
				SetVar("EVIP_" + lv, 0);
				BagGive(Bag, GoodsTable[IntAttr(m.Groups[1].Value, "rewardGoodsID")], 1, true);
			}
	}

	// L10 充值礼包: 三档 (PayCost 的档位), 每档每天限买一次, 买下得该档的礼品; 充过值的角色进图时推送
	static readonly string[] GiftSkus = { "dragu_ruby150", "dragu_ruby500", "dragu_ruby1650" };
	static readonly int[] GiftPotions = { 5, 10, 20 };

	static Match PayRow(string sku)
	{
		return Regex.Match(File.ReadAllText(DataFile("xml_other_PayCost")), "<Moneys\\b[^>]*StringID=\"" + Regex.Escape(sku) + "\"[^>]*");
	}

	void SendGifts()
	{
		MSGS2C_MISC_RECHARGEGIFT_KOR m = new MSGS2C_MISC_RECHARGEGIFT_KOR();
		m.szTitle = "Recharge gifts";
		m.szContext = "Each pack brings its gift once a day";
		m.data = new RechargeRewaderInfo[GiftSkus.Length];
		for (int i = 0; i < GiftSkus.Length; i++)
		{
			m.data[i].nRecharge = (uint)IntAttr(PayRow(GiftSkus[i]).Value, "costNum");
			m.data[i].nRecCount = Rewards.GiftCount[i];
			m.data[i].nLimitCount = 1;
			m.data[i].goods = new RewardGoodsInfo[6];
			m.data[i].goods[0].nGoodsIndex = MONTH_BONUS_GOODS;
			m.data[i].goods[0].nGoodsNum = GiftPotions[i];
		}
		m.num = m.data.Length;
		conn.Send(m);
	}

	const int MONTH_BONUS_GEM = 100, MONTH_BONUS_GOODS = 10001, MONTH_BONUS_COUNT = 5;	//L7 每月首充: 额外宝石与物品
	static int ClockMonth { get { DateTime t = ClockDate; return t.Year * 12 + t.Month; } }

	// 按 xml_other_PayCost 的档位加宝石 (含赠送), 充值次数加一; 充过值的角色本月第一次充值另得每月首充奖励
	void Recharge(string sku, bool gift)
	{
		Match row = PayRow(sku);
		RewardState s = Rewards;
		int tier = Array.IndexOf(GiftSkus, sku);
		if (!row.Success)
			return;
		if (gift && tier >= 0 && s.GiftCount[tier] < 1)	//L10 礼包档: 今日第一次买, 得礼品
		{
			s.GiftCount[tier]++;
			BagGive(Bag, GoodsTable[MONTH_BONUS_GOODS], GiftPotions[tier], true);
			MSGS2C_MISC_RECHARGEGIFT_UPDATE_KOR u = new MSGS2C_MISC_RECHARGEGIFT_UPDATE_KOR();
			u.nRecharge = (uint)IntAttr(row.Value, "costNum");
			u.nRecCount = s.GiftCount[tier];
			conn.Send(u);
		}
		int gems = IntAttr(row.Value, "goodsNum") + IntAttr(row.Value, "rewardNum");
		if (Var("RechargeCount") > 0 && s.PaidMonth != ClockMonth)
		{
			gems += MONTH_BONUS_GEM;
			BagGive(Bag, GoodsTable[MONTH_BONUS_GOODS], MONTH_BONUS_COUNT, true);
		}
		s.PaidMonth = ClockMonth;
		role.Gem += gems;
		SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem);
		SetVar("RechargeCount", Var("RechargeCount") + 1);
		AddVip(IntAttr(row.Value, "goodsNum"));
		Program.Log("gate", role.Name + " recharged " + sku + ": +" + gems + " gems");
	}

	// L6 首充奖励 (xml_other_firstrecharge 的奖励与本职业的装备): 充过值才可领, 只领一次
	void FirstRechargeReward()
	{
		if (Var("RechargeCount") == 0 || Var("GetFirstRechargeReward") != 0)
			return;
		foreach (Match m in Regex.Matches(File.ReadAllText(DataFile("xml_other_firstrecharge")), "<(Reward|equip)\\b([^>]*)"))
			if (m.Groups[1].Value == "Reward" || IntAttr(m.Groups[2].Value, "occupation") == role.Occupation)
				BagGive(Bag, GoodsTable[IntAttr(m.Groups[2].Value, "Index")], IntAttr(m.Groups[2].Value, "Count"), true);
		SetVar("GetFirstRechargeReward", 1);
	}

	// L7 每月首充优惠: 充过值而本月还没充的角色, 进图时与服务器时钟进入新的一月时推送; 客户端确认 (TIPSUCCESS 1) 后本月不再推
	void MonthOffer()
	{
		RewardState s = Rewards;
		if (Var("RechargeCount") == 0 || s.PaidMonth == ClockMonth || s.OfferMonth == ClockMonth)
			return;
		MSGS2C_MISC_FIRSTRECHARGE_PERMONTH m = new MSGS2C_MISC_FIRSTRECHARGE_PERMONTH();
		m.nGemNum = MONTH_BONUS_GEM;
		m.data = new GoodsInfo[] { new GoodsInfo { nGoodsIndex = MONTH_BONUS_GOODS, nGoodsNum = MONTH_BONUS_COUNT } };
		m.num = m.data.Length;
		conn.Send(m);
	}

	// L8 充值推荐: 没充过值的角色接下任务组 2 的第 7 个时推送首充奖励 (xml_other_firstrecharge 的前三项); 客户端在任务完成或再进图时弹出
	void RechargeGuide()
	{
		if (Var("RechargeCount") != 0 || Rewards.GuideSeen)
			return;
		MSGS2C_MISC_RECHARGEGUIDE m = new MSGS2C_MISC_RECHARGEGUIDE();
		m.type = 1;
		m.szTitle = "First recharge gifts";
		m.szContext = "Recharge once to receive them all";
		List<ChargeGoodsInfo> goods = new List<ChargeGoodsInfo>();
		foreach (Match r in Regex.Matches(File.ReadAllText(DataFile("xml_other_firstrecharge")), "<Reward\\b([^>]*)"))
			if (goods.Count < 3)
				goods.Add(new ChargeGoodsInfo { nGoodsIndex = IntAttr(r.Groups[1].Value, "Index"), nGoodsNum = IntAttr(r.Groups[1].Value, "Count") });
		m.data = goods.ToArray();
		m.num = m.data.Length;
		conn.Send(m);
	}

	// M12 计时经验: 在线每满一小时, 脚本弹出经验奖励框 (GOEXPTIP); 点确定领取经验, 下一小时从领取时算起
	const int EXP_SCRIPT = 1701, EXP_HOUR_BONUS = 1000;

	void ExpTip()
	{
		RewardState s = Rewards;
		if (s.ExpOffered || ClockSec - s.ExpSince < 3600)
			return;
		s.ExpOffered = true;
		SendMsgBox(EXP_SCRIPT, SCRIPT_SHOW_TYPE.MSG_TYPE_GOEXPTIP, 0, 0, null, string.Empty);
	}

	// M2 称号俸禄 (MSGC2S_REWARDTITLE): 每日一次, 按当前称号 (无称号按第一级) 的 RewardGold 发银两 (xml_other_titlelist)
	void TitleSalary()
	{
		string file = DataFile("xml_other_titlelist");
		MatchCollection list = Regex.Matches(File.Exists(file) ? File.ReadAllText(file) : "", "<Title\\b([^>]*)");
		if (Var("title_reward_count_day") != 0 || list.Count == 0)
			return;
		role.Money += IntAttr(list[Math.Max(role.Title, 1) - 1].Groups[1].Value, "RewardGold");
		SendGold();
		SetVar("title_reward_count_day", 1);	//今日已领: 记在脚本变量里, 进图时随之下发, 新的一天同其他当日次数归零 (PvpAndPve.cs NewDay)
	}

	// M3 活跃度 (xml_other_achievement): 任务 1 = 今日签到, +20 活跃, 奖励 2 个小红药; 四个阶段宝箱
	const int VIT_SIGN = 1, VIT_SIGN_VALUE = 20;
	static readonly int[] VitStageGoal = { 20, 50, 80, 100 };
	static readonly string[] VitStageGoods = { "hp_potion_small", "mp_potion_small", "hp_potion_small", "mp_potion_small" };
	static readonly int[] VitStageCount = { 5, 5, 10, 10 };

	void VitalityReach(int task)
	{
		if (Rewards.Tasks.ContainsKey(task))
			return;
		Rewards.Tasks[task] = 0;
		MSGS2C_VITALITY_REACH m = new MSGS2C_VITALITY_REACH();
		m.nAchieveID = task;
		conn.Send(m);
	}

	// 进图: ACHIEVEMENT 族的状态, 同领取时所发: 今日达成与已领的活跃任务、阶段宝箱, 达成与已领的成就
	void SendAchievements()
	{
		RewardState s = Rewards;
		foreach (KeyValuePair<int, int> t in s.Tasks)
			if (t.Value == 0)
				conn.Send(new MSGS2C_VITALITY_REACH { nAchieveID = t.Key });
			else
				conn.Send(new MSGS2C_VITALITY_REWARD { nAchieveID = t.Key });
		foreach (KeyValuePair<int, int> t in s.Stages)
			if (t.Value == 0)
				conn.Send(new MSGS2C_VITALITY_STAGE_REACH { nStageID = t.Key });
			else
				conn.Send(new MSGS2C_VITALITY_STAGE_REWARD { nStageID = t.Key });
		if (s.FirstSign == 0)
			conn.Send(new MSGS2C_ACHIEVEMENT_REACH { nScriptIdx = 1, nIdx = 1 });
		else if (s.FirstSign == 1)
			conn.Send(new MSGS2C_ACHIEVEMENT_REWARD { nScriptIdx = 1, nIdx = 1 });
	}

	// ACHIEVEMENT 族: 成就与活跃度的领取
	void Achievement(byte[] body)
	{
		RewardState s = Rewards;
		int t;
		if (body[14] == 1)	//MSGC2S_REWARDACHIEVEMENT: 成就 (1, 1) 第一次签到, 达成后领一次 3 个小红药
		{
			MSGC2S_REWARDACHIEVEMENT a = MySerializer.Deserialize<MSGC2S_REWARDACHIEVEMENT>(body);
			if (a.nScriptIdx != 1 || a.nIdx != 1 || s.FirstSign != 0)
				return;
			s.FirstSign = 1;
			BagGive(Bag, GoodsByName("hp_potion_small"), 3, true);
			MSGS2C_ACHIEVEMENT_REWARD r = new MSGS2C_ACHIEVEMENT_REWARD();
			r.nScriptIdx = r.nIdx = 1;
			conn.Send(r);
		}
		else if (body[14] == 3)	//MSGC2S_REWARDVITALITY: 达成的任务领一次奖励, 加活跃度, 到了阶段的宝箱可领
		{
			int task = MySerializer.Deserialize<MSGC2S_REWARDVITALITY>(body).nScriptIdx;
			if (task != VIT_SIGN || !s.Tasks.TryGetValue(task, out t) || t != 0)
				return;
			s.Tasks[task] = 1;
			BagGive(Bag, GoodsByName("hp_potion_small"), 2, true);
			int vitality = Var("vitality_reward_count_day") + VIT_SIGN_VALUE;
			SetVar("vitality_reward_count_day", vitality);	//今日活跃度: 进图时随脚本变量下发, 新的一天归零 (PvpAndPve.cs NewDay)
			MSGS2C_VITALITY_REWARD r = new MSGS2C_VITALITY_REWARD();
			r.nAchieveID = task;
			conn.Send(r);
			for (int i = 0; i < VitStageGoal.Length; i++)
				if (vitality >= VitStageGoal[i] && !s.Stages.ContainsKey(i + 1))
				{
					s.Stages[i + 1] = 0;
					MSGS2C_VITALITY_STAGE_REACH m = new MSGS2C_VITALITY_STAGE_REACH();
					m.nStageID = i + 1;
					conn.Send(m);
				}
		}
		else if (body[14] == 4)	//MSGC2S_REWARDVITALITYSTAGE: 到了的阶段宝箱领一次
		{
			int stage = MySerializer.Deserialize<MSGC2S_REWARDVITALITYSTAGE>(body).nStageID;
			if (!s.Stages.TryGetValue(stage, out t) || t != 0)
				return;
			s.Stages[stage] = 1;
			BagGive(Bag, GoodsByName(VitStageGoods[stage - 1]), VitStageCount[stage - 1], true);
			MSGS2C_VITALITY_STAGE_REWARD m = new MSGS2C_VITALITY_STAGE_REWARD();
			m.nStageID = stage;
			conn.Send(m);
		}
	}

	// M6 在线奖励: 每档所需在线秒数与奖励的物品 (xml_other_onlinereward: time, Reward 的 Index/Count)
	static List<int[]> OnlineRows()
	{
		List<int[]> rows = new List<int[]>();
		foreach (Match m in Regex.Matches(File.ReadAllText(DataFile("xml_other_onlinereward")), "<Online\\b([^>]*)>\\s*<Reward\\b([^>]*)"))
			rows.Add(new int[] { IntAttr(m.Groups[1].Value, "time"), IntAttr(m.Groups[2].Value, "Index"), IntAttr(m.Groups[2].Value, "Count") });
		return rows;
	}
	// 服务器时钟 (秒)
	static double ClockSec { get { return SrvWorld.NowMs() / 1000.0; } }
	static DateTime ClockDate { get { return DateTimeOffset.FromUnixTimeSeconds((long)ClockSec).UtcDateTime; } }
	static readonly Dictionary<uint, SrvGate> enteredGates = new Dictionary<uint, SrvGate>();

	int OnlineElapsed { get { return (int)(ClockSec - Rewards.OnlineSince); } }

	void SendOnline()
	{
		SendVar("OnlineRewardID", Rewards.OnlineId);
		SendVar("OnlineRewardTime", OnlineElapsed);
	}

	// 定时推送 (每 REWARD_TICK_MS): 记下已在线的秒数, 推送在线时长, 到时的计时经验与每月首充; 服务器时钟进入新的一天时推送签到信息
	void RewardTick()
	{
		bool newDay = Mine(rewardStates).SignDay != ClockDate.DayOfYear;
		RewardState s = Rewards;
		s.OnlineHeld = OnlineElapsed;
		s.ExpHeld = (int)(ClockSec - s.ExpSince);
		SendVar("OnlineRewardTime", OnlineElapsed);
		MonthOffer();
		ExpTip();
		NewDay();
		if (newDay)
			SendSignInfo();
	}

	// MSGC2S_MISC_GETONLINEREWARD: 在线时长够了才发本档奖励, 进入下一档并重新计时
	void GetOnlineReward()
	{
		RewardState s = Rewards;
		List<int[]> rows = OnlineRows();
		if (s.OnlineId >= rows.Count || OnlineElapsed < rows[s.OnlineId][0])
		{
			Program.Log("gate", "online reward " + s.OnlineId + " refused: online " + OnlineElapsed + " s");
			SendOnline();
			return;
		}
		BagGive(Bag, GoodsTable[rows[s.OnlineId][1]], rows[s.OnlineId][2], true);
		s.OnlineId++;
		s.OnlineSince = ClockSec;
		s.OnlineHeld = 0;
		SendOnline();
	}

	// M7 激活码 (协议里最多 8 个字符): 码 → 奖励银两; 每个角色每个码只能兑换一次
	static readonly Dictionary<string, int> CardCodes = new Dictionary<string, int> { { "SG2026", 1000 }, { "WELCOME", 200 } };
	const int CARD_OK = 171001, CARD_BAD = 171002, CARD_USED = 171003;	//语言表: 兑换成功 / 无效 / 已兑换
	static readonly HashSet<string> cardsUsed = new HashSet<string>();

	void CheckCard(string code)
	{
		int money;
		string key = role.Id + "|" + code.ToUpperInvariant();
		if (!CardCodes.TryGetValue(code.ToUpperInvariant(), out money))
			Notify(CARD_BAD);
		else if (!cardsUsed.Add(key))
			Notify(CARD_USED);
		else
		{
			role.Money += money;
			SendGold();
			Notify(CARD_OK);
		}
	}

	const int SIGN_FILL_COST = 20;	//补签花费宝石 (xml_other_sign SignCost)
	static readonly int[] SignExtraDays = { 3, 7, 15 };
	// 签到奖励 (签到表只有补签花费, 奖励是本服自己的): 第 n 次签到, 单数得小红药, 双数得小蓝药, 各 SIGN_DAY_COUNT 个;
	// 累计 3/7/15 天另得 SignExtraCount 个小红药与 SignExtraGold 金钱 (奖励格里是物品表代表金钱的 GOLD_GOODS)
	static readonly string[] SignGoods = { "hp_potion_small", "mp_potion_small" };
	const int SIGN_DAY_COUNT = 2, GOLD_GOODS = 33000;
	static readonly int[] SignExtraCount = { 5, 10, 20 }, SignExtraGold = { 500, 1000, 2000 };
	static readonly Dictionary<uint, RewardState> rewardStates = new Dictionary<uint, RewardState>();

	RewardState Rewards
	{
		get
		{
			RewardState s = Mine(rewardStates);
			int today = ClockDate.DayOfYear;
			if (s.SignDay != today)
			{
				s.SignDay = today;
				s.SignedToday = false;
				s.Tasks.Clear();
				s.Stages.Clear();
				conn.Send(new MSGS2C_VITALITY_CLEAR());	//今日的活跃任务与阶段宝箱清零, 告诉客户端
				Array.Clear(s.GiftCount, 0, s.GiftCount.Length);
			}
			if (s.SignMonth != ClockMonth)	//新的一月: 签到次数, 补签次数与累计签到奖励重新开始
			{
				s.SignMonth = ClockMonth;
				s.SignCount = 0;
				s.ExtraCount = 1;
				s.ExtraGot.Clear();
			}
			return s;
		}
	}

	void SendVar(string name, int value)
	{
		MSGS2C_UPDATESCRIPTVAR v = new MSGS2C_UPDATESCRIPTVAR();
		v.szVarName = name;
		v.szValue = value.ToString();
		conn.Send(v);
	}

	static int DaysInMonth()
	{
		DateTime now = ClockDate;
		return DateTime.DaysInMonth(now.Year, now.Month);
	}

	// 本月签到信息: 每日奖励与累计签到奖励
	void SendSignInfo()
	{
		RewardState s = Rewards;
		DateTime now = ClockDate;
		DateTime begin = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
		MSGS2C_MONTHSIGN_GETINFO m = new MSGS2C_MONTHSIGN_GETINFO();
		m.szTitle = "Monthly sign-in";
		m.szDesc = begin.ToString("yyyy-MM-dd") + " ~ " + begin.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
		m.ucMaxSignCount = (byte)DaysInMonth();
		m.ucSignCount = (byte)s.SignCount;
		m.nBeginTime = (uint)new DateTimeOffset(begin).ToUnixTimeSeconds();
		m.nEndTime = (uint)new DateTimeOffset(begin.AddMonths(1)).ToUnixTimeSeconds();
		m.nDayReward = new SignDayReward[30];
		for (int i = 0; i < 30; i++)
		{
			m.nDayReward[i] = new SignDayReward();
			m.nDayReward[i].nGoodsIndex = (uint)GoodsByName(SignGoods[i % 2]).Index;
			m.nDayReward[i].nGoodsNum = SIGN_DAY_COUNT;
		}
		m.data = new ExtraReward[SignExtraDays.Length];
		for (int i = 0; i < SignExtraDays.Length; i++)
		{
			ExtraReward e = new ExtraReward();
			e.ucCount = (byte)SignExtraDays[i];
			e.ucIsGet = (byte)(s.ExtraGot.Contains(SignExtraDays[i]) ? 1 : 0);
			e.RewardGoodsList = new ExtraRewardGoods[4];
			for (int k = 0; k < 4; k++)
				e.RewardGoodsList[k] = new ExtraRewardGoods();
			e.RewardGoodsList[0].nGoodsIndex = (uint)GoodsByName(SignGoods[0]).Index;
			e.RewardGoodsList[0].nGoodsNum = (uint)SignExtraCount[i];
			e.RewardGoodsList[1].nGoodsIndex = GOLD_GOODS;
			e.RewardGoodsList[1].nGoodsNum = (uint)SignExtraGold[i];
			m.data[i] = e;
		}
		m.num = m.data.Length;
		conn.Send(m);
		SendVar("NewMonthSignFlag_DAY", s.SignedToday ? 1 : 0);
		SendVar("MonthSign_ExtraCount", s.ExtraCount);
	}

	partial void RechargeAndRewards(byte package, byte[] body, ref bool handled)
	{
		//进图后客户端的第一条逻辑消息 (如 NPC 列表请求): 每次进图推送功能开放、充值优惠、本月签到信息与在线时长, 起动定时推送 (不占用此消息, 其他部分照常回答)
		if (!enteredWorld)
		{
			enteredWorld = true;
			enteredGates[role.Id] = this;
			Rewards.OnlineSince = ClockSec - Rewards.OnlineHeld;
			Rewards.ExpSince = ClockSec - Rewards.ExpHeld;
			rewardClock = new System.Threading.Timer(_ => { lock (SrvWorld.Lock) { if (conn.Closed) rewardClock.Dispose(); else RewardTick(); } }, null, REWARD_TICK_MS, REWARD_TICK_MS);
			conn.Send(new MSGS2C_MISC((byte)STOC_MISC_SUBMSG.OPENALLFUNTIME));	//M9: 本服没有功能限制 (xml_other_functionuselimit 为空), 开启全部功能
			MonthOffer();
			NewDay();
			if (Var("RechargeCount") > 0)
			{
				SetVar("RechargeCount", Var("RechargeCount"));
				SetVar("GetFirstRechargeReward", Var("GetFirstRechargeReward"));
				SendGifts();
			}
			SendSignInfo();
			SendOnline();
			SendAchievements();
		}
		if (package == 77 && body.Length > 14 && (body[14] == 20 || body[14] == 26))	//MSGC2S_MISC_GETFIRSTRECHARGEREWARD, MSGC2S_MISC_TIPSUCCESS
		{
			handled = true;
			if (body[14] == 20)
				FirstRechargeReward();
			else if (MySerializer.Deserialize<MSGC2S_MISC_TIPSUCCESS>(body).type == 1)
				Rewards.OfferMonth = ClockMonth;
			else if (MySerializer.Deserialize<MSGC2S_MISC_TIPSUCCESS>(body).type == 2)
				Rewards.GuideSeen = true;
			return;
		}
		if (package == (byte)stMessageGameServerToClient.MOVE_SCRIPT && body.Length > 14 && body[14] == 1
			&& MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body).nScriptID == EXP_SCRIPT)	//M12 领取计时经验
		{
			handled = true;
			if (Rewards.ExpOffered && MySerializer.Deserialize<MSGC2S_SCRIPT_MSGBOX>(body).nReturn == 1)
			{
				Rewards.ExpOffered = false;
				Rewards.ExpSince = ClockSec;
				AddExp(EXP_HOUR_BONUS);
			}
			return;
		}
		if (package == 46 && body.Length > 14 && body[14] == 9)	//MSGC2S_VIP_REWARD
		{
			handled = true;
			VipReward(MySerializer.Deserialize<MSGC2S_VIP_REWARD>(body).nLevelID);
			return;
		}
		if (package == 77 && body.Length > 14 && body[14] == 22)	//MSGC2S_MISC_GETONLINEREWARD
		{
			handled = true;
			GetOnlineReward();
			return;
		}
		if (package == CMD.MSG_C2LOGIC_BASEMSG && body.Length >= 15 && body[14] == (byte)stMessageGameServerToClient.REQ_CHECKCARD)
		{
			handled = true;
			CheckCard(MySerializer.Deserialize<MSGC2S_CHECKCARD>(body).szCard.TrimEnd('\0').Trim());
			return;
		}
		if (package == CMD.MSG_C2LOGIC_BASEMSG)
			return;
		if (package == 66 && body.Length >= 15 && body[14] == 2)	//MSGC2S_REWARDTITLE
		{
			handled = true;
			TitleSalary();
			return;
		}
		if (package == 78 && body.Length >= 15)	//ACHIEVEMENT
		{
			handled = true;
			Achievement(body);
			return;
		}
		if (package == 49)	//SIGN
		{
			MSGC2S_SIGN sg = MySerializer.Deserialize<MSGC2S_SIGN>(body);
			RewardState s = Rewards;
			handled = true;
			switch (sg.msgtype)
			{
				case 4:	//MSGC2S_MONTHSIGN_DO: 1 签到, 2 补签 (花宝石)
					{
						MSGC2S_MONTHSIGN_DO m = MySerializer.Deserialize<MSGC2S_MONTHSIGN_DO>(body);
						if (s.SignCount >= DaysInMonth())
							return;
						byte type;
						if (m.ucType == 2)
						{
							if (s.ExtraCount <= 0)
								return;
							if (role.Gem < SIGN_FILL_COST)
							{
								Notify(NOT_ENOUGH_GEM);	//元宝不足
								return;
							}
							if (s.SignCount >= ClockDate.Day - (s.SignedToday ? 0 : 1))
								return;	//本月已过去的日子都已签到, 没有可补的
							s.ExtraCount--;
							SendProp(NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM, role.Gem -= SIGN_FILL_COST);
							type = 1;
						}
						else
						{
							if (s.SignedToday)
								return;
							s.SignedToday = true;
							type = 0;
						}
						s.SignCount++;
						BagGive(Bag, GoodsByName(SignGoods[(s.SignCount - 1) % 2]), SIGN_DAY_COUNT, true);
						SendSignInfo();	//签到信息与今日已签/补签次数先到: 客户端在 DONE 时数红点, 打开的签到窗口重新显示时读到的也是本服的
						MSGS2C_MONTHSIGN_DONE d = new MSGS2C_MONTHSIGN_DONE();
						d.ucType = m.ucType;	//请求的类别: 1 签到, 2 补签
						d.ucSignCount = (byte)s.SignCount;
						conn.Send(d);
						if (type == 0)
							VitalityReach(VIT_SIGN);
						SendVar("sign_count_total", ++s.SignTotal);
						if (s.FirstSign < 0)
						{
							s.FirstSign = 0;
							MSGS2C_ACHIEVEMENT_REACH a = new MSGS2C_ACHIEVEMENT_REACH();
							a.nScriptIdx = a.nIdx = 1;
							conn.Send(a);
						}
						break;
					}
				case 5:	//MSGC2S_MONTHSIGN_GETEXTRAREWARD: 累计签到达到天数才可领, 每档一次
					{
						MSGC2S_MONTHSIGN_GETEXTRAREWARD m = MySerializer.Deserialize<MSGC2S_MONTHSIGN_GETEXTRAREWARD>(body);
						int tier = Array.IndexOf(SignExtraDays, (int)m.ucCount);
						if (tier < 0 || s.SignCount < m.ucCount || s.ExtraGot.Contains(m.ucCount))
							return;
						s.ExtraGot.Add(m.ucCount);
						BagGive(Bag, GoodsByName(SignGoods[0]), SignExtraCount[tier], true);
						role.Money += SignExtraGold[tier];
						SendGold();
						MSGS2C_MONTHSIGN_GETEXTRAREWARD r = new MSGS2C_MONTHSIGN_GETEXTRAREWARD();
						r.ucCount = m.ucCount;
						r.ucIsGet = 1;
						conn.Send(r);
						SendSignInfo();	//打开的签到窗口重新显示时读到已领
						break;
					}
				default:
					handled = false;
					break;
			}
		}
	}
}
