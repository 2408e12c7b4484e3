/*
 * Plays the union and union war screens the way a player would: each test drives a PlayerSession
 * with click, input and wait commands on slash-separated UI paths, then polls labels and active
 * flags with Until. OpenTrade opens the union tab, CreateUnion founds a union from there, and
 * OtherRole, ReEnter and InviteAndAccept switch accounts by resetting the engine and signing in
 * again. The war helpers build in order: Gm, OpenWar, JoinWar, then WinWar. The server field
 * carries the zone across a test's sign-ins, and Dispose puts the server's clock back.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs of areas J (trade union) and K (union war, union boss), run the way a player runs them.
[Collection("engine")]
public class JobsJKTests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Hud = PlayerSession.Hud;
	/// <summary>
	/// Each path is the one above it plus a child name, so a renamed node in the menu changes every
	/// path below it; GameHost.Find receives them whole.
	/// </summary>
	const string Menu = Ui + "/Anchor(Center)/UIMainMenu";
	const string Trade = Menu + "/UI_TradeUnion";
	const string List = Trade + "/GoTrade";
	const string Manage = Trade + "/TradeManager";
	const string Detail = Manage + "/TradeMember/ManagerDetail";
	/// <summary>
	/// The shared confirmation box: tests wait for its btn_OK to exist and click it to confirm
	/// leaving, entering the region, summoning, accepting or appointing.
	/// </summary>
	const string Tip = "UIRoot/Camera/MessageTip(Clone)";

	/// <summary>
	/// xUnit makes a new instance of the class for each test, so every test starts with its own
	/// session, and Dispose closes it.
	/// </summary>
	readonly PlayerSession p = new PlayerSession();
	/// <summary>
	/// EnterWarZone sets this to WarServer; ReEnter and OtherRole read it, so a test that moved to
	/// the war zone keeps signing in there.
	/// </summary>
	string server = PlayerSession.Server;	//the zone the roles of a test play in

	public void Dispose()
	{
		GameServerFixture.Command("clock reset");	//a union war test that stopped half-way leaves the server's clock at the war
		// xUnit calls Dispose whether the test passed or failed, so the clock is reset even after
		// a failed assertion.
		p.Dispose();
	}

	static string Label(string path)
	{
		// Callers guard against a null result where a label may not exist yet (K2 uses ?? ""
		// before the regex).
		return PlayerSession.Label(path);
	}

	static bool Active(string path)
	{
		// A missing object gives false instead of throwing, so the check can sit inside an Until
		// poll; activeInHierarchy also makes an object under a hidden parent count as not shown.
		GameObject go = GameHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// the HUD's head opens the main menu
	void OpenTrade()
	{
		p.Run("click " + Hud);
		p.Until(() => Active(Menu));
		// Stops after the click: the tab shows the union list to a role without a union and the
		// management view to a member, so each caller waits for the view it expects.
		p.Run("click " + Menu + "/CheckButtons/Check_Trade");
	}

	// opens the union window, asks to found a union and founds it under the name
	void CreateUnion(string name)
	{
		OpenTrade();
		p.Until(() => Active(List));
		p.Run("click " + List + "/Btn_01");
		// The dialog counts as ready only when it shows the price FAMILY_CREATE_GOLD; typing
		// before then could go to a box not yet built.
		p.Until(() => Active(List + "/CreateTrade") && Label(List + "/CreateTrade/Label_Money") == SrvGate.FAMILY_CREATE_GOLD.ToString());
		p.Run("input " + List + "/CreateTrade/Input_TradeName " + name);
		p.Run("click " + List + "/CreateTrade/Btn_Create");
		// The management view naming the union is the sign that the server accepted the founding.
		p.Until(() => Active(Manage) && Label(Detail + "/Label_Name") == name);
	}

	// a union name of its own (the name box takes at most 24 bytes of the game's 4-byte encoding: 6 letters)
	string UnionName()
	{
		// Substring(1, 5) needs an account of at least six characters; for an account "a1b2c3d4"
		// it gives "U1b2c3".
		return "U" + p.Account.Substring(1, 5);
	}

	string MemberRow(string name)
	{
		// Rows are looked for under the member grid; a missing grid gives null, so the method can
		// be polled before the member tab is built.
		GameObject grid = GameHost.Find(Manage + "/TradeMember/MemberPanel/Grid");
		if (grid == null)
			return null;
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			Transform row = grid.transform.GetChild(i);
			// Inactive rows are pooled leftovers and are skipped, as are children whose names do
			// not start with "Member_"; the first row whose name label matches wins.
			if (row.gameObject.activeSelf && row.name.StartsWith("Member_") && Label(Manage + "/TradeMember/MemberPanel/Grid/" + row.name + "/Label_Name") == name)
				return Manage + "/TradeMember/MemberPanel/Grid/" + row.name;
		}
		return null;
	}

	// J2 and J4: a role without a union sees the union list, founds a union for its price (the HUD's gold
	// goes down by it), and then sees the union's overview with itself as the only member, whose devotion in
	// the member list follows his prayer
	[Fact]
	public void J2_J4_CreateUnionShowsItsOverview()
	{
		p.EnterWorld();
		string union = UnionName();
		OpenTrade();
		p.Until(() => Active(List));
		p.Run("click " + List + "/Btn_01");
		p.Until(() => Active(List + "/CreateTrade") && Label(List + "/CreateTrade/Label_Money") == SrvGate.FAMILY_CREATE_GOLD.ToString());
		p.Run("input " + List + "/CreateTrade/Input_TradeName " + union);
		p.Run("click " + List + "/CreateTrade/Btn_Create");
		p.Until(() => Active(Manage) && Label(Detail + "/Label_Name") == union);
		// The member list can fill after the overview, so the leader's own row is waited for
		// before its devotion is read.
		p.Until(() => MemberRow(p.Account) != null);
		Assert.False(Active(List));
		Assert.Equal("1", Label(Detail + "/Label_Lv"));
		Assert.Equal("1 / 15", Label(Detail + "/Label_Nums"));
		// The HUD gold of a new role is taken to start at 1000, so after founding it reads 1000
		// minus FAMILY_CREATE_GOLD; a price of 300 would leave "700".
		p.Until(() => Label(Hud + "/Label_gold") == (1000 - SrvGate.FAMILY_CREATE_GOLD).ToString());
		Assert.Equal("0", Label(MemberRow(p.Account) + "/Label_TradeDevote"));
		OpenPray();
		Pray("10 / 1000");
		// After the prayer, the window is closed and the member tab clicked again so the list is
		// asked anew and the row shows the prayer's 10 devotion.
		p.Run("click " + Manage + "/Btn_CloseActivityUI");
		p.Run("click " + Manage + "/BtnCheck_/Checkbox_Member");
		p.Until(() => MemberRow(p.Account) != null && Label(MemberRow(p.Account) + "/Label_TradeDevote") == "10");
	}

	// the first row of a grid whose label (under the row) reads the text
	static string RowWith(string grid, string label, string text)
	{
		GameObject g = GameHost.Find(grid);
		if (g == null)
			return null;
		for (int i = 0; i < g.transform.childCount; i++)
		{
			Transform row = g.transform.GetChild(i);
			// Unlike MemberRow there is no name prefix filter: any active child whose label under
			// it reads the text matches, and the first in child order is returned.
			if (row.gameObject.activeSelf && Label(grid + "/" + row.name + "/" + label) == text)
				return grid + "/" + row.name;
		}
		return null;
	}

	// signs in again with the account's role and enters the world
	void ReEnter(string account, string role)
	{
		// Reset drops the running client; the sign-in then uses the server field, so after
		// EnterWarZone the role comes back in the war zone, and the wait ends when the HUD shows
		// the role's name.
		EngineHost.Reset();
		p.SignInAndEnterServer(account, role, server);
		p.Run("click " + PlayerSession.LoginPanel + "/Btn_EnterGame");
		p.Until(() => Label(Hud + "/Label_Name") == role);
	}

	// J1, J3 and J5: another role browses the union list, views the union's details and applies; the leader,
	// back in the world, sees the applicant among the union's applications and accepts: the applicant is a member
	[Fact]
	public void J1_J3_J5_BrowseApplyAndAccept()
	{
		p.EnterWorld();
		string leader = p.Account, union = UnionName();
		CreateUnion(union);

		EngineHost.Reset();
		//names travel back in 32-byte fields of the 4-byte encoding: 8 letters
		string applicant = "b" + leader.Substring(1);
		// The applicant's account is the leader's with "b" appended, and its role the leader's
		// with the first letter replaced by "b": leader "a1234567" gives account "a1234567b" and
		// role "b1234567", the same length as the leader's name.
		p.SignInAndEnterServer(leader + "b");
		p.CreateRole(applicant);
		p.Until(() => Label(Hud + "/Label_Name") == applicant);
		OpenTrade();
		string grid = List + "/TradeListPanel/Grid";
		p.Until(() => RowWith(grid, "Label_Name", union) != null);
		// The row path is kept so the later wait can see the same row's label turn to "Applied"
		// once the application went through.
		string row = RowWith(grid, "Label_Name", union);
		Assert.Equal("Apply to join", Label(row + "/Label_bApply"));
		p.Run("click " + row);
		p.Until(() => Label(List + "/TradeDetail/Label_Name") == union);
		Assert.Equal(leader, Label(List + "/TradeDetail/Label_Boss"));
		Assert.Equal("1 / 15", Label(List + "/TradeDetail/Label_PNum"));
		p.Run("click " + List + "/TradeDetail/Btn_GoIn");
		p.Until(() => Label(row + "/Label_bApply") == "Applied");

		// The leader signs in again so the union window is built afresh and its audit tab holds
		// the new application.
		ReEnter(leader, leader);
		OpenTrade();
		p.Until(() => Active(Manage) && Label(Detail + "/Label_Name") == union);
		p.Run("click " + Manage + "/BtnCheck_/Checkbox_Audit");
		string audit = Manage + "/TradeAudit/AuditPanel/Grid";
		p.Until(() => RowWith(audit, "Label_Name", applicant) != null);
		p.Run("click " + RowWith(audit, "Label_Name", applicant) + "/Btn_OK");
		// The accepted row leaves the audit grid; only after that is the member tab clicked, so
		// the member list is asked after the acceptance.
		p.Until(() => RowWith(audit, "Label_Name", applicant) == null);
		p.Run("click " + Manage + "/BtnCheck_/Checkbox_Member");
		p.Until(() => MemberRow(applicant) != null);
		Assert.Equal("Member", Label(MemberRow(applicant) + "/Label_Job"));
		Assert.Equal("Leader", Label(MemberRow(leader) + "/Label_Job"));
		// The count reads members over the cap: two members of 15.
		Assert.Equal("2 / 15", Label(Detail + "/Label_Nums"));
	}

	// J7: the leader writes the union's notice; the overview shows it
	[Fact]
	public void J7_LeaderEditsTheNotice()
	{
		p.EnterWorld();
		CreateUnion(UnionName());
		// For the leader, this button opens the notice editor.
		p.Run("click " + Detail + "/Btn_Option");
		p.Until(() => Active(Manage + "/UINotice"));
		p.Run("input " + Manage + "/UINotice/Input_Notice Welcome");
		p.Run("click " + Manage + "/UINotice/Btn_MakeSure");
		p.Until(() => Label(Detail + "/Label_Notice") == "Welcome");
		Assert.False(Active(Manage + "/UINotice"));
	}

	// J11: the leader leaves (dissolves) the union after confirming; the window goes back to the union list
	[Fact]
	public void J11_LeaderDissolvesTheUnion()
	{
		p.EnterWorld();
		string union = UnionName();
		CreateUnion(union);
		// For the leader, this button on the member page leaves the union, which dissolves it; the
		// confirmation box asks first.
		p.Run("click " + Manage + "/TradeMember/Btn_1");
		p.Until(() => GameHost.Find(Tip + "/btn_OK") != null);
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => Active(List) && !Active(Manage));
		// The one-second wait lets the union list refresh before the assertion that the union is
		// no longer in it.
		p.Run("wait 1");
		Assert.Null(RowWith(List + "/TradeListPanel/Grid", "Label_Name", union));
		// The client's own union record goes back to id 0 once the union is gone.
		Assert.Equal(0u, UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID);
	}

	// J6: the union's log holds the contributions (not the founding): after the free prayer the leader's own
	// record and the prayer, each with the time since it (two hours later of the server's clock: "2 h ago")
	[Fact]
	public void J6_UnionLogListsTheContributions()
	{
		p.EnterWorld();
		CreateUnion(UnionName());
		string grid = Manage + "/MemberLog/LogPanel/Grid";
		// Each call clicks the member tab and then the log tab so the log is asked again, waits
		// for a row by the leader, then counts active rows whose time label ends with the suffix;
		// with "" every active row counts.
		Func<string, int> rows = time =>	//the log asked again: its rows at that time
		{
			p.Run("click " + Manage + "/BtnCheck_/Checkbox_Member");
			p.Run("click " + Manage + "/BtnCheck_/Checkbox_Log");
			p.Until(() => RowWith(grid, "Label_Name", p.Account) != null);
			int n = 0;
			GameObject g = GameHost.Find(grid);
			for (int i = 0; i < g.transform.childCount; i++)
				if (g.transform.GetChild(i).gameObject.activeSelf && Label(grid + "/" + g.transform.GetChild(i).name + "/Label_Time").EndsWith(time))
					n++;
			return n;
		};
		OpenPray();
		Pray("10 / 1000");
		p.Run("click " + Manage + "/Btn_CloseActivityUI");
		Assert.Equal(2, rows(""));
		// Straight after the prayer both rows read some seconds ago.
		Assert.Equal(2, rows(" s ago"));
		Assert.NotNull(RowWith(grid, "Label_SomeThing", "Donated 10 and got 10 credit"));
		// Two hours on the server's clock, the same two rows read "2 h ago" once the log is asked
		// again.
		GameServerFixture.Command("clock 7200");
		Assert.Equal(2, rows("2 h ago"));
	}

	// makes a role of a new account (no union) and goes back to the role of the first account; gives the new role's name
	string OtherRole()
	{
		// Runs before the union exists in J8 and K4, so the new role has no union; the role name
		// comes from the leader's account as in J1.
		string leader = p.Account, other = "b" + leader.Substring(1);
		EngineHost.Reset();
		// A null role name signs in without choosing a role, so CreateRole makes one.
		p.SignInAndEnterServer(leader + "b", null, server);
		p.CreateRole(other);
		p.Until(() => Label(Hud + "/Label_Name") == other);
		// The session ends on the leader's role again, ready for CreateUnion.
		ReEnter(leader, leader);
		return other;
	}

	// the leader opens the invite list, which shows the role, and invites it by name; the role, back in the world, accepts the invitation
	void InviteAndAccept(string other, string union)
	{
		p.Run("click " + Manage + "/BtnCheck_/Checkbox_Member");
		p.Run("click " + Manage + "/TradeMember/Btn_2");
		string grid = Manage + "/tradeInvite/Panel/Grid";
		// The invite list must show the role before its name is typed, which shows the server
		// knows the role as one without a union.
		p.Until(() => RowWith(grid, "Label_Name", other) != null);
		p.Run("input " + Manage + "/tradeInvite/Input_Name " + other);
		p.Run("click " + Manage + "/tradeInvite/Btn_Invite");
		// The one-second wait lets the invitation reach the server before the client is reset for
		// the other account.
		p.Run("wait 1");
		ReEnter(p.Account + "b", other);
		string badge = Ui + "/Anchor(Bottom)/TableBottom/btn_tradeInvite";
		// The badge must show with exactly one pending invitation in the client's list, so the
		// click opens that one.
		p.Until(() => Active(badge) && UnitySingleton<DataManager>.Instance.waitInviteInfos.Count == 1);
		p.Run("click " + badge);
		p.Until(() => Active(Tip));
		p.Run("click " + Tip + "/btn_OK");
		// Ends signed in as the invited role; callers that need the leader sign in again with
		// ReEnter.
		p.Until(() => UnitySingleton<DataManager>.Instance.MyTradeInfo.familyName == union);
	}

	// J8 and J9: the leader invites a role without a union from the invite list; the role answers yes and is a member
	[Fact]
	public void J8_J9_InviteAndAcceptTheInvitation()
	{
		p.EnterWorld();
		string union = UnionName(), other = OtherRole();
		CreateUnion(union);
		InviteAndAccept(other, union);
		OpenTrade();
		// Still signed in as the invited role, the member list shows both it and the leader.
		p.Until(() => Active(Manage) && MemberRow(other) != null && MemberRow(p.Account) != null);
		Assert.Equal("2 / 15", Label(Detail + "/Label_Nums"));
	}

	// J10: the leader appoints a member deputy from the member panel, then takes the member out of the union
	[Fact]
	public void J10_LeaderAppointsAndKicksAMember()
	{
		p.EnterWorld();
		string leader = p.Account, union = UnionName(), other = OtherRole();
		CreateUnion(union);
		InviteAndAccept(other, union);
		ReEnter(leader, leader);
		OpenTrade();
		p.Until(() => Active(Manage) && MemberRow(other) != null);
		p.Run("click " + MemberRow(other));
		string info = Manage + "/MemberInfo";
		p.Until(() => Active(info) && Label(info + "/Label_Name") == other);
		// Waits on the member row itself, so the new job is read from the refreshed member list,
		// not only from the info window.
		p.Run("click " + info + "/BossShow/BossBtn/Btn_ChangeJob");
		p.Until(() => Label(MemberRow(other) + "/Label_Job") == "Deputy");
		// Taking the member out removes its row and brings the count back to "1 / 15".
		p.Run("click " + info + "/BossShow/BossBtn/Btn_TakeOut");
		p.Until(() => MemberRow(other) == null);
		Assert.Equal("1 / 15", Label(Detail + "/Label_Nums"));
	}

	// J14: the union's blessing window shows the blessing of the union's level; paging shows the next level's
	[Fact]
	public void J14_UnionBlessingLevels()
	{
		p.EnterWorld();
		CreateUnion(UnionName());
		p.Run("click " + Detail + "/Btn_BuffInfo");
		string bless = Ui + "/Anchor(Center)/UITradeBless";
		// Level 1 is the new union's own level; Label_BlessState shows only for the level the
		// union has reached.
		p.Until(() => Active(bless) && Label(bless + "/BlessInfo/Label_BlessLv_") == "1");
		Assert.Equal("+50\n+10", Label(bless + "/BlessInfo/Label_Pro/Label_ProNum"));
		Assert.True(Active(bless + "/BlessInfo/Label_BlessState"));
		p.Run("click " + bless + "/Btn_Page_Right");
		// Read straight after the page click, with no wait: the page shows level 2's larger
		// blessing and no state label.
		Assert.Equal("2", Label(bless + "/BlessInfo/Label_BlessLv_"));
		Assert.Equal("+100\n+20", Label(bless + "/BlessInfo/Label_Pro/Label_ProNum"));
		Assert.False(Active(bless + "/BlessInfo/Label_BlessState"));
		p.Run("click " + bless + "/Btn_BuffClose");
		p.Until(() => !Active(bless));
	}

	const string PrayWin = Manage + "/UIPray";

	// the union's activities list the union region and the prayer, whose window opens
	void OpenPray()
	{
		// "Checkbox_Acive" is the activities tab; the prayer row is waited for, and the region row
		// must be listed beside it.
		p.Run("click " + Manage + "/BtnCheck_/Checkbox_Acive");
		string grid = Manage + "/TradeActive/ActivePanel/Grid";
		p.Until(() => RowWith(grid, "Label_ActivityName", "Pray to the union god") != null);
		Assert.NotNull(RowWith(grid, "Label_ActivityName", "Union region"));
		p.Run("click " + RowWith(grid, "Label_ActivityName", "Pray to the union god"));
		p.Until(() => Active(PrayWin));
	}

	// the day's free prayer made in the prayer window: none is left, the union's prestige reads exp
	void Pray(string exp)
	{
		// Passes 60 as the wait's limit, since the free prayer can take longer to show, notably
		// after the clock moved a day on.
		p.Until(() => Label(PrayWin + "/Btn_Nomal/Label_NormalTip") == "1 free prayer today", 60);
		p.Run("click " + PrayWin + "/Btn_Nomal");
		// Both the tip and the prestige must change, so the wait ends only after the server
		// granted the prayer.
		p.Until(() => Label(PrayWin + "/Btn_Nomal/Label_NormalTip") == "No prayers left today" && Label(PrayWin + "/Label_TradeExp") == exp);
	}

	// J12 and J13: the union's activities list the union region and the prayer; the leader opens the prayer and
	// makes the day's free prayer: the union gains prestige and no free prayer is left; a second one is refused.
	// On the next day of the server's clock the free prayer is back while online; made, it stays made after signing in again
	[Fact]
	public void J12_J13_UnionActivitiesAndPrayer()
	{
		p.EnterWorld();
		CreateUnion(UnionName());
		OpenPray();
		Assert.Equal("0 / 1000", Label(PrayWin + "/Label_TradeExp"));
		Pray("10 / 1000");
		// A second click with no prayer left is refused: after a second's wait the prestige still
		// reads 10.
		p.Run("click " + PrayWin + "/Btn_Nomal");
		p.Run("wait 1");
		Assert.Equal("10 / 1000", Label(PrayWin + "/Label_TradeExp"));
		// 86400 seconds is one day; Pray waits for the free prayer to come back while online, and
		// a second prayer brings 10 + 10 = 20.
		GameServerFixture.Command("clock 86400");
		Pray("20 / 1000");
		// After signing in again, the prestige of 20 holds and the day's prayer still reads as
		// used.
		ReEnter(p.Account, p.Account);
		OpenTrade();
		p.Until(() => Active(Manage));
		OpenPray();
		p.Until(() => Label(PrayWin + "/Label_TradeExp") == "20 / 1000");
		Assert.Equal("No prayers left today", Label(PrayWin + "/Btn_Nomal/Label_NormalTip"));
	}

	// J12 and K5: the leader enters the union region from the union's activities after confirming; there the
	// union boss window is up, and the leader summons the first boss after confirming: it is marked summoned
	[Fact]
	public void J12_K5_EnterTheUnionRegionAndSummonTheBoss()
	{
		p.EnterWorld();
		CreateUnion(UnionName());
		p.Run("click " + Manage + "/BtnCheck_/Checkbox_Acive");
		string grid = Manage + "/TradeActive/ActivePanel/Grid";
		p.Until(() => RowWith(grid, "Label_ActivityName", "Union region") != null);
		p.Run("click " + RowWith(grid, "Label_ActivityName", "Union region"));
		p.Until(() => Active(Tip + "/btn_OK"));
		p.Run("click " + Tip + "/btn_OK");
		string boss = Ui + "/Anchor(TopRight)/UICallMonster";
		// Both the map id and the boss window are waited for, so the assertions below read the
		// window of the union region.
		p.Until(() => UnitySingleton<SceneManager>.Instance.CurMapID == SrvGate.FAMILY_REGION_MAP && Active(boss));
		// killLable1 hidden means the first boss is not summoned yet; after the confirmation it
		// shows, while killLable2 stays hidden.
		Assert.False(Active(boss + "/Frame/killLable1"));
		p.Run("click " + boss + "/Frame/Btn_Monster1");
		p.Until(() => Active(Tip + "/btn_OK"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => Active(boss + "/Frame/killLable1"));
		Assert.False(Active(boss + "/Frame/killLable2"));
	}

	// K1: the activity calendar lists the union war; joining it opens the union war window,
	// which shows the city without a king (no war has been fought)
	[Fact]
	public void K1_UnionWarOverviewFromCalendar()
	{
		p.EnterWorld();
		string cal = Ui + "/Anchor(Center)/UINewActive", war = Ui + "/Anchor(Center)/UITradeWar(Clone)";
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Active1");
		p.Until(() => RowWith(cal + "/TwoPanel/Grid", "NameLabel", "Union war") != null);
		p.Run("click " + RowWith(cal + "/TwoPanel/Grid", "NameLabel", "Union war"));
		p.Run("click " + cal + "/JoinActiveCheck");
		// NoInfo shown and Info hidden under UISanto is the city without a king, and the winner
		// label is empty.
		p.Until(() => Active(war) && Active(war + "/CityJobs/UISanto/NoInfo"));
		Assert.False(Active(war + "/CityJobs/UISanto/Info"));
		Assert.Equal("", Label(war + "/CityInfo/Label_winName"));
	}

	// the union wars of these tests are fought in a zone of their own (K1 sees a city without a king)
	const string WarServer = "2区 长安";
	/// <summary>
	/// WarInfo is the panel on the war map: Label6 names the union holding the city and Label7 the
	/// war's remaining time.
	/// </summary>
	const string War = Ui + "/Anchor(Center)/UITradeWar(Clone)";
	const string WarInfo = Ui + "/Anchor(Left)/UITradeWarInfo/Frame";
	const string Chat = PlayerSession.Chat;

	// a new account with a new warrior in the world of the war zone
	void EnterWarZone()
	{
		// The field is set first, so every later sign-in of the test, through ReEnter or
		// OtherRole, lands in the war zone.
		server = WarServer;
		p.SignInAndEnterServer(p.Account, null, server);
		// The new role takes the account's name, which is why WinWar and K3 compare the king's
		// name with p.Account.
		p.CreateRole(p.Account);
		p.Until(() => Label(Hud + "/Label_Name") == p.Account);
	}

	// a GM line in the chat (I5's console); waits for its result in the chat (none: for the war's end, back from the war map)
	void Gm(string line, string reply)
	{
		// With a reply, the wait ends when the last chat line ends with it; with null it ends when
		// the player is no longer in the war scene.
		p.Gm(line, () => reply == null ? !InWar : PlayerSession.LastChatLine().EndsWith(reply));
	}

	// the activity calendar's union war row opens the union war window
	void OpenWar()
	{
		string cal = Ui + "/Anchor(Center)/UINewActive";
		//back from the war map the HUD's button list slides in first and takes no click until it is in
		for (int i = 0; i < 10 && RowWith(cal + "/TwoPanel/Grid", "NameLabel", "Union war") == null; i++)
		{
			p.Run("click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Active1");
			p.Host.WaitUntil(() => RowWith(cal + "/TwoPanel/Grid", "NameLabel", "Union war") != null, 2);
		}
		// After the retries this wait fails the test if the row never came; each retry waited only
		// up to 2 for it.
		p.Until(() => RowWith(cal + "/TwoPanel/Grid", "NameLabel", "Union war") != null);
		p.Run("click " + RowWith(cal + "/TwoPanel/Grid", "NameLabel", "Union war"));
		p.Run("click " + cal + "/JoinActiveCheck");
		p.Until(() => Active(War));
	}

	static bool InWar
	{
		// The war counts as joined only while the current scene is of the union war type.
		get { return UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR; }
	}

	// the server's clock is set to the union war; the union's member joins it from the war window and holds the city
	void JoinWar(string union)
	{
		// "tradewar" sets the server's clock to the war and the chat answers "union war open".
		Gm("tradewar", "union war open");
		OpenWar();
		// The join button's background turns to "Btn_02" when it is lit; clicking before that does
		// not join.
		p.Until(() => GameHost.Find(War + "/Btn/Btn_JoinWar/bg").GetComponent<UISlicedSprite>().spriteName == "Btn_02");
		p.Run("click " + War + "/Btn/Btn_JoinWar");
		// The wait ends in the war scene with the role's union named as holding the city.
		p.Until(() => InWar && Label(WarInfo + "/Label6") == union);
	}

	// the union fights the war alone; at its end its leader is the city's king
	void WinWar(string union)
	{
		JoinWar(union);
		// "tradewar end" waits for the player to leave the war map; alone in the war, the union
		// keeps the city.
		Gm("tradewar end", null);
		p.Until(() => !InWar);
		OpenWar();
		// The king named in the window is the leader, whose role carries the account's name.
		p.Until(() => Label(War + "/CityJobs/UISanto/Info/Lab_Name") == p.Account);
	}

	// K2: at the war's time (the weekly time of the activity table) the join button of the war window is lit;
	// a union member joins: the war map shows the union holding the city and the war's remaining time; when the
	// war ends the player is back on the map it came from and the war window names the union's leader king
	[Fact]
	public void K2_JoinTheUnionWar()
	{
		EnterWarZone();
		string union = UnionName();
		CreateUnion(union);
		// The map before the war is kept, to check the player is brought back to it.
		uint map = UnitySingleton<SceneManager>.Instance.CurMapID;
		JoinWar(union);
		Assert.Equal((uint)SrvGate.TRADEWAR_MAP, UnitySingleton<SceneManager>.Instance.CurMapID);
		//the war's remaining time: at most its 30 minutes (the GM opens the next war at its start, or joins the weekly one already on)
		p.Until(() => System.Text.RegularExpressions.Regex.IsMatch(Label(WarInfo + "/Label7") ?? "", "^([0-2][0-9]|30):[0-5][0-9]$"));
		Gm("tradewar end", null);
		p.Until(() => !InWar && UnitySingleton<SceneManager>.Instance.CurMapID == map);
		OpenWar();
		p.Until(() => Label(War + "/CityJobs/UISanto/Info/Lab_Name") == p.Account);
		// The winner label names the union, with one war won.
		Assert.Equal(union, Label(War + "/CityInfo/Label_winName"));
		Assert.Equal("1", Label(War + "/CityInfo/Label_winNum"));
	}

	// K2 refused: a role without a union is told to join one first, and stays where it is
	[Fact]
	public void K2_WithoutAUnionTheWarIsRefused()
	{
		EnterWarZone();
		Gm("tradewar", "union war open");
		OpenWar();
		p.Until(() => GameHost.Find(War + "/Btn/Btn_JoinWar/bg").GetComponent<UISlicedSprite>().spriteName == "Btn_02");
		p.Run("click " + War + "/Btn/Btn_JoinWar");
		// The refusal is a normal tip, and the player never enters the war scene.
		p.Until(() => Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "Join a union before the union war");
		Assert.False(InWar);
	}

	// K3: the king collects the war reward (the war window's reward goods) once, and may not worship himself;
	// another role worships the king once a day and gets silver for it
	[Fact]
	public void K3_CollectTheRewardAndWorshipTheKing()
	{
		EnterWarZone();
		string king = p.Account, union = UnionName();
		CreateUnion(union);
		WinWar(union);
		// The same player object is polled for its goods, so the counts are read as the reward
		// arrives.
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.Run("click " + War + "/Btn/Btn_GetReward");
		p.Until(() => me.GetGoodsNumbers("gem_ruby_1") == 1 && me.GetGoodsNumbers("gem_sapphire_1") == 1);
		// A second collection is refused with a tip, and the ruby count stays at 1.
		p.Run("click " + War + "/Btn/Btn_GetReward");
		p.Until(() => Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "You have collected the war reward");
		Assert.Equal(1, me.GetGoodsNumbers("gem_ruby_1"));
		// The king's own worship is refused with a tip.
		p.Run("click " + War + "/Btn/Btn_Worship");
		p.Until(() => Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "The king cannot worship himself");

		EngineHost.Reset();
		// The worshipper is a new account, the king's with "b" appended, whose role has no union.
		p.SignInAndEnterServer(king + "b", null, server);
		p.CreateRole("b" + king.Substring(1));
		p.Until(() => Label(Hud + "/Label_Name") == "b" + king.Substring(1));
		OpenWar();
		// The window must name the king with no worship counted before the click.
		p.Until(() => Label(War + "/CityJobs/UISanto/Info/Lab_Name") == king && Label(War + "/CityJobs/UISanto/Info/Lab_Num") == "Worshipped: 0");
		p.Run("click " + War + "/Btn/Btn_Worship");
		p.Until(() => Label(War + "/CityJobs/UISanto/Info/Lab_Num") == "Worshipped: 1");
		// The worshipper's money becomes 1000 plus WORSHIP_MONEY, 1000 being what this test takes
		// a new role to hold.
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney == 1000 + SrvGate.WORSHIP_MONEY);
		//the window takes one worship click a second
		for (int i = 0; i < 5 && Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") != "You have worshipped the king today"; i++)
		{
			p.Run("click " + War + "/Btn/Btn_Worship");
			p.Host.WaitUntil(() => Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "You have worshipped the king today", 2);
		}
		p.Until(() => Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "You have worshipped the king today");
		// The refused clicks leave the count at 1.
		Assert.Equal("Worshipped: 1", Label(War + "/CityJobs/UISanto/Info/Lab_Num"));
	}

	// K4: the king taps a vacant officer seat, sees his union's members and appoints one after confirming: the seat names him
	[Fact]
	public void K4_KingAppointsACityOfficer()
	{
		EnterWarZone();
		// OtherRole runs before the union exists so the other role has none; InviteAndAccept ends
		// on that role, so the leader signs in again before the war, as the king must be the
		// leader.
		string leader = p.Account, union = UnionName(), other = OtherRole();
		CreateUnion(union);
		InviteAndAccept(other, union);
		ReEnter(leader, leader);
		WinWar(union);
		// The second officer seat is vacant before the appointment.
		Assert.True(Active(War + "/CityJobs/UISecondSanto/NoInfo"));
		p.Run("click " + War + "/CityJobs/UISecondSanto");
		string grid = War + "/UITradeList/Panel/Grid";
		p.Until(() => RowWith(grid, "Lab_Name", other) != null);
		// The king's own row is in the list, marked with the King job, and the other role reads
		// Member.
		Assert.NotNull(RowWith(grid, "Lab_Job", "King"));
		Assert.Equal("Member", Label(RowWith(grid, "Lab_Name", other) + "/Lab_Job"));
		// Btn_2 on the member's row appoints him; the confirmation box asks first.
		p.Run("click " + RowWith(grid, "Lab_Name", other) + "/Btn_2");
		p.Until(() => Active(Tip + "/btn_OK"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => Label(War + "/CityJobs/UISecondSanto/Info/Lab_Name") == other && Active(War + "/CityJobs/UISecondSanto/Info"));
		// Once the seat names the member, the list window is closed.
		Assert.False(Active(War + "/UITradeList"));
	}
}
