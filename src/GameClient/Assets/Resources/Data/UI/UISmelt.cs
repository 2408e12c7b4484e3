/*
 * Drives the equipment smelting window for one item. SetGoods fills the name, level, icons, suit
 * bonus lines and material cost. The start button sends the smelt request with the item id. UpInfo
 * handles the result by playing the effect and redrawing through SetGoods from the same item. Show
 * and Hide both initialise and clear, so nothing carries over between openings. The effect is
 * loaded lazily, and FixedUpdate hides it after each playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 装备熔炼界面
/// </summary>
public class UISmelt : UIWindow
{
    private UILabel LabelName;//名字
    private UILabel LabelLeve;//等级
    private UILabel GroupName;//套装名
    private UILabel DescLabel;//套装描述
    /// <summary>
    /// Shown instead of the suit name and description when the item has no suit.
    /// </summary>
    private GameObject Desc1Label;//可以获得属性
    private UISlicedSprite EquipIcon;//装备图标
    private UISlicedSprite EquipLevelIcon;//品质图标
    private UISlicedSprite GoodsIcon; //消耗物图标
    private UILabel GoodsNum;//消耗物数量
    private UILabel CostNumlabel;//消耗银币

    bool bInit = false;
    /// <summary>
    /// Start and quality-icon clicks depend on this; it is set by SetGoods and cleared by
    /// ClearInfo.
    /// </summary>
    Goods CurGoods = null;//当前熔炼的装备 
    GoodsData CostGoods = null;//消耗物品数据 
    int CostNum = 0;//消耗数量

    UnityEngine.Animation effect;
    /// <summary>
    /// Its null check, not effect's, decides whether Show loads the effect.
    /// </summary>
    GameObject effectobj;
    bool beffect;
    GameObject HelpPanel;
    bool bShowHelp;
    //组件初始化
    void InitCompent()
    {
        // Children are found only once; repeat calls do nothing.
        if (!bInit)
        {
            bInit = true;
            LabelName = transform.FindChild("Label_Name").GetComponent<UILabel>();
            LabelLeve = transform.FindChild("Label_EquipLv").GetComponent<UILabel>();
            GroupName = transform.FindChild("Label_GroupName").GetComponent<UILabel>();
            DescLabel = transform.FindChild("Label_Desc").GetComponent<UILabel>();
            GoodsNum = transform.FindChild("Label_MatNum").GetComponent<UILabel>();
            CostNumlabel = transform.FindChild("Label_Money").GetComponent<UILabel>();
            Desc1Label = transform.FindChild("Label_Desc1").gameObject;
            EquipIcon = transform.FindChild("Spr_EquipIcon").GetComponent<UISlicedSprite>();
            EquipLevelIcon = transform.FindChild("Spr_GoodsQuality").GetComponent<UISlicedSprite>();
            GoodsIcon = transform.FindChild("Spr_StrengthStone").GetComponent<UISlicedSprite>();
			HelpPanel = transform.FindChild("DescPanel").gameObject;
        }
    }
    //清空信息
    public void ClearInfo()
    {
        // Clears all text, hides icons and drops the item, material and count.
        LabelName.text = LabelLeve.text = GroupName.text = DescLabel.text = GoodsNum.text = CostNumlabel.text = string.Empty;
        Desc1Label.SetActive(false);
        GoodsIcon.gameObject.SetActive(false);
        EquipIcon.gameObject.SetActive(false);
        EquipLevelIcon.gameObject.SetActive(false);
        CurGoods = null;
        CostGoods = null;
        CostNum = 0;
    }

    public override void Show()
    {
		base.Show ();
        InitCompent();
        ClearInfo();
		// Help always starts closed on each show.
		HelpPanel.SetActive (false);
		bShowHelp = false;
		if (effectobj == null)
		{
			StartCoroutine(LoadEffect());
		}
    }

    public override void Hide()
    {
        // Initialises first because Hide may run before any Show, and ClearInfo needs the widgets.
        InitCompent();
        ClearInfo();
		base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    //按钮事件
    private void _OnClick(string btnname)
    {
        switch (btnname)
        {
            //按下开始熔炼
            case "Btn_Start":
                // Without an item, a tip asks the player to select one.
                if (CurGoods != null)
                {
                    //发送熔炼请求
                    MSGC2S_SUIT_RECAST msg = new MSGC2S_SUIT_RECAST();
                    msg.nGoodID = CurGoods.ID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192619));//请选择要熔炼的装备
                }
                break;
            //按下消耗所需物品加载详细信息
            case "Spr_StrengthStone":
                if (CostGoods != null)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips( CostGoods, ShowType.SHOW_OTHER);
                }
                break;
            // Clicking the quality frame shows the equipment's tips.
            case "Spr_GoodsQuality":
                 if (CurGoods != null)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips( CurGoods, ShowType.SHOW_SMELT);
                }
                 break;
			case "Btn_Help":
				if(bShowHelp)
				{ 
					HelpPanel.SetActive(false);
					bShowHelp = false;
				}
				else
				{
					HelpPanel.SetActive(true);
					bShowHelp = true;
				}
				break;
			case "Btn_HelpOK":
				HelpPanel.SetActive(false);
				bShowHelp = false;
				break;
        }

    }

    public void SetGoods(Goods SmeltGoods)
    {
        // CurGoods is set even when no table data is found; in that case nothing is drawn.
        CurGoods = SmeltGoods;
        GoodsData goodsdata = GoodsManager.Instance.GetGoods(CurGoods.OrgName);
        if (goodsdata != null)
        {
            LabelName.text = UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName);
            LabelLeve.text = goodsdata.LevelLimit.ToString();
            EquipIcon.spriteName = goodsdata.IconName;
            EquipIcon.gameObject.SetActive(true);
            EquipLevelIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
            EquipLevelIcon.gameObject.SetActive(true);

            //设置套装信息
            int suitindex = CurGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE);
            if (suitindex == 0)
            {
                GroupName.text = string.Empty;
                DescLabel.text = string.Empty;
                Desc1Label.SetActive(true);
            }
            else
            {
                //套装 
                SuitItem SuitInfo = UnitySingleton<DataManager>.Instance.EquipSuitInfo.GetSuitItem(suitindex);
                bool b_in = false;
                int suitsum = 0;

                if (SuitInfo != null)
                {
                    Desc1Label.SetActive(false);
                    GroupName.text = UnitySingleton<DataManager>.Instance.GetString(SuitInfo.NameIndex);
                    string suitdesc = string.Empty;

                    // Pieces are counted only when this item is equipped; otherwise no bonus line
                    // is highlighted.
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BInEquip(SmeltGoods.ID))
                    {
                        b_in = true;
                        // Each suit position's equipped item counts if it carries the same suit
                        // index.
                        for (int t = 0; t < SuitInfo.SuitPos.SuitPosList.Count; t++)
                        {
                            Goods tgoods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(SuitInfo.SuitPos.SuitPosList[t].Pos);
                            if (tgoods != null)
                            {
                                if (tgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE) == suitindex)
                                {
                                    suitsum++;
                                }
                                tgoods = null;
                            }

                        }
                    }

                    // Each tier shows its first property line, in green when equipped pieces meet
                    // its count. For example, with 3 pieces and tiers 2 and 4, only the 2-piece
                    // line is green.
                    for (int i = 0; i < SuitInfo.SuitCountList.SuitCountList.Count; i++)
                    {
                        if (b_in && SuitInfo.SuitCountList.SuitCountList[i].Count <= suitsum)
                        {
                            suitdesc = suitdesc + "[1eff00]" + UnitySingleton<DataManager>.Instance.GetString(SuitInfo.SuitCountList.SuitCountList[i].PropertyList[0].DescID,
                                SuitInfo.SuitCountList.SuitCountList[i].PropertyList[0].Value.ToString()) + "[-]\n";
                        }
                        else
                        {
                            suitdesc = suitdesc + UnitySingleton<DataManager>.Instance.GetString(SuitInfo.SuitCountList.SuitCountList[i].PropertyList[0].DescID,
                                SuitInfo.SuitCountList.SuitCountList[i].PropertyList[0].Value.ToString()) + "\n";
                        }
                    }

                    DescLabel.text = suitdesc;
                }
                else
                {
                    // An unknown suit index logs and clears the window. This also sets CurGoods to
                    // null, so Start then shows the selection tip.
                    Helper.LogError("套装索引错误： " + suitindex);
                    ClearInfo();
                }
            }

            // The cost depends on the item's level limit and quality.
            Recast recastinfo = UnitySingleton<DataManager>.Instance.EquipSuitInfo.GetCost(goodsdata.LevelLimit, goodsdata.Quality);
            if (recastinfo != null)
            {
                GoodsData tgoods = UnitySingleton<GoodsManager>.Instance.GetGoods(recastinfo.Stuffid);
                if (tgoods != null)
                {
                    CostGoods = tgoods;
                    CostNum = recastinfo.Stuffcount;
                    GoodsIcon.gameObject.SetActive(true);
                    GoodsIcon.spriteName = tgoods.IconName;
                    // Owned count versus required count: 3/5 is red and 5/5 is green.
                    int CurNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(tgoods.GoodsName);
                    string str = CurNum.ToString() + "/" + recastinfo.Stuffcount.ToString();
                    if (CurNum < recastinfo.Stuffcount)
                    {
                        str = "[ff0000]" + str + "[-]";
                    }
                    else
                    {
                        str = "[1eff00]" + str + "[-]";
                    }
                    GoodsNum.text = str;
                    CostNumlabel.text = recastinfo.Gold.ToString();
                }
                else
                {
                    // Cost widgets are hidden when the material has no table data.
                    GoodsIcon.gameObject.SetActive(false);
                    GoodsNum.text = string.Empty;
                    CostNumlabel.text = string.Empty;
                }

            }
            else
            {
                GoodsIcon.gameObject.SetActive(false);
                GoodsNum.text = string.Empty;
                CostNumlabel.text = string.Empty;
            }

        }
    }


    //更新装备信息
    public void UpInfo(int suitindex, uint goodsid)
    {
        // Without a current item, the result only clears the window.
        if (CurGoods == null)
        {
            ClearInfo();
            return;
        }
        if (goodsid == CurGoods.ID)
        {

			if (effect != null)
			{
				effect.gameObject.SetActive(true);
				effect.Play();
				beffect = true;
			}
            // Redraws from CurGoods so that suit and cost changes from the smelt are shown.
            SetGoods(CurGoods);
        }
    }


    public override EUIType GetUIType()
    {
        return EUIType.UISMELT;
    }
    IEnumerator LoadEffect()
    {
        // Waits for the download before instantiating.
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_qianghua", AssetType.Effect));
        effectobj = Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_qianghua", AssetType.Effect)) as GameObject;
        effectobj.transform.parent = transform;
        effectobj.transform.localPosition = new Vector3(-400.0f, 222.0f, -40.0f);
        effectobj.transform.localScale = Vector3.one;
        effect = effectobj.GetComponent<UnityEngine.Animation>();
        if (effect != null)
        {
            effect.wrapMode = WrapMode.Once;
            effectobj.SetActive(false);
        }
        // Unloads the source once the instance exists.
        UnitySingleton<AssetManager>.Instance.Unload("effect_qianghua", AssetType.Effect);

    }

    void FixedUpdate()
    {
        // Runs each physics step and hides the effect once a started playback has finished.
        if (beffect && effect != null && !effect.isPlaying)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
            beffect = false;
        }
    }

}
