/*
 * Boots the game host against the server fixture and checks the launcher and login screens. Each
 * test starts a host with its own persistent folder, drives it with typed click commands, and
 * polls its UI through WaitUntil, Find and Show. The tests share static engine state (host map,
 * SDK account, reachability), so each restores what it changes and Dispose resets the engine for
 * the next test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of areas A and B, played through the host's typed commands against the game server stand-in.
[Collection("engine")]
public class LauncherAndLoginJobTests : IDisposable
{
	const string LoginPanel = "UIRoot/Camera/Anchor/Panel/LoginPanel";

	readonly StringWriter output = new StringWriter();
	readonly GameHost host;

	public LauncherAndLoginJobTests()
	{
		GameServerFixture.Start();
		// A new GUID folder per test, so saved data from an earlier boot never reaches this one.
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "sanguo-tests-" + Guid.NewGuid().ToString("N"));
		host = new GameHost(output);
	}

	public void Dispose()
	{
		PublisherSdk.Account = null;
		// A1 points the CDN host elsewhere; restoring the fixture's port here keeps later tests
		// from booting against a dead address.
		EngineHost.HostMap[GameHost.CdnHost] = "127.0.0.1:" + GameServerFixture.CdnPort;
		EngineHost.Reset();
	}

	void BootToLogin()
	{
		host.Start();
		Assert.True(host.WaitUntil(() => GameHost.Find(LoginPanel + "/Login/Center/btn_GoogleLogin") != null, 60), output.ToString());
	}

	// A1: the config fetch fails while the CDN is down; the tip shows, retry after it is back reaches the login screen
	[Fact]
	public void A1_RetryAfterFailedConfigFetch()
	{
		// Nothing answers at this address, so the config fetch fails and the launcher shows its
		// tip.
		EngineHost.HostMap[GameHost.CdnHost] = "127.0.0.1:1";
		host.Start();
		Assert.True(host.WaitUntil(() => host.Show("UIGameStart").Contains("Update check failed"), 60), output.ToString());
		EngineHost.HostMap[GameHost.CdnHost] = "127.0.0.1:" + GameServerFixture.CdnPort;
		host.Run("click UIGameStart/Btn_Retry");
		Assert.True(host.WaitUntil(() => GameHost.Find(LoginPanel + "/Login") != null, 60), output.ToString());
	}

	// B1: sign in with an account; the login server answers with its server list
	[Fact]
	public void B1_AccountLoginShowsServerList()
	{
		BootToLogin();
		PublisherSdk.Account = "guanyu|secret1";
		host.Run("click " + LoginPanel + "/Login/Center/btn_GoogleLogin");
		Assert.True(host.WaitUntil(() => host.Show(LoginPanel + "/ServerUI").Contains("区"), 30), output.ToString());
	}

	// a harmless mistake the code checks: the SDK's sign-in fails, the player stays on the login screen
	[Fact]
	public void B1_SignInErrorKeepsLoginScreen()
	{
		BootToLogin();
		host.Run("click " + LoginPanel + "/Login/Center/btn_GoogleLogin");
		// No account is set, so the click's sign-in fails; a fixed wait is used instead of
		// WaitUntil because the test checks that something does not appear.
		host.Wait(2);
		Assert.DoesNotContain("区", host.Show(LoginPanel + "/ServerUI"));
		Assert.NotNull(GameHost.Find(LoginPanel + "/Login/Center/btn_GoogleLogin"));
	}

	// A4: the network-state watch tells the player when the network is gone
	[Fact]
	public void A4_LostNetworkIsShown()
	{
		BootToLogin();
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		try
		{
			Assert.True(host.WaitUntil(() => host.Show("UIRoot").Contains("The network is not available."), 10), output.ToString());
		}
		finally
		{
			// Restored in finally so that a failed assertion does not leave later tests offline.
			EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
