/*
 * Plays the recharge, VIP, sign-in, reward-centre and activity screens with a PlayerSession,
 * steering the server's clock with GameServerFixture commands and the billing answer with the
 * static PublisherSdk.Paid flag. OpenRewardCentre enters the world and opens the reward centre;
 * Tab, SignToday and NextMonth work inside it. OpenRechargeAndBuy goes through the first-charge
 * offer into the recharge window, and RechargedOnce builds on it. The paid flag and the clock
 * outlive a test, so Dispose puts both back.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs of areas L (recharge, VIP, paid offers) and M (daily rewards, sign-in, activities).
[Collection("engine")]
public class JobsLMTests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Center = Ui + "/Anchor(Center)";
	const string BtnList = Ui + "/Anchor(TopRight)/ActiveList/BtnList";
	const string Gems = PlayerSession.Hud + "/Label_gem";
	/// <summary>
	/// The recharge window: ItemPay_00 to ItemPay_05 are its six offers, and the tests wait for
	/// ItemPay_05 as the sign the grid is built.
	/// </summary>
	const string Pay = Center + "/UIPayMoney";
	/// <summary>
	/// The reward centre, whose CheckBox children are its tabs.
	/// </summary>
	const string Ex = Center + "/UIExercise";
	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		// The flag is static and would otherwise carry a paid answer into the next test, which
		// expects unpaid purchases by default.
		PublisherSdk.Paid = false;
		GameServerFixture.Command("clock reset");	//a test that passed the server's online time puts the clock back
		p.Dispose();
	}

	static bool Active(string path)
	{
		// A missing object gives false, so the check can be polled before a window exists.
		GameObject go = GameHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// the reward centre from the top-right button
	void OpenRewardCentre()
	{
		// Enters the world itself, so a test that calls this must not enter first.
		p.EnterWorld();
		p.Run("click " + BtnList + "/Btn_Reward");
		p.Until(() => Active(Ex));
	}

	// a tab of the reward centre, until the part it shows is up
	void Tab(string tab, string shows)
	{
		// The tab is clicked again on every poll until its part shows, so a click lost while the
		// window builds is retried.
		p.Until(() => { p.Run("click " + Ex + "/CheckBox/" + tab); return Active(shows); });
	}

	// signs in for today on the reward centre's sign-in tab
	void SignToday()
	{
		Tab("btn_Sign", Ex + "/Sign");
		p.Run("click " + Ex + "/Sign/Btn/Btn_Sign");
		// The count reaching "1" assumes the role has not signed in this month yet.
		p.Until(() => PlayerSession.Label(Ex + "/Sign/Label/SignCountLabel") == "1");
	}

	// the server's clock (at: its time now) moved on to 01:00 of the next month's first day, and the sign-in tab
	// asked again until it shows that month; gives that time
	DateTime NextMonth(DateTime at)
	{
		// Built from at's year and month, then one month added, so December rolls over to January;
		// if at is day 28, 23:00 of a 30-day month, first is day 1 of the next month at 01:00, 50
		// hours later, and the command moves the clock by 180000 seconds.
		DateTime first = new DateTime(at.Year, at.Month, 1, 1, 0, 0, DateTimeKind.Utc).AddMonths(1);
		GameServerFixture.Command("clock " + (long)(first - at).TotalSeconds);
		// The sign-in tab is opened again on each poll until its date label starts with the new
		// month's first day.
		p.Until(() => { Tab("btn_Sign", Ex + "/Sign"); return PlayerSession.Label(Ex + "/Sign/Label/TimeLabel").StartsWith(first.ToString("yyyy-MM-dd")); });
		return first;
	}

	// first-charge offer → recharge window with the offer list; buying the first offer
	void OpenRechargeAndBuy()
	{
		p.Run("click " + BtnList + "/Btn_FirstChargeReward");
		// "Recharge" on the button means the role has not recharged yet, so the button leads to
		// the recharge window.
		p.Until(() => PlayerSession.Label(Center + "/UIFirstCharge/Btn_Buy/_Lab") == "Recharge");
		p.Run("click " + Center + "/UIFirstCharge/Btn_Buy");
		p.Until(() => Active(Pay + "/Panel/Grid/ItemPay_05"));
		Assert.Equal("150 Gems", PlayerSession.Label(Pay + "/Panel/Grid/ItemPay_00/LabName"));
		Assert.Equal("Bonus: 1200 gems", PlayerSession.Label(Pay + "/Panel/Grid/ItemPay_05/Reward/Lab_Reward"));
		// Buys the 150-gem offer; the two-second wait gives the billing answer time, and callers
		// check the gems themselves.
		p.Run("click " + Pay + "/Panel/Grid/ItemPay_00/Btn_Buy");
		p.Run("wait 2");
	}

	// in the world, having recharged once (150 gems, paid by the test's own answer)
	void RechargedOnce()
	{
		p.EnterWorld();
		// The flag stays true after this; Dispose sets it back.
		PublisherSdk.Paid = true;
		OpenRechargeAndBuy();
		p.Until(() => PlayerSession.Label(Gems) == "150");
	}

	// L1, L6: the recharge window lists the offers; the billing service answers unpaid, so nothing is granted
	[Fact]
	public void L1_RechargeOffersAndUnpaidPurchaseGrantsNothing()
	{
		p.EnterWorld();
		OpenRechargeAndBuy();
		// Unpaid by default, so the gems stay at "0" and the recharge window stays open.
		Assert.Equal("0", PlayerSession.Label(Gems));
		Assert.True(Active(Pay));
		p.Run("click " + BtnList + "/Btn_FirstChargeReward");
		p.Until(() => Active(Center + "/UIFirstCharge"));
		// Without a paid recharge the first-charge offer still reads "Recharge", not a reward to
		// claim.
		Assert.Equal("Recharge", PlayerSession.Label(Center + "/UIFirstCharge/Btn_Buy/_Lab"));
	}

	// L3: at world entry the game asks the store for its price list; the recharge window shows each pack's store price
	[Fact]
	public void L3_StorePricesInRechargeWindow()
	{
		p.EnterWorld();
		p.Run("click " + BtnList + "/Btn_Vip");
		p.Until(() => Active(Center + "/UI_VIP/Label_VIPLv"));
		p.Run("click " + Center + "/UI_VIP/Btn_Recharge");
		p.Until(() => Active(Pay + "/Panel/Grid/ItemPay_05"));
		// Prices come in the store's currency format: the first and the sixth pack.
		Assert.Equal("US$3.30", PlayerSession.Label(Pay + "/Panel/Grid/ItemPay_00/LabCost"));
		Assert.Equal("US$110.00", PlayerSession.Label(Pay + "/Panel/Grid/ItemPay_05/LabCost"));
	}

	// L2: an order the game kept from an earlier session (RECHARGE_<account>) is asked after on entering the world;
	// the server holds nothing pending for it: the record goes, and nothing is granted
	[Fact]
	public void L2_PendingOrderCheckedOnEntry()
	{
		p.SignInAndEnterServer(p.Account);
		string key = "RECHARGE_" + UnitySingleton<GameApp>.Instance.CurUseAcc;
		// The record is stored after sign-in and before the role is made, so it is there when the
		// world is entered.
		PlayerPrefs.SetString(key, "4242_A_00ff");
		p.CreateRole(p.Account);
		// PlayerPrefs gives "" for a key it does not hold, so the wait ends once the record is
		// removed and the main player exists.
		p.Until(() => PlayerPrefs.GetString(key) == "" && PlayerManager.Instance.GetMainPlayer() != null);
		Assert.Equal(0, PlayerManager.Instance.GetMainPlayer().pGem);
	}

	// L5: the VIP window shows the player's VIP level, progress to the next level, and browses the levels; a paid
	// purchase of 150 gems raises the role to VIP 1, whose gift (an HP potion) the window gives once
	[Fact]
	public void L5_VipInfoAndLevels()
	{
		p.EnterWorld();
		p.Run("click " + BtnList + "/Btn_Vip");
		string vip = Center + "/UI_VIP";
		p.Until(() => Active(vip + "/Label_VIPLv"));
		Assert.Equal("0", PlayerSession.Label(vip + "/Label_VIPLv"));
		// A new role shows VIP 0 and no progress towards the 100 gems of VIP 1.
		Assert.Equal("0 / 100", PlayerSession.Label(vip + "/Slider_VipExp/Label_Exp"));
		Assert.Equal("Recharge 100 more gems to reach VIP 1", PlayerSession.Label(vip + "/Label_Tips"));
		Assert.Equal("100", PlayerSession.Label(vip + "/UICur/labNeedGem"));
		p.Run("click " + vip + "/Btn_Right");
		// Paging right shows VIP 2, which needs 500.
		p.Until(() => PlayerSession.Label(vip + "/UICur/labNeedGem") == "500");
		Assert.Equal("VIP 2 gift", PlayerSession.Label(vip + "/UICur/Label_GetTitle"));
		p.Run("click " + vip + "/Btn_Recharge");
		p.Until(() => Active(Pay + "/Panel/Grid/ItemPay_00"));
		// The flag is set only once the recharge window is up, just before the buy.
		PublisherSdk.Paid = true;
		p.Run("click " + Pay + "/Panel/Grid/ItemPay_00/Btn_Buy");
		Player me = PlayerManager.Instance.GetMainPlayer();
		// VIP 1 reached and the EVIP_1 data at 1 mark the VIP 1 gift as waiting.
		p.Until(() => me.VipLevel == 1 && me.GetIntData("EVIP_1") == 1);
		p.EnterAgain();	// the gift not yet claimed waits after signing in again
		me = PlayerManager.Instance.GetMainPlayer();
		p.Run("click " + BtnList + "/Btn_Vip");
		p.Until(() => PlayerSession.Label(vip + "/Label_VIPLv") == "1" && Active(vip + "/UICur/BtnRecive"));
		p.Run("click " + vip + "/UICur/BtnRecive");
		// Claiming shows Label_IsGet, and the small HP potion count reads 6 once the gift arrives.
		p.Until(() => Active(vip + "/UICur/Label_IsGet") && me.GetSameGoodsNum("hp_potion_small") == 6);
		Assert.False(Active(vip + "/UICur/BtnRecive"));
		// The EVIP_1 data returns to 0 once the gift is claimed, and the button is gone.
		Assert.Equal(0, me.GetIntData("EVIP_1"));
	}

	// M1, M5: reward centre → monthly sign-in; signing in counts one day and brings the day's reward (two HP
	// potions), once a day; the next day (the server's clock) reaches the role in the world, which signs again in
	// the window left open: the red dot counts the make-up left, and the tab shown again reads both days;
	// the next month starts the count afresh, with no day ticked
	[Fact]
	public void M5_MonthlySignIn()
	{
		OpenRewardCentre();
		Player me = PlayerManager.Instance.GetMainPlayer();
		string sign = Ex + "/Sign";
		// The month is started afresh first, so its first day is the only one: signed 0, unsigned
		// 1.
		DateTime first = NextMonth(DateTime.UtcNow);
		Assert.Equal("0", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		Assert.Equal("1", PlayerSession.Label(sign + "/Label/NoSignCountLabel"));
		p.Run("click " + sign + "/Btn/Btn_Sign");
		// The count goes to 1 and the small HP potions to 7 once the day's two potions arrive.
		p.Until(() => PlayerSession.Label(sign + "/Label/SignCountLabel") == "1" && me.GetSameGoodsNum("hp_potion_small") == 7);
		Assert.True(Active(sign + "/SignReward/RewardGoods00/Sprite_hook"));	// the day ticked at once
		// A second sign-in the same day is refused: after a second's wait the count is still 1.
		p.Run("click " + sign + "/Btn/Btn_Sign");
		p.Run("wait 1");
		Assert.Equal("1", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		GameServerFixture.Command("clock 86400");
		// The sign button is clicked on each poll until the new day reaches the open window and
		// the count becomes 2.
		p.Until(() => { p.Run("click " + sign + "/Btn/Btn_Sign"); return PlayerSession.Label(sign + "/Label/SignCountLabel") == "2"; });
		// The second day's reward is small MP potions, reaching 5.
		p.Until(() => me.GetSameGoodsNum("mp_potion_small") == 5);
		Assert.Equal("1", PlayerSession.Label(Ex + "/CheckBox/btn_Sign/LabelRewardNum"));
		p.Run("click " + Ex + "/CheckBox/btn_Sign");
		Assert.Equal("2", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		Assert.True(Active(sign + "/SignReward/RewardGoods01/Sprite_hook"));
		// The server's time is now one day after first, so the next month is reckoned from there.
		NextMonth(first.AddDays(1));
		Assert.Equal("0", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		// The new month's first day is unticked and the count back to 0.
		Assert.False(Active(sign + "/SignReward/RewardGoods00/Sprite_hook"));
		p.Run("click " + sign + "/Btn/Btn_Sign");
		p.Until(() => PlayerSession.Label(sign + "/Label/SignCountLabel") == "1");
	}

	// M5: making up a missed day costs gems; the player confirms, and a new role without gems is refused; on the
	// month's first day there is no day to make up: refused, nothing taken; two days on, the missed day is made up
	// in the window left open: the red dot counts only today's sign-in left, and the tab shown again reads it
	[Fact]
	public void M5_MakeUpSignInRefusedWithoutGems()
	{
		OpenRewardCentre();
		string sign = Ex + "/Sign";
		NextMonth(DateTime.UtcNow);
		p.Run("click " + sign + "/Btn/Btn_FillSign");
		// The make-up asks for 20 gems in the confirmation box, and the new role, with none, is
		// refused.
		p.Until(() => p.Show("UIRoot").Contains("Make up a missed sign-in for 20 gems?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Until(() => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal("0", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		Assert.Equal("1", PlayerSession.Label(sign + "/Label/NoSignCountLabel"));
		// with the gems (a GM line) the make-up counts, and the gems it took are gone from the client too
		p.Gm("addgem 20", () => PlayerManager.Instance.GetMainPlayer().pGem == 20);
		// On the month's first day nothing is missed, so this make-up is refused; the ordinary
		// sign-in then counts 1 with the 20 gems untouched.
		p.Run("click " + sign + "/Btn/Btn_FillSign");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		p.Run("click " + sign + "/Btn/Btn_Sign");
		p.Until(() => PlayerSession.Label(sign + "/Label/SignCountLabel") == "1" && PlayerManager.Instance.GetMainPlayer().pGem == 20);
		// Two days on the clock make day 3, leaving day 2 missed.
		GameServerFixture.Command("clock " + 2 * 86400);
		p.Until(() => GameHost.Find(sign + "/Btn/Btn_Sign/Background").GetComponent<UISlicedSprite>().spriteName == "Btn_02_1");	// the new day reached the open window
		p.Run("click " + sign + "/Btn/Btn_FillSign");
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		// The make-up counts day 2 and takes the 20 gems: count 2, gems 0.
		p.Until(() => PlayerSession.Label(sign + "/Label/SignCountLabel") == "2" && PlayerManager.Instance.GetMainPlayer().pGem == 0);
		Assert.Equal("1", PlayerSession.Label(Ex + "/CheckBox/btn_Sign/LabelRewardNum"));	// today's sign-in left
		p.Run("click " + Ex + "/CheckBox/btn_Sign");
		Assert.Equal("2", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		Assert.Equal("0", PlayerSession.Label(sign + "/Label/NoSignCountLabel"));
	}

	// M6: online-time reward: the window shows each tier's reward and counts down to the first; a claim before it is
	// due is refused, after the server's online time reaches it the claim pays the reward shown and the window moves
	// to the next reward
	[Fact]
	public void M6_OnlineRewardClaimedWhenDue()
	{
		OpenRewardCentre();
		string on = Ex + "/OnlineReward";
		Tab("btn_online", on);
		string btn = on + "/Btn_GetReward/Background", time = on + "/Time/Lable_Time_";
		string got0 = on + "/Reward/Item_Reward0/Spr_GetBg";
		// The countdown to the first tier starts under ten minutes.
		Assert.StartsWith("00:0", PlayerSession.Label(time));
		Assert.Equal("Small HP Potion", PlayerSession.Label(on + "/Reward/Item_Reward0/Label_Num"));
		// The count label carries colour markup around the 2.
		Assert.Equal("[ffffff]2[-]", PlayerSession.Label(on + "/Reward/Item_Reward0/Label_Count"));
		// The grey button means the claim is off.
		Assert.Equal("Btn_02_1_gray", GameHost.Find(btn).GetComponent<UISlicedSprite>().spriteName);
		// not yet due: claiming does nothing
		p.Run("click " + on + "/Btn_GetReward");
		p.Run("wait 1");
		Assert.False(Active(got0));
		// The countdown stays up after the refused claim.
		Assert.True(Active(on + "/Time"));
		// the server's online time reaches 300 s: the window turns the claim on; claiming is granted
		GameServerFixture.Command("clock 300");
		// The countdown hides once the reward is due.
		p.Until(() => !Active(on + "/Time"));
		Assert.NotEqual("Btn_02_1_gray", GameHost.Find(btn).GetComponent<UISlicedSprite>().spriteName);
		p.Run("click " + on + "/Btn_GetReward");
		// The reward shown, two small HP potions, brings the count to 7.
		p.Until(() => Active(got0) && PlayerManager.Instance.GetMainPlayer().GetSameGoodsNum("hp_potion_small") == 7);
		Assert.True(Active(on + "/Time"));
		Assert.Contains(PlayerSession.Label(time), new[] { "00:10:00", "00:09:59" });	// the next tier's 10 minutes, counting down
		// The OnlineRewardID data moves to 1 once the first tier is claimed.
		Assert.Equal(1, PlayerManager.Instance.GetMainPlayer().GetIntData("OnlineRewardID"));
		// the next reward is not due yet: claiming again is refused
		p.Run("click " + on + "/Btn_GetReward");
		p.Run("wait 1");
		// The second tier is not marked claimed after the refused click.
		Assert.False(Active(on + "/Reward/Item_Reward1/Spr_GetBg"));
		// the time online counts on: after a while the tab opened again shows less than ten minutes left
		p.Run("wait 6");
		// Switching to the sign-in tab and back redraws the countdown, now under ten minutes.
		p.Run("click " + Ex + "/CheckBox/btn_Sign");
		Tab("btn_online", on);
		Assert.StartsWith("00:09:", PlayerSession.Label(time));
	}

	// M7: the reward centre's gift-code tab redeems a code once: the silver arrives, a second try is refused
	[Fact]
	public void M7_RedeemGiftCode()
	{
		OpenRewardCentre();
		string cdk = Ex + "/CDK";
		Tab("btn_CDK", cdk);
		// The code is typed as given into the input box.
		p.Run("input " + cdk + "/Input sg2026");
		p.Run("click " + cdk + "/btn_Exchange");
		p.Until(() => p.Show("UIRoot").Contains("Gift code redeemed"));
		p.Run("click " + cdk + "/btn_Exchange");
		// The same code again is refused.
		p.Until(() => p.Show("UIRoot").Contains("This gift code has already been used"));
		p.Run("click " + PlayerSession.Hud);
		// The HUD opens the main menu, whose package page shows the money as 2000 after the
		// redemption.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIMainMenu/UI_Package/Item_Gold/Label_Gold") == "2000");
	}

	// M2: the reward centre's daily salaries, each showing the gold's icon: the arena salary waits for an arena rank; the title salary is paid once a day.
	// A day after a fight in the arena (the server's clock), signed in again, the arena's attempts are whole again and the
	// arena salary pays the gold and prestige of the place held, as the arena's rules window reads them; at level 30 the duel
	// honour salary pays the gold its row shows
	[Fact]
	public void M2_DailySalaries()
	{
		const string Arena = Center + "/UIArean", Main = Arena + "/MainUI/RightUI";
		p.EnterWithSword();
		p.Run("click " + BtnList + "/Btn_Reward");
		p.Until(() => Active(Ex));
		string tasks = Ex + "/Reward/Task/Grid/";
		// Row names change with a row's state: the title salary is claimable under "0Item_Task12",
		// while the arena salary, waiting for a rank, keeps "Item_Task10" with "0 / 1".
		Tab("btn_Reward", tasks + "0Item_Task12");
		Assert.Equal("Title salary", PlayerSession.Label(tasks + "0Item_Task12/NameLabel"));
		Assert.Equal("100", PlayerSession.Label(tasks + "0Item_Task12/GoodsNumLabel"));
		Assert.Equal("Icon_0032", GameHost.Find(tasks + "0Item_Task12/IconSpr").GetComponent<UISlicedSprite>().spriteName);	// the gold goods (33000)
		Assert.Equal("0 / 1", PlayerSession.Label(tasks + "Item_Task10/CompletLabel"));
		p.Run("click " + tasks + "0Item_Task12/btn_Get");
		p.Until(() => Active(tasks + "0Item_Task12/isGet"));
		p.Run("click " + PlayerSession.Hud);
		// 1100 is the 100 shown on the row added to the gold; it shows on the package page opened
		// from the HUD.
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIMainMenu/UI_Package/Item_Gold/Label_Gold") == "1100");
		p.Run("click " + Center + "/Btn_Arean");
		p.Until(() => PlayerSession.Label(Main + "/Center/CheckBox5/NameLabel") != null);
		// The fight against the fifth opponent starts after its confirmation; btnEndArea ends it,
		// and closing the result shows the attempts down to 4/5.
		p.Run("click " + Main + "/Center/CheckBox5/AtackIcon5");
		p.Run("click " + Arena + "/MessageTip/btn_OK");
		p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/btnEndArea") != null);
		p.Run("click " + Ui + "/Anchor(Bottom)/btnEndArea");
		p.Until(() => GameHost.Find(Center + "/SkyFloorResult/Btn_CloseResult") != null);
		p.Run("click " + Center + "/SkyFloorResult/Btn_CloseResult");
		p.Until(() => PlayerSession.Label(Main + "/Below/NumLabel") == "4/5");
		p.Run("click " + Arena + "/MainUI/Btn_Help");
		p.Until(() => ("" + PlayerSession.Label(Main + "/Reward/Label_ReardName")).StartsWith("Daily reward for ranks"));
		// The rules window gives the gold and prestige for the place now held; they are parsed to
		// compare with the salary later.
		int gold = int.Parse(PlayerSession.Label(Main + "/Reward/Label_Gold")), prestige = int.Parse(PlayerSession.Label(Main + "/Reward/Label_Pristige"));
		// 90000 seconds is 25 hours, past the next day.
		GameServerFixture.Command("clock 90000");
		p.EnterAgain();
		Player me = PlayerManager.Instance.GetMainPlayer();
		int money = me.pMoney, had = me.Prestige;
		p.Run("click " + Center + "/Btn_Arean");
		// After signing in again the arena's attempts are whole at 5/5.
		p.Until(() => PlayerSession.Label(Main + "/Below/NumLabel") == "5/5");
		p.Run("click " + BtnList + "/Btn_Reward");
		Tab("btn_Reward", tasks + "0Item_Task10");
		// The arena salary row, now claimable under "0Item_Task10", shows the gold the rules
		// window gave.
		Assert.Equal(gold.ToString(), PlayerSession.Label(tasks + "0Item_Task10/GoodsNumLabel"));
		Assert.Equal("Icon_0032", GameHost.Find(tasks + "0Item_Task10/IconSpr").GetComponent<UISlicedSprite>().spriteName);
		p.Run("click " + tasks + "0Item_Task10/btn_Get");
		// Claiming adds both the gold and the prestige to what the player held before.
		p.Until(() => Active(tasks + "0Item_Task10/isGet") && me.pMoney == money + gold && me.Prestige == had + prestige);
		p.Gm("addexp 90000", () => PlayerSession.LastChatLine().Contains(" level 30, "));	//the duel honour salary from level 30
		money = me.pMoney;
		p.Run("click " + BtnList + "/Btn_Reward");
		Tab("btn_Reward", tasks + "0Item_Task11");
		Assert.Equal("Duel honour salary", PlayerSession.Label(tasks + "0Item_Task11/NameLabel"));
		// The amount is read from the row and then checked against the money gained.
		int salary = int.Parse(PlayerSession.Label(tasks + "0Item_Task11/GoodsNumLabel"));
		p.Run("click " + tasks + "0Item_Task11/btn_Get");
		p.Until(() => Active(tasks + "0Item_Task11/isGet") && me.pMoney == money + salary);
	}

	// M3: signing in today completes the daily vitality task; claiming it adds 20 vitality, which opens the first stage chest
	[Fact]
	public void M3_VitalityTaskAndStageChest()
	{
		OpenRewardCentre();
		string act = Ex + "/Active", row = act + "/Active/Grid/";
		// Before signing in the task row has no prefix and its button reads "Go".
		Tab("btn_Active", row + "Item_Active1001");
		Assert.Equal("Sign in today", PlayerSession.Label(row + "Item_Active1001/NameLabel"));
		Assert.Equal("0 / 1", PlayerSession.Label(row + "Item_Active1001/CompletLabel"));
		Assert.Equal("Go", PlayerSession.Label(row + "Item_Active1001/btn_Get/Label"));
		SignToday();
		// Switching to the sign-in tab and back asks again, until the row appears as
		// "0Item_Active1001", the claimable form.
		p.Until(() =>
		{
			p.Run("click " + Ex + "/CheckBox/btn_Sign");
			p.Run("click " + Ex + "/CheckBox/btn_Active");
			return Active(row + "0Item_Active1001");
		});
		Assert.Equal("1 / 1", PlayerSession.Label(row + "0Item_Active1001/CompletLabel"));
		Assert.Equal("Claim", PlayerSession.Label(row + "0Item_Active1001/btn_Get/Label"));
		p.Run("click " + row + "0Item_Active1001/btn_Get");
		p.Until(() => Active(row + "0Item_Active1001/isGet"));
		p.Until(() =>
		{
			p.Run("click " + Ex + "/CheckBox/btn_Sign");
			p.Run("click " + Ex + "/CheckBox/btn_Active");
			// The blue effect on the first chest marks it ready; Liveness then reads 20 of 100,
			// and IsGet1 stays hidden until the chest is taken.
			return Active(act + "/Title2/Effect/effect_Active_Tip_blue1");
		});
		Assert.Equal("20/100", PlayerSession.Label(act + "/Title2/Liveness"));
		Assert.False(Active(act + "/Title2/IsGet/IsGet1"));
		// signed in again the same day: the day's vitality, the task claimed and the chest still to take
		p.EnterAgain();
		p.Run("click " + BtnList + "/Btn_Reward");
		Tab("btn_Active", act + "/Title2/Effect/effect_Active_Tip_blue1");
		Assert.Equal("20/100", PlayerSession.Label(act + "/Title2/Liveness"));
		// After signing in again the task row reads "1Item_Active1001", the claimed form.
		Assert.True(Active(row + "1Item_Active1001/isGet"));
		p.Run("click " + act + "/Title2/reward1");
		// Taking the first chest shows IsGet1.
		p.Until(() => Active(act + "/Title2/IsGet/IsGet1"));
		// the server's next day while online: no vitality, the task to do and the chest closed again
		GameServerFixture.Command("clock 86400");
		p.Until(() =>
		{
			p.Run("click " + Ex + "/CheckBox/btn_Sign");
			p.Run("click " + Ex + "/CheckBox/btn_Active");
			// The sign-in and activity tabs are switched each poll until vitality reads "0/100"
			// and the task row is back without a prefix.
			return PlayerSession.Label(act + "/Title2/Liveness") == "0/100" && Active(row + "Item_Active1001");
		});
		Assert.Equal("Go", PlayerSession.Label(row + "Item_Active1001/btn_Get/Label"));
		Assert.False(Active(act + "/Title2/IsGet/IsGet1"));
	}

	// M4: the first sign-in reaches the achievement "Sign in for the first time"; its reward is claimed once
	[Fact]
	public void M4_AchievementReachedAndClaimed()
	{
		OpenRewardCentre();
		string rw = Ex + "/Reward", tasks = rw + "/Task/Grid/";
		Tab("btn_Reward", rw + "/Reward/Grid/Item_Reward2");
		// The reward group Item_Reward2 is clicked until its task rows show, Item_Task21 among
		// them.
		p.Until(() => { p.Run("click " + rw + "/Reward/Grid/Item_Reward2"); return Active(tasks + "Item_Task21"); });
		Assert.Equal("Sign in for the first time", PlayerSession.Label(tasks + "Item_Task21/NameLabel"));
		Assert.Equal("0 / 1", PlayerSession.Label(tasks + "Item_Task21/CompletLabel"));
		SignToday();
		p.Until(() =>
		{
			p.Run("click " + Ex + "/CheckBox/btn_Sign");
			p.Run("click " + Ex + "/CheckBox/btn_Reward");
			p.Run("click " + rw + "/Reward/Grid/Item_Reward2");
			// After the sign-in the reached achievement shows under the row "0Item_Task1", which
			// reads Completed and can be claimed.
			return Active(tasks + "0Item_Task1");
		});
		Assert.Equal("Completed", PlayerSession.Label(tasks + "0Item_Task1/CompletLabel"));
		p.Run("click " + tasks + "0Item_Task1/btn_Get");
		p.Until(() => Active(tasks + "0Item_Task1/isGet"));
		// Once claimed, isGet shows and the claim button is gone.
		Assert.False(Active(tasks + "0Item_Task1/btn_Get"));
		// signed in again, it reads claimed
		p.EnterAgain();
		p.Run("click " + BtnList + "/Btn_Reward");
		Tab("btn_Reward", rw + "/Reward/Grid/Item_Reward2");
		// After signing in again the group is clicked until Item_Task21 shows isGet.
		p.Until(() => { p.Run("click " + rw + "/Reward/Grid/Item_Reward2"); return Active(tasks + "Item_Task21/isGet"); });
		Assert.Equal("Completed", PlayerSession.Label(tasks + "Item_Task21/CompletLabel"));
	}

	// M8: the coupon button of the top-right function list opens the publisher platform's coupon screen for the server
	[Fact]
	public void M8_CouponOpensOnThePlatform()
	{
		p.EnterWorld();
		string fn = Ui + "/Anchor(TopRight)/Function/BtnList";
		// The function button is clicked until the list shows the coupon button, since the list
		// slides in.
		p.Until(() => { p.Run("click " + BtnList + "/Btn_Function"); return Active(fn + "/Btn_Coupon"); });
		p.Run("click " + fn + "/Btn_Coupon");
		// PublisherSdk.Opened holds what the platform was asked to open: "gameCoupon@" and a
		// number, such as "gameCoupon@12".
		Assert.Matches("^gameCoupon@[0-9]+$", PublisherSdk.Opened);
	}

	// L6: after a paid recharge (the test's own paid answer) the server credits the gems and counts the recharge;
	// the first-recharge offer then turns to "claim": its reward comes once, and the offer leaves the top-right bar
	[Fact]
	public void L6_FirstRechargeRewardAfterPaidPurchase()
	{
		p.EnterWorld();
		PublisherSdk.Paid = true;
		OpenRechargeAndBuy();
		// Paid only for this purchase: the answer is taken during the two-second wait in
		// OpenRechargeAndBuy, and the flag goes back to false before the grant is checked.
		PublisherSdk.Paid = false;
		p.Until(() => PlayerSession.Label(Gems) == "150");
		p.Run("click " + BtnList + "/Btn_FirstChargeReward");
		// After a paid recharge the offer's button reads "Claim reward".
		p.Until(() => PlayerSession.Label(Center + "/UIFirstCharge/Btn_Buy/_Lab") == "Claim reward");
		p.Run("click " + Center + "/UIFirstCharge/Btn_Buy");
		// Claiming closes the offer and takes its button off the top-right bar.
		p.Until(() => !Active(BtnList + "/Btn_FirstChargeReward") && !Active(Center + "/UIFirstCharge"));
		// The GetFirstRechargeReward data at 1 marks the reward as taken.
		Assert.Equal(1, PlayerManager.Instance.GetMainPlayer().GetIntData("GetFirstRechargeReward"));
	}

	// L7: a player who has recharged before and not yet this month gets the monthly first-recharge offer when the
	// server's clock enters a new month; its button leads to the recharge window, and the month's first recharge
	// brings the offer's bonus gems
	[Fact]
	public void L7_MonthlyFirstRechargeOffer()
	{
		RechargedOnce();
		// 32 days on the clock always land in a later month, since no month has more than 31 days.
		GameServerFixture.Command("clock " + 32 * 86400);
		string offer = Center + "/UIMonthyFirstCharge(Clone)";
		p.Until(() => Active(offer + "/DescLable"));
		Assert.Equal("Recharge for the first time this month and get 100 bonus gems plus these items", PlayerSession.Label(offer + "/DescLable"));
		p.Run("click " + offer + "/Btn_GoTo");
		p.Until(() => !Active(offer) && Active(Pay + "/Panel/Grid/ItemPay_00"));
		p.Run("click " + Pay + "/Panel/Grid/ItemPay_00/Btn_Buy");
		// 400 is the first 150, the second 150 and the offer's 100 bonus gems.
		p.Until(() => PlayerSession.Label(Gems) == "400");
	}

	// L8: a role that has never recharged is sent the recharge guide on entering; holding the elder's "Bandit Scout"
	// (quest 7 of group 2), the quest's bandit felled completes it, and the offer of the first-recharge gifts pops up
	[Fact]
	public void L8_RechargeGuideOnQuestComplete()
	{
		const string Talk = Ui + "/Anchor(Left)/UI_07TaskNPC", Sale = Center + "/UIGoodsOnSale(Clone)";
		p.EnterWithSword();
		// Each step holds the tracker row, the choice and the button: "2_7 1/Btn_Accept" gives row
		// "2_7", choice Select_1 and button Btn_Accept.
		foreach (string step in new[] { "1_1 0/Btn_Accept", "1_1 0/Btn_Submit", "2_7 1/Btn_Accept" })	//Meet the Elder, then Bandit Scout
		{
			p.GoTrack(step.Substring(0, 3));	//the tracker's row of the elder's quest: the player walks to the elder, whose talk opens
			p.Until(() => Active(Talk + "/First/Select_" + step[4]));
			p.Run("click " + Talk + "/First/Select_" + step[4]);
			p.Until(() => Active(Talk + "/Second/" + step.Substring(6)));
			p.Run("click " + Talk + "/Second/" + step.Substring(6));
		}
		// The quest is waited for in the quest manager before the walk.
		p.Until(() => UnitySingleton<QuestManager>.Instance.GetQuestByID(7, 2) != null);
		// The gifts offer is not up before the quest is done.
		Assert.False(Active(Sale));
		p.GoTrack("2_7");	//the quest's row walks the player to the bandits (by the elder the wolf stands nearer)
		// The walk ends when the player stops moving; the first skill then fights the bandit.
		p.Until(() => !PlayerManager.Instance.GetMainPlayer().bAutoMove);
		p.Run("click " + Ui + "/Anchor(BottomRight)/Skills/Item_Skill1");
		// Passes 60 as the wait's limit, since the fight and the quest's end come first.
		p.Until(() => Active(Sale + "/LableInfo"), 60);
		Assert.Equal("First recharge gifts", PlayerSession.Label(Sale + "/LableInfo"));
		// The first good shows the HP item's sprite and a count of 20.
		Assert.Contains("sprite=item_hp_1", p.Show(Sale + "/Goods/goods0"));
		Assert.Equal("20", PlayerSession.Label(Sale + "/Goods/goods0/Label_Num"));
		p.Run("click " + Sale + "/Btn_Close");
		p.Until(() => !Active(Sale));
	}

	// M9: the activity calendar from the top-right bar lists the open activities; choosing one shows its details
	[Fact]
	public void M9_ActivityCalendar()
	{
		p.EnterWorld();
		string cal = Center + "/UINewActive", grid = cal + "/TwoPanel/Grid/";
		p.Until(() => Active(BtnList + "/Btn_Active1"));
		p.Run("click " + BtnList + "/Btn_Active1");
		p.Until(() => Active(grid + "Spr_Active05"));
		// The calendar opens on a default activity, whose name the details heading shows.
		Assert.Equal("阵营战场", PlayerSession.Label(cal + "/background/LabeName_"));
		Assert.Equal("世界BOSS", PlayerSession.Label(grid + "Spr_Active02/NameLabel"));
		p.Run("click " + grid + "Spr_Active02");
		// Clicking the row switches the heading to its name and checks the row's checkbox.
		p.Until(() => PlayerSession.Label(cal + "/background/LabeName_") == "世界BOSS");
		Assert.True(GameHost.Find(grid + "Spr_Active02").GetComponent<UICheckbox>().isChecked);
	}

	// M12: every full hour online the server offers the timed experience bonus, its key slot showing the key's icon and
	// number; OK claims it
	[Fact]
	public void M12_TimedExperienceBonus()
	{
		p.EnterWorld();
		// 3600 seconds is one full hour online, which brings the bonus window.
		GameServerFixture.Command("clock 3600");
		string tip = Center + "/UITimegoExp(Clone)";
		p.Until(() => Active(tip + "/Spr_Timekey"));
		Assert.True(Active(tip + "/Spr_Timekey/spr_Icon"), "the key's icon (goods 34276)");
		Assert.Equal("item_time_key", GameHost.Find(tip + "/Spr_Timekey/spr_Icon").GetComponent<UISlicedSprite>().spriteName);
		// The key slot shows the item_time_key sprite and one key.
		Assert.Equal("1", PlayerSession.Label(tip + "/Spr_Timekey/Label_Num"));
		p.Run("click " + tip + "/Btn_OK");
		// The wait ends when the HUD level moves off 1, which the experience from the claim
		// brings.
		p.Until(() => PlayerSession.Label(PlayerSession.Hud + "/Label_Lv") != "1");
		Assert.False(Active(tip));
	}

	// M10: an activity that is on now stands as a reminder icon on the top-right bar; the icon opens the calendar on it
	[Fact]
	public void M10_ActivityReminderIcon()
	{
		p.EnterWorld();
		string icon = BtnList + "/Btn_Act_106", cal = Center + "/UINewActive";
		// The blue effect shows on the icon while the activity is on.
		p.Until(() => Active(icon + "/effect_Active_Tip_blue"));
		Assert.Equal("Timed\nEXP", PlayerSession.Label(icon + "/Label_Name"));
		p.Run("click " + icon);
		// The bar's name has a line break; the calendar's heading has none.
		p.Until(() => Active(cal + "/TwoPanel") && PlayerSession.Label(cal + "/background/LabeName_") == "Timed EXP");
		Assert.Equal("Every full hour online brings an experience bonus", PlayerSession.Label(cal + "/OnePanel/Table/LabelIntroduce1"));
	}

	// L10: a player who has recharged gets the recharge-gift packs when entering the world; buying a pack (paid by
	// the test's own answer) brings its gems and its gift, after which the pack is spent for the day
	[Fact]
	public void L10_RechargeGiftPacks()
	{
		RechargedOnce();
		EngineHost.Reset();
		// The same sign-in as ReEnter in the union tests: reset, sign in with the account and
		// role, then enter the game.
		p.SignInAndEnterServer(p.Account, p.Account);
		p.Run("click " + PlayerSession.LoginPanel + "/Btn_EnterGame");
		string gift = Center + "/UIRechargeReward(Clone)/Goods/Goods0";
		p.Until(() => Active(gift + "/Btn_Buy0"));
		Assert.Equal("US$3.30", PlayerSession.Label(gift + "/moneyLable"));
		Assert.Equal("Small HP Potion*5\n", PlayerSession.Label(gift + "/goodsLable"));
		// The button's sprite is taken before the buy so the wait can see it change once the pack
		// is spent.
		string green = GameHost.Find(gift + "/Btn_Buy0/bg").GetComponent<UISlicedSprite>().spriteName;
		p.Run("click " + gift + "/Btn_Buy0");
		// Paid stays true from RechargedOnce; 300 is the first 150 gems and the pack's 150.
		p.Until(() => PlayerSession.Label(Gems) == "300" && GameHost.Find(gift + "/Btn_Buy0/bg").GetComponent<UISlicedSprite>().spriteName != green);
	}
}
