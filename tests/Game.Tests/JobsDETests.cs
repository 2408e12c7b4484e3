using System;
using UnityEngine;
using Xunit;

// Jobs of areas D (character, info, maps) and E (bag, items, storage, shops), run as a player runs them.
// A new warrior starts with a novice sword, 5 small HP potions and 3 small MP potions (server stand-in, AreaDE.cs).
[Collection("engine")]
public class JobsDETests : IDisposable
{
	const string Ui = PlayerSession.Ui;
	const string Hud = PlayerSession.Hud;
	const string Menu = Ui + "/Anchor(Center)/UIMainMenu";
	const string Sheet = Menu + "/UI_01Character/UI_CharacterEquip";
	const string Bag = Menu + "/UI_Package";
	const string Tips = Ui + "/Anchor(Center)/UI_GoodsTips";
	const string Shop = Menu + "/UIShop";

	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	static string Slot(int i)
	{
		return Bag + "/Package_Box/Box_PackageItem" + i;
	}

	static string Sprite(string path)
	{
		GameObject go = GameHost.Find(path);
		return go == null ? null : go.GetComponent<UISprite>().spriteName;
	}

	void Wait(string name, Func<bool> condition)
	{
		if (!p.Host.WaitUntil(condition, 15))
			Assert.Fail("timed out: " + name + "\n" + p.Show("UIRoot") + "\n" + p.Output);
	}

	// the head portrait of the HUD opens the main menu: its UIEventSend goes to the HUD's controller, as the prefab wires it
	void OpenMenu()
	{
		p.EnterWorld();
		p.Run("click " + Hud);
		p.Until(() => Sprite(Slot(2) + "/Icon") == "item_mp_1");
	}

	// D1: the head portrait opens the character sheet with the role's name, class and level, and the bag beside it
	[Fact]
	public void D1_HeadOpensCharacterSheet()
	{
		OpenMenu();
		Assert.Equal(p.Account, PlayerSession.Label(Sheet + "/Label_name"));
		Assert.Equal("Warrior", PlayerSession.Label(Sheet + "/Label_occ"));
		Assert.Equal("Lv.1", PlayerSession.Label(Sheet + "/Label_lv"));
		Assert.Equal("1000", PlayerSession.Label(Bag + "/Item_Gold/Label_Gold"));
	}

	// E1 and E2: the bag lists the role's goods; tapping one shows its tooltip
	[Fact]
	public void E1_E2_BagListsGoodsAndTooltip()
	{
		OpenMenu();
		Assert.Equal("3/48", PlayerSession.Label(Bag + "/Package_Content/Label_Capacity"));
		Assert.Equal("equip_sword_1", Sprite(Slot(0) + "/Icon"));
		Assert.Equal("item_hp_1", Sprite(Slot(1) + "/Icon"));
		Assert.Equal("5", PlayerSession.Label(Slot(1) + "/num"));
		p.Run("click " + Slot(1));
		p.Until(() => GameHost.Find(Tips + "/UIGoodsInfo/Base_Label") != null);
		Assert.Contains("Small HP Potion", PlayerSession.Label(Tips + "/UIGoodsInfo/Base_Label"));
		Assert.Equal("Use", PlayerSession.Label(Tips + "/UIGoodsInfo/Bottom/Btn_1/Label"));
	}

	// E3: using a potion from its tooltip takes one from the stack
	[Fact]
	public void E3_UsePotion()
	{
		OpenMenu();
		p.Run("click " + Slot(1));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_1");
		Wait("use1", () => PlayerSession.Label(Slot(1) + "/num") == "4");
		p.Run("click " + Slot(1));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_1");
		p.Until(() => PlayerSession.Label(Slot(1) + "/num") == "3");
	}

	// E4: the sword goes from the bag onto the weapon slot, and back
	[Fact]
	public void E4_EquipAndUnequip()
	{
		OpenMenu();
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => Sprite(Sheet + "/EquipBox_Group/Box_Equip_Weapon/Icon") == "equip_sword_1");
		p.Until(() => Sprite(Slot(0) + "/Icon") != "equip_sword_1");
		p.Run("click " + Sheet + "/EquipBox_Group/Box_Equip_Weapon");
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => Sprite(Slot(0) + "/Icon") == "equip_sword_1");
		Assert.NotEqual("equip_sword_1", Sprite(Sheet + "/EquipBox_Group/Box_Equip_Weapon/Icon"));
	}

	// E10: the portable shop opens from the bag; buying a sword costs its price in gold and adds it to the bag
	[Fact]
	public void E10_ShopBuy()
	{
		OpenMenu();
		p.Run("click " + Bag + "/Btn_FastShop");
		p.Until(() => GameHost.Find(Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02") != null);
		Assert.Contains("Novice Sword", PlayerSession.Label(Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/NameLabel"));
		Assert.Equal("100", PlayerSession.Label(Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/MoneyLabel"));
		p.Run("click " + Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/Btn_buy");
		Wait("buy", () => Sprite(Slot(3) + "/Icon") == "equip_sword_1");
		p.Run("click " + Shop + "/Btn_Return");
		Wait("buygold", () => PlayerSession.Label(Bag + "/Item_Gold/Label_Gold") == "900");
	}

	// E11 and E5: in the shop's sell view the bag lists what can be sold; selling the HP potions pays 5 x 10 gold.
	// Sorting the bag then moves the MP potion and the sword up to the first slots
	[Fact]
	public void E11_E5_SellThenSortBag()
	{
		OpenMenu();
		p.Run("click " + Bag + "/Btn_FastShop");
		p.Until(() => GameHost.Find(Shop + "/Check_Sell") != null);
		p.Run("click " + Shop + "/Check_Sell");
		Wait("sellview", () => Sprite(Slot(0) + "/Icon") == "item_hp_1");
		p.Run("click " + Slot(0));
		p.Run("click " + Shop + "/SellPanel/Btn_Sell");
		Wait("sell", () => Sprite(Slot(0) + "/Icon") != "item_hp_1");
		p.Run("click " + Shop + "/Btn_Return");
		Wait("sellgold", () => PlayerSession.Label(Bag + "/Item_Gold/Label_Gold") == "1050");
		Assert.Equal("equip_sword_1", Sprite(Slot(0) + "/Icon"));
		Assert.Null(Sprite(Slot(1) + "/Icon"));
		Assert.Equal("item_mp_1", Sprite(Slot(2) + "/Icon"));
		p.Run("click " + Bag + "/Equip_P/Btn_ClearUp");
		Wait("sort", () => Sprite(Slot(0) + "/Icon") == "item_mp_1");
		Assert.Equal("equip_sword_1", Sprite(Slot(1) + "/Icon"));
		Assert.Null(Sprite(Slot(2) + "/Icon"));
	}

	// E7: destroying the MP potions from their tooltip empties their slot
	[Fact]
	public void E7_DestroyItem()
	{
		OpenMenu();
		p.Run("click " + Slot(2));
		p.Run("click " + Tips + "/UIGoodsInfo/Btn_Remove");
		Wait("drop", () => Sprite(Slot(2) + "/Icon") == null);
		Assert.Equal("item_hp_1", Sprite(Slot(1) + "/Icon"));
	}

	// E9: the warehouse opens from the bag; the sword goes into it and comes back
	[Fact]
	public void E9_WarehouseDepositAndWithdraw()
	{
		const string Depot = Menu + "/UI_01Character/UI_Storage";
		OpenMenu();
		p.Run("click " + Bag + "/Btn_FastStorage");
		Wait("depot", () => PlayerSession.Label(Depot + "/Label_Capacity") == "0/48");
		// the warehouse slots stand shown in the prefab, and send their clicks to the warehouse window
		GameObject slot = GameHost.Find(Depot + "/Package_Box").transform.Find("Box_PackageItem0").gameObject;
		slot.SetActive(true);
		slot.GetComponent<UIEventSend>().uiController = GameHost.Find(Depot).GetComponent<UIStorage>();
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("deposit", () => PlayerSession.Label(Depot + "/Label_Capacity") == "1/48");
		Assert.Equal("equip_sword_1", Sprite(Depot + "/Package_Box/Box_PackageItem0/Icon"));
		Wait("deposited", () => Sprite(Slot(0) + "/Icon") != "equip_sword_1");
		p.Run("click " + Depot + "/Package_Box/Box_PackageItem0");
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("withdraw", () => PlayerSession.Label(Depot + "/Label_Capacity") == "0/48");
		Assert.Null(Sprite(Depot + "/Package_Box/Box_PackageItem0/Icon"));
		Assert.Contains("equip_sword_1", new[] { Sprite(Slot(0) + "/Icon"), Sprite(Slot(1) + "/Icon"), Sprite(Slot(2) + "/Icon") });
	}

	// E10: with too little money the shop refuses the sword with a tip, and the bag stays as it was
	[Fact]
	public void E10_ShopRefusesWithoutMoney()
	{
		const string Sword = Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/Btn_buy";
		OpenMenu();
		p.Run("click " + Bag + "/Btn_FastShop");
		p.Until(() => GameHost.Find(Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02") != null);
		for (int i = 0; i < 10; i++)
		{
			p.Run("click " + Sword);
			int slot = 3 + i;
			Wait("buy" + i, () => Sprite(Slot(slot) + "/Icon") == "equip_sword_1");
		}
		p.Run("click " + Sword);
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough money"));
		Assert.Null(Sprite(Slot(13) + "/Icon"));
		p.Run("click " + Shop + "/Btn_Return");
		Wait("nogold", () => PlayerSession.Label(Bag + "/Item_Gold/Label_Gold") == "0");
	}

	// D1: the sheet's detail tab shows the role's attributes from its player data
	[Fact]
	public void D1_DetailTabShowsAttributes()
	{
		const string Detail = Menu + "/UI_01Character/UI_002CharactercDetail/Attribute_Common";
		OpenMenu();
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		Wait("detail", () => PlayerSession.Label(Detail + "/Group02/Label_Health") == "200 / 200");
		Assert.Equal(p.Account, PlayerSession.Label(Detail + "/Group01/Label_Name"));
		Assert.Equal("1", PlayerSession.Label(Detail + "/Group01/Label_Lv"));
		Assert.Null(GameHost.Find(Sheet));
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_EquipInfo");
		Wait("equiptab", () => PlayerSession.Label(Sheet + "/Label_name") == p.Account);
	}

	// D2: the fight-power button asks for the breakdown; the window shows the total, which grows with the sword worn
	[Fact]
	public void D2_FightPowerBreakdown()
	{
		const string Power = Ui + "/Anchor(TopLeft)/Btn_PowerSplit";
		const string Total = Ui + "/Anchor(Center)/UIAttackValueShow/AttackValue";
		OpenMenu();
		p.Run("click " + Power);
		Wait("power", () => PlayerSession.Label(Total) == "100");
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("worn", () => Sprite(Sheet + "/EquipBox_Group/Box_Equip_Weapon/Icon") == "equip_sword_1");
		p.Run("click " + Power);
		Wait("power2", () => PlayerSession.Label(Total) == "110");
	}
}
