/*
 * Keeps one GameServer process for the whole test run and lets tests reach it through its console.
 * Start launches it once under a lock and gathers every line it writes into a shared list. It
 * returns only after the server's CDN line, and every call maps the CDN host to it. Command writes
 * a line to the server's input; Expect then waits on the shared list, woken by the output handler,
 * for the matching log line. PublisherSdk.Charged is routed to a charged console command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// Starts the game server stand-in once, as its own process (the built GameServer, as the README's command
// does), on free ports of this machine; the CDN host name is mapped to it, and the gameconfigure it serves
// names its login server. Its standard input is the operator's console; a payment that a test sets as paid
// reaches it there, as the publisher's payment service would tell it.
public static class GameServerFixture
{
	static readonly object s_lock = new object();
	/// <summary>
	/// Every line the server has written, in order; guarded by a lock on the list itself, which is
	/// also the monitor Expect waits on.
	/// </summary>
	static readonly List<string> s_lines = new List<string>();
	/// <summary>
	/// Null until the first Start, so Command and Expect need Start to have run.
	/// </summary>
	static Process s_server;

	public static int CdnPort;

	public static void Start()
	{
		lock (s_lock)
		{
			if (s_server == null)
			{
				CdnPort = int.Parse(FreePort());
				ProcessStartInfo psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
				// Fresh login and gate ports go only on the command line; only the CDN port is
				// kept, for the host map.
				foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), "--login-port", FreePort(), "--gate-port", FreePort(), "--cdn-port", CdnPort.ToString() })
					psi.ArgumentList.Add(a);
				psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
				psi.UseShellExecute = false;
				s_server = Process.Start(psi);
				// A null Data marks the end of output; the pulse still wakes Expect, so it can see
				// HasExited and stop waiting.
				s_server.OutputDataReceived += (o, e) => { lock (s_lines) { if (e.Data != null) s_lines.Add(e.Data); Monitor.PulseAll(s_lines); } };
				s_server.BeginOutputReadLine();
				// Kill(true) ends the server and its child processes when the test process exits.
				AppDomain.CurrentDomain.ProcessExit += (o, e) => s_server.Kill(true);
				Expect("[server] CDN ");
				// A payment a test marks as paid becomes the console line charged ACCOUNT ARGS.
				PublisherSdk.Charged = (account, args) => Command("charged " + account + " " + args);
			}
		}
		EngineHost.HostMap[GameHost.CdnHost] = "127.0.0.1:" + CdnPort;
	}

	// a line typed at the server's console (drop, rename NAME, clock SECONDS, clock reset); its answer
	public static string Command(string line)
	{
		int from;
		lock (s_lines)
			from = s_lines.Count;
		s_server.StandardInput.WriteLine(line);
		s_server.StandardInput.Flush();
		string answer = Expect("[command] " + line + " -> ", from);
		// Keeps everything after the first ' -> ': a line ending ' -> 1 role(s) must rename', as
		// B13 gets, gives '1 role(s) must rename'.
		return answer.Substring(answer.IndexOf(" -> ") + 4);
	}

	// waits for the server's log line (from the line numbered from on) that holds text
	public static string Expect(string text, int from = 0)
	{
		// One deadline, 60 s from the call, however often the monitor wakes.
		DateTime end = DateTime.Now.AddSeconds(60);
		lock (s_lines)
			while (true)
			{
				// With the default from of 0, the whole log is searched, so a line written before
				// the call also matches.
				for (int i = from; i < s_lines.Count; i++)
					if (s_lines[i].Contains(text))
						return s_lines[i];
				// Lines already scanned are skipped after the next wake-up.
				from = s_lines.Count;
				// Monitor.Wait releases the lock while it waits and returns false at the deadline;
				// once past it, the wait is zero and the method throws.
				if (s_server.HasExited || !Monitor.Wait(s_lines, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero))
					throw new InvalidOperationException("the server stand-in did not log '" + text + "'");
			}
	}

	static string FreePort()
	{
		// Port 0 makes the system pick an unused loopback port, which is read back before the
		// listener stops.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port.ToString();
	}
}
