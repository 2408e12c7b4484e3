using System.Net;
using System.Net.Sockets;
using UnityEngine;

// Starts the game server stand-in once, in this process, on free ports of this machine; the CDN
// host name is mapped to it, and the gameconfigure it serves names its login server.
public static class GameServerFixture
{
	static readonly object s_lock = new object();
	static bool s_started;

	public static int CdnPort { get { return Program.CdnPort; } }

	public static void Start()
	{
		lock (s_lock)
		{
			if (!s_started)
				Program.Start(new string[] { "--login-port", FreePort(), "--gate-port", FreePort(), "--cdn-port", FreePort() });
			s_started = true;
		}
		EngineHost.HostMap[GameHost.CdnHost] = "127.0.0.1:" + CdnPort;
	}

	static string FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port.ToString();
	}
}
