using System;
using UnityEngine;
using Xunit;

// Jobs of areas F (equipment enhancement) and G (skills & soul-refine).
[Collection("engine")]
public class JobsFGTests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Menu = Ui + "/Anchor(Center)/UIMainMenu";

	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	// the HUD's head portrait opens the main menu
	void OpenMainMenu()
	{
		p.Run("click " + PlayerSession.Hud);
		p.Until(() => GameHost.Find(Menu) != null);
	}

	const string Skill = Menu + "/UI_06Skill/UISkill";

	// the world entered, the role knows its first skill; the main menu's skill tab is open on it
	void OpenSkills()
	{
		p.EnterWorld();
		p.Until(() => UnitySingleton<DataManager>.Instance.GetMainPlayerSkill(1001) != null);
		OpenMainMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Skill");
		p.Until(() => PlayerSession.Label(Skill + "/Skill_Detail/Lab_SkllLv") == "1/2");
	}

	// G1: raising the first skill costs its gold; the window shows the new level and the gold left
	[Fact]
	public void G1_UpgradeSkill()
	{
		OpenSkills();
		Assert.Equal("1000", PlayerSession.Label(Skill + "/CurGold"));
		Assert.Equal("Slash[1/2]", PlayerSession.Label(Skill + "/SkillNewPanel/Grid/ItemSkill_0/Label_Name"));
		p.Run("click " + Skill + "/Skill_Detail/Btn_LevelUp");
		p.Until(() => PlayerSession.Label(Skill + "/Skill_Detail/Lab_SkllLv") == "2/2");
		Assert.Equal("900", PlayerSession.Label(Skill + "/CurGold"));
		Assert.Equal("Slash[2/2]", PlayerSession.Label(Skill + "/SkillNewPanel/Grid/ItemSkill_0/Label_Name"));
		Assert.Equal("This skill is at its highest level", PlayerSession.Label(Skill + "/Skill_Detail/NextLvLabs/Label_NextDescription"));
		// at the top level the window says so, and a second request changes nothing
		p.Run("click " + Skill + "/Skill_Detail/Btn_LevelUp");
		p.Run("wait 1");
		Assert.Equal("2/2", PlayerSession.Label(Skill + "/Skill_Detail/Lab_SkllLv"));
		Assert.Equal("900", PlayerSession.Label(Skill + "/CurGold"));
	}

	const string Bag = Menu + "/UI_Package";
	const string Streng = Menu + "/UI_05EquipForge/01EquipStreng";

	// F1: the worn sword, put into the strengthen window, shows its level and price (xml_other_goodsupgrade);
	// Btn_Start raises it to +1 for 100 gold, and the window and the bag slot show the new level
	[Fact]
	public void F1_StrengthenEquipment()
	{
		p.EnterWorld();
		OpenMainMenu();
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PlayerEquipment.Count > 0);
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");
		p.Until(() => GameHost.Find(Streng + "/Buttons/Btn_Start") != null);
		// the forge's bag lists the worn gear; the sword's tooltip puts it into the window
		p.Run("click " + Bag + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "0/1");
		Assert.Equal("[ffffff]Novice Sword[-]", PlayerSession.Label(Streng + "/Label_Name"));
		Assert.Equal("100", PlayerSession.Label(Streng + "/Label_Money"));
		Assert.Equal("1000", PlayerSession.Label(Bag + "/Item_Gold/Label_Gold"));
		p.Run("click " + Streng + "/Buttons/Btn_Start");
		p.Until(() => PlayerSession.Label(Streng + "/Label_StrengLv") == "1/1");
		Assert.Equal("[ffffff]Novice Sword[-]+1", PlayerSession.Label(Streng + "/Label_Name"));
		Assert.Equal("900", PlayerSession.Label(Bag + "/Item_Gold/Label_Gold"));
		Assert.Equal("+1", PlayerSession.Label(Bag + "/Package_Box/Box_PackageItem0/Label_Strength"));
		Assert.Equal("200", PlayerSession.Label(Streng + "/Label_Money"));
		// at the role's level the window says so instead of offering the button
		Assert.Null(GameHost.Find(Streng + "/Buttons/Btn_Start"));
		Assert.NotNull(GameHost.Find(Streng + "/Label_Tip"));
	}
}
