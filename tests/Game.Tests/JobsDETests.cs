using System;
using UnityEngine;
using Xunit;

// Jobs of areas D (character, info, maps) and E (bag, items, storage, shops), run as a player runs them.
// A new warrior starts with a novice sword, 5 small HP potions, 3 small MP potions and a novice gift pack (server stand-in, CharacterAndBag.cs).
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
		Assert.Equal("4/48", PlayerSession.Label(Bag + "/Package_Content/Label_Capacity"));
		Assert.Equal("equip_sword_1", Sprite(Slot(0) + "/Icon"));
		Assert.Equal("item_hp_1", Sprite(Slot(1) + "/Icon"));
		Assert.Equal("5", PlayerSession.Label(Slot(1) + "/num"));
		p.Run("click " + Slot(1));
		p.Until(() => GameHost.Find(Tips + "/UIGoodsInfo/Base_Label") != null);
		Assert.Contains("Small HP Potion", PlayerSession.Label(Tips + "/UIGoodsInfo/Base_Label"));
		Assert.Equal("Use", PlayerSession.Label(Tips + "/UIGoodsInfo/Bottom/Btn_1/Label"));
	}

	// E3: using a potion from its tooltip takes one from the stack; the level-1 gift pack opens into the level-5
	// one, which the level-1 role is refused with a tip; a bigger stack of potions is used by a count, not at full HP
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
		p.Run("click " + Slot(3));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_1");
		Wait("gift", () => Sprite(Slot(3) + "/Icon") == "item_gift_2");
		p.Run("click " + Slot(3));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_1");
		Wait("refused", () => p.Show("UIRoot").Contains("Level too low"));
		Assert.Equal("item_gift_2", Sprite(Slot(3) + "/Icon"));
		// a stack of more than five (the potion's Batch) goes to the count dialog, which tells a role at full HP so
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		int potions = me.GetSameGoodsNum("hp_potion_small") + 3;
		Gm("give hp_potion_small 3", "given 3 hp_potion_small");
		p.Run("click " + Hud);
		Wait("stack", () => Sprite(Slot(1) + "/Icon") == "item_hp_1" && PlayerSession.Label(Slot(1) + "/num") == potions.ToString());
		p.Run("click " + Slot(1));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_1");
		Wait("full", () => p.Show("UIRoot").Contains("Your HP is full"));
		Assert.Equal(potions, me.GetSameGoodsNum("hp_potion_small"));
	}

	// E4: the sword goes from the bag onto the weapon slot, and back; a better sword given pops up with its attack
	// (the Iron Sword's 20 against the Novice Sword's 10) and is worn from the pop-up, the HUD's total rising by as much
	[Fact]
	public void E4_EquipAndUnequip()
	{
		const string NewGoods = Ui + "/Anchor(Bottom)/UINewGoods", Power = Ui + "/Anchor(TopLeft)/Btn_PowerSplit/Lab_Power";
		OpenMenu();
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => Sprite(Sheet + "/EquipBox_Group/Box_Equip_Weapon/Icon") == "equip_sword_1");
		p.Until(() => Sprite(Slot(0) + "/Icon") != "equip_sword_1");
		p.Run("click " + Sheet + "/EquipBox_Group/Box_Equip_Weapon");
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		p.Until(() => Sprite(Slot(0) + "/Icon") == "equip_sword_1");
		Assert.NotEqual("equip_sword_1", Sprite(Sheet + "/EquipBox_Group/Box_Equip_Weapon/Icon"));
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("hud", () => PlayerSession.Label(Power) == "110");
		p.Gm("give sword_iron 1");
		Wait("popup", () => PlayerSession.Label(NewGoods + "/ValueLabel") == "20");
		Assert.Equal("equip_sword_2", Sprite(NewGoods + "/SprIcon"));
		p.Run("click " + NewGoods + "/Btn_Equip");
		Wait("better", () => PlayerSession.Label(Power) == "120");
		Assert.Null(GameHost.Find(NewGoods));
		Assert.Equal("sword_iron", UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(10).OrgName);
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
		Wait("buy", () => Sprite(Slot(4) + "/Icon") == "equip_sword_1");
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
		Assert.Equal("item_gift_1", Sprite(Slot(1) + "/Icon"));
		Assert.Equal("equip_sword_1", Sprite(Slot(2) + "/Icon"));
		Assert.Null(Sprite(Slot(3) + "/Icon"));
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
			int slot = 4 + i;
			Wait("buy" + i, () => Sprite(Slot(slot) + "/Icon") == "equip_sword_1");
		}
		p.Run("click " + Sword);
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough money"));
		Assert.Null(Sprite(Slot(14) + "/Icon"));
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
		Wait("count", () => PlayerSession.Label(Sheet + "/Btn_BgPower/Label_power") == "100");	// the tab's power counted up (1 s), and its count
		p.Run("wait 0.1");	// ended (its next fixed step) before the sword changes it
		// the sword worn with the sheet open: the sheet's power follows (100 -> 110) and the attack its addons (12 - 17 -> 15 - 22), also signed in again
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("power", () => PlayerSession.Label(Sheet + "/Btn_BgPower/Label_power") == "110");
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		Wait("attack", () => PlayerSession.Label(Detail + "/Group02/Label_PhyAtk") == "15 - 22");
		p.EnterAgain();
		p.Run("click " + Hud);
		p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_DetailInfo");
		Wait("again", () => PlayerSession.Label(Detail + "/Group02/Label_PhyAtk") == "15 - 22");
	}

	// D2: the fight-power button asks for the breakdown; the window shows the total, which grows with the sword worn
	// (and the HUD's total with it), and its rows the share of the role and of the equipment; an Iron Sword worn (20)
	// with a Ruby Lv1 inlaid in the cube (15) shows in the Equipment row and the Gems row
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
		Wait("hud", () => PlayerSession.Label(Power + "/Lab_Power") == "110");	// the HUD's total follows at once
		p.Run("click " + Power);
		Wait("power2", () => PlayerSession.Label(Total) == "110");
		// the rows of the power-split table: the role's own share and the sword's
		string rows = p.Show(Ui + "/Anchor(Center)/UIAttackValueShow/ItemList/Grid");
		Assert.Contains("AttackValueLabel label=\"+100\"\n    NameLabel label=\"Role\"", rows);
		Assert.Contains("AttackValueLabel label=\"+10\"\n    NameLabel label=\"Equipment\"", rows);
		p.Gm("give sword_iron 1");
		Wait("popup", () => PlayerSession.Label(Ui + "/Anchor(Bottom)/UINewGoods/ValueLabel") == "20");
		p.Run("click " + Ui + "/Anchor(Bottom)/UINewGoods/Btn_Equip");
		p.Gm("give gem_ruby_1 1", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("gem_ruby_1") == 1);
		p.Run("click " + Menu + "/CheckButtons/Check_Shop");
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("inlay", () => Sprite(Menu + "/UIMagicCube/UIInlay/Btn_Goods/GoodsIcon") == "equip_sword_2");
		p.Run("click " + Bag + "/CheckTyep/Btn_MagicStone");
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("confirm", () => GameHost.Find("UIRoot/Camera/MessageTip(Clone)/btn_OK") != null);
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("hud2", () => PlayerSession.Label(Power + "/Lab_Power") == "135");
		p.Run("click " + Power);
		Wait("power3", () => PlayerSession.Label(Total) == "135");
		rows = p.Show(Ui + "/Anchor(Center)/UIAttackValueShow/ItemList/Grid");
		Assert.Contains("AttackValueLabel label=\"+20\"\n    NameLabel label=\"Equipment\"", rows);
		Assert.Contains("AttackValueLabel label=\"+15\"\n    NameLabel label=\"Gems\"", rows);
	}

	// D5: the sheet's strengthen-activation button lists the set bonuses of the table; a new role's bare gear has none active
	[Fact]
	public void D5_StrengthActivationView()
	{
		const string Table = Ui + "/Anchor(Center)/UIStrengthActivation(Clone)/Panel/Table";
		const string Rows = Table + "/StrengthItem";
		OpenMenu();
		p.Run("click " + Sheet + "/Btn_StrengthAct");
		Wait("strenact", () => PlayerSession.Label(Rows + "02/LabelLevel") == "All gear +6");
		Assert.Equal("All gear +3", PlayerSession.Label(Rows + "01/LabelLevel"));
		Assert.Equal("HP+120\nPhysical attack+30\n", PlayerSession.Label(Rows + "02/LabelAttribute"));
		Assert.Equal("Not active", PlayerSession.Label(Rows + "01/LabelState"));
	}

	// E6: on the bag's fourth page the first locked slot opens for free; a farther one asks for gems, which a new role lacks
	[Fact]
	public void E6_ExpandBagSlots()
	{
		OpenMenu();
		for (int i = 0; i < 3; i++)
			p.Run("click " + Bag + "/Btn_Page_Right");
		p.Run("click " + Slot(0));
		Wait("expand", () => PlayerSession.Label(Bag + "/Package_Content/Label_Capacity") == "4/49");
		// the next one opens in time: the slot counts down
		p.Run("click " + Slot(1));
		Wait("timed", () => (PlayerSession.Label(Slot(1) + "/num") ?? "").Contains(":"));
		p.Run("click " + Slot(2));
		Wait("ask", () => p.Show("UIRoot").Contains("Open 2 more slots for 20 gems?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal("4/49", PlayerSession.Label(Bag + "/Package_Content/Label_Capacity"));
		// signed in again: the slot opened, the count down and the price from there are kept
		p.EnterAgain();
		p.Run("click " + Hud);
		Wait("menu", () => Sprite(Slot(2) + "/Icon") == "item_mp_1");
		for (int i = 0; i < 3; i++)
			p.Run("click " + Bag + "/Btn_Page_Right");
		Wait("kept", () => PlayerSession.Label(Bag + "/Package_Content/Label_Capacity") == "4/49" && (PlayerSession.Label(Slot(1) + "/num") ?? "").Contains(":"));
		p.Run("click " + Slot(2));
		Wait("ask again", () => p.Show("UIRoot").Contains("Open 2 more slots for 20 gems?"));
	}

	// E12: the mall lists the potions for gems; buying two asks 4 gems, which a new role lacks: the bag stays as it was
	[Fact]
	public void E12_MallRefusesWithoutGems()
	{
		const string Mall = Ui + "/Anchor(Center)/UIMall";
		const string Buy = Ui + "/Anchor(Center)/UIBuy";
		OpenMenu();
		p.Run("click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Shop");
		Wait("mall", () => PlayerSession.Label(Mall + "/MallPanel/Grid/MallItem00/New/NewMobey") == "2");
		Assert.Contains("Small HP Potion", PlayerSession.Label(Mall + "/MallPanel/Grid/MallItem00/NameLabel"));
		Assert.Equal("0", PlayerSession.Label(Mall + "/goldlabel"));
		p.Run("click " + Mall + "/MallPanel/Grid/MallItem00/Btn_Buy");
		p.Run("click " + Buy + "/Btn_Add");
		Wait("two", () => PlayerSession.Label(Buy + "/AllCostNum") == "4");
		p.Run("click " + Buy + "/Btn_OK");
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal("5", PlayerSession.Label(Slot(1) + "/num"));
		Assert.Null(Sprite(Slot(4) + "/Icon"));
	}

	const string WorldMap = Ui + "/Anchor(Center)/UIMap/WorldMap";

	// opens the area map from the mini-map (showing the map's name), then the world map
	void OpenWorldMap()
	{
		p.EnterWorld();
		Wait("minimap", () => PlayerSession.Label(Ui + "/Anchor(TopRight)/MapUI/MapName/Label_MapName") == "Peach Garden Village");
		p.Run("click " + Ui + "/Anchor(TopRight)/MapUI");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIMap/CurMap/Label_Pos") != null);
		p.Run("click " + Ui + "/Anchor(Center)/UIMap/Btn_World");
		p.Until(() => GameHost.Find(WorldMap) != null);
	}

	// D7: a tap on the area map's picture (the 32 x 32 scene drawn in its 500 x 500 room) walks the role to the world point
	// under it; the world map shows a map's name and safety; a map above the role's level is refused with a tip; once
	// the level is reached, its way there walks the role into it, and the way back at once out again
	[Fact]
	public void D7_WorldMap()
	{
		OpenWorldMap();
		p.Run("click " + Ui + "/Anchor(Center)/UIMap/Btn_CurMap");
		Vector3 at = UnitySingleton<UIManager>.Instance.uiCamera.WorldToScreenPoint(GameHost.Find(Ui + "/Anchor(Center)/UIMap/CurMap/UIMAP/UIMAP").transform.position);
		float unit = 500f / 32 * UnitySingleton<GameApp>.Instance.ScreenScale;	// the screen pixels of a world unit
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		foreach (Vector2 to in new[] { new Vector2(2f, 1f), new Vector2(26f, 21f) })
		{
			p.Run("tap " + (at.x + (to.x - 16f) * unit) + " " + (at.y + (to.y - 16f) * unit));
			Wait("walked", () => Vector2.Distance(new Vector2(me.GetPosition().x, me.GetPosition().z), to) < 0.5f);
		}
		p.Run("click " + Ui + "/Anchor(Center)/UIMap/Btn_World");
		p.Run("click " + WorldMap + "/mapPanel/map101");
		Wait("map101", () => PlayerSession.Label(WorldMap + "/minmap/MapNameLabel") == "Peach Garden Village");
		Assert.Equal("Area: Safe", PlayerSession.Label(WorldMap + "/minmap/DescLabel"));
		p.Run("click " + WorldMap + "/minmap/Btn_Hide");
		p.Run("click " + WorldMap + "/mapPanel/map102");
		Wait("level", () => p.Show("UIRoot").Contains("Your level is too low"));
		Assert.Null(GameHost.Find(WorldMap + "/minmap"));
		// at level 5 the way there walks to the exit (xml_other_maptransmitinfo) and into the next map
		Gm("addexp 2400", "level 5, exp 2500");
		p.Run("click " + WorldMap + "/mapPanel/map102");
		Wait("map102", () => PlayerSession.Label(WorldMap + "/minmap/MapNameLabel") == "Yellow Turban Plains");
		p.Run("click " + WorldMap + "/minmap/Btn_FindWay");
		p.Until(() => MapId == 102 && PlayerSession.Label(Ui + "/Anchor(TopRight)/MapUI/MapName/Label_MapName") == "Yellow Turban Plains", 60);
		// arrived a step off the exit back, whose way walks there and out
		p.Run("click " + Ui + "/Anchor(TopRight)/MapUI");
		p.Run("click " + Ui + "/Anchor(Center)/UIMap/Btn_World");
		p.Run("click " + WorldMap + "/mapPanel/map101");
		Wait("map101", () => PlayerSession.Label(WorldMap + "/minmap/MapNameLabel") == "Peach Garden Village");
		p.Run("click " + WorldMap + "/minmap/Btn_FindWay");
		p.Until(() => MapId == 101, 60);
	}

	// D8: teleporting from the world map: the free VIP teleport offers VIP to a role without it, and the
	// gem teleport, once confirmed, is refused for lack of gems: the role stays on its map
	[Fact]
	public void D8_TeleportNeedsVipOrGems()
	{
		OpenWorldMap();
		p.Run("click " + WorldMap + "/mapPanel/map1001");
		Wait("map1001", () => PlayerSession.Label(WorldMap + "/minmap/DescLabel") == "Area: PK");
		Assert.Equal("VIP teleports today: 0/0", PlayerSession.Label(WorldMap + "/minmap/Btn_VipTransmit/VipLable"));
		// the VIP description opens and closes
		p.Run("click " + WorldMap + "/minmap/Btn_VipDesc");
		Assert.NotNull(GameHost.Find(WorldMap + "/minmap/DescPanel"));
		p.Run("click " + WorldMap + "/minmap/Btn_Close");
		Assert.Null(GameHost.Find(WorldMap + "/minmap/DescPanel"));
		p.Run("click " + WorldMap + "/minmap/Btn_VipTransmit");
		Wait("vip", () => p.Show("UIRoot").Contains("Only VIPs teleport for free"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_Cancel");
		p.Run("click " + WorldMap + "/minmap/Btn_CostTransmit");
		Wait("ask", () => p.Show("UIRoot").Contains("Teleport there for 5 gems?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough gems"));
		Assert.Equal(101u, UnitySingleton<SceneManager>.Instance.CurMapID);
	}

	const string Union = Menu + "/UI_TradeUnion";

	// founds a trade union of the role's own from the main menu's union tab (area J's job)
	void FoundUnion()
	{
		const string List = Union + "/GoTrade";
		OpenMenu();
		p.Run("click " + Menu + "/CheckButtons/Check_Trade");
		p.Until(() => GameHost.Find(List + "/Btn_01") != null);
		p.Run("click " + List + "/Btn_01");
		p.Until(() => PlayerSession.Label(List + "/CreateTrade/Label_Money") == SrvGate.FAMILY_CREATE_GOLD.ToString());
		string name = "U" + p.Account.Substring(1, 5);
		p.Run("input " + List + "/CreateTrade/Input_TradeName " + name);
		p.Run("click " + List + "/CreateTrade/Btn_Create");
		p.Until(() => PlayerSession.Label(Union + "/TradeManager/TradeMember/ManagerDetail/Label_Name") == name);
	}

	// E14: the union's shop prices its goods in union contribution; a new union's founder has none to pay with
	[Fact]
	public void E14_UnionShopNeedsContribution()
	{
		FoundUnion();
		p.Run("click " + Union + "/TradeManager/Btn_Shop");
		Wait("shop", () => PlayerSession.Label(Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/MoneyLabel") == "100");
		Assert.Equal("Icon_0058", Sprite(Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/moneyIcon"));
		p.Run("click " + Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item02/Btn_buy");
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough union contribution"));
		Assert.Null(Sprite(Slot(4) + "/Icon"));
	}

	// D6: a union member's sheet shows the union's blessing; its info lists the bonuses of the union's level,
	// and the blessing pages go through the levels
	[Fact]
	public void D6_UnionBlessingInfo()
	{
		const string Info = Ui + "/Anchor(Center)/UITradeInfo";
		const string Bless = Ui + "/Anchor(Center)/UITradeBless";
		FoundUnion();
		p.Run("click " + Menu + "/CheckButtons/Check_Character");
		Wait("sheet", () => PlayerSession.Label(Sheet + "/Btn_BuffInfo/Label_Level") == "1");
		p.Run("click " + Sheet + "/Btn_BuffInfo");
		Wait("info", () => PlayerSession.Label(Info + "/Label_Lv") == "Union blessing Lv.1");
		Assert.Equal("+50\n+10", PlayerSession.Label(Info + "/CurLevelInfo/Label_ProNum"));
		Assert.Equal("HP\nPhysical attack", PlayerSession.Label(Info + "/CurLevelInfo/Label_ProDesc"));
		p.Run("click " + Info + "/Btn_BuffInfo");
		Wait("bless", () => PlayerSession.Label(Bless + "/BlessInfo/Label_Pro/Label_ProNum") == "+50\n+10");
		p.Run("click " + Bless + "/Btn_Page_Right");
		Wait("page2", () => PlayerSession.Label(Bless + "/BlessInfo/Label_Pro/Label_ProNum") == "+100\n+20");
		Assert.Equal("2", PlayerSession.Label(Bless + "/BlessInfo/Label_BlessLv_"));
	}

	// D4: the sheet's title tab lists the titles; a new role rises to the first, which asks for no prestige; with the
	// 100 prestige of two escorts of the best envoy (called and finished at once for gems), kept after signing in
	// again, it rises to the second; signed in again, it holds the second (the third out of reach), whose salary it is paid
	[Fact]
	public void D4_RiseToFirstTitle()
	{
		const string Title = Menu + "/UI_01Character/UITitle", Express = Ui + "/Anchor(Center)/UIExpress", Tip = "UIRoot/Camera/MessageTip(Clone)";
		p.EnterWorld();
		p.Gm("addgem 140", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem == 140);
		p.JoinActivity("护送使者");
		Wait("escort", () => PlayerSession.Label(Express + "/LNum") == "3");
		for (int n = 1; n <= 2; n++)
		{
			p.Run("click " + Express + "/Choose");
			Wait("envoy", () => PlayerSession.Label(Express + "/UIChoose/LName") == "[ff8000]Envoy: [-]信使");
			p.Run("click " + Express + "/UIChoose/Call");
			Wait("call", () => p.Show(Tip).Contains("Call 丞相 directly for 50 gems?"));
			p.Run("click " + Tip + "/btn_OK");
			Wait("called", () => PlayerSession.Label(Express + "/UIChoose/LName") == "[ff8000]Envoy: [-]丞相");
			p.Run("click " + Express + "/UIChoose/Start");
			Wait("started", () => GameHost.Find(Express + "/Finish") != null);
			p.Run("click " + Express + "/Finish");
			Wait("finish", () => p.Show(Tip).Contains("Finish the escort now for 20 gems?"));
			p.Run("click " + Tip + "/btn_OK");
			Wait("done", () => p.Show(Tip).Contains("Escort done: 5000 gold, 50 prestige"));
			p.Run("click " + Tip + "/btn_Close");
		}
		Action titles = () =>	//signed in again, the sheet's title tab
		{
			p.EnterAgain();
			p.Run("click " + Hud);
			Wait("menu", () => Sprite(Slot(2) + "/Icon") == "item_mp_1");
			p.Run("click " + Menu + "/UI_01Character/CheckBox_ChaType/Btn_Designation");
		};
		titles();
		Wait("titles", () => PlayerSession.Label(Title + "/TitleList/TitlePanel/Grid/TitleItem01/Label") == "[ffffff]Sergeant[-]");
		Assert.Equal("100", PlayerSession.Label(Title + "/PresLabel"));
		p.Run("click " + Title + "/UpBtn");
		Wait("risen", () => PlayerSession.Label(Title + "/CurTitle/titlelabel") == "Militia");
		Assert.Equal("[6F6F6F]Militia[-]", PlayerSession.Label(Title + "/TitleList/TitlePanel/Grid/TitleItem00/Label"));
		Assert.Equal("Sergeant", PlayerSession.Label(Title + "/CheckTitle/titlelabel"));
		p.Run("click " + Title + "/UpBtn");
		Wait("second", () => PlayerSession.Label(Title + "/CurTitle/titlelabel") == "Sergeant");
		titles();
		Wait("kept", () => PlayerSession.Label(Title + "/CurTitle/titlelabel") == "Sergeant");
		Assert.Equal("[6F6F6F]Sergeant[-]", PlayerSession.Label(Title + "/TitleList/TitlePanel/Grid/TitleItem01/Label"));
		Assert.Equal("Btn_02_1_gray", Sprite(Title + "/UpBtn/bg"));
		Player me = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		int money = me.pMoney;
		string salary = Ui + "/Anchor(Center)/UIExercise/Reward/Task/Grid/0Item_Task12";
		p.Run("click " + Title + "/GetBtn");
		Wait("salary", () => PlayerSession.Label(salary + "/GoodsNumLabel") == "200");
		p.Run("click " + salary + "/btn_Get");
		Wait("paid", () => me.pMoney == money + 200);
	}

	// D3: a second role finds the first in the fight-power ranking and inspects it: the window shows its name, class and the sword it wears
	[Fact]
	public void D3_InspectAnotherPlayerFromTheRanking()
	{
		const string Rank = Ui + "/Anchor(Center)/UIRank/RankNomal/RankList/Grid/rItem";
		const string Role = Ui + "/Anchor(Center)/UICheckInfo/RolePanel";
		p.EnterWithSword();
		p.Gm("addexp 177000");	// the top level: ranked among the first, whatever roles the server holds
		p.Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel == 40);
		p.Run("click " + Menu + "/CheckButtons/Check_Forge");	// the sword strengthened to +1, which the inspector sees
		p.Run("click " + Slot(0));
		p.Run("click " + Tips + "/UIGoodsInfo/Bottom/Btn_2");
		Wait("strengthen", () => PlayerSession.Label(Menu + "/UI_05EquipForge/01EquipStreng/Label_StrengLv") == "0/40");
		p.Run("click " + Menu + "/UI_05EquipForge/01EquipStreng/Buttons/Btn_Start");
		Wait("strengthened", () => PlayerSession.Label(Slot(0) + "/Label_Strength") == "+1");
		EngineHost.Reset();
		string other = "b" + p.Account.Substring(1);
		p.SignInAndEnterServer(other);
		p.CreateRole(other);
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == other);
		p.Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Rank");
		string row = null;
		Wait("rank", () =>
		{
			for (int i = 0; i < 28 && row == null; i++)
				if (PlayerSession.Label(Rank + i.ToString("00") + "/labName") == p.Account)
					row = Rank + i.ToString("00");
			return row != null;
		});
		p.Run("click " + row + "/BtnShow");
		Wait("inspect", () => PlayerSession.Label(Role + "/NameLable") == p.Account);
		Assert.Equal("Warrior", PlayerSession.Label(Role + "/Detail/Label_Profession"));
		Assert.Equal("equip_sword_1", Sprite(Role + "/EquipBox_Group/Box_Equip_Weapon/Icon"));
		Assert.Equal(" [00ff00]+1[-]", PlayerSession.Label(Role + "/EquipBox_Group/Box_Equip_Weapon/Strenglevel"));
	}

	// E15: the bottom bar's gift button shows the novice gift pack and the next one; opening it pays 200 gold,
	// two HP potions and the level-5 pack, which stays shut below level 5 (the button goes away)
	[Fact]
	public void E15_LevelUpGiftPack()
	{
		const string Gift = Ui + "/Anchor(Center)/UI_LevelUpAward(Clone)";
		OpenMenu();
		p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/Btn_LevelUpAward") != null);
		p.Run("click " + Ui + "/Anchor(Bottom)/Btn_LevelUpAward");
		Wait("gift", () => PlayerSession.Label(Gift + "/openlabel") == "Open your Novice Gift Pack!");
		Assert.Equal("Next gift pack at level 5", PlayerSession.Label(Gift + "/nextopenlabel"));
		p.Run("click " + Gift + "/btn_open");
		Wait("opened", () => PlayerSession.Label(Slot(1) + "/num") == "7");
		Wait("gold", () => PlayerSession.Label(Bag + "/Item_Gold/Label_Gold") == "1200");
		Wait("next pack", () => Sprite(Slot(3) + "/Icon") == "item_gift_2");
		p.Until(() => GameHost.Find(Ui + "/Anchor(Bottom)/Btn_LevelUpAward") == null);
	}

	// E8: a level-20 steel sword bought in the shop breaks down, from its tooltip, into two rubies
	[Fact]
	public void E8_DecomposeEquipment()
	{
		const string Steel = Shop + "/ShopPanel/GoodsPanel/Grid/Shop_Item03";
		OpenMenu();
		p.Run("click " + Bag + "/Btn_FastShop");
		p.Until(() => PlayerSession.Label(Steel + "/MoneyLabel") == "300");
		p.Run("click " + Steel + "/Btn_buy");
		Wait("buy", () => Sprite(Slot(4) + "/Icon") == "equip_sword_3");
		p.Run("click " + Shop + "/Btn_Return");
		p.Run("click " + Slot(4));
		p.Run("click " + Tips + "/UIGoodsInfo/Btn_Decompose");
		Wait("ask", () => p.Show("UIRoot").Contains("down into materials?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("broken", () => Sprite(Slot(4) + "/Icon") == "gem_ruby_1");
		Assert.Equal("2", PlayerSession.Label(Slot(4) + "/num"));
	}

	// E13: the mall's fashion tab lists the robe for 150 gems; trying it on and buying it is refused for lack of gems
	[Fact]
	public void E13_FashionShop()
	{
		const string Fashion = Ui + "/Anchor(Center)/UIMall/UIFashion";
		OpenMenu();
		p.Run("click " + Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_Shop");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIMall/MallPanel/Grid/MallItem00/New/NewMobey") == "2");
		p.Run("click " + Ui + "/Anchor(Center)/UIMall/CheckFashion");
		Wait("fashion", () => PlayerSession.Label(Fashion + "/ItemPanel/Grid/MallItem00/New/NewMobey") == "150");
		Assert.Contains("Red Silk Robe", PlayerSession.Label(Fashion + "/ItemPanel/Grid/MallItem00/NameLabel"));
		p.Run("click " + Fashion + "/ItemPanel/Grid/MallItem00");
		p.Run("click " + Fashion + "/Btn_Buy");
		Wait("refused", () => p.Show("UIRoot").Contains("Not enough gems"));
	}

	const string ChatMenu = PlayerSession.Chat;

	// a GM line in the chat (I5's console); waits for its result in the chat
	void Gm(string line, string reply)
	{
		p.Gm(line, () => PlayerSession.LastChatLine().EndsWith(reply));
	}

	static uint MapId
	{
		get { return UnitySingleton<SceneManager>.Instance.CurMapID; }
	}

	// C16: at level 15 (EXP by a GM line) the home-city button stands on the HUD of the second map (reached by the
	// world map's gem teleport, gems by a GM line); it asks first, then takes the player back to the start map
	[Fact]
	public void C16_ReturnToHomeCity()
	{
		const string Home = Ui + "/Anchor(TopRight)/Function/Btn_ReturnCity";
		p.EnterWorld();
		Gm("addexp 30000", "level 17, exp 30100");
		Gm("addgem 5", "gems 5");
		Assert.Null(GameHost.Find(Home));
		p.Run("click " + Ui + "/Anchor(TopRight)/MapUI");
		p.Until(() => PlayerSession.Label(Ui + "/Anchor(Center)/UIMap/CurMap/Label_Pos") != null);
		p.Run("click " + Ui + "/Anchor(Center)/UIMap/Btn_World");
		p.Until(() => GameHost.Find(WorldMap) != null);
		p.Run("click " + WorldMap + "/mapPanel/map102");
		Wait("map102", () => PlayerSession.Label(WorldMap + "/minmap/MapNameLabel") == "Yellow Turban Plains");
		p.Run("click " + WorldMap + "/minmap/Btn_CostTransmit");
		Wait("teleport", () => p.Show("UIRoot").Contains("Teleport there for 5 gems?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("there", () => MapId == 102 && GameHost.Find(Home) != null);
		p.Run("click " + Home);
		Wait("ask", () => p.Show("UIRoot").Contains("Return to the home city?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("home", () => MapId == 101 && PlayerSession.Label(Hud + "/Label_Name") == p.Account);
	}

	// D10: a role without a camp that enters the world at level 20 (EXP by a GM line) is asked to choose one;
	// the third banner leaves it to the server: the camp of fewer roles, which the box recommends (its mark stands
	// over camp 1's banner at x 64); the role keeps it when it signs in again
	[Fact]
	public void D10_ChooseCamp()
	{
		const string Camp = Ui + "/Anchor(Center)/UI_ChoiseCamp(Clone)";
		p.EnterWorld();
		Gm("addexp 40000", "level 20, exp 40100");
		Assert.Null(GameHost.Find(Camp));
		p.EnterAgain();
		Wait("ask", () => GameHost.Find(Camp) != null);
		int fewer = GameHost.Find(Camp + "/ObjRecommend").transform.localPosition.x == 64 ? 1 : 2;
		p.Run("click " + Camp + "/Camp_03");
		Wait("chosen", () => GameHost.Find(Camp) == null && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == fewer);
		p.EnterAgain();
		Assert.Equal(fewer, UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp);
	}

	// C22, C18, C21 and C20: reaching level 37 (EXP by a GM line) the guide announces the new function, whose icon
	// flies to the HUD when tapped; the HUD of the next sign-in has the time-space key button, which refuses without a
	// key; with one (a GM line) the server asks first in a script box; confirmed, the key opens the rift (map 600),
	// whose countdown shows below, and the button says the player is in it already
	[Fact]
	public void C22_C18_C21_C20_TimeSpaceKeyOpensTheRift()
	{
		const string Key = Ui + "/Anchor(TopRight)/ActiveList/BtnList/Btn_SpaceKey";
		const string NewFunction = Ui + "/Anchor(Center)/UINewFunction/BtnAction";
		p.EnterWorld();
		p.Gm("addexp 137000");
		Wait("new function", () => PlayerSession.Label(NewFunction + "/Label") == "New: the Time-Space Key opens the Time-Space Rift");
		p.Run("click " + NewFunction);
		Wait("flown", () => GameHost.Find(NewFunction) == null && !UnitySingleton<UIManager>.Instance.IsShowGuide);
		p.EnterAgain();
		Wait("button", () => GameHost.Find(Key) != null);
		p.Run("click " + Key);
		Wait("nokey", () => p.Show("UIRoot").Contains("You have no Time-Space Key"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_Close");
		Gm("give 33时空之匙 1", "given 1 33时空之匙");
		p.Run("click " + Key);
		Wait("ask", () => p.Show("UIRoot").Contains("Enter the Time-Space Rift with a Time-Space Key?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("rift", () => MapId == 600 && (PlayerSession.Label(Ui + "/Anchor(Bottom)/CutDownLabel") ?? "").StartsWith("The rift closes in "));
		Assert.Null(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("33时空之匙"));
		p.Run("click " + Key);
		Wait("inside", () => p.Show("UIRoot").Contains("You are already in the Time-Space Rift"));
		// from level 40 the button takes the 41 key: signed in again once the rift has closed (the server's clock
		// past its time), it opens the rift again with that key
		Gm("addexp 30000", "level 40, exp 167100");
		GameServerFixture.Command("clock 600");
		p.EnterAgain();
		GameServerFixture.Command("clock reset");
		// back on map 101 once its load has ended (the load hides the windows: a GM line sent before it goes unseen)
		Wait("closed", () => MapId == 101 && GameHost.Find(Key) != null
			&& PlayerSession.Label(Ui + "/Anchor(TopRight)/MapUI/MapName/Label_MapName") == "Peach Garden Village");
		Gm("give 41时空之匙 1", "given 1 41时空之匙");
		p.Run("click " + Key);
		Wait("ask 41", () => p.Show("UIRoot").Contains("Enter the Time-Space Rift with a Time-Space Key?"));
		p.Run("click UIRoot/Camera/MessageTip(Clone)/btn_OK");
		Wait("rift 41", () => MapId == 600 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("41时空之匙") == null);
	}

	// C1: the opening cut-scene (a GM line plays it again): the movie screen tells the story and offers a skip button;
	// skipping ends the movie, and the HUD is back
	[Fact]
	public void C1_OpeningCutSceneSkipped()
	{
		const string Lab = Ui + "/Anchor(Center)/MovieStart/labs/lab";
		p.EnterWorld();
		Gm("movie", "opening cut-scene");
		Wait("movie", () => PlayerSession.Label(Lab) == "In the last years of the Han, the Yellow Turbans rose across the land..." && GameHost.Find(Ui + "/EndMovie") != null);
		Assert.True(UnitySingleton<GameApp>.Instance.NeedPlayMovie);
		p.Run("click " + Ui + "/EndMovie");
		Wait("skipped", () => !UnitySingleton<GameApp>.Instance.NeedPlayMovie && GameHost.Find(Ui + "/Anchor(Center)/MovieStart") == null && GameHost.Find(Ui + "/EndMovie") == null);
		Assert.Equal(p.Account, PlayerSession.Label(Hud + "/Label_Name"));
	}

	// D9: in the world-tree war (joined from the activity calendar as N11 does, with the camp chosen at level 20) the
	// camp morale stands on the HUD; tapping it opens its help, which closes again
	[Fact]
	public void D9_MoraleInTheWorldTree()
	{
		const string Camp = Ui + "/Anchor(Center)/UI_ChoiseCamp(Clone)";
		const string Morale = Ui + "/Anchor(Right)/UIMorale", Help = Ui + "/Anchor(Center)/UIMoraleHelp";
		p.EnterWorld();
		Gm("addexp 40000", "level 20, exp 40100");
		p.EnterAgain();
		Wait("ask", () => GameHost.Find(Camp) != null);
		p.Run("click " + Camp + "/Camp_02");
		Wait("chosen", () => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp == 1);
		p.JoinActivity("世界之树");
		Wait("invited", () => GameHost.Find(Ui + "/Anchor(Center)/UIWorldWarActive(Clone)") != null);
		p.Run("click " + Ui + "/Anchor(Center)/UIWorldWarActive(Clone)/Btn_Join");
		Wait("tree", () => UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_WORLDTREE && PlayerSession.Label(Morale + "/labMorale") == "[1eff00]0/100[-]");
		Assert.Equal("Camp morale: your camp's bonus in the world-tree war", PlayerSession.Label(Morale + "/lab"));
		p.Run("click " + Morale);
		Wait("help", () => GameHost.Find(Help) != null);
		p.Run("click " + Help + "/Btn_closeMorale");
		Wait("closed", () => GameHost.Find(Help) == null);
	}
}
