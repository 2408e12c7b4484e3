using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of areas P (pets & mounts), Q (daimons) and R (settings, support, GM), run the way a player runs them.
[Collection("engine")]
public class JobsPQRTests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Setting = Ui + "/Anchor(Center)/UISystemSetting";
	const string BtnSetting = Ui + "/Anchor(TopRight)/Function/Btn_Setting";
	const string Menu = Ui + "/Anchor(Center)/UIMainMenu";

	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	static bool Checked(string path)
	{
		GameObject go = GameHost.Find(path);
		return go != null && go.GetComponent<UICheckbox>().isChecked;
	}

	// R1: a setting changed in the system settings is saved in PlayerPrefs when the window closes,
	// and the game started again shows it
	[Fact]
	public void R1_SettingIsSavedAndKept()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/HOC") != null);
		Assert.False(Checked(Setting + "/HOC"));
		p.Run("click " + Setting + "/HOC");
		p.Run("click " + Setting + "/CM");
		Assert.True(Checked(Setting + "/HOC"));
		p.Run("click " + Setting + "/BtnClose");
		p.Until(() => GameHost.Find(Setting + "/HOC") == null);
		Assert.StartsWith("1_0_0_0_0_0_", PlayerPrefs.GetString("K_SS"));
		Assert.Contains("K_SS", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

		EngineHost.Reset();
		p.SignInAndEnterServer(p.Account, p.Account);
		p.Run("click " + PlayerSession.LoginPanel + "/Btn_EnterGame");
		p.Until(() => PlayerSession.Label(PlayerSession.Hud + "/Label_Name") == p.Account);
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/HOC") != null);
		Assert.True(Checked(Setting + "/HOC"));
		Assert.True(Checked(Setting + "/CM"));
		Assert.False(Checked(Setting + "/HSC"));
	}

	// R2: "escape" is answered by the server with its cooldown; the save button then counts it down
	[Fact]
	public void R2_EscapeStartsItsCooldown()
	{
		LocalSetting.SysSetting.lastSettingTime = 0;
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/BtnToSave/label") != null);
		p.Run("click " + Setting + "/BtnToSave");
		p.Until(() => LocalSetting.SysSetting.lastSettingTime > 0);
		p.Run("click " + Setting + "/BtnClose");
		p.Run("click " + BtnSetting);
		p.Until(() => PlayerSession.Label(Setting + "/BtnToSave/label") != null);
		Assert.Matches("^0[45]:[0-5][0-9]$", PlayerSession.Label(Setting + "/BtnToSave/label"));
	}

	// R7: the settings window asks the platform which accounts are linked and shows each button's state
	[Fact]
	public void R7_SettingsShowLinkedAccounts()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => PlayerSession.Label(Setting + "/BtnFacebookIn/label") == "Link account");
		Assert.Equal("Link account", PlayerSession.Label(Setting + "/BtnGoogleAndGameCenterIn/label"));
		Assert.Equal("fb_02", GameHost.Find(Setting + "/BtnFacebookIn/bg").GetComponent<UISlicedSprite>().spriteName);
		Assert.Equal("google_02", GameHost.Find(Setting + "/BtnGoogleAndGameCenterIn/bg").GetComponent<UISlicedSprite>().spriteName);
	}

	// the HUD's head opens the main menu: its prefab wires the head's click to the HUD's controller
	void OpenMainMenu()
	{
		p.Run("click " + PlayerSession.Hud);
		p.Until(() => GameHost.Find(Menu) != null);
	}

	// Q1: the character page's magic-soul tab opens the daimon window on its "owned" page
	[Fact]
	public void Q1_DaimonWindowOpens()
	{
		p.EnterWorld();
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_MagicSoul");
		p.Until(() => GameHost.Find(Menu + "/UI_01Character/UIDaimon/HaveUI") != null);
		Assert.True(Checked(Menu + "/UI_01Character/UIDaimon/CheckBox_Type/Btn_Have"));
		Assert.NotNull(GameHost.Find(Menu + "/UI_01Character/UIDaimon/RoleInfo"));
		Assert.Null(GameHost.Find(Menu + "/UI_01Character/UIDaimon/GetMagicUI"));
		// the eight daimon slots, each with the level that opens it (xml_other_daimonLevel)
		p.Until(() => PlayerSession.Label(Menu + "/UI_01Character/UIDaimon/RoleInfo/DaimonList/DaimonItem7/needLevel") == "LV.50");
		Assert.Equal("LV.30", PlayerSession.Label(Menu + "/UI_01Character/UIDaimon/RoleInfo/DaimonList/DaimonItem0/needLevel"));
	}
}
