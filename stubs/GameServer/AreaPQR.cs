// Stand-in for the game's servers: the answers of job areas P (pets & wings), Q (daimons) and R (settings, support, GM).
using System;
using System.Collections.Generic;

public partial class SrvGate
{
	//每个角色的设置状态: 脱机挂机 (escape) 冷却结束时间, 秒
	class PqrState
	{
		public uint EscapeUntil;
	}

	const int ESCAPE_CD = 300;
	static readonly Dictionary<uint, PqrState> pqr = new Dictionary<uint, PqrState>();

	PqrState Pqr
	{
		get
		{
			PqrState s;
			if (!pqr.TryGetValue(role.Id, out s))
				pqr[role.Id] = s = new PqrState();
			return s;
		}
	}

	partial void AreaPQR(byte package, byte[] body, ref bool handled)
	{
		if (body.Length < 3)
			return;
		switch (package)
		{
			case (byte)LOGICMSG.LOGICMSG_SYSSETTING:
				handled = SysSetting(body);
				break;
		}
	}

	// R2: 脱机 (回城脱困), 冷却中则只回剩余时间
	bool SysSetting(byte[] body)
	{
		MSGC2S_SYSSETTING m = MySerializer.Deserialize<MSGC2S_SYSSETTING>(body);
		if (m.msgtype != (byte)ESYSSETTINGTYPE.TYPE_ESCAPE)
			return false;
		PqrState s = Pqr;
		uint now = (uint)(SrvWorld.NowMs() / 1000);
		if (s.EscapeUntil <= now)
		{
			s.EscapeUntil = now + ESCAPE_CD;
			Program.Log("gate", role.Name + " escapes; next escape in " + ESCAPE_CD + "s");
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
}
