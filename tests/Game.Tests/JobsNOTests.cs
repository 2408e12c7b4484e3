/*
 * Drives the game client end to end through a PlayerSession, one xUnit fact per arena, duel,
 * camp-war, dungeon, escort and event job, checking scene-graph labels and player data against the
 * game server. Every step clicks or taps by hierarchy path and then polls with Until until a
 * label, object or data value shows the server's answer. Second roles come from nested sessions or
 * from SecondPlayer, whose SecondWhen lines wait for a node on that role's own screen and then run
 * commands there. Server time is moved with clock commands and put back with clock reset, so later
 * facts run on real time. The engine collection keeps these facts from running in parallel on the
 * one engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of areas N (PvP: arena, duel temple, camp war, ranking) and O (PvE: dungeons, events, escort, economy).
[Collection("engine")]
public class JobsNOTests : IDisposable
{
	/// <summary>
	/// Every path below starts from the session's UI root, so GameHost.Find and PlayerSession.Label
	/// resolve the same hierarchy the client builds.
	/// </summary>
	const string Ui = PlayerSession.Ui;
	/// <summary>
	/// The arena window; its own MessageTip child is the challenge confirmation, which is separate
	/// from the global Tip box.
	/// </summary>
	const string Arena = Ui + "/Anchor(Center)/UIArean";
	const string ArenaMain = Arena + "/MainUI";
	const string Room = Ui + "/Anchor(Center)/UIRoom";
	/// <summary>
	/// The global message box, cloned under the UI camera; its btn_OK confirms and its text carries
	/// the refusals that the facts wait for.
	/// </summary>
	const string Tip = "UIRoot/Camera/MessageTip(Clone)";
	/// <summary>
	/// xUnit builds a new class instance for each fact, so each fact gets a fresh session; Dispose
	/// below closes it when the fact ends.
	/// </summary>
	readonly PlayerSession p = new PlayerSession();

	/// <summary>
	/// xUnit calls this after every fact, so the session is torn down even when an assertion fails
	/// midway.
	/// </summary>
	public void Dispose()
	{
		p.Dispose();
	}

	// a tap on an NPC standing by the start (the convoy master, the cemetery keeper): near enough, it opens its service
	void TapNpc(uint id)
	{
		// Dynamic objects appear only once the map has loaded, so the NPC named "M_" plus its id
		// is awaited before its position is read; the tap then goes one unit above that position.
		p.Until(() => GameHost.Find("DynamicObject/M_" + id) != null);
		p.TapAt(GameHost.Find("DynamicObject/M_" + id).transform.position + Vector3.up);
	}

	void OpenArena()
	{
		// The opponents' first name label shows only after the server's opponent list has arrived,
		// so callers can read the whole window once this returns.
		p.EnterWorld();
		p.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox1/NameLabel") != null);
	}

	// N1: the arena opens with the player's rank (new players start at the bottom of the ladder),
	// the day's attempts and the five opponents ranked just above
	[Fact]
	public void N1_OpenArenaShowsRankAndOpponents()
	{
		OpenArena();
		// The rank label reads like "Current rank: 120"; the number after the prefix is the
		// player's own place.
		string rank = PlayerSession.Label(ArenaMain + "/LeftUI/PlayerInfo/RankingLabel");
		Assert.StartsWith("Current rank: ", rank);
		int self = int.Parse(rank.Substring("Current rank: ".Length));
		// At least six places are needed so that five opponents can sit above the player.
		Assert.True(self > 5);
		// The label is attempts left over the day's total; a player who has not fought yet has all
		// five.
		Assert.Equal("5/5", PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel"));
		for (int i = 1; i <= 5; i++)
		{
			string box = ArenaMain + "/RightUI/Center/CheckBox" + i;
			// Box i holds rank self-6+i: with self 120, box 1 shows 115 and box 5 shows 119, the
			// place just above.
			Assert.Equal((self - 6 + i).ToString(), PlayerSession.Label(box + "/RankLabel"));
			Assert.False(string.IsNullOrEmpty(PlayerSession.Label(box + "/NameLabel")));
			Assert.StartsWith("LV.", PlayerSession.Label(box + "/LevelLabel"));
		}
	}

	// N2: challenging an opponent asks first; confirmed without a weapon, the fight is refused with a tip. With the sword
	// on, the fight is fought: the player's normal attack lands at its cooldown's pace and the copy strikes back (both HP
	// bars fall) until one side falls, before the top timer runs out; the result follows the fall (a win moves the player
	// up), and a fallen player stands again. The result closed, the player stays in the arena room, whose window comes
	// back: a second challenge from there (the cooldown over) shows the opponent's head, and is fought to a fall as well
	[Fact]
	public void N2_ChallengeFoughtToAFall()
	{
		p.EnterWorld();
		// Gm waits until the predicate holds, here the chat's reply naming the new level, before
		// the test goes on.
		p.Gm("addexp 2400", () => PlayerSession.LastChatLine().Contains("level 5"));	//a fight of a few strikes, whoever the five are
		p.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox1/NameLabel") != null);
		string foe = PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox1/NameLabel");
		// AtackIcon1 is the challenge button of the first box, the opponent furthest up of the
		// five.
		p.Run("click " + ArenaMain + "/RightUI/Center/CheckBox1/AtackIcon1");
		p.Until(() => p.Show(Arena + "/MessageTip").Contains(foe));
		p.Run("click " + Arena + "/MessageTip/btn_OK");
		// The refusal comes only after the confirmation, so the weapon check follows the OK rather
		// than the challenge click.
		p.Until(() => p.Show(Tip).Contains("Equip a weapon before entering the arena"));
		// The main player is kept from before the fights so that the revival after each fall can
		// be polled on the same object.
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.WearSword();
		for (int fight = 0; fight < 2; fight++)
		{
			if (fight == 1)	//the result closed, the arena window comes back in the room: challenged again from there
			{
				// The cooldown must be over before the result closes, because closing the result
				// is what brings the arena window back; the first fight needs no advance.
				GameServerFixture.Command("clock 601");	//the cooldown over before the arena window comes back
				p.Run("click " + Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult");
				p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox1/NameLabel") != null);
				// The first box is read again, since the previous result may have moved the ladder
				// and changed who stands there.
				foe = PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox1/NameLabel");
			}
			p.Run("click " + ArenaMain + "/RightUI/Center/CheckBox1/AtackIcon1");
			p.Run("click " + Arena + "/MessageTip/btn_OK");
			// The opponent's head in the top right naming the foe marks the start of the fight in
			// the arena room.
			p.Until(() => PlayerSession.Label(Ui + "/Anchor(TopRight)/OtherHeadUI/Label_Name") == foe);
			// Both start at 1 (a full bar) and keep the lowest slider value seen, so a bar that
			// fell and then refilled still counts as fallen.
			float mine = 1f, its = 1f;
			// Holds the last top-timer text seen; the ?? below keeps it when the timer label
			// disappears at the fight's end.
			string left = null;
			// Skill 1001's last-use time before the fight; each change seen while polling is one
			// cast, appended to casts.
			ulong last = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1001).SkillLastTime;
			List<ulong> casts = new List<ulong>();
			p.Until(() =>
			{
				mine = Math.Min(mine, GameHost.Find(PlayerSession.Hud + "/Slider_Hp").GetComponent<UISlider>().sliderValue);
				its = Math.Min(its, GameHost.Find(Ui + "/Anchor(TopRight)/OtherHeadUI/Slider_Hp").GetComponent<UISlider>().sliderValue);
				left = PlayerSession.Label(Ui + "/Anchor(Top)/UIDuelTopTime/NumSprite") ?? left;
				if (UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1001).SkillLastTime != last)
					casts.Add(last = UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1001).SkillLastTime);
				// The poll ends when the result's close button exists, and every sample above is
				// taken on each poll before that.
				return GameHost.Find(Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult") != null;
			}, 90);
			if (fight == 1)
				GameServerFixture.Command("clock reset");
			// Both bars fell, more than one cast was seen, and the timer still read above 3 when
			// last seen, so the fight ended by a fall rather than by time.
			Assert.True(mine < 1f && its < 1f && casts.Count > 1 && int.Parse(left) > 3, mine + " " + its + " " + left + " " + string.Join(" ", casts));
			// Successive casts lie at least 1000 apart in SkillLastTime's units: for casts 5000
			// and 6200 the gap is 1200, which passes.
			for (int i = 1; i < casts.Count; i++)
				Assert.True(casts[i] - casts[i - 1] >= 1000, string.Join(" ", casts));
			// The fight counts as won only when the foe's player object, found by
			// SceneManager.FoeId, has Hp 0; otherwise the player fell.
			bool won = UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<SceneManager>.Instance.FoeId).Hp == 0;
			Assert.StartsWith(won ? "Rank: now" : "Rank: unchanged", PlayerSession.Label(Ui + "/Anchor(Center)/SkyFloorResult/Label_Reward"));
			// The loop's next fight and the fact's end both wait for the fallen player to stand
			// again.
			p.Until(() => me.IsAlive);
		}
	}

	void OpenDungeons()
	{
		// Opens the dungeon list from the top-right activity bar; the room name label shows once
		// the list's data has filled the window.
		p.Run("click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Room");
		p.Until(() => PlayerSession.Label(Room + "/RoomNameLabel") != null);
	}

	// the dungeon's leave button, confirmed: the player is back in the village, whose HUD offers the dungeon list
	void LeaveDungeon()
	{
		const string Leave = Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom";
		// The leave button shows only once the dungeon's HUD is up, so it is awaited before the
		// click.
		p.Until(() => GameHost.Find(Leave) != null);
		p.Run("click " + Leave);
		p.Until(() => p.Show(Tip).Contains("Leave the dungeon?"));
		p.Run("click " + Tip + "/btn_OK");
		// Map 101 and the Btn_Room button together show that the village HUD is back, and
		// OpenDungeons needs that button.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101 && GameHost.Find(Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Room") != null);
	}

	// O1: the dungeon list shows the dungeons of the table with the chosen one's cost and entries; entering,
	// confirmed, costs stamina and counts an entry (the list shows both when opened again, the dungeon left); another role
	// online at once (a host of its own) entering 黄巾营寨 too is in a run of her own: the player's screen shows nobody else;
	// at level 20 虎牢关 is entered, cleared and left as well
	[Fact]
	public void O1_DungeonListAndSoloEntry()
	{
		string other;
		// A throwaway session creates and enters a second role only to learn its account;
		// disposing it ends that client, and SecondPlayer brings the role back on a host of its
		// own.
		using (PlayerSession q = new PlayerSession())
			other = q.EnterWorld().Account;
		p.EnterWithSword();
		OpenDungeons();
		Assert.Equal("黄巾营寨", PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem000/nameLabel"));
		Assert.Equal("虎牢关", PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem001/nameLabel"));
		Assert.Equal("黄巾营寨", PlayerSession.Label(Room + "/RoomNameLabel"));
		// The first list item is selected by default, so the info panel shows its cost and entries
		// without a click.
		Assert.Equal("10 stamina", PlayerSession.Label(Room + "/RoomInfo/CostLable"));
		// Stamina reads current over cap; a new role starts at 100.
		Assert.Equal("100/60", PlayerSession.Label(Room + "/RoomInfo/Numlabel"));
		// The entries count is wrapped in color markup; 0/3 means no entries used of the day's
		// three.
		Assert.Equal("[1eff00]0/3[-]", PlayerSession.Label(Room + "/RoomInfo/EnterNumLable"));

		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show(Tip).Contains("Enter 黄巾营寨 for 10 stamina?"));
		p.Run("click " + Tip + "/btn_OK");
		// Map 1001 is the one entered from the first item; the map id changing is what shows the
		// entry was accepted.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 1001);
		p.SecondPlayer(other);
		// Each SecondWhen line waits for the given node on her screen, with the given text when
		// the text is not empty, and then runs the command there.
		p.SecondWhen(Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Room", "", "click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Room");
		p.SecondWhen(Room + "/RoomInfo/Btn_EnterRoom", "", "click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.SecondWhen(Tip + "/btn_OK", "", "click " + Tip + "/btn_OK");
		// An empty command only waits: the leave button on her screen shows that she stands in her
		// run.
		p.SecondWhen(Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom", "", "");	// she is in her run, its map loaded
		// A short wait leaves time for any other role in the same run to appear before the check.
		p.Run("wait 2");
		// No non-main player is loaded on the player's screen, so her run is not his.
		Assert.DoesNotContain(UnitySingleton<PlayerManager>.Instance.GetAllPlayer(), x => !x.IsMain);
		LeaveDungeon();
		// 虎牢关 needs level 20 (see the refusal fact below), so the experience is added before the
		// list opens again.
		p.Gm("addexp 40000", () => PlayerSession.LastChatLine().Contains("level 20"));
		OpenDungeons();
		// Stamina is now 90, the 100 less the 10 paid; the poll waits because the list refreshes
		// from the server.
		p.Until(() => PlayerSession.Label(Room + "/RoomInfo/Numlabel") == "90/60");
		Assert.Equal("[1eff00]1/3[-]", PlayerSession.Label(Room + "/RoomInfo/EnterNumLable"));
		// Selecting the second item switches the info panel, and the enter button then applies to
		// 虎牢关.
		p.Run("click " + Room + "/RoomPanel/Grid/RoomItem001");
		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show(Tip).Contains("Enter 虎牢关 for 12 stamina?"));
		p.Run("click " + Tip + "/btn_OK");
		// The map id alone arrives before the monster loads, so the monster object with that id is
		// awaited too before striking.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 1002 && GameHost.Find("DynamicObject/M_1002001") != null);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		// A Label_CanSelect of "1" means the dungeon's result window is up with one card to turn,
		// so the run was cleared.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIDuplicateResult(Clone)/Label_CanSelect") == "1", 90);
		LeaveDungeon();
	}

	// O1: a dungeon above the player's level is refused with a tip and the list closes
	[Fact]
	public void O1_DungeonAboveLevelIsRefused()
	{
		p.EnterWorld();
		OpenDungeons();
		p.Run("click " + Room + "/RoomPanel/Grid/RoomItem001");
		Assert.Equal("虎牢关", PlayerSession.Label(Room + "/RoomNameLabel"));
		// The required level is shown in red markup because the player's level falls short of it.
		Assert.Equal("[ff0000]20 level[-]", PlayerSession.Label(Room + "/RoomInfo/EnterLvl"));
		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show("UIRoot").Contains("Your level is too low for this dungeon"));
		// The dungeon list closes itself after the refusal.
		p.Until(() => GameHost.Find(Room) == null);
	}

	// the arena with the starting sword on (a challenge needs a weapon): the challenge of the opponent just above,
	// confirmed, takes the player into the arena room; the opponent's name
	string ChallengeWithSword()
	{
		// EnterWithSword enters with the starting sword on, since a challenge without a weapon is
		// refused.
		p.EnterWithSword();
		return Challenge();
	}

	string Challenge()
	{
		p.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		// Box 5 holds the opponent ranked just above the player (see the rank arithmetic in N1),
		// the closest fight on the ladder.
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox5/NameLabel") != null);
		string foe = PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox5/NameLabel");
		p.Run("click " + ArenaMain + "/RightUI/Center/CheckBox5/AtackIcon5");
		p.Until(() => p.Show(Arena + "/MessageTip").Contains(foe));
		p.Run("click " + Arena + "/MessageTip/btn_OK");
		// The arena map id is the proof that the confirmed challenge was accepted and the room
		// loaded.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.ARENA_MAP);
		return foe;
	}

	// N2 and N14: in the arena room the HUD turns to the fight against the opponent's copy (the foe's head shown; no
	// function buttons, movement ring or chat), which fights with its skills; the quick end, once offered, brings the
	// server's result and reward; a challenge in the cooldown that follows is refused with a tip: the arena window and
	// the leave button stay
	[Fact]
	public void N14_ArenaFightHud()
	{
		string foe = ChallengeWithSword();
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(TopRight)/OtherHeadUI/Label_Name") == foe);
		// In the arena room the function buttons, the bottom-left movement area and the chat are
		// gone; Find returns null for each.
		Assert.Null(GameHost.Find(Ui + "/Anchor(TopRight)/Function"));
		Assert.Null(GameHost.Find(Ui + "/Anchor(BottomLeft)"));
		Assert.Null(GameHost.Find(Ui + "/Anchor(Bottom)/Chat"));
		// The opponent's copy needs its skills loaded, so the fight-skill data must not be empty.
		Assert.NotEmpty(UnitySingleton<DataManager>.Instance.fightskill);
		// The quick-end button is offered only after a while in the room, so it is awaited before
		// the click.
		p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea") != null);
		p.Run("click " + Ui + "/Anchor(Bottom)/btnEndArea");
		// The ?? "" keeps StartsWith from running on a null label while the result window is still
		// loading.
		p.Until(() => (PlayerSession.Label(Ui + "/Anchor(Center)/SkyFloorResult/Label_Reward") ?? "").StartsWith("Rank: "));
		Assert.Contains("Gold: ", PlayerSession.Label(Ui + "/Anchor(Center)/SkyFloorResult/Label_Reward"));
		p.Run("click " + Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult");
		// The count drops from 5/5 to 4/5 for the challenge used, and AreanBtn carries the room's
		// leave button.
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel") == "4/5" && GameHost.Find(Ui + "/Anchor(TopRight)/AreanBtn") != null);
		p.Run("click " + ArenaMain + "/RightUI/Center/CheckBox5/AtackIcon5");
		p.Run("click " + Arena + "/MessageTip/btn_OK");
		// The refusal comes after the confirmation, as with the weapon check in N2.
		p.Until(() => p.Show(Tip).Contains("The arena is cooling down"));
		// A refused challenge is not counted: the attempts stay at 4/5.
		Assert.Equal("4/5", PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel"));
		Assert.NotNull(GameHost.Find(Ui + "/Anchor(TopRight)/AreanBtn"));
		// No new fight was started, so the quick-end button is not shown again.
		Assert.Null(GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea"));
	}

	// N5: the result closes to the arena window (the challenge counted) with the leave button; leaving, confirmed,
	// takes the player back to the world map with the whole HUD
	[Fact]
	public void N5_LeaveArenaRoom()
	{
		ChallengeWithSword();
		p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea") != null);
		p.Run("click " + Ui + "/Anchor(Bottom)/btnEndArea");
		p.Until(() => GameHost.Find(Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult") != null);
		p.Run("click " + Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel") == "4/5" && GameHost.Find(Ui + "/Anchor(TopRight)/AreanBtn") != null);
		// The leave button sits inside AreanBtn, the panel that returned with the arena window.
		p.Run("click " + Ui + "/Anchor(TopRight)/AreanBtn/Btn_LeaveAreanRoom");
		p.Until(() => p.Show(Tip).Contains("Leave the arena?"));
		p.Run("click " + Tip + "/btn_OK");
		// Back on map 101 with the bottom-left movement area, the whole HUD stands again.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u && GameHost.Find(Ui + "/Anchor(BottomLeft)") != null);
		// Leaving clears the arena's scene type; the world map runs under EMPTY.
		Assert.Equal(SCENETYPE.EMPTY, UnitySingleton<SceneManager>.Instance.CurSceneType);
		p.EnterAgain();	// signed in again, the arena counts the fight used
		p.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		// The count comes from the server, so the 4/5 survives a new sign-in.
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel") == "4/5");
	}

	/// <summary>
	/// The world-tree invitation's window, a clone created when the activity is joined from the
	/// calendar.
	/// </summary>
	const string WorldWar = Ui + "/Anchor(Center)/UIWorldWarActive(Clone)";

	// N11: the activity calendar invites to the world-tree war; a role without a camp that joins is refused with a tip
	[Fact]
	public void N11_WorldTreeWarWithoutCampIsRefused()
	{
		p.EnterWorld();
		// JoinActivity picks the named activity in the calendar and joins it.
		p.JoinActivity("世界之树");
		p.Until(() => GameHost.Find(WorldWar) != null);
		p.Run("click " + WorldWar + "/Btn_Join");
		// The refusal shows in the top normal-tip label rather than in the Tip box.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "Join a camp first");
		Assert.Null(GameHost.Find(WorldWar));
		// The role stays on map 101: a refused join does not move it.
		Assert.Equal(101u, UnitySingleton<SceneManager>.Instance.CurMapID);
	}

	// N11: a role of a camp (chosen at level 20, as D10 does) joins the world-tree war from the invitation: it is taken
	// to the world tree, whose war report shows both camps' leaders at full health, its own camp's leader named so;
	// the report's button walks it to the enemy's leader, whose health falls when struck, until it falls: the war is won,
	// the win mark shown. A role of the other camp, joining after, can't fell its enemy's leader that day (it stays at
	// full health, the win mark where it was); on the server's next day both leaders stand again
	[Fact]
	public void N11_WorldTreeWar()
	{
		const string Report = Ui + "/Anchor(Center)/UIWorldWarReport(Clone)";
		// Camp_01 is checked against camp id 2 in ChooseCamp, and Camp_02 against 1, as
		// JoinWorldTree is called here and below.
		JoinWorldTree(p, "Camp_01", 2);
		// Lab_Clan is the enemy leader's health on the report; it reads 100% once the report has
		// loaded.
		p.Until(() => PlayerSession.Label(Report + "/Lab_Clan") == "100%");
		Assert.Equal((uint)SrvGate.WORLD_TREE_MAP, UnitySingleton<SceneManager>.Instance.CurMapID);
		Assert.Equal(SCENETYPE.ROOM_USAGE_WORLDTREE, UnitySingleton<SceneManager>.Instance.CurSceneType);
		Assert.Equal("100%", PlayerSession.Label(Report + "/Lab_Alliance"));
		Assert.Equal("Our leader", PlayerSession.Label(Report + "/Btn_Alliance/Lab"));
		p.Run("click " + Report + "/Btn_Clan");
		// Btn_Clan auto-walks to that leader; the walk has ended when bAutoMove is false and the
		// leader's object is loaded.
		p.Until(() => !UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoMove && GameHost.Find("DynamicObject/M_1301001") != null, 60);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		// The enemy leader's health leaving 100% shows that the strike landed, while her own
		// leader is checked to stay unhurt.
		p.Until(() => PlayerSession.Label(Report + "/Lab_Clan") != "100%", 60);
		Assert.Equal("100%", PlayerSession.Label(Report + "/Lab_Alliance"));
		// 0% with the win mark means the war is won; further strikes come from the player's auto
		// fight, so the poll gets a longer limit.
		p.Until(() => PlayerSession.Label(Report + "/Lab_Clan") == "0%" && GameHost.Find(Report + "/spr_win") != null, 60);
		// The win mark's place is kept so the second role can be shown the same mark, unmoved.
		Vector3 win = GameHost.Find(Report + "/spr_win").transform.localPosition;
		// The engine is reset so that the second role starts from a fresh client on the same
		// engine.
		EngineHost.Reset();
		using (PlayerSession q = new PlayerSession())
		{
			JoinWorldTree(q, "Camp_02", 1);
			// On her report the felled leader shows as 0% and her enemy's leader as 100%, the
			// state the first role left.
			q.Until(() => PlayerSession.Label(Report + "/Lab_Clan") == "0%" && PlayerSession.Label(Report + "/Lab_Alliance") == "100%");
			q.Run("click " + Report + "/Btn_Alliance");
			q.Until(() => !UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoMove && GameHost.Find("DynamicObject/M_1301002") != null, 60);
			q.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
			// Expect waits for the server's log line that her skill was used on that leader, so
			// the strike was sent.
			GameServerFixture.Expect(q.Account + " uses skill 1001 on 300/1301002");
			// The gem reply comes after the server has handled the strike, so the checks after it
			// see the strike's outcome.
			q.Gm("addgem 1", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 1);	// answered after the strike
			Assert.Equal("100%", PlayerSession.Label(Report + "/Lab_Alliance"));
			Assert.Equal(win, GameHost.Find(Report + "/spr_win").transform.localPosition);
			// A day's seconds move the server to its next day, and the new sign-in reads the war
			// afresh.
			GameServerFixture.Command("clock 86400");
			q.EnterAgain();
			// The reset comes right after the sign-in, so the later checks and facts run on real
			// time.
			GameServerFixture.Command("clock reset");
			q.Until(() => PlayerSession.Label(Report + "/Lab_Clan") == "100%" && PlayerSession.Label(Report + "/Lab_Alliance") == "100%");
			Assert.Null(GameHost.Find(Report + "/spr_win"));
			// Btn_Re closes the report window.
			q.Run("click " + Report + "/Btn_Re");
			q.Until(() => GameHost.Find(Report) == null);
		}
	}

	// a new warrior with the starting sword, at level 20 and signed in again, chooses that camp and joins the world-tree war
	void JoinWorldTree(PlayerSession s, string camp, int id)
	{
		// Every role joining the war needs the sword, level 20 and a camp, in that order.
		s.EnterWithSword();
		ChooseCamp(s, camp, id);
		s.JoinActivity("世界之树");
		s.Until(() => GameHost.Find(WorldWar) != null);
		s.Run("click " + WorldWar + "/Btn_Join");
	}

	// a role with the starting sword, at level 20 and signed in again, chooses that camp
	PlayerSession ChooseCamp(PlayerSession s, string camp, int id)
	{
		// The new role starts with 100 experience, so 40000 more gives the chat's "exp 40100" at
		// level 20.
		s.Gm("addexp 40000");
		s.Until(() => PlayerSession.LastChatLine().EndsWith("level 20, exp 40100"));
		// The camp choice is offered at sign-in, so the engine is reset and the same account signs
		// in again, its name as both fields.
		EngineHost.Reset();
		s.SignInAndEnterServer(s.Account, s.Account);
		s.Run("click " + PlayerSession.LoginPanel + "/Btn_EnterGame");
		s.Until(() => GameHost.Find(Ui + "/Anchor(Center)/UI_ChoiseCamp(Clone)") != null);
		s.Run("click " + Ui + "/Anchor(Center)/UI_ChoiseCamp(Clone)/" + camp);
		// The choice is confirmed when the main player's camp byte equals the id passed, 2 for
		// Camp_01 and 1 for Camp_02.
		s.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == id);
		// The session is returned so callers can chain on it or read its account.
		return s;
	}

	// N7: the duel's matching finds an opponent (with nobody else waiting, the copy of the arena defender nearest in
	// level) and counts down; the player fights on the duel ground until the duel's time is up, then the result shows
	// the honour won (a new player loses), and OK takes the player back to the world map, the day's challenge counted
	[Fact]
	public void N7_DuelResultAndLeave()
	{
		const string Duel = Ui + "/Anchor(Center)/UI_DuelTemple", Result = Ui + "/Anchor(Center)/UIDuelResult";
		p.EnterWorld();
		p.JoinActivity("决斗圣殿");
		// The temple window naming the player shows that its data has arrived.
		p.Until(() => PlayerSession.Label(Duel + "/Label_Name") == p.Account);
		p.Run("click " + Duel + "/Btn_StartMate");
		// With nobody else queued, the matching ends by moving the player straight to the duel
		// map.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.DUEL_MAP);
		Assert.Equal(SCENETYPE.ROOM_USAGE_ARENAPUBLIC, UnitySingleton<SceneManager>.Instance.CurSceneType);
		// The fight runs until its time is up, so the wait is for the result's OK button rather
		// than for a fall.
		p.Until(() => GameHost.Find(Result + "/Btn_OK") != null);
		Assert.Contains("sprite=lose_pic", p.Show(Result + "/Spr_Win"));
		Assert.Equal("+5", PlayerSession.Label(Result + "/Label_Honour"));
		p.Run("click " + Result + "/Btn_OK");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u && GameHost.Find(Ui + "/Anchor(BottomLeft)") != null);
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		// The honour on the result is stored on the player as duelHonour, and the day's challenge
		// count as the int value Public_Arena_HonourNum.
		Assert.Equal(5, me.duelHonour);
		Assert.Equal(1, me.GetIntData("Public_Arena_HonourNum"));
	}

	// N12: the ranking button asks for the fight-power list; the window lists the roles of the zone,
	// the player's own among them with its level, and says the player's place
	[Fact]
	public void N12_RankListShowsOwnRoleWithLevel()
	{
		const string Rank = Ui + "/Anchor(Center)/UIRank/RankNomal";
		p.EnterWorld();
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Rank");
		// The first row's name shows once the server's list has filled the window.
		p.Until(() => PlayerSession.Label(Rank + "/RankList/Grid/rItem00/labName") != null);
		// Lvalue2 is the header of the second value column; the rows' labValue2 is that column.
		Assert.Equal("Level", PlayerSession.Label(Rank + "/Lvalue2"));
		string own = null;
		int place = 0;
		// Scans rows rItem00 to rItem27, stopping at the player's own; row rItem03 gives place 4.
		for (int i = 0; i < 28 && own == null; i++)
		{
			string row = Rank + "/RankList/Grid/rItem" + i.ToString("00");
			if (PlayerSession.Label(row + "/labName") == p.Account)
			{
				own = row;
				place = i + 1;
			}
		}
		Assert.NotNull(own);
		// A new role is level 1 and has fight power 100, the two value columns of its row.
		Assert.Equal("1", PlayerSession.Label(own + "/labValue2"));
		Assert.Equal("100", PlayerSession.Label(own + "/labValue1"));
		string mine = PlayerSession.Label(Rank + "/LMyRank");
		Assert.StartsWith("My rank: ", mine);
		// The place is checked exactly only within the top 20; a row found lower gives no numbered
		// place to compare with.
		if (place <= 20)	//the top 20, then the player's own row if below them
			Assert.Equal("My rank: " + place, mine);
	}

	const string GetMoney = Ui + "/Anchor(Center)/UIGetMoney";

	// O17: the golden touch shows the day's uses, its gem cost and the gold of the player's level;
	// used (the first is free) it pays the gold and counts a use, the next costs gems the player lacks
	[Fact]
	public void O17_GoldenTouch()
	{
		p.EnterWorld();
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_GetMoney");
		// Lable3_ holds the uses left today; 3 shows that the window's data has come.
		p.Until(() => PlayerSession.Label(GetMoney + "/Frame2/Lable3_") == "3");
		Assert.Equal("0", PlayerSession.Label(GetMoney + "/Frame2/Lable_gold"));
		// Lable_money is the gold paid for the player's level, here 2000.
		Assert.Equal("2000", PlayerSession.Label(GetMoney + "/Frame2/Lable_money"));
		p.Run("click " + GetMoney + "/Frame2/Btn_Use");
		// The confirmation is a CheckTips clone, not the Tip box; OK on it performs the touch.
		p.Until(() => p.Show("UIRoot/Camera/CheckTips(Clone)").Contains("gems on a golden touch"));
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		p.Until(() => PlayerSession.Label(GetMoney + "/Frame2/Lable3_") == "2");
		// The HUD shows gold in thousands: the 2000 paid on top of the starting gold reads 3K.
		Assert.Equal("3K", PlayerSession.Label(PlayerSession.Hud + "/Label_gold"));
		Assert.Equal("10", PlayerSession.Label(GetMoney + "/Frame2/Lable_gold"));
		// Clicks again on each poll until the refusal shows, so a click made before the window is
		// ready is not lost.
		p.Until(() =>
		{
			p.Run("click " + GetMoney + "/Frame2/Btn_Use");
			return p.Show(Tip).Contains("Not enough gems");
		});
	}

	// O18: the gold dungeon is entered from the golden-touch window; the entry counts against the day's two
	[Fact]
	public void O18_GoldDungeonEntry()
	{
		p.EnterWorld();
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_GetMoney");
		// Frame1 is the gold-dungeon half of the window; it shows the day's two entries.
		p.Until(() => PlayerSession.Label(GetMoney + "/Frame1/Lable3_") == "2");
		p.Run("click " + GetMoney + "/Frame1/Btn_Enter");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 2702u);
		// Entries are kept as script data per room, as a string, so "1" is one entry of map 2702.
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("day_entercount_room_2702") == "1");
	}

	// O3: buying stamina in the dungeon list asks with the price and the day's purchases left;
	// confirmed without the gems it is refused
	[Fact]
	public void O3_BuyStaminaWithoutGemsIsRefused()
	{
		p.EnterWorld();
		OpenDungeons();
		p.Run("click " + Room + "/Btn_AddPower");
		// The price and the purchases left both come in the confirmation text.
		p.Until(() => p.Show(Tip).Contains("Buy stamina for 10 gems? (VIP 0: 4 purchases left)"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		// Stamina is unchanged at 100/60 after the refusal.
		Assert.Equal("100/60", PlayerSession.Label(Room + "/RoomInfo/Numlabel"));
	}

	// N4: the arena's rules show the daily reward of the player's rank band (a new player is ranked 11-50)
	[Fact]
	public void N4_ArenaRulesShowRankReward()
	{
		OpenArena();
		p.Run("click " + ArenaMain + "/Btn_Help");
		// Help switches the right-hand panel to the reward band of the player's rank.
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Reward/Label_ReardName") == "Daily reward for ranks 11-50");
		Assert.Equal("5000", PlayerSession.Label(ArenaMain + "/RightUI/Reward/Label_Gold"));
		Assert.Equal("50", PlayerSession.Label(ArenaMain + "/RightUI/Reward/Label_Pristige"));
	}

	// N3: more arena attempts can only be bought once the day's are used up; the five used (each after the cooldown,
	// by the server's clock), five more are bought for gems (given by a GM line)
	[Fact]
	public void N3_BuyAttemptsWhileSomeLeftIsRefused()
	{
		p.EnterWithSword();
		// Ten gems are the price checked at the end, where the purchase leaves the player with
		// none.
		p.Gm("addgem 10", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 10);
		p.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox5/NameLabel") != null);
		// AddBtn is the purchase; with attempts left the server refuses it.
		p.Run("click " + ArenaMain + "/RightUI/Below/AddBtn");
		p.Until(() => p.Show("UIRoot").Contains("You still have challenges left today"));
		// n counts down from 5; each pass first waits for the label n/5, so the third pass waits
		// for 3/5.
		for (int n = 5; n > 0; n--)
		{
			p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel") == n + "/5");
			p.Run("click " + ArenaMain + "/RightUI/Center/CheckBox5/AtackIcon5");
			p.Run("click " + Arena + "/MessageTip/btn_OK");
			// The quick end is used on each fight, so the challenges pass without fighting.
			p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea") != null);
			p.Run("click " + Ui + "/Anchor(Bottom)/btnEndArea");
			p.Until(() => GameHost.Find(Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult") != null);
			GameServerFixture.Command("clock 601");	//before the arena window comes back with the cooldown's end
			p.Run("click " + Ui + "/Anchor(Center)/SkyFloorResult/Btn_CloseResult");
		}
		// Back to real time once all five are used; the arena window is already back.
		GameServerFixture.Command("clock reset");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel") == "0/5");
		p.Run("click " + ArenaMain + "/RightUI/Below/AddBtn");
		p.Run("click " + Arena + "/MessageTip/btn_OK");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel") == "5/5");
		// The five attempts cost exactly the 10 gems given, so none are left.
		Assert.Equal(0, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem);
	}

	// O2: team entry, confirmed, joins the dungeon's matching queue: the match window shows the dungeon
	// and the players found; cancelling leaves the queue. Another player (on a host of his own) matching it too, the window
	// counts both; the match time over by the server's clock, both are asked in and, confirmed, enter one run of the
	// dungeon together, where they see each other; left, the dungeon list opens again with the entry's stamina paid
	[Fact]
	public void O2_TeamMatchingAndCancel()
	{
		const string Match = Ui + "/Anchor(Center)/MessageMatchInfo", Ask = Ui + "/Anchor(Center)/MessageMatchTip";
		string other;
		using (PlayerSession q = new PlayerSession())
			other = q.EnterWorld().Account;
		p.EnterWorld();
		OpenDungeons();
		// Team entry puts the player in the matching queue instead of entering the dungeon.
		p.Run("click " + Room + "/RoomInfo/Btn_TeamEnterRoom");
		p.Until(() => p.Show(Tip).Contains("黄巾营寨"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelRoom") == "黄巾营寨");
		// This window writes the count with spaces, found players over the team's four.
		Assert.Equal("1 / 4", PlayerSession.Label(Match + "/LabelFunction/LabelNum"));
		// matchState 2 marks the client as queued; 0 after the cancel marks it out of the queue.
		Assert.Equal(2, UnitySingleton<DataManager>.Instance.matchState);
		p.Run("click " + Match + "/btn_Cancel");
		p.Until(() => UnitySingleton<DataManager>.Instance.matchState == 0);
		// Show prints the center anchor's tree, which no longer holds the match window.
		Assert.DoesNotContain("MessageMatchInfo", p.Show(Ui + "/Anchor(Center)"));
		p.SecondPlayer(other);
		p.SecondWhen(Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Room", "", "click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Room");
		p.SecondWhen(Room + "/RoomNameLabel", " label=\"黄巾营寨", "click " + Room + "/RoomInfo/Btn_TeamEnterRoom");
		p.SecondWhen(Tip + "/SpritLabel", " label=\"Match a team for 黄巾营寨", "click " + Tip + "/btn_OK");
		// Expect waits for the server's line that she queued for room 1001, so his entry below
		// finds her there.
		GameServerFixture.Expect(other + " matches for room 1001");
		// The cancel above closed the list, so it is opened again for the player's own team entry.
		OpenDungeons();
		p.Run("click " + Room + "/RoomInfo/Btn_TeamEnterRoom");
		p.Until(() => p.Show(Tip).Contains("黄巾营寨"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelNum") == "2 / 4");
		// Her window counts both as well, and only then is the clock moved.
		p.SecondWhen(Match + "/LabelFunction/LabelNum", " label=\"2 / 4", "");
		// Forty seconds on the server's clock end the match time; the ask window then shows on
		// both screens.
		GameServerFixture.Command("clock 40");
		p.SecondWhen(Ask + "/Label_Tips", " label=\"Matched! Entering...", "click " + Ask + "/btn_OK");
		p.Until(() => p.Show(Ask).Contains("Matched! Entering..."));
		p.Run("click " + Ask + "/btn_OK");
		// Her leave button shows that she is in the run, before the player's screen is searched
		// for her.
		p.SecondWhen(Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom", "", "");	//the other in the dungeon
		// A role on the map shows as a Label1 under DynamicObject with its name.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 1001 && p.Show("DynamicObject").Contains("Label1 label=\"" + other + "\""));
		LeaveDungeon();
		OpenDungeons();
		// Paid only once for the run: 100 less 10 leaves 90.
		p.Until(() => PlayerSession.Label(Room + "/RoomInfo/Numlabel") == "90/60");
	}

	const string Calendar = PlayerSession.Calendar;

	// opens the activity calendar and joins the activity of that name
	// N10: the activity calendar lists the camp battlefield (open all day); joining it opens the battlefield list, where a
	// role without a camp is refused; with his camp alone queued, the match time over, the match fails and its window closes.
	// A role of each camp (the other on a host of his own) queued, the match window counts
	// both; the match time over by the server's clock, both are asked in and enter the battlefield, which shows its time left
	[Fact]
	public void N10_CampBattlefieldFromCalendar()
	{
		const string Match = Ui + "/Anchor(Center)/MessageMatchInfo", Ask = Ui + "/Anchor(Center)/MessageMatchTip";
		const string Info = Ui + "/Anchor(Left)/UIFightInfo";
		string other;
		using (PlayerSession q = new PlayerSession())
		{
			q.EnterWithSword();
			q.JoinActivity("阵营战场");
			// The battlefield shows as the first list item when opened from the calendar.
			q.Until(() => PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem000/nameLabel") == "阵营战场");
			q.Run("click " + Room + "/CampWar/Btn_EnterWar");
			q.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "Join a camp first");
			// ChooseCamp signs q in again with Camp_02, camp id 1.
			other = ChooseCamp(q, "Camp_02", 1).Account;
			q.JoinActivity("阵营战场");
			q.Until(() => PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem000/nameLabel") == "阵营战场");
			q.Run("click " + Room + "/CampWar/Btn_EnterWar");
			// The battlefield's window counts players over ten, without the dungeon's spaces.
			q.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelNum") == "1/10");
			GameServerFixture.Command("clock 40");
			// With one camp only in the queue, the match fails when its time is over and the ask
			// window says so.
			q.Until(() => PlayerSession.Label(Ask + "/Label_Tips") == "Matching failed. Try again later.");
			// The failed match closes its window.
			Assert.Null(GameHost.Find(Match));
		}
		// The engine is reset so the player's own session starts a fresh client after q's.
		EngineHost.Reset();
		ChooseCamp(p.EnterWithSword(), "Camp_01", 2);
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Active1");
		string row = null;	//the calendar's row of the battlefield, the same on the other's screen
		// The battlefield's row is found by name among calendar rows 00 to 07; row keeps the
		// suffix here and becomes the full path below.
		p.Until(() => (row = new[] { "00", "01", "02", "03", "04", "05", "06", "07" }.FirstOrDefault(i => PlayerSession.Label(Calendar + "/TwoPanel/Grid/Spr_Active" + i + "/NameLabel") == "阵营战场")) != null);
		row = Calendar + "/TwoPanel/Grid/Spr_Active" + row;
		p.Run("click " + row);
		// A row must be selected before JoinActiveCheck joins it.
		p.Run("click " + Calendar + "/JoinActiveCheck");
		p.SecondPlayer(other);
		p.SecondWhen(Ui + "/Anchor(TopRight)/Function/Btn_Active1", "", "click " + Ui + "/Anchor(TopRight)/Function/Btn_Active1");
		// The two commands are separated by a newline and run in turn.
		p.SecondWhen(row + "/NameLabel", " label=\"阵营战场", "click " + row + "\nclick " + Calendar + "/JoinActiveCheck");
		p.SecondWhen(Room + "/RoomPanel/Grid/RoomItem000/nameLabel", " label=\"阵营战场", "click " + Room + "/CampWar/Btn_EnterWar");
		// Expect waits for the server's log line that he queued for room 3001, so both are in the
		// queue before the player's entry.
		GameServerFixture.Expect(other + " matches for room 3001");
		p.Until(() => PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem000/nameLabel") == "阵营战场");
		p.Run("click " + Room + "/CampWar/Btn_EnterWar");
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelNum") == "2/10");
		GameServerFixture.Command("clock 40");
		p.SecondWhen(Ask + "/Label_Tips", " label=\"The team for 阵营战场 is ready, enter?", "click " + Ask + "/btn_OK");
		p.Until(() => p.Show(Ask).Contains("The team for 阵营战场 is ready, enter?"));
		p.Run("click " + Ask + "/btn_OK");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE);
		// The empty string guards against a null label; a time starting with "29:" is in the
		// room's first minute.
		p.Until(() => ("" + PlayerSession.Label(Info + "/TimeLabel")).StartsWith("29:"));	//the room's 30 minutes
		// in the battle the other camp is the enemy (camp mode): the player strikes the other down, the kill counts on both
		// screens; the other, revived, leaves, and with his camp gone the result lists both, its OK takes the player back
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer(), her = null;
		// His timer showing as well means his battle has loaded before he is looked for.
		p.SecondWhen(Info + "/TimeLabel", " label=\"29:", "");	// the other's battle loaded too
		// She is found by name among the loaded players that are not the main one, and attack
		// model 1 must be on before a tap can start a fight.
		p.Until(() => (her = UnitySingleton<PlayerManager>.Instance.GetAllPlayer().Find(x => !x.IsMain && x.DisName == other)) != null && me.bAttackModel == 1);
		// Tapping three units from her along z walks the player away from her.
		p.TapAt(her.transform.position + new Vector3(0f, 0f, 3f));	// a step away from her (both came in at one point), then taps her
		// The walk has ended when bAutoMove is false, and the distance over 2 leaves room for the
		// approach that comes next.
		p.Until(() => !me.bAutoMove && Vector3.Distance(me.GetPosition(), her.GetPosition()) > 2f);
		p.TapAt(her.transform.position + Vector3.up);
		// The head label naming her shows that she is the selected target.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/NpcHeadUI/Name") == other);
		// next paces the clicks: one per second of wall time, however often Until polls.
		DateTime next = DateTime.Now;
		p.Until(() =>
		{
			if (DateTime.Now >= next)	// strikes at the skill's pace until the other falls
			{
				next = DateTime.Now.AddSeconds(1);
				p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
			}
			return !her.IsAlive;
		}, 90);
		// Her fall counts as one kill on the player's fight info.
		p.Until(() => PlayerSession.Label(Info + "/KillNumLabel") == "1");
		const string death = Ui + "/Anchor(Center)/UI_DeathTip", tip = "UIRoot/Camera/MessageTip(Clone)";
		// On her screen the death count 1 shows her death window, whose back-relive button revives
		// her.
		p.SecondWhen(Info + "/DieNumLabel", " label=\"1", "click " + death + "/btn_BackRelive");
		// She then leaves by the leave button and confirms in her Tip box.
		p.SecondWhen(Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom", "", "click " + Ui + "/Anchor(TopRight)/Function/Btn_Leaveroom");
		p.SecondWhen(tip + "/btn_OK", "", "click " + tip + "/btn_OK");
		const string Result = Ui + "/Anchor(Center)/UICampWar";
		// The camp-war result opens when her camp is gone; MyKillLabel carries the player's one
		// kill.
		p.Until(() => PlayerSession.Label(Result + "/MyKillLabel") == "1");
		Assert.Contains("NameLabel label=\"" + other + "\"", p.Show(Result));
		Assert.Contains("NameLabel label=\"" + p.Account + "\"", p.Show(Result));
		p.Run("click " + Result + "/Btn_Ok");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u);
	}

	// N6: the duel temple, joined from the activity calendar, shows the player and the day's challenges;
	// starting the match counts down while the server looks for opponents, and pressing again cancels it.
	// Two players (the other on a host of his own) starting the match at once meet each other: the player sees the other's
	// level 1 (no arena bot is of level 1) and, walked away from him before, sees him on the duel ground, each reading the other's head; the stronger at level 7,
	// he wins +20 and the temple reads today's wins as 1; the duel ranking has the other's loss, +5
	[Fact]
	public void N6_DuelTempleMatchingAndCancel()
	{
		const string Duel = Ui + "/Anchor(Center)/UI_DuelTemple", Result = Ui + "/Anchor(Center)/UIDuelResult";
		string other;
		using (PlayerSession q = new PlayerSession())
			other = q.EnterWorld().Account;
		p.EnterWorld();
		// The new role starts with 100 experience, so 5000 more gives the chat's "exp 5100" at
		// level 7.
		p.Gm("addexp 5000", () => PlayerSession.LastChatLine().EndsWith("level 7, exp 5100"));
		p.Run("tap 100 0 4");	//the joystick: east, two cells away from the other
		p.JoinActivity("决斗圣殿");
		p.Until(() => PlayerSession.Label(Duel + "/Label_Name") == p.Account);
		Assert.Equal("15 challenges left today", PlayerSession.Label(Duel + "/Label_FightNum"));
		Assert.Equal("Start matching", PlayerSession.Label(Duel + "/Btn_StartMate/Label"));
		p.Run("click " + Duel + "/Btn_StartMate");
		// While matching, the button's label counts down as "Matching(" followed by the time.
		p.Until(() => ("" + PlayerSession.Label(Duel + "/Btn_StartMate/Label")).StartsWith("Matching("));
		// A second press of the same button cancels, and the label returns to "Start matching".
		p.Run("click " + Duel + "/Btn_StartMate");
		p.Until(() => PlayerSession.Label(Duel + "/Btn_StartMate/Label") == "Start matching");
		p.SecondPlayer(other);
		p.SecondWhen(Ui + "/Anchor(TopRight)/Function/Btn_Active1", "", "click " + Ui + "/Anchor(TopRight)/Function/Btn_Active1");
		// The duel temple is taken to be calendar row 01 on her screen; the text check waits for
		// that name.
		p.SecondWhen(Calendar + "/TwoPanel/Grid/Spr_Active01/NameLabel", " label=\"决斗圣殿", "click " + Calendar + "/TwoPanel/Grid/Spr_Active01\nclick " + Calendar + "/JoinActiveCheck");
		p.SecondWhen(Duel + "/Btn_StartMate/Label", " label=\"Start matching", "click " + Duel + "/Btn_StartMate");
		// Expect waits for the server's line that she queued, so the player's second start meets
		// her.
		GameServerFixture.Expect(other + " queued for a duel");
		p.Run("click " + Duel + "/Btn_StartMate");
		// TeamTwo shows the opponent found; its level of 1 tells her from an arena copy.
		p.Until(() => PlayerSession.Label(Duel + "/TeamTwo/Label_Lv") == "1");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.DUEL_MAP && p.Show("DynamicObject").Contains("Label1 label=\"" + other + "\""));
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(TopRight)/OtherHeadUI/Label_Name") == other);	// each dueller's opponent head
		// Her head label names the player, so both screens show their opponent.
		p.SecondWhen(Ui + "/Anchor(TopRight)/OtherHeadUI/Label_Name", " label=\"" + p.Account, "");
		p.Until(() => GameHost.Find(Result + "/Btn_OK") != null);
		// The stronger player wins when the time is up: the win picture and +20 honour.
		Assert.Contains("sprite=win_pic", p.Show(Result + "/Spr_Win"));
		Assert.Equal("+20", PlayerSession.Label(Result + "/Label_Honour"));
		p.Run("click " + Result + "/Btn_OK");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u && GameHost.Find(Ui + "/Anchor(BottomLeft)") != null);
		// The world map loads again after the duel, and a short wait lets it settle before the
		// calendar is used.
		p.Run("wait 2");	//the world map loaded again
		p.JoinActivity("决斗圣殿");
		p.Until(() => PlayerSession.Label(Duel + "/Label_Name") == p.Account);
		// The temple shows today's wins as "X" followed by the count.
		Assert.Equal("X 1", PlayerSession.Label(Duel + "/Label_WinDayNum"));
		p.Run("click " + Duel + "/Btn_Rank");
		p.Until(() => ("" + PlayerSession.Label(Ui + "/Anchor(Center)/UIRank/UITempleRank/Lable_myrank")).StartsWith("My rank: "));
		string ranking = p.Show(Ui + "/Anchor(Center)/UIRank/UITempleRank/RankList");
		// Show lists a row's labels one per line, indented by six spaces, so a name and its honour
		// are matched as one row.
		Assert.Contains("labName label=\"" + p.Account + "\"\n      labHonorValue label=\"20\"", ranking);
		Assert.Contains("labName label=\"" + other + "\"\n      labHonorValue label=\"5\"", ranking);	//the other's own result
	}

	// N4: the fight history reads a fight lost to a role of level 20 just above on the ladder, then (the player of
	// level 20 too by a GM line, back after the cooldown by the server's clock) a fight won against it, each with the places
	// gained (none for the loss) and the prestige of both; the arena's ladder button shows the arena ranking: the ladder's
	// first place on top, and the player's own place as the arena gave it. The other role, signed in again, reads both
	// challenges in his own report (the loss with the place lost) and the player just above him at his power with the sword
	[Fact]
	public void N4_ArenaLadder()
	{
		const string Rank = Ui + "/Anchor(Center)/UIRank/RankNomal", Result = Ui + "/Anchor(Center)/SkyFloorResult";
		using PlayerSession q = new PlayerSession();
		q.EnterWithSword();
		// The new role starts with 100 experience, so 40000 more gives the chat's "exp 40100" at
		// level 20.
		q.Gm("addexp 40000", () => PlayerSession.LastChatLine().EndsWith("level 20, exp 40100"));
		q.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		// q's rank label showing means its arena window has loaded before the player enters.
		q.Until(() => PlayerSession.Label(ArenaMain + "/LeftUI/PlayerInfo/RankingLabel") != null);
		p.EnterWithSword();
		// Two challenges: the first at level 1 is lost, the second after the experience and
		// cooldown below is won.
		for (int n = 0; n < 2; n++)
		{
			Challenge();
			p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea") != null);
			p.Run("click " + Ui + "/Anchor(Bottom)/btnEndArea");
			p.Until(() => GameHost.Find(Result + "/Btn_CloseResult") != null);
			p.Run("click " + Result + "/Btn_CloseResult");
			p.Until(() => GameHost.Find(Ui + "/Anchor(TopRight)/AreanBtn") != null);
			// After the second fight the player stays in the room with the arena window, where the
			// history is read.
			if (n == 1)
				break;
			p.Run("click " + Ui + "/Anchor(TopRight)/AreanBtn/Btn_LeaveAreanRoom");
			p.Run("click " + Tip + "/btn_OK");
			// The chat showing means the whole world HUD is back before the GM line is sent.
			p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u && GameHost.Find(Ui + "/Anchor(Bottom)/Chat") != null);
			p.Gm("addexp 40000", () => PlayerSession.LastChatLine().EndsWith("level 20, exp 40100"));
			// The clock moves on once, and Challenge's next confirmation runs past the cooldown.
			GameServerFixture.Command("clock 601");	//the arena's cooldown of 10 minutes passed
		}
		GameServerFixture.Command("clock reset");
		p.Run("click " + ArenaMain + "/Btn_FightHistroy");
		// The first history item is the newest fight, the win; the second is the earlier loss.
		p.Until(() => p.Show(ArenaMain + "/RecentRecord/Item_FightHis1").Contains("sprite=win_icon"));
		Assert.Contains("sprite=lose_icon", p.Show(ArenaMain + "/RecentRecord/Item_FightHis2"));
		Assert.Equal("1", PlayerSession.Label(ArenaMain + "/RecentRecord/Item_FightHis1/Label_Rank"));	//the places gained
		// A loss gains no places, so its rank label is empty.
		Assert.Equal("", PlayerSession.Label(ArenaMain + "/RecentRecord/Item_FightHis2/Label_Rank"));
		Assert.Equal("Prestige: [ffffff]30[-]", PlayerSession.Label(ArenaMain + "/LeftUI/PlayerInfo/CachetlLabel"));
		// The rank label, with its prefix cut, is kept to compare with the ladder window's own
		// line.
		string rank = PlayerSession.Label(ArenaMain + "/LeftUI/PlayerInfo/RankingLabel").Substring("Current rank: ".Length);
		// Btn is the arena's ladder button, which opens the ranking window.
		p.Run("click " + ArenaMain + "/Btn");
		p.Until(() => PlayerSession.Label(Rank + "/RankList/Grid/rItem00/labName") == "张文远");
		Assert.Equal("My rank: " + rank, PlayerSession.Label(Rank + "/LMyRank"));
		q.EnterAgain();
		q.Run("click " + Ui + "/Anchor(Center)/Btn_Arean");
		// After the win the player stands just above q, so q's box 5 shows the player's account.
		q.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox5/NameLabel") == p.Account);
		Assert.Equal("2010", PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox5/AtackLabel"));	//level 20 and the sword's 10
		q.Run("click " + ArenaMain + "/Btn_FightHistroy");
		q.Until(() => q.Show(ArenaMain + "/RecentRecord/Item_FightHis1").Contains("sprite=lose_icon"));
		// For q the loss shows as -1, the place lost.
		Assert.Equal("-1", PlayerSession.Label(ArenaMain + "/RecentRecord/Item_FightHis1/Label_Rank"));
		Assert.Equal(p.Account, PlayerSession.Label(ArenaMain + "/RecentRecord/Item_FightHis1/Label_Name"));
		Assert.Contains("sprite=win_icon", q.Show(ArenaMain + "/RecentRecord/Item_FightHis2"));
	}

	// N8: the duel temple's ranking button shows the weekly duel ranking; a player without duels is not ranked,
	// after a duel (lost) the player is ranked with the honour won, and signed in again the temple reads the same honour, place
	// and record; a week later on the server's clock the honour starts anew and the player is among last week's top 3,
	// whose prize, the temple token, comes to him by mail. The player duels in a week of the server's clock two weeks on,
	// past the weeks of the other tests' duels (the server's week does not go back with its clock)
	[Fact]
	public void N8_DuelRanking()
	{
		const string Temple = Ui + "/Anchor(Center)/UIRank/UITempleRank", Duel = Ui + "/Anchor(Center)/UI_DuelTemple", Mail = Ui + "/Anchor(Center)/UIEmail/ReadEmailInfo";
		// open joins the temple from the calendar and waits for its data; it is called each time
		// the temple must be read again.
		Action open = () =>
		{
			p.JoinActivity("决斗圣殿");
			p.Until(() => PlayerSession.Label(Duel + "/Label_Name") == p.Account);
		};
		p.EnterWorld();
		// Each clock command adds to the server's clock, as the repeated 601s of N3 show; 1209600
		// seconds is 14 days of 86400, two weeks on.
		GameServerFixture.Command("clock 1209600");
		open();
		p.Run("click " + Duel + "/Btn_Rank");
		// Before any duel in this week the player is not ranked.
		p.Until(() => PlayerSession.Label(Temple + "/Lable_myrank") == "Not ranked");
		// The temple ranking opens without the fight-power list, RankNomal.
		Assert.DoesNotContain("RankNomal", p.Show(Ui + "/Anchor(Center)/UIRank"));
		open();
		p.Run("click " + Duel + "/Btn_StartMate");
		// With nobody else queued, the matched duel ends at its time and its result window shows.
		p.Until(() => GameHost.Find(Ui + "/Anchor(Center)/UIDuelResult/Btn_OK") != null);
		p.Run("click " + Ui + "/Anchor(Center)/UIDuelResult/Btn_OK");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u && GameHost.Find(Ui + "/Anchor(BottomLeft)") != null);
		p.Run("wait 2");	//the world map loaded again
		open();
		p.Run("click " + Duel + "/Btn_Rank");
		p.Until(() => ("" + PlayerSession.Label(Temple + "/Lable_myrank")).StartsWith("My rank: "));
		string row = null;
		// Scans rows rItem00 to rItem27 for the player's row, as in N12.
		for (int i = 0; i < 28 && row == null; i++)
			if (PlayerSession.Label(Temple + "/RankList/Grid/rItem" + i.ToString("00") + "/labName") == p.Account)
				row = Temple + "/RankList/Grid/rItem" + i.ToString("00");
		Assert.Equal("5", PlayerSession.Label(row + "/labHonorValue"));
		// The place after the prefix is kept to compare with the temple after the new sign-in.
		string rank = PlayerSession.Label(Temple + "/Lable_myrank").Substring("My rank: ".Length);
		p.EnterAgain();	//signed in again, the temple reads the honour, the record and the place of the ranking
		open();
		Assert.Equal("5", PlayerSession.Label(Duel + "/Label_Credit"));
		Assert.Equal(rank, PlayerSession.Label(Duel + "/Label_rank"));
		// The record reads fights, wins and the win rate; one lost duel gives 0 wins and 0%.
		Assert.Equal("1 fights 0 fights 0%", PlayerSession.Label(Duel + "/TeamOne/Label_FightInfo"));
		// Another 604800 seconds, seven days, start the next week, so the honour is back to
		// nothing.
		GameServerFixture.Command("clock 604800");
		open();
		p.Run("click " + Duel + "/Btn_Rank");
		p.Until(() => PlayerSession.Label(Temple + "/Lable_myrank") == "Not ranked");
		// Last week's top places are listed in the Reward part, and the player's name must be
		// among them.
		p.Until(() => p.Show(Temple + "/Reward").Contains("labRankName label=\"" + p.Account + "\""));
		p.Run("click " + Temple + "/Btn_Close");
		p.Run("click " + Ui + "/Anchor(TopRight)/Btn_Email");	//the prize of last week's place came by mail: the temple token
		// The newest mail is the first item, and its description names the duel temple.
		p.Until(() => PlayerSession.Label(Mail + "/EmailPanel/Grid/EmailItem00/DescLabel") == "Duel temple");
		p.Run("click " + Mail + "/EmailPanel/Grid/EmailItem00");
		// The mail's goods show the temple token icon, the prize of last week's place.
		p.Until(() => p.Show(Mail + "/ReadInfo/Btn_Goods").Contains("Icon sprite=item_temple_token"));
		// The clock goes back to real time for the facts after this one.
		GameServerFixture.Command("clock reset");
	}

	// O10: the world boss, joined from the activity calendar, takes the player to the boss's battlefield:
	// the HUD turns to the fight (no quest track) and the player is among the fighters; the boss struck, the damage
	// ranking shows him with his damage; the boss felled, the fight's end shows the final ranking
	[Fact]
	public void O10_WorldBossEntry()
	{
		const string Boss = Ui + "/Anchor(Left)/UIBossResult", Ranking = Ui + "/Anchor(Center)/UIBossRewardResult";
		p.EnterWithSword();
		p.JoinActivity("世界BOSS");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.WORLD_BOSS_MAP);
		// The server's list of fighters holds the player's account once he has joined.
		p.Until(() => UnitySingleton<DataManager>.Instance.leaderwarjoinplayers.ContainsValue(p.Account));
		Assert.Equal(SCENETYPE.ROOM_USAGE_LEADERWAR, UnitySingleton<SceneManager>.Instance.CurSceneType);
		// The boss object must have loaded before the first skill is used on it.
		p.Until(() => GameHost.Find("DynamicObject/M_1401001") != null);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		p.Until(() => PlayerSession.Label(Boss + "/LabName/Label_Name0") == p.Account);
		// The hurt label reads "damage " and a newline before the value, which is cut away here.
		string hurt = PlayerSession.Label(Boss + "/LabHurt/Label_Hurt0").Substring("damage \n".Length);
		// The value reads as damage followed by its share with two decimals; 42 of 150 would read
		// 42(28.00%).
		Assert.Matches(@"^[1-9]\d*\(\d+\.\d\d%\)$", hurt);
		// The player's own damage line repeats the same value after "My damage ".
		Assert.Equal("My damage " + hurt, PlayerSession.Label(Boss + "/Label_MyHurt"));
		// The boss has 150 HP in all; the final ranking shows it all dealt by the only fighter.
		p.Until(() => PlayerSession.Label(Ranking + "/LabHurt/Label_Hurt0") == "damage 150(100.00%)", 90);
		Assert.Equal(p.Account, PlayerSession.Label(Ranking + "/LabName/Label_Name0"));
	}

	// O14: the envoy escort, joined from the activity calendar, shows the day's escorts left; choosing shows
	// the envoy on offer, the free refresh offers the next envoy; calling the best (of five) costs gems: without
	// them it is refused. With gems a paid refresh leaves the free count at none, the call offers the best and
	// the blessing adds power, each for its price; starting it counts an escort and shows the player's own escort under way
	[Fact]
	public void O14_EnvoyEscortStart()
	{
		const string Express = Ui + "/Anchor(Center)/UIExpress", Choose = Express + "/UIChoose";
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.JoinActivity("护送使者");
		// LNum holds the escorts left today and LRobNum the robberies left.
		p.Until(() => PlayerSession.Label(Express + "/LNum") == "3");
		Assert.Equal("5", PlayerSession.Label(Express + "/LRobNum"));
		p.Run("click " + Express + "/Choose");
		// The envoy name is preceded by color markup; the first offer is 信使.
		p.Until(() => PlayerSession.Label(Choose + "/LName") == "[ff8000]Envoy: [-]信使");
		// Only the label's first two characters are compared, the 10 at the front of the time.
		Assert.Equal("10", PlayerSession.Label(Choose + "/LTime").Substring(0, 2));
		// F5 is the free refresh; it offers the next envoy, 镖师.
		p.Run("click " + Choose + "/F5");
		p.Until(() => PlayerSession.Label(Choose + "/LName") == "[ff8000]Envoy: [-]镖师");
		p.Run("click " + Choose + "/Call");
		p.Until(() => p.Show(Tip).Contains("Call 丞相 directly for 50 gems?"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		// Eighty gems cover the paid refresh of 10, the call of 50 and the blessing of 20 below.
		p.Gm("addgem 80", () => me.pGem == 80);
		// the free refresh's roll of the envoys still runs a moment (F5 waits for it): the player taps again
		p.Until(() =>
		{
			p.Run("click " + Choose + "/F5");
			return ("" + p.Show("UIRoot/Camera/CheckTips(Clone)")).Contains("Refresh the envoy for 10 gems?");
		});
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		// The paid refresh offers 将军 and takes 10 gems, 80 less 10 leaving 70.
		p.Until(() => PlayerSession.Label(Choose + "/LName") == "[ff8000]Envoy: [-]将军" && me.pGem == 70);
		Assert.Equal("VIP0: 0 free", PlayerSession.Label(Choose + "/F5/label"));
		Assert.Equal("3(VIP0: 0 free)", PlayerSession.Label(Choose + "/LNum"));
		p.Run("click " + Choose + "/Call");
		p.Until(() => p.Show(Tip).Contains("Call 丞相 directly for 50 gems?"));
		p.Run("click " + Tip + "/btn_OK");
		// The call of 丞相 takes 50 gems, 70 less 50 leaving 20.
		p.Until(() => PlayerSession.Label(Choose + "/LName") == "[ff8000]Envoy: [-]丞相" && me.pGem == 20);
		p.Run("click " + Choose + "/Bless");
		p.Until(() => p.Show(Tip).Contains("Bless the envoy (+10% power) for 20 gems?"));
		p.Run("click " + Tip + "/btn_OK");
		// The blessing takes the last 20 gems.
		p.Until(() => PlayerSession.Label(Choose + "/LBless") == "Blessing: power +11%" && me.pGem == 0);
		p.Run("click " + Choose + "/Start");
		// Starting the escort uses one of the three, and the label falls to 2.
		p.Until(() => PlayerSession.Label(Express + "/LNum") == "2");
		// While the escort is under way the window shows AddSpeed in place of Choose.
		p.Until(() => GameHost.Find(Express + "/AddSpeed") != null);
		Assert.Null(GameHost.Find(Express + "/Choose"));
	}

	// O15: finishing an escort at once asks for its gem price; confirmed without the gems it is refused
	// and the escort goes on; with gems the robbery cooldown is cleared and the day's extra escorts are bought;
	// its time up (the server's clock), the escort ends as a finished one, its gold and prestige paid
	[Fact]
	public void O15_FinishEscortWithoutGemsIsRefused()
	{
		const string Express = Ui + "/Anchor(Center)/UIExpress";
		p.EnterWorld();
		p.JoinActivity("护送使者");
		p.Until(() => PlayerSession.Label(Express + "/LNum") == "3");
		p.Run("click " + Express + "/Choose");
		p.Until(() => PlayerSession.Label(Express + "/UIChoose/LName") == "[ff8000]Envoy: [-]信使");
		p.Run("click " + Express + "/UIChoose/Start");
		// The Finish button shows once the escort is under way.
		p.Until(() => GameHost.Find(Express + "/Finish") != null);
		p.Run("click " + Express + "/Finish");
		p.Until(() => p.Show(Tip).Contains("Finish the escort now for 20 gems?"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		// The refused finish leaves the escort going, its button still shown.
		Assert.NotNull(GameHost.Find(Express + "/Finish"));
		// the robbery cooldown cleared (for the table's price), the robbery button gives way to the robberies left
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		// Seventy gems are the cooldown's 10 plus the two escorts' 20 and 40, so all of them are
		// spent below.
		p.Gm("addgem 70", () => me.pGem == 70);
		p.Run("click " + Express + "/FinishRobTime");
		p.Until(() => p.Show(Tip).Contains("Clear the robbery cooldown for 10 gems?"));
		p.Run("click " + Tip + "/btn_OK");
		// Clearing the cooldown takes 10 gems, 70 less 10 leaving 60.
		p.Until(() => GameHost.Find(Express + "/FinishRobTime") == null && me.pGem == 60);
		Assert.Equal("5", PlayerSession.Label(Express + "/LRobNum"));
		// escorts bought, each at its row's price, until none is left to buy
		string[] prices = { "20 gems? (2 left", "40 gems? (1 left" };
		for (int i = 0; i < prices.Length; i++)
		{
			p.Run("click " + Express + "/AddNum");
			p.Until(() => p.Show(Tip).Contains("Buy 1 more escorts for " + prices[i]));
			p.Run("click " + Tip + "/btn_OK");
			// For i = 0 the count is 1 and the escorts left go from 2 to 3; for i = 1 they go to
			// 4.
			p.Until(() => me.GetIntData("ExpressBuyCount_Day") == i + 1 && PlayerSession.Label(Express + "/LNum") == (3 + i).ToString());	//escorts left
		}
		// The purchases took 20 and 40, 60 in all, leaving no gems.
		Assert.Equal(0, me.pGem);
		p.Run("click " + Express + "/AddNum");
		p.Until(() => p.Show("UIRoot").Contains("No more escorts to buy today"));
		// The gold before the end is kept to check the payment of 1000.
		int money = me.pMoney;
		// Moving the clock 601 seconds ends the escort's time, and the server pays it as finished.
		GameServerFixture.Command("clock 601");
		p.Until(() => p.Show(Tip).Contains("Escort done: 1000 gold, 10 prestige"));
		GameServerFixture.Command("clock reset");	//the tests after it run on the real time
		// With the escort over, the Choose button returns for the next one.
		p.Until(() => me.pMoney == money + 1000 && me.Prestige == 10 && GameHost.Find(Express + "/Choose") != null);
	}

	// O6: the nightmare tab lists the nightmare dungeons; entering one above the player's power is refused
	[Fact]
	public void O6_NightmareDungeonAbovePowerIsRefused()
	{
		p.EnterWorld();
		OpenDungeons();
		// VeneryCheck switches the list to the nightmare tab, whose first item is selected.
		p.Run("click " + Room + "/RoomInfo/VeneryCheck");
		p.Until(() => PlayerSession.Label(Room + "/RoomNameLabel") == "噩梦·黄巾营寨");
		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show("UIRoot").Contains("Your power is too low for this nightmare dungeon"));
	}

	// O13: the convoy master's script offers the goods to escort with their quality and the free refreshes;
	// a refresh raises the goods one quality, and starting the convoy counts one and puts the cart on the player
	[Fact]
	public void O13_ConvoyRefreshAndStart()
	{
		const string Convoy = Ui + "/Anchor(Center)/UI_ProjectGoods(Clone)";
		p.EnterWorld();
		TapNpc(SrvGate.CONVOY_NPC);
		// The goods name carries the color of its quality; 粮车 is shown in white.
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[ffffff]粮车");
		Assert.Equal("2 free refreshes left", PlayerSession.Label(Convoy + "/Detail/cost/Lable_freeCost"));
		// Escorts done today over the day's total.
		Assert.Equal("0/3", PlayerSession.Label(Convoy + "/Detail/Lable_ProtectNum"));
		p.Run("click " + Convoy + "/Btn_Refresh");
		// One refresh raises the goods to 布车, shown in green, and uses one free refresh.
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[1eff00]布车");
		Assert.Equal("1 free refreshes left", PlayerSession.Label(Convoy + "/Detail/cost/Lable_freeCost"));
		p.Run("click " + Convoy + "/Btn_startProtect");
		// The cart put on the player is m_BiaoCheID 2, the goods refreshed once.
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_BiaoCheID == 2);
		// The day's count is kept as the int value yunbiaocishu.
		Assert.Equal(1, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("yunbiaocishu"));
		Assert.Null(GameHost.Find(Convoy));
	}

	// N9: the temple treasury draws with a temple token: the prize drawn goes into the bag and the token is
	// used up; a second draw without a token is refused (the wheel shows no prize)
	[Fact]
	public void N9_TempleTreasuryDraw()
	{
		const string Treasury = Ui + "/Anchor(Center)/UITempleTreasury(Clone)";
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		// The GM line gives one token, and the poll waits until the bag holds it.
		p.Gm("give 圣殿令牌 1", () => me.GetSameGoodsNum("圣殿令牌") == 1);
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Draw");
		// An empty result label means the treasury window is open with no draw yet.
		p.Until(() => PlayerSession.Label(Treasury + "/Label_Result") == "");
		// Indexed by prize id 1 to 3, index 0 unused, so had[id] is read below without offsetting.
		int[] had = new int[4];
		for (int i = 1; i <= 3; i++)
			had[i] = me.GetSameGoodsNum(UnitySingleton<DataManager>.Instance.GetTempleReward(i).Name);
		p.Run("click " + Treasury + "/Btn_Draw");
		p.Until(() => (PlayerSession.Label(Treasury + "/Label_Result") ?? "") != "");
		// The result label holds the prize id drawn.
		int id = int.Parse(PlayerSession.Label(Treasury + "/Label_Result"));
		TempleReward prize = UnitySingleton<DataManager>.Instance.GetTempleReward(id);
		// The bag must grow by that prize's count and the token must be gone.
		p.Until(() => me.GetSameGoodsNum(prize.Name) == had[id] + prize.Count && me.GetSameGoodsNum("圣殿令牌") == 0);
		p.Run("click " + Treasury + "/Btn_Draw");
		// A draw without a token sets the result label to "-1", no prize.
		p.Until(() => PlayerSession.Label(Treasury + "/Label_Result") == "-1");
	}

	// the keeper's adventure button asks to go on from the floor reached (floor 2) or to restart; going on asks the price
	void GodsGoOn(string gods)
	{
		const string Big = Ui + "/Anchor(Center)/MessageTip_Big";
		// Button_Enter of the keeper's window asks in the big message box whether to go on or
		// restart.
		p.Run("click " + gods + "/Button_Enter");
		p.Until(() => PlayerSession.Label(Big + "/Button_left/Label") == "Go on");
		Assert.Equal("Restart", PlayerSession.Label(Big + "/Button_right/Label"));
		p.Run("click " + Big + "/Button_left");
		p.Until(() => p.Show(Tip).Contains("Go on from your floor for 60 gems?"));
		// OK confirms the price; the outcome, a refusal or the gems taken, is left to the caller
		// to wait for.
		p.Run("click " + Tip + "/btn_OK");
	}

	// O8: the cemetery keeper opens the gods cemetery with the day's runs; starting the adventure uses a run
	// and the floor panel shows the first floor; the keeper then counts the run used and the floor reached.
	// Going on from that floor costs gems: without them it is refused; with them it takes the gems and a run
	// and goes on from the floor reached
	[Fact]
	public void O8_GodsCemeteryEntry()
	{
		const string Gods = Ui + "/Anchor(Center)/UIGodsCemtery";
		p.EnterWithSword();
		StartGodsRun();
		// Passing floor 1 leaves the player on floor 2, the floor the keeper reports below.
		ClearGodsFloor(1);
		TapNpc(SrvGate.GODS_NPC);
		// One of the three runs is used: 2/3 in green markup.
		p.Until(() => PlayerSession.Label(Gods + "/LabelFunction/LabelNum") == "[1eff00]2/3[-]");
		Assert.Equal("Floor 2", PlayerSession.Label(Gods + "/LabelFunction/LabelSchedule"));
		GodsGoOn(Gods);
		// Without gems the go-on is refused and the keeper's window has to be opened again.
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		p.Gm("addgem 60", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 60);
		TapNpc(SrvGate.GODS_NPC);
		// The keeper's window has opened again when its enter button is found.
		p.Until(() => GameHost.Find(Gods + "/Button_Enter") != null);
		GodsGoOn(Gods);
		// The 60 gems taken show that the go-on was accepted.
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 0);
		TapNpc(SrvGate.GODS_NPC);
		// Going on used another run, leaving 1/3.
		p.Until(() => PlayerSession.Label(Gods + "/LabelFunction/LabelNum") == "[1eff00]1/3[-]");
		Assert.Equal("Floor 2", PlayerSession.Label(Gods + "/LabelFunction/LabelSchedule"));
		// The floor panel shows floor 2, the run taken up from the floor reached.
		Assert.Equal("Floor 2", PlayerSession.Label(GodsPanel + "/LabelFunction/Label_Lvl"));
	}

	// O20: on the world boss's battlefield the server's countdown shows at the top how long the boss war
	// has left (at most its half hour), and it counts down
	[Fact]
	public void O20_WorldBossCountdown()
	{
		const string Count = Ui + "/Anchor(Top)/UI_CountDownTop";
		p.EnterWorld();
		p.JoinActivity("世界BOSS");
		// The countdown object must exist and be active, and its label must start with the
		// boss-war prefix, before it is read.
		p.Until(() => GameHost.Find(Count) != null && GameHost.Find(Count).activeSelf
			&& ("" + PlayerSession.Label(Count)).StartsWith("World boss ends in "));
		string first = PlayerSession.Label(Count);
		// The time reads as zero-padded hh:mm:ss, so ordinal order is time order: "00:29:58" sorts
		// before "00:30:00".
		Assert.True(string.CompareOrdinal(first.Substring("World boss ends in ".Length), "00:30:00") <= 0, first);
		// The label must change while polling, so the countdown runs.
		p.Until(() => PlayerSession.Label(Count) != first);
	}

	// O13: once the day's free refreshes are used, a refresh costs gems; without them it is refused
	[Fact]
	public void O13_ConvoyRefreshWithoutGemsIsRefused()
	{
		const string Convoy = Ui + "/Anchor(Center)/UI_ProjectGoods(Clone)";
		p.EnterWorld();
		TapNpc(SrvGate.CONVOY_NPC);
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[ffffff]粮车");
		p.Run("click " + Convoy + "/Btn_Refresh");
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[1eff00]布车");
		p.Run("click " + Convoy + "/Btn_Refresh");
		// The second refresh raises the goods again to 铁车, using the last free refresh.
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[0070dd]铁车");
		p.Run("click " + Convoy + "/Btn_Refresh");
		// The third refresh costs gems the new role does not have, so it is refused.
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		// The refused refresh leaves the goods at 铁车.
		Assert.Equal("[0070dd]铁车", PlayerSession.Label(Convoy + "/Detail/Lable_ProName"));
	}

	// O12: a treasure map used from the bag walks the player to the treasure (the bottom bar offers the way there);
	// there it is dug up: the map is used up, the six cards show with three picks, and the free first pick goes into the bag;
	// the second pick, confirmed, takes its 10 gems; the third (20 gems) is refused without them
	[Fact]
	public void O12_BuriedTreasure()
	{
		const string Bag = Ui + "/Anchor(Center)/UIMainMenu/UI_Package";
		const string Buried = Ui + "/Anchor(Center)/UIBuriedTreasure", Card = Buried + "/Item_Reward0";
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Gm("give 藏宝图 1", () => me.GetSameGoodsNum("藏宝图") == 1);
		// Ten gems pay the second pick and leave none for the third.
		p.Gm("addgem 10", () => me.pGem == 10);
		// Clicking the HUD opens the main menu with the bag.
		p.Run("click " + PlayerSession.Hud);
		// The map sits in bag slot 4, recognised by its icon sprite, before it is clicked.
		p.Until(() => GameHost.Find(Bag + "/Package_Box/Box_PackageItem4/Icon") != null
			&& GameHost.Find(Bag + "/Package_Box/Box_PackageItem4/Icon").GetComponent<UISprite>().spriteName == "item_treasure_map");
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem4");
		// Btn_1 of the goods tips uses the map, which walks the player to the treasure.
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_1");
		// The walk and the dig take a while, so the pick count is awaited with a longer limit.
		p.Until(() => PlayerSession.Label(Buried + "/Label_TimeNum") == "Picks left: 3", 60);
		Assert.Equal(0, me.GetSameGoodsNum("藏宝图"));
		string[] prizes = { "hp_potion_small", "mp_potion_small", "gem_ruby_1", "wing_stone", "pet_stone", "打孔锥" };
		// The bag's total of the six possible prizes before the free pick; a rise in this total
		// shows the pick was paid in.
		int had = System.Linq.Enumerable.Sum(Array.ConvertAll(prizes, me.GetSameGoodsNum));
		// A card takes clicks only once its bCanClick is set, after the cards have shown.
		p.Until(() => GameHost.Find(Card).GetComponent<BuriedItem>().bCanClick);
		p.Run("click " + Card);
		p.Until(() => PlayerSession.Label(Buried + "/Label_TimeNum") == "Picks left: 2");
		p.Until(() => System.Linq.Enumerable.Sum(Array.ConvertAll(prizes, me.GetSameGoodsNum)) > had);
		// pay opens card i for i times 10 gems: card 1 costs 10 and card 2 costs 20.
		Action<int> pay = i =>
		{
			p.Until(() => GameHost.Find(Buried + "/Item_Reward" + i).GetComponent<BuriedItem>().bCanClick);
			p.Run("click " + Buried + "/Item_Reward" + i);
			p.Until(() => p.Show(Tip).Contains("Open a treasure for " + i * 10 + " gems?"));
			p.Run("click " + Tip + "/btn_OK");
		};
		pay(1);
		// The second pick leaves one pick and takes the 10 gems.
		p.Until(() => PlayerSession.Label(Buried + "/Label_TimeNum") == "Picks left: 1" && me.pGem == 0);
		pay(2);
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		// The refused third pick leaves the count at one.
		Assert.Equal("Picks left: 1", PlayerSession.Label(Buried + "/Label_TimeNum"));
	}

	/// <summary>
	/// The escort window's root, used by the robbery helpers and facts below.
	/// </summary>
	const string Express = Ui + "/Anchor(Center)/UIExpress";

	/// <summary>
	/// Set by OpenRobWindow from the other role and read by TapEnvoy, so OpenRobWindow must run
	/// first in each fact.
	/// </summary>
	uint envoyId;

	// another player's envoy under way shows among the envoys; tapped, the robbery window shows its owner, level
	// and times robbed; the owner's name
	string OpenRobWindow(bool sword)
	{
		uint accid;
		// OtherRole gives the other role's name and, through out, its account id and the envoy id
		// that TapEnvoy looks for.
		string other = PlayerSession.OtherRole(out accid, out envoyId);
		if (sword)
			p.EnterWithSword();
		else
			p.EnterWorld();
		// The GM line acts as the other role and starts its escort, so its envoy is under way.
		p.Gm("as " + other + " express");
		// The GM line leaves the chat open, and it is closed before the calendar is used.
		p.Run("click " + PlayerSession.Chat + "/Btn_Close");
		return other;
	}

	void TapEnvoy(string other, string robbed)
	{
		p.JoinActivity("护送使者");
		string envoy = null;
		p.Until(() =>
		{
			// Scans envoy slots 0 to 9 for the one whose UIEnvoy account id is the other's envoy.
			for (int i = 0; i < 10 && envoy == null; i++)
				if (GameHost.Find(Express + "/Envoys/Envoy" + i) != null && GameHost.Find(Express + "/Envoys/Envoy" + i).GetComponent<UIEnvoy>().accid == envoyId)
					envoy = Express + "/Envoys/Envoy" + i;
			return envoy != null;
		});
		p.Run("click " + envoy);
		// The robbery window shows when its owner label names the other role.
		p.Until(() => PlayerSession.Label(Express + "/UIRob/labs/LName") == other);
		// Times robbed read as robbed over the envoy's two.
		Assert.Equal(robbed, PlayerSession.Label(Express + "/UIRob/labs/LRobNum"));
	}

	// O16: robbing an envoy without a weapon is refused
	[Fact]
	public void O16_RobEnvoyWithoutWeaponIsRefused()
	{
		// Entering without a sword leaves the player with no weapon; the envoy has not been robbed
		// yet.
		TapEnvoy(OpenRobWindow(false), "0/2");
		p.Run("click " + Express + "/UIRob/btnOK");
		p.Until(() => p.Show("UIRoot").Contains("Equip a weapon"));
	}

	// O16: with a weapon on, the robbery takes the player into the robbery room against a copy of the envoy's owner;
	// the quick end brings the server's result (the robber wins at equal power) with the envoy's robbery reward;
	// the result closed, the player is back on the world map; robbed once, the envoy is robbed again the same way
	[Fact]
	public void O16_RobEnvoy()
	{
		const string Result = Ui + "/Anchor(Center)/SkyFloorResult";
		string other = OpenRobWindow(true);
		for (int n = 0; n < 2; n++)
		{
			// The envoy shows 0/2 before the first robbery and 1/2 before the second.
			TapEnvoy(other, n + "/2");
			Assert.Equal("Gold 200, prestige 2", PlayerSession.Label(Express + "/UIRob/labs/LReward"));
			// The gold before the robbery is kept to check the 200 paid.
			int money = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney;
			p.Run("click " + Express + "/UIRob/btnOK");
			p.Until(() => PlayerSession.Label(Ui + "/Anchor(TopRight)/OtherHeadUI/Label_Name") == other);
			// The robbery room runs under its own scene type.
			Assert.Equal(SCENETYPE.ROOM_USAGE_EXPRESS, UnitySingleton<SceneManager>.Instance.CurSceneType);
			p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea") != null);
			p.Run("click " + Ui + "/Anchor(Bottom)/btnEndArea");
			p.Until(() => PlayerSession.Label(Result + "/Label_Reward") == "Reward: Gold 200, prestige 2");
			// Prestige adds up: 2 after the first robbery and 4 after the second.
			p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney == money + 200
				&& UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Prestige == 2 * (n + 1));	//the robbery's prestige kept
			p.Run("click " + Result + "/Btn_CloseResult");
			// Back on map 101 with the bottom-left area, the world HUD is back for the next round.
			p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 101u && GameHost.Find(Ui + "/Anchor(BottomLeft)") != null);
		}
	}

	// O7: another player's demon-invasion matching, joined from its chat link, opens the match window and puts
	// the demon button on the bottom bar; the window hidden, the button brings it back; then the demon mode itself
	[Fact]
	public void O7_DemonInvasion()
	{
		const string Match = Ui + "/Anchor(Center)/MessageMatchInfo";
		const string Demon = Ui + "/Anchor(Bottom)/TableBottom/btn_demon", Intro = Ui + "/Anchor(Center)/UIDemon";
		// OtherRole gives the name of another role, whose matching the GM line below starts.
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		// The GM line acts as the other role and puts it in the matching of room 1201, which posts
		// the link in chat.
		p.Gm("as " + other + " room 1201");
		// ChatRow finds the chat row with that text, whose link button joins the matching.
		string row = p.ChatRow(other + " is matching a team for 魔族入侵, join in!");
		p.Run("click " + row + "/Btn_Link");	//a demon link joins at once
		// Joined, the window counts the other and the player, and the demon button appears on the
		// bottom bar.
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelNum") == "2 / 4" && GameHost.Find(Demon) != null);
		Assert.Equal("魔族入侵", PlayerSession.Label(Match + "/LabelFunction/LabelRoom"));
		// Hiding removes the match window while the matching goes on.
		p.Run("click " + Match + "/btn_Hide");
		p.Until(() => GameHost.Find(Match) == null);
		p.Run("click " + Demon);
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelRoom") == "魔族入侵");
		// the matching time over, the team is called in; confirmed, the player enters the invasion's map and
		// the first chapter is introduced (no way out yet); entering it starts the first wave
		p.Until(() => p.Show(Ui + "/Anchor(Center)/MessageMatchTip").Contains("The team for 魔族入侵 is ready, enter?"));
		p.Run("click " + Ui + "/Anchor(Center)/MessageMatchTip/btn_OK");
		// The invasion runs under the DOTA scene type, and the intro names the first chapter.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_DOTA
			&& PlayerSession.Label(Intro + "/Info/Name") == "The demons break through");
		Assert.Equal("Chapter 1", PlayerSession.Label(Intro + "/Info/Title"));
		// The intro offers no exit button.
		Assert.Null(GameHost.Find(Intro + "/BtnExit"));
		p.Run("click " + Intro + "/BtnEnter");
		// Entering starts the first wave, shown in the left demon info.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Left)/UITaskAndTeam/UIS/UIDemonInfo/1N") == "Wave: 1");
		Assert.Equal("Bosses: 1", PlayerSession.Label(Ui + "/Anchor(Left)/UITaskAndTeam/UIS/UIDemonInfo/1B"));
		// the demon blessing is raised for gems (given here by the GM console)
		p.Gm("addgem 10");
		// The gems are awaited before the chat, opened by the GM line, is closed.
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 10);
		p.Run("click " + PlayerSession.Chat + "/Btn_Close");
		p.Run("click " + Ui + "/Anchor(Left)/UITaskAndTeam/UIS/UIDemonInfo/BtnUp");
		p.Until(() => p.Show("UIRoot/Camera/CheckTips(Clone)").Contains("Raise the demon blessing for 10 gems?"));
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		// The blessing's name ends in ".Lv1" once it has been raised a level.
		p.Until(() => ("" + PlayerSession.Label(Ui + "/Anchor(Left)/UITaskAndTeam/UIS/UIDemonInfo/1Name")).EndsWith(".Lv1"));
		// Raising it took all 10 gems.
		Assert.Equal(0, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem);
	}

	// O19: a player left idle in the field sits down to meditate: the practice window counts the experience and
	// training gained; claiming them adds them to the role and starts the count again
	[Fact]
	public void O19_MeditationReward()
	{
		const string Practice = Ui + "/Anchor(Center)/UI_Practice";
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		// Left idle, the role sits down and the practice window opens; the longer limit covers the
		// wait before sitting.
		p.Until(() => me.RState == RoleState.STATE_SITDOWN && GameHost.Find(Practice) != null, 60);
		// The experience counted reaches 10 and the claim button shows.
		p.Until(() => PlayerSession.Label(Practice + "/Label_Exp") == "10" && GameHost.Find(Practice + "/Btn_Get") != null);
		Assert.Equal("1", PlayerSession.Label(Practice + "/Label_LifeExp"));
		// The training before the claim is kept to check the one point added.
		int lilian = me.LifeExp;
		p.Run("click " + Practice + "/Btn_Get");
		// Claiming resets the count to 0 and hides the claim button until more is gained.
		p.Until(() => PlayerSession.Label(Practice + "/Label_Exp") == "0" && GameHost.Find(Practice + "/Btn_Get") == null);
		Assert.Equal(lilian + 1, me.LifeExp);
	}

	// the first dungeon of the list entered from the village, confirmed: the player stands in it by its bandit
	void EnterDungeon()
	{
		OpenDungeons();
		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show(Tip).Contains("Enter 黄巾营寨 for 10 stamina?"));
		p.Run("click " + Tip + "/btn_OK");
		// The map alone arrives before the bandit loads, so the bandit object is awaited too.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 1001 && GameHost.Find("DynamicObject/M_1001001") != null);
	}

	// O4: the dungeon's bandit felled, the server ends the dungeon: the result shows the stars and one card to
	// turn; the card turned puts its loot into the bag, and "show all" turns the other cards; the leave button,
	// confirmed, takes the player back to the village, from where he enters the dungeon again
	[Fact]
	public void O4_DungeonResultAndLootCard()
	{
		const string Result = Ui + "/Anchor(Center)/UIDuplicateResult(Clone)";
		p.EnterWithSword();
		EnterDungeon();
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		// The first skill fells the bandit, and the result shows one card to turn; the longer
		// limit covers the fight.
		p.Until(() => PlayerSession.Label(Result + "/Label_CanSelect") == "1", 90);
		// The result's stars read 3.
		Assert.Equal("3", PlayerSession.Label(Result + "/Label_Star"));
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		// The potions before the card are kept to check the loot added.
		int potions = me.GetSameGoodsNum("hp_potion_small");
		p.Run("click " + Result + "/Card_2");
		// The turn is done when no card is left to select and card 2 shows its loot.
		p.Until(() => PlayerSession.Label(Result + "/Label_CanSelect") == "0" && PlayerSession.Label(Result + "/Card_2/Label") != "");
		string card = PlayerSession.Label(Result + "/Card_2/Label");
		// The card is one of two loots: two small HP potions, or the novice sword, whose count
		// becomes 1.
		if (card == "Small HP Potion x2")
			p.Until(() => me.GetSameGoodsNum("hp_potion_small") >= potions + 2);
		else
		{
			Assert.Equal("Novice Sword x1", card);
			p.Until(() => me.GetSameGoodsNum("sword_novice") == 1);
		}
		// Other cards stay face down, their labels empty, until "show all".
		Assert.Equal("", PlayerSession.Label(Result + "/Card_5/Label"));
		p.Run("click " + Result + "/Btn_ShowAll");
		p.Until(() => PlayerSession.Label(Result + "/Card_5/Label") != "");
		// Showing all leaves the turned card's loot as it was.
		Assert.Equal(card, PlayerSession.Label(Result + "/Card_2/Label"));
		LeaveDungeon();
		EnterDungeon();
		// Two entries of 10 stamina each leave 100 less 20, which is 80.
		p.Until(() => me.PhyStrength == 80);
	}

	// O11: the world boss felled, the reward button shows; it brings the damage ranking (the player first,
	// with all of the boss's HP) and the reward of his place, which the claim puts into the bag
	[Fact]
	public void O11_WorldBossRewardClaim()
	{
		const string Claim = Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_GetBossReward", Ranking = Ui + "/Anchor(Center)/UIBossRewardResult";
		p.EnterWithSword();
		p.JoinActivity("世界BOSS");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.WORLD_BOSS_MAP && GameHost.Find("DynamicObject/M_1401001") != null);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		// The claim button shows and is active once the boss is felled; the longer limit covers
		// the fight.
		p.Until(() => GameHost.Find(Claim) != null && GameHost.Find(Claim).activeSelf, 90);
		p.Run("click " + Claim);
		// The ranking's own line names the player's place and offers the claim.
		p.Until(() => PlayerSession.Label(Ranking + "/Label_MyReward") == "Rank 1: claim your reward");
		Assert.Equal(p.Account, PlayerSession.Label(Ranking + "/LabName/Label_Name0"));
		Assert.Equal("damage 150(100.00%)", PlayerSession.Label(Ranking + "/LabHurt/Label_Hurt0"));
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		int potions = me.GetSameGoodsNum("mp_potion_small");
		p.Run("click " + Ranking + "/Btn_ExitActive");
		// The claim gives five small MP potions and closes both the claim button and the ranking.
		p.Until(() => me.GetSameGoodsNum("mp_potion_small") == potions + 5 && GameHost.Find(Claim) == null && GameHost.Find(Ranking) == null);
	}

	/// <summary>
	/// The left floor panel shown during a cemetery run.
	/// </summary>
	const string GodsPanel = Ui + "/Anchor(Left)/UIGodsCemteryMessage";

	// starts a gods cemetery run at the cemetery keeper, who shows the day's three runs and no floor reached yet:
	// the floor panel shows the first floor
	void StartGodsRun()
	{
		TapNpc(SrvGate.GODS_NPC);
		// A fresh role has all three runs, in green markup, and has reached no floor.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIGodsCemtery/LabelFunction/LabelNum") == "[1eff00]3/3[-]");
		Assert.Equal("Floor 0", PlayerSession.Label(Ui + "/Anchor(Center)/UIGodsCemtery/LabelFunction/LabelSchedule"));
		p.Run("click " + Ui + "/Anchor(Center)/UIGodsCemtery/Button_Enter");
		// Starting the run uses one and shows floor 1 on the panel.
		p.Until(() => PlayerSession.Label(GodsPanel + "/LabelFunction/Label_Lvl") == "Floor 1");
	}

	/// <summary>
	/// The floor reward window that pops up when a floor's monster falls.
	/// </summary>
	const string GodsReward = Ui + "/Anchor(Center)/UIGodsReward";

	// fells the floor's bandit (back on its place) with the first skill, struck again while it cools down: the floor's reward pops up
	void FellGodsBandit(string shows)
	{
		// The floor's bandit must be loaded before it is struck.
		p.Until(() => GameHost.Find("DynamicObject/M_101002") != null);
		p.Until(() =>
		{
			// The skill is clicked again every half second, since clicks made while it cools down
			// do nothing.
			p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
			p.Run("wait 0.5");
			// The caller passes the node whose appearance ends the fight: the reward's floor
			// label, its EXP label, or the end window's tip.
			return GameHost.Find(shows) != null;
		}, 60);
	}

	// passes the floor: its reward taken leads to the next floor
	void ClearGodsFloor(int floor)
	{
		FellGodsBandit(GodsReward + "/LabelFunction/LabelSchedule");
		// The reward window names the floor passed with an exclamation mark.
		Assert.Equal("Floor " + floor + "!", PlayerSession.Label(GodsReward + "/LabelFunction/LabelSchedule"));
		p.Run("click " + GodsReward + "/Button_Reward");
		// Taking the reward leads to floor+1 and closes the window.
		p.Until(() => PlayerSession.Label(GodsPanel + "/LabelFunction/Label_Lvl") == "Floor " + (floor + 1) && GameHost.Find(GodsReward) == null);
	}

	// O9: in the gods cemetery a floor is passed by felling a monster: its reward pops up, and taking it gives
	// the floor's EXP, training and goods and leads to the next floor, where the monster stands again; the last
	// floor passed ends the run, whose reward, as the end window shows it with the day's time in the cemetery, is paid when taken
	[Fact]
	public void O9_GodsCemeteryFloorsToTheEnd()
	{
		const string End = Ui + "/Anchor(Center)/UIGodsEnd";
		p.EnterWithSword();
		StartGodsRun();
		// Ten minutes are added to the server's clock, so the end window's time reads in the tens
		// of minutes.
		GameServerFixture.Command("clock 600");	//ten minutes in the cemetery
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		// The training before the first floor is kept to check the floor's 10.
		int training = me.LifeExp;
		FellGodsBandit(GodsReward + "/LabelFunction/LabelExp");
		Assert.Equal("Floor 1!", PlayerSession.Label(GodsReward + "/LabelFunction/LabelSchedule"));
		Assert.Equal("30", PlayerSession.Label(GodsReward + "/LabelFunction/LabelExp"));
		Assert.Equal("10", PlayerSession.Label(GodsReward + "/LabelFunction/LabelLife"));
		// The felled bandit must be gone before the reward is taken, as the next floor brings it
		// back.
		p.Until(() => GameHost.Find("DynamicObject/M_101002") == null);	//the felled bandit is gone
		p.Run("click " + GodsReward + "/Button_Reward");
		// The first floor's training of 10 is added when the reward is taken.
		p.Until(() => me.LifeExp == training + 10);
		// Floors 2 to Count-1 are passed in turn; with five floors in the table that is 2, 3 and
		// 4, and floor 5 ends the run below.
		for (int floor = 2; floor < UnitySingleton<DataManager>.Instance.godsInfo.Count; floor++)
			ClearGodsFloor(floor);
		FellGodsBandit(End + "/LabelFunction/LabelTip");
		Assert.Equal("150", PlayerSession.Label(End + "/LabelFunction/LabelExp"));	//the last floor's
		// The ten minutes added plus the real time taken give a time from 10 to 19 minutes.
		Assert.Matches("^1[0-9] min$", PlayerSession.Label(End + "/LabelFunction/LabelTime"));
		// The training shown on the end window is read to check that exact amount is paid.
		int life = int.Parse(PlayerSession.Label(End + "/LabelFunction/LabelLife"));
		int potions = me.GetSameGoodsNum("mp_potion_small");
		training = me.LifeExp;
		p.Run("click " + End + "/Button_Reward");
		// Taking the reward pays the training shown, gives two small MP potions and closes the
		// window.
		p.Until(() => me.LifeExp == training + life && me.GetSameGoodsNum("mp_potion_small") == potions + 2 && GameHost.Find(End) == null);
	}

	// O9: the heavenly buff of the cemetery is raised for gems: without them the client refuses; with the
	// gems (from the GM console) it goes up a level and the next level's price and the blessing's values show
	[Fact]
	public void O9_GodsCemeteryBuffBuy()
	{
		p.EnterWorld();
		StartGodsRun();
		const string Buff = GodsPanel + "/uiBuff/UIBUFF";
		p.Run("click " + GodsPanel + "/Button_Buff");
		// The buff starts at level 0, and the next level costs 10 gems.
		p.Until(() => PlayerSession.Label(Buff + "/Label_Buff") == "LV.0" && PlayerSession.Label(Buff + "/Label_Gem") == "10");
		p.Run("click " + GodsPanel + "/Button_Up");
		// The refusal shows in the Tip box, whose buttons turn to Recharge and Close.
		p.Until(() => p.Show(Tip).Contains("Not enough gems"));
		Assert.Equal("Recharge", PlayerSession.Label(Tip + "/btn_OK/Label"));
		Assert.Equal("Close", PlayerSession.Label(Tip + "/btn_Cancel/Label"));
		// Close dismisses the refusal without going to the recharge.
		p.Run("click " + Tip + "/btn_Cancel");
		p.Gm("addgem 10", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 10);
		p.Run("click " + GodsPanel + "/Button_Up");
		// Raised to level 1, the next level's price shows 40.
		p.Until(() => PlayerSession.Label(Buff + "/Label_Buff") == "LV.1" && PlayerSession.Label(Buff + "/Label_Gem") == "40");
		// The level bought took the 10 gems given.
		Assert.Equal(0, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem);
		Assert.Equal("5%", PlayerSession.Label(Buff + "/Label_ATK"));	//the blessing's values (its buff)
		Assert.Equal("2%", PlayerSession.Label(Buff + "/Label_Penetrate"));
	}
}
