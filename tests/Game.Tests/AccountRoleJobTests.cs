using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of area B after sign-in: server, role list, create, delete, enter the world; and A2, A6 in the world.
[Collection("engine")]
public class AccountRoleJobTests : IDisposable
{
	const string LoginPanel = "UIRoot/Camera/Anchor/Panel/LoginPanel";
	const string Hud = "UIRoot/Camera/Anchor/Panel/Anchor(TopLeft)/HeadUI";
	const string Server = "1区 洛阳";

	readonly StringWriter output = new StringWriter();
	GameHost host;
	readonly string account = "a" + Guid.NewGuid().ToString("N").Substring(0, 8);

	public AccountRoleJobTests()
	{
		GameServerFixture.Start();
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "sanguo-tests-" + Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		PublisherSdk.Account = null;
		EngineHost.Reset();
	}

	static string Label(string path)
	{
		GameObject go = GameHost.Find(path);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	void Until(Func<bool> condition)
	{
		Assert.True(host.WaitUntil(condition, 30), output.ToString());
	}

	// boots, signs in through the SDK and picks the server from the login server's list
	// ... and waits for the role screen: the creation screen, or the list showing the role
	void SignInAndEnterServer(string who, string role = null)
	{
		host = new GameHost(output);
		host.Start();
		Until(() => GameHost.Find(LoginPanel + "/Login/Center/btn_FacebookLogin") != null);
		PublisherSdk.Account = who + "|secret1";
		host.Run("click " + LoginPanel + "/Login/Center/btn_FacebookLogin");
		string row = null;
		Until(() =>
		{
			for (int i = 0; i < 4 && row == null; i++)
				if (Label(LoginPanel + "/ServerUI/Panel_MinServer/Grid/server" + i + "/Label") == Server)
					row = LoginPanel + "/ServerUI/Panel_MinServer/Grid/server" + i;
			return row != null;
		});
		host.Run("click " + row);
		host.Run("click " + LoginPanel + "/ServerUI/Btn_EnterServer");
		if (role == null)
			Until(() => Label(LoginPanel + "/CreatRoleUI/TopRight/Server_Info/Label_Server") == Server);
		else
			Until(() => Label(LoginPanel + "/EnterGameUI/Bottom/RoleName/label_name") == role);
	}

	void CreateRole(string name)
	{
		host.Run("click " + LoginPanel + "/CreatRoleUI/Right/Check_Profession/Btn_Warrior");
		host.Run("input " + LoginPanel + "/CreatRoleUI/Bottom/Input_Name " + name);
		host.Run("click " + LoginPanel + "/CreatRoleUI/Btn_CreatRole");
	}

	// B7: choosing a server from the list leads to its role screen
	[Fact]
	public void B7_ChooseServerOpensItsRoleScreen()
	{
		SignInAndEnterServer(account);
		Assert.NotNull(GameHost.Find(LoginPanel + "/CreatRoleUI/Bottom/Input_Name"));
	}

	// B11 and B14: a new role is created and enters the world; the HUD shows it
	[Fact]
	public void B11_B14_CreateRoleEntersTheWorld()
	{
		SignInAndEnterServer(account);
		CreateRole(account);
		Until(() => Label(Hud + "/Label_Name") == account);
		Assert.Equal("1", Label(Hud + "/Label_Lv"));
	}

	// B11: a name another role holds is refused with a tip, and no role is made
	[Fact]
	public void B11_TakenNameIsRefused()
	{
		SignInAndEnterServer(account);
		CreateRole(account);
		Until(() => Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();
		SignInAndEnterServer(account + "b");
		CreateRole(account);
		Until(() => host.Show("UIRoot").Contains("already taken"));
		Assert.NotNull(GameHost.Find(LoginPanel + "/CreatRoleUI"));
	}

	// B10, B14 and B12: signing in again lists the role; it enters the world; deleted, the role screen is empty
	[Fact]
	public void B10_B12_RoleListEnterAndDelete()
	{
		SignInAndEnterServer(account);
		CreateRole(account);
		Until(() => Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();

		SignInAndEnterServer(account, account);
		host.Run("click " + LoginPanel + "/EnterGameUI/Right/Role00");
		host.Run("click " + LoginPanel + "/Btn_DeltRole");
		host.Run("click UIRoot/Child0/MessageTip(Clone)/btn_OK");
		Until(() => GameHost.Find(LoginPanel + "/CreatRoleUI") != null);
	}

	// B14: an existing role enters the world from the role list
	[Fact]
	public void B14_ExistingRoleEntersTheWorld()
	{
		SignInAndEnterServer(account);
		CreateRole(account);
		Until(() => Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();

		SignInAndEnterServer(account, account);
		host.Run("click " + LoginPanel + "/Btn_EnterGame");
		Until(() => Label(Hud + "/Label_Name") == account);
	}

	// A6: from the world, the system settings' return-to-login, confirmed, brings back the login screen
	[Fact]
	public void A6_ReturnToLoginFromTheWorld()
	{
		SignInAndEnterServer(account);
		CreateRole(account);
		Until(() => Label(Hud + "/Label_Name") == account);
		host.Run("click UIRoot/Camera/Anchor/Panel/Anchor(TopRight)/Function/Btn_Setting");
		host.Run("click UIRoot/Camera/Anchor/Panel/Anchor(Center)/UISystemSetting/BtnToLogin");
		host.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Until(() => GameHost.Find(LoginPanel + "/Login/Center/btn_FacebookLogin") != null);
		Assert.Null(GameHost.Find(Hud));
	}
}
