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

	// M6: online-time reward: the window counts down to the first reward; a claim before it is due is refused,
	// after the server's online time reaches it the claim is granted and the window moves to the next reward
	[Fact]
	public void M6_OnlineRewardClaimedWhenDue()
	{
		p.EnterWorld();
		p.Run("click " + BtnList + "/Btn_Reward");
		string ex = Center + "/UIExercise";
		p.Until(() => Active(ex));
		string on = ex + "/OnlineReward";
		p.Until(() => { p.Run("click " + ex + "/CheckBox/btn_online"); return Active(on); });
		string btn = on + "/Btn_GetReward/Background", time = on + "/Time/Lable_Time_";
		string got0 = on + "/Reward/Item_Reward0/Spr_GetBg";
		Assert.StartsWith("00:0", PlayerSession.Label(time));
		Assert.Equal("Btn_02_1_gray", GameHost.Find(btn).GetComponent<UISlicedSprite>().spriteName);
		// not yet due: claiming does nothing
		p.Run("click " + on + "/Btn_GetReward");
		p.Run("wait 1");
		Assert.False(Active(got0));
		Assert.True(Active(on + "/Time"));
		// the server's online time reaches 300 s: the window turns the claim on; claiming is granted
		SrvGate.LMPassOnlineTime(300);
		p.Until(() => !Active(on + "/Time"));
		Assert.NotEqual("Btn_02_1_gray", GameHost.Find(btn).GetComponent<UISlicedSprite>().spriteName);
		p.Run("click " + on + "/Btn_GetReward");
		p.Until(() => Active(got0));
		Assert.True(Active(on + "/Time"));
		Assert.Contains(PlayerSession.Label(time), new[] { "00:10:00", "00:09:59" });	// the next tier's 10 minutes, counting down
		Assert.Equal(1, PlayerManager.Instance.GetMainPlayer().GetIntData("OnlineRewardID"));
		// the next reward is not due yet: claiming again is refused
		p.Run("click " + on + "/Btn_GetReward");
		p.Run("wait 1");
		Assert.False(Active(on + "/Reward/Item_Reward1/Spr_GetBg"));
		// and the server refuses it too when the request comes anyway
		NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(new MSGC2S_MISC_GETONLINEREWARD()));
		p.Run("wait 1");
		Assert.False(Active(on + "/Reward/Item_Reward1/Spr_GetBg"));
		Assert.Equal(1, PlayerManager.Instance.GetMainPlayer().GetIntData("OnlineRewardID"));
	}
}
