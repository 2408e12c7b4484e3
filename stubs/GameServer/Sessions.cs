// Stand-in for the game's servers: the login server session (version, account login/register, server list, hand-off) and the gateway session (roles, entering the map, timers).
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

public class SrvLogin
{
	readonly SrvConn conn;
	SrvAccount account;
	int gameType = (int)EGAMETYPE.Beta;
	bool verified;

	public SrvLogin(SrvConn c)
	{
		conn = c;
	}

	public void Run()
	{
		Program.Log("login", "client connected from " + conn.RemoteIp);
		byte[] body;
		while ((body = conn.Read()) != null)
		{
			if (body.Length < 2)
				continue;
			byte cmd = body[0], param = body[1];
			Program.Log("login", "<- cmd " + cmd + " param " + param);
			if (cmd != 104)
				continue;
			lock (SrvWorld.Lock)
				Handle(param, body);
		}
		Program.Log("login", "client closed");
	}

	void Fail(LOGIN_RETURN code)
	{
		ServerReturnLoginFailedCmd f = new ServerReturnLoginFailedCmd();
		f.byReturnCode = (byte)code;
		Program.Log("login", "login failed: " + code);
		conn.Send(f);
	}

	void Handle(byte param, byte[] body)
	{
		switch (param)
		{
			case 120:	//UserVerifyVerCmd
				{
					UserVerifyVerCmd m = MySerializer.Deserialize<UserVerifyVerCmd>(body);
					if (m.version != SrvWorld.VERSION)
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_VERSIONERROR);
						return;
					}
					verified = true;
					ReturnClientIP ip = new ReturnClientIP();
					ip.pstrIP = conn.RemoteIp;
					conn.Send(ip);
					break;
				}
			case 30:	//UserLoginInLoginCmd
				{
					UserLoginInLoginCmd m = MySerializer.Deserialize<UserLoginInLoginCmd>(body);
					Login(SrvWorld.Text(m.pstrName), SrvWorld.Text(m.pstrPassword), m.gmaetype);
					break;
				}
			case 39:	//UserLoginBaseInLoginCmd
				{
					UserLoginBaseInLoginCmd m = MySerializer.Deserialize<UserLoginBaseInLoginCmd>(body);
					Login(SrvWorld.Text(m.pstrName), SrvWorld.Text(m.pstrPassword), m.gmaetype);
					break;
				}
			case 35:	//stUserQuickLoginInLoginCmd: 以本机 mac 为帐号, 无密码
				{
					stUserQuickLoginInLoginCmd m = MySerializer.Deserialize<stUserQuickLoginInLoginCmd>(body);
					int n = 0;
					while (n < m.mac.Length && m.mac[n] != 0)
						n++;
					string mac = Encoding.ASCII.GetString(m.mac, 0, n).Trim();
					if (!verified || mac.Length == 0)
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_USERDATANOEXIST);
						return;
					}
					SrvAccount a;
					if (!SrvWorld.Accounts.TryGetValue(mac, out a))
						a = SrvWorld.NewAccount(mac, string.Empty);
					else if (!string.IsNullOrEmpty(a.Password))
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_PASSWORDERROR);
						return;
					}
					LoggedIn(a);
					break;
				}
			case 37:	//UserLoginRegisterCmd
				{
					UserLoginRegisterCmd m = MySerializer.Deserialize<UserLoginRegisterCmd>(body);
					string name = SrvWorld.Text(m.pstrName), pw = SrvWorld.Text(m.pstrPassword);
					UserRegisterResultCmd res = new UserRegisterResultCmd();
					if (SrvWorld.Accounts.ContainsKey(name))
						res.result = (int)REGTYPE.EREGISTER_RESULT_REPEAT;
					else if (name.Length < 4 || name.Length > 14 || pw.Length < 6 || pw.Length > 16)
						res.result = (int)REGTYPE.EREGISTER_RESULT_FAILD;
					else
					{
						SrvWorld.NewAccount(name, pw);
						res.result = (int)REGTYPE.EREGISTER_RESULT_SUCESS;
					}
					Program.Log("login", "register '" + name + "': " + (REGTYPE)res.result);
					conn.Send(res);
					break;
				}
			case 32:	//SelectServerQuestCmd
				{
					SelectServerQuestCmd m = MySerializer.Deserialize<SelectServerQuestCmd>(body);
					if (account == null || m.accid != account.Id)
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_USERDATANOEXIST);
						return;
					}
					ServerInfo zone = SrvWorld.FindZone(m.zoneid, m.zoneindex);
					if (zone == null || zone.state == (int)ESERVERSTATE.ESERVER_CLOSE)
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_GATEWAYNOTAVAILABLE);
						return;
					}
					SrvTicket t = SrvWorld.NewTicket(account, zone);
					ReturnLoginOKCmd ok = new ReturnLoginOKCmd();
					ok.dwUserID = account.Id;
					ok.loginTempID = t.LoginTempId;
					ok.pstrIP = "127.0.0.1";
					ok.wdPort = (ushort)Program.GatePort;
					Program.Log("login", account.Name + " -> zone " + zone.zoneid + " (" + zone.szName + ")");
					conn.Send(ok);
					break;
				}
		}
	}

	void Login(string name, string password, int gametype)
	{
		if (!verified)
		{
			Fail(LOGIN_RETURN.LOGIN_RETURN_VERSIONERROR);
			return;
		}
		if (gametype != 0)
			gameType = gametype;
		if (name.Length == 0)
		{
			Fail(LOGIN_RETURN.LOGIN_RETURN_USERDATANOEXIST);
			return;
		}
		SrvAccount a;
		if (!SrvWorld.Accounts.TryGetValue(name, out a))
		{
			//新帐号: 首次登录即以此密码建号
			if (password.Length == 0)
			{
				Fail(LOGIN_RETURN.LOGIN_RETURN_PASSWORDERROR);
				return;
			}
			a = SrvWorld.NewAccount(name, password);
			Program.Log("login", "new account '" + name + "'");
		}
		else if (a.Password != password)
		{
			Fail(LOGIN_RETURN.LOGIN_RETURN_PASSWORDERROR);
			return;
		}
		LoggedIn(a);
	}

	void LoggedIn(SrvAccount a)
	{
		account = a;
		Program.Log("login", "account '" + a.Name + "' (accid " + a.Id + ") logged in");
		LoginReturnServerListCmd list = new LoginReturnServerListCmd();
		list.accid = a.Id;
		List<ServerInfo> zones = new List<ServerInfo>();
		foreach (ServerInfo z in SrvWorld.Zones)
		{
			ServerInfo s = new ServerInfo();
			s.zoneid = z.zoneid;
			s.zoneindex = z.zoneindex;
			s.gametype = gameType;
			s.state = z.state;
			s.nettype = z.nettype;
			List<SrvRole> roles = a.RolesIn(z.zoneid);
			if (roles.Count > 0)
			{
				s.userlevel = (byte)roles[0].Level;
				s.szUserName = roles[0].Name;
			}
			s.szName = z.szName;
			zones.Add(s);
		}
		list.data = zones.ToArray();
		list.num = list.data.Length;
		conn.Send(list);
		//各服的角色信息 (登录界面显示)
		foreach (ServerInfo s in zones)
		{
			if (string.IsNullOrEmpty(s.szUserName))
				continue;
			UpdateLoginUserInfo u = new UpdateLoginUserInfo();
			u.serverid = s.zoneid;
			u.userlevel = s.userlevel;
			u.szUserName = s.szUserName;
			conn.Send(u);
		}
	}
}

public partial class SrvGate
{
	public static readonly List<SrvConn> Live = new List<SrvConn>();
	readonly SrvConn conn;
	SrvTicket ticket;
	SrvRole role;
	bool verified;
	bool keyed;
	LoginGatewayOK pendingKey;
	Timer clock;

	public SrvGate(SrvConn c)
	{
		conn = c;
		conn.SendMode = SrvConn.PLAIN;	//网关在发密钥前明文下发, 客户端的包仍用 RC5
	}

	/// <summary>按角色记的状态: 本角色的那份, 第一次用到时建起</summary>
	T Mine<T>(Dictionary<uint, T> states) where T : new()
	{
		T s;
		if (!states.TryGetValue(role.Id, out s))
			states[role.Id] = s = new T();
		return s;
	}

	public void Run()
	{
		Program.Log("gate", "client connected from " + conn.RemoteIp);
		lock (Live)
			Live.Add(conn);
		try
		{
			byte[] body;
			while ((body = conn.Read()) != null)
			{
				if (body.Length < 2)
					continue;
				byte cmd = body[0], param = body[1];
				if (cmd != 2)
					Program.Log("gate", "<- cmd " + cmd + " param " + param + (cmd == 21 && body.Length > 14 ? " type " + body[14] : ""));
				lock (SrvWorld.Lock)
					Handle(cmd, param, body);
			}
		}
		finally
		{
			conn.Closed = true;	//客户端已走: 不再算在线
			if (clock != null)
				clock.Dispose();
			lock (Live)
				Live.Remove(conn);
			if (role != null)
				lock (SrvWorld.Lock)
				{
					offlineAt[role.Id] = (uint)(SrvWorld.NowMs() / 1000);
					if (listsSent)
						SendRelationUpdate();	//名单里有本角色的在线角色: 已下线
					TellAround();	//看得见他的玩家不再看见他 (RGNDELSHAPE)
				}
			Program.Log("gate", "client closed");
		}
	}

	void Fail(LOGIN_RETURN code)
	{
		ServerReturnLoginFailedCmd f = new ServerReturnLoginFailedCmd();
		f.byReturnCode = (byte)code;
		Program.Log("gate", "login failed: " + code);
		conn.Send(f);
	}

	void Handle(byte cmd, byte param, byte[] body)
	{
		if (cmd == 104)
			HandleLogon(param, body);
		else if (cmd == 24 && keyed)
			HandleSelect(param, body);
		else if (cmd == 2 && keyed)
			HandleTimer(param, body);
		else if (cmd == CMD.MSG_C2LOGIC && keyed && role != null)
			HandleLogic(param, body);
		else if (cmd == 85 && param == 3 && keyed && role != null)	//stUserRechargeVerify
			RechargeVerify(MySerializer.Deserialize<stUserRechargeVerify>(body));
		else if (cmd == CMD.CMD_FEEDBACK && keyed && role != null)
			Feedback(body);
		else if (cmd == 59 && keyed && role != null)
			Rank(param, body);
	}

	void HandleLogon(byte param, byte[] body)
	{
		switch (param)
		{
			case 120:	//UserVerifyVerCmd
				{
					UserVerifyVerCmd m = MySerializer.Deserialize<UserVerifyVerCmd>(body);
					verified = m.version == SrvWorld.VERSION;
					if (!verified)
						Fail(LOGIN_RETURN.LOGIN_RETURN_VERSIONERROR);
					break;
				}
			case 5:	//PasswdLogonUserCmd
				{
					PasswdLogonUserCmd m = MySerializer.Deserialize<PasswdLogonUserCmd>(body);
					SrvTicket t;
					if (!verified)
						return;
					if (!SrvWorld.Tickets.TryGetValue(m.loginTempID, out t) || t.Owner.Id != m.dwUserID)
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_TIMEOUT);
						return;
					}
					SrvWorld.Tickets.Remove(m.loginTempID);
					ticket = t;
					LoginGatewayOK ok = new LoginGatewayOK();
					SrvWorld.Rand.NextBytes(ok.key);
					ok.keyOffset = (uint)SrvWorld.Rand.Next(0, 13);
					ok.msgOffset = (uint)SrvWorld.Rand.Next(1, 100000);
					pendingKey = ok;
					if (t.Zone.state == (int)ESERVERSTATE.ESERVER_FULL)
						Queue();
					else
						HandKey();
					break;
				}
			case 24:	//LoginGatewayOK 客户端回发确认, 之后双向异或
				{
					if (pendingKey == null)
						return;
					conn.Key = BitConverter.ToUInt32(pendingKey.key, (int)pendingKey.keyOffset);
					conn.RecvMode = SrvConn.XOR;
					conn.SendMode = SrvConn.XOR;
					keyed = true;
					pendingKey = null;
					Thread.Sleep(100);	//客户端回发后才启用密钥
					SendRoles();
					break;
				}
		}
	}

	void HandKey()
	{
		conn.SendMode = SrvConn.PLAIN;
		conn.Send(pendingKey);
		conn.RecvMode = SrvConn.PLAIN;
	}

	static readonly Dictionary<int, List<SrvConn>> queues = new Dictionary<int, List<SrvConn>>();	//爆满的服各自的等待队列

	//爆满的服: 排在该服已在等待的会话之后, 显示前面的人数加一; 每 2 秒队首进入, 后面的前进一位
	void Queue()
	{
		List<SrvConn> queue;
		lock (SrvWorld.Lock)
		{
			if (!queues.TryGetValue(ticket.Zone.zoneid, out queue))
				queues[ticket.Zone.zoneid] = queue = new List<SrvConn>();
			queue.Add(conn);
		}
		conn.SendMode = SrvConn.PLAIN;
		new Thread(() =>
		{
			for (int rank = 0; rank != 1; )
			{
				lock (SrvWorld.Lock)
					rank = conn.Closed ? 0 : queue.IndexOf(conn) + 1;
				if (rank == 0)
					break;
				SendRankListWaiting w = new SendRankListWaiting();
				w.rank = (uint)rank;
				conn.Send(w);
				Thread.Sleep(2000);
			}
			lock (SrvWorld.Lock)
			{
				queue.Remove(conn);
				if (!conn.Closed)
					HandKey();
			}
		}) { IsBackground = true }.Start();
	}

	List<SrvRole> Roles
	{
		get { return ticket.Owner.RolesIn(ticket.Zone.zoneid); }
	}

	void SendRoles()
	{
		UserInfoUserCmd u = new UserInfoUserCmd();
		List<SrvRole> roles = Roles;
		for (int i = 0; i < roles.Count && i < SrvWorld.MAX_ROLES; i++)
		{
			SrvRole r = roles[i];
			SelectUserInfo s = u.charInfo[i];
			s.CharID = r.Id;
			s.CharName = r.Name;
			s.Level = r.Level;
			s.Occupation = r.Occupation;
			s.Gender = r.Gender;
			s.nHead = r.Head;
			s.nStature = r.Stature;
			s.nConstellation = r.Constellation;
		}
		Program.Log("gate", ticket.Owner.Name + " zone " + ticket.Zone.zoneid + ": " + roles.Count + " role(s)");
		conn.Send(u);
	}

	SrvRole FindRole(uint id)
	{
		foreach (SrvRole r in Roles)
			if (r.Id == id)
				return r;
		return null;
	}

	//0 可用, 1 重复, 2 含关键字/不合法
	int CheckName(string name)
	{
		if (name.Length == 0 || CONST.MyEncoding.GetByteCount(name) > 24)
			return 2;
		foreach (char ch in name)
			if (char.IsWhiteSpace(ch) || char.IsControl(ch) || "<>'\"\\/%&".IndexOf(ch) >= 0)
				return 2;
		if (SrvWorld.NameTaken(ticket.Zone.zoneid, name))
			return 1;
		return 0;
	}

	void HandleSelect(byte param, byte[] body)
	{
		switch (param)
		{
			case 6:	//CheckNameSelectUserCmd: 原样返回并填 err_code
				{
					CheckNameSelectUserCmd m = MySerializer.Deserialize<CheckNameSelectUserCmd>(body);
					m.name = SrvWorld.Text(m.name);
					m.err_code = CheckName(m.name);
					if (m.err_code == 0 && Roles.Count >= SrvWorld.MAX_ROLES)
						m.err_code = 10;
					Program.Log("gate", "check name '" + m.name + "': " + m.err_code);
					conn.Send(m);
					break;
				}
			case 2:	//CreateSelectUserCmd
				{
					CreateSelectUserCmd m = MySerializer.Deserialize<CreateSelectUserCmd>(body);
					string name = SrvWorld.Text(m.szRoleName);
					int err = CheckName(name);
					if (err == 0 && Roles.Count >= SrvWorld.MAX_ROLES)
						err = 10;
					if (err != 0)
					{
						CheckNameSelectUserCmd c = new CheckNameSelectUserCmd();
						c.name = name;
						c.err_code = err;
						conn.Send(c);
						return;
					}
					SrvRole r = new SrvRole();
					r.Id = SrvWorld.NewRoleId();
					r.Name = name;
					r.Gender = (byte)m.nSex;
					r.Occupation = (byte)m.nOccupation;
					r.Country = m.btCountry;
					r.Head = m.nHead;
					r.Stature = m.nStature;
					r.Constellation = m.nConstellation;
					r.MapId = SrvWorld.StartMap;
					Roles.Add(r);
					Program.Log("gate", "created role " + r.Id + " '" + name + "' occupation " + r.Occupation + " sex " + r.Gender);
					SendRoles();
					break;
				}
			case 4:	//stLabelDeleteCharSelectUserCmd
				{
					stLabelDeleteCharSelectUserCmd m = MySerializer.Deserialize<stLabelDeleteCharSelectUserCmd>(body);
					SrvRole r = FindRole(m.charid);
					if (r != null)
					{
						Roles.Remove(r);
						Program.Log("gate", "deleted role " + r.Id + " '" + r.Name + "'");
					}
					SendRoles();
					break;
				}
			case 22:	//SelectChangeName: 强制改名后的新名字
				{
					SelectChangeName m = MySerializer.Deserialize<SelectChangeName>(body);
					SrvRole r = FindRole(m.id);
					string name = SrvWorld.Text(m.name);
					if (r == null)
						return;
					if (CheckName(name) != 0)
					{
						SelectChangeName again = new SelectChangeName();
						again.id = r.Id;
						again.name = r.Name;
						conn.Send(again);
						return;
					}
					r.Name = name;
					r.NeedRename = false;
					SendRoles();
					break;
				}
			case 3:	//LoginSelectUserCmd
				{
					LoginSelectUserCmd m = MySerializer.Deserialize<LoginSelectUserCmd>(body);
					SrvRole r = FindRole(m.charNo);
					if (r == null)
					{
						Fail(LOGIN_RETURN.LOGIN_RETURN_USERDATANOEXIST);
						return;
					}
					if (r.NeedRename)
					{
						SelectChangeName ask = new SelectChangeName();
						ask.id = r.Id;
						ask.name = r.Name;
						conn.Send(ask);
						return;
					}
					EnterWorld(r);
					break;
				}
		}
	}

	void EnterWorld(SrvRole r)
	{
		bool first = role == null;
		role = r;
		OutOfRooms();	//登录进的是房间外的世界
		Program.Log("gate", "role " + r.Id + " '" + r.Name + "' enters map " + r.MapId);
		if (r.Hp == 0)	//C15: 倒下时退出的角色如死亡框倒数完回城复活: 出生点, 满血满蓝
		{
			r.Hp = r.MaxHp;
			r.Mp = r.MaxMp;
			r.X = new SrvRole().X;
			r.Z = new SrvRole().Z;
		}
		SendGameTime();
		//先发主角数据 (进图时 UIManager.OnLoginGame 就要用主角), 再进图
		MSGS2C_PLAYERDATAANSWER data = (MSGS2C_PLAYERDATAANSWER)Activator.CreateInstance(typeof(MSGS2C_PLAYERDATAANSWER), true);
		data.dwCharID = r.Id;
		data.data = SrvBlob.PlayerData(r);
		data.num = data.data.Length;
		conn.Send(data);
		SendRgnEnter(r.MapId, r.X, r.Z, 0, first ? 1 : 0);
		if (clock == null)
			clock = new Timer(_ => { lock (SrvWorld.Lock) { if (!conn.Closed) SendGameTime(); } }, null, 60000, 60000);
	}

	// 进图 (地图 map 的 x, z; usage: 房间用途), 角色所在阵营随之下发
	int clientMap;	//客户端所在的地图 (最近一次 RGNENTER)
	object copyRun;	//客户端所在的那一趟副本 (单人副本, 竞技场, 劫镖, 队伍的一趟): 里面只看得见同一趟的角色; 世界与共用的房间为 null
	readonly HashSet<uint> shown = new HashSet<uint>();	//客户端所示的其他玩家 (最近一次周围名单, WorldAndCombat.cs SendAround)
	bool loading;	//客户端在载入地图 (RGNENTER 到 REQ_LOADRES_CLIENT): 不发周围名单与形象, 载完再发

	void SendRgnEnter(int map, float x, float z, uint usage, int loginType, object run = null)
	{
		clientMap = map;
		copyRun = run;
		loading = true;
		shown.Clear();
		TellAround();	//原先与现在看得见他的玩家重新得知周围有谁 (不再看见的收到 RGNDELSHAPE)
		MSGS2C_RGNENTER enter = new MSGS2C_RGNENTER();
		enter.nMapID = enter.nMapResID = enter.nRegionID = enter.nRegionResID = map;
		enter.nMaxLevelControl = 200;
		enter.fX = x;
		enter.fZ = z;
		enter.usage = usage;
		enter.occupationcountry = role.Country;
		enter.loginType = loginType;
		conn.Send(enter);
	}

	// 脚本对话框 (回答由 MSGC2S_SCRIPT_MSGBOX 带回 script); param 为 null 则 5 个 0, 参数串为空
	void SendMsgBox(int script, SCRIPT_SHOW_TYPE type, int context, int time, int[] param, string text)
	{
		MSGS2C_SCRIPT_MSGBOX m = new MSGS2C_SCRIPT_MSGBOX();
		m.nScriptID = script;
		m.nBoxtype = (int)type;
		m.nContextIndex = context;
		m.nTime = time;
		m.nParam = param ?? new int[5];
		m.szParam = text;
		m.data = new byte[4];
		m.num = m.data.Length;
		conn.Send(m);
	}

	void SendGameTime()
	{
		GameTimeTimerUserCmd t = new GameTimeTimerUserCmd();
		t.qwGameTime = (ulong)SrvWorld.NowMs();
		t.qwUTCGameTime = (ulong)SrvWorld.NowMs() / 1000;	//UTC 秒 (GameApp.UTCServerTime 按秒走)
		conn.Send(t);
	}

	void HandleTimer(byte param, byte[] body)
	{
		switch (param)
		{
			case 4:	//stPingTimeTimerUserCmd: 原样带回客户端的时间
				{
					stPingTimeTimerUserCmd m = MySerializer.Deserialize<stPingTimeTimerUserCmd>(body);
					stPingTimeTimerUserCmd p = new stPingTimeTimerUserCmd();
					p.dwTime = m.dwTime;
					conn.Send(p);
					break;
				}
			case 3:	//UserGameTimeTimerUserCmd: 客户端报时, 偏差大则校正
				{
					UserGameTimeTimerUserCmd m = MySerializer.Deserialize<UserGameTimeTimerUserCmd>(body);
					if (Math.Abs((long)m.qwGameTime - SrvWorld.NowMs()) > 5000)
						SendGameTime();
					break;
				}
		}
	}

	// the answers of each part of the game stand in a file of their own (named for what they answer), as a part of this class
	partial void WorldAndCombat(byte package, byte[] body, ref bool handled);
	partial void CharacterAndBag(byte package, byte[] body, ref bool handled);
	partial void EquipmentAndSkills(byte package, byte[] body, ref bool handled);
	partial void QuestsAndSocial(byte package, byte[] body, ref bool handled);
	partial void TradeUnion(byte package, byte[] body, ref bool handled);
	partial void RechargeAndRewards(byte package, byte[] body, ref bool handled);
	partial void PvpAndPve(byte package, byte[] body, ref bool handled);
	partial void PetsDaimonsAndSettings(byte package, byte[] body, ref bool handled);
	partial void Rank(byte param, byte[] body);	// the ranking requests (cmd 59), answered in PvpAndPve.cs

	void HandleLogic(byte package, byte[] body)
	{
		bool handled = false;
		WorldAndCombat(package, body, ref handled);
		CharacterAndBag(package, body, ref handled);
		EquipmentAndSkills(package, body, ref handled);
		QuestsAndSocial(package, body, ref handled);
		TradeUnion(package, body, ref handled);
		RechargeAndRewards(package, body, ref handled);
		PvpAndPve(package, body, ref handled);
		PetsDaimonsAndSettings(package, body, ref handled);
		if (handled || package != CMD.MSG_C2LOGIC_BASEMSG || body.Length < 15)
			return;
		MSGC2S_BASEMSG m = MySerializer.Deserialize<MSGC2S_BASEMSG>(body);
		switch (m.byType)
		{
			case (byte)stMessageGameServerToClient.REQ_ROLEQUEST_NPCLIST:
				{
					//本图没有带任务的 NPC: 个数 0
					MSGS2C_NPCLISTANSWER a = new MSGS2C_NPCLISTANSWER();
					a.data = SrvBlob.Lzw(new SrvBlob().Int(0).ToArray());
					a.num = a.data.Length;
					conn.Send(a);
					break;
				}
			case (byte)stMessageGameServerToClient.REQ_LOADRES_CLIENT:
				{
					//资源加载完: 同步一次时间与主角的位置
					SendGameTime();
					break;
				}
		}
	}
}
