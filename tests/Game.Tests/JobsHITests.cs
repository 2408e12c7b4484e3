using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of areas H (quests & NPCs) and I (chat, friends, mail, team), run from the world the way a player runs them.
[Collection("engine")]
public class JobsHITests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Talk = Ui + "/Anchor(Left)/UI_07TaskNPC";
	const string Menu = Ui + "/Anchor(Center)/UIMainMenu";
	const string Log = Menu + "/UI_08TaskLog";
	const string Chat = PlayerSession.Chat;
	const string Social = Menu + "/UI_04Social";
	const string Friends = Social + "/UIFrend";
	const string Mail = Ui + "/Anchor(Center)/UIEmail";
	const string Track = PlayerSession.Track;

	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		PublisherSdk.FacebookFriends = null;
		GameServerFixture.Command("clock reset");	//H7 moves the server's clock to the next day
		p.Dispose();
	}

	static bool Active(string path)
	{
		GameObject go = GameHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// the head portrait opens the main menu: its prefab wires the click to the HUD root (UIMainController),
	// past the UITopLeft window it sits in
	void OpenMainMenu()
	{
		ClickHud(PlayerSession.Hud);
	}

	void ClickHud(string path)
	{
		p.Run("click " + path);
	}

	// the tracker's row of the elder's quest ("group_quest") walks the player to him, whose talk opens on arrival; picks the
	// first option and accepts or hands in the quest it leads to
	void TalkAnd(string quest, string button)
	{
		p.GoTrack(quest);
		p.Until(() => Active(Talk + "/First/Select_0"));
		p.Run("click " + Talk + "/First/Select_0");
		p.Until(() => Active(Talk + "/Second/" + button));
		p.Run("click " + Talk + "/Second/" + button);
	}

	// the first quest accepted from the elder and handed in: its row leaves the tracker
	void HandInMeetTheElder()
	{
		TalkAnd("1_1", "Btn_Accept");
		p.Until(() => Active(Track + "/QuestTrackItem_00_1_1_0"));
		TalkAnd("1_1", "Btn_Submit");
		p.Until(() => !Active(Track + "/QuestTrackItem_00_1_1_0"));
	}

	// H1 and H2: talking to the NPC lists its quest; the detail page accepts it, and the quest is in the
	// player's list; talking again, the quest can be handed in, and the next quest of the chain is offered
	[Fact]
	public void H1_H2_TalkToNpcAcceptAndHandInQuest()
	{
		p.EnterWorld();
		int money = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney;
		p.GoTrack("1_1");
		p.Until(() => Active(Talk + "/First/Select_0"));
		Assert.Equal("Elder Wang", PlayerSession.Label(Talk + "/Label_NpcName"));
		Assert.Equal("Meet the Elder", PlayerSession.Label(Talk + "/First/Select_0/Label"));
		Assert.False(Active(Talk + "/First/Select_1"));

		p.Run("click " + Talk + "/First/Select_0");
		p.Until(() => Active(Talk + "/Second/Btn_Accept"));
		Assert.Equal("Talk to the village elder", PlayerSession.Label(Talk + "/Second/Label_QuestDesc"));
		Assert.False(Active(Talk + "/Second/Btn_Submit"));

		p.Run("click " + Talk + "/Second/Btn_Accept");
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(1, 1) != null);
				p.Until(() => Active(Track + "/QuestTrackItem_00_1_1_0"));

		p.GoTrack("1_1");
		p.Until(() => Active(Talk + "/First/Select_0"));
		p.Run("click " + Talk + "/First/Select_0");
		p.Until(() => Active(Talk + "/Second/Btn_Submit"));
		Assert.False(Active(Talk + "/Second/Btn_Accept"));
		p.Run("click " + Talk + "/Second/Btn_Submit");
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(1, 1) == null);
		Assert.Equal(1, UnitySingleton<QuestManager>.Instance.GetQuestLog(1, 1).nAlreadyDoneTimes);
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney == money + 100);	// the reward
		p.Until(() => !Active(Track + "/QuestTrackItem_00_1_1_0"));

		p.GoTrack("1_2");
		p.Until(() => Active(Talk + "/First/Select_0") && PlayerSession.Label(Talk + "/First/Select_0/Label") == "Clear the Fields");
		p.Run("click " + Talk + "/First/Select_0");
		p.Until(() => Active(Talk + "/Second/Btn_Accept"));
		p.Run("click " + Talk + "/Second/Btn_Accept");
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(2, 1) != null);

		// signed in again, the server's quests show: the accepted one is held and tracked, the handed-in one is not offered
		p.EnterAgain();
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(2, 1) != null && Active(Track + "/QuestTrackItem_00_1_2_0"));
		Assert.Equal(1, UnitySingleton<QuestManager>.Instance.GetQuestLog(1, 1).nAlreadyDoneTimes);
		Assert.False(Active(Track + "/QuestTrackItem_00_1_1_0"));
	}

	// H3 and H5: the quest log lists the quest in progress with its state; giving it up removes it
	[Fact]
	public void H3_H5_QuestLogAndGiveUp()
	{
		p.EnterWorld();
		HandInMeetTheElder();
		TalkAnd("1_2", "Btn_Accept");
		p.Until(() => Active(Track + "/QuestTrackItem_00_1_2_0"));
		p.Run("wait 2");	// the rest of the accept's answers arrive before the player opens the log

		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("click " + Menu + "/CheckButtons/Check_Task");
		string item = Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestListItem_1_2";
		p.Until(() => Active(item));
		Assert.Equal("Clear the Fields(Accepted)", PlayerSession.Label(item + "/Label_DescState"));
		Assert.Equal("Bandit(0 / 5 )", PlayerSession.Label(Log + "/QuestDetail/QuestTarget/Label_Target"));
		// its rewards, 200 EXP and 300 gold, each in a slot with its icon and number (goods 33016 and 33000)
		string[] shown = { "Icon_0033", "200", "Icon_0032", "300" };
		for (int i = 0; i < 2; i++)
		{
			string slot = Log + "/QuestDetail/QuestReward/Item_good" + (i + 1);
			Assert.True(Active(slot + "/spr_Icon"), slot);
			Assert.Equal(shown[2 * i], GameHost.Find(slot + "/spr_Icon").GetComponent<UISlicedSprite>().spriteName);
			Assert.Equal(shown[2 * i + 1], PlayerSession.Label(slot + "/Label_Num"));
		}

		p.Run("click " + Log + "/QuestDetail/Btn_GiveUp");
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(2, 1) == null);

		// given up, the elder offers it again
		p.GoTrack("1_2");
		p.Until(() => Active(Talk + "/First/Select_0"));
		Assert.Equal("Clear the Fields", PlayerSession.Label(Talk + "/First/Select_0/Label"));
		p.Run("click " + Talk + "/First/Select_0");
		p.Until(() => Active(Talk + "/Second/Btn_Accept"));
	}

	// H4: the quest log's "go" on a quest the elder offers closes the menu and walks the player to the elder (the
	// village chief); arrived, his talk opens
	[Fact]
	public void H4_GoToQuestNpc()
	{
		p.EnterWorld();
		p.Until(() => GameHost.Find("DynamicObject/M_101002") != null);	// the map is up
		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("click " + Menu + "/CheckButtons/Check_Task");
		p.Until(() => Active(Log + "/QuestList/Chose/Check_Accept"));
		p.Run("click " + Log + "/QuestList/Chose/Check_NoAccept");
		p.Until(() => Active(Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestReciveListItem_1_1"));
		p.Run("click " + Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestReciveListItem_1_1");
		p.Until(() => PlayerSession.Label(Log + "/QuestDetail/QuestDesc/Label_Desc") == "Talk to the village elder");	// its details came
		p.Run("click " + Log + "/QuestDetail/Btn_Go");
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		Assert.True(me.bAutoMove);
		p.Until(() => Active(Talk + "/First/Select_0"));
		Assert.Equal("Meet the Elder", PlayerSession.Label(Talk + "/First/Select_0/Label"));
		Assert.True(Vector3.Distance(me.transform.position, new Vector3(5, me.transform.position.y, 25)) < 3);
		Assert.False(Active(Menu));

		// "go" on a quest in progress walks to its target, the bandits (18, 14)
		HandInMeetTheElder();
		TalkAnd("1_2", "Btn_Accept");
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(2, 1) != null);
		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("click " + Menu + "/CheckButtons/Check_Task");
		p.Until(() => Active(Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestListItem_1_2"));
		p.Run("click " + Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestListItem_1_2");
		p.Until(() => PlayerSession.Label(Log + "/QuestDetail/QuestTarget/Label_Target") == "Bandit(0 / 5 )");
		p.Run("click " + Log + "/QuestDetail/Btn_Go");
		p.Until(() => Vector3.Distance(me.transform.position, new Vector3(18, me.transform.position.y, 14)) < 3);
		Assert.False(Active(Menu));
	}

	// a window's opening and closing animations (UIWindow.WaitShow 0.21 s, WaitHide 0.20 s): whichever of Show and
	// Hide came last holds once both are done, however close together the two came
	[Fact]
	public void H4_WindowKeepsTheLastOfShowAndHide()
	{
		p.EnterWorld();
		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("wait 0.5");
		UIWindow menu = GameHost.Find(Menu).GetComponent<UIWindow>();
		Action settle = () =>
		{
			for (int i = 0; i < 300; i++)
				EngineHost.Frame(0.001f);
		};
		menu.Hide();
		menu.Show();	//shown again before its closing ended
		settle();
		Assert.True(Active(Menu));
		menu.Hide();
		settle();
		menu.Show();
		menu.Hide();	//hidden again before its opening ended
		settle();
		Assert.False(Active(Menu));
	}

	// I1: the world channel shown in the "all" tab, a message sent on it comes back from the server into the chat list
	[Fact]
	public void I1_ChatOnWorldChannel()
	{
		p.EnterWorld();
		ClickHud(Ui + "/Anchor(Bottom)/Chat/Btn_Chat");
		p.Until(() => Active(Chat + "/Input"));
		p.Run("click " + Chat + "/Btn_Choose");
		p.Until(() => Active(Chat + "/ChooseList"));
		p.Run("check " + Chat + "/ChooseList/CH_World");
		p.Run("click " + Chat + "/ChooseList/ChooseOK");
		p.Run("input " + Chat + "/Input hello world");
		p.Run("click " + Chat + "/Btn_SendMess");
		string said = "[FF7D00][World][-] " + p.Account + ": [FF7D00]hello world[-]";
		p.Until(() => PlayerSession.LastChatLine() == said);
		Assert.Equal(said, PlayerSession.Label(Ui + "/Anchor(Bottom)/Chat/Tabel/Chat1/Data"));
		Assert.Equal("", GameHost.Find(Chat + "/Input").GetComponent<UIInput>().text);
	}

	// I11: the Facebook friends who play the game (the SDK's friends list, by account) are listed with
	// their role and server
	[Fact]
	public void I11_FacebookFriendsList()
	{
		uint accid, id;
		string other = PlayerSession.OtherRole(out accid, out id);
		PublisherSdk.FacebookFriends = "{\"app_friends_info\":[{\"user_id\":\"fb7\",\"account_id\":\"" + accid + "\",\"nickname\":\"Bob\"}]}";
		p.EnterWorld();
		p.Until(() => UnitySingleton<DataManager>.Instance.GetFriendsFacebook(accid) != null);
		OpenSocial("Btn_FaceBookFriend");
		p.Until(() => PlayerSession.Label(Social + "/UIKFrend/FrendPanel/Grid/Frend_Item00/NameLbabel") == other + "\n(Bob)");
		Assert.Equal("[1eff00]" + PlayerSession.Server + "[-]", PlayerSession.Label(Social + "/UIKFrend/FrendPanel/Grid/Frend_Item00/ServerLabel"));
		Assert.Equal("1 min ago", PlayerSession.Label(Social + "/UIKFrend/FrendPanel/Grid/Frend_Item00/OutTime"));	// its role left just before
		Assert.False(Active(Social + "/UIKFrend/FrendPanel/Grid/Frend_Item01"));
	}

	// I6: the friend list: a player added by name appears in the list with level and the count
	[Fact]
	public void I6_I9_AddFriendByNameThenBlacklist()
	{
		string other;
		using (PlayerSession q = new PlayerSession())
			other = q.EnterWorld().Account;
		p.EnterWorld();
		Gm("addgem 10", "gems 10");
		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("click " + Menu + "/CheckButtons/Check_Social");
		p.Until(() => Active(Social));
		p.Run("click " + Social + "/CheckBox_Social/Btn_Friend");
		p.Until(() => Active(Friends + "/NameInput"));
		p.Run("input " + Friends + "/NameInput " + other);
		p.Run("click " + Friends + "/Btn_Add");
		p.Until(() => Active("UIRoot/Camera/MessageTip(Clone)/btn_OK"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => PlayerSession.Label(Friends + "/FrendPanel/Grid/Frend_Item00/NameLbabel") == other);
		Assert.Equal("LV.1", PlayerSession.Label(Friends + "/FrendPanel/Grid/Frend_Item00/LevelLbabel"));
		Assert.Equal("1/50", PlayerSession.Label(Friends + "/NumLabel"));

		// I6 and I7: the friend signing in on a player of his own shows online (his map), and Btn_Help takes the player to
		// him; signed in again, the player sees him online, then offline when he quits
		string state = Friends + "/FrendPanel/Grid/Frend_Item00/StateLbabel";
		Assert.Equal("Offline", PlayerSession.Label(state));
		p.SecondPlayer(other);
		p.Until(() => PlayerSession.Label(state) == "Peach Garden Village");
		p.Run("click " + Friends + "/FrendPanel/Grid/Frend_Item00");
		p.Until(() => Active(Friends + "/BtnList"));
		p.Run("click " + Friends + "/BtnList/Btn_Help");
		p.Until(() => Active("UIRoot/Camera/CheckTips(Clone)/SpritLabel"));
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 0);
		p.EnterAgain();
		OpenSocial("Btn_Friend");
		p.Until(() => PlayerSession.Label(state) == "Peach Garden Village");
		p.Second.StandardInput.WriteLine("quit");
		p.Until(() => PlayerSession.Label(state) == "Offline");

		// I6 and I9: the friend's menu moves them to the blacklist (after the confirm): gone from the friends, listed there
		p.Run("click " + Friends + "/FrendPanel/Grid/Frend_Item00");
		p.Until(() => Active(Friends + "/BtnList"));
		p.Run("click " + Friends + "/BtnList/Btn_Black");
		p.Until(() => Active("UIRoot/Camera/MessageTip(Clone)/btn_OK"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => PlayerSession.Label(Friends + "/NumLabel") == "0/50");
		p.Run("click " + Social + "/CheckBox_Social/Btn_BlackList");
		p.Until(() => PlayerSession.Label(Social + "/UIBlack/BlackPanel/Grid/Frend_Item00/NameLbabel") == other);
		// the lists are kept for the role: signed in again, the blacklist shows the other role still
		p.EnterAgain();
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Social");
		p.Until(() => Active(Social));
		p.Run("click " + Social + "/CheckBox_Social/Btn_BlackList");
		p.Until(() => PlayerSession.Label(Social + "/UIBlack/BlackPanel/Grid/Frend_Item00/NameLbabel") == other);
	}

	// I13 and I12: a mail written to a role (here the player's own) is sent; it arrives in the inbox, and
	// opening it shows sender, title and text; deleted, it is gone
	[Fact]
	public void I12_I13_WriteSendAndReadMail()
	{
		string me = "m" + Guid.NewGuid().ToString("N").Substring(0, 5);
		p.SignInAndEnterServer(p.Account);
		p.CreateRole(me);
		p.Until(() => PlayerSession.Label(PlayerSession.Hud + "/Label_Name") == me);

		GameHost.Find(Ui + "/Anchor(TopRight)").transform.Find("Btn_Email");
		p.Run("click " + Ui + "/Anchor(TopRight)/Btn_Email");
		p.Until(() => Active(Mail + "/ReadCheck"));
		p.Run("click " + Mail + "/WriteCheck");
		p.Until(() => Active(Mail + "/WriteEmail/NameInput"));
		p.Run("input " + Mail + "/WriteEmail/NameInput " + me);
		p.Run("input " + Mail + "/WriteEmail/TitelInput Hello");
		p.Run("input " + Mail + "/WriteEmail/DescInput See you at dawn");
		p.Run("click " + Mail + "/WriteEmail/Btn_Send");
		p.Until(() => GameHost.Find(Mail + "/WriteEmail/TitelInput").GetComponent<UIInput>().text == "");

		p.Run("click " + Mail + "/ReadCheck");
		p.Until(() => PlayerSession.Label(Mail + "/ReadEmailInfo/ReadInfo/DescLabel") == "See you at dawn");
		Assert.Equal("Hello", PlayerSession.Label(Mail + "/ReadEmailInfo/ReadInfo/TitelLable"));
		Assert.Equal("From: " + me, PlayerSession.Label(Mail + "/ReadEmailInfo/ReadInfo/NameLable"));
		Assert.Equal("Hello", PlayerSession.Label(Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00/DescLabel"));
		Assert.Equal("Mails: 1", PlayerSession.Label(Mail + "/ReadEmailInfo/NumLabel"));
		// the mail is kept for the role: signed in again, the inbox lists it
		p.EnterAgain(me);
		p.Run("click " + Ui + "/Anchor(TopRight)/Btn_Email");
		p.Until(() => PlayerSession.Label(Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00/DescLabel") == "Hello");
		p.Run("click " + Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00");
		p.Until(() => PlayerSession.Label(Mail + "/ReadEmailInfo/ReadInfo/DescLabel") == "See you at dawn");

		// I12: deleting the open mail (after the confirm) empties the inbox
		p.Run("click " + Mail + "/ReadEmailInfo/ReadInfo/Btn_DeleteOne");
		p.Run("click " + Mail + "/Tips/Btn_OK");
		p.Until(() => PlayerSession.Label(Mail + "/ReadEmailInfo/NumLabel") == "Mails: 0");
		Assert.False(Active(Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00"));

		// I12: a system mail with goods (a GM line) shows them when read; Btn_Get puts them in the bag (the HUD's potions)
		// and off the mail; with the bag full it is refused and the goods stay, also after signing in again
		const string Goods = Mail + "/ReadEmailInfo/ReadInfo/Btn_Goods";
		Gm("mail hp_potion_small 2", "mailed 2");
		p.Run("click " + Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00");
		p.Until(() => PlayerSession.Label(Goods + "/NumLable") == "2");
		p.Run("click " + Mail + "/ReadEmailInfo/ReadInfo/Btn_Get");
		p.Until(() => !Active(Goods) && PlayerSession.Label(Ui + "/Anchor(BottomRight)/Btn_Drug1/Lable_Num") == "7");
		Gm("give sword_novice 50", "given 44");
		Gm("mail gift_lv1 1", "mailed 1");
		p.Run("click " + Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00");
		p.Until(() => Active(Goods));
		p.Run("click " + Mail + "/ReadEmailInfo/ReadInfo/Btn_Get");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Top)/UINormalTip/Label_Tip") == "Your bag is full");
		p.EnterAgain(me);
		p.Run("click " + Ui + "/Anchor(TopRight)/Btn_Email");
		p.Until(() => Active(Goods) && Active(Mail + "/ReadEmailInfo/EmailPanel/Grid/EmailItem00/sp"));
	}

	// H3 and H6: the NPC quest list (asked on entering the map) fills the "can accept" tab of the quest log;
	// a quest there shows its details from the server
	[Fact]
	public void H3_H6_AvailableQuestsAndTheirDetail()
	{
		p.EnterWorld();
		p.Until(() => UnitySingleton<QuestManager>.Instance.npcList.ContainsKey(SrvGate.NPC_ELDER_NAME));
		Assert.Equal(QuestManager.NPC_QUEST_ACCEPT, UnitySingleton<QuestManager>.Instance.GetNPCQuestShow(SrvGate.NPC_ELDER_NAME));
		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("click " + Menu + "/CheckButtons/Check_Task");
		p.Until(() => Active(Log + "/QuestList/Chose/Check_Accept"));
		p.Run("click " + Log + "/QuestList/Chose/Check_NoAccept");
		string item = Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestReciveListItem_1_1";
		p.Until(() => Active(item));
		Assert.Equal("Meet the Elder[ff0000](Not accepted)[-]", PlayerSession.Label(item + "/Label_DescState"));
		Assert.False(Active(Log + "/QuestList/Panel_Task/Table/Quest1/Tabel/QuestReciveListItem_1_2"));
		p.Run("click " + item);
		p.Until(() => PlayerSession.Label(Log + "/QuestDetail/QuestDesc/Label_Desc") == "Talk to the village elder");
	}

	// I5: a "//" line in the chat runs a GM script on the server: the money changes, the result comes back in the chat
	[Fact]
	public void I5_GmCommandThroughChat()
	{
		p.EnterWorld();
		int money = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney;
		p.Gm("addmoney 500");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney == money + 500);
		p.Until(() => PlayerSession.LastChatLine().EndsWith("[System][-] money " + (money + 500)));
	}

	const string Bottom = Ui + "/Anchor(Bottom)/TableBottom";
	const string Tip = "UIRoot/Camera/MessageTip(Clone)";

	// a GM line in the chat: the server acts as another role of the zone ("as NAME ACTION")
	void Gm(string line, string reply = null)
	{
		p.Gm(line, () => PlayerSession.LastChatLine().Contains(reply ?? line.Split(' ')[1] + " " + line.Split(' ')[2]));
	}

	// I4: another player's team matching is announced in the chat with a join link; the link, confirmed,
	// joins that team's matching (the match window counts both); cancelling leaves it
	[Fact]
	public void I4_ChatLinkJoinsTeamMatching()
	{
		const string Match = Ui + "/Anchor(Center)/MessageMatchInfo";
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("as " + other + " room 1001", other + " room");
		ClickHud(Ui + "/Anchor(Bottom)/Chat/Btn_Chat");
		string row = p.ChatRow(other + " is matching a team for 黄巾营寨, join in!");
		Assert.Equal("[Join]", PlayerSession.Label(row + "/Btn_Link/lable1"));
		p.Run("click " + row + "/Btn_Link");
		p.Until(() => p.Show(Tip).Contains("黄巾营寨"));
		p.Run("click " + Tip + "/btn_OK");
		p.Until(() => PlayerSession.Label(Match + "/LabelFunction/LabelNum") == "2 / 4");
		Assert.Equal("黄巾营寨", PlayerSession.Label(Match + "/LabelFunction/LabelRoom"));
		p.Run("click " + Match + "/btn_Cancel");
		p.Until(() => UnitySingleton<DataManager>.Instance.matchState == 0);
	}

	// H7: the activity calendar's bounty tasks open the bounty board; the first bounty's detail shows its
	// target and rewards; accepting it marks it in progress, counts one of the day's nine and offers to finish it now;
	// the bandit felled counts and it is handed in for the gold its detail shows; the second is finished now for its
	// gems (refused without them); the felled bandit stands again for a second kill, which hands in the third; a
	// refresh takes one of the day's five free ones; the next day the board is fresh
	[Fact]
	public void H7_AcceptDailyBounty()
	{
		const string Board = Ui + "/Anchor(Center)/UIDailyTasks/QuestPanel";
		const string Msg = "UIRoot/Camera/MessageTip(Clone)";
		p.EnterWithSword();
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		p.JoinActivity("Bounty tasks");
		p.Until(() => PlayerSession.Label(Board + "/Desclabel") == "Bandits slain(0 / 1 )");
		Assert.Equal("100", PlayerSession.Label(Board + "/Explabel"));
		Assert.Equal("200", PlayerSession.Label(Board + "/Goldlabel"));
		Assert.Equal("9", PlayerSession.Label(Board + "/Numlabel"));
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Board + "/BtnItem0/Label") == "(In progress)");
		Assert.Equal("8", PlayerSession.Label(Board + "/Numlabel"));
		Assert.Equal("Finish now", PlayerSession.Label(Board + "/Btn_Quest/label"));

		p.Run("click " + Ui + "/Anchor(Center)/UIDailyTasks/Btn_Close");
		p.Until(() => GameHost.Find("DynamicObject/M_101002") != null);	// the bandit stands in the world
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		p.Until(() => GameHost.Find("DynamicObject/M_101002") == null, 60);
		p.JoinActivity("Bounty tasks");
		p.Until(() => PlayerSession.Label(Board + "/Btn_Quest/label") == "Claim");
		int money = me.pMoney;
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Board + "/BtnItem0/Label") == "(Complete)" && me.pMoney == money + 200);

		p.Run("click " + Board + "/BtnItem1");
		p.Until(() => PlayerSession.Label(Board + "/Goldlabel") == "400");
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Board + "/Btn_Quest/label") == "Finish now");
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Msg + "/SpritLabel") == "Not enough gems");
		p.Run("click " + Msg + "/btn_Cancel");
		p.Run("click " + Ui + "/Anchor(Center)/UIDailyTasks/Btn_Close");
		p.Gm("addgem 15", () => me.pGem == 15);
		p.JoinActivity("Bounty tasks");
		p.Until(() => PlayerSession.Label(Board + "/Btn_Quest/label") == "Finish now" && PlayerSession.Label(Board + "/Goldlabel") == "400");
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Msg + "/SpritLabel") == "Finish it now for 10 gems?");
		p.Run("click " + Msg + "/btn_OK");
		p.Until(() => PlayerSession.Label(Board + "/BtnItem1/Label") == "(Complete)" && me.pGem == 5 && me.pMoney == money + 600);
		// the felled bandit stands again a while later (the server's clock): the third bounty is handed in by a second kill
		p.Run("click " + Board + "/BtnItem2");
		p.Until(() => PlayerSession.Label(Board + "/Goldlabel") == "600");
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Board + "/BtnItem2/Label") == "(In progress)");
		p.Run("click " + Ui + "/Anchor(Center)/UIDailyTasks/Btn_Close");
		GameServerFixture.Command("clock 60");
		p.Until(() => GameHost.Find("DynamicObject/M_101002") != null);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		p.Until(() => GameHost.Find("DynamicObject/M_101002") == null, 60);
		p.JoinActivity("Bounty tasks");
		p.Until(() => PlayerSession.Label(Board + "/Btn_Quest/label") == "Claim");
		p.Run("click " + Board + "/Btn_Quest");
		p.Until(() => PlayerSession.Label(Board + "/BtnItem2/Label") == "(Complete)" && me.pMoney == money + 1200);

		p.Run("click " + Board + "/Btn_UpData");
		p.Until(() => PlayerSession.Label(Board + "/UpNumlabel") == "4(VIP0: +0)");
		GameServerFixture.Command("clock 86400");
		p.Until(() => PlayerSession.Label(Board + "/Numlabel") == "9" && PlayerSession.Label(Board + "/BtnItem1/Label") == "");
		Assert.Equal("5(VIP0: +0)", PlayerSession.Label(Board + "/UpNumlabel"));
		p.EnterAgain();
		p.JoinActivity("Bounty tasks");
		p.Until(() => PlayerSession.Label(Board + "/Desclabel") == "Bandits slain(0 / 1 )");
		Assert.Equal("9", PlayerSession.Label(Board + "/Numlabel"));
		Assert.Equal("", PlayerSession.Label(Board + "/BtnItem0/Label"));
	}

	void ClickOk(string button, string text)
	{
		p.Until(() => Active(button));
		p.Run("click " + button);
		p.Until(() => Active(Tip + "/btn_OK"));
		Assert.Equal(text, PlayerSession.Label(Tip + "/SpritLabel"));
		p.Run("click " + Tip + "/btn_OK");
	}

	void OpenSocial(string tab)
	{
		OpenMainMenu();
		p.Until(() => Active(Menu));
		p.Run("click " + Menu + "/CheckButtons/Check_Social");
		p.Until(() => Active(Social));
		p.Run("click " + Social + "/CheckBox_Social/" + tab);
	}

	// I2: a private chat to a role named in the private-name field opens the private channel to that role; its name
	// has six letters, the most a name holds (24 bytes of the client's UTF-32): one of seven is refused at creation
	[Fact]
	public void I2_PrivateChatToNamedPlayer()
	{
		string other = PlayerSession.OtherRole();
		p.SignInAndEnterServer(p.Account);
		p.CreateRole(other + "x");
		p.Until(() => p.Show("UIRoot").Contains("The role name contains forbidden words"));
		p.CreateRole(p.Account);
		p.Until(() => PlayerSession.Label(PlayerSession.Hud + "/Label_Name") == p.Account);
		ClickHud(Ui + "/Anchor(Bottom)/Chat/Btn_Chat");
		p.Until(() => Active(Chat + "/Input"));
		p.Run("click " + Chat + "/C_Private");
		p.Until(() => Active(Chat + "/ChatPrivate/InputPrivate"));
		p.Run("input " + Chat + "/ChatPrivate/InputPrivate " + other);
		p.Run("click " + Chat + "/ChatPrivate/BtnOk");
		p.Until(() => (PlayerSession.Label(Chat + "/Label_privateName") ?? "").Contains(other));
		Assert.Equal("[FF00FF]Private[-]", PlayerSession.Label(Chat + "/Channel/Label"));
	}

	// I8: another role adds the player as a friend: the badge at the bottom asks to add back; accepted, they are a friend
	[Fact]
	public void I8_SomeoneAddedYouAddBack()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("as " + other + " addfriend");
		ClickOk(Bottom + "/btn_FrendInvite", other + " added you as a friend. Add them back?");
		OpenSocial("Btn_Friend");
		p.Until(() => PlayerSession.Label(Friends + "/FrendPanel/Grid/Frend_Item00/NameLbabel") == other);
	}

	// I10: killed by another role: the badge at the bottom offers to mark them an enemy; they are in the enemy list;
	// revenge (teleport to them) is refused without gems
	[Fact]
	public void I10_KilledByMarkEnemy()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("as " + other + " kill");
		ClickOk(Bottom + "/btn_FoeAdd", other + " killed you. Mark them as an enemy?");
		OpenSocial("Btn_Foe");
		p.Until(() => PlayerSession.Label(Social + "/UIFoe/FoePanel/Grid/Frend_Item00/NameLbabel") == other);

		// revenge: teleporting to the enemy costs gems, which a new role lacks
		p.Run("click " + Social + "/UIFoe/FoePanel/Grid/Frend_Item00");
		p.Until(() => Active(Social + "/UIFoe/BtnList"));
		p.Run("click " + Social + "/UIFoe/BtnList/Btn_Avenge");
		p.Until(() => Active("UIRoot/Camera/CheckTips(Clone)/SpritLabel"));
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
	}

	// I15 and I14: invited by another role, the player accepts from the bottom badge; the team tab lists the
	// inviter as leader; leaving the team empties it
	[Fact]
	public void I15_I14_AcceptTeamInviteThenLeave()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("as " + other + " invite");
		ClickOk(Bottom + "/btn_TeamInvite", other + " invites you to join the team");
		OpenSocial("Btn_Team");
		string team = Social + "/UITeam";
		p.Until(() => Active(team + "/ItemTeam1") && PlayerSession.Label(team + "/ItemTeam1/Label_Name") == other);
		Assert.True(Active(team + "/ItemTeam1/spr_Leader"));
		p.Run("click " + team + "/Btn_OutTeam");
		p.Until(() => !Active(team + "/ItemTeam1"));
	}

	// I16 and I14: another role asks to join; the player approves and leads the team, then puts them out of it
	[Fact]
	public void I16_I14_ApproveJoinRequestThenKick()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("as " + other + " join");
		ClickOk(Bottom + "/btn_TeamRequest", other + " asks to join your team. Agree?");
		OpenSocial("Btn_Team");
		string team = Social + "/UITeam";
		p.Until(() => Active(team + "/ItemTeam1") && PlayerSession.Label(team + "/ItemTeam1/Label_Name") == other);
		Assert.False(Active(team + "/ItemTeam1/spr_Leader"));
		p.Run("click " + team + "/ItemTeam1");
		p.Run("click " + team + "/Btn_TakeOutTeam");
		p.Until(() => !Active(team + "/ItemTeam1"));
	}

	// I14 from the quest tracker: the leader picks the member in its team tab and hands them the lead; they stay in
	[Fact]
	public void I14_QuestTrackerHandsTheLead()
	{
		uint accid, id;
		string other = PlayerSession.OtherRole(out accid, out id);
		p.EnterWorld();
		Gm("as " + other + " join");
		ClickOk(Bottom + "/btn_TeamRequest", other + " asks to join your team. Agree?");
		string track = Ui + "/Anchor(Left)/UITaskAndTeam";
		p.Run("click " + track + "/UIS/btn_Check/Btn_Team");
		p.Until(() => Active(track + "/UIS/Panel/Grid_Team/TeamM_" + id));
		p.Run("click " + track + "/UIS/Panel/Grid_Team/TeamM_" + id);
		p.Host.Click(track + "/CheckObj/TeamLeaderBtn/Btn_  ChangeLeader");	// a name with spaces, which a typed command splits
		p.Until(() => UnitySingleton<DataManager>.Instance.teamLeaderID == id);
		Assert.True(Active(track + "/UIS/Panel/Grid_Team/TeamM_" + id));
	}

	// I3: another role's line in the chat: its name opens the menu; "friend" (after the confirm) adds them
	[Fact]
	public void I3_ChatNameMenuAddFriend()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("as " + other + " say good morning");
		ClickHud(Ui + "/Anchor(Bottom)/Chat/Btn_Chat");
		p.Until(() => Active(Chat + "/Input"));
		p.Run("click " + Chat + "/C02_World");
		p.Until(() => PlayerSession.LastChatLine() == "[FF7D00][World][-] " + other + ": [FF7D00]good morning[-]");
		p.Run("click " + Chat + "/ChatList/Tabel/00/NameBtn");
		p.Until(() => Active(Chat + "/BtnList"));
		p.Run("click " + Chat + "/BtnList/Btn_Friend");
		p.Until(() => Active(Tip + "/btn_OK"));
		Assert.Equal("Add " + other + " as a friend?", PlayerSession.Label(Tip + "/SpritLabel"));
		p.Run("click " + Tip + "/btn_OK");
		p.Run("click " + Chat + "/Btn_Close");
		OpenSocial("Btn_Friend");
		p.Until(() => PlayerSession.Label(Friends + "/FrendPanel/Grid/Frend_Item00/NameLbabel") == other);
	}

	// I7: teleporting to an online friend (after the confirm) costs 10 gems and puts the player beside them
	[Fact]
	public void I7_TeleportToFriend()
	{
		string other = PlayerSession.OtherRole();
		p.EnterWorld();
		Gm("addgem 12", "gems 12");
		Gm("as " + other + " addfriend");
		ClickOk(Bottom + "/btn_FrendInvite", other + " added you as a friend. Add them back?");
		OpenSocial("Btn_Friend");
		p.Until(() => PlayerSession.Label(Friends + "/FrendPanel/Grid/Frend_Item00/NameLbabel") == other);
		p.Run("click " + Friends + "/FrendPanel/Grid/Frend_Item00");
		p.Until(() => Active(Friends + "/BtnList"));
		p.Run("click " + Friends + "/BtnList/Btn_Help");
		p.Until(() => Active("UIRoot/Camera/CheckTips(Clone)/SpritLabel"));
		p.Run("click UIRoot/Camera/CheckTips(Clone)/Btn_OK");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 2);
	}

	// H9: goods given by a server script arrive with the "got items" pop-up listing them; its button closes it
	[Fact]
	public void H9_ServerPushedGotItemsPopup()
	{
		p.EnterWorld();
		Gm("give hp_potion_small 2", "given 2 hp_potion_small");
		string tip = "UIRoot/Camera/MessageGoodsTip(Clone)";
		p.Until(() => Active(tip + "/Lable_Title"));
		Assert.Equal("GM", PlayerSession.Label(tip + "/Lable_Title"));
		Assert.Equal("item_hp_1", GameHost.Find(tip + "/Boxs/Item_good1/spr_Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal("2", PlayerSession.Label(tip + "/Boxs/Item_good1/Label_Num"));
		p.Run("click " + tip + "/btn_Close");
		p.Until(() => !Active(tip + "/Lable_Title"));
	}

	// H8: the artifact event lists its quests from the top-right button; handing in the elder's quest makes its
	// reward claimable: the row opens the reward pop-up, and closing it claims the goods (the row shows "got")
	[Fact]
	public void H8_ArtifactEventQuestReward()
	{
		p.EnterWorld();
		HandInMeetTheElder();
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/BtnList/Btn_EverQuest");
		string row = Ui + "/Anchor(Center)/UIEverQuest(Clone)/Task/Item_task0";
		p.Until(() => Active(row + "/Open/btn_Get"));
		Assert.Equal("Hand in Meet the Elder", PlayerSession.Label(row + "/Open/TaskLabel"));
		Assert.Equal("1 / 1", PlayerSession.Label(row + "/Open/CompletLabel"));
		p.Run("click " + row);
		string tip = "UIRoot/Camera/MessageGoodsTip(Clone)";
		p.Until(() => Active(tip + "/Boxs/Item_good1/spr_Icon"));
		Assert.Equal("3", PlayerSession.Label(tip + "/Boxs/Item_good1/Label_Num"));
		p.Run("click " + tip + "/btn_Close");
		p.Until(() => Active(row + "/Open/isGet"));
		Assert.False(Active(row + "/Open/btn_Get"));
	}
}
