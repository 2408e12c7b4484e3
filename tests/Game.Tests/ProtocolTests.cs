/*
 * Checks the wire layer under the game's network code. It covers MySerializer's byte layout and
 * round trip for each [Member] form, the RC5 block cipher both ways, and LoginNet's reading of an
 * encrypted frame delivered over a real loopback socket. The socket test resets the engine before
 * building a NetManager and again in finally, because engine state is shared across the
 * collection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ProtocolTests
{
	// Every [Member] form: plain fields (base class first), fixed-size strings, fixed-size arrays,
	// a count field naming its array ([Member(i, "data")]), nested classes (in an array and alone).
	[Fact]
	public void Serializer_RoundTripsEveryMemberForm()
	{
		// login as NetManager.SendLoginMsg builds it: name of MAX_ACCNAMESIZE chars (192 bytes in UTF-32)
		UserLoginInLoginCmd login = new UserLoginInLoginCmd { pstrName = "tester\0", pstrPassword = "secret\0", pstrIP = "10.0.0.7", gmaetype = 3 };
		byte[] bytes = MySerializer.Serialize(login);
		// 6 header bytes, 192 for the name, 64 each for password and IP, and 4 for gmaetype: 330
		// bytes, the body size the frame test below relies on.
		Assert.Equal(6 + CONST.MAX_ACCNAMESIZE * 4 + 64 + 64 + 4, bytes.Length);
		Assert.Equal(new byte[] { 104, 30 }, new[] { bytes[0], bytes[1] });
		UserLoginInLoginCmd login2 = MySerializer.Deserialize<UserLoginInLoginCmd>(bytes);
		Assert.Equal(((byte)104, (byte)30, "tester", "secret", "10.0.0.7", 3),
			(login2.byCmd, login2.byParam, login2.pstrName, login2.pstrPassword, login2.pstrIP, login2.gmaetype));

		// quick login: fixed-size byte array, padded to 64
		stUserQuickLoginInLoginCmd quick = new stUserQuickLoginInLoginCmd { mac = new byte[] { 1, 2, 3 } };
		byte[] qb = MySerializer.Serialize(quick);
		Assert.Equal(6 + 64, qb.Length);
		byte[] mac = MySerializer.Deserialize<stUserQuickLoginInLoginCmd>(qb).mac;
		Assert.Equal(64, mac.Length);
		// mac[..4] takes the first four bytes: the three that were sent and the first padding
		// zero.
		Assert.Equal(new byte[] { 1, 2, 3, 0 }, mac[..4]);

		// server list: count field + array of nested classes; the count is written from the array
		LoginReturnServerListCmd list = new LoginReturnServerListCmd { accid = 77 };
		list.data = new[]
		{
			new ServerInfo { zoneid = 1, gametype = 2, zoneindex = 3, state = 4, nettype = 5, userlevel = 6, szUserName = "u1", szName = "一区" },
			new ServerInfo { zoneid = 11, gametype = 12, zoneindex = 13, state = 14, nettype = 15, userlevel = 16, szUserName = "u2", szName = "二区" },
		};
		byte[] lb = MySerializer.Serialize(list);
		// Each ServerInfo is five 4-byte fields, one 1-byte field and two 128-byte names, 277
		// bytes; with the header, accid and num that gives 6 + 8 + 554 = 568.
		Assert.Equal(6 + 4 + 4 + 2 * (5 * 4 + 1 + 128 + 128), lb.Length);
		LoginReturnServerListCmd list2 = MySerializer.Deserialize<LoginReturnServerListCmd>(lb);
		// num was never set, so reading back 2 shows it was written from data's length.
		Assert.Equal((77u, 2, 2), (list2.accid, list2.num, list2.data.Length));
		for (int i = 0; i < 2; i++)
		{
			ServerInfo a = list.data[i], b = list2.data[i];
			Assert.Equal((a.zoneid, a.gametype, a.zoneindex, a.state, a.nettype, a.userlevel, a.szUserName, a.szName),
				(b.zoneid, b.gametype, b.zoneindex, b.state, b.nettype, b.userlevel, b.szUserName, b.szName));
		}

		// a nested class as a single field, after the chain NullUserCmd -> MSGLOGIC2C -> MSGS2C_EVENTLOG
		MSGS2C_EVENTLOG_ADD ev = new MSGS2C_EVENTLOG_ADD { data = new stEventLog { nTitleIndex = 5, nContextIndex = -6, szContextParam = "p", nEventTime = 123456 } };
		MSGS2C_EVENTLOG_ADD ev2 = MySerializer.Deserialize<MSGS2C_EVENTLOG_ADD>(MySerializer.Serialize(ev));
		// msgtype comes back as 2 from the class chain itself, since ev never sets it.
		Assert.Equal((ev.byCmd, ev.byParam, (byte)2), (ev2.byCmd, ev2.byParam, ev2.msgtype));
		Assert.Equal((5, -6, "p", 123456u), (ev2.data.nTitleIndex, ev2.data.nContextIndex, ev2.data.szContextParam, ev2.data.nEventTime));
	}

	// RC5-32/12/16 as BaseNet keys it for the login server (16 zero bytes): published test vector.
	[Fact]
	public void Rc5_MatchesPublishedVector()
	{
		byte[] block = new byte[8];
		MyRC5Key key = MyRC5.RC5_32_set_key(new byte[16]);
		MyRC5.RC5_32_encrypt(ref block, 0, key);
		Assert.Equal(new byte[] { 0x21, 0xA5, 0xDB, 0xEE, 0x15, 0x4B, 0x8F, 0x6D }, block);
		// Decrypting must give back the original zero block, so the key schedule and both
		// directions agree.
		MyRC5.RC5_32_decrypt(ref block, 0, key);
		Assert.Equal(new byte[8], block);
	}

	// The login connection as NetManager drives it: the client sends an RC5 frame; the "server" echoes the
	// same bytes back in two reads (cut inside a block); BaseNet must decrypt, reassemble and queue one message.
	[Fact]
	public void BaseNet_ReassemblesRc5FrameSplitAcrossReads()
	{
		EngineHost.Reset();
		NetManager net = new GameObject("NetManager").AddComponent<NetManager>();
		// Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		LoginNet login = net.GetLoginNet();
		try
		{
			login.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			using Socket server = listener.AcceptSocket();
			// The connection completes in the background, so the state is checked only after
			// IsConnecting clears.
			Wait(() => !login.IsConnecting);
			Assert.Equal(NetState.Connected, login.State);

			login.SetUseLoginServerFirstKey();
			login.bLoginRecv = true;
			UserLoginInLoginCmd cmd = new UserLoginInLoginCmd { pstrName = "tester\0", pstrPassword = "pw\0", pstrIP = "1.2.3.4", gmaetype = 9 };
			login.SendNoCRC(MySerializer.Serialize(cmd));

			// 330 body bytes plus 4 more, rounded up to a multiple of 8 (RC5's block size): 334
			// becomes 336.
			int frameLen = (330 + 4 + 7) & ~7;
			byte[] frame = new byte[frameLen];
			server.ReceiveTimeout = 5000;
			for (int got = 0; got < frameLen; )
				got += server.Receive(frame, got, frameLen - got, SocketFlags.None);
			Assert.NotEqual((byte)104, frame[4]);   // the body went out encrypted

			// 13 bytes end inside the second 8-byte block (bytes 8 to 15), and the pause makes the
			// rest arrive in a separate read.
			server.Send(frame, 0, 13, SocketFlags.None);
			Thread.Sleep(300);
			server.Send(frame, 13, frameLen - 13, SocketFlags.None);

			CmdInfo msg = null;
			// An empty queue throws InvalidOperationException, which the poll treats as not yet.
			Wait(() => { try { msg = net.DequeueMsg(); return true; } catch (InvalidOperationException) { return false; } });
			Assert.Equal((byte)104, msg.Cmd);
			Assert.Equal(30u, msg.Param);
			UserLoginInLoginCmd back = MySerializer.Deserialize<UserLoginInLoginCmd>(msg.body);
			Assert.Equal(("tester", "pw", "1.2.3.4", 9), (back.pstrName, back.pstrPassword, back.pstrIP, back.gmaetype));
			Assert.Throws<InvalidOperationException>(() => net.DequeueMsg());   // exactly one message
		}
		finally
		{
			login.Quit();
			listener.Stop();
			EngineHost.Reset();
		}
	}

	static void Wait(Func<bool> done)
	{
		// 250 tries 20 ms apart, about 5 seconds, before the test fails.
		for (int i = 0; i < 250; i++)
		{
			if (done())
				return;
			Thread.Sleep(20);
		}
		Assert.Fail("timed out");
	}
}
