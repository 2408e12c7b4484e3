// Stand-in for the game's servers: answers of job areas L (recharge, VIP, paid offers) and M (daily rewards, sign-in, activities).
using System;
using System.Collections.Generic;

public partial class SrvGate
{
	// 每个角色的签到状态 (本月)
	class LMState
	{
		public int SignCount;
		public bool SignedToday;
		public int SignDay = -1;
		public int ExtraCount = 1;	//可补签次数
		public readonly HashSet<int> ExtraGot = new HashSet<int>();
		public bool InfoSent;
		public int OnlineId;			//下一档在线奖励 (0..5, 5 = 全部领完)
		public double OnlineSince;		//本档开始计时的时刻 (LMNow)
	}

	// M6 在线奖励: 每档所需在线秒数 (xml_other_onlinereward time), 奖励银两
	static readonly int[] OnlineTimes = { 300, 600, 900, 1200, 1500 };
	const int ONLINE_REWARD_MONEY = 500;
	// 服务器时钟 (秒); LMSkew 让测试把服务器的时间往后拨
	static double LMSkew;
	static double LMNow { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 + LMSkew; } }
	static readonly Dictionary<uint, SrvGate> lmGates = new Dictionary<uint, SrvGate>();

	int OnlineElapsed { get { return (int)(LMNow - LM.OnlineSince); } }

	void SendOnline()
	{
		SendVar("OnlineRewardID", LM.OnlineId);
		SendVar("OnlineRewardTime", OnlineElapsed);
	}

	/// <summary>服务器时间前进 seconds 秒, 并像定时同步那样把在线时长推给在线的角色</summary>
	public static void LMPassOnlineTime(int seconds)
	{
		lock (SrvWorld.Lock)
		{
			LMSkew += seconds;
			foreach (SrvGate g in lmGates.Values)
				if (!g.conn.Closed)
					g.SendVar("OnlineRewardTime", g.OnlineElapsed);
		}
	}

	// MSGC2S_MISC_GETONLINEREWARD: 在线时长够了才发本档奖励, 进入下一档并重新计时
	void GetOnlineReward()
	{
		LMState s = LM;
		if (s.OnlineId >= OnlineTimes.Length || OnlineElapsed < OnlineTimes[s.OnlineId])
		{
			Program.Log("gate", "online reward " + s.OnlineId + " refused: online " + OnlineElapsed + " s");
			SendOnline();
			return;
		}
		role.Money += ONLINE_REWARD_MONEY * (s.OnlineId + 1);
		SendGold();
		s.OnlineId++;
		s.OnlineSince = LMNow;
		SendOnline();
	}

	const int SIGN_FILL_COST = 20;	//补签花费宝石 (xml_other_sign SignCost)
	static readonly int[] SignExtraDays = { 3, 7, 15 };
	static readonly Dictionary<uint, LMState> lmStates = new Dictionary<uint, LMState>();

	LMState LM
	{
		get
		{
			LMState s;
			if (!lmStates.TryGetValue(role.Id, out s))
				lmStates[role.Id] = s = new LMState();
			int today = DateTime.UtcNow.DayOfYear;
			if (s.SignDay != today)
			{
				s.SignDay = today;
				s.SignedToday = false;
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
		DateTime now = DateTime.UtcNow;
		return DateTime.DaysInMonth(now.Year, now.Month);
	}

	// 本月签到信息: 每日奖励与累计签到奖励
	void SendSignInfo()
	{
		LMState s = LM;
		DateTime now = DateTime.UtcNow;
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
			m.nDayReward[i].nGoodsIndex = 0;
			m.nDayReward[i].nGoodsNum = 0;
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
			m.data[i] = e;
		}
		m.num = m.data.Length;
		conn.Send(m);
		SendVar("NewMonthSignFlag_DAY", s.SignedToday ? 1 : 0);
		SendVar("MonthSign_ExtraCount", s.ExtraCount);
		s.InfoSent = true;
	}

	partial void AreaLM(byte package, byte[] body, ref bool handled)
	{
		//进图后客户端的第一条逻辑消息 (如 NPC 列表请求): 推送本月签到信息 (不占用此消息, 其他部分照常回答)
		if (!LM.InfoSent)
		{
			LM.OnlineSince = LMNow;
			lmGates[role.Id] = this;
			SendSignInfo();
			SendOnline();
		}
		if (package == 77 && body.Length > 14 && body[14] == 22)	//MSGC2S_MISC_GETONLINEREWARD
		{
			handled = true;
			GetOnlineReward();
			return;
		}
		if (package == CMD.MSG_C2LOGIC_BASEMSG)
			return;
		if (package == 49)	//SIGN
		{
			MSGC2S_SIGN sg = MySerializer.Deserialize<MSGC2S_SIGN>(body);
			LMState s = LM;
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
							if (s.ExtraCount <= 0 || role.Gem < SIGN_FILL_COST)
								return;
							s.ExtraCount--;
							role.Gem -= SIGN_FILL_COST;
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
						MSGS2C_MONTHSIGN_DONE d = new MSGS2C_MONTHSIGN_DONE();
						d.ucType = type;
						d.ucSignCount = (byte)s.SignCount;
						conn.Send(d);
						SendVar(type == 0 ? "NewMonthSignFlag_DAY" : "MonthSign_ExtraCount", type == 0 ? 1 : s.ExtraCount);
						break;
					}
				case 5:	//MSGC2S_MONTHSIGN_GETEXTRAREWARD: 累计签到达到天数才可领, 每档一次
					{
						MSGC2S_MONTHSIGN_GETEXTRAREWARD m = MySerializer.Deserialize<MSGC2S_MONTHSIGN_GETEXTRAREWARD>(body);
						if (Array.IndexOf(SignExtraDays, (int)m.ucCount) < 0 || s.SignCount < m.ucCount || s.ExtraGot.Contains(m.ucCount))
							return;
						s.ExtraGot.Add(m.ucCount);
						MSGS2C_MONTHSIGN_GETEXTRAREWARD r = new MSGS2C_MONTHSIGN_GETEXTRAREWARD();
						r.ucCount = m.ucCount;
						r.ucIsGet = 1;
						conn.Send(r);
						break;
					}
				default:
					handled = false;
					break;
			}
		}
	}
}
