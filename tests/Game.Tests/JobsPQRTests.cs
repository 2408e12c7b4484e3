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

		p.EnterAgain();
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/HOC") != null);
		Assert.True(Checked(Setting + "/HOC"));
		Assert.True(Checked(Setting + "/CM"));
		Assert.False(Checked(Setting + "/HSC"));
	}

	// R2: "escape" moves the player back to the map's start point; the server answers with its cooldown, which the save button then counts down
	[Fact]
	public void R2_EscapeStartsItsCooldown()
	{
		LocalSetting.SysSetting.lastSettingTime = 0;
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Run("tap 100 0 1");
		p.Until(() => me.GetPosition().x > 8f);
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/BtnToSave/label") != null);
		p.Run("click " + Setting + "/BtnToSave");
		p.Until(() => LocalSetting.SysSetting.lastSettingTime > 0);
		p.Until(() => me.GetPosition().x < 6f && me.GetPosition().z < 6f);	//back at the map's start point
		p.Run("click " + Setting + "/BtnClose");
		p.Run("click " + BtnSetting);
		p.Until(() => PlayerSession.Label(Setting + "/BtnToSave/label") != null);
		Assert.Matches("^0[45]:[0-5][0-9]$", PlayerSession.Label(Setting + "/BtnToSave/label"));
	}

	// R7: the settings window asks the platform which accounts are linked and shows each button's state, and the player's
	// id; the Facebook button links that account, and the window shows it linked
	[Fact]
	public void R7_SettingsShowLinkedAccounts()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => PlayerSession.Label(Setting + "/BtnFacebookIn/label") == "Link account");
		Assert.Equal("Link account", PlayerSession.Label(Setting + "/BtnGoogleAndGameCenterIn/label"));
		Assert.Equal("fb_02", GameHost.Find(Setting + "/BtnFacebookIn/bg").GetComponent<UISlicedSprite>().spriteName);
		Assert.Equal("google_02", GameHost.Find(Setting + "/BtnGoogleAndGameCenterIn/bg").GetComponent<UISlicedSprite>().spriteName);
		Assert.StartsWith("Player ID: ", PlayerSession.Label(Setting + "/PlayerIDlabel"));
		p.Run("click " + Setting + "/BtnFacebookIn");
		p.Until(() => PlayerSession.Label(Setting + "/BtnFacebookIn/label") == "Linked");
		Assert.Equal("fb_01", GameHost.Find(Setting + "/BtnFacebookIn/bg").GetComponent<UISlicedSprite>().spriteName);
		Assert.Equal("Link account", PlayerSession.Label(Setting + "/BtnGoogleAndGameCenterIn/label"));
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

	// R3: a message typed in the feedback window goes to the GM, the whole text; the server's receipt shows a thank-you tip
	[Fact]
	public void R3_FeedbackReachesTheGm()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Run("click " + Setting + "/BtnGM");
		p.Until(() => GameHost.Find(Setting + "/UIFeedBack/ContentInput") != null);
		p.Run("input " + Setting + "/UIFeedBack/ContentInput I am stuck");
		p.Run("click " + Setting + "/UIFeedBack/BtnSend");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "Thank you, your message was sent to the GM");
		Assert.Equal("", GameHost.Find(Setting + "/UIFeedBack/ContentInput").GetComponent<UIInput>().text);
		GameServerFixture.Expect(p.Account + " feedback to GM: I am stuck");
	}

	// R3: an empty message is not sent: the window asks for the text first
	[Fact]
	public void R3_EmptyFeedbackIsRefused()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Run("click " + Setting + "/BtnGM");
		p.Until(() => GameHost.Find(Setting + "/UIFeedBack/ContentInput") != null);
		p.Run("click " + Setting + "/UIFeedBack/BtnSend");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "Please write your message first");
	}

	// R4: the settings' update-log button closes the settings and opens the notice board with the CDN's notice
	[Fact]
	public void R4_NoticeBoardShowsTheNotice()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/HOC") != null);
		p.Run("click " + Setting + "/BtnUpLog");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UINotice(Clone)/Notice/DescPanel/Tabel/Desclabel") == "Welcome to the Three Kingdoms!");
		p.Until(() => GameHost.Find(Setting + "/HOC") == null);
	}

	// R5, R6: forum and customer support are pages of the publisher's platform, opened through its SDK
	[Fact]
	public void R5_R6_ForumAndSupportOpenOnThePlatform()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/HOC") != null);
		p.Run("click " + Setting + "/BtnForum");
		Assert.Equal("http://www.mobirum.com/dragonguard", PublisherSdk.Opened);
		p.Run("click " + Setting + "/BtnKeFu");
		Assert.Matches("^gameCustomerSupport@[0-9]+$", PublisherSdk.Opened);
	}

	// R8: the push switch asks the platform to change it; the settings opened again show the platform's state
	[Fact]
	public void R8_PushSwitchIsKeptByThePlatform()
	{
		p.EnterWorld();
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/push") != null);
		bool on = GameHost.Find(Setting + "/push/check") != null;
		p.Run("click " + Setting + "/push");
		p.Until(() => (GameHost.Find(Setting + "/push/check") != null) != on);
		p.Run("click " + Setting + "/BtnClose");
		p.Run("click " + BtnSetting);
		p.Until(() => GameHost.Find(Setting + "/HOC") != null);
		Assert.NotEqual(on, GameHost.Find(Setting + "/push/check") != null);
	}

	const string Daimon = Menu + "/UI_01Character/UIDaimon";

	void OpenDaimons()
	{
		p.EnterWorld();
		OpenDaimonWindow();
	}

	// the daimon window from the character page of the main menu
	void OpenDaimonWindow()
	{
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_MagicSoul");
		p.Until(() => GameHost.Find(Daimon + "/HaveUI") != null);
	}

	// Q3: a summon for gold at the altar pays the altar's price, brings a daimon of its tier and raises the altar;
	// the day's 15 gem prayers (asked once, the box ticked) count down on their button to the window's refusal;
	// a day later (the server's clock), signed in again, the day's 15 are there again
	[Fact]
	public void Q3_SummonDaimonAtTheAltar()
	{
		p.EnterWorld();
		p.Gm("addgem 450", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 450);
		OpenDaimonWindow();
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Get");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "100");
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "200");
		p.Until(() => (PlayerSession.Label(Daimon + "/GetMagicUI/AltarDaimonInfo") ?? "").Contains("Fire Imp"));
		Assert.Contains("LV.1 HP +10", PlayerSession.Label(Daimon + "/GetMagicUI/AltarDaimonInfo"));
		Assert.Equal("900", PlayerSession.Label(Daimon + "/GetMagicUI/LableIntro/GoldLabel_"));
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGem");
		p.Until(() => p.Show("UIRoot/Camera/CheckTips(Clone)").Contains("Pray for 20 gems? (VIP0: 15 gem prayers left today; VIP0 adds 0 a day)"));
		p.Run("check UIRoot/Camera/CheckTips(Clone)/Checkbox");
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		for (int left = 14; left >= 0; left--)
		{
			p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGem/Label1") == "(" + left + "/15)");
			p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGem");
		}
		p.Until(() => p.Show("UIRoot").Contains("No gem prayers left today"));
		Assert.Equal(0, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem);
		GameServerFixture.Command("clock 90000");
		p.EnterAgain();
		OpenDaimonWindow();
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Get");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGem/Label1") == "(15/15)");
		GameServerFixture.Command("clock reset");
	}

	// Q6: the runes a summon brings (kept for the role: the player signs in again) buy a daimon of the rune shop,
	// after the player confirms the price
	[Fact]
	public void Q6_ExchangeRunesForADaimon()
	{
		OpenDaimons();
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Get");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "100");
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/LableIntro/SignLabel_") == "10");
		p.EnterAgain();
		OpenDaimonWindow();
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Exchange");
		p.Until(() => PlayerSession.Label(Daimon + "/RightPanel/Grid/ExchangeItem00/Name") != null);
		Assert.Contains("Fire Imp", PlayerSession.Label(Daimon + "/RightPanel/Grid/ExchangeItem00/Name"));
		Assert.Equal("10", PlayerSession.Label(Daimon + "/ExchangeUI/SignLabel_"));
		p.Run("click " + Daimon + "/RightPanel/Grid/ExchangeItem00");
		p.Until(() => GameHost.Find("UIRoot/Camera/MessageTip(Clone)/btn_OK") != null);
		Assert.Contains("runes for [1eff00]Fire Imp[-]?", p.Show("UIRoot/Camera/MessageTip(Clone)"));	// the whole name
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => PlayerSession.Label(Daimon + "/ExchangeUI/SignLabel_") == "0");
		Assert.Equal(2, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count);
	}

	// Q5: on the upgrade page a daimon swallows all the others and takes their experience
	[Fact]
	public void Q5_DaimonSwallowsTheOthers()
	{
		OpenDaimons();
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Get");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "100");
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "200");
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "300");
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Upgrade");
		p.Until(() => GameHost.Find(Daimon + "/RightPanel/Grid/MagicItem01") != null);
		p.Run("click " + Daimon + "/RightPanel/Grid/MagicItem00");
		p.Until(() => GameHost.Find(Daimon + "/UISwallowChose") != null);
		p.Run("click " + Daimon + "/UISwallowChose/Btn_AllSelect");
		p.Run("click " + Daimon + "/UISwallowChose/Btn_SwallowSelect");
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Until(() => me.MyDaimonList.Count == 1 && me.MyDaimonList[0].curexp > 0);
		Assert.Equal("Frost\u00a0Wisp", UnitySingleton<DataManager>.Instance.GetString(me.MyDaimonList[0].daimoninfo.TextNameIndex));
		Assert.Equal(50, me.MyDaimonList[0].curexp);
	}

	const string Pets = Menu + "/UI_02RidePet/UI_Pet";
	const string PetBag = Menu + "/UI_Package";

	void OpenPets()
	{
		p.EnterWorld();
		OpenMainMenu();
		OpenPetTab();
	}

	// the pet tab of the open main menu
	void OpenPetTab()
	{
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Run("click " + Menu + "/UI_02RidePet/CheckBox_Ride_Pet/Btn_Pet");
		p.Until(() => GameHost.Find(Pets + "/UIPetSquad") != null);
	}

	// P1: the pet tab opens the squad page with the pet bag beside it: the new role's two pets in its 16 cells
	[Fact]
	public void P1_PetWindowShowsThePetBag()
	{
		OpenPets();
		Assert.True(Checked(Pets + "/CheckBtn/CheckSquad"));
		p.Until(() => PlayerSession.Label(PetBag + "/Package_Content/Label_Capacity") == "2/16");
		Assert.Equal("[ffffff]1[-]", PlayerSession.Label(PetBag + "/Package_Box/Box_PackageItem1/Label_Strength"));
		Assert.Equal("", PlayerSession.Label(PetBag + "/Package_Box/Box_PackageItem2/Label_Strength"));
	}

	// P2: on the property page a pet chosen in the bag shows its name, level and the stats of its level
	[Fact]
	public void P2_PetProperties()
	{
		OpenPets();
		p.Run("click " + Pets + "/CheckBtn/CheckProperty");
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => (PlayerSession.Label(Pets + "/UIPetProperty/PetInfo/lable_name") ?? "").StartsWith("[ffffff]Little "));
		Assert.Equal("Lv.1/60", PlayerSession.Label(Pets + "/UIPetProperty/PetInfo/lable_level"));
		Assert.Equal("100", PlayerSession.Label(Pets + "/UIPetProperty/PetPropertyInfo/HplInfo/hpvalue"));
	}

	// P3: a pet chosen in the bag on the squad page is deployed into the first free place of the squad
	[Fact]
	public void P3_DeployPetInTheSquad()
	{
		OpenPets();
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => PlayerSession.Label(Pets + "/UICheckPetProperty/Btn_Add/Label") == "Deploy");
		p.Run("click " + Pets + "/UICheckPetProperty/Btn_Add");
		p.Until(() => PlayerSession.Label(Pets + "/UIPetSquad/PetSquadInfo/Pet/CurUsePet0/lable_level") == "1");
		Assert.NotEqual(0u, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[0]);
		Assert.Null(GameHost.Find(Pets + "/UICheckPetProperty/Btn_Add"));
	}

	// P4: a deployed pet clicked in the squad opens its inspect window, which offers it rest; the close button shuts it
	[Fact]
	public void P4_InspectDeployedPet()
	{
		OpenPets();
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find(Pets + "/UICheckPetProperty/Btn_Add") != null);
		p.Run("click " + Pets + "/UICheckPetProperty/Btn_Add");
		p.Until(() => PlayerSession.Label(Pets + "/UIPetSquad/PetSquadInfo/Pet/CurUsePet0/lable_level") == "1");
		p.Run("click " + Pets + "/UIPetSquad/PetSquadInfo/Pet/CurUsePet0");
		p.Until(() => (PlayerSession.Label(Pets + "/UICheckPetProperty/PetInfo/lable_name") ?? "").Contains("Little "));
		Assert.Equal("Lv.1/60", PlayerSession.Label(Pets + "/UICheckPetProperty/PetInfo/lable_level"));
		Assert.Equal("Rest", PlayerSession.Label(Pets + "/UICheckPetProperty/Btn_Add/Label"));
		p.Run("click " + Pets + "/UICheckPetProperty/BtnClose");
		p.Until(() => GameHost.Find(Pets + "/UICheckPetProperty") == null);
	}

	// P9: the first locked pet cell offers to open it for gems; without gems the server refuses
	[Fact]
	public void P9_OpenPetCellNeedsGems()
	{
		OpenPets();
		p.Run("click " + PetBag + "/Btn_Page_Right");
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find("UIRoot/Camera/MessageTip(Clone)/btn_OK") != null);
		Assert.Contains("Open 1 more pet cells for 1 gems?", p.Show("UIRoot/Camera/MessageTip(Clone)"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal(16, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum);
	}

	// P6: on the upgrade page the other pet, put in as food, raises the chosen pet a level for gold
	[Fact]
	public void P6_FeedPetToLevelUp()
	{
		OpenPets();
		p.Run("click " + Pets + "/CheckBtn/CheckUp");
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find(Pets + "/UICheckPetProperty/Btn_Add") != null);
		p.Run("click " + Pets + "/UICheckPetProperty/Btn_Add");
		p.Run("click " + Pets + "/UIPetUpgrade/Btn_InThe");
		// the server's preview: the level the food brings and its price
		p.Until(() => PlayerSession.Label(Pets + "/UIPetUpgrade/UpInfo/UpGradeEffect/LablevelAdd") == "2/60");
		Assert.Equal("100", PlayerSession.Label(Pets + "/UIPetUpgrade/UpCost/CostGold"));
		// the help opens and closes
		p.Run("click " + Pets + "/UIPetUpgrade/Btn_Help");
		Assert.NotNull(GameHost.Find(Pets + "/UIPetUpgrade/DescPanel"));
		p.Run("click " + Pets + "/UIPetUpgrade/Btn_CloseHelp");
		Assert.Null(GameHost.Find(Pets + "/UIPetUpgrade/DescPanel"));
		p.Run("click " + Pets + "/UIPetUpgrade/Btn_Up");
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Until(() => me.pets.Count == 1 && me.pets[0].level == 2);
		Assert.Equal(900, me.pMoney);
	}

	// P10: the wings page of the mount window raises the wings' experience for gold; the one-key button fills
	// the rest of the level's experience and the wings reach the next level, priced anew for it
	[Fact]
	public void P10_WingsGainExperience()
	{
		const string Wing = Menu + "/UI_02RidePet/UI_Ride/UIRideLevelUp";
		p.EnterWorld();
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Until(() => PlayerSession.Label(Wing + "/Lab_Exp") == "0 / 100");
		Assert.Equal("100", PlayerSession.Label(Wing + "/Lab_CostMoney"));
		p.Run("click " + Wing + "/Btn_Up");
		p.Until(() => PlayerSession.Label(Wing + "/Lab_MyGold") == "900");
		p.Until(() => PlayerSession.Label(Wing + "/Lab_Exp") == "50 / 100");
		p.Run("wait 2");	// the experience bar's animation holds the buttons meanwhile
		p.Run("click " + Wing + "/Btn_OneKeyLevelUp");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_WingLv == 2 && PlayerSession.Label(Wing + "/Lab_MyGold") == "800");
		p.Until(() => PlayerSession.Label(Wing + "/Lab_Exp") == "0 / 200");
		Assert.Equal("400", PlayerSession.Label(Wing + "/Lab_CostMoney_OneKey"));	// the next level's four steps
		// with less gold than that, the window refuses the one key itself
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Gm("addmoney -500", () => me.pMoney == 300);
		p.Run("wait 2");
		p.Run("click " + Wing + "/Btn_OneKeyLevelUp");
		p.Until(() => p.Show(null).Contains("Not enough gold"));
		Assert.Equal(2u, me.m_WingLv);
	}

	// P11: the illusion page puts on the wings' owned illusion, and the same button takes it off again
	[Fact]
	public void P11_WearAndRemoveWingIllusion()
	{
		const string Illusion = Menu + "/UI_02RidePet/UI_Ride/UI_Illusion";
		p.EnterWorld();
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Run("click " + Menu + "/UI_02RidePet/UI_Ride/CheckBtn/CheckIllusion");
		p.Until(() => PlayerSession.Label(Illusion + "/Btn_1/Label") == "Wear");
		Assert.Equal("2/2", PlayerSession.Label(Illusion + "/Label_UnLockNum"));
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Run("click " + Illusion + "/Btn_1");
		p.Until(() => PlayerSession.Label(Illusion + "/Btn_1/Label") == "Take off");
		Assert.Equal(1, me.m_nWingsIllusionState);
		p.Run("click " + Illusion + "/Btn_1");
		p.Until(() => PlayerSession.Label(Illusion + "/Btn_1/Label") == "Wear");
		Assert.Equal(0, me.m_nWingsIllusionState);
	}

	// P13: the pet deployed first in the squad comes out into the world beside the role; signed in again, it is
	// there at the entry (ECB_PETSHOW)
	[Fact]
	public void P13_DeployedPetFollowsInTheWorld()
	{
		OpenPets();
		Player me = DeployFirstPet();
		uint pet = me.curUsePet[0];
		Assert.Equal(pet, me.GEtPetShowData().PetID);
		Assert.StartsWith("Little ", PetManager.Instance.GetPetByID(pet).DisName);
		p.EnterAgain();
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GEtPetShowData().PetID == pet && PetManager.Instance.InPetList(pet));
	}

	// the bag's first pet deployed from the open pet tab; it comes out into the world
	Player DeployFirstPet()
	{
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find(Pets + "/UICheckPetProperty/Btn_Add") != null);
		p.Run("click " + Pets + "/UICheckPetProperty/Btn_Add");
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Until(() => me.curUsePet[0] != 0 && PetManager.Instance.InPetList(me.curUsePet[0]));
		return me;
	}

	// D9: the deployed pet fights beside the role and tires (MSGS2C_TIREDCHANGED); by the time the bandit falls it
	// is worn out, and the fatigue button stands on the HUD's bottom bar
	[Fact]
	public void D9_DeployedPetTiresInTheFight()
	{
		const string Tired = Ui + "/Anchor(Bottom)/TableBottom/BtnTired";
		p.EnterWithSword();
		OpenPetTab();
		Player me = DeployFirstPet();
		p.Run("click " + Menu + "/Btn_CloseMenu");
		Assert.Equal(1200, me.CurTired);
		p.Until(() => GameHost.Find("DynamicObject/M_101002") != null);	// the bandit stands in the world
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		p.Until(() => me.CurTired < 1200, 60);
		Assert.Null(GameHost.Find(Tired));
		p.Until(() => me.CurTired == 0 && GameHost.Find(Tired) != null, 60);
	}

	// Q4: with the daimon bag full the altar offers to open more cells; the server opens five and the summon goes on
	[Fact]
	public void Q4_BuyDaimonSpaceWhenTheBagIsFull()
	{
		const string Tip = "UIRoot/Camera/MessageTip(Clone)";
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Gm("addmoney 10000", () => me.pMoney == 11000);
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_MagicSoul");
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Get");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "100");
		for (int i = 1; i <= 25; i++)
		{
			p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
			p.Until(() => me.MyDaimonList.Count == i);
		}
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => GameHost.Find(Tip + "/btn_OK") != null);
		Assert.Contains("The daimon bag is full (25/25)", p.Show(Tip));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => me.CurDaimonCellNum == 30);
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => me.MyDaimonList.Count == 26);
	}

	// Q2: at level 30 (EXP by a GM line) the first daimon slot opens at once (xml_other_daimonLevel; the next at 32):
	// a daimon clicked on the owned page is equipped in it, clicked again it is taken off; the slots come again
	// with the role's data
	[Fact]
	public void Q2_EquipAndUnequipDaimon()
	{
		p.EnterWorld();
		p.Gm("addexp 90000");
		p.Until(() => PlayerSession.Label(PlayerSession.Hud + "/Label_Lv") == "30");
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_MagicSoul");
		p.Until(() => PlayerSession.Label(Daimon + "/RoleInfo/NextLevelLabel") == "Next level at role level 32");
		Assert.Equal(1, me.UnlockDaimonNum);
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Get");
		p.Until(() => PlayerSession.Label(Daimon + "/GetMagicUI/Btn_NeedGold/Label") == "100");
		p.Run("click " + Daimon + "/GetMagicUI/Btn_NeedGold");
		p.Until(() => me.MyDaimonList.Count == 1);
		p.Run("click " + Daimon + "/CheckBox_Type/Btn_Have");
		p.Until(() => GameHost.Find(Daimon + "/RightPanel/Grid/MagicItem00") != null);
		p.Run("click " + Daimon + "/RightPanel/Grid/MagicItem00");
		p.Until(() => me.MyDaimonList[0].pos == 1);
		p.Run("click " + Daimon + "/RightPanel/Grid/MagicItem00");
		p.Until(() => me.MyDaimonList[0].pos == 0);
		p.EnterAgain();
		Assert.Equal(1, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum);
		Assert.Equal(32, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().NextNeedLevel);
	}

	// P5: a skill stone (given by a GM line) rerolls the chosen pet's skill: the server's new skill is shown,
	// and the player keeps it
	[Fact]
	public void P5_RerollPetSkill()
	{
		const string Skills = Pets + "/UIPetSkills";
		p.EnterWorld();
		p.Gm("give pet_stone 1", () => PlayerSession.LastChatLine().Contains("given 1 pet_stone"));
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Run("click " + Menu + "/UI_02RidePet/CheckBox_Ride_Pet/Btn_Pet");
		p.Run("click " + Pets + "/CheckBtn/CheckSkill");
		p.Run("click " + Skills + "/Skills/Btn_Skill0");
		p.Until(() => PlayerSession.Label(Skills + "/SkillDesc/SkillName") is "[Commander] Fire Claw" or "[Commander] Ice Fang");
		Assert.Equal("[00ff00]1/1[-]", PlayerSession.Label(Skills + "/RefreshGoods/Item_good0/Label_Num"));
		string old = PlayerSession.Label(Skills + "/SkillDesc/SkillName");
		p.Run("click " + Skills + "/Btn_StonRefresh");
		p.Until(() => (PlayerSession.Label(Skills + "/ObjRefresh/Label_NewName") ?? "").StartsWith("[Commander] "));
		string fresh = PlayerSession.Label(Skills + "/ObjRefresh/Label_NewName");
		Assert.NotEqual(old, fresh);
		uint skill = UnitySingleton<DataManager>.Instance.GetOnePetSkillsByID(DataManager.Instance.CurSkillUIPetId).skills[0].SkillID;
		p.Run("click " + Skills + "/Btn_SurRefresh");
		p.Until(() => UnitySingleton<DataManager>.Instance.GetOnePetSkillsByID(DataManager.Instance.CurSkillUIPetId).skills[0].SkillID != skill);
		p.Run("click " + Skills + "/Skills/Btn_Skill0");
		p.Until(() => PlayerSession.Label(Skills + "/SkillDesc/SkillName") == fresh);
	}

	// P8: a soul rune (given by a GM line) fed on the awakening page gives the pets energy; the energy awakens
	// the chosen pet to its next rank
	[Fact]
	public void P8_FeedSoulRuneAndAwakenPet()
	{
		const string Awake = Pets + "/UIPetAwaking";
		p.EnterWorld();
		p.Gm("give pet_rune 1", () => PlayerSession.LastChatLine().Contains("given 1 pet_rune"));
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Run("click " + Menu + "/UI_02RidePet/CheckBox_Ride_Pet/Btn_Pet");
		p.Run("click " + Pets + "/CheckBtn/CheckAwakening");
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find(Pets + "/UICheckPetProperty/Btn_Add") != null);
		p.Run("click " + Pets + "/UICheckPetProperty/Btn_Add");
		p.Until(() => PlayerSession.Label(Awake + "/UI1/AwakeningInfo/PowerBar/LableValue") == "0/100");
		p.Run("click " + Awake + "/UI1/Btn_AddSoul");
		p.Until(() => p.Show(PetBag + "/Package_Box/Box_PackageItem0").Contains("sprite=item_pet_rune"));
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find(Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2") != null);
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Count == 1);
		p.Run("click " + Awake + "/UI2/Btn_AddSoulMsg");
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Until(() => me.CurEngery == 100);
		p.Run("click " + Awake + "/UI2/Btn_Back");
		p.Until(() => PlayerSession.Label(Awake + "/UI1/AwakeningInfo/PowerBar/LableValue") == "100/100");
		p.Run("click " + Awake + "/UI1/Btn_Awakening");
		p.Until(() => me.pets.Exists(x => x.startRank == 1));
		p.Until(() => me.CurEngery == 0 && me.pMoney == 900);
	}


	// picks the first pet of the bag on the pet window's current tab
	void PickFirstPet()
	{
		p.Run("click " + PetBag + "/Package_Box/Box_PackageItem0");
		p.Until(() => GameHost.Find(Pets + "/UICheckPetProperty/Btn_Add") != null);
		p.Run("click " + Pets + "/UICheckPetProperty/Btn_Add");
	}

	// P7: a pet below its top level is refused; the deployed pet shares the role's experience (a GM line) up to
	// level 60, then evolves with a skill stone (refused without one) and gold: its top level rises to 65
	[Fact]
	public void P7_EvolvePetAtTopLevel()
	{
		const string Up = Pets + "/UIPetUpgrade";
		OpenPets();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Run("click " + Pets + "/CheckBtn/CheckUp");
		PickFirstPet();
		p.Run("click " + Up + "/Btn_Evolve");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "The pet evolves only at its top level");
		p.Run("click " + Pets + "/CheckBtn/CheckSquad");
		PickFirstPet();
		p.Until(() => me.curUsePet[0] != 0);
		// the levels the role gains open new functions, whose guide closes the windows: close and open again
		p.Run("click " + Menu + "/Btn_CloseMenu");
		p.Until(() => GameHost.Find(Menu) == null);
		p.Gm("addexp 177000", () => me.GetPetData(me.curUsePet[0]).level == 60);
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Run("click " + Menu + "/UI_02RidePet/CheckBox_Ride_Pet/Btn_Pet");
		p.Run("click " + Pets + "/CheckBtn/CheckUp");
		PickFirstPet();
		p.Until(() => PlayerSession.Label(Up + "/UpCost/CostGold") == "200");
		p.Run("click " + Up + "/Btn_Evolve");
		p.Until(() => p.Show("UIRoot").Contains("Not enough Skill Stones"));
		p.Gm("give pet_stone 1", () => me.GetSameGoodsNum("pet_stone") == 1);
		p.Run("click " + Up + "/Btn_Evolve");
		p.Until(() => PlayerSession.Label(Pets + "/UIPetSuccessChange/ChangeInfo/Lable0/LabMaxLvAdd") == "65");
		Assert.Equal("Evolution", PlayerSession.Label(Pets + "/UIPetSuccessChange/LableTitle"));
		Assert.Equal(800, me.pMoney);
	}

	// P11: swiped to the next illusion, the role's timed illusion has run out: renewing it costs gems (refused
	// without them) and gives it seven more days, after which it can be worn
	[Fact]
	public void P11_RenewTimedWingIllusion()
	{
		const string Illusion = Menu + "/UI_02RidePet/UI_Ride/UI_Illusion", Tip = "ViewRide(Clone)/ViewCamera/MessageTip(Clone)";
		p.EnterWorld();
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Pet");
		p.Run("click " + Menu + "/UI_02RidePet/UI_Ride/CheckBtn/CheckIllusion");
		p.Until(() => PlayerSession.Label(Illusion + "/Btn_1/Label") == "Wear");
		p.Run("drag ViewRide(Clone)/Anchor/Panel/Item_RideInfo3 -200 0");
		p.Until(() => PlayerSession.Label(Illusion + "/Btn_1/Label") == "Renew");
		Assert.Equal("Expired", PlayerSession.Label(Illusion + "/Label_LastTime"));
		for (int gems = 0; gems <= 10; gems += 10)
		{
			if (gems > 0)
				p.Gm("addgem 10", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 10);
			p.Run("click " + Illusion + "/Btn_1");
			p.Until(() => GameHost.Find(Tip + "/btn_OK") != null);
			Assert.Contains("Renew Phoenix for 7 days at 10 gems?", p.Show(Tip));
			p.Run("click " + Tip + "/btn_OK");
			if (gems == 0)
				p.Until(() => p.Show(null).Contains("Not enough gems"));
		}
		p.Until(() => PlayerSession.Label(Illusion + "/Btn_1/Label") == "Wear");
		Assert.Equal("7 days left", PlayerSession.Label(Illusion + "/Label_LastTime"));
		Assert.Equal(0, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem);
	}
}
