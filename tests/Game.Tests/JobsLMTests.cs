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
	const string Pay = Center + "/UIPayMoney";
	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		PublisherSdk.Paid = false;
		p.Dispose();
	}

	static bool Active(string path)
	{
		GameObject go = GameHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// first-charge offer → recharge window with the offer list; buying the first offer
	void OpenRechargeAndBuy()
	{
		p.Run("click " + BtnList + "/Btn_FirstChargeReward");
		p.Until(() => PlayerSession.Label(Center + "/UIFirstCharge/Btn_Buy/_Lab") == "Recharge");
		p.Run("click " + Center + "/UIFirstCharge/Btn_Buy");
		p.Until(() => Active(Pay + "/Panel/Grid/ItemPay_05"));
		Assert.Equal("150 Gems", PlayerSession.Label(Pay + "/Panel/Grid/ItemPay_00/LabName"));
		Assert.Equal("Bonus: 1200 gems", PlayerSession.Label(Pay + "/Panel/Grid/ItemPay_05/Reward/Lab_Reward"));
		p.Run("click " + Pay + "/Panel/Grid/ItemPay_00/Btn_Buy");
		p.Run("wait 2");
	}

	// L1, L6: the recharge window lists the offers; the billing service answers unpaid, so nothing is granted
	[Fact]
	public void L1_RechargeOffersAndUnpaidPurchaseGrantsNothing()
	{
		p.EnterWorld();
		OpenRechargeAndBuy();
		Assert.Equal("0", PlayerSession.Label(Gems));
		Assert.True(Active(Pay));
		p.Run("click " + BtnList + "/Btn_FirstChargeReward");
		p.Until(() => Active(Center + "/UIFirstCharge"));
		Assert.Equal("Recharge", PlayerSession.Label(Center + "/UIFirstCharge/Btn_Buy/_Lab"));
	}

	// L1: with the test's own paid answer the SDK reports success; gems still come only from the server
	[Fact]
	public void L1_PaidPurchaseIsReportedWithoutClientSideGrant()
	{
		p.EnterWorld();
		PublisherSdk.Paid = true;
		OpenRechargeAndBuy();
		PublisherSdk.Paid = false;
		Assert.DoesNotContain("Recharge error", p.Show("UIRoot"));
		Assert.Equal("0", PlayerSession.Label(Gems));
	}

	// L5: the VIP window shows the player's VIP level, progress to the next level, and browses the levels
	[Fact]
	public void L5_VipInfoAndLevels()
	{
		p.EnterWorld();
		p.Run("click " + BtnList + "/Btn_Vip");
		string vip = Center + "/UI_VIP";
		p.Until(() => Active(vip + "/Label_VIPLv"));
		Assert.Equal("0", PlayerSession.Label(vip + "/Label_VIPLv"));
		Assert.Equal("0 / 100", PlayerSession.Label(vip + "/Slider_VipExp/Label_Exp"));
		Assert.Equal("Recharge 100 more gems to reach VIP 1", PlayerSession.Label(vip + "/Label_Tips"));
		Assert.Equal("100", PlayerSession.Label(vip + "/UICur/labNeedGem"));
		p.Run("click " + vip + "/Btn_Right");
		p.Until(() => PlayerSession.Label(vip + "/UICur/labNeedGem") == "500");
		Assert.Equal("VIP 2 gift", PlayerSession.Label(vip + "/UICur/Label_GetTitle"));
		p.Run("click " + vip + "/Btn_Recharge");
		p.Until(() => Active(Pay + "/Panel/Grid/ItemPay_00"));
	}

	// M1, M5: reward centre → monthly sign-in; signing in counts one day, once a day
	[Fact]
	public void M5_MonthlySignIn()
	{
		p.EnterWorld();
		p.Run("click " + BtnList + "/Btn_Reward");
		string ex = Center + "/UIExercise";
		p.Until(() => Active(ex));
		string sign = ex + "/Sign";
		p.Until(() => { p.Run("click " + ex + "/CheckBox/btn_Sign"); return Active(sign); });
		Assert.Equal("0", PlayerSession.Label(sign + "/Label/SignCountLabel"));
		Assert.Equal("1", PlayerSession.Label(sign + "/Label/NoSignCountLabel"));
		p.Run("click " + sign + "/Btn/Btn_Sign");
		p.Until(() => PlayerSession.Label(sign + "/Label/SignCountLabel") == "1");
		p.Run("click " + sign + "/Btn/Btn_Sign");
		p.Run("wait 1");
		Assert.Equal("1", PlayerSession.Label(sign + "/Label/SignCountLabel"));
	}
}
