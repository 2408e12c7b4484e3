/*
 * Builds and lays out a scrollable information panel for one Goods instance. ShowComper stores the
 * item and looks up its GoodsData template through GoodsManager by OrgName, and it calls Show only
 * when a template is found. Show runs three steps in order: InitCompent caches the child widgets,
 * InitData fills and stacks the text sections, and InitBgSize sizes the collider, the bottom bar
 * and the background. Sections are placed one below another by counting text lines and multiplying
 * by the label's localScale.y. Update keeps re-running InitBgSize after Show until the table
 * collider reports a nonzero size.
 */
using UnityEngine;
using LitJson;
using System;

/// <summary>
/// 查看信息
/// </summary>
public class UIGoodsComper : UIWindow {
	/// <summary>
	/// 最大星级数量
	/// </summary>
	private const int MaxStrat = 5;
	/// <summary>
    /// 显示的物品信息
    /// </summary>
    private Goods showgoods = null;
	/// <summary>
	/// 显示物品的数据
	/// </summary>
	private GoodsData goodsdata = null;
	
	/// <summary>
	/// 物品名称
	/// </summary>
	private UILabel Label_Name = null;
	/// <summary>
	/// 显示table
	/// </summary>
	private GameObject table = null;
	/// <summary>
	/// 名称背景
	/// </summary>
	private GameObject bg = null;
	/// <summary>
	/// 星级物体
	/// </summary>
	private GameObject StartObj = null;

	/// <summary>
	/// Holds the sale price and remaining-time labels. InitBgSize moves it below the table, and
	/// InitData hides it when Price is not positive.
	/// </summary>
	private GameObject Bottom = null;
	/// <summary>
	/// 物品的Icon
	/// </summary>
	private UISlicedSprite goodsIcon = null;
	/// <summary>
	/// 血量精良那些的icon
	/// </summary>
	private UISlicedSprite LevelIcon = null;

    /// <summary>
    /// Shown only for UseType 5, 6 or 9. Its sprite name is built from GoodLevel.
    /// </summary>
    private UISprite JingLevel = null;
	/// <summary>
	/// 标题
	/// </summary>
	private UILabel Label_type = null;
	/// <summary>
	/// 装备的等级限制
	/// </summary>
	private UILabel Label_levelLimit = null;
	/// <summary>
	/// 装备中或未装备中
	/// </summary>
	private UILabel Label_bEquip = null;
	/// <summary>
	/// 攻击力值
	/// </summary>
	private UILabel Lable_AckValue = null;
	/// <summary>
	/// 是否可以卖掉
	/// </summary>
    private UILabel BCanMaxk = null;
	/// <summary>
	/// 是否可批量
	/// </summary>
    private UILabel BCanLorder = null;
	/// <summary>
	/// 内容的Panel
	/// </summary>
	private UIPanel infopanel = null;
	/// <summary>
	/// 初始的坐标
	/// </summary>
	private Vector3 Panelstratpos = Vector3.zero;
	/// <summary>
	/// Panel clip region
	/// </summary>
	private Vector4 PanelV4 = Vector4.zero;
	/// <summary>
	/// 普通物品的描述
	/// </summary>
	private UILabel Label_Desc = null;
	/// <summary>
	/// 基础属性
	/// </summary>
	private UILabel Label_Base = null;
	/// <summary>
	/// 附加属性
	/// </summary>
	private UILabel Label_Add = null;
	/// <summary>
	/// 套装属性
	/// </summary>
	private UILabel Label_Suit = null;

    /// <summary>
    /// 附加属性提示
    /// </summary>
    private UILabel AddMaxLabel = null;

	/// <summary>
	/// Container for the gem slot icons and texts. InitData positions it under the suit section.
	/// </summary>
	private GameObject Inlay = null;

	/// <summary>
	/// At the end of InitData this anchor is pointed either at AddMaxLabel or at Label_Suit.
	/// </summary>
	private UIAnchor InlayAnchor = null;
	/// <summary>
	/// 宝石格子
	/// </summary>
	private UISlicedSprite[] InlayIcon = new UISlicedSprite[MaxStrat];
	/// <summary>
	/// 属性标题
	/// </summary>
	private UILabel InlayNumLabel = null;
	/// <summary>
	/// 宝石属性
	/// </summary>
	private UILabel InlayLabel = null;
	/// <summary>
	/// 物品售价
	/// </summary>
	private UILabel Label_Sale = null;
    /// <summary>
    /// 剩余时间
    /// </summary>
    private UILabel LastTimeLabel = null;
	/// <summary>
	/// 星星界面
	/// </summary>
	private GameObject StrateGroup = null;
	/// <summary>
	/// 开始获得的星星
	/// </summary>
	private UISlider[] Strat = new UISlider[MaxStrat];

	/// <summary>
	/// 背景1
	/// </summary>
	private GameObject bg1 = null;
	/// <summary>
	/// 背景2
	/// </summary>
	private GameObject bg2 = null;
	/// <summary>
	/// 背景3
	/// </summary>
	private GameObject bg3 = null;
	/// <summary>
	/// 背景4
	/// </summary>
	private GameObject bg4 = null;
	/// <summary>
	/// 信息物体
	/// </summary>
	private BoxCollider tableBox = null;
	//现在table的位置
	private Vector3 start = Vector3.zero;

    /// <summary>
    /// Becomes true after the first full child lookup. Later calls to InitCompent only reset the
    /// panel's position, clip range and time text.
    /// </summary>
    private bool bInit = false;

    /// <summary>
    /// Set at the end of Show and cleared at the start of InitCompent. Update also clears it once
    /// the table collider has a nonzero size. While it is true, Update keeps retrying InitBgSize.
    /// </summary>
    private bool bInitEnd = false;
	#region 方法
	/// <summary>
	/// The first call resolves every widget by its child path, so renaming a child in the prefab
	/// breaks the lookup with a null reference. Later calls reuse the cached references.
	/// </summary>
	void InitCompent() {
        // Clearing this first keeps Update from resizing while the contents are being rebuilt.
        bInitEnd = false;
        if (bInit)
        {
            // Restores the position and clip range captured on the first call, so a reused window
            // starts unscrolled.
            infopanel.transform.localPosition = Panelstratpos;
            infopanel.clipRange = PanelV4;
            LastTimeLabel.text = string.Empty;
            return;
        }

        bInit = true;
		bg = this.transform.FindChild("bg1").gameObject;
		StartObj = this.transform.FindChild("bg2").gameObject;
		Bottom = this.transform.FindChild("Bottom").gameObject;
		infopanel = this.transform.FindChild("InfoPanel").GetComponent<UIPanel>();
		// Captured once, before any dragging has moved the panel.
		Panelstratpos = infopanel.transform.localPosition;
		PanelV4 = infopanel.clipRange;
		//物品名称
		Label_Name = this.transform.FindChild("Base_Label").GetComponent<UILabel>();
		//table
		table = this.transform.FindChild("InfoPanel/Table").gameObject;
		//物品的Icon
		goodsIcon = table.transform.FindChild("BaseInfo/GoodsIcon").GetComponent<UISlicedSprite>();
		//物品的精良icon
		LevelIcon = table.transform.FindChild("BaseInfo/level").GetComponent<UISlicedSprite>();
		//物品精华icon
        JingLevel = table.transform.FindChild("BaseInfo/level2").GetComponent<UISprite>();
        // Hidden by default; InitData turns it back on only for certain UseType values.
        JingLevel.gameObject.SetActive(false);
		//标题
		Label_type = table.transform.FindChild("BaseInfo/type").GetComponent<UILabel>();
		//装备的等级限制
		Label_levelLimit = table.transform.FindChild("BaseInfo/levellimit").GetComponent<UILabel>();
		//是否装备中标题
		Label_bEquip = table.transform.FindChild("BaseInfo/bEquip").GetComponent<UILabel>();

		BCanMaxk = table.transform.FindChild("BaseInfo/bCanMake").GetComponent<UILabel>();

		Lable_AckValue = table.transform.FindChild("BaseInfo/AttackValue").GetComponent<UILabel>();

		BCanLorder = table.transform.FindChild("BaseInfo/bCanLorder").GetComponent<UILabel>();

        //物品的描述
        Label_Desc = table.transform.FindChild("DescLabel").GetComponent<UILabel>();

		//基础属性
		Label_Base = table.transform.FindChild("BaseLabel").GetComponent<UILabel>();

		//附加属性
		Label_Add = table.transform.FindChild("AddLabel").GetComponent<UILabel>();

		Label_Suit = table.transform.FindChild("SuitLabel").GetComponent<UILabel>();

        AddMaxLabel = table.transform.FindChild("AddMaxLabel").GetComponent<UILabel>();

		Inlay = table.transform.FindChild("Inlay").gameObject;
		InlayAnchor = Inlay.GetComponent<UIAnchor>();
		// Expects children Icon0 to Icon4. MaxStrat also bounds the gem slots, not only the stars.
		for (int i = 0; i < MaxStrat; i++)
		{
			InlayIcon[i] = Inlay.transform.FindChild("Icon" + i.ToString()).GetComponent<UISlicedSprite>();
		}
		InlayLabel = Inlay.transform.FindChild("propLabel").GetComponent<UILabel>();
		//宝石孔数
		InlayNumLabel = Inlay.transform.FindChild("xiangLabel").GetComponent<UILabel>();

		bg1 = table.transform.FindChild("bg1").gameObject;
		bg2 = table.transform.FindChild("bg2").gameObject;
		bg3 = table.transform.FindChild("bg3").gameObject;
		bg4 = table.transform.FindChild("bg4").gameObject;

		Label_Sale = Bottom.transform.FindChild("SaleLabel").GetComponent<UILabel>();
		LastTimeLabel = Bottom.transform.Find("TimeLabel").GetComponent<UILabel>();
		StrateGroup = table.transform.FindChild("Startgroup").gameObject;
		// The star sliders are looked up by the child name " start" plus the index, with the
		// leading space.
		for (int i = 0; i < MaxStrat; i++)
		{
			Strat[i] = StrateGroup.transform.FindChild(" start" + i.ToString()).  GetComponent<UISlider>();
		}

		LastTimeLabel.text = string.Empty;
	}

	/// <summary>
	/// The order matters. Widgets must be cached before InitData runs. StrateGroup is hidden so
	/// that only an item with an addon of type 6 turns it back on. InitBgSize measures the layout
	/// only after all the text is set.
	/// </summary>
	public override void Show()
	{
		InitCompent();
		StrateGroup.SetActive(false);
		InitData();
		InitBgSize();
        // Enables Update's per-frame retry of InitBgSize.
        bInitEnd = true;
    }

    /// <summary>
    /// Destroying the collider lets the next InitBgSize create a fresh one. Hiding also closes the
    /// UIGoodsTips component on the parent transform.
    /// </summary>
    public override void Hide()
    {
		showgoods = null;
		GameObject.Destroy(tableBox);
		transform.parent.transform.GetComponent<UIGoodsTips>().Hide();
		base.Hide();
	}



	/// <summary>
	/// 初始化UI
	/// </summary>
	void InitData()
	{
		//设置icon
		goodsIcon.spriteName = goodsdata.IconName;
	
		// Resets sections that a previously shown item may have left visible.
		bg3.SetActive(false);
		bg4.SetActive(false);
		Label_Suit.gameObject.SetActive(false);
		//设置是否卖掉
		if (goodsdata.Type == 2)
		{
			// Type 2 is treated as equipment throughout this method. Only then are the sell and
			// batch flags, the attack value, and the base, additional, suit and gem sections
			// filled.
			BCanMaxk.gameObject.SetActive(true);
			BCanLorder.gameObject.SetActive(true);
			// A bMake or bLorder value of 0 picks one string; any other value picks the other.
			if (goodsdata.bMake == 0)
			{
				BCanMaxk.text = UnitySingleton<DataManager>.Instance.GetString(100346);
            }
            else
            {
                BCanMaxk.text = UnitySingleton<DataManager>.Instance.GetString(90681);
            }
            if (goodsdata.bLorder == 0)
            {
                BCanLorder.text = UnitySingleton<DataManager>.Instance.GetString(160219);
            }
            else
            {
                BCanLorder.text = UnitySingleton<DataManager>.Instance.GetString(160220);
            }
        }
        else
        {
            BCanMaxk.gameObject.SetActive(false);
            BCanLorder.gameObject.SetActive(false);
        }

		//设置物品的名称
		string color = string.Empty;
		//这里根据品质确定名称的颜色
		color = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality);
		// The name is wrapped in the quality colour tag and closed with "[-]". For example,
		// upgrade level 3 then appends " [00ff00]+3[-]".
		Label_Name.text = color + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
		// Upgrade level is read from the instance's addons. It is reused below to append the
		// per-attribute upgrade bonus.
		int level = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
		if (level != 0)
		{
			Label_Name.text += " [00ff00]+" + level + "[-]";
		}
		
		//设置标题描述
		if (goodsdata.Type == 2)
		{
			// The title string ID is offset by EquipType, so EquipType 2 gives 100032. EquipType
			// 11 and 13 map to fixed IDs instead.
			int index = 100030 + goodsdata.EquipType;
			if (goodsdata.EquipType == 11)
			{
				index = 100043;
			}
			else if (goodsdata.EquipType == 13)
			{
				index = 100044;
			}
			color = UnitySingleton<DataManager>.Instance.GetString(index);
			Label_type.text = UnitySingleton<DataManager>.Instance.GetString(100457) + color;
		}
		else
		{
			color = UnitySingleton<DataManager>.Instance.GetString(100041) + "--" + UnitySingleton<DataManager>.Instance.GetString(100042);
			Label_type.text = UnitySingleton<DataManager>.Instance.GetString(100457) + color;
		}
		Label_type.color = Color.white;

		//等级限制
		if (goodsdata.LevelLimit != 0)
		{
			// For example, LevelLimit 30 puts 30 between the two strings. The text turns red when
			// the main player's byLevel is below the limit.
			color = UnitySingleton<DataManager>.Instance.GetString(100046) + "  " + goodsdata.LevelLimit + UnitySingleton<DataManager>.Instance.GetString(100048);
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < goodsdata.LevelLimit)
			{
				color = "[ff0000]" + color + "[-]";
			}
			Label_levelLimit.color = Color.white;
			Label_levelLimit.text = color;
			Label_levelLimit.gameObject.SetActive(true);
		}
		else
		{
			Label_levelLimit.gameObject.SetActive(false);
		}
		//性别限制
		if (goodsdata.SexLimit != 0)
		{
			// The string ID is 100048 plus SexLimit, so SexLimit 1 gives 100049. The text is red
			// when the player's byGender differs.
			color = UnitySingleton<DataManager>.Instance.GetString(100047) + "  " + UnitySingleton<DataManager>.Instance.GetString(100048 + goodsdata.SexLimit);
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byGender != goodsdata.SexLimit)
			{
				color = "[ff0000]" + color + "[-]";
			}
		}
		//装备是否装备中
		Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(goodsdata.EquipType);
		// The equipped marker appears only when the main player's item in this EquipType slot has
		// the same ID as the shown item.
		if (goods != null && goods.ID == showgoods.ID)
		{
			Label_bEquip.gameObject.SetActive(true);
		}
		else
		{
			Label_bEquip.gameObject.SetActive(false);
		}

		//攻击力值
		if (goodsdata.Type == 2)
		{
			// The attack value is hidden when it is zero. For items that are not equipment, it is
			// hidden in the next branch.
			int atkvale = showgoods.GetAttackValue();
			if(atkvale != 0)
			{
				Lable_AckValue.text = atkvale + UnitySingleton<DataManager>.Instance.GetString(100098);
				Lable_AckValue.gameObject.SetActive(true);
			}
            else
            {
                Lable_AckValue.gameObject.SetActive(false);
            }
			
		}


		// Items that are not equipment show the description, plus the From string on a new line
		// when From is nonzero. All equipment-only sections are hidden.
		if (goodsdata.Type != 2)
		{
			Label_Desc.text = UnitySingleton<DataManager>.Instance.GetString(goodsdata.DescID);
			if (goodsdata.From != 0)
			{
				Label_Desc.text += "\n" + UnitySingleton<DataManager>.Instance.GetString(goodsdata.From);
			}
			Label_Desc.gameObject.SetActive(true);
			bg2.SetActive(false);
            bg3.SetActive(false);
			Label_Base.gameObject.SetActive(false);
			Label_Add.gameObject.SetActive(false);
			AddMaxLabel.gameObject.SetActive(false);
			AddMaxLabel.text = string.Empty;
			Inlay.SetActive(false);
			Lable_AckValue.gameObject.SetActive(false);
			
		}
		else
		{
			Label_Desc.gameObject.SetActive(false);
		}

		//如果是装备设置属性
		if(goodsdata.Type == 2)
		{
			//设置基础属性
			int baseindex = 1;
			// baseindex counts lines in the base section, starting at 1 for the header line. If it
			// is still 1 after all attributes, nothing was added and the section is hidden.
			color = string.Empty;
			color = UnitySingleton<DataManager>.Instance.GetString(100051) + "\n";
			// The physical attack range shows as min to max when the MAX key exists. The MIN entry
			// is read without a check, so the template must contain both. The elemental block
			// below follows the same rule.
			if (goodsdata.additionIndex.ContainsKey(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD))
			{
				color += UnitySingleton<DataManager>.Instance.GetString(100061) + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD].value1 + " —" + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1;
				++baseindex;
                if (level > 0)
                {
                    // Upgrade bonus = instance addon value − template value. For example, 120 −
                    // 100 gives 20, formatted through string 100366. It is added only when the
                    // upgrade level is above 0.
                    color += UnitySingleton<DataManager>.Instance.GetString(100366, (showgoods.Addons[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1 - goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1).ToString());
                }
				color += "\n";
			}
			if (goodsdata.additionIndex.ContainsKey(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD))
			{
				color += UnitySingleton<DataManager>.Instance.GetString(100062) + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD].value1 + " —" + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1;
				++baseindex;
				if (level > 0)
				{
					color += UnitySingleton<DataManager>.Instance.GetString(100366, (showgoods.Addons[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1 - goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1).ToString());
				}
				color += "\n";
			}
			for (int i = 0; i < goodsdata.addInfo.Count; ++i)
			{
                // Attribute types 22 to 25 are left out of the base list. An empty string from
                // GetBaseString adds no line and does not count toward baseindex.
                if (goodsdata.addInfo[i].type != 22 && goodsdata.addInfo[i].type != 23 && goodsdata.addInfo[i].type != 24 && goodsdata.addInfo[i].type != 25)
                {
                    string basestr = UnitySingleton<GoodsManager>.Instance.GetBaseString(goodsdata.addInfo[i]);
                    if (!basestr.Equals(string.Empty))
                    {
                        if (level > 0)
                        {
                            // The same upgrade delta is computed per attribute. It indexes
                            // showgoods.Addons by the addInfo type cast to the enum, so the
                            // instance must carry every such addon.
                            basestr += UnitySingleton<DataManager>.Instance.GetString(100366, (showgoods.Addons[(EGOODS_ADDON_PRO)goodsdata.addInfo[i].type].value1 - goodsdata.addInfo[i].value1).ToString());
                        }
                        ++baseindex;
                        color += basestr + "\n";
                    }
                    
                }
			}
			// For example, the header plus two attributes gives baseindex 3. With no attributes,
			// baseindex is set to 0, so the additional section starts at Label_Base's own
			// position.
			if (baseindex != 1)
			{
				Label_Base.gameObject.SetActive(true);
				Label_Base.text = color;
				Label_Base.color = Color.white;
                bg1.SetActive(true);
			}
			else 
			{
                baseindex = 0;
                bg1.SetActive(false);
				Label_Base.gameObject.SetActive(false);
			}

			//附加属性
			int addindex = 1;
			// addindex counts lines in the additional section in the same way. tmp collects one
			// hint line for each addon that has a nonzero nRandMaxVal, and it is shown in
			// AddMaxLabel.
			color = string.Empty;
            color = UnitySingleton<DataManager>.Instance.GetString(100052) + "\n";
            string tmp = string.Empty;
			foreach (AddonInfo tmpaddon in showgoods.Addons.Values)
			{
				string str = UnitySingleton<GoodsManager>.Instance.GetAddonString(tmpaddon,true);
				if (!str.Equals(string.Empty))
				{
					++addindex;
					color += str;
                    if (tmpaddon.nRandMaxVal != 0)
                    {
                        tmp += UnitySingleton<DataManager>.Instance.GetString(100334, tmpaddon.nRandMaxVal.ToString()) + "\n";
                    }
				}
				// An addon of type 6 drives the star display, with value1 as the star count passed
				// to SetStart.
				if (tmpaddon.type == 6)
				{
					StrateGroup.SetActive(true);
					SetStart(tmpaddon.value1);
				}
			}

			if (addindex != 1)
			{
				//修改背景二的位置
				bg2.SetActive(true);
				Vector3 pos = bg2.transform.localPosition;
				// y = base label y − baseindex × label scale y − 10. For example, y −40, 3 lines
				// and scale 20 give −110, and Label_Add goes 10 lower at −120.
				pos.y = Label_Base.transform.localPosition.y - baseindex * Label_Base.transform.localScale.y - 10;
				bg2.transform.localPosition = pos;
				Vector3 addpos = Label_Add.transform.localPosition;
				addpos.y = pos.y - 10;
				Label_Add.gameObject.SetActive(true);
				Label_Add.transform.localPosition = addpos;
				Label_Add.text = color;

                AddMaxLabel.gameObject.SetActive(true);
                // Uses a fixed x of 100 and z of −20, placed 21 below the additional label.
                AddMaxLabel.transform.localPosition = new Vector3(100, addpos.y - 21, -20);
                AddMaxLabel.text = tmp;

				Vector3 startpos = StrateGroup.transform.localPosition;
				startpos.y = pos.y - 5;
				StrateGroup.transform.localPosition = startpos;
			}
			else
			{
				bg2.SetActive(false);
				Label_Add.gameObject.SetActive(false);
                AddMaxLabel.gameObject.SetActive(false);
                AddMaxLabel.text = string.Empty;
				StrateGroup.SetActive(false);
				// With no additional lines, later sections are measured from Label_Add. So
				// Label_Add is moved to Label_Base's world position and inherits baseindex as its
				// line count.
				addindex = baseindex;
				Label_Add.transform.position = Label_Base.transform.position;
			}

			//套装信息

			if (goodsdata.BSmelt == 1)
			{
				//没有进行装炼的装备不显示套装信息
				bg3.SetActive(false);
				Label_Suit.gameObject.SetActive(false);
			}
			else
			{
				bg3.SetActive(true);
				Label_Suit.gameObject.SetActive(true);
				// The suit id comes from the instance's addons. A value of 0 shows a fixed text
				// and reserves 3 lines. A positive value lists the suit parts. A negative value
				// hides the section.
				int suitid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE);
				if (suitid == 0)
				{
					//不是套装
					Label_Suit.text = UnitySingleton<DataManager>.Instance.GetString(100462);
					// Stacks below the additional section. For example, y −120, addindex 4 and
					// scale 20 give −210 for bg3, and the label goes at −220.
					float ypos = Label_Add.transform.localPosition.y - addindex * Label_Add.transform.localScale.y - 10;
					bg3.SetActive(true);
					bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, ypos, bg3.transform.localPosition.z);
					Label_Suit.transform.localPosition = new Vector3(Label_Suit.transform.localPosition.x, ypos - 10, Label_Suit.transform.localPosition.z);
					addindex = addindex + 3;
				}
				else if (suitid > 0)
				{

					float ypos = Label_Add.transform.localPosition.y - addindex * Label_Add.transform.localScale.y - 10f;
					bg3.SetActive(true);
					bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, ypos, bg3.transform.localPosition.z);
					Label_Suit.transform.localPosition = new Vector3(Label_Suit.transform.localPosition.x, ypos - 10, Label_Suit.transform.localPosition.z);
					++addindex;
					//是套装物品.显示套装的属性
					if (UnitySingleton<DataManager>.Instance.EquipSuitInfo != null && UnitySingleton<DataManager>.Instance.EquipSuitInfo.SuitList.Count > 0)
					{
						// The entry is looked up by suit id. If none is found, the suit background
						// and label are hidden.
						SuitItem suititem = UnitySingleton<DataManager>.Instance.EquipSuitInfo.GetSuitItem(suitid);
						if (suititem != null)
						{
							string text = string.Empty;
							++addindex;
							// index counts how many of this suit's parts the main player currently
							// wears.
							int index = 0;
							for (int i = 0; i < suititem.SuitPos.SuitPosList.Count; ++i)
							{
								string tmpcolor = string.Empty;
								bool bsuccess = false;
								// A slot counts when the equipped item's suit id matches this
								// suit. Counted parts are coloured green and the others grey.
								Goods goods1 = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(suititem.SuitPos.SuitPosList[i].Pos);
								if (goods1 != null)
								{
									if (goods1.GetAddValue(EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE) == suitid)
									{
										bsuccess = true;
										++index;
									}
									goods1 = null;
								}
								if (bsuccess)
								{
									tmpcolor = UnitySingleton<DataManager>.Instance.GetString(suititem.SuitPos.SuitPosList[i].NameID).SetColor("[1eff00]");
								}
                                else
                                {
                                    tmpcolor = UnitySingleton<DataManager>.Instance.GetString(suititem.SuitPos.SuitPosList[i].NameID).SetColor("[9e9e9e]");
                                }
								// After every second part, three spaces and a newline are added,
								// so part names run two per line. For example, 5 parts break after
								// parts 2 and 4.
								if (i + 1 >= 2 && (i + 1) % 2 == 0)
								{
									tmpcolor = "   " + tmpcolor + "\n";
								}
								text += tmpcolor;
							}
							// Uses integer division, so 5 parts add 2 lines.
							addindex = addindex + suititem.SuitPos.SuitPosList.Count / 2;
							string tmptext = string.Empty;
							for (int i = 0; i < suititem.SuitCountList.SuitCountList.Count; ++i)
							{
								string temp = string.Empty;
								// Each set-bonus tier shows only its first property, formatted by
								// DescID with its Value.
								temp = UnitySingleton<DataManager>.Instance.GetString(suititem.SuitCountList.SuitCountList[i].PropertyList[0].DescID,
									suititem.SuitCountList.SuitCountList[i].PropertyList[0].Value.ToString());
								// Wrapped lines are estimated as the measured width divided by
								// lineWidth, rounded up. For example, width 430 with lineWidth 200
								// counts 3 lines; otherwise it counts 1.
								if ((int)Label_Suit.GetSizeX(temp) > Label_Suit.lineWidth)
								{
									addindex = addindex + Mathf.CeilToInt(Label_Suit.GetSizeX(temp) / (Label_Suit.lineWidth * 1.00f));
								}
								else
								{
									addindex = addindex + 1;
								}
								// A tier is green when its required Count is at most the number of
								// worn parts. For example, 3 worn parts light the 2-piece and
								// 3-piece tiers.
								if (suititem.SuitCountList.SuitCountList[i].Count <= index)
								{
									temp = "[1eff00]" + temp + "[-]\n";
								}
								else
								{
									temp = "[9e9e9e]" + temp + "[-]\n";
								}
								tmptext += temp;
							}
							// The header reads the suit name followed by "(worn/total)", for
							// example "(3/5)".
							text = UnitySingleton<DataManager>.Instance.GetString(suititem.NameIndex) + "(" + index + "/" + suititem.SuitPos.SuitPosList.Count + ")\n" + text + tmptext;
							Label_Suit.text = text;
						}
                        else
                        {
                            bg3.SetActive(false);
                            Label_Suit.gameObject.SetActive(false);
                        }
						
					}
				}
                else
                {
                    bg3.SetActive(false);
                    Label_Suit.gameObject.SetActive(false);
                }
			}

			//宝石信息			

			Inlay.SetActive(false);
            // Gem data comes from the max-hole and open-hole addons. The whole gem section is
            // shown only when the max-hole value is nonzero.
            int openhole = 0;
			int maxhole = 0;
			string addstring = string.Empty;
			maxhole = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE);
			openhole = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
			
			if (maxhole != 0)
			{
				
				Inlay.SetActive(true);
				InlayLabel.text = string.Empty;
				// Slots below openhole are hidden first, slots from openhole up to maxhole are
				// shown with a fixed sprite, and the rest are hidden. For example, open 2 and max
				// 4 give hidden, hidden, shown, shown, hidden. Slots holding a gem are re-enabled
				// below.
				for (int i = 0; i < MaxStrat; ++i)
				{
					if (i < openhole)
					{
						InlayIcon[i].gameObject.SetActive(false);
					}
                    else if (i >= openhole && i < maxhole)
					{
						InlayIcon[i].gameObject.SetActive(true);
						InlayIcon[i].spriteName = "Icon_0020";
					}
					else
					{
						InlayIcon[i].gameObject.SetActive(false);
					}
				}

				int inlaycount = 0;//镶嵌数目
				int tmpid = 0;
				// For each of the five holes, a nonzero gem id shows its icon and text. An empty
				// hole within maxhole gets the red string 100228 when it is open, and string
				// 100229 when it is not.
				tmpid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
				if (tmpid != 0)
				{
					InlayIcon[0].gameObject.SetActive(true);
					InlayIcon[0].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(tmpid);
					addstring = UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(tmpid);
					++inlaycount;
				}
                else if (maxhole >= 1)
                {
                    if (openhole >= 1)
                    {
                        // The first hole sets addstring directly; later holes append to it with a
                        // leading newline.
                        addstring = "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                    }
                    else
                    {
                        addstring = UnitySingleton<DataManager>.Instance.GetString(100229);
                    }
                }

				tmpid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
				if (tmpid != 0)
				{
					InlayIcon[1].gameObject.SetActive(true);
					InlayIcon[1].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(tmpid);
					addstring += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(tmpid);
					++inlaycount;
				}
				else if (maxhole >= 2)
				{
					if (openhole >= 2)
					{
						addstring += "\n[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
					}
					else
					{
						addstring += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
					}
				}

				tmpid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
				if (tmpid != 0)
				{
					InlayIcon[2].gameObject.SetActive(true);
					InlayIcon[2].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(tmpid);
					addstring += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(tmpid);
					++inlaycount;
				}
				else if (maxhole >= 3)
				{
					if (openhole >= 3)
					{
						addstring += "\n[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
					}
					else
					{
						addstring += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
					}
				}

				tmpid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
				if (tmpid != 0)
				{
					InlayIcon[3].gameObject.SetActive(true);
					InlayIcon[3].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(tmpid);
					addstring += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(tmpid);
					++inlaycount;
				}
				else if (maxhole >= 4)
				{
					if (openhole >= 4)
					{
						addstring += "\n[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
					}
					else
					{
						addstring += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
					}
				}

				tmpid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
				if (tmpid != 0)
				{
					InlayIcon[4].gameObject.SetActive(true);
					InlayIcon[4].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(tmpid);
					addstring += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(tmpid);
					++inlaycount;
				}
				else if (maxhole >= 5)
				{
					if (openhole >= 5)
					{
						addstring += "\n[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
					}
					else
					{
						addstring += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
					}
				}

				// For example, 2 gems in 4 holes gives "2/4", formatted through string 100230.
				string strhole = inlaycount.ToString() + "/" + maxhole.ToString();
				InlayNumLabel.text = UnitySingleton<DataManager>.Instance.GetString(100053) + " " + UnitySingleton<DataManager>.Instance.GetString(100230, strhole);
				InlayLabel.text = addstring;
				// Uses the same stacking formula from Label_Add. addindex now also includes the
				// lines reserved by the suit section.
				float ypos2 = Label_Add.transform.localPosition.y - addindex * Label_Add.transform.localScale.y - 10f;
				bg4.SetActive(true);
				bg4.transform.localPosition = new Vector3(bg3.transform.localPosition.x, ypos2 - 10, bg3.transform.localPosition.z);
				Inlay.transform.localPosition = new Vector3(Inlay.transform.localPosition.x, ypos2 - 20, Inlay.transform.localPosition.z);
				// Restacks the gem icons downward 22 units apart, starting from slot 0's position.
				Vector3 newpos = InlayIcon[0].transform.localPosition;
				for (int i = 1; i < MaxStrat; i++)
				{
					newpos.y -= 22f;
					InlayIcon[i].transform.localPosition = newpos;
				}
				
			}
		}
		//设置倒计时
		long lasttime = showgoods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_ACTUAL_TIMEOUT_VALUE_ADD);
		// Expiry values are tried in order: actual timeout, then game timeout, then fashion
		// timeout. The first positive value wins.
		if (lasttime <= 0)
		{
			lasttime = showgoods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_GAME_TIMEOUT_VALUE_ADD);
		}
		if (lasttime <= 0)
		{
			lasttime = showgoods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_FASHION_ACTUAL_TIMEOUT_VALUE_ADD);
		}
		if (lasttime > 0)
		{
			// Subtracts WorldTime divided by 1000. The thresholds below then treat the remainder
			// as seconds.
			lasttime-= (long)(UnitySingleton<GameApp>.Instance.WorldTime / 1000);
			// For example, 100000 remaining gives 27 hours, which is more than 24, so it shows
			// ceil(1.157) = 2 days. 7200 remaining shows 2 hours. Exactly 86400 shows 24 hours,
			// because 24 is not more than 24.
			if (lasttime / 3600 / 24 >= 900)//超过900天,表示永久存在
			{
				LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100463);
			}
            else if (lasttime / 3600 > 24)
            {
                LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100300,
                Mathf.CeilToInt(lasttime * 1.00f / 3600 / 24).ToString());
            }
            else if (lasttime > 0)
            {
                LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100301,
                Mathf.CeilToInt(lasttime * 1.00f / 3600).ToString());
            }
			else
			{
				LastTimeLabel.text = string.Empty;
			}
			
		}
        else
        {
            LastTimeLabel.text = string.Empty;
        }
		//设置物品的价值
		if (goodsdata.Price > 0)
		{
			color = UnitySingleton<DataManager>.Instance.GetString(100057);
			Label_Sale.text = goodsdata.Price.ToString();
			// With a non-positive price the whole Bottom bar is hidden, including the
			// remaining-time label.
			Bottom.SetActive(true);
			Label_Sale.gameObject.SetActive(true);
		}
		else
		{
			Bottom.SetActive(false);
			Label_Sale.gameObject.SetActive(false);
		}

		//设置物品质量
		if (goodsdata.Quality > 1)
		{
			// Quality 1 or lower shows no quality icon.
			LevelIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
			LevelIcon.gameObject.SetActive(true);
		}
		else
		{
			LevelIcon.gameObject.SetActive(false);
		}

		//精良的icon
		if (goodsdata.UseType == 6 || goodsdata.UseType == 5 || goodsdata.UseType == 9)
		{
			// For example, GoodLevel 1 builds "Icon_0035". MakePixelPerfect then resizes the
			// sprite to its native size.
			JingLevel.spriteName= "Icon_00" + (34 + goodsdata.GoodLevel);
            JingLevel.gameObject.SetActive(true);
            JingLevel.MakePixelPerfect();
		}
		else
		{
            JingLevel.gameObject.SetActive(false);
		}
		this.gameObject.SetActive(true);


		// When the suit section is visible, the gem block anchors to Label_Suit with x offset 0.3.
		// Otherwise it anchors to AddMaxLabel with offset −0.1, and the anchor is disabled when
		// there is no hint text.
		if (!Label_Suit.gameObject.activeSelf)
		{
			InlayAnchor.enabled = true;
            if (AddMaxLabel.text == string.Empty)
			{
				InlayAnchor.enabled = false;
			}
			else if (InlayAnchor != null)
			{
                InlayAnchor.widgetContainer = AddMaxLabel.GetComponent<UIWidget>();
				InlayAnchor.relativeOffset.x = -0.1f;
			}
		}
		else if(InlayAnchor != null)
		{
			InlayAnchor.enabled = true;
			InlayAnchor.widgetContainer = this.Label_Suit.GetComponent<UIWidget>();
			InlayAnchor.relativeOffset.x = 0.3f;
		}
	}


	/// <summary>
	/// 设置星星数目
	/// </summary>
	/// <param name="stratnum">星星数目</param>
	void SetStart(int stratnum)
	{
		// The first stratnum sliders are filled and the rest emptied, so 3 gives 1, 1, 1, 0, 0. A
		// count above MaxStrat would index past the array.
		for (int i = 0; i < stratnum; ++i)
		{
			Strat[i].sliderValue = 1f;
		}
		for (int i = stratnum; i < UIGoodsComper.MaxStrat; ++i)
		{
			Strat[i].sliderValue = 0f;
		}
    }
    /// <summary>
    /// 设置背景
    /// </summary>
    void InitBgSize()
	{
		// The collider is recreated on every call so it matches the current content.
		// NGUITools.AddWidgetCollider sizes it to the widgets under table.
		if (tableBox == null)
		{
			//添加碰撞区域
			tableBox = NGUITools.AddWidgetCollider(table);

		}
		else
		{
			GameObject.Destroy(tableBox);
			tableBox = NGUITools.AddWidgetCollider(table);
		}
		// The first call records the table's position, and later calls restore it, undoing any
		// drag. Zero serves as the "unset" marker.
		if (start.Equals(Vector3.zero))
		{
			start = table.transform.localPosition;
		}
		else
		{
			table.transform.localPosition = start;
		}
		//滑动条检测
		if (tableBox.size.y <= infopanel.clipRange.w)
		{
			// Dragging is disabled when the content height fits within the clip height
			// (clipRange.w).
			tableBox.GetComponent<UIDragPanelContents>().enabled = false;
		}
		else
		{
			tableBox.GetComponent<UIDragPanelContents>().enabled = true;
		}
		Vector3 pos = Bottom.transform.localPosition;
		// Places the bottom bar 20 units below the measured table height, measured from StartObj.
		pos.y = StartObj.transform.localPosition.y - tableBox.size.y - 20;
		Bottom.transform.localPosition = pos;
		//添加碰撞区域
		BoxCollider bottolbox = NGUITools.AddWidgetCollider(Bottom);
		//修改背景的大小
		int height = (int)(bg.transform.localPosition.y - StartObj.transform.localPosition.y + tableBox.size.y + bottolbox.size.y) + 40;
		UnityEngine.Object.Destroy(bottolbox);
		Vector3 svc3 = bg.transform.localScale;
		//最大高度来计算
		if (height > 600)
		{
			height = 600;
			pos.y = -165;
			Bottom.transform.localPosition = pos;
		}
		svc3.y = height + 10;

		bg.transform.localScale = svc3;
	}
	#endregion
	#region "事件方法"
	/// <summary>
	/// Only Click events are handled; all other events are ignored.
	/// </summary>
	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (envent)
		{
			case EUIEvent.Click:
				Onclick(name);
				break;
		}
	}

	/// <summary>
	/// 按钮响应set
	/// </summary>
	/// <param name="name"></param>
	void Onclick(string name)
	{
		switch (name)
		{
			
			// The close button's child name; a click hides this window and the parent tips.
			case "Bin_Close":
				{
					Hide();
				}
				break;
		}
	}
	#endregion


	/// <summary>
	/// Entry point for showing an item. When OrgName has no template, the window is not shown, but
	/// showgoods has already been replaced.
	/// </summary>
	public void ShowComper(Goods goods)
	{
		showgoods = goods;
		goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName);  
		if (goodsdata == null)
			return;
		Show();
	}


    /// <summary>
    /// While bInitEnd is set, the layout is recomputed every frame until the table collider reports
    /// a nonzero size. After that, the retry stops.
    /// </summary>
    void Update()
    {
        if (bInitEnd)
        {
            if (tableBox == null || tableBox.size.Equals(Vector3.zero))
            {
                InitBgSize();
            }
            else
            {
                bInitEnd = false;
            }
            
        }
    }
}
