using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of areas N (PvP: arena, duel temple, camp war, ranking) and O (PvE: dungeons, events, escort, economy).
[Collection("engine")]
public class JobsNOTests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Arena = Ui + "/Anchor(Center)/UIArean";
	const string ArenaMain = Arena + "/MainUI";
	const string Room = Ui + "/Anchor(Center)/UIRoom";
	const string Tip = "UIRoot/Camera/MessageTip(Clone)";
	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	void OpenArena()
	{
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
		string rank = PlayerSession.Label(ArenaMain + "/LeftUI/PlayerInfo/RankingLabel");
		Assert.StartsWith("Current rank: ", rank);
		int self = int.Parse(rank.Substring("Current rank: ".Length));
		Assert.True(self > 5);
		Assert.Equal("5/5", PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel"));
		for (int i = 1; i <= 5; i++)
		{
			string box = ArenaMain + "/RightUI/Center/CheckBox" + i;
			Assert.Equal((self - 6 + i).ToString(), PlayerSession.Label(box + "/RankLabel"));
			Assert.False(string.IsNullOrEmpty(PlayerSession.Label(box + "/NameLabel")));
			Assert.StartsWith("LV.", PlayerSession.Label(box + "/LevelLabel"));
		}
	}

	// N2: challenging an opponent asks first; confirmed without a weapon, the fight is refused with a tip
	[Fact]
	public void N2_ChallengeWithoutWeaponIsRefused()
	{
		OpenArena();
		string foe = PlayerSession.Label(ArenaMain + "/RightUI/Center/CheckBox1/NameLabel");
		p.Run("click " + ArenaMain + "/RightUI/Center/CheckBox1/AtackIcon1");
		p.Until(() => p.Show(Arena + "/MessageTip").Contains(foe));
		p.Run("click " + Arena + "/MessageTip/btn_OK");
		p.Until(() => p.Show(Tip).Contains("Equip a weapon before entering the arena"));
	}

	void OpenDungeons()
	{
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Room");
		p.Until(() => PlayerSession.Label(Room + "/RoomNameLabel") != null);
	}

	// O1: the dungeon list shows the dungeons of the table with the chosen one's cost and entries; entering,
	// confirmed, costs stamina and counts an entry (the list shows both when opened again)
	[Fact]
	public void O1_DungeonListAndSoloEntry()
	{
		p.EnterWorld();
		OpenDungeons();
		Assert.Equal("黄巾营寨", PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem000/nameLabel"));
		Assert.Equal("虎牢关", PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem001/nameLabel"));
		Assert.Equal("黄巾营寨", PlayerSession.Label(Room + "/RoomNameLabel"));
		Assert.Equal("10 stamina", PlayerSession.Label(Room + "/RoomInfo/CostLable"));
		Assert.Equal("100/60", PlayerSession.Label(Room + "/RoomInfo/Numlabel"));
		Assert.Equal("[1eff00]0/3[-]", PlayerSession.Label(Room + "/RoomInfo/EnterNumLable"));

		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show(Tip).Contains("Enter 黄巾营寨 for 10 stamina?"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => GameHost.Find(Room) == null);
		p.Run("wait 1");
		OpenDungeons();
		p.Until(() => PlayerSession.Label(Room + "/RoomInfo/Numlabel") == "90/60");
		Assert.Equal("[1eff00]1/3[-]", PlayerSession.Label(Room + "/RoomInfo/EnterNumLable"));
	}

	// O1: a dungeon above the player's level is refused with a tip and the list closes
	[Fact]
	public void O1_DungeonAboveLevelIsRefused()
	{
		p.EnterWorld();
		OpenDungeons();
		p.Run("click " + Room + "/RoomPanel/Grid/RoomItem001");
		Assert.Equal("虎牢关", PlayerSession.Label(Room + "/RoomNameLabel"));
		Assert.Equal("[ff0000]20 level[-]", PlayerSession.Label(Room + "/RoomInfo/EnterLvl"));
		p.Run("click " + Room + "/RoomInfo/Btn_EnterRoom");
		p.Until(() => p.Show("UIRoot").Contains("Your level is too low for this dungeon"));
		p.Until(() => GameHost.Find(Room) == null);
	}

	// N12: the ranking button asks for the fight-power list; the window lists the roles of the zone,
	// the player's own among them with its level, and says the player's place
	[Fact]
	public void N12_RankListShowsOwnRoleWithLevel()
	{
		const string Rank = Ui + "/Anchor(Center)/UIRank/RankNomal";
		p.EnterWorld();
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Rank");
		p.Until(() => PlayerSession.Label(Rank + "/RankList/Grid/rItem00/labName") != null);
		Assert.Equal("Level", PlayerSession.Label(Rank + "/Lvalue2"));
		string own = null;
		int place = 0;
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
		Assert.Equal("1", PlayerSession.Label(own + "/labValue2"));
		Assert.Equal("100", PlayerSession.Label(own + "/labValue1"));
		string mine = PlayerSession.Label(Rank + "/LMyRank");
		Assert.StartsWith("My rank: ", mine);
		if (place <= 20)	//the top 20, then the player's own row if below them
			Assert.Equal("My rank: " + place, mine);
	}
}
