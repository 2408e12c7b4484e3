/*
 * Plays area C's world jobs through a PlayerSession: each test enters the world, drives the UI by
 * object paths and taps, and reads the client's state from UI labels and from the game's
 * singletons. Helpers hold the shared steps: entering with the sword, selecting the other role,
 * choosing a PK mode, fighting the wolf, and timing a skill's strikes by the server's stamps.
 * Server-side steps go through GameServerFixture: console commands that move the clock, and Expect
 * on its log to see what the server did. Some tests first make another role in a second
 * PlayerSession, then watch it through SecondPlayer and SecondWhen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of area C: world, HUD, movement and combat.
[Collection("engine")]
public class JobsCTests : IDisposable
{
	const string LoginPanel = PlayerSession.LoginPanel;
	const string Ui = PlayerSession.Ui;
	const string Hud = PlayerSession.Hud;
	const string Map = Ui + "/Anchor(Center)/UIMap/CurMap";

	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	/// <summary>
	/// Read again on every use, so the main player after EnterAgain is the one returned.
	/// </summary>
	static Player Me
	{
		get { return UnitySingleton<PlayerManager>.Instance.GetMainPlayer(); }
	}

	// the area map's own position label, "X:5 Y:5"
	string OpenMapPos()
	{
		p.Run("click " + Ui + "/Anchor(TopRight)/MapUI");
		p.Until(() => PlayerSession.Label(Map + "/Label_Pos") != null);
		return PlayerSession.Label(Map + "/Label_Pos");
	}

	// C4 (and the moves of C2): the area map lists the village chief; choosing him walks the player there
	// step by step (MSGC2S_MOVESTEP), the map's position label follows, and there his talk opens; the server
	// keeps where the player stopped: signing in again puts him there
	[Fact]
	public void C4_AutoPathToAnNpcFromTheMap()
	{
		p.EnterWorld();
		p.Until(() => GameHost.Find(Bandit) != null);	// the map is loaded and the server has answered it
		Assert.Equal("X:5 Y:5", OpenMapPos());
		Assert.Contains("Village Chief", p.Show(Map + "/PanelList/Table"));
		p.Run("click " + Map + "/PanelList/Table/NPC_0VillageChief");
		// the walk (or, with wings, the flight) ends by the chief
		p.Until(() => !Me.bAutoMove && Me.GetPosition().z > 20f && PlayerSession.Label(Map + "/Label_Pos") != "X:5 Y:5", 60);
		p.Until(() => GameHost.Find(Ui + "/Anchor(Left)/UI_07TaskNPC/First/Select_0") != null);
		// Kept to compare after EnterAgain, which must put the player at this same place.
		string there = PlayerSession.Label(Map + "/Label_Pos");

		p.EnterAgain();
		Assert.Equal(there, OpenMapPos());
	}

	// C5: once the map is loaded, the monsters the server names around the player stand in the world. Another role online
	// at once (a host of its own) by the start walks east on the joystick: the player's screen shows her walk; walked on two
	// cells away, she is gone from it. The player walks east after her and sees her again; she signs off and is gone again
	[Fact]
	public void C5_MonstersAroundAppear()
	{
		string other;
		using (PlayerSession q = new PlayerSession())
			other = q.EnterWorld().Account;
		p.EnterWorld();
		p.Until(() =>
		{
			// Any child of DynamicObject whose name starts with M_ is a monster's shape, as the
			// Bandit and Wolf paths show.
			foreach (Transform shape in GameHost.Find("DynamicObject").transform)
				if (shape.name.StartsWith("M_"))
					return true;
			return false;
		});
		p.SecondPlayer(other);
		Player her = null;
		// The assignment inside the lambda keeps the Player that was found, so her position can be
		// read after the wait.
		p.Until(() => (her = UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Find(x => !x.IsMain && x.DisName == other)) != null);
		float from = her.GetPosition().x;
		// SecondWhen waits on her screen for her HUD name, then runs there the same joystick
		// command C2 uses.
		p.SecondWhen(Hud + "/Label_Name", " label=\"" + other, "tap 100 0 1");
		// Three units past her start show that her walk reached this screen.
		p.Until(() => her.GetPosition().x > from + 3f);
		p.SecondWhen(Hud + "/Label_Name", " label=\"" + other, "tap 100 0 3");
		// Her longer walk takes her out of range: she must leave the player list.
		p.Until(() => !UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Exists(x => x.DisName == other));
		// The player's own longer walk east brings her back into view.
		p.Run("tap 100 0 4");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Exists(x => x.DisName == other));
		// quit on her host signs her off; the last wait sees her leave this screen.
		p.SecondWhen(Hud + "/Label_Name", " label=\"" + other, "quit");
		p.Until(() => !UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Exists(x => x.DisName == other));
	}

	const string Skills = Ui + "/Anchor(BottomRight)/Skills";
	const string Bandit = "DynamicObject/M_101002";
	const string Tip = Ui + "/Anchor(Top)/UINormalTip/Label_Tip";

	// in the world with the starting sword on (from the bag, as E4 does it): skills need a weapon
	void EnterWithSword()
	{
		p.EnterWithSword();
		p.Until(() => GameHost.Find(Bandit) != null);
	}

	static float TargetHp()
	{
		GameObject hp = GameHost.Find(Ui + "/Anchor(Top)/NpcHeadUI/Hp");
		// No target head means no target and reads as full HP, 1, so a wait for a drop below 1
		// keeps waiting.
		return hp == null ? 1f : hp.GetComponent<UISlider>().sliderValue;
	}

	static float Bar(string path)
	{
		// Throws if the path is missing; callers read bars that stand on the HUD.
		return GameHost.Find(path).GetComponent<UISlider>().sliderValue;
	}

	// the skill's strikes as the server's clock stamps them (its last use, SkillLastTime), until done (with their count):
	// more than one, each at least the skill's cooldown (1 s in the skill table) after the one before
	void StrikesWaitTheCooldown(int skill, Func<int, bool> done)
	{
		// The stamp before the wait is the baseline; only later changes count as strikes.
		ulong last = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(skill).SkillLastTime;
		List<ulong> casts = new List<ulong>();
		p.Until(() =>
		{
			ulong at = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(skill).SkillLastTime;
			// A changed stamp is a new strike; two strikes between polls show as one larger gap,
			// which still passes.
			if (at != last)
				casts.Add(last = at);
			return done(casts.Count);
		}, 60);
		Assert.True(casts.Count > 1, string.Join(" ", casts));
		// For example, stamps 5000, 6000 and 7200 give gaps of 1000 and 1200 ms and pass; 5000
		// then 5800 fails.
		for (int i = 1; i < casts.Count; i++)
			Assert.True(casts[i] - casts[i - 1] >= 1000, string.Join(" ", casts));
	}

	// the days the game's time (from the server's clock) stands ahead of the real time
	static long DaysAhead()
	{
		// ServerTime minus the real Unix milliseconds, over 86 400 000 ms a day, rounded: a clock
		// moved 86 400 s ahead twice reads 2.
		return (long)Math.Round(((long)UnitySingleton<GameApp>.Instance.ServerTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) / 86400000.0);
	}

	// C8, C19 and C12: the first skill of the bar picks the nearest monster, walks up to it and strikes
	// (MSGC2S_USESKILL); the server's hurt results bring the target's HP bar down, the bandit strikes back,
	// normal attacks follow, no faster than their cooldown, until it falls, its EXP fills the bar (20 of the 300 to level 2),
	// and the HP potion it drops at the player's feet is picked up (MSGC2S_PICKUP) onto the bag's stack
	[Fact]
	public void C8_C19_C12_SkillFellsTheNearestMonster()
	{
		EnterWithSword();
		p.Run("click " + Skills + "/Item_Skill1");
		// The target's falling bar shows that the first strike landed; 60 allows for the walk up
		// to the bandit.
		p.Until(() => TargetHp() < 1f, 60);
		StrikesWaitTheCooldown(1001, n => GameHost.Find(Bandit) == null);
		// 0.06 is just under 20/300, about 0.067: the bandit's EXP over what level 2 needs.
		p.Until(() => Bar(Ui + "/Anchor(Bottom)/Slider_Exp") > 0.06f);
		Assert.True(Bar(Hud + "/Slider_Hp") < 1f);
		Assert.Equal("1", PlayerSession.Label(Hud + "/Label_Lv"));
		// 6 is one more than the 5 that C11 sees at the start: the picked-up potion.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(BottomRight)/Btn_Drug1/Lable_Num") == "6");
		// C19: the next level fills the HP bar again, and the sheet shows level 3's attack and armour (12 - 17 and 6 at level 1, the sword's addons on them)
		p.Gm("addexp 1000", () => PlayerSession.LastChatLine().Contains("level"));
		// A changed level and a full HP bar together show the level-up's refill.
		p.Until(() => PlayerSession.Label(Hud + "/Label_Lv") != "1" && Bar(Hud + "/Slider_Hp") == 1f);
		const string detail = Ui + "/Anchor(Center)/UIMainMenu/UI_01Character/UI_002CharactercDetail/Attribute_Common/Group02";
		p.Run("click " + Hud);
		p.Run("click " + Ui + "/Anchor(Center)/UIMainMenu/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		p.Until(() => PlayerSession.Label(detail + "/Label_PhyAtk") == "19 - 26" && PlayerSession.Label(detail + "/Label_PhyDef") == "8");
	}

	// C8 refusal: with no weapon on, an archer's skill is refused with a tip and nothing is sent; with the bow on
	// (from the bag, as EnterWithSword takes the sword) it strikes the bandit from afar, within the bow's 10 m, and
	// the bow's own normal attack follows the shot at the bandit it selected, from there, no faster than its cooldown, until it falls
	[Fact]
	public void C8_NoWeaponNoSkill()
	{
		p.SignInAndEnterServer(p.Account);
		// A hunter made directly, without EnterWithSword, so no weapon is on.
		p.CreateRole(p.Account, "Btn_Hunter");
		p.Until(() => GameHost.Find(Bandit) != null && GameHost.Find(Skills + "/Item_Skill1/Sprit_Icon") != null);
		p.Run("click " + Skills + "/Item_Skill1");
		p.Until(() => PlayerSession.Label(Tip) == "Equip a weapon first");
		// No walk started: the refusal comes before anything moves.
		Assert.False(Me.bAutoMove);
		p.Run("click " + Hud);
		p.Until(() => GameHost.Find(Ui + "/Anchor(Center)/UIMainMenu/UI_Package/Package_Box/Box_PackageItem0/Icon") != null);
		p.Run("click " + Ui + "/Anchor(Center)/UIMainMenu/UI_Package/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// GetEquipment(10) not null shows that the bow is on.
		p.Until(() => Me.GetEquipment(10) != null);
		p.Run("click " + Ui + "/Anchor(Center)/UIMainMenu/Btn_CloseMenu");
		p.TapAt(new Vector3(11f, 0f, 9f));
		// The tap at (11, 0, 9) walks him there; x past 10 shows he arrived.
		p.Until(() => !Me.bAutoMove && Me.GetPosition().x > 10f);
		p.Run("click " + Skills + "/Item_Skill1");
		p.Until(() => TargetHp() < 1f);
		// More than 6 m apart at the first strike: the shot came from range, within the bow's 10.
		Assert.True(Vector3.Distance(Me.GetPosition(), GameHost.Find(Bandit).transform.position) > 6f);
		StrikesWaitTheCooldown(2001, n => GameHost.Find(Bandit) == null);
	}

	// C9: the auto-fight button switches the player to fighting on his own (he seeks out the bandit and
	// fells it) and its label to "Stop"; a second tap stops it. Its strikes wait out the skill's cooldown (1 s in
	// the skill table) as the server's clock stamps them, also on the server's next day, and when the server's clock
	// is moved on (the bandit) or back (the wolf next to it) while he is online: the game's time follows it at once
	[Fact]
	public void C9_AutoFightToggle()
	{
		GameServerFixture.Command("clock 86400");	// entered on the server's next day
		EnterWithSword();
		const string auto = Ui + "/Anchor(Bottom)/Btn_AutoFight";
		p.Run("click " + auto);
		Assert.Equal("Stop", PlayerSession.Label(auto + "/Label"));
		// A second day added while he is online; DaysAhead must reach 2 within 10.
		GameServerFixture.Command("clock 86400");
		p.Until(() => DaysAhead() == 2, 10);
		StrikesWaitTheCooldown(1001, n => GameHost.Find(Bandit) == null);
		// clock reset brings the game's time back to real time (DaysAhead 0), and three more
		// strikes must still wait out the cooldown.
		GameServerFixture.Command("clock reset");
		p.Until(() => DaysAhead() == 0, 10);
		StrikesWaitTheCooldown(1001, n => n == 3);
		p.Run("click " + auto);
		// The label back at Auto and bAutoFight false show that the second tap stopped it.
		Assert.Equal("Auto", PlayerSession.Label(auto + "/Label"));
		Assert.False(Me.bAutoFight);
	}

	// C10: the auto-fight settings: ticking "HP potion" and starting saves the settings on the server
	// (MSGC2S_SETHOTKEY 6..12) and starts auto-fight; the fight brings HP below 75%, and a small HP potion (the
	// settings' potions, xml_other_OtherSetting) is drunk: the bag's count drops; after signing in again the window
	// shows the settings ticked
	[Fact]
	public void C10_AutoFightSettings()
	{
		const string set = Ui + "/Anchor(Center)/UIAutoFight";
		const string drug = Ui + "/Anchor(BottomRight)/Btn_Drug1/Lable_Num";
		EnterWithSword();
		p.Run("click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Function");
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/BtnList/Btn_AutoFightSet");
		p.Until(() => GameHost.Find(set + "/CheckHp") != null);
		Assert.Equal("Use an HP potion below 75%", PlayerSession.Label(set + "/CheckHp/label"));
		p.Run("check " + set + "/CheckHp");
		p.Run("click " + set + "/Btn_OK");
		// HotKey[6] at 1 is the saved HP-potion setting coming back from the server.
		p.Until(() => Me.HotKey[6] == 1);
		Assert.True(Me.bAutoFight);
		int held = 0;
		// held is the count read in the same poll that sees HP under 75%; the next wait needs the
		// count to drop below it.
		p.Until(() => Bar(Hud + "/Slider_Hp") < 0.75f && (held = int.Parse(PlayerSession.Label(drug))) > 0, 60);
		p.Until(() => int.Parse(PlayerSession.Label(drug)) < held);
		// Expect searches from the log's start, so the line is found even if the server wrote it
		// before this call.
		GameServerFixture.Expect(p.Account + " uses 1 hp_potion_small");

		p.EnterAgain();
		p.Run("click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Function");
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/BtnList/Btn_AutoFightSet");
		p.Until(() => GameHost.Find(set + "/CheckHp") != null);
		// After EnterAgain the window shows the saved settings: HP ticked, MP not.
		Assert.True(GameHost.Find(set + "/CheckHp").GetComponent<UICheckbox>().isChecked);
		Assert.False(GameHost.Find(set + "/CheckMp").GetComponent<UICheckbox>().isChecked);
	}

	// C11: the quick-potion button holds the small HP potions of the bag; after a fight a tap drinks one
	// (MSGC2S_USEGOOD) and the server's restore fills the HP bar back up
	[Fact]
	public void C11_QuickPotion()
	{
		const string drug = Ui + "/Anchor(BottomRight)/Btn_Drug1";
		EnterWithSword();
		// Five potions at the start; the bandit's drop makes 6, and the tap brings it back to 5.
		p.Until(() => PlayerSession.Label(drug + "/Lable_Num") == "5");
		Assert.Contains("item_hp_1", p.Show(drug));
		p.Run("click " + Skills + "/Item_Skill1");
		p.Until(() => GameHost.Find(Bandit) == null && PlayerSession.Label(drug + "/Lable_Num") == "6", 60);
		// HP after the fight is the base the refilled bar must pass.
		float hp = Bar(Hud + "/Slider_Hp");
		Assert.True(hp < 1f);
		p.Run("click " + drug);
		p.Until(() => PlayerSession.Label(drug + "/Lable_Num") == "5");
		p.Until(() => Bar(Hud + "/Slider_Hp") > hp);
	}

	const string Wolf = "DynamicObject/M_101003";
	const string Target = Ui + "/Anchor(Top)/NpcHeadUI/Name";

	// C6 and C15: once the bandit has fallen, the change-target button picks the wolf nearby and shows its
	// head (name, full HP). The wolf is too strong for a new warrior: he falls and the death box names the
	// killer; a potion is refused to the dead (the bag keeps it); quitting during the box's countdown, he signs in
	// again alive at the start point, full HP, and walks. Felled again (the wolf finished off and, standing again,
	// fought once more): levelled up while dead (a GM line) he stays dead; reviving here costs gems he lacks (refused
	// with a tip), reviving at the start point puts him back there alive at once (the server keeps him there), and he walks
	[Fact]
	public void C6_C15_TheWolfKillsThePlayerWhoRevivesAtTheStart()
	{
		const string death = Ui + "/Anchor(Center)/UI_DeathTip";
		const string drug = Ui + "/Anchor(BottomRight)/Btn_Drug1";
		EnterWithSword();
		p.Run("click " + Skills + "/Item_Skill1");
		p.Until(() => GameHost.Find(Bandit) == null, 60);
		// The walk must end and the wolf stand before the target changes.
		p.Until(() => !Me.bAutoMove && GameHost.Find(Wolf) != null);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Btn_ChangeTarget");
		p.Until(() => PlayerSession.Label(Target) != null && PlayerSession.Label(Target).Contains("Wolf"));
		// The wolf is untouched: its head shows full HP.
		Assert.Equal(1f, TargetHp());
		p.Run("click " + Skills + "/Item_Skill1");
		// 90 allows for the wolf to kill the player.
		p.Until(() => GameHost.Find(death + "/btn_BackRelive") != null, 90);
		Assert.Equal("Killed by Wolf", PlayerSession.Label(death + "/Tips_Word/label_Death"));
		Assert.False(Me.IsAlive);
		string held = PlayerSession.Label(drug + "/Lable_Num");
		p.Run("click " + drug);
		p.Run("click " + death + "/btn_nowRelive");	//its answer comes after the potion's
		p.Until(() => PlayerSession.Label(Tip) == "Not enough gems");
		// Read after the gems tip, which comes after the potion's answer, so the refused potion
		// has already been handled.
		Assert.Equal(held, PlayerSession.Label(drug + "/Lable_Num"));
		p.EnterAgain();
		Assert.True(Me.IsAlive);
		Assert.Null(GameHost.Find(death));
		Assert.Equal(1f, Bar(Hud + "/Slider_Hp"));
		Assert.Equal(held, PlayerSession.Label(drug + "/Lable_Num"));
		// x and z under 8: by the start point at (5, 5).
		Assert.True(Me.GetPosition().x < 8f && Me.GetPosition().z < 8f, Me.GetPosition().ToString());
		// The tap is retried until it starts a walk, since a tap can be dropped while the client
		// is still placing him.
		p.Until(() => { p.TapAt(new Vector3(7f, 0f, 3f)); return Me.bAutoMove; });
		// Arrived at (7, 0, 3) when x is past 6.5 and z under 3.5: within half a unit.
		p.Until(() => !Me.bAutoMove && Me.GetPosition().x > 6.5f && Me.GetPosition().z < 3.5f);
		FightTheWolf();
		// The wolf falls, then stands again, before the second fight.
		p.Until(() => GameHost.Find(Wolf) == null, 60);
		p.Until(() => GameHost.Find(Wolf) != null, 60);
		FightTheWolf();
		p.Until(() => GameHost.Find(death + "/btn_BackRelive") != null, 90);
		// addexp 2000 while dead: the level rises, but the box stays for the clicks below.
		p.Gm("addexp 2000", () => PlayerSession.LastChatLine().Contains("level"));
		p.Run("click " + death + "/btn_nowRelive");
		p.Until(() => PlayerSession.Label(Tip) == "Not enough gems");
		p.Run("click " + death + "/btn_BackRelive");
		// At once at the start: the box gone and the player alive.
		p.Until(() => GameHost.Find(death) == null && Me.IsAlive);
		p.Until(() => Bar(Hud + "/Slider_Hp") > 0.5f && Me.GetPosition().x < 8f && Me.GetPosition().z < 8f);
		p.Until(() => { p.TapAt(new Vector3(7f, 0f, 3f)); return Me.bAutoMove; });	// (a tap while the client still puts him there is dropped)
		p.Until(() => !Me.bAutoMove && Me.GetPosition().x > 6.5f && Me.GetPosition().z < 3.5f);
		// placed there at once, no strike on the way: signed in again he stands by the start, where he walked, unhurt
		p.EnterAgain();
		Assert.True(Me.GetPosition().x < 8f && Me.GetPosition().z < 8f, Me.GetPosition().ToString());
		Assert.Equal(1f, Bar(Hud + "/Slider_Hp"));
	}

	// the change-target button picks the wolf (the bandit may stand too), the first skill strikes it
	void FightTheWolf()
	{
		p.Until(() => !Me.bAutoMove);
		// Change-target is clicked on each poll until the head names the wolf, since the bandit
		// may be picked first.
		p.Until(() =>
		{
			p.Run("click " + Ui + "/Anchor(BottomRight)/Btn_ChangeTarget");
			return PlayerSession.Label(Target) != null && PlayerSession.Label(Target).Contains("Wolf");
		});
		p.Run("click " + Skills + "/Item_Skill1");
	}

	// C14: the wings button spreads the wings (MSGC2S_CHANGEWINGSTATE): the button shows them open; a second
	// tap folds them
	[Fact]
	public void C14_FlyWithWings()
	{
		const string fly = Ui + "/Anchor(BottomRight)/Btn_Fly";
		p.EnterWorld();
		p.Run("click " + fly);
		// The button's shown text holds its sprite's name, wing_open or wing_close.
		p.Until(() => p.Show(fly).Contains("wing_open"));
		p.Run("click " + fly);
		p.Until(() => p.Show(fly).Contains("wing_close"));
		// opened again, they are open at the next entry, and the first tap closes them
		p.Run("click " + fly);
		p.Until(() => p.Show(fly).Contains("wing_open"));
		p.EnterAgain();
		p.Until(() => p.Show(fly).Contains("wing_open"));
		p.Run("click " + fly);
		p.Until(() => p.Show(fly).Contains("wing_close"));
	}

	// C17: on the world boss's battlefield (joined from the activity calendar as O10 does), the leave button
	// asks first; confirmed, the player is back on the world map
	[Fact]
	public void C17_LeaveTheBattlefield()
	{
		const string tip = "UIRoot/Camera/MessageTip(Clone)";
		p.EnterWorld();
		p.JoinActivity("世界BOSS");
		// Both the world boss's map ID and the leave button must be there before the click.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.WORLD_BOSS_MAP && GameHost.Find(Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom") != null);
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom");
		p.Until(() => p.Show(tip).Contains("Leave the battlefield?"));
		p.Run("click " + tip + "/btn_OK");
		// Back on map 101 with the HUD naming the player.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101 && PlayerSession.Label(Hud + "/Label_Name") == p.Account);
	}

	// C2: a finger held on the joystick's right (its ring sits at the screen's bottom-left corner) for a second walks
	// the player east (MSGC2S_C2LOGIC_SHAPEMOVE); let go, he stops (_STOP) and the area map shows where
	[Fact]
	public void C2_MoveWithJoystick()
	{
		p.EnterWorld();
		p.Until(() => GameHost.Find(Bandit) != null);
		Vector3 start = Me.GetPosition();
		p.Run("tap 100 0 1");
		p.Until(() => Me.GetPosition().x > start.x + 3f);
		// z must match to one decimal: the walk was due east.
		Assert.Equal(start.z, Me.GetPosition().z, 1);
		// 0.2 s to let him stop, then x must stay put for 0.5 s: he stands.
		p.Run("wait 0.2");
		float x = Me.GetPosition().x;
		p.Run("wait 0.5");
		Assert.Equal(x, Me.GetPosition().x, 1);
		string there = OpenMapPos();
		Assert.NotEqual("X:5 Y:5", there);
		// the server keeps the new place: signing in again puts the player there
		p.EnterAgain();
		Assert.Equal(there, OpenMapPos());
	}

	// C3: a tap on the ground on the way to the bandit walks the player there (MSGC2S_MOVESTEP); near enough, a
	// tap on the bandit selects it: its head shows at the top
	[Fact]
	public void C3_TapToWalkAndTapToSelect()
	{
		p.EnterWorld();
		p.Until(() => GameHost.Find(Bandit) != null && Camera.main != null);
		Vector3 start = Me.GetPosition();
		// A point 7 east and 5 north of him; the check allows a unit short.
		p.TapAt(new Vector3(start.x + 7f, 0f, start.z + 5f));
		p.Until(() => !Me.bAutoMove && Me.GetPosition().x > start.x + 6f && Me.GetPosition().z > start.z + 4f);
		// The tap aims one unit above the bandit's position.
		p.TapAt(GameHost.Find(Bandit).transform.position + Vector3.up);
		p.Until(() => PlayerSession.Label(Target) == "Bandit");
		// Selecting does not start a walk.
		Assert.False(Me.bAutoMove);
	}


	// a GM line in the chat ("//as NAME ...": the server plays that role); the reply names the role, or the level
	void Gm(string line)
	{
		// The reply to wait for: level for addexp, otherwise the word after the command, which is
		// the role's name in as NAME ...
		p.Gm(line, () => PlayerSession.LastChatLine().Contains(line.StartsWith("addexp") ? "level" : line.Split(' ')[1]));
	}

	// the server plays the other role (a GM line) at the start (5, 5): it shows up once the player walks into another
	// cell (the one east of the start's); he walks up to it and a tap selects it
	void SelectOther(string other)
	{
		Gm("as " + other + " say hello");
		// (12, 0, 8) lies in the cell east of the start's, where the server's role shows up.
		p.TapAt(new Vector3(12f, 0f, 8f));
		Player them = null;
		p.Until(() => (them = UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Find(x => !x.IsMain && x.DisName == other)) != null && !Me.bAutoMove);
		// A point 3 south of her, on the ground; arrival is measured at his own height, so only x
		// and z count, within 1 unit.
		Vector3 before = new Vector3(them.transform.position.x, 0f, them.transform.position.z - 3f);
		p.TapAt(before);	// just south of it, close enough to select it
		p.Until(() => !Me.bAutoMove && Vector3.Distance(Me.GetPosition(), new Vector3(before.x, Me.GetPosition().y, before.z)) < 1f);
		p.TapAt(them.transform.position + Vector3.up);
		// Her name on the head shows that she is selected.
		p.Until(() => PlayerSession.Label(Target) == other);
	}

	// C7: another role in the world (played by the server) shows up once the player walks into the next cell;
	// a tap selects it, its head opens the menu, and "add friend" (MSGC2S_NRELATION_ADD) makes it a friend
	[Fact]
	public void C7_OtherPlayerMenuAddsFriend()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		p.Until(() => GameHost.Find(Bandit) != null && Camera.main != null);
		SelectOther(other);
		p.Run("click " + Ui + "/Anchor(Top)/NpcHeadUI/Head");
		p.Until(() => GameHost.Find(Ui + "/Anchor(Top)/Player_ChoiseMenu") != null);
		p.Run("click " + Ui + "/Anchor(Top)/Player_ChoiseMenu/Btn_AddFrend");
		// The friend appears in DataManager.FriendList, and the menu is closed.
		p.Until(() => UnitySingleton<DataManager>.Instance.FriendList.Exists(f => f.szName == other));
		Assert.Null(GameHost.Find(Ui + "/Anchor(Top)/Player_ChoiseMenu"));
	}

	const string PkButton = Ui + "/Anchor(TopLeft)/Btn_ShowChoseModel";

	// at level 10 (EXP by a GM line) the village elder offers the Trial of Arms (quest 31 of group 3); accepted, the
	// new function "PK mode" flies in and its button stands on the HUD; it opens the mode chooser, where "Slaughter"
	// is taken (MSGC2S_PKDATA_SETPKSTATE)
	void ChooseSlaughter()
	{
		const string talk = Ui + "/Anchor(Left)/UI_07TaskNPC", fn = Ui + "/Anchor(Center)/UINewFunction/BtnAction";
		// addexp 10000 reaches level 10, where the elder offers the trial.
		Gm("addexp 10000");
		p.GoTrack("1_1");	// the tracker's "Meet the Elder": the player walks to the elder and his talk opens
		p.Until(() => PlayerSession.Label(talk + "/First/Select_1/Label") == "Trial of Arms");
		p.Run("click " + talk + "/First/Select_1");
		p.Until(() => GameHost.Find(talk + "/Second/Btn_Accept") != null);
		p.Run("click " + talk + "/Second/Btn_Accept");
		p.Until(() => PlayerSession.Label(fn + "/Label") == "PK mode is open");
		p.Run("click " + fn);
		// The PK button reads Peace in white first; the chooser then takes Slaughter.
		p.Until(() => PlayerSession.Label(PkButton + "/Label") == "[ffffff]Peace[-]");
		PkMode(2);
	}

	// the mode chooser opened from the PK button: its mode n taken (0 Peace, 2 Slaughter)
	void PkMode(int n)
	{
		p.Run("click " + PkButton);
		// Waits for the chooser's button n before clicking it.
		p.Until(() => GameHost.Find(Ui + "/Anchor(TopLeft)/UI_ChoisePKState(Clone)/Btn_Choise" + n) != null);
		p.Run("click " + Ui + "/Anchor(TopLeft)/UI_ChoisePKState(Clone)/Btn_Choise" + n);
	}

	// C13: the PK mode button appears with the Trial of Arms; the chosen "Slaughter" comes back from the server as
	// the player's mode, shown on the button in red
	[Fact]
	public void C13_ChoosePkMode()
	{
		p.EnterWorld();
		// No PK button before the trial is accepted.
		Assert.Null(GameHost.Find(PkButton));
		ChooseSlaughter();
		p.Until(() => PlayerSession.Label(PkButton + "/Label") == "[ff0000]Slaughter[-]");
		// Slaughter, picked as 2, comes back as bAttackModel 3.
		Assert.Equal(3, Me.bAttackModel);
		// The chooser closes after a pick.
		Assert.Null(GameHost.Find(Ui + "/Anchor(TopLeft)/UI_ChoisePKState(Clone)"));
		p.EnterAgain();	// the server keeps the quest and the mode: the button stands, reading the mode
		p.Until(() => PlayerSession.Label(PkButton + "/Label") == "[ff0000]Slaughter[-]");
	}

	// N13: in Slaughter mode the player selects another role (as in C7) and strikes it with his first skill: its HP
	// drops, and he is a temporary killer: his head portrait flashes until the server's red-name time runs out.
	// The other role is online at once (a host of its own): her screen shows his name in red, plain when he switches to
	// Peace and red again at Slaughter; struck at the skill's pace she falls at 0 HP on his screen and hers, where the
	// death box names him, and she revives at the start, where his screen shows her standing; his Peace after the red
	// time shows plain on hers
	[Fact]
	public void N13_StrikingAPlayerTurnsRed()
	{
		string other;
		using (PlayerSession q = new PlayerSession())
		{
			other = q.EnterWorld().Account;
			q.Gm("addexp 30000", () => PlayerSession.LastChatLine().Contains("level"));	// level 17: past the new players' protection (level 15)
		}
		EnterWithSword();
		p.Until(() => Camera.main != null);
		ChooseSlaughter();
		// The mode must come back before he walks.
		p.Until(() => Me.bAttackModel == 3);
		p.SecondPlayer(other);
		p.GoTrack("3_31");	// the Trial's row: from the elder to its bandits, by the start where the other stands
		p.Until(() => !Me.bAutoMove);
		SelectOther(other);
		// The name label over his own shape on her screen, its path built from his ID.
		string name = "DynamicObject/P_" + Me.ID + "/Bind/Up/Billboard/HUDHead/Label1";
		// Red while in Slaughter: [FF0000] wraps his name; the empty command only waits.
		p.SecondWhen(name, " label=\"[FF0000]" + p.Account + "[-]\"", "");
		PkMode(0);	// switched while she watches
		p.SecondWhen(name, " label=\"" + p.Account + "\"", "");
		PkMode(2);
		p.SecondWhen(name, " label=\"[FF0000]" + p.Account + "[-]\"", "");
		p.Until(() => Me.bAttackModel == 3);
		// Not yet a killer before the first strike.
		Assert.False(Me.bAttackState);
		p.Run("click " + Skills + "/Item_Skill1");
		p.Until(() => Me.bAttackState && TargetHp() < 1f, 60);
		// The portrait's TweenColor, enabled, is the flashing.
		Assert.True(GameHost.Find(Hud + "/Icon_Prof").GetComponent<TweenColor>().enabled);
		Player her = UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Find(x => !x.IsMain && x.DisName == other);
		DateTime next = DateTime.Now;
		// The skill is clicked at most once a second, the 1 s cooldown, until she is dead on his
		// screen; 90 allows for the fight.
		p.Until(() =>
		{
			if (DateTime.Now >= next)	// strikes at the skill's pace until she falls on his screen
			{
				next = DateTime.Now.AddSeconds(1);
				p.Run("click " + Skills + "/Item_Skill1");
			}
			return !her.IsAlive;
		}, 90);
		const string death = Ui + "/Anchor(Center)/UI_DeathTip";
		// On her screen the death box names him; its revive button sends her to the start.
		p.SecondWhen(death + "/Tips_Word/label_Death", " label=\"Killed by " + p.Account + "\"", "click " + death + "/btn_BackRelive");
		GameServerFixture.Expect(other + " revives (2)");
		p.Until(() => her.IsAlive);	// standing on his screen
		// 30 allows for the red time to run out: attack state off and the flashing stopped.
		p.Until(() => !Me.bAttackState && !GameHost.Find(Hud + "/Icon_Prof").GetComponent<TweenColor>().enabled, 30);
		PkMode(0);
		p.SecondWhen(name, " label=\"" + p.Account + "\"", "");
	}

	// N13 refusal: a role of level 15 or below is under the new players' protection: the strike is refused with a
	// tip, nothing is sent, and the player stays clean
	[Fact]
	public void N13_NewPlayersAreProtected()
	{
		string other = PlayerSession.OtherRole();
		EnterWithSword();
		p.Until(() => Camera.main != null);
		ChooseSlaughter();
		p.Until(() => Me.bAttackModel == 3);
		p.GoTrack("3_31");	// the Trial's row: from the elder to its bandits, by the start where the other stands
		p.Until(() => !Me.bAutoMove);
		SelectOther(other);
		p.Run("click " + Skills + "/Item_Skill1");
		p.Until(() => PlayerSession.Label(Tip) == "You cannot attack this player");
		// No killer state and her HP bar still full: the refused strike hurt no one.
		Assert.False(Me.bAttackState);
		Assert.Equal(1f, TargetHp());
	}
}
