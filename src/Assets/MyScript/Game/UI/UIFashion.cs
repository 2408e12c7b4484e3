/*
 * Shows a fashion and wing preview panel inside the mall. The panel has a grid of MallItem views
 * built from MallGoods, a 3D model of the main player under "Role", and a wing object attached to
 * that model's wing bone. A click on an item is routed through _OnClick by the item's object name,
 * previewed with ShowFashionChoose or ShowWingChoose, and recorded in CurFashionIndex or
 * CurWingIndex. Btn_Buy turns the current choices into a confirmation tip whose index comes back
 * through OnMessageBox, which sends one buy message per chosen item. Show must run before
 * InitShop, because Show looks up Grid and the item template.
 */
using UnityEngine; using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIFashion : UIWindow
{
    /// <summary>
    /// Item views reused across InitShop calls; a view's position in this list equals the numeric
    /// suffix of its object name, which _OnClick relies on.
    /// </summary>
    private List<MallItem> ItemList = new List<MallItem>();

    private UIGrid Grid;

    private GameObject ItemObj;

    private GameObject objModel;

    private PlayerDisplay pd;

    /// <summary>
    /// Guards the one-time hierarchy lookup in InitCompent, so repeated Show calls reuse the found
    /// components.
    /// </summary>
    private bool bInit;

    /// <summary>
    /// Goods index of the wing being previewed; 0 means none has been picked, and the player's own
    /// wing, if any, is shown instead.
    /// </summary>
    private int CurWingIndex;

    /// <summary>
    /// Goods index of the fashion being previewed; 0 means none is picked. Hide and _ShowModel both
    /// reset this and CurWingIndex to 0.
    /// </summary>
    private int CurFashionIndex;

    private Transform role;

    /// <summary>
    /// Wing object currently attached to the model, kept so ShowWing can destroy it before taking a
    /// new one from the pool.
    /// </summary>
    private GameObject wp1;

    private void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            Grid = transform.FindChild("ItemPanel/Grid").GetComponent<UIGrid>();
            ItemObj = Grid.transform.FindChild("MallItem").gameObject;
            role = transform.FindChild("Role");
            // The template stays inactive in the grid and only serves as the source for the clones
            // made in InitShop.
            ItemObj.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
        _ShowModel();
    }

    public void InitShop(List<MallGoods> listdata)
    {
        // Grows the pool when there are more goods than views, otherwise reuses views and hides
        // the extras. Example: 3 views and 5 goods refill the 3 views and clone 2 more named with
        // indices 3 and 4; 5 views and 3 goods refill 3 views and hide 2.
        if (ItemList.Count <= listdata.Count)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].InitData(listdata[i]);
                ItemList[i].SetCheck(false);
            }
            int num = ItemList.Count;
            for (int j = num; j < listdata.Count; j++)
            {
                GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(ItemObj);
                // _OnClick parses this suffix back into an ItemList index, so it must equal the
                // position the component takes in ItemList below.
                gameObject.name = "MallItem" + Helper.IntToString(j, 2);
                gameObject.transform.parent = Grid.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                gameObject.SetActive(true);
                MallItem component = gameObject.GetComponent<MallItem>();
                if (component != null)
                {
                    component.InitData(listdata[j]);
                    ItemList.Add(component);
                }
            }
        }
        else
        {
            for (int k = 0; k < listdata.Count; k++)
            {
                ItemList[k].gameObject.SetActive(true);
                ItemList[k].InitData(listdata[k]);
            }
            for (int l = listdata.Count; l < ItemList.Count; l++)
            {
                ItemList[l].gameObject.SetActive(false);
            }
        }
        // Makes UIGrid lay out its children again, since items were added, rebound or toggled.
        Grid.repositionNow = true;
    }

    public override void Hide()
    {
        base.Hide();
        // Destroying the preview model also removes any wing attached under it.
        if (objModel != null)
        {
            UnityEngine.Object.Destroy(objModel);
        }
        CurWingIndex = 0;
        CurFashionIndex = 0;
    }

    private void _ShowModel()
    {
        CurWingIndex = 0;
        CurFashionIndex = 0;
        // Rebuilds the preview from the player's real equipment, which is why Btn_Restore reuses
        // this method.
        Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        pd = new PlayerDisplay(mainPlayer.byGender, mainPlayer.byOccupation, mainPlayer.byHead, mainPlayer.byStature, mainPlayer.byConstellation);
        objModel = UnitySingleton<UIManager>.Instance.ShowUICharacter(mainPlayer.GetCurEquip(), pd);
        // The model sits under role, scaled by 160 and shifted down 140 units to fit the panel;
        // ShowFashionChoose applies the same values.
        objModel.transform.parent = role;
        objModel.transform.localScale = new Vector3(160f, 160f, 160f);
        objModel.transform.localPosition = new Vector3(0f, -140f, 0f);
        // Wing levels count from 1 while wingInfos is indexed from 0, so level 3 uses entry 2;
        // level 0 means no wing is shown.
        if (mainPlayer.m_WingLv > 0)
        {
            StartCoroutine(ShowWing(UnitySingleton<DataManager>.Instance.wingInfos[(int)(mainPlayer.m_WingLv - 1)].UIModelID));
        }
    }

    /// <summary>
    /// Overload used on item clicks, where the GoodsData has already been fetched.
    /// </summary>
    public void ShowWingChoose(GoodsData goodsdata)
    {
        CurWingIndex = goodsdata.GoodIndex;
        StartCoroutine(ShowWing(goodsdata.Modelid));
    }

    /// <summary>
    /// Overload used when only the index is known; an unknown index still updates CurWingIndex but
    /// shows no wing.
    /// </summary>
    public void ShowWingChoose(int goodsindex)
    {
        CurWingIndex = goodsindex;
        GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
        if (goods != null)
        {
            StartCoroutine(ShowWing(goods.Modelid));
        }
    }

    public void ShowFashionChoose(int goodsindex)
    {
        CurFashionIndex = goodsindex;
        Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        Equipment curEquip = mainPlayer.GetCurEquip();
        // Slot 13 of the equipment arrays holds the fashion. The chosen goods index is written
        // there with level 1 before the model is rebuilt from that Equipment.
        curEquip.CharEuipID[13] = goodsindex;
        curEquip.CharQuipLevel[13] = 1;
        objModel = UnitySingleton<UIManager>.Instance.ShowUICharacter(curEquip, pd);
        objModel.transform.parent = role;
        objModel.transform.localScale = new Vector3(160f, 160f, 160f);
        objModel.transform.localPosition = new Vector3(0f, -140f, 0f);
        // The rebuilt model carries no wing, so one is attached again: the player's own wing if
        // none is being previewed, otherwise the previewed one.
        if (CurWingIndex == 0 && mainPlayer.m_WingLv > 0)
        {
            StartCoroutine(ShowWing(UnitySingleton<DataManager>.Instance.wingInfos[(int)(mainPlayer.m_WingLv - 1)].UIModelID));
        }
        else if (CurWingIndex != 0)
        {
            ShowWingChoose(CurWingIndex);
        }
    }

    /// <summary>
    /// Coroutine that swaps the wing under the model's "BodyRig/Hips/Spine/Chest/Wing" bone;
    /// nothing happens if the model or the bone is missing.
    /// </summary>
    public IEnumerator ShowWing(int modelid)
    {
        Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        if (objModel != null)
        {
            Transform tranWingPos = objModel.transform.Find("BodyRig/Hips/Spine/Chest/Wing");
            if (tranWingPos != null)
            {
                if (tranWingPos.childCount > 0)
                {
                    // Unity defers Destroy to the end of the frame, so the children stay in place
                    // while this loop indexes them and every one of them is removed.
                    for (int j = 0; j < tranWingPos.childCount; j++)
                    {
                        UnityEngine.Object.Destroy(tranWingPos.GetChild(j).gameObject);
                    }
                }
                string str = UnitySingleton<DataManager>.Instance.GetModelName(modelid);
                // The pool is created on demand and the coroutine waits for that; the second check
                // stops with an error if creation did not produce the pool.
                if (!UnitySingleton<PoolManager>.Instance.HasThisPool(str))
                {
                    yield return StartCoroutine(UnitySingleton<PoolManager>.Instance.CreatePoolUse(str, str, AssetType.Monster, 1, true));
                }
                if (!UnitySingleton<PoolManager>.Instance.HasThisPool(str))
                {
                    Debug.LogError("Not have this pool : " + str);
                    yield break;
                }
                if (wp1 != null)
                {
                    UnityEngine.Object.Destroy(wp1);
                }
                float sc = 1f;
                // The pooled object is placed at the bone origin with unit scale and no rotation,
                // so it follows the chest bone.
                wp1 = UnitySingleton<PoolManager>.Instance.GetPool(str).GetObject();
                wp1.transform.parent = tranWingPos;
                wp1.transform.localScale = Vector3.one * sc;
                wp1.transform.localPosition = Vector3.zero;
                wp1.transform.localRotation = Quaternion.identity;
                wp1.name = str;
                wp1.SetActive(true);
                Animator component = wp1.GetComponent<Animator>();
                // The animator parameters are set only when the wing object has an Animator;
                // objects without one are shown without them.
                if (component != null)
                {
                    component.SetInteger("WingState", 1006);
                    component.SetBool("StartEnd", true);
                }
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only clicks are handled; every other UI event is ignored.
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }

    private void _OnClick(string btnname)
    {
        // Item objects are named "MallItem" plus their ItemList index, so "MallItem03" maps to
        // ItemList[3]. The inactive template, named just "MallItem", parses to nothing and is
        // ignored.
        if (btnname.StartsWith("MallItem"))
        {
            int num;
            if (int.TryParse(btnname.Replace("MallItem", string.Empty), out num))
            {
                int goodsIndex = ItemList[num].GetGoodsIndex();
                GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsIndex);
                if (goods != null)
                {
                    // Goods of type 2 are previewed as fashion and any other type as a wing.
                    // Clicking the item that is already previewed does nothing.
                    if (goods.Type == 2)
                    {
                        if (goodsIndex != CurFashionIndex)
                        {
                            ShowFashionChoose(goodsIndex);
                        }
                    }
                    else if (goodsIndex != CurWingIndex)
                    {
                        ShowWingChoose(goods);
                    }
                }
            }
            return;
        }
        switch (btnname)
        {
            case "Btn_Buy":
                {
                    // Prices come only from the items shown in this panel; an index with no
                    // matching item yields null, so only picked items present in the list are
                    // counted.
                    if (CurFashionIndex != 0 || CurWingIndex != 0)
                    {
                        MallGoods mallGoods = GetMallGoods(CurFashionIndex);
                        MallGoods mallGoods2 = GetMallGoods(CurWingIndex);
                        // Example: a fashion at 100 and a wing at 200, with 250 gems, gives 250 <
                        // 300, so the shortage tip 120105 is shown. With 300 gems, the confirm tip
                        // opens with index 1 and its text is built with "300".
                        if (mallGoods != null && mallGoods2 != null)
                        {
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem < mallGoods.newprice + mallGoods2.newprice)
                            {
                                string tipText = UnitySingleton<DataManager>.Instance.GetString(120105);
                                UnitySingleton<UIManager>.Instance.ShowTip(0, tipText);
                            }
                            else
                            {
                                // The tip index 1, 2 or 3 says what to buy and is handed back to
                                // OnMessageBox when the player confirms.
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(100426, (mallGoods.newprice + mallGoods2.newprice).ToString()), this);
                            }
                        }
                        else if (mallGoods != null)
                        {
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem < mallGoods.newprice)
                            {
                                string tipText = UnitySingleton<DataManager>.Instance.GetString(120105);
                                UnitySingleton<UIManager>.Instance.ShowTip(0, tipText);
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 2, UnitySingleton<DataManager>.Instance.GetString(100426, mallGoods.newprice.ToString()), this);
                            }
                        }
                        else if (mallGoods2 != null)
                        {
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem < mallGoods2.newprice)
                            {
                                string tipText = UnitySingleton<DataManager>.Instance.GetString(120105);
                                UnitySingleton<UIManager>.Instance.ShowTip(0, tipText);
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 3, UnitySingleton<DataManager>.Instance.GetString(100426, mallGoods2.newprice.ToString()), this);
                            }
                        }
                    }
                    break;
                }
            case "Btn_Restore":
                // Rebuilds only when something is being previewed; _ShowModel also clears both
                // choices.
                if (CurFashionIndex != 0 || CurWingIndex != 0)
                {
                    _ShowModel();
                }
                break;
        }
    }

    /// <summary>
    /// Linear search over the item views for the first one showing the goods index; returns its
    /// MallGoods, or null when no view matches.
    /// </summary>
    private MallGoods GetMallGoods(int goodsindex)
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].GetGoodsIndex() == goodsindex)
            {
                return ItemList[i].GetmallGoods();
            }
        }
        return null;
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        // Runs when the confirm tip closes, and only OK buys. The goods are looked up again from
        // the current choices, so those choices must not change between Btn_Buy and this call.
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    MallGoods mallGoods = GetMallGoods(CurFashionIndex);
                    MallGoods mallGoods2 = GetMallGoods(CurWingIndex);
                    switch (index)
                    {
                        // Index 1 sends two separate one-unit buy requests, fashion first and then
                        // wing; index 2 buys only the fashion and index 3 only the wing.
                        case 1:
                            {
                                MSGC2S_INCREMENTSHOPBUY mSGC2S_INCREMENTSHOPBUY = new MSGC2S_INCREMENTSHOPBUY();
                                mSGC2S_INCREMENTSHOPBUY.nType = mallGoods.type;
                                mSGC2S_INCREMENTSHOPBUY.posindex = mallGoods.posindex;
                                mSGC2S_INCREMENTSHOPBUY.unAmount = 1u;
                                mSGC2S_INCREMENTSHOPBUY.dwIndex = mallGoods.index;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_INCREMENTSHOPBUY));
                                MSGC2S_INCREMENTSHOPBUY mSGC2S_INCREMENTSHOPBUY2 = new MSGC2S_INCREMENTSHOPBUY();
                                mSGC2S_INCREMENTSHOPBUY2.nType = mallGoods2.type;
                                mSGC2S_INCREMENTSHOPBUY2.posindex = mallGoods2.posindex;
                                mSGC2S_INCREMENTSHOPBUY2.unAmount = 1u;
                                mSGC2S_INCREMENTSHOPBUY2.dwIndex = mallGoods2.index;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_INCREMENTSHOPBUY2));
                                break;
                            }
                        case 2:
                            {
                                MSGC2S_INCREMENTSHOPBUY mSGC2S_INCREMENTSHOPBUY3 = new MSGC2S_INCREMENTSHOPBUY();
                                mSGC2S_INCREMENTSHOPBUY3.nType = mallGoods.type;
                                mSGC2S_INCREMENTSHOPBUY3.posindex = mallGoods.posindex;
                                mSGC2S_INCREMENTSHOPBUY3.unAmount = 1u;
                                mSGC2S_INCREMENTSHOPBUY3.dwIndex = mallGoods.index;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_INCREMENTSHOPBUY3));
                                break;
                            }
                        case 3:
                            {
                                MSGC2S_INCREMENTSHOPBUY mSGC2S_INCREMENTSHOPBUY4 = new MSGC2S_INCREMENTSHOPBUY();
                                mSGC2S_INCREMENTSHOPBUY4.nType = mallGoods2.type;
                                mSGC2S_INCREMENTSHOPBUY4.posindex = mallGoods2.posindex;
                                mSGC2S_INCREMENTSHOPBUY4.unAmount = 1u;
                                mSGC2S_INCREMENTSHOPBUY4.dwIndex = mallGoods2.index;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mSGC2S_INCREMENTSHOPBUY4));
                                break;
                            }
                    }
                    break;
                }
        }
    }
}
