/*
 * Runs the transform panel: the player puts in a source item, the eight target slots fill from
 * DataManager's transform groups of the same level, the player picks a target, and a transform
 * request goes to the server. PutInGoods fills the source and slots, and _OnClick handles slot
 * selection and the send buttons. OnMessageBox confirms the bulk transform, and UpUI runs when
 * UIMagicCube relays a transform result. goodsId holds the owned item's id and
 * OldGoods/NewGoods.goodsindex hold catalogue indices; every request reads them, and zero in any
 * of them means nothing is chosen. A success effect is loaded once by coroutine, played by UpUI
 * and hidden by Update when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pbstream = global::ProtoBuf.Meta.TypeModel;
using ProtoBuf;

public class UITransform : UIWindow
{
    /// <summary>
    /// ID of the player's goods placed as the source. Zero means none, which blocks the source tip
    /// and both send buttons.
    /// </summary>
    UInt32 goodsId;

    /// <summary>
    /// Eight target slots, named TranGoods0 to TranGoods7 in the hierarchy. The count 8 is repeated
    /// in every loop and in the fill limit of PutInGoods.
    /// </summary>
    Trans_Item[] TragetItem = new Trans_Item[8];
    Trans_Item OldGoods = new Trans_Item();
    Trans_Item NewGoods = new Trans_Item();
    UILabel MoneyLabel;
    UILabel NumLabel;
    Animation effect = null;
    /// <summary>
    /// Marks a playing effect so that Update hides it once it stops. effect stays null until
    /// LoadEffect finishes.
    /// </summary>
    bool beffect = false;
    bool bInit = false;

    /// <summary>
    /// After the first call this only resets state through ClearInfo. The first call caches every
    /// widget, including each target slot's checkbox. The source and target displays get no
    /// checkbox, which Trans_Item.ClearInfo allows.
    /// </summary>
    private void InitCompent()
    {
        beffect = false;
        goodsId = 0;
        if (bInit)
        {
            ClearInfo();
            return;
        }

        bInit = true;

        OldGoods.check = null;
        OldGoods.GoodsIcon = transform.Find("OldGoods/GoodsIcon").GetComponent<UISlicedSprite>();
        OldGoods.QIcon = transform.Find("OldGoods/QIcon").GetComponent<UISlicedSprite>();
        OldGoods.LevelIcon = transform.Find("OldGoods/LevelIcon").GetComponent<UISprite>();
        OldGoods.Namelabel = transform.Find("OldGoods/Namelabel").GetComponent<UILabel>();

        NewGoods.check = null;
        NewGoods.GoodsIcon = transform.Find("NewGoods/GoodsIcon").GetComponent<UISlicedSprite>();
        NewGoods.QIcon = transform.Find("NewGoods/QIcon").GetComponent<UISlicedSprite>();
        NewGoods.LevelIcon = transform.Find("NewGoods/LevelIcon").GetComponent<UISprite>();
        NewGoods.Namelabel = transform.Find("NewGoods/Namelabel").GetComponent<UILabel>();

        MoneyLabel = transform.FindChild("Moneylabel").GetComponent<UILabel>();
        NumLabel = transform.Find("OldGoods/Numlabel").GetComponent<UILabel>();

        for (int i = 0; i < 8; ++i)
        {
            TragetItem[i] = new Trans_Item();

            string objectname = "TranGoods" + i.ToString();
            TragetItem[i].check = transform.FindChild(objectname).GetComponent<UICheckbox>();
            TragetItem[i].GoodsIcon = transform.Find(objectname + "/GoodsIcon").GetComponent<UISlicedSprite>();
            TragetItem[i].QIcon = transform.Find(objectname + "/QIcon").GetComponent<UISlicedSprite>();
            TragetItem[i].LevelIcon = transform.Find(objectname + "/LevelIcon").GetComponent<UISprite>();
            TragetItem[i].Namelabel = transform.Find(objectname + "/Namelabel").GetComponent<UILabel>();
        }

        // ClearInfo touches every cached widget, so it can run only after all the lookups above.
        ClearInfo();

        // Reached only on the first call, so Show's null check starts LoadEffect once and keeps
        // the loaded effect afterwards.
        effect = null;
    }

    /// <summary>
    /// InitCompent runs before base.Show so the panel opens with cleared slots.
    /// </summary>
    public override void Show()
    {
        goodsId = 0;
        InitCompent();
        base.Show();
        if (effect == null)
        {
            StartCoroutine(LoadEffect());
        }
    }

    public override void Hide()
    {
        goodsId = 0;
        // Setting beffect lets Update deactivate the effect once it is no longer playing.
        beffect = true;
        base.Hide();


    }

	/// <summary>
	/// Runs after a transform result: it plays the effect, then refreshes the owned count of the
	/// source. When none of the source remains, or no source data is found, the whole panel is
	/// cleared.
	/// </summary>
	public void UpUI()
	{
		if (effect != null)
		{
			effect.gameObject.SetActive(true);
            effect.Play();
            beffect = true;
		}



		GoodsData olddata = UnitySingleton<GoodsManager>.Instance.GetGoods(OldGoods.goodsindex);

        if (olddata != null)
        {
            int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(olddata.GoodsName);
            if (num > 0)
            {
                NumLabel.text = num.ToString();
                NumLabel.gameObject.SetActive(true);
                // The early return keeps the chosen source, target and cost while some of the
                // source remain.
                return;
            }
        }
		

		ClearInfo();
	}

    /// <summary>
    /// Resets slots, source, target, count and cost together. It also zeroes goodsId, so the send
    /// buttons do nothing until PutInGoods runs again.
    /// </summary>
    public void ClearInfo()
    {
        for (int i = 0; i < 8; ++i)
        {
            TragetItem[i].ClearInfo();
        }
        
        goodsId = 0;

        OldGoods.ClearInfo();
        NumLabel.gameObject.SetActive(false);
        NewGoods.ClearInfo();
        MoneyLabel.text = string.Empty;
    }


    /// <summary>
    /// Catalogue data is looked up by goods.OrgName. If that finds nothing, only goodsId changes
    /// and the slots keep their previous contents.
    /// </summary>
    public void PutInGoods(Goods goods)
    {
        goodsId = goods.ID;
        GoodsData olddata = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        if (olddata != null)
        {
            OldGoods.SetInfo(olddata);

            NumLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(olddata.GoodsName).ToString();
            NumLabel.gameObject.SetActive(true);

            NewGoods.ClearInfo();
            for (int k = 0; k < 8; ++k)
            {
                TragetItem[k].ClearInfo();
            }

            // Candidates are every index in any group whose level equals the source's level,
            // except the source itself, taken in group order. At most eight are shown and the rest
            // are dropped. For example, a same-level group listing 5, 7 and 9 with source 7 fills
            // slot 0 with 5 and slot 1 with 9.
            int itemnum = 0;
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.TransformInfo.transgroup.Count; ++i)
            {
                if (olddata.GoodLevel == UnitySingleton<DataManager>.Instance.TransformInfo.transgroup[i].level)
                {
                    for (int j = 0; j < UnitySingleton<DataManager>.Instance.TransformInfo.transgroup[i].IndexList.Count; ++j)
                    {
                        int goodIndex = UnitySingleton<DataManager>.Instance.TransformInfo.transgroup[i].IndexList[j].index;
                        if (olddata.GoodIndex != goodIndex)
                        {
                            GoodsData gooddata = UnitySingleton<GoodsManager>.Instance.GetGoods(goodIndex);
                            if (gooddata != null && itemnum < 8)
                            {
                                TragetItem[itemnum].SetInfo(gooddata);
                                ++itemnum;
                            }
                            gooddata = null;
                        }
                    }
                }
            }
            
        }
        olddata = null;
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

    /// <summary>
    /// Makes the slots behave like radio buttons: only the slot at index stays checked.
    /// </summary>
    void CheckIndex(int index)
    {
        for (int i = 0; i < 8; ++i)
        {
            if (index != i)
            {
                TragetItem[i].check.isChecked = false;
            }
            else
            {
                TragetItem[i].check.isChecked = true;
            }
        }
    }

    void _OnClick(string name)
    {
        if (name.StartsWith("TranGoods"))
        {
            // The slot number comes from the clicked object's name, so TranGoods3 gives 3. Names
            // must run from TranGoods0 to TranGoods7 for both the parse and the array lookup to
            // succeed.
            int itemnum = int.Parse(name.Replace("TranGoods", string.Empty));
            if (TragetItem[itemnum].goodsindex != 0)
            {
                CheckIndex(itemnum);
                GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(TragetItem[itemnum].goodsindex);
                if (data != null)
                {
                    NewGoods.SetInfo(data);
                    // The cost shown is the target's TransformCost for a single item.
                    MoneyLabel.text = data.TransformCost.ToString();
                }
                data = null;
            }
            else
            {
                // An empty slot, with goodsindex 0, is unticked again, so clicking it leaves no
                // selection.
                TragetItem[itemnum].check.isChecked = false;
            }
        }

        // This switch also runs after a slot click, but slot names match none of its cases.
        switch (name)
        {
            case "OldGoods":
                if (goodsId != 0)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods(goodsId), ShowType.SHOW_TRANSFOTM);
                }
                break;
            case "NewGoods":
                if (NewGoods.goodsindex != 0)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<GoodsManager>.Instance.GetGoods(NewGoods.goodsindex), ShowType.SHOW_TRANSFOTM);
                }
                break;
            case "Btn_TransformOne":
                if (goodsId != 0 && NewGoods.goodsindex != 0)
                {
                    MSGC2S_TRANSFORMSTONE msg = new MSGC2S_TRANSFORMSTONE();
                    // nNum 1 requests a single transform. Catalogue indices identify the source
                    // and target, not goodsId.
                    msg.nNum = 1;
                    msg.nSrcBasePropIndex = (uint)OldGoods.goodsindex;
                    msg.nTargetBasePropIndex = (uint)NewGoods.goodsindex;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case "Btn_TransformNum":
                if (goodsId != 0 && NewGoods.goodsindex != 0)
                {
                    GoodsData olddata = UnitySingleton<GoodsManager>.Instance.GetGoods(OldGoods.goodsindex);
                    if (olddata != null)
                    {
                        int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(olddata.GoodsName);
                        int oldprice = 0;

                        GoodsData gooddata = UnitySingleton<GoodsManager>.Instance.GetGoods(NewGoods.goodsindex);
                        if (gooddata != null)
                        {
                            oldprice = gooddata.TransformCost;
                        }
                        // The bulk cost is the owned count of the source times the target's
                        // TransformCost. For example, 4 owned at a cost of 250 gives 1000, and a
                        // missing target leaves the cost at 0.
                        num = num * oldprice;
                        string text = UnitySingleton<DataManager>.Instance.GetString(100249, num.ToString());
                        // No request is sent here. The tip is created with index 1, which
                        // OnMessageBox checks before sending the bulk request.
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 1, text, this);
                        gooddata = null;
                    }
                    olddata = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sends nNum 2 for the bulk transform after OK on tip 1. It reads OldGoods and NewGoods at
    /// confirm time, so whatever is selected then is what gets sent.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType) 
        {
            case EBtnType.OK:
                if (index == 1)
                {
                    MSGC2S_TRANSFORMSTONE msg = new MSGC2S_TRANSFORMSTONE();
                    msg.nNum = 2;
                    msg.nSrcBasePropIndex = (uint)OldGoods.goodsindex;
                    msg.nTargetBasePropIndex = (uint)NewGoods.goodsindex;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }

                break;
        }
    }

    /// <summary>
    /// Polls every frame. Once a played effect stops, it is stopped, deactivated and beffect is
    /// cleared, so this runs once per play.
    /// </summary>
    void Update()
    {
        if (beffect && effect != null && !effect.isPlaying)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
            beffect = false;
        }


    }

    /// <summary>
    /// Waits for the asset download, instantiates the effect under this panel, then asks
    /// AssetManager to clear the cached asset. If the object has no Animation, effect stays null,
    /// the object is left active, and the next Show loads it again.
    /// </summary>
    IEnumerator LoadEffect()
    {
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("effect_qianghua", AssetType.Effect));
        GameObject effectobj = GameObject.Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("effect_qianghua", AssetType.Effect)) as GameObject;

        UnitySingleton<AssetManager>.Instance.Clear("effect_qianghua", AssetType.Effect, 5);

        effectobj.transform.parent = transform;
        effectobj.transform.localPosition = new Vector3(134, 245, -40);
        effectobj.transform.localScale = Vector3.one;
        effect = effectobj.GetComponent<Animation>();
        if (effect != null)
        {
            // WrapMode.Once makes isPlaying turn false after one pass, which Update relies on.
            effect.wrapMode = WrapMode.Once;
            effectobj.SetActive(false);
        }
    }
}


/// <summary>
/// Holds the widgets of one displayed item plus its catalogue index. goodsindex 0 means empty, and
/// check is null for the source and target displays.
/// </summary>
public class Trans_Item
{
    public int goodsindex = 0;
    public UICheckbox check;
    public UISlicedSprite GoodsIcon;
    public UISlicedSprite QIcon;
    public UISprite LevelIcon;
    public UILabel Namelabel;

    /// <summary>
    /// All four display widgets must be assigned; only check may be null.
    /// </summary>
    public void ClearInfo()
    {
        goodsindex = 0;
        if (check != null)
        {
            check.isChecked = false;
        }
        GoodsIcon.gameObject.SetActive(false);
        QIcon.gameObject.SetActive(false);
        LevelIcon.gameObject.SetActive(false);
        Namelabel.gameObject.SetActive(false);
    }

    public void SetInfo(GoodsData goodsdata)
    {
        goodsindex = goodsdata.GoodIndex;

        GoodsIcon.gameObject.SetActive(true);
        GoodsIcon.spriteName = goodsdata.IconName;
		// The quality frame appears only above quality 1.
		if (goodsdata.Quality > 1)
		{
			QIcon.gameObject.SetActive(true);
			QIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
		}
		else
		{
			QIcon.gameObject.SetActive(false);
		}
        LevelIcon.gameObject.SetActive(true);
        // The level sprite name is built by offset: GoodLevel 1 gives Icon_0035 and GoodLevel 5
        // gives Icon_0039.
        LevelIcon.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel).ToString();
        LevelIcon.MakePixelPerfect();
        Namelabel.gameObject.SetActive(true);
        // The name is wrapped in the colour prefix for its quality and closed with [-], which ends
        // a colour run in NGUI label markup.
        Namelabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
    }
}
