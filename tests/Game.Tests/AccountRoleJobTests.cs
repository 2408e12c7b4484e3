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

	// B7: choosing a server from the list leads to its role screen
	[Fact]
	public void B7_ChooseServerOpensItsRoleScreen()
	{
		p.SignInAndEnterServer(account);
		Assert.NotNull(GameHost.Find(LoginPanel + "/CreatRoleUI/Bottom/Input_Name"));
	}

	// B11 and B14: a new role is created and enters the world; the HUD shows it
	[Fact]
	public void B11_B14_CreateRoleEntersTheWorld()
	{
		p.SignInAndEnterServer(account);
		p.CreateRole(account);
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
		Assert.Equal("1", PlayerSession.Label(Hud + "/Label_Lv"));
	}

	// B11: a name another role holds is refused with a tip, and no role is made
	[Fact]
	public void B11_TakenNameIsRefused()
	{
		p.SignInAndEnterServer(account);
		p.CreateRole(account);
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
		EngineHost.Reset();
		p.SignInAndEnterServer(account + "b");
		p.CreateRole(account);
		p.Until(() => p.Show("UIRoot").Contains("already taken"));
		Assert.NotNull(GameHost.Find(LoginPanel + "/CreatRoleUI"));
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
		p.Run("click " + LoginPanel + "/EnterGameUI/Right/Role00");
		p.Run("click " + LoginPanel + "/Btn_DeltRole");
		p.Run("click UIRoot/Child0/MessageTip(Clone)/btn_OK");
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
		p.Run("click " + LoginPanel + "/Btn_EnterGame");
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == account);
	}

	// A6: from the world, the system settings' return-to-login, confirmed, brings back the login screen
	[Fact]
	public void A6_ReturnToLoginFromTheWorld()
	{
		p.EnterWorld();
		p.Run("click UIRoot/Camera/Anchor/Panel/Anchor(TopRight)/Function/Btn_Setting");
		p.Run("click UIRoot/Camera/Anchor/Panel/Anchor(Center)/UISystemSetting/BtnToLogin");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => GameHost.Find(LoginPanel + "/Login/Center/btn_FacebookLogin") != null);
		Assert.Null(GameHost.Find(Hud));
	}
}
