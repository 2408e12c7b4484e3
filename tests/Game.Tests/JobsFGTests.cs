/*
 * Drives the game client end to end through a PlayerSession, one fact per job of the skill,
 * dragon, forge and magic cube windows. Each fact clicks UI paths built from the constant prefixes
 * below, then polls with Until until labels, hotkeys, money, gems or equipment add-on values reach
 * the expected state. The helpers build on one another: Buy enters the world and opens the main
 * menu, and BuyRubiesOpenCube and InlayRubyIntoIronSword start from it. OpenSkills, OpenForge and
 * ForgeIronSword instead assume or enter the world themselves. Every money assert traces the
 * role's starting 1000 gold through each purchase the fact and its helpers make.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs of areas F (equipment enhancement) and G (skills & soul-refine).
[Collection("engine")]
public class JobsFGTests : IDisposable
{
	/// <summary>
	/// Every path in this class is this root plus child names joined with '/', so a renamed UI
	/// object breaks each path that goes through it.
	/// </summary>
	const string Ui = PlayerSession.Ui;
	/// <summary>
	/// The main menu's path once it is open; OpenMainMenu waits for an object here before any child
	/// of it is clicked.
	/// </summary>
	const string Menu = Ui + "/Anchor(Center)/UIMainMenu";

	/// <summary>
	/// xUnit builds a new instance of the class for each fact, so each test gets a fresh session,
	/// and Dispose releases it when that test ends, whether it passes or fails.
	/// </summary>
	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	// the HUD's head portrait opens the main menu
	void OpenMainMenu()
	{
		// Run takes a command line of a verb and a path; the Until after it polls until the menu
		// exists, so callers can click inside it straight away.
		p.Run("click " + PlayerSession.Hud);
		p.Until(() => GameHost.Find(Menu) != null);
	}

	/// <summary>
	/// The skill window's path inside the main menu; the G facts build their labels and buttons on
	/// it.
	/// </summary>
	const string Skill = Menu + "/UI_06Skill/UISkill";

	// the world entered, the role knows its first skill; the main menu's skill tab is open on it
	void OpenSkills()
	{
		p.EnterWorld();
		// Skill 1001 has to be known before the tab opens, or the detail pane would have no
		// learned skill to show.
		p.Until(() => UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1001) != null);
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Skill");
		// "1/2" is the current level over the skill's top level; this wait proves the detail pane
		// is on the first skill.
		p.Until(() => PlayerSession.Label(Skill + "/Skill_Detail/Lab_SkllLv") == "1/2");
	}

	// G1: raising the first skill costs its gold; the window shows the new level and the gold left; the state and
	// passive tabs list a skill each
	[Fact]
	public void G1_UpgradeSkill()
	{
		OpenSkills();
		// The role starts with 1000 gold. The level-up below costs 100, so 1000 - 100 = 900 is
		// asserted afterwards.
		Assert.Equal("1000", PlayerSession.Label(Skill + "/CurGold"));
		// The list item's name carries the same "[level/top]" suffix as the detail pane, and both
		// have to follow the upgrade.
		Assert.Equal("Slash[1/2]", PlayerSession.Label(Skill + "/SkillNewPanel/Grid/ItemSkill_0/Label_Name"));
		p.Run("click " + Skill + "/Skill_Detail/Btn_LevelUp");
		p.Until(() => PlayerSession.Label(Skill + "/Skill_Detail/Lab_SkllLv") == "2/2");
		Assert.Equal("900", PlayerSession.Label(Skill + "/CurGold"));
		Assert.Equal("Slash[2/2]", PlayerSession.Label(Skill + "/SkillNewPanel/Grid/ItemSkill_0/Label_Name"));
		Assert.Equal("This skill is at its highest level", PlayerSession.Label(Skill + "/Skill_Detail/NextLvLabs/Label_NextDescription"));
		// at the top level the window says so, and a second request changes nothing
		p.Run("click " + Skill + "/Skill_Detail/Btn_LevelUp");
		// A refused request changes nothing that Until could wait for, so a fixed one-second wait
		// lets the answer arrive before the unchanged level and gold are checked.
		p.Run("wait 1");
		Assert.Equal("2/2", PlayerSession.Label(Skill + "/Skill_Detail/Lab_SkllLv"));
		Assert.Equal("900", PlayerSession.Label(Skill + "/CurGold"));
		// the state and the passive tabs list the warrior's skills of those kinds, not yet learned
		const string first = Skill + "/SkillNewPanel/Grid/ItemSkill_0";
		// Each tab reuses the same Grid item objects, so the wait is on ItemSkill_0's name
		// changing to that tab's first skill.
		p.Run("click " + Skill + "/CheckBtn/CheckState");
		p.Until(() => PlayerSession.Label(first + "/Label_Name") == "War Cry");
		Assert.Equal("Learn at level 10", PlayerSession.Label(first + "/Label_LearnLv"));
		p.Run("click " + Skill + "/CheckBtn/CheckOther");
		p.Until(() => PlayerSession.Label(first + "/Label_Name") == "Iron Skin");
		// Switching tabs also moves the detail pane, which reports the unlearned passive.
		Assert.Equal("Not learned yet", PlayerSession.Label(Skill + "/Skill_Detail/SkillLabel_Group/Label_Description"));
	}

	// G3: EXP (a GM line in the chat) lifts the warrior to level 3: the second skill is learned and pops up;
	// a tap on the pop-up opens the skill window
	[Fact]
	public void G3_NewSkillPopUp()
	{
		// The pop-up is anchored on the right of the UI root, outside the main menu, so it can
		// appear before any menu is opened.
		const string Learn = Ui + "/Anchor(Right)/UILearnSkill";
		p.EnterWorld();
		p.Until(() => UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1001) != null);
		// Gm sends a GM line through the chat. 800 EXP takes the level-1 role to level 3, which
		// the HUD label must then show.
		p.Gm("addexp 800");
		// The label text and activeInHierarchy are checked together, so a pop-up that holds the
		// text but is still hidden does not count.
		p.Until(() => PlayerSession.Label(Learn + "/Label_Name") == "New skill: Whirlwind" && GameHost.Find(Learn).activeInHierarchy);
		Assert.Equal("3", PlayerSession.Label(PlayerSession.Hud + "/Label_Lv"));
		Assert.NotNull(UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1002));
		// The object is held before the tap so that the final assert reads this same object's
		// activeSelf after the skill window has opened.
		GameObject popUp = GameHost.Find(Learn);
		p.Run("click " + Learn);
		p.Until(() => GameHost.Find(Skill) != null && GameHost.Find(Skill).activeInHierarchy);
		Assert.False(popUp.activeSelf);
	}

	static Player Me
	{
		// The main player is fetched again on every read, so after EnterAgain or EngineHost.Reset,
		// Me follows the role that is now in the world.
		get { return UnitySingleton<PlayerManager>.Instance.GetMainPlayer(); }
	}

	// G2: the skill on the bar's first slot is taken off, then put on the third; the HUD's skill buttons follow
	[Fact]
	public void G2_SkillsOntoTheActionBar()
	{
		OpenSkills();
		const string bar = Ui + "/Anchor(BottomRight)/Skills/Item_Skill";
		// The bar's Item_Skill1 shows HotKey[0] and Item_Skill3 shows HotKey[2]. The role starts
		// with skill 1001 on slot 0 and its icon on the first button.
		p.Until(() => Me.HotKey[0] == 1001 && GameHost.Find(bar + "1/Sprit_Icon") != null);
		p.Run("click " + Skill + "/SkillNewPanel/Grid/ItemSkill_0/EquipS_0");
		// Choosing the slot that already holds the skill and confirming takes the skill off:
		// HotKey[0] drops to 0 and the first button loses its icon object.
		p.Run("click " + Skill + "/SkillEquip/Equip_Skill1");
		p.Run("click " + Skill + "/SkillEquip/Btn_SureEquip");
		p.Until(() => Me.HotKey[0] == 0 && GameHost.Find(bar + "1/Sprit_Icon") == null);
		p.Run("click " + Skill + "/SkillNewPanel/Grid/ItemSkill_0/EquipS_0");
		// The same three clicks with the third slot place 1001 into HotKey[2], and the third bar
		// button then shows the warrior's first skill sprite.
		p.Run("click " + Skill + "/SkillEquip/Equip_Skill3");
		p.Run("click " + Skill + "/SkillEquip/Btn_SureEquip");
		p.Until(() => Me.HotKey[2] == 1001);
		Assert.Equal("skill_warrior_1", GameHost.Find(bar + "3/Sprit_Icon").GetComponent<UISlicedSprite>().spriteName);
	}

	// G5: the dragon tab offers the contract; signing it makes the protector guard active (hotkey 14)
	// and the window shows the dragon instead of the offer
	[Fact]
	public void G5_ProtectorGuardActivation()
	{
		OpenSkills();
		const string dragon = Menu + "/UI_06Skill/UIDragonDesign";
		p.Run("click " + Menu + "/UI_06Skill/CheckBox_ChaType/Btn_DragonDesign");
		// ActivePanel holds the contract offer, and no DragonPet object exists while it is shown.
		p.Until(() => GameHost.Find(dragon + "/ActivePanel") != null);
		Assert.Null(GameHost.Find(dragon + "/DragonDesignPoint/DragonPet"));
		p.Run("click " + dragon + "/ActivePanel/Btn_Contract");
		// Hotkey index 14 holding 1 marks the signed contract, and the offer panel is removed in
		// the same update.
		p.Until(() => Me.HotKey[14] == 1 && GameHost.Find(dragon + "/ActivePanel") == null);
		Assert.NotNull(GameHost.Find(dragon + "/DragonDesignPoint/DragonPet"));
	}

	// G4: with the guard active the dragon tab shows the first dragon point and its price (xml_other_dragongrain);
	// refining it costs 100 gold and raises it to level 1, and the window moves on to the next point; the first
	// stage (that point at level 1) shows active with its property and target, and the slider 1 of the age's 9 levels;
	// refining on past a point's top level, the totals panel, the sheet's HP and the HUD's power count the points and stages,
	// up to stage 4, whose physical reduction the sheet reads
	[Fact]
	public void G4_DragonSoulRefine()
	{
		OpenSkills();
		const string dragon = Menu + "/UI_06Skill/UIDragonDesign";
		const string detail = dragon + "/UIDragonDesignDetail/LabelFunction";
		p.Run("click " + Menu + "/UI_06Skill/CheckBox_ChaType/Btn_DragonDesign");
		p.Run("click " + dragon + "/ActivePanel/Btn_Contract");
		// The contract is signed first, exactly as in G5, and the fact waits until hotkey 14 shows
		// it before going on.
		p.Until(() => Me.HotKey[14] == 1);
		// The round trip through the skill tab shows the dragon tab anew after the contract, and
		// the wait below then finds the first point's detail pane.
		p.Run("click " + Menu + "/UI_06Skill/CheckBox_ChaType/Btn_Skill");
		p.Run("click " + Menu + "/UI_06Skill/CheckBox_ChaType/Btn_DragonDesign");
		p.Until(() => PlayerSession.Label(detail + "/Label_PointName") == "Azure Dragon Point LV.0");
		// The first point's refine price is 100, and the role's gold is still the starting 1000.
		Assert.Equal("100", PlayerSession.Label(detail + "/Label_NeedGold"));
		Assert.Equal("1000", PlayerSession.Label(dragon + "/Label_Gold"));
		p.Run("click " + dragon + "/UIDragonDesignDetail/Btn_Active");
		// One refine raises the first point (Azure) from 0 to 1, which GetDragonInfo(1).DragonLv
		// confirms. It costs 100 (1000 -> 900) and moves the pane on to the second point.
		p.Until(() => PlayerSession.Label(detail + "/Label_PointName") == "Vermilion Dragon Point LV.0");
		Assert.Equal(1, UnitySingleton<DataManager>.Instance.dragonState.GetDragonInfo(1).DragonLv);
		Assert.Equal("900", PlayerSession.Label(dragon + "/Label_Gold"));
		// Selecting stage 1 fills UIInfo synchronously, which is why the asserts that follow need
		// no wait.
		p.Run("click " + dragon + "/StageList/Btn_Stage1");
		Assert.Equal("Stage 1[00ff00] (active)[-]", PlayerSession.Label(dragon + "/UIInfo/Label_Name"));
		Assert.Equal("HP +100\n", PlayerSession.Label(dragon + "/UIInfo/Label_Property"));
		Assert.Equal("Reach Azure Dragon Point LV.1 to activate", PlayerSession.Label(dragon + "/UIInfo/Label_Dist"));
		// The slider sits at 1 of the age's 9 levels; as a float it is compared to three decimal
		// places.
		Assert.Equal(1f / 9, GameHost.Find(dragon + "/LevelSlider").GetComponent<UISlider>().sliderValue, 3);
		// refined on past the first point's top level (LV.2): the button stays for each next point
		p.Gm("addmoney 400", () => Me.pMoney == 1300);
		// Eight clicks raise the points Vermilion to Pearl from LV.0 to LV.1, and the pane then
		// wraps round to Azure at LV.1. Two more clicks raise Azure and Vermilion to LV.2, leaving
		// the pane on White at LV.1.
		string[] next = { "White", "Black", "Yellow", "Golden", "Silver", "Jade", "Pearl", "Azure", "Vermilion", "White" };
		for (int i = 0; i < next.Length; i++)
		{
			p.Run("click " + dragon + "/UIDragonDesignDetail/Btn_Active");
			// The lambda captures the loop variable i, as C# does for any for-loop variable, so
			// each poll reads the current pass's i; the (i < 7 ? 0 : 1) picks LV.0 before the wrap
			// and LV.1 after it.
			p.Until(() => PlayerSession.Label(detail + "/Label_PointName") == next[i] + " Dragon Point LV." + (i < 7 ? 0 : 1));
		}
		// the totals: the points (2 x 100 and 7 x 50 HP) and stages 1, 2 (100 HP, 20 armour), in the sheet's HP and the HUD's power
		const string total = dragon + "/UIDragonDesignDetail/Panel_Total/Grid";
		const string health = Menu + "/UI_01Character/UI_002CharactercDetail/Attribute_Common/Group02/Label_Health";
		// Nine points at LV.1 give 9 x 50 = 450 HP, the two points at LV.2 add 2 x 50 = 100, and
		// stage 1 adds 100, for a total of 650. Stage 2 supplies the Armor +20 line.
		p.Until(() => PlayerSession.Label(total + "/Label_Value") == "Max HP +650\n" && PlayerSession.Label(total + "/Label_Value1") == "Armor +20\n");
		// the power comes after the properties: the sheet reads the role when it opens, so it opens on the new values
		p.Until(() => PlayerSession.Label(Power) == "270");
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		// "200 / 850" is current HP over maximum, with the 650 from the dragon points already
		// inside the 850.
		p.Until(() => PlayerSession.Label(health) == "200 / 850" && PlayerSession.Label(Power) == "270");
		// stage 4 (the ninth point at LV.2): physical reduction 5% in the sheet and in the power (5 x 40), beside 7 x 50 HP and stage 3's 20 attack
		p.Gm("addmoney 1300", () => Me.pMoney == 1400);
		p.Run("click " + Menu + "/CheckButtons/Check_Skill");
		p.Run("click " + Menu + "/UI_06Skill/CheckBox_ChaType/Btn_DragonDesign");
		// These seven clicks raise White to Pearl to LV.2, so the pane reads LV.1 for the next six
		// points and then wraps to Azure at LV.2.
		string[] last = { "Black", "Yellow", "Golden", "Silver", "Jade", "Pearl", "Azure" };
		for (int i = 0; i < last.Length; i++)
		{
			p.Run("click " + dragon + "/UIDragonDesignDetail/Btn_Active");
			p.Until(() => PlayerSession.Label(detail + "/Label_PointName") == last[i] + " Dragon Point LV." + (i < 6 ? 1 : 2));
		}
		const string reduce = Menu + "/UI_01Character/UI_002CharactercDetail/Attribute_Fight/07_Atr_PhyDecrease/Label_Camp";
		p.Until(() => PlayerSession.Label(Power) == "580");
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		// The seven extra levels add 7 x 50 = 350 HP, taking the maximum from 850 to 1200.
		p.Until(() => PlayerSession.Label(reduce) == "5%" && PlayerSession.Label(health) == "200 / 1200" && PlayerSession.Label(Power) == "580");
		// kept: signed in again, the window is on the next point, with the same totals, HP, reduction and power
		p.EnterAgain();
		OpenMainMenu();
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		p.Until(() => PlayerSession.Label(reduce) == "5%" && PlayerSession.Label(health) == "200 / 1200" && PlayerSession.Label(Power) == "580");
		p.Run("click " + Menu + "/CheckButtons/Check_Skill");
		p.Run("click " + Menu + "/UI_06Skill/CheckBox_ChaType/Btn_DragonDesign");
		// After signing in again the totals show all nine points at LV.2, 9 x 100 = 900 HP, plus
		// stage 1's 100, giving Max HP +1000.
		p.Until(() => PlayerSession.Label(detail + "/Label_PointName") == "Azure Dragon Point LV.2" && PlayerSession.Label(total + "/Label_Value") == "Max HP +1000\nElement attack +20\nPhysical reduction +5%\n");
	}

	const string Bag = Menu + "/UI_Package";
	/// <summary>
	/// The strengthen tab's path; the F facts read its level, name, price and state labels and
	/// click its Start and Auto buttons.
	/// </summary>
	const string Streng = Menu + "/UI_05EquipForge/01EquipStreng";

	// F1: the worn sword, put into the strengthen window, shows its level and price (xml_other_goodsupgrade);
	// Btn_Start raises it to +1 for 100 gold, and the window and the bag slot show the new level; the sword then
	// has the attack the window promised (3 - 5 -> 4 - 6)
	[Fact]
	public void F1_StrengthenEquipment()
	{
		p.EnterWorld();
		OpenForge();
		// the forge's bag lists the worn gear; the sword's tooltip puts it into the window
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// "0/1" is the strengthen level over its cap, and the cap equals the role's level, which
		// is 1 here.
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "0/1");
		Assert.Equal("[ffffff]Novice Sword[-]", PlayerSession.Label(Streng + "/Label_Name"));
		Assert.Equal("100", PlayerSession.Label(Streng + "/Label_Money"));
		Assert.Equal("1000", PlayerSession.Label(Bag + "/Item_Gold/Label_Gold"));
		// The preview is read before strengthening and compared afterwards with the sword's min
		// and max physical add-ons, so the window's promise and the real result have to agree.
		string promised = PlayerSession.Label(Streng + "/Label_NextState");
		Assert.Equal("Physical attack4 — 6", promised);
		p.Run("click " + Streng + "/Buttons/Btn_Start");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "1/1");
		// Slot 10 is where these facts find the worn sword.
		p.Until(() => "Physical attack" + Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD) + " — "
			+ Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD) == promised);
		Assert.Equal("[ffffff]Novice Sword[-]+1", PlayerSession.Label(Streng + "/Label_Name"));
		Assert.Equal("900", PlayerSession.Label(Bag + "/Item_Gold/Label_Gold"));
		Assert.Equal("+1", PlayerSession.Label(Bag + "/Package_Box/Box_PackageItem0/Label_Strength"));
		// The next level's price follows the first one's 100, now that the sword is at +1.
		Assert.Equal("200", PlayerSession.Label(Streng + "/Label_Money"));
		// at the role's level the window says so instead of offering the button
		Assert.Null(GameHost.Find(Streng + "/Buttons/Btn_Start"));
		Assert.NotNull(GameHost.Find(Streng + "/Label_Tip"));
		// an Iron Sword worn and strengthened: its attack (10 -> 11) reaches the HUD's total (120 -> 122)
		p.Gm("give sword_iron 1", () => Me.GetSameGoodsNum("sword_iron") == 1);
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		// Equipping the given Iron Sword from the character tab swaps out the Novice Sword, and
		// the HUD total becomes 120.
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Power) == "120");
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "0/1");
		// The Iron Sword's +1 costs another 100 gold and raises the HUD total from 120 to 122.
		p.Run("click " + Streng + "/Buttons/Btn_Start");
		p.Until(() => PlayerSession.Label(Power) == "122");
		// signed in again, the sword keeps its +1 and the total its share
		p.EnterAgain();
		// The power is awaited before any window is opened, so it has to come from the role's
		// loaded values.
		p.Until(() => PlayerSession.Label(Power) == "122");
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The name's colour code differs from the Novice Sword's, and the "+1" suffix shows the
		// level survived signing in again.
		p.Until(() => PlayerSession.Label(Streng + "/Label_Name") == "[1eff00]Iron Sword[-]+1");
		Assert.Equal("+1", PlayerSession.Label(Bag + "/Package_Box/Box_PackageItem0/Label_Strength"));
		// the Novice Sword taken off keeps its +1 in the warehouse
		const string Depot = Menu + "/UI_01Character/UI_Storage";
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Bag + "/Btn_FastStorage");
		// "0/48" is used and total capacity, so the warehouse starts out empty.
		p.Until(() => PlayerSession.Label(Depot + "/Label_Capacity") == "0/48");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The first bag item is now the Novice Sword that was taken off, and the warehouse keeps
		// its +1.
		p.Until(() => PlayerSession.Label(Depot + "/Package_Box/Box_PackageItem0/StrengthLevel") == " [00ff00]+1[-]");
		// at level 5 the Iron Sword goes on past +3 (200 + 300 + 400 + 500 gold) up to the role's level
		p.Gm("addexp 2400", () => PlayerSession.LastChatLine().Contains("level 5"));
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "1/5");
		// 1000 - 100 (Novice Sword +1) - 100 (Iron Sword +1) + 600 = 1400, exactly 200 + 300 + 400
		// + 500 for levels 2 to 5, so Auto leaves 0.
		p.Gm("addmoney 600", () => Me.pMoney == 1000 - 100 - 100 + 600);
		p.Run("click " + Streng + "/Buttons/Btn_Auto");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "5/5");
		Assert.Equal(0, Me.pMoney);
		// a new mage's Novice Staff (element attack) gets what the window promised (3 - 5 -> 4 - 6), the HUD's total its share
		EngineHost.Reset();
		// The mage's account is "m" plus the warrior's account without its first character, so the
		// two accounts differ.
		string mage = "m" + p.Account.Substring(1);
		p.SignInAndEnterServer(mage);
		p.CreateRole(mage, "Btn_Wizard");
		// The bar's first skill icon is the sign that the new role has entered the world.
		p.Until(() => GameHost.Find(Ui + "/Anchor(BottomRight)/Skills/Item_Skill1/Sprit_Icon") != null);
		OpenForge();
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Streng + "/Label_Name") == "[ffffff]Novice Staff[-]");
		promised = PlayerSession.Label(Streng + "/Label_NextState");
		Assert.Equal("Element attack4 — 6", promised);
		p.Run("click " + Streng + "/Buttons/Btn_Start");
		// The element add-ons have to match the preview, and the HUD total 112 is polled in the
		// same check.
		p.Until(() => "Element attack" + Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD) + " — "
			+ Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD) == promised && PlayerSession.Label(Power) == "112");
	}

	const string Forge = Menu + "/UI_05EquipForge";
	const string Power = Ui + "/Anchor(TopLeft)/Btn_PowerSplit/Lab_Power";

	// (in the world) the sword worn, the forge open on its first tab; the forge's bag lists the worn gear
	void OpenForge()
	{
		OpenMainMenu();
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// Wearing the first bag item makes PlayerEquipment non-empty, and the forge's bag, which
		// lists worn gear, then has the sword at item 0.
		p.Until(() => Me.PlayerEquipment.Count > 0);
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");
		// Btn_Start only exists on the strengthen tab, so its presence means the forge is open on
		// that tab.
		p.Until(() => GameHost.Find(Streng + "/Buttons/Btn_Start") != null);
	}

	// the forge open on the tab named
	void OpenForgeTab(string tab)
	{
		OpenForge();
		p.Run("click " + Forge + "/CheckBox_EquipForge/" + tab);
	}

	// F6: the worn sword put into the smelter shows the cost (xml_other_suit: 1 potion, 200 gold); smelting
	// makes it a piece of the Novice Set, whose bonus the window then lists
	[Fact]
	public void F6_SmeltIntoSuit()
	{
		p.EnterWorld();
		OpenForgeTab("Btn_Smelt");
		const string smelt = Forge + "/UISmelt";
		p.Until(() => GameHost.Find(smelt + "/Label_Money") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(smelt + "/Label_Name") == "Novice Sword");
		Assert.Equal("200", PlayerSession.Label(smelt + "/Label_Money"));
		// "5/1" is potions held over potions needed; after smelting it reads 4/1.
		Assert.Equal("[1eff00]5/1[-]", PlayerSession.Label(smelt + "/Label_MatNum"));
		// The set name is empty until smelting gives the sword a set.
		Assert.Equal("", PlayerSession.Label(smelt + "/Label_GroupName"));
		p.Run("click " + smelt + "/Btn_Start");
		p.Until(() => PlayerSession.Label(smelt + "/Label_GroupName") == "Novice Set");
		Assert.Equal("[1eff00]1 piece: Attack +10[-]\n", PlayerSession.Label(smelt + "/Label_Desc"));
		Assert.Equal("[1eff00]4/1[-]", PlayerSession.Label(smelt + "/Label_MatNum"));
		// 1000 - 200 for the smelt.
		Assert.Equal(800, Me.pMoney);
	}

	// F2: the worn Novice Sword put into the forge shows what it becomes (its MakeGoodsIndex, the Iron Sword)
	// and the price (its UpLevelGold); forging takes the gold and the role wears the Iron Sword, the HUD its power;
	// a sword of the bag made is worn: bag, slot and HUD agree, also after equipping
	[Fact]
	public void F2_ForgeEquipment()
	{
		p.EnterWorld();
		OpenForgeTab("Btn_Make");
		const string make = Forge + "/02EquipMake";
		p.Until(() => GameHost.Find(make + "/Label_Money") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The forge price of 300 appears once the sword is in the make window.
		p.Until(() => PlayerSession.Label(make + "/Label_Money") == "300");
		Assert.Contains("Iron Sword", PlayerSession.Label(make + "/Label_EquipName_After"));
		p.Run("click " + make + "/Btn_Make");
		p.Until(() => Me.GetEquipment(10) != null && Me.GetEquipment(10).OrgName == "sword_iron");
		// 1000 - 300 = 700 after the make.
		Assert.Equal(700, Me.pMoney);
		// After the make the window holds no item, so the price label empties.
		p.Until(() => PlayerSession.Label(make + "/Label_Money") == "");
		p.Until(() => PlayerSession.Label(Power) == "120");	// the HUD's total follows the make (the Iron Sword's attack, 20)
		// the forge's list of the worn gear holds the made sword in its place, and its tooltip
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Base_Label") == "[1eff00]Iron Sword[-]");
		// a Novice Sword of the bag is worn, then made (the Iron Sword worn before goes to the bag); equipping that one swaps them back
		p.Gm("give sword_novice 1", () => Me.GetSameGoodsNum("sword_novice") == 1);
		// The ID of the worn Iron Sword is kept so that the swap at the end can be told apart from
		// a new sword.
		uint first = Me.GetEquipment(10).ID;
		// Btn_ShowPackage switches the forge's bag from worn gear to the bag, so item 0 becomes
		// the given Novice Sword.
		p.Run("click " + Bag + "/CheckType/Btn_ShowPackage");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(make + "/Label_Money") == "300");
		// The window accepts at most one make every 3 seconds, so the second make is sent only
		// after this wait.
		p.Run("wait 3");	// the window sends one make in 3 seconds
		p.Run("click " + make + "/Btn_Make");
		// 700 - 300 = 400, and the worn sword's ID changes to the newly made Iron Sword.
		p.Until(() => Me.pMoney == 400 && Me.GetEquipment(10).ID != first);
		// The Novice Sword was worn and then made, and the earlier Iron Sword went back to the
		// bag, which now holds exactly one.
		Assert.Equal(0, Me.GetSameGoodsNum("sword_novice"));
		Assert.Equal(1, Me.GetSameGoodsNum("sword_iron"));
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// Equipping the bag's Iron Sword from the character tab swaps back, so the first ID is
		// worn again.
		p.Until(() => Me.GetEquipment(10).ID == first);
		Assert.Equal("sword_iron", Me.GetEquipment(10).OrgName);
		Assert.Equal(1, Me.GetSameGoodsNum("sword_iron"));
		// The power stays at 120 because both Iron Swords give the same attack.
		Assert.Equal("120", PlayerSession.Label(Power));
	}

	const string Cube = Menu + "/UIMagicCube";

	// n Ruby Lv1 bought, then the cube open on the tab named
	void BuyRubiesOpenCube(int n, string tab)
	{
		BuyRubies(n);
		p.Run("click " + Menu + "/CheckButtons/Check_Shop");
		// The cube is opened from the shop button, and the fact waits for the named tab before
		// clicking it.
		p.Until(() => GameHost.Find(Cube + "/CheckBox/" + tab) != null);
		p.Run("click " + Cube + "/CheckBox/" + tab);
	}

	// in the world with the main menu open, n Ruby Lv1 bought in the bag's shop (10 gold each)
	void BuyRubies(int n)
	{
		// Ruby Lv1 costs 10 gold each, so n rubies cost 10 x n, which the later money asserts
		// subtract.
		Buy("Ruby Lv1", "gem_ruby_1", n);
	}

	// in the world with the main menu open, n of the goods named bought in the bag's shop
	void Buy(string name, string orgName, int n)
	{
		// Buy begins by entering the world and opening the main menu, so a caller must not be in
		// the world already.
		p.EnterWorld();
		OpenMainMenu();
		const string buy = Ui + "/Anchor(Center)/UIBuy";
		// shop is declared outside the lambda so the row found survives between polls, and later
		// polls skip the search once it is set.
		string shop = null;
		p.Run("click " + Bag + "/Btn_FastShop");
		p.Until(() =>
		{
			// The search covers rows Shop_Item00 to Shop_Item11, named with two digits, and stops
			// at the first name containing the goods' name. A missing label is treated as empty.
			for (int i = 0; i < 12 && shop == null; i++)
				if ((PlayerSession.Label(Menu + "/UIShop/ShopPanel/GoodsPanel/Grid/Shop_Item" + i.ToString("00") + "/NameLabel") ?? "").Contains(name))
					shop = Menu + "/UIShop/ShopPanel/GoodsPanel/Grid/Shop_Item" + i.ToString("00");
			return shop != null;
		});
		p.Run("click " + shop + "/Btn_buy");
		p.Until(() => GameHost.Find(buy + "/InputNum") != null);
		// The quantity is typed into the buy dialog's input, and the one-second wait lets the
		// input take hold before OK is clicked.
		p.Run("input " + buy + "/InputNum " + n);
		p.Run("wait 1");
		p.Run("click " + buy + "/Btn_OK");
		// The purchase counts only once the bag holds exactly n of the goods, so the bag must hold
		// none of them beforehand.
		p.Until(() => Me.GetSameGoodsNum(orgName) == n);
		// Leaving the shop returns to the main menu, where the callers go on.
		p.Run("click " + Menu + "/UIShop/Btn_Return");
	}

	// F11: four Ruby Lv1 bought in the shop, put into the cube's compose window, show what they make and its
	// price (UpLevelID, ComposeGold); composing turns them into one Ruby Lv2 for 50 gold
	[Fact]
	public void F11_GemCompose()
	{
		BuyRubiesOpenCube(4, "Btn_Compose");
		p.Until(() => GameHost.Find(Cube + "/UICompose/numlabel") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// 50 is the compose price, and the Btn_4 slot names the resulting Ruby Lv2.
		p.Until(() => PlayerSession.Label(Cube + "/UICompose/numlabel") == "50");
		Assert.Contains("Ruby Lv2", PlayerSession.Label(Cube + "/UICompose/Btn_4/lable"));
		p.Run("click " + Cube + "/UICompose/Btn_ComposeOne");
		p.Until(() => Me.GetSameGoodsNum("gem_ruby_2") == 1);
		Assert.Equal(0, Me.GetSameGoodsNum("gem_ruby_1"));
		// 1000 - 4 x 10 for the rubies - 50 for composing = 910.
		Assert.Equal(1000 - 40 - 50, Me.pMoney);
	}

	// F12: a Ruby Lv1 put into the cube's transform window lists the other gems of its group
	// (xml_other_goodstransform); choosing the Sapphire shows its price, and "transform all", confirmed, swaps
	// each of the three rubies for 20 gold, refused whole while the gold covers fewer
	[Fact]
	public void F12_GemTransform()
	{
		BuyRubiesOpenCube(3, "Btn_Transform");
		const string trans = Cube + "/UITransform";
		p.Until(() => GameHost.Find(trans + "/Moneylabel") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The name label may not exist yet, so it is checked for null before Contains.
		p.Until(() => PlayerSession.Label(trans + "/TranGoods0/Namelabel") != null && PlayerSession.Label(trans + "/TranGoods0/Namelabel").Contains("Sapphire Lv1"));
		p.Run("click " + trans + "/TranGoods0");
		// Selecting TranGoods0 fills the price at once: 20 gold for each ruby.
		Assert.Equal("20", PlayerSession.Label(trans + "/Moneylabel"));
		// with 30 gold "transform all" (60) is refused whole
		p.Gm("addmoney -940", () => Me.pMoney == 30);
		p.Run("click " + trans + "/Btn_TransformNum");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// Show returns the text under the UI root, where the refusal message appears; all three
		// rubies are still there afterwards.
		p.Until(() => p.Show("UIRoot").Contains("Not enough money"));
		Assert.Equal(3, Me.GetSameGoodsNum("gem_ruby_1"));
		// 30 + 30 = 60 covers the three transforms exactly, leaving 0.
		p.Gm("addmoney 30", () => Me.pMoney == 60);
		p.Run("click " + trans + "/Btn_TransformNum");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => Me.GetSameGoodsNum("gem_sapphire_1") == 3);
		Assert.Equal(0, Me.GetSameGoodsNum("gem_ruby_1"));
		Assert.Equal(0, Me.pMoney);
	}

	const string Refine = Forge + "/03EquipRefine";

	// (in the world) the worn Novice Sword forged into the Iron Sword, in the forge's make tab
	void ForgeIronSword()
	{
		OpenForgeTab("Btn_Make");
		p.Until(() => GameHost.Find(Forge + "/02EquipMake/Label_Money") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Forge + "/02EquipMake/Label_Money") == "300");
		p.Run("click " + Forge + "/02EquipMake/Btn_Make");
		p.Until(() => Me.GetEquipment(10) != null && Me.GetEquipment(10).OrgName == "sword_iron");
	}

	// the forge's tab of that button, and the worn sword, first in the forge's bag, put into it from its tooltip
	void PutSword(string tab)
	{
		p.Run("click " + Forge + "/CheckBox_EquipForge/" + tab);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
	}

	// the Iron Sword (quality 2, star 1) forged, then put into the refine window
	void OpenRefineOnIronSword()
	{
		ForgeIronSword();
		p.Run("click " + Forge + "/CheckBox_EquipForge/Btn_Wash");
		p.Until(() => GameHost.Find(Refine + "/LabelMoney") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The refine price of 100 is shown once the Iron Sword sits in the refine window.
		p.Until(() => PlayerSession.Label(Refine + "/LabelMoney") == "100");
	}

	// F4: the Iron Sword (forged from the worn Novice Sword) put into the refine window shows the price
	// (100 gold a level); refining rolls its physical attack (xml_other_goodsrecast, up to 15) for a preview,
	// and replacing puts the rolled value on the sword
	[Fact]
	public void F4_RefineEquipment()
	{
		p.EnterWorld();
		OpenRefineOnIronSword();
		Assert.Contains("Iron Sword", PlayerSession.Label(Refine + "/LabelName"));
		p.Run("click " + Refine + "/Btn_Refine");
		p.Until(() => PlayerSession.Label(Refine + "/LabelNew") != "");
		// 1000 - 300 for the make - 100 for the refine = 600, paid as soon as the preview is
		// rolled.
		Assert.Equal(600, Me.pMoney);
		string rolled = PlayerSession.Label(Refine + "/LabelNew");
		p.Run("click " + Refine + "/CheckBtn/Btn_Replace");
		p.Until(() => Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ADDTION_ATK_PHY_VALUE_ADD) > 0);
		int atk = Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ADDTION_ATK_PHY_VALUE_ADD);
		Assert.InRange(atk, 1, 15);
		// The preview's text begins with the rolled value followed by a red "(0)", and it has to
		// name the same number the sword receives.
		Assert.StartsWith("Physical Attack +" + atk + "[ff0000](0)[-]", rolled);
		// After replacing, the old-value label shows the preview text.
		p.Until(() => PlayerSession.Label(Refine + "/LabelOld") == rolled);
	}

	// F4: giving up the preview discards it and pays nothing: the window can refine again, the sword keeps its values
	[Fact]
	public void F4_GiveUpDiscardsThePreview()
	{
		p.EnterWorld();
		OpenRefineOnIronSword();
		p.Run("click " + Refine + "/Btn_Refine");
		p.Until(() => PlayerSession.Label(Refine + "/LabelNew") != "");
		p.Run("click " + Refine + "/CheckBtn/Btn_GiveUp");
		p.Until(() => PlayerSession.Label(Refine + "/LabelNew") == "" && GameHost.Find(Refine + "/Btn_Refine") != null);
		// The GM line only succeeds if the gold is still 600, showing that giving up refunds
		// nothing and charges nothing more.
		p.Gm("addmoney 1", () => Me.pMoney == 601);
		// The roll was never applied, so the refined attack add-on stays 0.
		Assert.Equal(0, Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ADDTION_ATK_PHY_VALUE_ADD));
	}

	// F5: a star more for the Iron Sword (star 1) costs 20 gems after the confirm; the sword and the window show star 2
	[Fact]
	public void F5_AddStar()
	{
		const string chat = PlayerSession.Chat;
		p.EnterWorld();
		// The GM gems are awaited before the forge opens, so the role holds exactly the 20 that
		// star 2 costs.
		p.Gm("addgem 20", () => Me.pGem == 20);
		OpenRefineOnIronSword();
		Assert.NotNull(GameHost.Find(Refine + "/BtnAddStart"));
		// A star count of k lights the objects start0 to start(k-1); the sword starts at star 1.
		Assert.NotNull(GameHost.Find(Refine + "/Startgroup/ start0/Foreground"));
		Assert.Null(GameHost.Find(Refine + "/Startgroup/ start1/Foreground"));
		p.Run("click " + Refine + "/BtnAddStart");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Spend 20 gems to add a star?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// The RANDOMPROP_CLASS add-on holds the sword's star count.
		p.Until(() => Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS) == 2);
		p.Until(() => GameHost.Find(Refine + "/Startgroup/ start1/Foreground") != null);
		Assert.Equal(0, Me.pGem);
		// refined (its stars show beside the refined attributes), the sword's tooltip shows its two stars as the refine
		// window does, at +0 and at +6 (a level-6 role strengthens it for 100 + ... + 600 gold)
		p.Run("click " + Refine + "/Btn_Refine");
		p.Until(() => PlayerSession.Label(Refine + "/LabelNew") != "");
		p.Run("click " + Refine + "/CheckBtn/Btn_Replace");
		p.Until(() => Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_ADDTION_ATK_PHY_VALUE_ADD) > 0);
		// After refine 700 - 100 leaves 600 gold, and the tooltip shows the two stars at +0.
		Assert.Equal(2, TipStars("[1eff00]Iron Sword[-]"));
		p.Gm("addexp 3500", () => PlayerSession.LastChatLine().Contains("level 6"));
		// 600 + 1500 = 2100 = 100 + 200 + ... + 600, so Auto from 0 to the level-6 cap spends
		// everything.
		p.Gm("addmoney 1500", () => Me.pMoney == 2100);
		PutSword("Btn_Strengthen");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "0/6");
		p.Run("click " + Streng + "/Buttons/Btn_Auto");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "6/6");
		// The tooltip's name now carries the +6 suffix, and it still lights two stars.
		Assert.Equal(2, TipStars("[1eff00]Iron Sword[-] [00ff00]+6[-]"));
		PutSword("Btn_Wash");
		p.Until(() => PlayerSession.Label(Refine + "/LabelName") == "[1eff00]Iron Sword[-]");
		// star 3 is refused without its 30 gems, then stars 3 to 5 are given for 30 + 40 + 50
		p.Run("click " + Refine + "/BtnAddStart");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Spend 30 gems to add a star?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// With 0 gems the 30 needed for star 3 is refused, and only the message changes.
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		// 30 + 40 + 50 = 120 pays for stars 3, 4 and 5 exactly.
		p.Gm("addgem 120", () => Me.pGem == 120);
		for (int star = 3; star <= 5; star++)
		{
			p.Run("click " + Refine + "/BtnAddStart");
			// The price shown is the target star x 10, and star is captured by reference like any
			// for-loop variable.
			p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Spend " + star * 10 + " gems to add a star?");
			p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
			p.Until(() => Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS) == star);
			// The next click's price depends on the window's own star count, so each pass waits
			// for the new star object to light before clicking again.
			p.Until(() => GameHost.Find(Refine + "/Startgroup/ start" + (star - 1) + "/Foreground") != null);	//the window's star count (the next price) follows its own answer
		}
		Assert.Equal(0, Me.pGem);
	}

	// the forge bag's first item's tooltip, once it shows that name: its lit stars
	int TipStars(string name)
	{
		const string tip = Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo";
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Until(() => PlayerSession.Label(tip + "/Base_Label") == name);
		int lit = 0;
		// At most five star objects are checked; a star counts only when it is active in the
		// hierarchy and its slider is full.
		for (int i = 0; i < 5; i++)
		{
			GameObject star = GameHost.Find(tip + "/InfoPanel/Table/Startgroup/ start" + i);
			if (star != null && star.activeInHierarchy && star.GetComponent<UISlider>().sliderValue == 1f)
				lit++;
		}
		return lit;
	}

	const string Inlay = Cube + "/UIInlay";

	// Ruby Lv1 bought, the worn sword forged into the Iron Sword (one open socket of three) and put into the
	// cube's inlay window; the ruby's tooltip asks for its InlayGold, and after the confirm it sits in the first socket
	void InlayRubyIntoIronSword(int rubies = 1)
	{
		BuyRubies(rubies);
		IronSwordIntoInlayWindow();
		// Btn_MagicStone switches the bag to gems, so item 0 becomes the ruby.
		p.Run("click " + Bag + "/CheckTyep/Btn_MagicStone");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Inlay the gem for 10 gold?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// The first socket's label may be missing before the inlay, so a null label is treated as
		// empty.
		p.Until(() => (PlayerSession.Label(Inlay + "/Btn_0/lable") ?? "").Contains("Ruby Lv1"));
	}

	// (main menu open) the worn sword forged into the Iron Sword and put into the cube's inlay window
	void IronSwordIntoInlayWindow()
	{
		// The caller must be in the world with the main menu open, as Buy leaves it.
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => Me.PlayerEquipment.Count > 0);
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");
		p.Run("click " + Forge + "/CheckBox_EquipForge/Btn_Make");
		p.Until(() => GameHost.Find(Forge + "/02EquipMake/Label_Money") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Forge + "/02EquipMake/Label_Money") == "300");
		p.Run("click " + Forge + "/02EquipMake/Btn_Make");
		p.Until(() => Me.GetEquipment(10) != null && Me.GetEquipment(10).OrgName == "sword_iron");
		p.Run("click " + Menu + "/CheckButtons/Check_Shop");
		// The numlabel object appears once the cube opens, on its inlay tab.
		p.Until(() => GameHost.Find(Inlay + "/numlabel") != null);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The sword's icon in the window shows it was put in.
		p.Until(() => GameHost.Find(Inlay + "/Btn_Goods/GoodsIcon") != null);
	}

	// F7: the ruby inlaid (above) is gone from the bag, the sword's first socket holds it, the inlay cost 10 gold
	[Fact]
	public void F7_GemInlay()
	{
		InlayRubyIntoIronSword();
		// The first socket's add-on value is compared with a fixed value for the inlaid ruby; F10
		// expects a different one after the upgrade.
		Assert.Equal(30001, Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1));
		Assert.Equal(0, Me.GetSameGoodsNum("gem_ruby_1"));
		// 1000 - 10 (ruby) - 300 (make) - 10 (inlay) = 680.
		Assert.Equal(1000 - 10 - 300 - 10, Me.pMoney);
		// a Ruby Lv2 is of the ruby's kind (StoneType): refused beside it
		p.Gm("give gem_ruby_2 1", () => Me.GetSameGoodsNum("gem_ruby_2") == 1);
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// A second gem of the same StoneType is refused, and only the message appears.
		p.Until(() => p.Show("UIRoot").Contains("A gem of this kind is already inlaid"));
		// the sword's tooltip shows the ruby's Critical +5, and the power follows it (120 -> 135), also signed in again
		p.Until(() => PlayerSession.Label(Power) == "135");
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		p.Run("click " + Menu + "/UI_01Character/UI_CharacterEquip/EquipBox_Group/Box_Equip_Weapon");
		p.Until(() => (PlayerSession.Label(Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/InfoPanel/Table/Inlay/propLabel") ?? "").StartsWith("[ffffff]Critical +5[-]"));
		// After signing in again the total has to come back to 135 from saved state.
		p.EnterAgain();
		p.Until(() => PlayerSession.Label(Power) == "135");
	}

	// F9: the socketed ruby's tip in the inlay window offers its removal; after the confirm (UnInlayGold 5) the
	// ruby is back in the bag and the socket empty
	[Fact]
	public void F9_RemoveGem()
	{
		InlayRubyIntoIronSword();
		p.Run("click " + Inlay + "/Btn_0");
		p.Until(() => GameHost.Find(Inlay + "/GoodsTips/Base_Label") != null);
		// Btn_Remove sits in the tooltip that clicking the socket opened.
		p.Run("click " + Inlay + "/GoodsTips/Btn_Remove");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Remove the gem for 5 gold?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => Me.GetSameGoodsNum("gem_ruby_1") == 1);
		p.Until(() => GameHost.Find(Inlay + "/Btn_0/lable") == null);
		Assert.Equal(0, Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1));
		// 680 - 5 = 675.
		Assert.Equal(1000 - 10 - 300 - 10 - 5, Me.pMoney);
	}

	// F10: with three more Ruby Lv1 in the bag, the socketed ruby's tip offers its upgrade (UpLevelGold 30);
	// after the confirm the socket holds a Ruby Lv2 and the three are gone
	[Fact]
	public void F10_UpgradeInlaidGem()
	{
		// Four rubies cost 40: one is inlaid, and the three left in the bag feed the upgrade.
		InlayRubyIntoIronSword(4);
		p.Run("click " + Inlay + "/Btn_0");
		p.Until(() => PlayerSession.Label(Inlay + "/GoodsTips/Base_Label") == "[ffffff]Ruby Lv1[-]");
		p.Run("click " + Inlay + "/GoodsTips/Btn_Up");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Upgrade the gem for 30 gold?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => (PlayerSession.Label(Inlay + "/Btn_0/lable") ?? "").Contains("Ruby Lv2"));
		Assert.Equal(30002, Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1));
		// All four rubies are gone, because the upgrade used the three left in the bag.
		Assert.Equal(0, Me.GetSameGoodsNum("gem_ruby_1"));
		// 1000 - 40 - 300 - 10 - 30 = 620.
		Assert.Equal(1000 - 40 - 300 - 10 - 30, Me.pMoney);
	}

	// F8: the Iron Sword has one socket of three open; two drills bought (20 gold each) open the second
	// after the confirm (xml_other_goodsinlay: 2 drills for socket 2)
	[Fact]
	public void F8_PunchSocket()
	{
		// The shop name and the bag name are passed separately; the bag name is used exactly as
		// written for every count below.
		Buy("Socket Drill", "打孔锥", 2);
		IronSwordIntoInlayWindow();
		// The closed second socket shows this sprite; once it opens, its GoodsIcon object is
		// removed.
		Assert.Equal("Icon_0020", GameHost.Find(Inlay + "/Btn_1/GoodsIcon").GetComponent<UISlicedSprite>().spriteName);
		p.Run("click " + Inlay + "/Btn_Bore");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "Use 2 drills to open 1 more socket(s)?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE) == 2);
		p.Until(() => GameHost.Find(Inlay + "/Btn_1/GoodsIcon") == null);
		Assert.Equal(0, Me.GetSameGoodsNum("打孔锥"));
		// socket 3 with 1 drill of 3: the 2 missing cost 4 gems each (goodsprice), refused without them
		p.Gm("give 打孔锥 1", () => Me.GetSameGoodsNum("打孔锥") == 1);
		p.Run("click " + Inlay + "/Btn_Bore");
		p.Until(() => PlayerSession.Label("UIRoot/Camera/MessageTip(Clone)/SpritLabel") == "You lack drills: spend 8 gems to bore?");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// Without gems the bore is refused, and the drill stays in the bag.
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		p.Gm("addgem 8", () => Me.pGem == 8);
		p.Run("click " + Inlay + "/Btn_Bore");
		// This time the prompt is confirmed without waiting for its text, which was already
		// checked above.
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => Me.GetEquipment(10).GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE) == 3);
		Assert.Equal(0, Me.GetSameGoodsNum("打孔锥"));
		// The drill and all 8 gems are used up.
		Assert.Equal(0, Me.pGem);
	}

	// F3: the Iron Sword (star 1) strengthened to +1 meets the Lorder needs shown in the Lorder tab (+1, 1 star);
	// the Lorder (its MakeGoodsIndex2, 500 gold) turns it into the Dragon Sword
	[Fact]
	public void F3_LorderEquipment()
	{
		p.EnterWorld();
		ForgeIronSword();
		PutSword("Btn_Strengthen");
		// The Iron Sword starts at strengthen level 0 with the level-1 cap.
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "0/1");
		p.Run("click " + Streng + "/Buttons/Btn_Start");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "1/1");
		const string make = Forge + "/02EquipMake";
		PutSword("Btn_Lorder");
		// The Lorder tab reuses the make window's objects, so its labels sit under 02EquipMake;
		// 500 is the Lorder price.
		p.Until(() => PlayerSession.Label(make + "/Label_Money") == "500");
		Assert.Contains("Dragon Sword", PlayerSession.Label(make + "/Label_EquipName_After"));
		// Each requirement label ends with a green "1/1" once the sword meets it: +1 strengthen
		// and 1 star.
		Assert.EndsWith("[1eff00]1/1[-]", PlayerSession.Label(make + "/Label_LV/Label_StrengLv"));
		Assert.EndsWith("[1eff00]1/1[-]", PlayerSession.Label(make + "/Label_LV/Label_RefineLv"));
		// The wait keeps this request outside the window's 3-second limit after the earlier make.
		p.Run("wait 3");	//the forge window takes one request in 3 seconds
		p.Run("click " + make + "/Btn_Make");
		p.Until(() => Me.GetEquipment(10).OrgName == "sword_dragon");
		// 1000 - 300 (make) - 100 (strengthen) - 500 (Lorder) = 100.
		Assert.Equal(1000 - 300 - 100 - 500, Me.pMoney);
	}
}
