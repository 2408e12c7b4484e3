// Stand-in for the game's servers (login server, gateway/game server, CDN): a plain local replacement that lets the client's code run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

public static class Program
{
	public static int LoginPort = 7000;
	public static int GatePort = 7001;
	public static int CdnPort = 8090;
	public static string CdnDir;

	public static int Main(string[] args)
	{
		Start(args);
		ReadCommands();
		return 0;
	}

	// the listeners start and run in the background
	public static void Start(string[] args)
	{
		LoginPort = Setting(args, "--login-port", "GAME_LOGIN_PORT", LoginPort);
		GatePort = Setting(args, "--gate-port", "GAME_GATE_PORT", GatePort);
		CdnPort = Setting(args, "--cdn-port", "GAME_CDN_PORT", CdnPort);
		CdnDir = Environment.GetEnvironmentVariable("GAME_CDN_DIR");
		if (string.IsNullOrEmpty(CdnDir))
			CdnDir = Path.Combine(SourceDir(), "cdn");
		CdnDir = Path.GetFullPath(CdnDir);
		MySerializer.Construct = false;	//客户端的消息按字段读出, 不运行其构造函数 (它们读客户端的单例, 本进程没有)

		Listen(CdnPort, "cdn", ServeHttp);
		Listen(LoginPort, "login", c => new SrvLogin(new SrvConn(c, "login")).Run());
		Listen(GatePort, "gateway", c => new SrvGate(new SrvConn(c, "gate")).Run());
		Log("server", "CDN http://127.0.0.1:" + CdnPort + "/ from " + CdnDir + "; login 127.0.0.1:" + LoginPort + "; gateway 127.0.0.1:" + GatePort + "; start map " + SrvWorld.StartMap);
	}

	static void ReadCommands()
	{
		//标准输入的管理命令: drop = 断开所有网关连接 (看客户端的断线重连); rename NAME = 该角色下次进游戏前须改名;
		//clock SECONDS = 服务器时钟前进 (在线的角色当即得知), clock reset = 回到真实时间;
		//charged ACCOUNT ARGS = 发行商的支付服务确认了一笔付款 (ARGS: "服务器|分|SKU|0", 同 unityToSDK 的 pay)
		string cmd;
		int seconds;
		while ((cmd = Console.ReadLine()) != null)
		{
			cmd = cmd.Trim();
			string answer = null;
			if (cmd.StartsWith("rename "))
				answer = RequireRename(cmd.Substring(7).Trim()) + " role(s) must rename";
			else if (cmd == "drop")
				answer = Drop() + " gateway connection(s) dropped";
			else if (cmd == "clock reset")
			{
				lock (SrvWorld.Lock)
					SrvGate.MoveClock(0);
				answer = "real time";
			}
			else if (cmd.StartsWith("clock ") && int.TryParse(cmd.Substring(6), out seconds))
			{
				lock (SrvWorld.Lock)
					SrvGate.MoveClock(SrvWorld.ClockShiftMs + seconds * 1000L);
				answer = "clock moved";
			}
			else if (cmd.StartsWith("charged ") && cmd.Split(' ').Length == 3)
			{
				SrvGate.Charged(cmd.Split(' ')[1], cmd.Split(' ')[2]);
				answer = "payment told";
			}
			if (answer != null)
				Log("command", cmd + " -> " + answer);
		}
		Thread.Sleep(Timeout.Infinite);
	}

	// closes every gateway connection, as a server going away does
	public static int Drop()
	{
		lock (SrvGate.Live)
		{
			foreach (SrvConn c in SrvGate.Live)
				c.Close();
			return SrvGate.Live.Count;
		}
	}

	// the roles of that name must take a new name before they next enter the world
	public static int RequireRename(string name)
	{
		int n = 0;
		lock (SrvWorld.Lock)
		{
			foreach (SrvAccount a in SrvWorld.Accounts.Values)
				foreach (List<SrvRole> list in a.Roles.Values)
					foreach (SrvRole r in list)
						if (r.Name == name)
						{
							r.NeedRename = true;
							n++;
						}
		}
		return n;
	}

	static int Setting(string[] args, string flag, string env, int def)
	{
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == flag)
				return int.Parse(args[i + 1]);
		string v = Environment.GetEnvironmentVariable(env);
		return string.IsNullOrEmpty(v) ? def : int.Parse(v);
	}

	public static string SourceDir([CallerFilePath] string path = "")
	{
		return Path.GetDirectoryName(path);
	}

	public static void Log(string who, string text)
	{
		Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + who + "] " + text);
	}

	static void Listen(int port, string name, Action<TcpClient> serve)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		Thread t = new Thread(() =>
		{
			while (true)
			{
				TcpClient c = l.AcceptTcpClient();
				c.NoDelay = true;
				new Thread(() =>
				{
					try { serve(c); }
					catch (Exception ex) { Log(name, "connection ended: " + ex.GetType().Name + " " + ex.Message); }
					finally { c.Close(); }
				}) { IsBackground = true }.Start();
			}
		});
		t.IsBackground = true;
		t.Start();
	}

	// CDN: HTTP/1.0, GET/HEAD of files under cdn/ by URL path (any Host header)
	static void ServeHttp(TcpClient c)
	{
		NetworkStream s = c.GetStream();
		StreamReader r = new StreamReader(s, Encoding.ASCII);
		string line = r.ReadLine();
		if (line == null)
			return;
		string h;
		while (!string.IsNullOrEmpty(h = r.ReadLine())) { }
		string[] parts = line.Split(' ');
		string method = parts[0];
		string path = parts.Length > 1 ? parts[1] : "/";
		int q = path.IndexOfAny(new[] { '?', '#' });
		if (q >= 0)
			path = path.Substring(0, q);
		if (path.StartsWith("http://") || path.StartsWith("https://"))
		{
			int slash = path.IndexOf('/', path.IndexOf("//") + 2);
			path = slash >= 0 ? path.Substring(slash) : "/";
		}
		string rel = Uri.UnescapeDataString(path).TrimStart('/');
		string file = Path.GetFullPath(Path.Combine(CdnDir, rel));
		byte[] body;
		string status;
		if ((method == "GET" || method == "HEAD") && file.StartsWith(CdnDir + Path.DirectorySeparatorChar) && File.Exists(file))
		{
			body = File.ReadAllBytes(file);
			status = "200 OK";
			//发布的 gameconfigure 指向本机登录服务器实际所在的端口
			if (Path.GetFileName(file).StartsWith("gameconfigure"))
				body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("Port=\"7000\"", "Port=\"" + LoginPort + "\""));
		}
		else
		{
			body = Encoding.ASCII.GetBytes("not found\n");
			status = "404 Not Found";
		}
		Log("cdn", method + " " + path + " -> " + status);
		string head = "HTTP/1.0 " + status + "\r\nContent-Length: " + body.Length + "\r\nContent-Type: application/octet-stream\r\nConnection: close\r\n\r\n";
		byte[] hb = Encoding.ASCII.GetBytes(head);
		s.Write(hb, 0, hb.Length);
		if (method != "HEAD")
			s.Write(body, 0, body.Length);
		s.Flush();
	}
}

/// <summary>
/// One client socket, framed as BaseNet frames it: 4-byte little-endian header (length | flags),
/// body padded so header+body is a multiple of 8; whole frame RC5 (zero key) before the gateway key,
/// then 4-byte XOR with the key handed in LoginGatewayOK.
/// </summary>
public class SrvConn
{
	public const int PLAIN = 0, RC5 = 1, XOR = 2;
	static readonly MyRC5Key zeroKey = MyRC5.RC5_32_set_key(new byte[16]);

	readonly TcpClient client;
	readonly NetworkStream stream;
	readonly string name;
	readonly object sendLock = new object();
	byte[] buf = new byte[1 << 17];
	int len;

	public int RecvMode = RC5;
	public int SendMode = RC5;
	public uint Key;
	public bool Closed;

	public SrvConn(TcpClient c, string name)
	{
		client = c;
		stream = c.GetStream();
		this.name = name;
	}

	public string RemoteIp
	{
		get { return ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString(); }
	}

	void Crypt(byte[] b, int count, int mode, bool decrypt)
	{
		if (mode == RC5)
		{
			for (int i = 0; i + 8 <= count; i += 8)
			{
				if (decrypt)
					MyRC5.RC5_32_decrypt(ref b, i, zeroKey);
				else
					MyRC5.RC5_32_encrypt(ref b, i, zeroKey);
			}
		}
		else if (mode == XOR)
		{
			MyRC5.XOR4_encrypt(ref b, count, Key);
		}
	}

	bool Fill(int need)
	{
		while (len < need)
		{
			int n = stream.Read(buf, len, buf.Length - len);
			if (n <= 0)
				return false;
			len += n;
		}
		return true;
	}

	/// <summary>Reads the next message (the body, starting at byCmd, byParam); null when the client closed.</summary>
	public byte[] Read()
	{
		if (!Fill(8))
			return null;
		byte[] first = new byte[8];
		Array.Copy(buf, first, 8);
		Crypt(first, 8, RecvMode, true);
		uint size = BitConverter.ToUInt32(first, 0) & 0xFFFF;
		int total = 4 + (int)size;
		int whole = RecvMode == PLAIN ? total : (total + 7) & ~7;
		if (!Fill(whole))
			return null;
		byte[] frame = new byte[whole];
		Array.Copy(buf, frame, whole);
		Array.Copy(buf, whole, buf, 0, len - whole);
		len -= whole;
		Crypt(frame, whole, RecvMode, true);
		byte[] body = new byte[size];
		Array.Copy(frame, 4, body, 0, (int)size);
		return body;
	}

	public void Send(object msg)
	{
		SendBytes(MySerializer.Serialize(msg), msg.GetType().Name);
	}

	public void SendBytes(byte[] body, string what)
	{
		int total = (body.Length + 4 + 7) & ~7;
		byte[] frame = new byte[total];
		BitConverter.GetBytes((uint)(total - 4)).CopyTo(frame, 0);
		body.CopyTo(frame, 4);
		lock (sendLock)
		{
			Crypt(frame, total, SendMode, false);
			try
			{
				stream.Write(frame, 0, total);
				stream.Flush();
			}
			catch (Exception)
			{
				Closed = true;
			}
		}
		Program.Log(name, "-> " + what + " (" + body.Length + " bytes)");
	}

	public void Close()
	{
		Closed = true;
		client.Close();
	}
}
