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

	const string GetMoney = Ui + "/Anchor(Center)/UIGetMoney";

	// O17: the golden touch shows the day's uses, its gem cost and the gold of the player's level;
	// used (the first is free) it pays the gold and counts a use, the next costs gems the player lacks
	[Fact]
	public void O17_GoldenTouch()
	{
		p.EnterWorld();
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_GetMoney");
		p.Until(() => PlayerSession.Label(GetMoney + "/Frame2/Lable3_") == "3");
		Assert.Equal("0", PlayerSession.Label(GetMoney + "/Frame2/Lable_gold"));
		Assert.Equal("2000", PlayerSession.Label(GetMoney + "/Frame2/Lable_money"));
		p.Run("click " + GetMoney + "/Frame2/Btn_Use");
		p.Until(() => p.Show("UIRoot/Camera/CheckTips(Clone)").Contains("gems on a golden touch"));
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		p.Until(() => PlayerSession.Label(GetMoney + "/Frame2/Lable3_") == "2");
		Assert.Equal("3K", PlayerSession.Label(PlayerSession.Hud + "/Label_gold"));
		Assert.Equal("10", PlayerSession.Label(GetMoney + "/Frame2/Lable_gold"));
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
		p.Until(() => PlayerSession.Label(GetMoney + "/Frame1/Lable3_") == "2");
		p.Run("click " + GetMoney + "/Frame1/Btn_Enter");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == 2702u);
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
		p.Until(() => p.Show(Tip).Contains("Buy stamina for 10 gems? (VIP 0: 4 purchases left)"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal("100/60", PlayerSession.Label(Room + "/RoomInfo/Numlabel"));
	}

	// N4: the arena's rules show the daily reward of the player's rank band (a new player is ranked 11-50)
	[Fact]
	public void N4_ArenaRulesShowRankReward()
	{
		OpenArena();
		p.Run("click " + ArenaMain + "/Btn_Help");
		p.Until(() => PlayerSession.Label(ArenaMain + "/RightUI/Reward/Label_ReardName") == "Daily reward for ranks 11-50");
		Assert.Equal("5000", PlayerSession.Label(ArenaMain + "/RightUI/Reward/Label_Gold"));
		Assert.Equal("50", PlayerSession.Label(ArenaMain + "/RightUI/Reward/Label_Pristige"));
	}

	// N3: more arena attempts can only be bought once the day's are used up
	[Fact]
	public void N3_BuyAttemptsWhileSomeLeftIsRefused()
	{
		OpenArena();
		p.Run("click " + ArenaMain + "/RightUI/Below/AddBtn");
		p.Until(() => p.Show("UIRoot").Contains("You still have challenges left today"));
		Assert.Equal("5/5", PlayerSession.Label(ArenaMain + "/RightUI/Below/NumLabel"));
	}

	// O2: team entry, confirmed, joins the dungeon's matching queue: the match window shows the dungeon
	// and the players found; cancelling leaves the queue
	[Fact]
	public void O2_TeamMatchingAndCancel()
	{
		const string Match = Ui + "/Anchor(Center)/MessageMatchInfo";
		p.EnterWorld();
		OpenDungeons();
		p.Run("click " + Room + "/RoomInfo/Btn_TeamEnterRoom");
		p.Until(() => p.Show(Tip).Contains("黄巾营寨"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelRoom") == "黄巾营寨");
		Assert.Equal("1 / 4", PlayerSession.Label(Match + "/LabelFunction/LabelNum"));
		Assert.Equal(2, UnitySingleton<DataManager>.Instance.matchState);
		p.Run("click " + Match + "/btn_Cancel");
		p.Until(() => UnitySingleton<DataManager>.Instance.matchState == 0);
		Assert.DoesNotContain("MessageMatchInfo", p.Show(Ui + "/Anchor(Center)"));
	}

	const string Calendar = Ui + "/Anchor(Center)/UINewActive";

	// opens the activity calendar and joins the activity of that name
	void JoinActivity(string name)
	{
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Active1");
		string row = null;
		p.Until(() =>
		{
			for (int i = 0; i < 10 && row == null; i++)
				if (PlayerSession.Label(Calendar + "/TwoPanel/Grid/Spr_Active" + i.ToString("00") + "/NameLabel") == name)
					row = Calendar + "/TwoPanel/Grid/Spr_Active" + i.ToString("00");
			return row != null;
		});
		p.Run("click " + row);
		p.Run("click " + Calendar + "/JoinActiveCheck");
	}

	// N10: the activity calendar lists the camp battlefield (open all day); joining it opens the battlefield
	// list, and entering the war queues the player: the match window counts the players of the 5-against-5
	[Fact]
	public void N10_CampBattlefieldFromCalendar()
	{
		const string Match = Ui + "/Anchor(Center)/MessageMatchInfo";
		p.EnterWorld();
		JoinActivity("阵营战场");
		p.Until(() => PlayerSession.Label(Room + "/RoomPanel/Grid/RoomItem000/nameLabel") == "阵营战场");
		p.Run("click " + Room + "/CampWar/Btn_EnterWar");
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelRoom") == "阵营战场");
		Assert.Equal("1/10", PlayerSession.Label(Match + "/LabelFunction/LabelNum"));
		p.Run("click " + Match + "/btn_Cancel");
		p.Until(() => UnitySingleton<DataManager>.Instance.matchState == 0);
	}

	// N6: the duel temple, joined from the activity calendar, shows the player and the day's challenges;
	// starting the match counts down while the server looks for opponents, and pressing again cancels it
	[Fact]
	public void N6_DuelTempleMatchingAndCancel()
	{
		const string Duel = Ui + "/Anchor(Center)/UI_DuelTemple";
		p.EnterWorld();
		JoinActivity("决斗圣殿");
		p.Until(() => PlayerSession.Label(Duel + "/Label_Name") == p.Account);
		Assert.Equal("15 challenges left today", PlayerSession.Label(Duel + "/Label_FightNum"));
		Assert.Equal("Start matching", PlayerSession.Label(Duel + "/Btn_StartMate/Label"));
		p.Run("click " + Duel + "/Btn_StartMate");
		p.Until(() => ("" + PlayerSession.Label(Duel + "/Btn_StartMate/Label")).StartsWith("Matching("));
		p.Run("click " + Duel + "/Btn_StartMate");
		p.Until(() => PlayerSession.Label(Duel + "/Btn_StartMate/Label") == "Start matching");
	}

	// N4: the arena's ladder button shows the arena ranking: the ladder's first place on top, and the
	// player's own place as the arena gave it
	[Fact]
	public void N4_ArenaLadder()
	{
		const string Rank = Ui + "/Anchor(Center)/UIRank/RankNomal";
		OpenArena();
		string rank = PlayerSession.Label(ArenaMain + "/LeftUI/PlayerInfo/RankingLabel").Substring("Current rank: ".Length);
		p.Run("click " + ArenaMain + "/Btn");
		p.Until(() => PlayerSession.Label(Rank + "/RankList/Grid/rItem00/labName") == "张文远");
		Assert.Equal("My rank: " + rank, PlayerSession.Label(Rank + "/LMyRank"));
	}

	// N8: the duel temple's ranking button shows the weekly duel ranking; a player without duels is not ranked
	[Fact]
	public void N8_DuelRanking()
	{
		const string Temple = Ui + "/Anchor(Center)/UIRank/UITempleRank";
		p.EnterWorld();
		JoinActivity("决斗圣殿");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UI_DuelTemple/Label_Name") == p.Account);
		p.Run("click " + Ui + "/Anchor(Center)/UI_DuelTemple/Btn_Rank");
		p.Until(() => PlayerSession.Label(Temple + "/Lable_myrank") == "Not ranked");
		Assert.DoesNotContain("RankNomal", p.Show(Ui + "/Anchor(Center)/UIRank"));
	}

	// O10: the world boss, joined from the activity calendar, takes the player to the boss's battlefield:
	// the HUD turns to the fight (no quest track) and the player is among the fighters
	[Fact]
	public void O10_WorldBossEntry()
	{
		p.EnterWorld();
		JoinActivity("世界BOSS");
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == (uint)SrvGate.WORLD_BOSS_MAP);
		p.Until(() => UnitySingleton<DataManager>.Instance.leaderwarjoinplayers.ContainsValue(p.Account));
		Assert.Equal(SCENETYPE.ROOM_USAGE_LEADERWAR, UnitySingleton<SceneManager>.Instance.CurSceneType);
	}

	// O14: the envoy escort, joined from the activity calendar, shows the day's escorts left; choosing shows
	// the envoy on offer, and starting it counts an escort and shows the player's own escort under way
	[Fact]
	public void O14_EnvoyEscortStart()
	{
		const string Express = Ui + "/Anchor(Center)/UIExpress";
		p.EnterWorld();
		JoinActivity("护送使者");
		p.Until(() => PlayerSession.Label(Express + "/LNum") == "3");
		Assert.Equal("5", PlayerSession.Label(Express + "/LRobNum"));
		p.Run("click " + Express + "/Choose");
		p.Until(() => PlayerSession.Label(Express + "/UIChoose/LName") == "[ff8000]Envoy: [-]信使");
		Assert.Equal("10", PlayerSession.Label(Express + "/UIChoose/LTime").Substring(0, 2));
		p.Run("click " + Express + "/UIChoose/Start");
		p.Until(() => PlayerSession.Label(Express + "/LNum") == "2");
		p.Until(() => GameHost.Find(Express + "/AddSpeed") != null);
		Assert.Null(GameHost.Find(Express + "/Choose"));
	}

	// O15: finishing an escort at once asks for its gem price; confirmed without the gems it is refused
	// and the escort goes on
	[Fact]
	public void O15_FinishEscortWithoutGemsIsRefused()
	{
		const string Express = Ui + "/Anchor(Center)/UIExpress";
		p.EnterWorld();
		JoinActivity("护送使者");
		p.Until(() => PlayerSession.Label(Express + "/LNum") == "3");
		p.Run("click " + Express + "/Choose");
		p.Until(() => PlayerSession.Label(Express + "/UIChoose/LName") == "[ff8000]Envoy: [-]信使");
		p.Run("click " + Express + "/UIChoose/Start");
		p.Until(() => GameHost.Find(Express + "/Finish") != null);
		p.Run("click " + Express + "/Finish");
		p.Until(() => p.Show(Tip).Contains("Finish the escort now for 20 gems?"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.NotNull(GameHost.Find(Express + "/Finish"));
	}

	// O6: the nightmare tab lists the nightmare dungeons; entering one above the player's power is refused
	[Fact]
	public void O6_NightmareDungeonAbovePowerIsRefused()
	{
		p.EnterWorld();
		OpenDungeons();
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
		UnitySingleton<NetManager>.Instance.SendTouchNPC(SrvGate.CONVOY_NPC);	//the tap on the convoy master
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[ffffff]粮车");
		Assert.Equal("2 free refreshes left", PlayerSession.Label(Convoy + "/Detail/cost/Lable_freeCost"));
		Assert.Equal("0/3", PlayerSession.Label(Convoy + "/Detail/Lable_ProtectNum"));
		p.Run("click " + Convoy + "/Btn_Refresh");
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[1eff00]布车");
		Assert.Equal("1 free refreshes left", PlayerSession.Label(Convoy + "/Detail/cost/Lable_freeCost"));
		p.Run("click " + Convoy + "/Btn_startProtect");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_BiaoCheID == 2);
		Assert.Equal(1, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("yunbiaocishu"));
		Assert.Null(GameHost.Find(Convoy));
	}

	// N9: the temple treasury draws with a temple token: the prize drawn goes into the bag and the token is
	// used up; a second draw without a token is refused (the wheel shows no prize)
	[Fact]
	public void N9_TempleTreasuryDraw()
	{
		const string Chat = Ui + "/Anchor(Center)/UI_ChatMenu", Treasury = Ui + "/Anchor(Center)/UITempleTreasury(Clone)";
		p.EnterWorld();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Run("click " + Ui + "/Anchor(Bottom)/Chat/Btn_Chat");
		p.Until(() => GameHost.Find(Chat + "/Input") != null && GameHost.Find(Chat + "/Input").activeInHierarchy);
		p.Run("input " + Chat + "/Input //give 圣殿令牌 1");
		p.Run("click " + Chat + "/Btn_SendMess");
		p.Until(() => me.GetSameGoodsNum("圣殿令牌") == 1);
		p.Run("click " + Chat + "/Btn_Close");
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Draw");
		p.Until(() => PlayerSession.Label(Treasury + "/Label_Result") == "");
		int[] had = new int[4];
		for (int i = 1; i <= 3; i++)
			had[i] = me.GetSameGoodsNum(UnitySingleton<DataManager>.Instance.GetTempleReward(i).Name);
		p.Run("click " + Treasury + "/Btn_Draw");
		p.Until(() => (PlayerSession.Label(Treasury + "/Label_Result") ?? "") != "");
		int id = int.Parse(PlayerSession.Label(Treasury + "/Label_Result"));
		TempleReward prize = UnitySingleton<DataManager>.Instance.GetTempleReward(id);
		p.Until(() => me.GetSameGoodsNum(prize.Name) == had[id] + prize.Count && me.GetSameGoodsNum("圣殿令牌") == 0);
		p.Run("click " + Treasury + "/Btn_Draw");
		p.Until(() => PlayerSession.Label(Treasury + "/Label_Result") == "-1");
	}

	// O8: the cemetery keeper opens the gods cemetery with the day's runs; starting the adventure uses a run
	// and the floor panel shows the first floor; the keeper then counts the run used
	[Fact]
	public void O8_GodsCemeteryEntry()
	{
		const string Gods = Ui + "/Anchor(Center)/UIGodsCemtery", Floor = Ui + "/Anchor(Left)/UIGodsCemteryMessage/LabelFunction/Label_Lvl";
		p.EnterWorld();
		UnitySingleton<NetManager>.Instance.SendTouchNPC(SrvGate.GODS_NPC);	//the tap on the cemetery keeper
		p.Until(() => PlayerSession.Label(Gods + "/LabelFunction/LabelNum") == "[1eff00]3/3[-]");
		Assert.Equal("Floor 0", PlayerSession.Label(Gods + "/LabelFunction/LabelSchedule"));
		p.Run("click " + Gods + "/Button_Enter");
		p.Until(() => PlayerSession.Label(Floor) == "Floor 1");
		UnitySingleton<NetManager>.Instance.SendTouchNPC(SrvGate.GODS_NPC);
		p.Until(() => PlayerSession.Label(Gods + "/LabelFunction/LabelNum") == "[1eff00]2/3[-]");
	}

	// O20: on the world boss's battlefield the server's countdown shows at the top how long the boss war
	// has left (at most its half hour), and it counts down
	[Fact]
	public void O20_WorldBossCountdown()
	{
		const string Count = Ui + "/Anchor(Top)/UI_CountDownTop";
		p.EnterWorld();
		JoinActivity("世界BOSS");
		p.Until(() => GameHost.Find(Count) != null && GameHost.Find(Count).activeSelf
			&& ("" + PlayerSession.Label(Count)).StartsWith("World boss ends in "));
		string first = PlayerSession.Label(Count);
		Assert.True(string.CompareOrdinal(first.Substring("World boss ends in ".Length), "00:30:00") <= 0, first);
		p.Until(() => PlayerSession.Label(Count) != first);
	}

	// O13: once the day's free refreshes are used, a refresh costs gems; without them it is refused
	[Fact]
	public void O13_ConvoyRefreshWithoutGemsIsRefused()
	{
		const string Convoy = Ui + "/Anchor(Center)/UI_ProjectGoods(Clone)";
		p.EnterWorld();
		UnitySingleton<NetManager>.Instance.SendTouchNPC(SrvGate.CONVOY_NPC);
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[ffffff]粮车");
		p.Run("click " + Convoy + "/Btn_Refresh");
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[1eff00]布车");
		p.Run("click " + Convoy + "/Btn_Refresh");
		p.Until(() => PlayerSession.Label(Convoy + "/Detail/Lable_ProName") == "[0070dd]铁车");
		p.Run("click " + Convoy + "/Btn_Refresh");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal("[0070dd]铁车", PlayerSession.Label(Convoy + "/Detail/Lable_ProName"));
	}
}
