/*
 * Drives a game client through sign-in, server, role and reconnect flows by a PlayerSession. Each
 * test runs UI commands by object path, then waits with Until for a label or object that shows the
 * server's answer. Tests that need a second session call EngineHost.Reset() between the two, and
 * one server-side step goes through GameServerFixture.Command. xUnit builds a new instance for
 * each test, so each test gets a new PlayerSession, keeps its Account and disposes the session
 * afterwards. The engine collection keeps these tests from running at the same time as the other
 * tests of that collection.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of area B after sign-in: server, role list, create, delete, enter the world; and A6 from the world.
[Collection("engine")]
public class AccountRoleJobTests : IDisposable
{
	const string LoginPanel = PlayerSession.LoginPanel;
	const string Hud = PlayerSession.Hud;
	const string Server = PlayerSession.Server;

	readonly PlayerSession p = new PlayerSession();
	readonly string account;

	public AccountRoleJobTests()
	{
		account = p.Account;
	}

	public void Dispose()
	{
		p.Dispose();
	}

	// B7: choosing a server from the list leads to its role screen; signed in again, the last-server shortcut
	// enters that server, also of the second zone group
	[Fact]
	public void B7_ChooseServerOpensItsRoleScreen()
	{
		// Enters 4区 建业 once, so that the sign-in after EngineHost.Reset() has a last server to
		// offer.
		p.SignInAndEnterServer(account, null, "4区 建业", 1);
		EngineHost.Reset();
		p.SignIn(account);
		Assert.Equal("Zone 2", PlayerSession.Label(LoginPanel + "/ServerUI/Panel_MaxServer/Gread_Maxserver/BegServer1/label_setver"));	// the zone group's button
		p.Run("click " + LoginPanel + "/ServerUI/Item_LastZone");
		p.Run("click " + LoginPanel + "/ServerUI/Btn_EnterServer");
		// Until polls because the role screen opens only after the server answers; the server
		// label shows which server was entered.
		p.Until(() => PlayerSession.Label(LoginPanel + "/CreatRoleUI/TopRight/Server_Info/Label_Server") == "4区 建业");
		// The name input shows the create-role form: this account never made a role on that
		// server.
		Assert.NotNull(GameHost.Find(LoginPanel + "/CreatRoleUI/Bottom/Input_Name"));
	}

	// B11 and B14: a new role of the chosen class is created and enters the world; the HUD shows it, the sheet its class
	[Fact]
	public void B11_B14_CreateRoleEntersTheWorld()
	{
		p.SignInAndEnterServer(account);
		// Btn_Wizard picks the class, and the sheet must then read Mage, so the class shown
		// follows the button.
		p.CreateRole(account, "Btn_Wizard");
		// The HUD name equal to the account shows that the role was made under the name CreateRole
		// was given.
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
		Assert.Equal("1", PlayerSession.Label(Hud + "/Label_Lv"));
		p.Run("click " + Hud);
		p.Until(() => PlayerSession.Label(PlayerSession.Ui + "/Anchor(Center)/UIMainMenu/UI_01Character/UI_CharacterEquip/Label_occ") == "Mage");
	}

	// B11: an empty name, one of more than twelve letters and one another role holds are refused with a tip each,
	// and no role is made
	[Fact]
	public void B11_TakenNameIsRefused()
	{
		p.SignInAndEnterServer(account);
		p.CreateRole(account);
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();
		// A second account, the first one's name plus b, so that the role name account is already
		// held by another account's role.
		p.SignInAndEnterServer(account + "b");
		// An empty name first, then Thirteenchars, thirteen letters, one past twelve; each refusal
		// is answered by its own tip.
		RefusedName("CreatRoleUI/Bottom/Input_Name", "", "CreatRoleUI/Btn_CreatRole", "Please enter a role name");
		RefusedName("CreatRoleUI/Bottom/Input_Name", "Thirteenchars", "CreatRoleUI/Btn_CreatRole", "The role name is too long");
		// The same name as the first account's role, so only the taken-name check can refuse it.
		p.CreateRole(account);
		// Matched anywhere under UIRoot, not at the tip path the other refusals read.
		p.Until(() => p.Show("UIRoot").Contains("already taken"));
		// The create-role screen still standing shows that no role was made.
		Assert.NotNull(GameHost.Find(LoginPanel + "/CreatRoleUI"));
	}

	// the name typed into the login panel's INPUT and sent by its BUTTON is refused with the TIP, which is closed
	void RefusedName(string input, string name, string button, string tip)
	{
		p.Run("input " + LoginPanel + "/" + input + " " + name);
		p.Run("click " + LoginPanel + "/" + button);
		p.Until(() => PlayerSession.Label("UIRoot/Child0/MessageTip(Clone)/SpritLabel") == tip);
		// Closing the tip lets the next refusal's Until read a new tip at the same path rather
		// than this one.
		p.Run("click UIRoot/Child0/MessageTip(Clone)/btn_Close");
	}

	// B10, B14 and B12: signing in again lists the role; it enters the world; deleted, the role screen is empty
	[Fact]
	public void B10_B12_RoleListEnterAndDelete()
	{
		p.SignInAndEnterServer(account);
		p.CreateRole(account);
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();

		p.SignInAndEnterServer(account, account);
		// Deleting asks for a confirmation; btn_OK on the message tip gives it.
		p.Run("click " + LoginPanel + "/EnterGameUI/TopLeft/Btn_DeltRole");
		p.Run("click UIRoot/Child0/MessageTip(Clone)/btn_OK");
		// With its only role deleted, the account is back on the create-role screen, which is what
		// the wait looks for.
		p.Until(() => GameHost.Find(LoginPanel + "/CreatRoleUI") != null);
	}

	// B14: an existing role enters the world from the role list
	[Fact]
	public void B14_ExistingRoleEntersTheWorld()
	{
		p.SignInAndEnterServer(account);
		p.CreateRole(account);
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();

		p.SignInAndEnterServer(account, account);
		// Btn_EnterGame on the role list, not CreateRole, so the role that enters is the one kept
		// from the first session.
		p.Run("click " + LoginPanel + "/Btn_EnterGame");
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
	}

	// A6: from the world, the system settings' return-to-login, confirmed, brings back the login screen
	[Fact]
	public void A6_ReturnToLoginFromTheWorld()
	{
		p.EnterWorld();
		// Three clicks in order: open the settings, ask to return to login, then confirm in the
		// tip that asks.
		p.Run("click UIRoot/Camera/Anchor/Panel/Anchor(TopRight)/Function/Btn_Setting");
		p.Run("click UIRoot/Camera/Anchor/Panel/Anchor(Center)/UISystemSetting/BtnToLogin");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// The Facebook login button marks the login screen; the HUD must be gone along with the
		// world.
		p.Until(() => GameHost.Find(LoginPanel + "/Login/Center/btn_FacebookLogin") != null);
		Assert.Null(GameHost.Find(Hud));
	}

	// B9: a full server puts the player in its queue, shows the place, then lets the player in
	[Fact]
	public void B9_FullServerQueuesThenLetsIn()
	{
		p.SignIn(account);
		// ChooseServer alone, so the queue label can be read before the role screen opens.
		p.ChooseServer("4区 建业", 1);
		p.Until(() => PlayerSession.Label(LoginPanel + "/ShowEnqueue/LabelNum") == "Your place in the queue: 1");	// nobody waits ahead
		p.Until(() => PlayerSession.Label(LoginPanel + "/CreatRoleUI/TopRight/Server_Info/Label_Server") == "4区 建业");
	}

	// B13: a role the server marks for renaming asks for a new name before it enters; seven letters are too many;
	// the list then shows the new name
	[Fact]
	public void B13_ForcedRename()
	{
		p.EnterWorld();
		EngineHost.Reset();
		// The answer is the text after -> in the server's log line: one role of this account is
		// now marked.
		Assert.Equal("1 role(s) must rename", GameServerFixture.Command("rename " + account));
		p.SignInAndEnterServer(account, account);
		p.Run("click " + LoginPanel + "/Btn_EnterGame");
		p.Until(() => GameHost.Find(LoginPanel + "/EnterGameUI/Center/ChaneRoleName/Input") != null);
		// Sevenle is seven letters, 28 bytes of UTF-32, past the form's 24.
		RefusedName("EnterGameUI/Center/ChaneRoleName/Input", "Sevenle", "EnterGameUI/Center/ChaneRoleName/Btn_OK", "The role name is too long");
		// Substring(1, 5) needs an account of at least six characters; R plus five letters gives
		// six.
		string name = "R" + account.Substring(1, 5);	// the form takes 24 bytes of UTF-32: six letters
		p.Run("input " + LoginPanel + "/EnterGameUI/Center/ChaneRoleName/Input " + name);
		p.Run("click " + LoginPanel + "/EnterGameUI/Center/ChaneRoleName/Btn_OK");
		// The role list's name label shows the new name once the list comes back.
		p.Until(() => PlayerSession.Label(LoginPanel + "/EnterGameUI/Bottom/RoleName/label_name") == name);
	}

	// A3: the server drops the connection; the next request notices it, the client signs in again by itself
	// and is back in the world, where the request then gets its answer
	[Fact]
	public void A3_ReconnectAfterTheServerDrops()
	{
		const string Power = PlayerSession.Ui + "/Anchor(TopLeft)/Btn_PowerSplit";
		const string Total = PlayerSession.Ui + "/Anchor(Center)/UIAttackValueShow/AttackValue";
		p.EnterWorld();
		GameServerFixture.Command("drop");
		p.Host.Wait(1);
		// This first click is the request that meets the dropped connection; the second, after
		// UntilSignedInAgain, is the one expected to get 100.
		p.Run("click " + Power);
		UntilSignedInAgain();
		p.Run("click " + Power);
		p.Until(() => PlayerSession.Label(Total) == "100");
	}

	// A5: back from more than two minutes in the background (no frames run meanwhile) the game tells the player
	// and drops the connection; closing the tip signs in again and the world answers as before
	[Fact]
	public void A5_LongBackgroundThenResume()
	{
		const string Power = PlayerSession.Ui + "/Anchor(TopLeft)/Btn_PowerSplit";
		const string Total = PlayerSession.Ui + "/Anchor(Center)/UIAttackValueShow/AttackValue";
		p.EnterWorld();
		EngineHost.ApplicationPause(true);
		// 121 seconds: one second past two minutes, with the pause on while the test thread
		// sleeps.
		System.Threading.Thread.Sleep(TimeSpan.FromSeconds(121));
		EngineHost.ApplicationPause(false);
		p.Until(() => p.Show("UIRoot/Camera").Contains("You have been offline too long"));
		// Closing the tip starts the new sign-in, so the spinner wait must follow it.
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_Close");
		UntilSignedInAgain();
		p.Run("click " + Power);
		p.Until(() => PlayerSession.Label(Total) == "100");
	}

	// the reconnect's spinner is seen, then gone: back in the world. Seen first, as it may show only when the
	// sign-in starts (after A5's tip, a shape query sent meanwhile on the closed connection raises a tip that
	// hides it; the closed tip, not yet destroyed, takes it and goes with it)
	void UntilSignedInAgain()
	{
		p.Until(() => GameHost.Find("UIRoot/Camera/WaitForServer1/Wait") != null);
		// A longer limit, 60, since the whole sign-in runs while the spinner shows.
		p.Until(() => GameHost.Find("UIRoot/Camera/WaitForServer1/Wait") == null, 60);
	}
}
