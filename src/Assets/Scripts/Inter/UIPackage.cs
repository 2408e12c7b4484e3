/*
 * Drives a sixteen-slot, paged inventory panel that shows the player's whole bag, a filtered
 * subset of it for another screen, the player's equipped items, or the player's pets. ShowInType
 * turns the caller's menu type into CurType; Show then binds the widgets, rebuilds ShowGoods or
 * ShowPets in SetShowGoods and draws page one with ShowPage, which blanks the slots through
 * InItPackage before filling them. Button and slot clicks arrive through OnUIEvent and Onclick,
 * which change pages, send network requests or pass slot clicks to ClickGoods. Server-side changes
 * come back through ChangeGoods, ChangePetNum, UpBoxLock and UpPetBoxLock, which patch the shown
 * lists and slots in place. The squad, level-up and awakening selection lists are kept here but
 * filled through calls from the pet UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIPackage : UIWindow
{
    /// <summary>
    /// Comparison used by List.Sort for the shop view (CurType 9) and the sell view (CurType 10),
    /// ordering goods by the GoodIndex of their GoodsManager definition. Both goods must have a
    /// definition, because the result of GetGoods is read without a null check. It returns -1 when
    /// a's index is lower, otherwise 1.
    /// </summary>
    private int ComperIndex(Goods a, Goods b)
    {
        int aG = UnitySingleton<GoodsManager>.Instance.GetGoods(a.OrgName).GoodIndex;
        int bG = UnitySingleton<GoodsManager>.Instance.GetGoods(b.OrgName).GoodIndex;

        return (aG < bG) ? -1 : 1;
    }

    /// <summary>
    /// Comparison used by List.Sort for the whole-bag view (CurType 1), ordering goods by their bag
    /// position. ShowPage itself places those goods by PackegPos, so this order mainly matters to
    /// code that walks ShowGoods by index.
    /// </summary>
    private int ComperPackegPos(Goods a, Goods b)
    {
        return (a.PackegPos < b.PackegPos) ? -1 : 1;
    }
    /// <summary>
    /// Goods behind the current goods view. It is rebuilt by SetShowGoods and patched in place by
    /// AddGoods, DeleteGoods and ExchangeGoods. Slot clicks look goods up here by ID.
    /// </summary>
    private List<Goods> ShowGoods = new List<Goods>();
    /// <summary>
    /// Pets behind the pet view (CurType 18), copied from the main player's pets and read by index
    /// in ShowPage: page 2, slot 3 shows ShowPets[19].
    /// </summary>
    private List<PetData> ShowPets = new List<PetData>();
    /// <summary>
    /// One-based page number. Slot i of page p stands for list or bag position (p - 1) * 16 + i.
    /// </summary>
    int CurPage = 1;
    /// <summary>
    /// Selects which list SetShowGoods builds and how slots behave. 1 is the whole bag by position,
    /// 9 the whole bag by goods index, 7 the equipped items, 18 the pets, and the other values are
    /// filtered bag views.
    /// </summary>
    int CurType = 1;
    private const int MaxPageNum = 5;
    /// <summary>
    /// Number of pages the paging buttons cycle through. It is static, so every instance shares it.
    /// Filtered views set it to the number of pages their list fills, and the whole-bag, shop and
    /// pet views set it to MaxPageNum.
    /// </summary>
    private static int CurMaxPageNum = MaxPageNum;
    /// <summary>
    /// The sixteen slot widgets, found by the names Box_PackageItem0 to Box_PackageItem15. A slot's
    /// index is both its array index and the number in its name.
    /// </summary>
    private Item_PackageBox[] GoodsItem = new Item_PackageBox[16];
    /// <summary>
    /// One checkbox per page, up to MaxPageNum. SetShowGoods hides those at or past CurMaxPageNum.
    /// </summary>
    private UICheckbox[] PageCheck = new UICheckbox[MaxPageNum];
    /// <summary>
    /// Server time, in the same milliseconds as GameApp.ServerTime, at which the last clear-up
    /// request was sent. FixedUpdate measures the ten-second wait from it.
    /// </summary>
    private ulong ClearupTime;
    private bool bClearUpCD;
    private UILabel ClearUpLabel;
    private UISlicedSprite ClearBg;
    private string strS = string.Empty;
    private UILabel Label_Gem;
    private UILabel Label_Gold;
    private UILabel Label_Num;
    private GameObject objNumShow;
    private UILabel Label_Convert;
    private UILabel Lable_Feat;
    private UILabel Lable_Trade;
    private GameObject GoldObj;
    private GameObject GemObj;
    private GameObject ConvertObj;
    private GameObject objBaseP;
    private GameObject FeatObj;
    private GameObject TradeObj;
    /// <summary>
    /// Last clicked slot, or -1 after a click on an empty slot.
    /// </summary>
    private int CurPackageBoxIndex;
    private UISlicedSprite sprConverIcon;
    private GameObject UnLockTips;
    /// <summary>
    /// Menu type of the screen that opened this panel. Hide resets it to UINULL.
    /// </summary>
    public MenuLeftType showType = MenuLeftType.UINULL;
    private bool isShow;
    private GameObject BtnLeft;
    private GameObject BtnRight;
    /// <summary>
    /// Goods ID recorded by SetStrenghCheck(int) while the strengthen screen is open. SetShowGoods
    /// resets it to 0.
    /// </summary>
    private int CurStrenghShow;
    private GameObject CheckTyep;
    private UICheckbox CheckEquip;
    private UICheckbox MagicBtn;
    private UILabel MagicLable;
    private UICheckbox CheckPackage;
    private UICheckbox CheckMyPet;
    private UICheckbox CheckPetProps;
    /// <summary>
    /// Target pet-bag capacity computed by CheckGridTime. It is sent in MSGC2S_PETEXPAND once the
    /// player confirms, and UpPetBoxLock reads it again.
    /// </summary>
    private int DestCell;
    /// <summary>
    /// Chooses, in ShowInType, between the equipped-items list (false) and the matching bag list
    /// (true). Btn_ShowPackage sets it just before calling ShowInType, and InItCompent clears it
    /// again during the Show that follows. Any later ShowInType therefore starts from the equipped
    /// list.
    /// </summary>
    private bool bClick;
    /// <summary>
    /// IDs of pets marked for the squad. Filled from curUsePet by InitSquadList and by
    /// AddPetSquadList, and read by PutOutPet and CheckSqudaList.
    /// </summary>
    private List<uint> PetSquadList = new List<uint>();
    /// <summary>
    /// IDs of pets chosen as level-up material. Filled through AddPetMat, at most eight by
    /// CheckMatPetIsFull.
    /// </summary>
    public List<uint> PetUpMatList = new List<uint>();
    /// <summary>
    /// IDs of pets chosen as awakening material. It is capped by the pet UI's GetNeedPetNum through
    /// CheckAwakingMatIsFull.
    /// </summary>
    private List<uint> PetAwakingList = new List<uint>();
    private List<uint> RunsList = new List<uint>();
    /// <summary>
    /// IDs of goods handed to the sell panel. CheckSell uses it to keep the sell marks on the right
    /// slots while paging.
    /// </summary>
    private List<uint> SellList = new List<uint>();
    /// <summary>
    /// Family contribution of the main user as shown on the trade label. It stays "0" until
    /// bShowTrade or UpTradeData finds the user in MyTradeMenber, and then keeps the last value
    /// found.
    /// </summary>
    string sContribute = "0";
    /// <summary>
    /// Goods name whose count the convert label shows, or empty when that label is hidden.
    /// UpConvertNum refreshes the label only for this name.
    /// </summary>
    string CurConvertStr = string.Empty;
    /// <summary>
    /// Set once the child widgets have been looked up. Methods that can be called before the first
    /// Show check it.
    /// </summary>
    private bool bInit;

    public void Init()
    {
        InItCompent();
    }
    /// <summary>
    /// Binds widgets on the first call and refreshes the counters and slots on every call. Show
    /// calls it before SetShowGoods, so CurType here is still the value left by the previous view
    /// or just set by ShowInType.
    /// </summary>
    private void InItCompent()
    {
        // Cleared on every call, including every Show, so the bag-list choice made by
        // Btn_ShowPackage lasts for one ShowInType only.
        bClick = false;
        if (!bInit)
        {
            bInit = true;
            Label_Gem = base.transform.FindChild("Item_Gem/Label_Gem").GetComponent<UILabel>();
            Label_Gold = base.transform.FindChild("Item_Gold/Label_Gold").GetComponent<UILabel>();
            Label_Convert = base.transform.FindChild("Item_Convert/Label_Convert").GetComponent<UILabel>();
            GoldObj = base.transform.FindChild("Item_Gold").gameObject;
            GemObj = base.transform.FindChild("Item_Gem").gameObject;
            ConvertObj = base.transform.FindChild("Item_Convert").gameObject;
            sprConverIcon = this.ConvertObj.transform.FindChild("Icon_Convert").GetComponent<UISlicedSprite>();
            FeatObj = base.transform.FindChild("Item_Feat").gameObject;
            TradeObj = base.transform.FindChild("Item_Trade").gameObject;
            Lable_Feat = FeatObj.transform.FindChild("Label_Feat").GetComponent<UILabel>();
            Lable_Trade = TradeObj.transform.FindChild("Label_Trade").GetComponent<UILabel>();
            objNumShow = base.transform.FindChild("Package_Content").gameObject;
            Label_Num = base.transform.FindChild("Package_Content/Label_Capacity").GetComponent<UILabel>();
            objBaseP = base.transform.FindChild("Equip_P").gameObject;
            CheckTyep = base.transform.FindChild("CheckType").gameObject;
            CheckEquip = CheckTyep.transform.FindChild("Btn_ShowEquip").GetComponent<UICheckbox>();
            MagicBtn = CheckTyep.transform.FindChild("Btn_MagicStone").GetComponent<UICheckbox>();
            CheckPackage = CheckTyep.transform.FindChild("Btn_ShowPackage").GetComponent<UICheckbox>();
            CheckMyPet = CheckTyep.transform.FindChild("Btn_ShowMyPet").GetComponent<UICheckbox>();
            CheckPetProps = CheckTyep.transform.FindChild("Btn_ShowPetProps").GetComponent<UICheckbox>();
            MagicLable = MagicBtn.transform.FindChild("Label").GetComponent<UILabel>();
            UnLockTips = base.transform.FindChild("Package_Box/UnLockTips").gameObject;
            // Slot lookups depend on exact child names, so renaming a slot in the prefab would
            // make FindChild return null at this point.
            for (int j = 0; j < 16; j++)
            {
                string itemname = ((("Package_Box/Box_PackageItem" + j.ToString())));
                GoodsItem[j] = base.transform.FindChild(itemname).GetComponent<Item_PackageBox>();
            }
            // The capacity label reads count/limit: pets against the pet-bag size in the pet view,
            // and bag goods against MaxPackegItem in all other views. With 37 goods and 48 cells
            // it reads "37/48".
            if (CurType != 18)
            {
                Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem.ToString())));
            }
            else
            {
                Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum.ToString())));
            }
            Label_Gold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
            Label_Gem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
            Lable_Feat.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Exploit.ToString();
            Lable_Trade.text = sContribute;
            // Page checkboxes are named by a zero-padded one-based index, so i = 0 finds
            // "01_Checkbox" and i = 4 finds "05_Checkbox".
            for (int i = 0; i < MaxPageNum; i++)
            {
                string itemname = ((("0" + (i + 1)) + "_Checkbox"));
                PageCheck[i] = base.transform.FindChild("Position_CurPage/" + itemname).GetComponent<UICheckbox>();
            }
            BtnLeft = base.transform.FindChild("Btn_Page_Left").gameObject;
            BtnRight = base.transform.FindChild("Btn_Page_Right").gameObject;
            ClearUpLabel = objBaseP.transform.FindChild("Btn_ClearUp/Label").GetComponent<UILabel>();
            ClearBg = objBaseP.transform.FindChild("Btn_ClearUp/bg").GetComponent<UISlicedSprite>();
            strS = UnitySingleton<DataManager>.Instance.GetString(100140);
            bClick = false;
        }
        // Repeated outside the init block so that every Show refreshes the counters, not only the
        // first.
        if (CurType != 18)
        {
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem.ToString())));
        }
        else
        {
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum.ToString())));
        }
        Label_Gold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
        Label_Gem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        Lable_Feat.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Exploit.ToString();
        Lable_Trade.text = sContribute;
        // Keeps the clear-up button in its pressed look while its cooldown is still running when
        // the panel is rebuilt.
        if (bClearUpCD)
        {
            Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN, true);
        }
        else
        {
            Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN);
        }
        // Every slot is reset before SetShowGoods and ShowPage fill them, so nothing from the last
        // view stays behind.
        for (int i = 0; i < 16; i++)
        {
            GoodsItem[i].InitCompnet();
        }
        UnLockTips.SetActive(false);
    }

    /// <summary>
    /// Moves both paging arrows to y 140 for the storage screen and to y 60 otherwise. The x and z
    /// positions stay as they are.
    /// </summary>
    private void SetBtnPos(bool bstorage)
    {
        Vector3 pos1 = BtnLeft.transform.localPosition;
        Vector3 pos2 = BtnRight.transform.localPosition;

        if (bstorage)
        {
            BtnLeft.transform.localPosition = new Vector3(pos1.x, 140, pos1.z);
            BtnRight.transform.localPosition = new Vector3(pos2.x, 140, pos2.z);
        }
        else
        {
            BtnLeft.transform.localPosition = new Vector3(pos1.x, 60, pos1.z);
            BtnRight.transform.localPosition = new Vector3(pos2.x, 60, pos2.z);
        }
    }
    public void CancelCheck()
    {
        if (!bInit)
        {
            return;
        }
    }
    /// <summary>
    /// Switches the currency strip: true shows only the feat counter, false shows gold and gem and
    /// hides feat and trade. The convert widget is left as it is.
    /// </summary>
    public void bShowFeat(bool b)
    {
        if (!b)
        {
            GoldObj.SetActive(true);
            GemObj.SetActive(true);
            FeatObj.SetActive(false);
            TradeObj.SetActive(false);
        }
        else
        {
            GoldObj.SetActive(false);
            GemObj.SetActive(false);
            TradeObj.SetActive(false);
            FeatObj.SetActive(true);
        }
    }
    public void bShowPet(bool b)
    {
        if (!b)
        {
            GoldObj.SetActive(false);
            GemObj.SetActive(false);
            FeatObj.SetActive(false);
            TradeObj.SetActive(false);
        }
        else
        {
            GoldObj.SetActive(false);
            GemObj.SetActive(false);
            TradeObj.SetActive(false);
            FeatObj.SetActive(false);
        }
    }

    /// <summary>
    /// true reads the main user's family contribution, if MyTradeMenber holds that user, and shows
    /// only the trade counter. false goes back to gold and gem. In both cases the sell part of
    /// UIManager is told whether to hide.
    /// </summary>
    public void bShowTrade(bool b)
    {
        if (!b)
        {
            GoldObj.SetActive(true);
            GemObj.SetActive(true);
            ConvertObj.SetActive(false);
            FeatObj.SetActive(false);
            TradeObj.SetActive(false);
            UnitySingleton<UIManager>.Instance.HideSell(true);
        }
        else
        {
            if (UnitySingleton<DataManager>.Instance.MyTradeMenber.ContainsKey(UnitySingleton<PlayerManager>.Instance.GetMainUserID()))
            {
                sContribute = UnitySingleton<DataManager>.Instance.MyTradeMenber[UnitySingleton<PlayerManager>.Instance.GetMainUserID()].uFamilyContribute.ToString();
            }
            GoldObj.SetActive(false);
            GemObj.SetActive(false);
            ConvertObj.SetActive(false);
            FeatObj.SetActive(false);
            TradeObj.SetActive(true);
            UnitySingleton<UIManager>.Instance.HideSell(false);
        }
    }
    /// <summary>
    /// Shows how many of a convert currency the player holds, for price types 120 to 124, 200 and
    /// 203 to 212. The icon is chosen by range: 120 to 124 share one sprite, 200 has its own, and
    /// 203 to 212 share a third. Each price type maps to one goods name, whose count comes from
    /// GetSameGoodsNum. Any other price type, such as the 0 passed by ShowInType, hides the widget
    /// and clears CurConvertStr.
    /// </summary>
    public void bShowConvert(int pricetype)
    {
        if ((pricetype >= 203 && pricetype <= 212) || (pricetype >= 120 && pricetype <= 124) || pricetype == 200)
        {
            GoldObj.SetActive(false);
            GemObj.SetActive(false);
            FeatObj.SetActive(false);
            TradeObj.SetActive(false);
            ConvertObj.SetActive(true);
            string goodsName = string.Empty;
            if (pricetype >= 120 && pricetype <= 124)
            {
                sprConverIcon.spriteName = "Goods_00134";
            }
            else if (pricetype == 200)
            {
                sprConverIcon.spriteName = "Icon_0214";
            }
            else
            {
                sprConverIcon.spriteName = "Icon_duihuanjuan";
            }
            switch (pricetype)
            {
                case 120:
                    goodsName = "低阶魔宠碎片";
                    break;
                case 121:
                    goodsName = "中阶魔宠碎片";
                    break;
                case 122:
                    goodsName = "高阶魔宠碎片";
                    break;
                case 123:
                    goodsName = "顶阶魔宠碎片";
                    break;
                case 124:
                    goodsName = "圣阶魔宠碎片";
                    break;
                case 200:
                    goodsName = "魔宠徽记";
                    break;
                case 203:
                    goodsName = "30图纸兑换券";
                    break;
                case 204:
                    goodsName = "40图纸兑换券";
                    break;
                case 205:
                    goodsName = "50图纸兑换券";
                    break;
                case 206:
                    goodsName = "60图纸兑换券";
                    break;
                case 207:
                    goodsName = "70图纸兑换券";
                    break;
                case 208:
                    goodsName = "80图纸兑换券";
                    break;
                case 209:
                    goodsName = "90图纸兑换券";
                    break;
                case 210:
                    goodsName = "100图纸兑换券";
                    break;
                case 211:
                    goodsName = "110图纸兑换券";
                    break;
                case 212:
                    goodsName = "120图纸兑换券";
                    break;
            }
            // Remembered so that UpConvertNum can refresh the label when goods of this name
            // change.
            CurConvertStr = goodsName;
            Label_Convert.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(goodsName).ToString();

        }
        else
        {
            CurConvertStr = string.Empty;
            ConvertObj.SetActive(false);
        }
    }
    /// <summary>
    /// Called after goods change. It recounts only when the changed goods share the name shown on
    /// the convert label, and does nothing before the first InItCompent.
    /// </summary>
    public void UpConvertNum(string oldname)
    {
        if (bInit)
        {
            if (oldname.Equals(CurConvertStr))
            {
                Label_Convert.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(oldname).ToString();
            }
        }
    }
    public void ChangeFeat()
    {
        Lable_Feat.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Exploit.ToString();
    }
    /// <summary>
    /// Rebuilds the list for CurType and decides the page count. It clears every selection list
    /// first, including the sell, squad, level-up and awakening lists, so each Show starts with no
    /// selections. ShowPage later rebuilds the squad list from curUsePet. Bag filters look each
    /// goods up in GoodsManager by OrgName and skip goods without a definition.
    /// </summary>
    private void SetShowGoods()
    {
        ShowGoods.Clear();
        CurStrenghShow = 0;
        SellList.Clear();
        ShowPets.Clear();
        PetSquadList.Clear();
        PetUpMatList.Clear();
        PetAwakingList.Clear();
        RunsList.Clear();
        switch (CurType)
        {
            case 1:
                // The whole bag sorted by position, always with five pages, because ShowPage
                // places these goods by PackegPos rather than by list index.
                ShowGoods = new List<Goods>(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.ToArray()); 
                ShowGoods.Sort(ComperPackegPos);
                CurMaxPageNum = MaxPageNum;
                break;
            // Cases 2 to 4 filter by goods Type only and do not set CurMaxPageNum, so paging keeps
            // the count left by the previous view.
            case 2:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 2)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                ShowGoods.Sort(ComperPackegPos);
                break;
            case 3:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 3)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                ShowGoods.Sort(ComperPackegPos);
                break;
            case 4:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 1)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                break;
            // Bag goods of Type 2 other than UseType 8 or EquipType 13. The page count follows the
            // list: 17 matches give CeilToInt(17 / 16) = 2 pages.
            case 5:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 2 && thisGoods.UseType != 8 && thisGoods.EquipType != 13)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 6:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 2 && thisGoods.bMake == 1 && thisGoods.EquipType != 13)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            // Equipped items rather than bag goods, filtered by the screen that opened the panel.
            // Make and lorder need their flag set to 1, refine and inlay need Quality above 1,
            // smelt needs BSmelt 0, and strengthen takes every item that passes the UseType and
            // EquipType test.
            case 7:
                foreach (Goods GetGoods in UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PlayerEquipment.Values)
                {
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(GetGoods.OrgName);
                    if (thisGoods.UseType != 8 && thisGoods.EquipType != 13)
                    {
                        switch (showType)
                        {
                            case MenuLeftType.UIMAKE:
                                if (thisGoods != null && thisGoods.bMake == 1)
                                {
                                    ShowGoods.Add(GetGoods);
                                }
                                break;
                            case MenuLeftType.UILORDER:
                                if (thisGoods != null && thisGoods.bLorder == 1)
                                {
                                    ShowGoods.Add(GetGoods);
                                }
                                break;
                            case MenuLeftType.UISTRENGHTHEN:
                                ShowGoods.Add(GetGoods);
                                break;
                            case MenuLeftType.UIREFINE:
                            case MenuLeftType.UIINALY:
                                if (thisGoods != null && thisGoods.Quality > 1)
                                {
                                    ShowGoods.Add(GetGoods);
                                }
                                break;
                            case MenuLeftType.UISMELT:
                                if(thisGoods != null && thisGoods.BSmelt == 0)
                                {
                                    ShowGoods.Add(GetGoods);
                                }
                                break;
                        }
                    }
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            // Refine and inlay bag lists share this filter: Type 2 equipment above Quality 1,
            // other than UseType 8 or EquipType 13.
            case 8:
            case 11: 
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 2 && thisGoods.Quality > 1 && thisGoods.UseType != 8 && thisGoods.EquipType != 13)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 9:
                // The whole bag sorted by goods index for the shop screen, with a fixed five
                // pages.
                ShowGoods = new List<Goods>(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.ToArray());
                ShowGoods.Sort(ComperIndex);
                CurMaxPageNum = MaxPageNum;
                break;
            // Sell view: only goods whose EGAP_SELL_LIMIT add-on value is 0, sorted by goods
            // index.
            case 10:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_SELL_LIMIT) == 0)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                ShowGoods.Sort(ComperIndex);
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 12:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 3 && thisGoods.UseType == 6 && thisGoods.EquipType != 13)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 13:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.BCompose == 1)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 14:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.UseType == 6 && thisGoods.Type == 3)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 15:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 3 && thisGoods.UseType == 11 && thisGoods.EquipType != 13)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 16:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 2 && thisGoods.bLorder == 1 && thisGoods.EquipType != 13)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            case 17:
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                {
                    string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                    GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                    if (thisGoods != null && thisGoods.Type == 2 && thisGoods.BSmelt == 0)
                    {
                        ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                    }
                    thisGoods = null;
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            // Pets are copied rather than filtered. The page count is fixed at five, and
            // InItPackage marks cells past petCurPackageNum.
            case 18:
                ShowPets = new List<PetData>(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.ToArray()); 
                CurMaxPageNum = MaxPageNum;
                break;
            // Pet-material view. While the pet UI is in show type 5 with its soul part open, it
            // lists the same Type 3, UseType 6 goods as case 12. Otherwise it lists Type 1,
            // UseType 13 goods.
            case 19:
                if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == 5 && UnitySingleton<UIManager>.Instance.GetUIPet().GetBOpenSoul())
                {
                    for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                    {
                        string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                        GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                        if (thisGoods != null && thisGoods.Type == 3 && thisGoods.UseType == 6 && thisGoods.EquipType != 13)
                        {
                            ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                        }
                        thisGoods = null;
                    }
                }
                else
                {
                    for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count; i++)
                    {
                        string goodsname = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i].OrgName;
                        GoodsData thisGoods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsname);
                        if (thisGoods != null && thisGoods.Type == 1 && thisGoods.UseType == 13)
                        {
                            ShowGoods.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods[i]);
                        }
                        thisGoods = null;
                    }
                }
                CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
                break;
            default:
                break;
        }
        // Shows every page checkbox and then hides those past the page count. Two pages hide
        // checkboxes 3 to 5, and an empty list with 0 pages hides all five.
        for (int i = 0; i < MaxPageNum; i++)
        {
            PageCheck[i].gameObject.SetActive(true);
        }
        for (int i = CurMaxPageNum; i < MaxPageNum; i++)
        {
            PageCheck[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Draws one page of the current list. The checkbox is ticked only for pages 1 to 5, and
    /// InItPackage resets all slots and marks cells past capacity before any data is written. Goods
    /// views end with CheckSell so sell marks follow the page. The pet view ends by refreshing
    /// logos and the selection marks of the pet UI's current mode.
    /// </summary>
    public void ShowPage(int page)
    {
        UnitySingleton<UIManager>.Instance.CancelPublicChoose();
        CurPage = page;
        if ((((page - 1 >= 0) && (page - 1 < MaxPageNum))))
        {
            PageCheck[page - 1].isChecked = true;
        }
        InItPackage();
        if (CurType != 18)
        {
            int shownum = ShowGoods.Count;
            // The whole-bag view places goods by bag position, not by list order, so gaps stay
            // empty. On page 2, slot 3 shows the goods whose PackegPos is 19. It returns after
            // CheckSell, so the strengthen check below never runs for this view.
            if (CurType == 1)
            {
                int pos = 0;
                for (int i = 0; i < 16; i++)
                {
                    pos = (CurPage - 1) * 16 + i;
                    for (int j = 0; j < ShowGoods.Count; j++)
                    {
                        if (ShowGoods[j].PackegPos == pos)
                        {

                            GoodsItem[i].SetData(ShowGoods[j]);
                            break;
                        }
                    }
                }
                CheckSell();
                return;
            }
            // Other views fill slots in list order. A page past the last filled page shows
            // nothing, and the last page fills only the remaining slots. With 20 goods on page 2,
            // tmpaa is 16 and slots 0 to 3 get ShowGoods[16] to ShowGoods[19].
            if (Mathf.Ceil(shownum / 16f) < CurPage)
            {
            }
            else if (Mathf.Ceil(shownum / 16f) == CurPage)
            {
                if (CurPage * 16 == shownum)//等于
                {
                    int CurPackPos = (CurPage - 1) * 16;
                    for (int i = 0; i < 16; i++)
                    {
                        if (CurPackPos + i < shownum)
                        {
                            GoodsItem[i].SetData(ShowGoods[CurPackPos + i]);
                        }
                    }
                }
                else if (CurPage * 16 > shownum)
                {
                    int tmpaa = (CurPage - 1) * 16;
                    for (int i = 0; i < (shownum - tmpaa); i++)
                    {
                        if (tmpaa + i < shownum)
                        {
                            if (CurType != 1)
                            {
                                GoodsItem[i].SetData(ShowGoods[tmpaa + i]);
                            }
                            else
                            {
                                int tmppos = ShowGoods[tmpaa + i].PackegPos;
                                if (tmppos < 16)
                                {
                                    GoodsItem[ShowGoods[tmpaa + i].PackegPos].SetData(ShowGoods[tmpaa + i]);
                                }
                                else
                                {
                                    tmppos -= (CurPage - 1) * 16;
                                    GoodsItem[tmppos].SetData(ShowGoods[tmpaa + i]);
                                }
                            }
                        }
                    }
                }
            }
            else if (Mathf.Ceil(shownum / 16f) > CurPage)
            {
                //按键切换页面时显示逻辑
                int CurPackPos = (CurPage - 1) * 16;
                for (int i = 0; i < 16; i++)
                {
                    if (CurPackPos + i < shownum)
                    {
                        GoodsItem[i].SetData(ShowGoods[CurPackPos + i]);
                    }
                }
            }
            if (showType == MenuLeftType.UISTRENGHTHEN)
            {
                SetStrenghCheck();
            }
            CheckSell();
        }
        else
        {
            // Pets are shown by list index. Slot i holds ShowPets[(CurPage - 1) * 16 + i] when
            // that index exists.
            int shownum = ShowPets.Count;
            int pos = 0;
            for (int i = 0; i < 16; i++)
            {
                pos = (CurPage - 1) * 16 + i;
                for (int j = 0; j < ShowPets.Count; j++)
                {
                    if (pos == j)
                    {

                        GoodsItem[i].SetPetData(ShowPets[j]);
                        break;
                    }
                }
            }
            // Slots are refreshed first, then marked for the mode the pet UI is in: squad marks,
            // the pet being viewed, or the level-up or awakening target with its materials.
            SetCurSquadPetLogo();
            if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_SQUAD)
            {
                InitSquadList();
                CheckSqudaList();
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_PROPERTY)
            {
                CheckCurViewPet((int)BoxPosState.BOX_ISPROSHOW);
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_SKILL)
            {
                CheckCurViewPet((int)BoxPosState.BOX_ISUISHOW);
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_WAKING)
            {
                CheckCurViewPet((int)BoxPosState.BOX_ISWAKINGINFOSHOW);
                CheckAwakingMatPetList();
                if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId() != 0)
                {
                    CheckPetPackageState(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId());
                }
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_UPLEVEL)
            {
                CheckCurViewPet((int)BoxPosState.BOX_ISLEVELUPINFOSHOW);
                CheckUpMatPetList();
                if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId() != 0 && UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpUIType() == 1)
                {
                    CheckPetPackageState(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId());
                }
            }
        }
    }
    /// <summary>
    /// Syncs each slot's sell mark with SellList, matching by goods ID. With an empty list every
    /// mark is cleared.
    /// </summary>
    public void CheckSell()
    {
        for (int i = 0; i < 16; i++)
        {
            if (SellList.Count == 0)
            {
                GoodsItem[i].SetSell(false);
            }
            else
            {
                bool bfind = false;
                for (int j = 0; j < SellList.Count; j++)
                {
                    if (GoodsItem[i].goodsid == SellList[j])
                    {
                        bfind = true;
                        GoodsItem[i].SetSell(true);
                        break;
                    }
                }
                if (!bfind)
                {
                    GoodsItem[i].SetSell(false);
                }
            }
        }
    }
    /// <summary>
    /// Resets all sixteen slots and marks those past capacity with the Icon_0020 sprite. Capacity
    /// is MaxPackegItem for goods and petCurPackageNum for pets. With capacity 36 on page 3, 48 -
    /// 36 = 12 slots are past it, so slots 4 to 15 get the sprite. A whole page past capacity marks
    /// all sixteen.
    /// </summary>
    public void InItPackage()
    {
        UnLockTips.SetActive(false);
        int maxpagepos = 0;
        if (CurType != 18)
        {
            maxpagepos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem;
        }
        else
        {
            maxpagepos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum;
        }
        if (CurPage * 16 <= maxpagepos)
        {
            for (int i = 0; i < 16; i++)
            {
                GoodsItem[i].InitCompnet();
            }
        }
        else if (CurPage * 16 > maxpagepos)
        {
            if ((CurPage * 16 - maxpagepos) >= 16)
            {
                for (int i = 0; i < 16; i++)
                {
                    GoodsItem[i].InitCompnet();
                    GoodsItem[i].SetIcon("Icon_0020");
                }
            }
            else
            {
                int lockitem = CurPage * 16 - maxpagepos;
                for (int i = 0; i < 16; i++)
                {
                    GoodsItem[i].InitCompnet();
                    if (i >= (16 - lockitem))
                    {
                        GoodsItem[i].SetIcon("Icon_0020");
                    }
                }
            }
        }
        if (CurType != 18)
        {
            // nUnlockRemainTime is compared with ServerTime / 1000, so it is a deadline in server
            // seconds. While it lies ahead and this page goes past capacity, the first cell past
            // capacity shows the remaining seconds together with the unlock time configured for
            // that grid position.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime > (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000) && ((CurPage * 16) > maxpagepos))
            {
                // Position of the first cell past capacity within this page. With capacity 36 on
                // page 3 it is 36 - 32 = 4. On an earlier page it is 16 or more, and on a later
                // page it is negative.
                int index = maxpagepos - (CurPage - 1) * 16;
                if (index >= 0)
                {
                    int costtime = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime - (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
                    int time = 0;
                    if (maxpagepos < UnitySingleton<DataManager>.Instance.GridsConfing.packetgrids.girds.Count)
                    {
                        time = UnitySingleton<DataManager>.Instance.GridsConfing.packetgrids.girds[maxpagepos].time;
                    }
                    GoodsItem[index].SetGridTime(costtime, time);
                }
                UnLockTips.SetActive(false);
            }
            else
            {
                // With no unlock timer running, the hint sits over the first cell past capacity at
                // a z of -20, and is shown only in the whole-bag view.
                int index = maxpagepos - (CurPage - 1) * 16;
                if (index >= 0 && index < 16)
                {
                    Vector3 localpos = this.GoodsItem[index].transform.localPosition;
                    UnLockTips.transform.localPosition = new Vector3(localpos.x, localpos.y, -20);
                    if (CurType == 1)
                    {
                        UnLockTips.SetActive(true);
                    }
                }
            }
        }
        else
        {
            int index = maxpagepos - (CurPage - 1) * 16;
            if (index >= 0 && index < 16)
            {
                Vector3 localpos = this.GoodsItem[index].transform.localPosition;
                UnLockTips.transform.localPosition = new Vector3(localpos.x, localpos.y, -20);
                UnLockTips.SetActive(true);
            }
            else
            {
                UnLockTips.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Entry point used by other screens. It resets the tab strip, records the menu type both here
    /// and in UIManager, chooses CurType, and then rebuilds everything through Show. Screens with
    /// an equipped-or-bag choice use bClick to pick between CurType 7 and their own bag filter.
    /// </summary>
    public void ShowInType(MenuLeftType type)
    {
        objBaseP.SetActive(true);
        CheckTyep.SetActive(false);
        CheckEquip.gameObject.SetActive(true);
        CheckPackage.gameObject.SetActive(true);
        MagicBtn.gameObject.SetActive(false);

        CheckMyPet.gameObject.SetActive(false);
        CheckPetProps.gameObject.SetActive(false);
        
        UnitySingleton<UIManager>.Instance.SetLeftType(type);
        showType = type;
        if (type != MenuLeftType.UISTORAGE)
        {
            SetBtnPos(false);
        }
        else
        {
            SetBtnPos(true);
        }
        // UINULL and any type not listed keep the CurType left by the last view.
        switch (type)
        {
            case MenuLeftType.UINULL:
                break;
            case MenuLeftType.UICHARACTER:
                CurType = 1;
                break;
            case MenuLeftType.UISTRENGHTHEN:
                objBaseP.SetActive(false);
                CheckTyep.SetActive(true);
                CheckEquip.isChecked = true;
                MagicLable.text = UnitySingleton<DataManager>.Instance.GetString(160203);
                MagicBtn.gameObject.SetActive(true);
                MagicBtn.isChecked = false;
                if (!bClick)
                {
                    CurType = 7;
                }
                else
                {
                    CurType = 5;
                }
                break;
            case MenuLeftType.UIMAKE:
                if (!bClick)
                {
                    CurType = 7;
                }
                else
                {
                    CurType = 6;
                }
                objBaseP.SetActive(false);
                CheckTyep.SetActive(true);
                CheckEquip.isChecked = true;
                break;
            case MenuLeftType.UIREFINE:
                if (!bClick)
                {
                    CurType = 7;
                }
                else
                {
                    CurType = 8;
                }
                objBaseP.SetActive(false);
                CheckTyep.SetActive(true);
                CheckEquip.isChecked = true;
                break;
            case MenuLeftType.UISHOP:
                objBaseP.SetActive(false);
                CurType = 9;
                break;
            case MenuLeftType.UISELL:
                objBaseP.SetActive(false);
                CurType = 10;
                break;
            case MenuLeftType.UISTORAGE:
                CurType = 1;
                break;
            case MenuLeftType.UIINALY:
                if (!bClick)
                {
                    CurType = 7;
                }
                else
                {
                    CurType = 11;
                }
                CheckTyep.SetActive(true);
                CheckEquip.isChecked = true;
                MagicLable.text = UnitySingleton<DataManager>.Instance.GetString(115298);
                MagicBtn.gameObject.SetActive(true);
                MagicBtn.isChecked = false;
                objBaseP.SetActive(false);
                break;
            case MenuLeftType.UICOMPOSE:
                CurType = 13;
                objBaseP.SetActive(false);
                CheckTyep.SetActive(false);
                break;
            case MenuLeftType.UITRANSFORM:
                CurType = 14;
                objBaseP.SetActive(false);
                CheckTyep.SetActive(false);
                break;
            case MenuLeftType.UILORDER:
                if (!bClick)
                {
                    CurType = 7;
                }
                else
                {
                    CurType = 16;
                }
                objBaseP.SetActive(false);
                CheckTyep.SetActive(true);
                CheckEquip.isChecked = true;
                break;
            case MenuLeftType.UISMELT:
                if (!bClick)
                {
                    CurType = 7;
                }
                else
                {
                    CurType = 17;
                }
                objBaseP.SetActive(false);
                CheckTyep.SetActive(true);
                CheckEquip.isChecked = true;
                break;
            // The pet screen picks its list from the pet UI's state. It shows pet materials (19)
            // during awakening with the soul part open, or during level-up when GetCurUpUIType is
            // 2. Otherwise it shows the pets themselves (18). The props tab is visible only in
            // those states.
            case MenuLeftType.UIPETNEW:
                objBaseP.SetActive(false);
                CheckTyep.SetActive(true);
                CheckMyPet.gameObject.SetActive(true);
                CheckEquip.gameObject.SetActive(false);
                CheckPackage.gameObject.SetActive(false);
                MagicBtn.gameObject.SetActive(false);
                if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() != (int)UIPetNew.PetUIType.UITYPE_WAKING)
                {
                    CheckPetProps.gameObject.SetActive(false);
                }
                else
                {
                    CheckPetProps.gameObject.SetActive(true);
                }

                if ((UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_WAKING && UnitySingleton<UIManager>.Instance.GetUIPet().GetBOpenSoul())
                    || (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_UPLEVEL && UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpUIType() == 2))
                {
                    CurType = 19;
                    CheckPetProps.gameObject.SetActive(true);
                    CheckPetProps.isChecked = true;
                }
                else
                {
                    CurType = 18;
                    CheckMyPet.isChecked = true;
                }
                break;
        }
        // The capacity counter is hidden for filtered and material views, where count/limit of the
        // whole bag would not match the list shown.
        switch (CurType)
        {
            case 5:
            case 6:
            case 7:
            case 8:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 19:
                objNumShow.SetActive(false);
                break;
            default:
                objNumShow.SetActive(true);
                break;

        }
        // Currency labels are set after Show. Every screen except the shop then goes back to the
        // gold-and-gem strip with the convert widget hidden, and the shop keeps whatever it set
        // through bShowConvert.
        Show();
        Label_Gold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
        Label_Gem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        Lable_Feat.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().Exploit.ToString();
        Lable_Trade.text = sContribute;
        if (showType != MenuLeftType.UISHOP)
        {
            bShowFeat(false);
            bShowTrade(false);
            bShowConvert(0);
        }
    }

    /// <summary>
    /// Returns to the whole bag sorted by position and redraws from page 1.
    /// </summary>
    public void UpDateInfo()
    {
        CurType = 1;
        Show();
    }

    private void ShowEquipment()
    {
        CurType = 7;
        SetShowGoods();
        ShowPage(1);
    }
    /// <summary>
    /// Order matters: widgets must be bound before the list is built, and the list must be built
    /// before page 1 is drawn, which resets CurPage to 1 on every call.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        InItCompent();
        CurPage = 1;
        SetShowGoods();
        ShowPage(1);
        base.Show();
    }
    /// <summary>
    /// Clearing showType means a later Show with no ShowInType runs the type-7 equipped filter as
    /// if no screen matched, so that filter adds nothing.
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        CurPage = 1;
        showType = MenuLeftType.UINULL;
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                Onclick(name);
                break;
        }
    }
    /// <summary>
    /// Slot clicks are recognised by the slot name prefix and go to ClickGoods. All other names are
    /// matched exactly against button names.
    /// </summary>
    private void Onclick(string name)
    {
        if (name.IndexOf("Box_PackageItem") != -1)
        {
            ClickGoods(name);
            return;
        }
        switch (name)
        {
            // Paging wraps around: left from page 1 of 3 goes to page 3, and right from page 3
            // goes back to page 1. With 0 or 1 pages the left button does nothing. With 0 pages
            // the right button redraws page 1.
            case "Btn_Page_Left":
                if (CurMaxPageNum == 0 || CurMaxPageNum == 1)
                {
                    return;
                }
                if (CurPage > 1)
                {
                    --CurPage;
                    ShowPage(CurPage);
                }
                else
                {
                    CurPage = CurMaxPageNum;
                    ShowPage(CurPage);
                }
                break;
            case "Btn_Page_Right":
                if (CurMaxPageNum != 1)
                {
                    if (CurPage < CurMaxPageNum)
                    {
                        ++CurPage;
                        ShowPage(CurPage);
                    }
                    else
                    {
                        CurPage = 1;
                        ShowPage(CurPage);
                    }
                }
                break;
            // The shop-open request is sent with NPC ID 0, only when DataManager reports the shop
            // function as usable.
            case "Btn_FastShop":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)(UIFunctionControl.FuncAutoPos.SHOP_OPEN)))
                {
                    MSGC2S_SHOPOPEN msg = new MSGC2S_SHOPOPEN();
                    msg.nNpcID = 0;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case "Btn_FastStorage":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)(UIFunctionControl.FuncAutoPos.STORE_OPEN)))
                {
                    MSGC2S_OPEN_DEPOT msg = new MSGC2S_OPEN_DEPOT();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            // While the ten-second cooldown runs the button ignores clicks. The request is sent
            // once, and FixedUpdate counts down from ClearupTime and re-enables the button.
            case "Btn_ClearUp":
                if (!bClearUpCD)
                {
                    MSGC2S_CLEARUPPACKET msg = new MSGC2S_CLEARUPPACKET();
                    msg.nType = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    bClearUpCD = true;
                    ClearupTime = UnitySingleton<GameApp>.Instance.ServerTime;
                    Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN, true);
                }
                break;
            case "Btn_ShowEquip":
                if (CurType != 7)
                {
                    ShowEquipment();
                }
                break;
            // Only from the equipped view or the two material views. bClick makes the rerun of
            // ShowInType pick the screen's bag filter instead of the equipped list.
            case "Btn_ShowPackage":
                if (CurType == 7 || CurType == 12 || CurType == 15)
                {
                    bClick = true;
                    ShowInType(showType);
                }
                break;
            // The magic-stone tab switches to the Type 3 material filter that matches the screen:
            // 12 for inlay, 15 for strengthen. Show then rebuilds the list and the slots.
            case "Btn_MagicStone":
                if(showType == MenuLeftType.UIINALY)
                {
                    if (CurType != 12)
                    {
                        CurType = 12;
                        Show();
                    }
                }
                else if(showType == MenuLeftType.UISTRENGHTHEN)
                {
                    if(CurType != 15)
                    {
                        CurType = 15;
                        Show();
                    }
                }
                break;
            case "Btn_ShowMyPet":
                if(showType == MenuLeftType.UIPETNEW)
                {
                    if(CurType != 18)
                    {
                        CurType = 18;
                        Show();
                        // Show does not touch the counter visibility set by ShowInType, so the pet
                        // tabs set it themselves after rebuilding.
                        objNumShow.SetActive(true);
                    }
                }
                break;
            case "Btn_ShowPetProps":
                if(showType == MenuLeftType.UIPETNEW)
                {
                    if(CurType != 19)
                    {
                        CurType = 19;
                        Show();
                        objNumShow.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Turns a page button name into a page number by removing the "Page_0" prefix, so "Page_03"
    /// becomes 3. Names that do not leave a number make int.Parse throw.
    /// </summary>
    private void ClickPage(string name)
    {
        name = name.Replace("Page_0", string.Empty);
        ShowPage(int.Parse(name));
    }
    /// <summary>
    /// Records which goods the strengthen screen is working on. It is ignored outside the
    /// strengthen screen and for ID 0.
    /// </summary>
    public void SetStrenghCheck(int gID)
    {
        if(showType != MenuLeftType.UISTRENGHTHEN)
        {
            return;
        }
        if(gID == 0)
        {
            return;
        }
        CurStrenghShow = gID;
    }
    public void SetStrenghCheck()
    {
        if(CurStrenghShow == 0)
        {
            return;
        }
    }
    /// <summary>
    /// The slot index is the number after the prefix, so "Box_PackageItem7" gives slot 7. The
    /// highlight and the grid-unlock check run before the empty-slot test, because clicks on cells
    /// past capacity must still offer expansion.
    /// </summary>
    private void ClickGoods(string name)
    {

        name = name.Replace("Box_PackageItem", string.Empty);
        int index = int.Parse(name);
        UnitySingleton<UIManager>.Instance.SetPublicCheck(GoodsItem[index].transform);
        //单击物品时判断需不需要开解锁格子
        CheckGridTime(index);
        if (CurType != 18)
        {
            if (GoodsItem[index].goodsid == 0)
            {
                CurPackageBoxIndex = -1;
                return;
            }
            if (CurPackageBoxIndex == -1)
            {
                CurPackageBoxIndex = index;
            }
            else if (CurPackageBoxIndex == index)
            {
                UnitySingleton<UIManager>.Instance.SetPublicCheck(GoodsItem[CurPackageBoxIndex].transform);
            }
            else
            {
                CurPackageBoxIndex = index;
            }
            // In the sell view a click marks the goods for sale, and no tip is shown.
            if (CurType == 10)
            {
                AddSellGoods(index);
            }



            for (int i = 0; i < ShowGoods.Count; i++)
            {
                if (ShowGoods[i].ID == GoodsItem[index].goodsid)
                {
                    // In the pet-material view the tip appears only while the goods are not fully
                    // used by the pet UI's RunsList. An entry whose count has reached Amount opens
                    // no tip.
                    if (CurType != 10 && CurType != 19)
                    {
                        UnitySingleton<UIManager>.Instance.ShowGoodsTips(ShowGoods[i], ShowType.SHOW_PACKAGE);
                    }
                    else if (CurType == 19)
                    {
                        if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.ContainsKey(ShowGoods[i]))
                        {
                            if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[ShowGoods[i]] < ShowGoods[i].Amount)
                            {
                                UnitySingleton<UIManager>.Instance.ShowGoodsTips(ShowGoods[i], ShowType.SHOW_PETPACKAGE);
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowGoodsTips(ShowGoods[i], ShowType.SHOW_PETPACKAGE);
                        }
                    }
                    break;
                }
            }
        }
        else
        {
            if (GoodsItem[index].PetId == 0)
            {
                CurPackageBoxIndex = -1;
                return;
            }
            if (CurPackageBoxIndex == -1)
            {
                CurPackageBoxIndex = index;
            }
            else if (CurPackageBoxIndex == index)
            {
                UnitySingleton<UIManager>.Instance.SetPublicCheck(GoodsItem[CurPackageBoxIndex].transform);
            }
            else
            {
                CurPackageBoxIndex = index;
            }

            // Pet clicks are routed by the pet UI mode: squad toggling, property viewing, level-up
            // target or material, skill view, or awakening target or material.
            if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_SQUAD)
            {
                PutOutPet(index);
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_PROPERTY)
            {
                CheckPetProperty(index);
                CheckCurViewPet((int)BoxPosState.BOX_ISPROSHOW);
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_UPLEVEL)
            {
                ClickUppet(index);
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_SKILL)
            {
                if (GoodsItem[index].PetId != 0)
                {
                    UnitySingleton<UIManager>.Instance.ShowPetSkill(GoodsItem[index].PetId);
                }
                CheckCurViewPet((int)BoxPosState.BOX_ISUISHOW);
            }
            else if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_WAKING)
            {
                ClickAwakingPet(index);
            }
        }
    }
    /// <summary>
    /// Handles clicks on cells past capacity for bag and pet views. Clicking the first locked cell
    /// either shows the gem cost of finishing a running unlock timer or asks the server to start
    /// unlocking. Clicking a later cell offers to buy every cell up to it. The number passed to
    /// CreateTip comes back as the index in OnMessageBox.
    /// </summary>
    private void CheckGridTime(int index)
    {
        if (CurType == 1)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem < index + (CurPage - 1) * 16 + 1)
            {

                if (index + (CurPage - 1) * 16 == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime > 0 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime > (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000))
                    {
                        if ((((index + (CurPage - 1) * 16) < UnitySingleton<DataManager>.Instance.GridsConfing.packetgrids.girds.Count) && ((index + (CurPage - 1) * 16) >= 0)))
                        {
                            string costgem = UnitySingleton<DataManager>.Instance.GridsConfing.packetgrids.girds[index + (CurPage - 1) * 16].gem.ToString();
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(100216, costgem), this);
                        }
                    }
                    else
                    {
                        MSGC2S_CONTAINER_EXPAND msg = new MSGC2S_CONTAINER_EXPAND();
                        msg.nExpandType = 1; //本地想扩展
                        msg.nType = 1;
                        msg.nExpandPosIndex = (byte)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                }
                else
                {
                    // Buying several cells at once: with capacity 40 and a click on page 3, slot
                    // 10, checkpos is 42, so the tip names 42 - 40 + 1 = 3 cells at GetCost(1, 40,
                    // 42) gems. checkpos is the tip index, so OnMessageBox expands up to position
                    // 42.
                    int maxpos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem;
                    int checkpos = (CurPage - 1) * 16 + index;
                    string costdata = (checkpos - maxpos + 1).ToString() + " " + UnitySingleton<DataManager>.Instance.GetCost(1, maxpos, checkpos).ToString();
                    UnitySingleton<UIManager>.Instance.CreateTip(false, checkpos, UnitySingleton<DataManager>.Instance.GetString(100217, costdata), this);
                }
            }
        }
        else if (CurType == 18)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum < index + (CurPage - 1) * 16 + 1)
            {
                // Pet-bag cells cost gems only beyond the sixteenth: each cell i costs (int)((((i
                // - 16) / 3)^2 + 5) / 4 + 0.5). Cell 17 costs 1, cell 18 costs 1, and cells 19 and
                // 20 cost 2 each. When the target cell is 16 or less no tip is shown.
                if (index + (CurPage - 1) * 16 == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum)
                {
                    int addgem = 0;
                    DestCell = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum + 1;
                    if (DestCell > 16)
                    {
                        addgem = (int)(((DestCell - 16) / 3f * ((DestCell - 16) / 3f) + 5) / 4.0f + 0.5f);
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 160385, UnitySingleton<DataManager>.Instance.GetString(160385, "1 " + addgem), this);
                    }
                }
                else
                {
                    // Buying up to a later pet cell adds up the cost of every cell from the
                    // current capacity plus one through the target. From capacity 18 to DestCell
                    // 20, that is 2 for cell 19 plus 2 for cell 20, so 4 gems for 3 cells as
                    // counted by index2 - nowgrid + 1.
                    int addgem = 0;
                    int nowgrid = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum;
                    int index2 = (CurPage - 1) * 16 + index;
                    DestCell = (CurPage - 1) * 16 + index + 1;
                    if (DestCell > 16)
                    {
                        for (int i = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum + 1; i <= DestCell; ++i)
                        {
                            addgem += (int)(((i - 16) / 3f * ((i - 16) / 3f) + 5) / 4.0f + 0.5f);
                        }


                        string costdata = (index2 - nowgrid + 1).ToString() + " " + addgem;
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 160385, UnitySingleton<DataManager>.Instance.GetString(160385, costdata), this);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Redraws the current pet page after a pet-bag expansion to DestCell. Slots from the old
    /// capacity up to DestCell are cleared, and the hint moves to the slot for position DestCell on
    /// this page. In both branches that slot is DestCell - (CurPage - 1) * 16. With capacity 18,
    /// DestCell 20 and page 2, slots 2 and 3 are cleared and the hint sits on slot 4.
    /// </summary>
    public void UpPetBoxLock()
    {
        UnLockTips.SetActive(false);
        if (CurPage * 16 > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum)
        {
            int maxpos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum - (CurPage - 1) * 16;
            if (maxpos < 0)
            {
                maxpos = 0;
                int index1 = DestCell - (CurPage - 1) * 16;
                for (int i = maxpos; i < index1 && i < 16; i++)
                {
                    GoodsItem[i].ClearInfo();
                }
                if (index1 >= 0 && index1 < 16)
                {
                    Vector3 localpos = this.GoodsItem[index1].transform.localPosition;
                    UnLockTips.transform.localPosition = new Vector3(localpos.x, localpos.y, -20);
                    UnLockTips.SetActive(true);
                }
            }
            else
            {
                int index1 = maxpos + DestCell - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum;
                for (int i = maxpos; i < index1 && i < 16; i++)
                {
                    GoodsItem[i].ClearInfo();
                }
                if (index1 >= 0 && index1 < 16)
                {
                    Vector3 localpos = this.GoodsItem[index1].transform.localPosition;
                    UnLockTips.transform.localPosition = new Vector3(localpos.x, localpos.y, -20);
                    UnLockTips.SetActive(true);
                }
            }
        }
        Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count + "/") + DestCell.ToString())));
    }
    /// <summary>
    /// Called after a bag-cell change. Type 1 means cells were added up to maxpos: slots up to
    /// maxpos on this page are cleared, the hint moves to the first slot still past capacity, and
    /// the counter shows the new limit. Other types start the countdown on the slot for position
    /// maxpos.
    /// </summary>
    public void UpBoxLock(int type, int maxpos)
    {
        UnLockTips.SetActive(false);
        if (type == 1)
        {
            if (CurPage * 16 > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem)
            {
                int maxpos1 = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem - (CurPage - 1) * 16;
                if (maxpos1 < 0)
                {
                    maxpos1 = 0;
                    int index1 = maxpos - (CurPage - 1) * 16;
                    for (int i = maxpos1; i < index1 && i < 16; i++)
                    {
                        GoodsItem[i].ClearInfo();
                    }
                    if (index1 >= 0 && index1 < 16)
                    {
                        Vector3 localpos = this.GoodsItem[index1].transform.localPosition;
                        UnLockTips.transform.localPosition = new Vector3(localpos.x, localpos.y, -20);
                        UnLockTips.SetActive(true);
                    }
                }
                else
                {
                    int index1 = maxpos1 + maxpos - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem;
                    for (int i = maxpos1; i < index1 && i < 16; i++)
                    {
                        GoodsItem[i].ClearInfo();
                    }
                    if (index1 >= 0 && index1 < 16)
                    {
                        Vector3 localpos = this.GoodsItem[index1].transform.localPosition;
                        UnLockTips.transform.localPosition = new Vector3(localpos.x, localpos.y, -20);
                        UnLockTips.SetActive(true);
                    }
                }
            }
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count + "/") + maxpos.ToString())));
        }
        else
        {
            if (CurPage * 16 > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem)
            {
                int index1 = maxpos - (CurPage - 1) * 16;
                int costtime = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().nUnlockRemainTime - (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
                if (index1 >= 0)
                {
                    GoodsItem[index1].SetGridTime(costtime);
                }
            }
        }
    }
    /// <summary>
    /// Only OK is handled. For goods, tip index 1 buys the single next cell at the current
    /// capacity, and a larger index buys up to that bag position, which is narrowed to a byte for
    /// the message. In the pet view only tip 160385, raised by CheckGridTime, sends the pet
    /// expansion to DestCell.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (CurType != 18)
                {
                    if (index == 1)
                    {
                        MSGC2S_CONTAINER_EXPAND msg = new MSGC2S_CONTAINER_EXPAND();
                        msg.nExpandType = 2; //本地购买并扩展
                        msg.nType = 1;
                        msg.nExpandPosIndex = (byte)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else if (index > 1)
                    {
                        MSGC2S_CONTAINER_EXPAND msg = new MSGC2S_CONTAINER_EXPAND();
                        msg.nExpandType = 2;
                        msg.nType = 1;
                        msg.nExpandPosIndex = (byte)index;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                }
                else
                {
                	if (index == 160385)
                	{
						MSGC2S_PETEXPAND msg = new MSGC2S_PETEXPAND();
						msg.nDestCell = DestCell;
						UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
				    }
			    }
                break;
        }
    }
    /// <summary>
    /// Server-driven goods changes, dropped while the panel is hidden: 1 replaces goods data, 2
    /// deletes, 3 adds to the bag, 4 adds to the equipped list.
    /// </summary>
    public void ChangeGoods(Goods goods, int type)
    {
        if (!isShow)
        {
            return;
        }
        switch (type)
        {
            case 1:
                ExchangeGoods(goods);
                break;
            case 2:
                DeleteGoods(goods);
                break;
            case 3:
                AddGoods(goods);
                break;
            case 4:
                AddEquipment(goods);
                break;
        }
    }
    /// <summary>
    /// Replaces the slot data and the list entry of the goods with the same ID. In the sell view
    /// UIManager also gets the new amount, and the convert counter is recounted.
    /// </summary>
    private void ExchangeGoods(Goods goods)
    {
        for (int i = 0; i < 16; i++)
        {
            if (goods.ID.Equals(GoodsItem[i].goodsid))
            {
                GoodsItem[i].SetData(goods);
                break;
            }
        }
        for (int i = 0; i < ShowGoods.Count; i++)
        {
            if (ShowGoods[i].ID.Equals(goods.ID))
            {
                ShowGoods[i] = null;
                ShowGoods[i] = goods;
                break;
            }
        }
        if (CurType == 10)
        {
            UnitySingleton<UIManager>.Instance.UpDateGoodsNum(goods.ID, goods.Amount);
        }
        UpConvertNum(goods.OrgName);
    }
    /// <summary>
    /// Clears the first slot holding these goods and removes them from ShowGoods. The sell and
    /// pet-material views rebuild completely through Show, which also resets the page to 1 and
    /// empties SellList.
    /// </summary>
    private void DeleteGoods(Goods goods)
    {
        for (int i = 0; i < 16; i++)
        {
            if (goods.ID.Equals(GoodsItem[i].goodsid))
            {
                GoodsItem[i].InitCompnet();
                break;
            }
        }
        for (int i = 0; i < ShowGoods.Count; i++)
        {
            if (ShowGoods[i].ID.Equals(goods.ID))
            {
                ShowGoods.RemoveAt(i);
                break;
            }
        }
        if (CurType == 10 || CurType == 19)
        {
            Show();
        }
        if (CurType != 18)
        {
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem.ToString())));
        }
        // Above level 6, using up goods whose name holds the shared potion fragment shows tip
        // 100394 once none of the three named potions is left in the bag.
        if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel > 6 && goods.OrgName.IndexOf("恢复药水") != -1)
        {
            if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("大型恢复药水") == null && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("中型恢复药水") == null && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("小型恢复药水") == null)
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0,UnitySingleton<DataManager>.Instance.GetString(100394));
            }
        }
        UpConvertNum(goods.OrgName);
    }

    /// <summary>
    /// Shows the level-up award button when the goods index falls within the configured start and
    /// end indexes, both included.
    /// </summary>
    private void CheckLevelUpAward(Goods goods)
    {
        if(goods == null)
        {
            return;
        }
        GoodsData goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        int start = UnitySingleton<DataManager>.Instance.OtherSettingInfo.LevelUpItemAreaInfo.StartIndex;
        int end = UnitySingleton<DataManager>.Instance.OtherSettingInfo.LevelUpItemAreaInfo.EndIndex;
        if(goodsdata.GoodIndex >= start && goodsdata.GoodIndex <= end)
        {
            UnitySingleton<UIManager>.Instance.LevelUpAwardShowBtn();
        }
    }

    /// <summary>
    /// Inserts new bag goods without rebuilding. In the two whole-bag views the goods are placed at
    /// their PackegPos slot when it lies on the current page: on page 2, position 20 goes to slot
    /// 4. In filtered views they take the first empty slot on the current page after a filter check
    /// of this method's own.
    /// </summary>
    private void AddGoods(Goods goods)
    {
        CheckLevelUpAward(goods);
        GoodsData g = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        if (g == null)
        {
            return;
        }
        int type = 0;
        if (g.Type == 1)
        {
            type = 4;
        }
        else
        {
            type = g.Type;
        }
        if (CurType == 1 || CurType == 9)
        {
            ShowGoods.Add(goods);
            if (CurType == 1)
            {
                ShowGoods.Sort(ComperPackegPos);
            }
            if (goods.PackegPos < (CurPage * 16))
            {
                int index = goods.PackegPos - (CurPage - 1) * 16;
                if (index >= 0 && index < 16)
                {
                    GoodsItem[index].SetData(goods);
                }
            }
        }
        else
        {
            switch (CurType)
            {
                case 5:
                    if (g.Type != 2)
                    {
                        return;
                    }
                    {
                        ShowGoods.Add(goods);
                        for (int i = 0; i < 16; i++)
                        {
                            if (GoodsItem[i].goodsid == 0)
                            {
                                GoodsItem[i].SetData(goods);
                                break;
                            }
                        }
                        break;
                    }
                case 6:
                case 16:
                    if (g.LevelLimit < 10)
                    {
                        return;
                    }
                    {
                        ShowGoods.Add(goods);
                        for (int i = 0; i < 16; i++)
                        {
                            if (GoodsItem[i].goodsid == 0)
                            {
                                GoodsItem[i].SetData(goods);
                                break;
                            }
                        }
                        break;
                    }
                case 12:
                case 14:
                    if (g.UseType == 6)
                    {
                        ShowGoods.Add(goods);
                        for (int i = 0; i < 16; i++)
                        {
                            if (GoodsItem[i].goodsid == 0)
                            {
                                GoodsItem[i].SetData(goods);
                                break;
                            }
                        }
                    }
                    break;
                case 13:
                    if (g.BCompose == 1)
                    {
                        ShowGoods.Add(goods);
                        for (int i = 0; i < 16; i++)
                        {
                            if (GoodsItem[i].goodsid == 0)
                            {
                                GoodsItem[i].SetData(goods);
                                break;
                            }
                        }
                    }
                    break;
            }
        }
        g = null;
        // Filtered views recount their pages after the insert, so 17 goods give 2 pages.
        if (CurType != 1 && CurType != 9 && CurType != 18)
        {
            CurMaxPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
        }
        // The shop view jumps to the last filled page so the new goods are visible: 33 goods give
        // page 3.
        if (CurType == 9)
        {
            int ShowPageNum = Mathf.CeilToInt(1f * ShowGoods.Count / 16);
            ShowPage(ShowPageNum);
        }
        if (CurType != 18)
        {
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MaxPackegItem.ToString())));
        }
    }
    /// <summary>
    /// Adds newly equipped goods to the equipped view only, in the first empty slot of the current
    /// page.
    /// </summary>
    private void AddEquipment(Goods goods)
    {
        if (CurType == 7)
        {
            ShowGoods.Add(goods);
            for (int i = 0; i < 16; i++)
            {
                if (GoodsItem[i].goodsid == 0)
                {
                    GoodsItem[i].SetData(goods);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Refreshes gold and gem only while the panel is shown. The labels are bound by then.
    /// </summary>
    public void UpShowData()
    {
        if (isShow)
        {
            Label_Gold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
            Label_Gem.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        }
    }

    public void UpTradeData()
    {
        if (isShow)
        {
            if (UnitySingleton<DataManager>.Instance.MyTradeMenber.ContainsKey(UnitySingleton<PlayerManager>.Instance.GetMainUserID()))
            {
                sContribute = UnitySingleton<DataManager>.Instance.MyTradeMenber[UnitySingleton<PlayerManager>.Instance.GetMainUserID()].uFamilyContribute.ToString();
            }
            Lable_Trade.text = sContribute;
        }
    }
    /// <summary>
    /// Starts cooldowns on the visible slots. Cdtype 1 matches goods by OrgName. Any other Cdtype
    /// passes IDType as a numeric type ID to every slot, which must be numeric text because
    /// uint.Parse throws on anything else.
    /// </summary>
    public void AddCDTime(int Cdtype, string IDType, ulong usetime)
    {
        if (Cdtype == 1)
        {
            for (int i = 0; i < 16; ++i)
            {
                if (GoodsItem[i].goodsItem != null && GoodsItem[i].goodsItem.OrgName.Equals(IDType))
                {
                    GoodsItem[i].SetCoolTimeByID(usetime);
                }
            }
        }
        else
        {
            for (int i = 0; i < 16; ++i)
            {
                GoodsItem[i].SetCoolTimeByType(usetime, uint.Parse(IDType));
            }
        }
    }
    /// <summary>
    /// Unity calls this on every fixed physics step. It advances slot cooldowns and the clear-up
    /// countdown. ServerTime is in milliseconds, so 3500 ms after the click costtime is 3 and the
    /// label shows 7 followed by the string strS.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < 16; ++i)
        {
            GoodsItem[i].UpCD();
        }
        if (bClearUpCD)
        {
            int costtime = (int)((UnitySingleton<GameApp>.Instance.ServerTime - ClearupTime) / 1000);
            if ((10 - costtime) > 0)
            {
                ClearUpLabel.text = "[ff0000]" + (10 - costtime).ToString() + strS + "[-]";
            }
            else
            {
                bClearUpCD = false;
                Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN);
                ClearUpLabel.text = UnitySingleton<DataManager>.Instance.GetString(100139);
            }
        }
    }
    /// <summary>
    /// Called when the sell panel drops goods: removes the ID and clears the mark on every slot
    /// showing it.
    /// </summary>
    public void DeleteSellGoods(uint goodsid)
    {
        if (SellList.Contains(goodsid))
        {
            SellList.Remove(goodsid);
        }
        for (int i = 0; i < 16; i++)
        {
            if (GoodsItem[i].goodsid == goodsid)
            {
                GoodsItem[i].SetSell(false);
            }
        }
    }
    /// <summary>
    /// Marks goods for sale once. Goods already in SellList are skipped, and the mark and the ID
    /// are kept only if UIManager.AddSellGoods accepts the goods.
    /// </summary>
    private void AddSellGoods(int index)
    {
        if (GoodsItem[index].goodsid != 0)
        {
            for (int i = 0; i < SellList.Count; i++)
            {
                if (SellList[i] == GoodsItem[index].goodsid)
                {
                    return;
                }
            }
            for (int i = 0; i < ShowGoods.Count; ++i)
            {
                if (ShowGoods[i].ID == GoodsItem[index].goodsid)
                {
                    bool isAdd = UnitySingleton<UIManager>.Instance.AddSellGoods(ShowGoods[i]);
                    if (isAdd)
                    {
                        SellList.Add(ShowGoods[i].ID);
                        GoodsItem[index].SetSell(true);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same flow as AddSellGoods, but records the accepted goods ID in RunsList and goes through
    /// the same UIManager.AddSellGoods call.
    /// </summary>
    private void AddRunesList(int index)
    {
        if (GoodsItem[index].goodsid != 0)
        {
            for (int i = 0; i < RunsList.Count; i++)
            {
                if (RunsList[i] == GoodsItem[index].goodsid)
                {
                    return;
                }
            }
            for (int i = 0; i < ShowGoods.Count; ++i)
            {
                if (ShowGoods[i].ID == GoodsItem[index].goodsid)
                {
                    bool isAdd = UnitySingleton<UIManager>.Instance.AddSellGoods(ShowGoods[i]);
                    if (isAdd)
                    {
                        RunsList.Add(ShowGoods[i].ID);
                        GoodsItem[index].SetSell(true);
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Clears the marks of listed goods shown on the current page and then empties SellList.
    /// </summary>
    public void ClearSellList()
    {
        for (int i = 0; i < SellList.Count; ++i)
        {
            for (int j = 0; j < 16; j++)
            {
                if (GoodsItem[j].goodsid == SellList[i])
                {
                    GoodsItem[j].SetSell(false);
                }
            }
        }
        SellList.Clear();
    }
    /// <summary>
    /// Unlike ExchangeGoods this updates every slot showing the ID, and leaves ShowGoods as it is.
    /// </summary>
    public void UpItemGoods(Goods goods)
    {
        for (int i = 0; i < 16; i++)
        {
            if (GoodsItem[i].goodsid == goods.ID)
            {
                GoodsItem[i].SetData(goods);
            }
        }
    }
    /// <summary>
    /// Rebuilds UIManager.ShowDrugGoods from the bag: UseType 3 goods whose level limit the player
    /// meets, other than GoodIndex 50001. Init runs first so the widgets exist even if the panel
    /// was never shown.
    /// </summary>
    public void FindDrug()
    {
        UnitySingleton<UIManager>.Instance.ShowDrugGoods.Clear();
        Init();
        List<Goods> packGoods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegGoods;
        for (int i = 0; i < packGoods.Count; ++i)
        {
            GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(packGoods[i].OrgName);
            if (goods != null && goods.UseType == 3 && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= goods.LevelLimit && goods.GoodIndex != 50001)
            {
                UnitySingleton<UIManager>.Instance.ShowDrugGoods.Add(packGoods[i]);
            }
        }
    }

    /// <summary>
    /// Clears the first slot holding the pet and removes it from ShowPets. The counter changes only
    /// in the pet view.
    /// </summary>
    private void DeletePet(PetData pd)
    {
        for (int i = 0; i < 16; i++)
        {
            if (pd.ID.Equals(GoodsItem[i].PetId))
            {
                GoodsItem[i].InitCompnet();
                break;
            }
        }
        for (int i = 0; i < ShowPets.Count; i++)
        {
            if (ShowPets[i].ID.Equals(pd.ID))
            {
                ShowPets.RemoveAt(i);
                break;
            }
        }
        if (CurType == 18)
        {
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum.ToString())));
        }
    }

    /// <summary>
    /// Adds a new pet to the pet view only, in the first empty slot of the current page.
    /// </summary>
    private void AddPet(PetData pd)
    {
        if (pd == null)
        {
            return;
        }
        if (CurType == 18)
        {
            ShowPets.Add(pd);
            for (int i = 0; i < 16; i++)
            {
                if (GoodsItem[i].PetId == 0)
                {
                    GoodsItem[i].SetPetData(pd);
                    break;
                }
            }
            pd = null;
            Label_Num.text = ((((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count + "/") + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().petCurPackageNum.ToString())));
        }
    }
    /// <summary>
    /// Pet count changes from outside: 1 adds, 2 deletes. Other values are ignored.
    /// </summary>
    public void ChangePetNum(PetData obj, int type)
    {
        switch (type)
        {
            case 1:
                AddPet(obj);
                break;
            case 2:
                DeletePet(obj);
                break;
        }
    }

    /// <summary>
    /// Shows the clicked pet's data only when the pet UI accepts the choice through BChoosePet, and
    /// marks that slot.
    /// </summary>
    private void CheckPetProperty(int index)
    {
        for (int i = 0; i < ShowPets.Count; i++)
        {
            if (ShowPets[i].ID == GoodsItem[index].PetId)
            {
                bool isSet = UnitySingleton<UIManager>.Instance.GetUIPet().BChoosePet(ShowPets[i].ID);
                if (isSet)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowPetData(ShowPets[i]);
                    GoodsItem[index].SetChooseIcon(true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Highlights the slot holding the pet that the chosen mode is viewing, and clears every other
    /// slot. An ID of 0 clears all. The skill mode tests DataManager.CurSkillUIPetId for zero but
    /// compares slots with the pet UI's GetUISkillCurPetId.
    /// </summary>
    public void CheckCurViewPet(int type)
    {
        if(type == (int)BoxPosState.BOX_ISPROSHOW)
        {
            for(int i = 0;i<16;i++)
            {
                if(UnitySingleton<DataManager>.Instance.CurProUIPetId == 0)
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
                else if(GoodsItem[i].PetId == UnitySingleton<DataManager>.Instance.CurProUIPetId)
                {
                    GoodsItem[i].SetChooseIcon(true);
                }
                else
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
            }
        }
        else if(type == (int)BoxPosState.BOX_ISLEVELUPINFOSHOW)
        {
            for(int i = 0;i<16;i++)
            {
                if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId() == 0)
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
                else if(GoodsItem[i].PetId == UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId())
                {
                    GoodsItem[i].SetChooseIcon(true);
                }
                else
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
            }
        }
        else if(type == (int)BoxPosState.BOX_ISWAKINGINFOSHOW)
        {
            for(int i = 0;i<16;i++)
            {
                if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId() == 0)
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
                else if(GoodsItem[i].PetId == UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId())
                {
                    GoodsItem[i].SetChooseIcon(true);
                }
                else
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
            }
        }
        else if(type == (int)BoxPosState.BOX_ISUISHOW)
        {
            for(int i = 0;i<16;i++)
            {
                if(UnitySingleton<DataManager>.Instance.CurSkillUIPetId == 0)
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
                else if(GoodsItem[i].PetId == UnitySingleton<UIManager>.Instance.GetUIPet().GetUISkillCurPetId())
                {
                    GoodsItem[i].SetChooseIcon(true);
                }
                else
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
            }
        }
    }

    /// <summary>
    /// Squad mode: a pet not in PetSquadList is offered with the BEGIN state and a listed pet with
    /// the END state. The pet UI then decides what changes.
    /// </summary>
    private void PutOutPet(int index)
    {
        for (int i = 0; i < ShowPets.Count; i++)
        {
            if (ShowPets[i].ID == GoodsItem[index].PetId)
            {
                if (!PetSquadList.Contains(ShowPets[i].ID))
                {
                    
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID,(int)PetIconIsShowState.PETICON_ISPROSHOW_BEGIN);
                }
                else
                {

                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISPROSHOW_END);
                }
                break;
            }
        }
    }

    public void AddPetSquadList(uint petid)
    {
        if(!PetSquadList.Contains(petid))
        {
            PetSquadList.Add(petid);
        }
    }

    public void ClearPetSqualist()
    {
        PetSquadList.Clear();
    }

    /// <summary>
    /// An empty squad list clears every mark and restores every icon colour. Otherwise only squad
    /// members are marked.
    /// </summary>
    public void CheckSqudaList()
    {
        for(int i = 0;i<16;i++)
        {
            if(PetSquadList.Count == 0)
            {
                GoodsItem[i].SetChooseIcon(false);
                GoodsItem[i].SetPetIconColor(true);
            }
            else if(PetSquadList.Count > 0)
            {
                if(PetSquadList.Contains(GoodsItem[i].PetId))
                {
                    GoodsItem[i].SetChooseIcon(true);
                }
                else
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
            }
        }
    }

    /// <summary>
    /// true only when the squad list holds exactly the number of open squad places. Any other
    /// count, including an empty list, returns false.
    /// </summary>
    public bool CheckSquadListIsFull()
    {
        bool isfull = false;
        if(PetSquadList.Count == UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum())
        {
            isfull = true;
        }
        else if(PetSquadList.Count > 0 && PetSquadList.Count < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum())
        {
            isfull = false;
        }

        return isfull;
    }

    /// <summary>
    /// Seeds the squad list from the non-zero entries of curUsePet, only in squad mode. ShowPage
    /// calls it after SetShowGoods emptied the list.
    /// </summary>
    private void InitSquadList()
    {
        if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == (int)UIPetNew.PetUIType.UITYPE_SQUAD)
        {
            for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet.Length; i++)
            {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i] != 0)
                {
                    AddPetSquadList(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[i]);
                }
            }
        }
    }

    public void AddPetMat(uint petid)
    {
        if(!PetUpMatList.Contains(petid))
        {
            PetUpMatList.Add(petid);
        }
    }

    /// <summary>
    /// true only at exactly eight material pets.
    /// </summary>
    public bool CheckMatPetIsFull()
    {
        bool isfull = false;
        if(PetUpMatList.Count == 8)
        {
            isfull = true;
        }
        else if(PetUpMatList.Count > 0 && PetUpMatList.Count < 8)
        {
            isfull = false;
        }

        return isfull;
    }

    /// <summary>
    /// true only when the awakening list holds exactly GetNeedPetNum pets.
    /// </summary>
    public bool CheckAwakingMatIsFull()
    {
        bool isfull = false;
        if (PetAwakingList.Count == UnitySingleton<UIManager>.Instance.GetUIPet().GetNeedPetNum())
        {
            isfull = true;
        }
        else if (PetAwakingList.Count > 0 && PetAwakingList.Count < UnitySingleton<UIManager>.Instance.GetUIPet().GetNeedPetNum())
        {
            isfull = false;
        }

        return isfull;
    }

    /// <summary>
    /// Level-up clicks in order. With no target the pet becomes the target, and clicking the target
    /// again releases it. Other pets toggle as material only when GetCurUpUIType is 1, and pets in
    /// CurUsePetList are refused with tip 160401.
    /// </summary>
    private void ClickUppet(int index)
    {
        for(int i = 0;i<ShowPets.Count;i++)
        {
            if(ShowPets[i].ID == GoodsItem[index].PetId)
            {
                if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId() == 0)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISLEVELUPINFOSHOW_BEGIN);
                    break;
                }

                if(ShowPets[i].ID == UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId())
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISLEVELUPINFOSHOW_END);
                    break;
                }

                if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpUIType() == 1)
                {
                    if(!PetUpMatList.Contains(ShowPets[i].ID))
                    {
                        if(!UnitySingleton<UIManager>.Instance.GetUIPet().CurUsePetList.Contains(ShowPets[i].ID))
                        {
                            UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISLEVELUPINFOSHOW_MATBEGIN);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160401));
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISLEVELUPINFOSHOW_MATEND);
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Marks level-up material pets with the END icon name and clears the rest. The slot holding
    /// the current target is skipped so its own mark stays.
    /// </summary>
    public void CheckUpMatPetList()
    {
        for(int i = 0;i<16;i++)
        {
            if(GoodsItem[i].PetId != UnitySingleton<UIManager>.Instance.GetUIPet().GetCurUpPetId())
            {
                if(PetUpMatList.Count == 0)
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
                else if(PetUpMatList.Count > 0)
                {
                    if(PetUpMatList.Contains(GoodsItem[i].PetId))
                    {
                        GoodsItem[i].SetChooseIcon(true);
                        GoodsItem[i].ChangeChooseIconName((int)PetIconIsShowState.PETICON_ISPROSHOW_END);
                    }
                    else
                    {
                        GoodsItem[i].SetChooseIcon(false);
                    }
                }
            }
        }
    }

    public void ClearMatPetlist()
    {
        PetUpMatList.Clear();
    }

    /// <summary>
    /// Awakening clicks in the same order as ClickUppet, without the UI-type check: choose or
    /// release the target, then toggle material pets, with pets in use refused.
    /// </summary>
    private void ClickAwakingPet(int index)
    {
        for(int i = 0;i<ShowPets.Count;i++)
        {
            if(ShowPets[i].ID == GoodsItem[index].PetId)
            {
                if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId() == 0)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISWAKINGINFOSHOW_BEGIN);
                    break;
                }

                if(ShowPets[i].ID == UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId())
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISWAKINGINFOSHOW_END);
                    break;
                }

                if(!PetAwakingList.Contains(ShowPets[i].ID))
                {
                    if(!UnitySingleton<UIManager>.Instance.GetUIPet().CurUsePetList.Contains(ShowPets[i].ID))
                    {
                        UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISWAKINGINFOSHOW_MATBEGIN);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160401));
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(ShowPets[i].ID, (int)PetIconIsShowState.PETICON_ISWAKINGINFOSHOW_MATEND);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Marks awakening material pets like CheckUpMatPetList, skipping the slot of the awakening
    /// target.
    /// </summary>
    public void CheckAwakingMatPetList()
    {
        for(int i = 0;i<16;i++)
        {
            if(GoodsItem[i].PetId != UnitySingleton<UIManager>.Instance.GetUIPet().GetCurAwakingPetId())
            {
                if(PetAwakingList.Count == 0)
                {
                    GoodsItem[i].SetChooseIcon(false);
                }
                else if(PetAwakingList.Count > 0)
                {
                    if(PetAwakingList.Contains(GoodsItem[i].PetId))
                    {
                        GoodsItem[i].SetChooseIcon(true);
                        GoodsItem[i].ChangeChooseIconName((int)PetIconIsShowState.PETICON_ISPROSHOW_END);
                    }
                    else
                    {
                        GoodsItem[i].SetChooseIcon(false);
                    }
                }
            }
        }
    }

    public void AddAwakingMatPet(uint petid)
    {
        if(!PetAwakingList.Contains(petid))
        {
            PetAwakingList.Add(petid);
        }
    }

    public void DeletAwakMatPet(uint petid)
    {
        if(PetAwakingList.Contains(petid))
        {
            PetAwakingList.Remove(petid);
        }
    }

    public void ClearPetAwakingList()
    {
        PetAwakingList.Clear();
    }

    /// <summary>
    /// Greys out and locks every in-use pet except the given target, and removes its logo, so
    /// in-use pets cannot be picked as material.
    /// </summary>
    public void CheckPetPackageState(uint petid)
    {
        for(int i = 0;i<16;i++)
        {
            if(petid != GoodsItem[i].PetId)
            {
                if(UnitySingleton<UIManager>.Instance.GetUIPet().CurUsePetList.Contains(GoodsItem[i].PetId))
                {
                    GoodsItem[i].SetLockIcon(true);
                    GoodsItem[i].SetPetIconColor(false);
                    GoodsItem[i].SetLogoIcon(false, false);
                }
            }
        }
    }

    /// <summary>
    /// Gives every pet slot its in-use logo: the pet in curUsePet[0] gets the first flag set, other
    /// in-use pets get the logo only, and all others lose it. Locks are cleared as well.
    /// </summary>
    public void SetCurSquadPetLogo()
    {
        for(int i = 0;i<16;i++)
        {
            if(GoodsItem[i].PetId != 0)
            {
                if(UnitySingleton<UIManager>.Instance.GetUIPet().CurUsePetList.Contains(GoodsItem[i].PetId))
                {
                    if(GoodsItem[i].PetId == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[0])
                    {
                        GoodsItem[i].SetLogoIcon(true, true);
                    }
                    else
                    {
                        GoodsItem[i].SetLogoIcon(true, false);
                    }
                }
                else
                {
                    GoodsItem[i].SetLogoIcon(false, false);
                }
                GoodsItem[i].SetLockIcon(false);
            }
        }
    }

    /// <summary>
    /// Undoes CheckPetPackageState: restores logos, clears locks and restores icon colour on all
    /// sixteen slots.
    /// </summary>
    public void CancelLock()
    {
        for(int i = 0;i<16;i++)
        {
            if(UnitySingleton<UIManager>.Instance.GetUIPet().CurUsePetList.Contains(GoodsItem[i].PetId))
            {
                if(GoodsItem[i].PetId == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[0])
                {
                    GoodsItem[i].SetLogoIcon(true, true);
                }
                else
                {
                    GoodsItem[i].SetLogoIcon(true, false);
                }
            }
            GoodsItem[i].SetLockIcon(false);
            GoodsItem[i].SetPetIconColor(true);
        }
    }

    /// <summary>
    /// Greys out goods that the pet UI's RunsList has fully used, meaning a count of at least the
    /// goods Amount. The loop stops at the first slot without goods, so later slots keep their
    /// colour.
    /// </summary>
    public void CheckGoodsRuns()
    {
        for(int i = 0;i<16;i++)
        {
            if(GoodsItem[i].goodsItem != null)
            {
                GoodsItem[i].SetPetIconColor(true);
                if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.ContainsKey(GoodsItem[i].goodsItem))
                {
                    if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[GoodsItem[i].goodsItem] >= GoodsItem[i].goodsItem.Amount)
                    {
                        GoodsItem[i].SetPetIconColor(false);
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Finds which pet page holds a pet by drawing pages 1 to 4 in turn, so the view is left on the
    /// page found. When the pet is not found it stays on page 4 and returns 4.
    /// </summary>
    public int GetCurPetPage(uint petid)
    {
        int page = 1;
        for (int i = 1; i < 5; i++)
        {
            page = i;
            ShowPage(page);
            for (int j = 0; j < 16; j++)
            {
                if (GoodsItem[j].PetId == petid)
                {
                    return page;
                }
            }
        }
        return page;
    }
}
