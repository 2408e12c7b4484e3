// Stand-in for the game's servers: the answers for the trade union / family and for the union war and union boss.
using System;
using System.Collections.Generic;

public class SrvFamilyMember
{
	public uint RoleId;
	public byte Job;	//0 成员, 1 副手, 2 会长 (FAMILYJOB)
	public uint Contribute;
	public uint Contributed;	//最近一次贡献的时刻 (秒)
}

public class SrvFamily
{
	public uint Id;
	public int Zone;
	public string Name;
	public int Level = 1;
	public uint Money;
	public uint Credit;
	public string Notice = string.Empty;
	public readonly List<SrvFamilyMember> Members = new List<SrvFamilyMember>();
	public readonly List<uint> Applicants = new List<uint>();
	public readonly List<stFCLog> Log = new List<stFCLog>();

	public int MaxCount { get { return 10 + Level * 5; } }
	public int MaxCredit { get { return Level * 1000; } }

	public SrvFamilyMember Member(uint roleId)
	{
		foreach (SrvFamilyMember m in Members)
			if (m.RoleId == roleId)
				return m;
		return null;
	}

	public SrvFamilyMember Leader
	{
		get
		{
			foreach (SrvFamilyMember m in Members)
				if (m.Job == 2)
					return m;
			return null;
		}
	}
}

public partial class SrvGate
{
	public const int FAMILY_CREATE_GOLD = 500;
	const byte JOB_MASS = 0, JOB_ADJUTANT = 1, JOB_SHAIKH = 2;

	static readonly List<SrvFamily> families = new List<SrvFamily>();
	static readonly Dictionary<uint, SrvConn> familyOnline = new Dictionary<uint, SrvConn>();
	//邀请: 被邀请者 -> (军团, 邀请者); 不在线则在其下次进入时送达
	static readonly Dictionary<uint, KeyValuePair<uint, uint>> familyInvites = new Dictionary<uint, KeyValuePair<uint, uint>>();
	static uint nextFamily = 1;
	//军团领地: 在领地里的角色; 军团 -> (日, 当日已召唤的首领)
	public const int FAMILY_REGION_MAP = 3001;
	static readonly HashSet<uint> inFamilyRegion = new HashSet<uint>();
	static readonly Dictionary<uint, KeyValuePair<int, HashSet<uint>>> familyBosses = new Dictionary<uint, KeyValuePair<int, HashSet<uint>>>();
	static readonly string[] prayVars = { "FamilyPrayCount_Free_Day", "FamilyPrayCount_Vip1_Day", "FamilyPrayCount_Vip3_Day" };

	static T NewMsg<T>()
	{
		return (T)Activator.CreateInstance(typeof(T), true);
	}

	static SrvFamily FamilyOf(uint roleId)
	{
		foreach (SrvFamily f in families)
			if (f.Member(roleId) != null)
				return f;
		return null;
	}

	static SrvFamily FamilyById(uint id)
	{
		foreach (SrvFamily f in families)
			if (f.Id == id)
				return f;
		return null;
	}

	static SrvRole RoleById(uint id)
	{
		foreach (SrvAccount a in SrvWorld.Accounts.Values)
			foreach (List<SrvRole> list in a.Roles.Values)
				foreach (SrvRole r in list)
					if (r.Id == id)
						return r;
		return null;
	}

	SrvRole RoleByName(string name)
	{
		foreach (SrvAccount a in SrvWorld.Accounts.Values)
			foreach (SrvRole r in a.RolesIn(ticket.Zone.zoneid))
				if (string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase))
					return r;
		return null;
	}

	static SrvConn OnlineConn(uint roleId)
	{
		SrvConn c;
		if (familyOnline.TryGetValue(roleId, out c) && !c.Closed)
			return c;
		return null;
	}

	static void SendTo(uint roleId, object msg)
	{
		SrvConn c = OnlineConn(roleId);
		if (c != null)
			c.Send(msg);
	}

	static void SendToFamily(SrvFamily f, object msg)
	{
		foreach (SrvFamilyMember m in f.Members)
			SendTo(m.RoleId, msg);
	}

	static uint FightPower(SrvRole r)
	{
		return (uint)(r.Level * 100);
	}

	static TradeMemberInfo MemberInfo(SrvFamily f, SrvFamilyMember m)
	{
		SrvRole r = RoleById(m.RoleId);
		TradeMemberInfo i = new TradeMemberInfo();
		i.charid = m.RoleId;
		i.level = r == null ? 1 : r.Level;
		i.uFamilyContribute = m.Contribute;
		i.nFightPower = r == null ? 0 : FightPower(r);
		i.nRank = (uint)(f.Members.IndexOf(m) + 1);
		i.byOnline = (byte)(OnlineConn(m.RoleId) != null ? 1 : 0);
		i.Occupation = r == null ? (byte)0 : r.Occupation;
		i.szAlias = string.Empty;
		i.byJob = m.Job;
		i.szCharName = r == null ? string.Empty : r.Name;
		return i;
	}

	//排名: 本区的商会中, 按等级、声望、建立先后
	static int FamilyRank(SrvFamily f)
	{
		List<SrvFamily> all = families.FindAll(x => x.Zone == f.Zone);
		all.Sort((a, b) => a.Level != b.Level ? b.Level.CompareTo(a.Level) : a.Credit != b.Credit ? b.Credit.CompareTo(a.Credit) : a.Id.CompareTo(b.Id));
		return all.IndexOf(f) + 1;
	}

	static MSGS2C_FAMILY_REFRESHFAMILYINFO FamilyInfo(SrvFamily f, uint forRole)
	{
		MSGS2C_FAMILY_REFRESHFAMILYINFO i = new MSGS2C_FAMILY_REFRESHFAMILYINFO();
		SrvFamilyMember me = f.Member(forRole);
		SrvFamilyMember leader = f.Leader;
		SrvRole lr = leader == null ? null : RoleById(leader.RoleId);
		i.money = f.Money;
		i.credit = f.Credit;
		i.contribute = me == null ? 0 : me.Contribute;
		i.leaderid = leader == null ? 0 : leader.RoleId;
		i.level = f.Level;
		i.maxCount = f.MaxCount;
		i.maxCredit = f.MaxCredit;
		i.rank = FamilyRank(f);
		i.unFamilyID = f.Id;
		i.szLeaderName = lr == null ? string.Empty : lr.Name;
		i.familyName = f.Name;
		i.szFamilyNotice = f.Notice;
		return i;
	}

	static MSGS2C_RELTAION_SYNC RelationSync(uint roleId, SrvFamily f)
	{
		MSGS2C_RELTAION_SYNC s = NewMsg<MSGS2C_RELTAION_SYNC>();
		SrvFamilyMember m = f == null ? null : f.Member(roleId);
		s.id = roleId;
		s.familyID = m == null ? 0 : f.Id;
		s.familylevel = m == null ? 0 : (uint)f.Level;
		s.szFamilyName = m == null ? string.Empty : f.Name;
		s.szFamilyJob = m == null ? (byte)0 : m.Job;
		s.szFamilyAlias = string.Empty;
		s.CityJob = 0;
		return s;
	}

	static MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO MemberUpdate(SrvFamily f, SrvFamilyMember m)
	{
		MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO u = NewMsg<MSGS2C_FAMILY_REFRESHFAMILYMEMBERINFO>();
		u.Info = MemberInfo(f, m);
		return u;
	}

	//成员的全部军团信息: 关系同步, 成员表, 军团信息
	static void SendFamilyState(uint roleId, SrvFamily f)
	{
		SrvConn c = OnlineConn(roleId);
		if (c == null)
			return;
		c.Send(RelationSync(roleId, f));
		MSGS2C_FAMILY_ADDFAMILYMEMBERLIST list = new MSGS2C_FAMILY_ADDFAMILYMEMBERLIST();
		List<TradeMemberInfo> infos = new List<TradeMemberInfo>();
		foreach (SrvFamilyMember m in f.Members)
			infos.Add(MemberInfo(f, m));
		list.Info = infos.ToArray();
		list.num = list.Info.Length;
		c.Send(list);
		c.Send(FamilyInfo(f, roleId));
	}

	static void AddLog(SrvFamily f, string name, uint credit)
	{
		stFCLog l = new stFCLog();
		l.time = (uint)(SrvWorld.NowMs() / 1000);
		l.szRoleName = name;
		l.credit = credit;
		f.Log.Add(l);
		if (f.Log.Count > 50)
			f.Log.RemoveAt(0);
	}

	//加入军团: 离开其它军团的申请列表, 通知在线成员
	void JoinFamily(SrvFamily f, SrvRole r)
	{
		foreach (SrvFamily other in families)
			other.Applicants.Remove(r.Id);
		SrvFamilyMember m = new SrvFamilyMember();
		m.RoleId = r.Id;
		m.Job = JOB_MASS;
		f.Members.Add(m);
		Program.Log("gate", r.Name + " joins union '" + f.Name + "'");
		foreach (SrvFamilyMember o in f.Members)
		{
			if (o == m)
				continue;
			SendTo(o.RoleId, MemberUpdate(f, m));
			SendTo(o.RoleId, FamilyInfo(f, o.RoleId));
		}
		SendFamilyState(r.Id, f);
	}

	void RemoveMember(SrvFamily f, SrvFamilyMember m)
	{
		MSGS2C_FAMILY_REMOVEMEMBER rm = NewMsg<MSGS2C_FAMILY_REMOVEMEMBER>();
		rm.playerid = m.RoleId;
		SendToFamily(f, rm);
		f.Members.Remove(m);
		SendTo(m.RoleId, RelationSync(m.RoleId, null));
		foreach (SrvFamilyMember o in f.Members)
			SendTo(o.RoleId, FamilyInfo(f, o.RoleId));
	}

	void Dissolve(SrvFamily f)
	{
		MSGS2C_FAMILY d = new MSGS2C_FAMILY(MSGS2C_FAMILY_SUBMSG.eMsgDissolveFamily);
		foreach (SrvFamilyMember m in f.Members)
		{
			SendTo(m.RoleId, d);
			SendTo(m.RoleId, RelationSync(m.RoleId, null));
		}
		families.Remove(f);
		Program.Log("gate", "union '" + f.Name + "' dissolved");
	}

	//进入世界后的第一条逻辑消息: 送上军团信息
	void FamilyGreet()
	{
		SrvConn was;
		if (familyOnline.TryGetValue(role.Id, out was) && was == conn)
			return;
		familyOnline[role.Id] = conn;
		inFamilyRegion.Remove(role.Id);
		SrvFamily f = FamilyOf(role.Id);
		if (f != null)
		{
			SendFamilyState(role.Id, f);
			SrvFamilyMember me = f.Member(role.Id);
			if (me.Job != JOB_MASS && f.Applicants.Count > 0)
				conn.Send(ApplyList(f));
		}
	}

	void SendInvite(uint familyId, uint inviterId)
	{
		SrvFamily f = FamilyById(familyId);
		SrvRole inviter = RoleById(inviterId);
		if (f == null || inviter == null)
		{
			familyInvites.Remove(role.Id);
			return;
		}
		MSGS2C_FAMILY_INVITE2JOINFAMILY i = NewMsg<MSGS2C_FAMILY_INVITE2JOINFAMILY>();
		i.familyid = (int)f.Id;
		i.inviterid = (int)inviterId;
		i.familyRank = FamilyRank(f);
		i.familyLevel = f.Level;
		i.familyname = f.Name;
		i.invitername = inviter.Name;
		SendTo(role.Id, i);
	}

	static AuditTradePlayer Applicant(SrvRole r)
	{
		AuditTradePlayer a = new AuditTradePlayer();
		a.level = r.Level;
		a.nFightPower = FightPower(r);
		a.nRank = 0;
		a.szApplyerName = r.Name;
		return a;
	}

	static MSGS2C_FAMILY_ADDFAMILYAPPLYLIST ApplyList(SrvFamily f)
	{
		MSGS2C_FAMILY_ADDFAMILYAPPLYLIST l = new MSGS2C_FAMILY_ADDFAMILYAPPLYLIST();
		List<AuditTradePlayer> list = new List<AuditTradePlayer>();
		foreach (uint id in f.Applicants)
		{
			SrvRole r = RoleById(id);
			if (r != null)
				list.Add(Applicant(r));
		}
		l.data = list.ToArray();
		l.num = l.data.Length;
		return l;
	}

	void FamilyTip(string text)
	{
		Program.Log("gate", role.Name + ": " + text);
	}

	partial void TradeUnion(byte package, byte[] body, ref bool handled)
	{
		FamilyGreet();
		//资源加载完 (主场景已起): 送上离线时收到的邀请
		KeyValuePair<uint, uint> inv;
		if (package == CMD.MSG_C2LOGIC_BASEMSG && body.Length >= 15 && body[14] == (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT && FamilyOf(role.Id) == null && familyInvites.TryGetValue(role.Id, out inv))
			SendInvite(inv.Key, inv.Value);
		if (package == 77 && body.Length > 14 && (body[14] == 13 || body[14] == 15))
		{
			handled = true;
			FamilyBoss(body[14] == 13 ? MySerializer.Deserialize<MSGC2S_MISC_CALLUPFAMILYBOSS>(body).nBossType : 0);
			return;
		}
		if (package == 82 && body.Length > 14)	//MSGC2S_FVF: 商会战
		{
			handled = TradeWar(body[14], body);
			return;
		}
		if (package == 77 && body.Length > 14 && body[14] == 18 && MySerializer.Deserialize<MSGC2S_MISC_CHUANSONG>(body).type == 5)
		{
			handled = true;
			JoinTradeWar();
			return;
		}
		if (package != (byte)stMessageGameServerToClient.MOVE_FAMILY || body.Length < 15)
			return;
		handled = true;
		MSGC2S_FAMILY head = MySerializer.Deserialize<MSGC2S_FAMILY>(body);
		SrvFamily mine = FamilyOf(role.Id);
		SrvFamilyMember me = mine == null ? null : mine.Member(role.Id);
		switch (head.msgsubtype)
		{
			case 1:	//MSGC2S_FAMILY_CREATE_QUERY: 建军团的花费
				{
					if (mine != null)
						return;
					MSGS2C_FAMILY_CREATEFAMILYQUERY q = new MSGS2C_FAMILY_CREATEFAMILYQUERY();
					q.gold = FAMILY_CREATE_GOLD;
					conn.Send(q);
					break;
				}
			case 2:	//MSGC2S_FAMILY_CREATE
				{
					MSGC2S_FAMILY_CREATE m = MySerializer.Deserialize<MSGC2S_FAMILY_CREATE>(body);
					string name = SrvWorld.Text(m.szFamilyName);
					MSGS2C_FAMILY_CREATEFAMILYRESULT res = new MSGS2C_FAMILY_CREATEFAMILYRESULT();
					bool taken = false;
					foreach (SrvFamily f in families)
						if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
							taken = true;
					if (mine != null)
						res.byErrorCode = 1;
					else if (name.Length == 0 || CONST.MyEncoding.GetByteCount(name) > 24)
						res.byErrorCode = 2;
					else if (taken)
						res.byErrorCode = 3;
					else if (role.Money < FAMILY_CREATE_GOLD)
						res.byErrorCode = 4;
					if (res.byErrorCode != 0)
					{
						FamilyTip("union '" + name + "' not created: " + res.byErrorCode);
						conn.Send(res);
						return;
					}
					role.Money -= FAMILY_CREATE_GOLD;
					SendGold();
					SrvFamily nf = new SrvFamily();
					nf.Id = nextFamily++;
					nf.Zone = ticket.Zone.zoneid;
					nf.Name = name;
					SrvFamilyMember leader = new SrvFamilyMember();
					leader.RoleId = role.Id;
					leader.Job = JOB_SHAIKH;
					nf.Members.Add(leader);
					families.Add(nf);
					foreach (SrvFamily f in families)
						f.Applicants.Remove(role.Id);
					Program.Log("gate", role.Name + " creates union " + nf.Id + " '" + name + "'");
					conn.Send(RelationSync(role.Id, nf));
					conn.Send(res);
					SendFamilyState(role.Id, nf);
					break;
				}
			case 19:	//MSGC2S_QUESTJOINLIST: 本区的军团列表
				{
					MSGS2C_FAMILY_ADDFAMILYLIST l = NewMsg<MSGS2C_FAMILY_ADDFAMILYLIST>();
					List<TradeInfo> list = new List<TradeInfo>();
					foreach (SrvFamily f in families)
					{
						if (f.Zone != ticket.Zone.zoneid)
							continue;
						TradeInfo t = new TradeInfo();
						t.familyid = f.Id;
						t.familylevel = f.Level;
						t.rank = FamilyRank(f);
						t.familyName = f.Name;
						t.number = (uint)f.Members.Count;
						t.maxnumber = (uint)f.MaxCount;
						t.camp = 0;
						t.IsApplay = f.Applicants.Contains(role.Id) ? 1 : 0;
						list.Add(t);
					}
					l.trades = list.ToArray();
					l.num = l.trades.Length;
					conn.Send(l);
					break;
				}
			case 24:	//MSGC2S_QUESTFAMILYINFO
				{
					MSGC2S_QUESTFAMILYINFO m = MySerializer.Deserialize<MSGC2S_QUESTFAMILYINFO>(body);
					SrvFamily f = FamilyById(m.familyid);
					if (f == null)
						return;
					MSGS2C_FAMILY_REFRESHFAMILYINFO full = FamilyInfo(f, 0);
					MSGS2C_FAMILY_QUESTFAMILYINFO i = new MSGS2C_FAMILY_QUESTFAMILYINFO();
					i.level = f.Level;
					i.count = f.Members.Count;
					i.maxCount = f.MaxCount;
					i.unFamilyID = f.Id;
					i.credit = (int)f.Credit;
					i.maxCredit = f.MaxCredit;
					i.szLeaderName = full.szLeaderName;
					i.familyName = f.Name;
					i.szFamilyNotice = f.Notice;
					conn.Send(i);
					break;
				}
			case 12:	//MSGC2S_FAMILY_JOIN: 申请加入
				{
					MSGC2S_FAMILY_JOIN m = MySerializer.Deserialize<MSGC2S_FAMILY_JOIN>(body);
					SrvFamily f = FamilyById(m.familyID);
					if (f == null || mine != null)
						return;
					if (f.Members.Count >= f.MaxCount)
					{
						FamilyTip("union '" + f.Name + "' is full");
						return;
					}
					if (!f.Applicants.Contains(role.Id))
					{
						f.Applicants.Add(role.Id);
						MSGS2C_FAMILY_ADD_JOINLIST add = new MSGS2C_FAMILY_ADD_JOINLIST();
						add.audit = Applicant(role);
						foreach (SrvFamilyMember o in f.Members)
							if (o.Job != JOB_MASS)
								SendTo(o.RoleId, add);
					}
					Program.Log("gate", role.Name + " applies to union '" + f.Name + "'");
					MSGS2C_FAMILY_JOIN_RET r = new MSGS2C_FAMILY_JOIN_RET();
					r.nState = 1;
					r.familyID = f.Id;
					conn.Send(r);
					break;
				}
			case 22:	//MSGC2S_QUESTAPPLYLIST: 申请者列表 (会长, 副手)
				{
					if (me == null || me.Job == JOB_MASS)
						return;
					conn.Send(ApplyList(mine));
					break;
				}
			case 13:	//MSGC2S_FAMILY_JOINANSWER: 审核申请
				{
					MSGC2S_FAMILY_JOINANSWER m = MySerializer.Deserialize<MSGC2S_FAMILY_JOINANSWER>(body);
					if (me == null || me.Job == JOB_MASS)
						return;
					SrvRole who = RoleByName(SrvWorld.Text(m.szName));
					if (who == null || !mine.Applicants.Remove(who.Id))
						return;
					MSGS2C_FAMILY_REMOVE_JOINLIST rm = new MSGS2C_FAMILY_REMOVE_JOINLIST();
					rm.szName = who.Name;
					foreach (SrvFamilyMember o in mine.Members)
						if (o.Job != JOB_MASS)
							SendTo(o.RoleId, rm);
					if (m.ucAgreed == 0)
					{
						MSGS2C_FAMILY_JOIN_RET r = new MSGS2C_FAMILY_JOIN_RET();
						r.nState = 2;
						r.familyID = mine.Id;
						SendTo(who.Id, r);
						break;
					}
					if (FamilyOf(who.Id) != null || mine.Members.Count >= mine.MaxCount)
						return;
					JoinFamily(mine, who);
					break;
				}
			case 9:	//MSGC2S_FAMILY_NOTICE: 改公告 (会长, 副手)
				{
					MSGC2S_FAMILY_NOTICE m = MySerializer.Deserialize<MSGC2S_FAMILY_NOTICE>(body);
					string text = SrvWorld.Text(m.data);
					if (me == null || me.Job == JOB_MASS || CONST.MyEncoding.GetByteCount(text) > 240)
						return;
					mine.Notice = text;
					foreach (SrvFamilyMember o in mine.Members)
						SendTo(o.RoleId, FamilyInfo(mine, o.RoleId));
					break;
				}
			case 23:	//MSGC2S_FCLOGQUEST: 贡献记录, 第一条为自己的
				{
					if (mine == null)
						return;
					MSGS2C_FAMILY_CONTRIBUTELOG l = new MSGS2C_FAMILY_CONTRIBUTELOG();
					List<stFCLog> list = new List<stFCLog>();
					stFCLog own = new stFCLog();
					own.time = me.Contributed;
					own.szRoleName = role.Name;
					own.credit = me.Contribute;
					if (own.credit > 0)	//贡献过才有自己的一条
						list.Add(own);
					list.AddRange(mine.Log);
					//客户端读的时间是距今的秒数 (Item_TradeLog.getTimes)
					uint now = (uint)(SrvWorld.NowMs() / 1000);
					l.data = list.ConvertAll(e => new stFCLog { time = now - e.time, szRoleName = e.szRoleName, credit = e.credit }).ToArray();
					l.num = l.data.Length;
					conn.Send(l);
					break;
				}
			case 25:	//MSGC2S_QUESTFAMILYRECOMMENDLIST: 可邀请的 (本区未入军团的) 角色, 新角色在前
				{
					if (me == null || me.Job == JOB_MASS)
						return;
					MSGS2C_FAMILY_RECOMMENDLIST l = new MSGS2C_FAMILY_RECOMMENDLIST();
					List<TradeInviteInfo> list = new List<TradeInviteInfo>();
					List<SrvRole> roles = new List<SrvRole>();
					foreach (SrvAccount a in SrvWorld.Accounts.Values)
						roles.AddRange(a.RolesIn(ticket.Zone.zoneid));
					roles.Sort((a, b) => b.Id.CompareTo(a.Id));
					foreach (SrvRole r in roles)
					{
						if (list.Count >= 20 || r.Id == role.Id || FamilyOf(r.Id) != null)
							continue;
						TradeInviteInfo t = new TradeInviteInfo();
						t.charid = r.Id;
						t.level = (uint)r.Level;
						t.nFightPower = FightPower(r);
						t.nRank = 0;
						t.szCharName = r.Name;
						list.Add(t);
					}
					l.info = list.ToArray();
					l.num = l.info.Length;
					conn.Send(l);
					break;
				}
			case 3:	//MSGC2S_FAMILY_INVITE: 邀请 (会长, 副手)
				{
					MSGC2S_FAMILY_INVITE m = MySerializer.Deserialize<MSGC2S_FAMILY_INVITE>(body);
					SrvRole who = RoleByName(SrvWorld.Text(m.szName));
					if (me == null || me.Job == JOB_MASS || who == null || FamilyOf(who.Id) != null)
						return;
					familyInvites[who.Id] = new KeyValuePair<uint, uint>(mine.Id, role.Id);
					Program.Log("gate", role.Name + " invites " + who.Name + " to union '" + mine.Name + "'");
					SrvRole self = role;
					role = who;
					SendInvite(mine.Id, self.Id);
					role = self;
					break;
				}
			case 4:	//MSGC2S_FAMILY_ANSWER: 回答邀请
				{
					MSGC2S_FAMILY_ANSWER m = MySerializer.Deserialize<MSGC2S_FAMILY_ANSWER>(body);
					if (!familyInvites.TryGetValue(role.Id, out inv) || inv.Key != (uint)m.familyid)
						return;
					familyInvites.Remove(role.Id);
					SrvFamily f = FamilyById(inv.Key);
					if (m.ucAgreed == 0 || f == null || mine != null || f.Members.Count >= f.MaxCount)
						return;
					JoinFamily(f, role);
					break;
				}
			case 5:	//MSGC2S_FAMILY_LEAVE: 成员退出, 会长退出即解散
				{
					if (me == null)
						return;
					if (me.Job == JOB_SHAIKH)
						Dissolve(mine);
					else
						RemoveMember(mine, me);
					break;
				}
			case 6:	//MSGC2S_FAMILY_KICKMEMBER
				{
					MSGC2S_FAMILY_KICKMEMBER m = MySerializer.Deserialize<MSGC2S_FAMILY_KICKMEMBER>(body);
					SrvFamilyMember who = mine == null ? null : mine.Member(m.playerid);
					if (me == null || who == null || who == me || me.Job <= who.Job)
						return;
					RemoveMember(mine, who);
					break;
				}
			case 7:	//MSGC2S_FAMILY_DEPUTE: 任免 (nPost 0 成员, 1 副手, 2 让位)
				{
					MSGC2S_FAMILY_DEPUTE m = MySerializer.Deserialize<MSGC2S_FAMILY_DEPUTE>(body);
					SrvFamilyMember who = mine == null ? null : mine.Member(m.playerid);
					if (me == null || me.Job != JOB_SHAIKH || who == null || who == me || m.nPost < 0 || m.nPost > 2)
						return;
					who.Job = (byte)m.nPost;
					if (m.nPost == JOB_SHAIKH)
						me.Job = JOB_MASS;
					foreach (SrvFamilyMember changed in new SrvFamilyMember[] { who, me })
					{
						SendToFamily(mine, MemberUpdate(mine, changed));
						SendTo(changed.RoleId, RelationSync(changed.RoleId, mine));
					}
					break;
				}
			case 26:	//MSGC2S_FAMILY_PRAY: 每日每种一次, 得声望 (军团经验与个人贡献)
				{
					MSGC2S_FAMILY_PRAY m = MySerializer.Deserialize<MSGC2S_FAMILY_PRAY>(body);
					//当日已祈福的类型记在脚本变量里: 进图时随之下发, 新的一天同其他当日次数归零 (PvpAndPve.cs NewDay)
					if (me == null || m.prayType < 1 || m.prayType > 3 || Var(prayVars[m.prayType - 1]) != 0)
						return;
					uint prestige = (uint)(Math.Max(10, 100 + 15 * (role.Level - 21)) * (m.prayType == 1 ? 1 : m.prayType == 2 ? 5 : 10));
					me.Contribute += prestige;
					me.Contributed = (uint)(SrvWorld.NowMs() / 1000);
					mine.Credit += prestige;
					AddLog(mine, role.Name, prestige);
					Program.Log("gate", role.Name + " prays (" + m.prayType + ") for union '" + mine.Name + "': +" + prestige);
					foreach (SrvFamilyMember o in mine.Members)
						SendTo(o.RoleId, FamilyInfo(mine, o.RoleId));
					SendToFamily(mine, MemberUpdate(mine, me));	//成员表里他的贡献
					SetVar(prayVars[m.prayType - 1], 1);
					break;
				}
			case 27:	//MSGC2S_FAMILY_ENTERRSELFEGION: 进入本军团的领地
				{
					if (me == null)
						return;
					inFamilyRegion.Add(role.Id);
					Program.Log("gate", role.Name + " enters the region of union '" + mine.Name + "'");
					SendRgnEnter(FAMILY_REGION_MAP, 5f, 5f, (uint)SCENETYPE.ROOM_USAGE_FAMILYREGION, 0);
					FamilyBoss(0);
					break;
				}
			default:
				handled = false;
				break;
		}
	}

	//军团首领: 0 只报状态 (ghbs1-3, 当日是否已召唤), 1-3 在领地里召唤该首领, 每日每种一次
	void FamilyBoss(uint type)
	{
		SrvFamily f = FamilyOf(role.Id);
		if (f == null)
			return;
		int today = (int)(SrvWorld.NowMs() / 86400000);
		KeyValuePair<int, HashSet<uint>> done;
		if (!familyBosses.TryGetValue(f.Id, out done) || done.Key != today)
			familyBosses[f.Id] = done = new KeyValuePair<int, HashSet<uint>>(today, new HashSet<uint>());
		if (type != 0)
		{
			if (type > 3 || !inFamilyRegion.Contains(role.Id) || !done.Value.Add(type))
			{
				FamilyTip("union boss " + type + " not summoned");
				return;
			}
			Program.Log("gate", role.Name + " summons union boss " + type + " of '" + f.Name + "'");
		}
		for (uint t = 1; t <= 3; t++)
		{
			if (type != 0 && t != type)
				continue;
			//各人的脚本变量: 新的一天同其他当日次数归零 (PvpAndPve.cs NewDay)
			SrvGate g;
			if (type == 0)
				SetVar("ghbs" + t, done.Value.Contains(t) ? 1 : 0);
			else
				foreach (SrvFamilyMember m in f.Members)
					if (inFamilyRegion.Contains(m.RoleId) && online.TryGetValue(m.RoleId, out g) && !g.conn.Closed)
						g.SetVar("ghbs" + t, 1);
		}
	}

	// ---------------- K2-K4: 商会战 (城战). 时间取活动表 TradeWar="1" 一行的 IsTips="1" 时间 (每周 Week 日 Hour:Min 起 LastTime 秒),
	// 与客户端 UITradeWar 的开放判断同源. 战时先进战场的军团占城, 它的人都走了城归下一个还在场的军团;
	// 战毕占城军团的会长为城主, 城主可从本军团成员中任命 4 个官职; 他人可膜拜城主, 占城军团成员可领一次战利品.
	public const int TRADEWAR_MAP = 301;
	const byte CITYJOB_KING = 1, CITYJOB_DAOSHI = 3, CITYJOB_SHASHOU = 2, CITYJOB_MEMBER = 4;
	public const int WORSHIP_MONEY = 100;

	class SrvCityWar
	{
		public long Start;	//正在进行的一场的开始 (ms), 0 为没有在打
		public readonly List<uint> InWar = new List<uint>();	//战场里的角色, 先来的在前
		public uint Holder;	//正占城的军团
		public long HoldSince;
		public uint City;	//城主所在的军团
		public uint WinTimes;
		public readonly uint[] Seats = new uint[5];	//官职: 0 城主, 1-2 DAOSHI, 3-4 SHASHOU
		public uint Worship;
		public readonly Dictionary<uint, long> Worshipped = new Dictionary<uint, long>();	//角色 -> 膜拜之日
		public readonly HashSet<uint> Rewarded = new HashSet<uint>();
	}

	static readonly Dictionary<int, SrvCityWar> cityWars = new Dictionary<int, SrvCityWar>();
	static int[] warTime;

	/// <summary>商会战的 周几, 时, 分, 持续秒数</summary>
	static int[] WarTime()
	{
		if (warTime != null)
			return warTime;
		warTime = new int[] { 6, 20, 0, 1800 };
		System.Xml.Linq.XElement t = SrvRoom.Table("xml_other_activities");
		if (t != null)
			foreach (System.Xml.Linq.XElement a in t.Elements("Active"))
				if ((string)a.Attribute("TradeWar") == "1")
					foreach (System.Xml.Linq.XElement tm in a.Descendants("Time"))
						if ((string)tm.Attribute("IsTips") == "1")
						{
							warTime = new int[] { (int)tm.Attribute("Week"), (int)tm.Attribute("Hour"), (int)tm.Attribute("Min"), (int)a.Attribute("LastTime") };
							return warTime;
						}
		return warTime;
	}

	/// <summary>包含 now 的一场, 否则下一场的开始 (ms)</summary>
	static long WarStart(long now)
	{
		int[] w = WarTime();
		DateTime d = DateTimeOffset.FromUnixTimeMilliseconds(now).UtcDateTime;
		DateTime s = d.Date.AddDays(w[0] - (int)d.DayOfWeek).AddHours(w[1]).AddMinutes(w[2]);
		if (s.AddSeconds(w[3]) < d)
			s = s.AddDays(7);
		return (long)(s - DateTime.UnixEpoch).TotalMilliseconds;
	}

	/// <summary>本区的城战, 按时钟推进: 到点开战, 过点 (或时钟拨回) 结束并立城主</summary>
	SrvCityWar CityWar()
	{
		SrvCityWar w;
		if (!cityWars.TryGetValue(ticket.Zone.zoneid, out w))
			cityWars[ticket.Zone.zoneid] = w = new SrvCityWar();
		long now = SrvWorld.NowMs(), start = WarStart(now);
		if (w.Start != 0 && (now < w.Start || now > w.Start + WarTime()[3] * 1000L))
			EndWar(w);
		if (w.Start == 0 && start <= now)
		{
			w.Start = start;
			w.InWar.Clear();
			w.Holder = 0;
		}
		return w;
	}

	void EndWar(SrvCityWar w)
	{
		SrvFamily f = FamilyById(w.Holder);
		if (f != null && f.Leader != null)
		{
			w.WinTimes = w.City == f.Id ? w.WinTimes + 1 : 1;
			w.City = f.Id;
			Array.Clear(w.Seats, 0, w.Seats.Length);
			w.Seats[0] = f.Leader.RoleId;
			w.Worship = 0;
			w.Worshipped.Clear();
			w.Rewarded.Clear();
			Program.Log("gate", "union war over: '" + f.Name + "' holds the city, king " + f.Leader.RoleId);
		}
		foreach (SrvGate g in OnlineIn(ticket.Zone.zoneid))
			if (g.role != null && w.InWar.Contains(g.role.Id))
				g.SendRgnEnter(g.role.MapId, g.role.X, g.role.Z, 0, 0);
		w.Start = 0;
		w.InWar.Clear();
		w.Holder = 0;
	}

	/// <summary>占城的军团: 战场里先来的、有军团的那位的军团; 变了就告诉战场里的人</summary>
	void UpdateHolder(SrvCityWar w)
	{
		uint holder = 0;
		foreach (uint id in w.InWar)
		{
			SrvFamily f = FamilyOf(id);
			if (f != null)
			{
				holder = f.Id;
				break;
			}
		}
		if (holder == w.Holder)
			return;
		w.Holder = holder;
		w.HoldSince = SrvWorld.NowMs();
		foreach (uint id in w.InWar)
			SendTo(id, Occupy(w));
	}

	static MSGS2C_FVF_FAMILYOCCUPY Occupy(SrvCityWar w)
	{
		SrvFamily f = FamilyById(w.Holder);
		MSGS2C_FVF_FAMILYOCCUPY o = new MSGS2C_FVF_FAMILYOCCUPY();
		o.familyName = f == null ? string.Empty : f.Name;
		o.countTime = f == null ? 0 : (uint)((SrvWorld.NowMs() - w.HoldSince) / 1000);
		return o;
	}

	/// <summary>MSGC2S_MISC_CHUANSONG type 5: 战时有军团的角色进战场</summary>
	void JoinTradeWar()
	{
		SrvCityWar w = CityWar();
		if (w.Start == 0 || FamilyOf(role.Id) == null || w.InWar.Contains(role.Id))
		{
			FamilyTip("may not join the union war now");
			return;
		}
		w.InWar.Add(role.Id);
		Program.Log("gate", role.Name + " joins the union war");
		SendRgnEnter(TRADEWAR_MAP, 5f, 5f, (uint)SCENETYPE.ROOM_USAGE_TRADEWAR, 0);
		UpdateHolder(w);
		conn.Send(Occupy(w));
	}

	byte CityJob(SrvCityWar w, uint roleId)
	{
		int pos = Array.IndexOf(w.Seats, roleId);
		return pos == 0 ? CITYJOB_KING : pos == 1 || pos == 2 ? CITYJOB_DAOSHI : pos > 2 ? CITYJOB_SHASHOU : (byte)0;
	}

	MemberListInfo CityMember(SrvCityWar w, SrvFamilyMember m)
	{
		SrvRole r = RoleById(m.RoleId);
		MemberListInfo i = new MemberListInfo();
		i.playerID = m.RoleId;
		i.name = r == null ? string.Empty : r.Name;
		i.level = r == null ? 1u : (uint)r.Level;
		i.job = CityJob(w, m.RoleId);
		if (i.job == 0)
			i.job = CITYJOB_MEMBER;
		i.fight = r == null ? 0 : FightPower(r);
		return i;
	}

	/// <summary>GM: tradewar 把服务器时钟拨到下一场商会战开始; tradewar end 拨过它的结束 (立城主) 再拨回真实时间</summary>
	public string TradeWarGm(string arg)
	{
		SrvCityWar w = CityWar();
		if (arg == "end")
		{
			if (w.Start == 0)
				return "no union war";
			MoveClock(SrvWorld.ClockShiftMs + w.Start + WarTime()[3] * 1000L + 1000 - SrvWorld.NowMs());
			CityWar();
			MoveClock(0);
			SrvFamily f = FamilyById(w.City);
			return "union war over, city held by " + (f == null ? "nobody" : f.Name);
		}
		if (w.Start == 0)
			MoveClock(SrvWorld.ClockShiftMs + WarStart(SrvWorld.NowMs()) + 1000 - SrvWorld.NowMs());
		CityWar();
		return "union war open";
	}

	bool TradeWar(byte type, byte[] body)
	{
		SrvCityWar w = CityWar();
		SrvFamily city = FamilyById(w.City), mine = FamilyOf(role.Id);
		SrvFamilyMember king = city == null ? null : city.Leader;
		if (king != null && w.Seats[0] != king.RoleId)
		{
			Array.Clear(w.Seats, 0, w.Seats.Length);
			w.Seats[0] = king.RoleId;
		}
		switch (type)
		{
			case 1:	//MSGC2S_FVF_QUERYINFO: 城主与官职
				{
					MSGS2C_FVF_QUERYINFO q = new MSGS2C_FVF_QUERYINFO();
					List<TradeSantoMember> seats = new List<TradeSantoMember>();
					if (king != null)
					{
						q.myJob = CityJob(w, role.Id);
						q.familyName = city.Name;
						q.familyID = city.Id;
						q.familyRank = (uint)FamilyRank(city);
						q.worshipNum = w.Worship;
						q.winTimes = w.WinTimes;
						for (byte pos = 0; pos < w.Seats.Length; pos++)
						{
							SrvRole r = w.Seats[pos] == 0 || city.Member(w.Seats[pos]) == null ? null : RoleById(w.Seats[pos]);
							if (r != null)
								seats.Add(new TradeSantoMember { playerID = r.Id, name = r.Name, pos = pos });
						}
					}
					q.data = seats.ToArray();
					q.num = (uint)q.data.Length;
					conn.Send(q);
					return true;
				}
			case 10:	//MSGC2S_FVF_QUERYCONWINTIMES: 本军团占城的连胜次数
				{
					MSGS2C_FVF_QUERYCONWINTIMES c = new MSGS2C_FVF_QUERYCONWINTIMES();
					c.conWinTimes = king != null && mine == city ? w.WinTimes : 0;
					conn.Send(c);
					return true;
				}
			case 2:	//MSGC2S_FVF_QUERYMEMBERLIST: 占城军团的成员与官职
				{
					if (king == null)
						return true;
					MSGS2C_FVF_QUERYMEMBERLIST l = NewMsg<MSGS2C_FVF_QUERYMEMBERLIST>();
					List<MemberListInfo> list = new List<MemberListInfo>();
					foreach (SrvFamilyMember m in city.Members)
						list.Add(CityMember(w, m));
					l.data = list.ToArray();
					l.num = (uint)l.data.Length;
					conn.Send(l);
					return true;
				}
			case 3:	//MSGC2S_FVF_APPOINT: 城主任命本军团成员 (官职 1-4)
				{
					MSGC2S_FVF_APPOINT m = MySerializer.Deserialize<MSGC2S_FVF_APPOINT>(body);
					SrvFamilyMember who = city == null ? null : city.Member(m.playerID);
					if (king == null || king.RoleId != role.Id || who == null || who == king || m.pos < 1 || m.pos > 4)
						return true;
					for (int i = 1; i < w.Seats.Length; i++)
						if (w.Seats[i] == who.RoleId)
							w.Seats[i] = 0;
					w.Seats[m.pos] = who.RoleId;
					Program.Log("gate", role.Name + " appoints " + who.RoleId + " to city seat " + m.pos);
					MSGS2C_FVF_APPOINT a = NewMsg<MSGS2C_FVF_APPOINT>();
					a.MemberInfo = CityMember(w, who);
					conn.Send(a);
					return true;
				}
			case 4:	//MSGC2S_FVF_WORSHIP: 膜拜城主, 每人每日一次, 得银两
				{
					long today = SrvWorld.NowMs() / 86400000;
					long day;
					if (king == null || king.RoleId == role.Id)
						return true;
					if (w.Worshipped.TryGetValue(role.Id, out day) && day == today)
					{
						Notify(WORSHIPPED_TODAY);
						return true;
					}
					w.Worshipped[role.Id] = today;
					w.Worship++;
					role.Money += WORSHIP_MONEY;
					SendGold();
					MSGS2C_FVF_WORSHIP r = new MSGS2C_FVF_WORSHIP();
					r.worshipNum = w.Worship;
					conn.Send(r);
					return true;
				}
			case 5:	//MSGC2S_FVF_REWARDGIFT: 占城军团的成员各领一次战利品 (xml_other_TradeWarGoods 的物品)
				{
					if (king == null || mine != city)
						Notify(REWARD_NOT_HOLDER);
					else if (!w.Rewarded.Add(role.Id))
						Notify(REWARD_TAKEN);
					else
					{
						System.Xml.Linq.XElement t = SrvRoom.Table("xml_other_TradeWarGoods");
						foreach (System.Xml.Linq.XElement g in t == null ? new System.Xml.Linq.XElement[0] : t.Elements("Goods"))
						{
							SrvGoodsDef def;
							if (GoodsTable.TryGetValue((int)g.Attribute("Index"), out def))
								BagGive(Bag, def, 1, true);
						}
						Program.Log("gate", role.Name + " collects the union war reward");
					}
					return true;
				}
			case 6:	//MSGC2S_FVF_LEAVECOPY: 离开战场, 回原来的地图
				{
					if (!w.InWar.Remove(role.Id))
						return true;
					SendRgnEnter(role.MapId, role.X, role.Z, 0, 0);
					UpdateHolder(w);
					return true;
				}
			case 8:	//MSGC2S_FVF_LEFTTIME: 本场结束的时刻 (秒)
				{
					MSGS2C_FVF_LEFTTIME l = new MSGS2C_FVF_LEFTTIME();
					l.leftTime = w.Start == 0 ? 0 : (w.Start / 1000 + WarTime()[3]);
					conn.Send(l);
					if (w.InWar.Contains(role.Id))
						conn.Send(Occupy(w));
					return true;
				}
		}
		return false;
	}
	const int WORSHIPPED_TODAY = 156007, REWARD_NOT_HOLDER = 156008, REWARD_TAKEN = 156005;
}
