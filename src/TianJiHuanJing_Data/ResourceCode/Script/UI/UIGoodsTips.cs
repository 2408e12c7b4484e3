/*
 * Builds and runs a pop-up that describes one item: its name, type, level and gender limits, base
 * and extra attributes, enhancement stars, suit progress, gem holes, expiry and sale price, plus
 * up to three action buttons and separate drop and decompose buttons. A caller opens it through
 * one of the ShowGoodsTips overloads, which cache child widgets, record the item and the view
 * type, and then call Show. Show sets up the buttons (InitKey), fills the text (InitData for an
 * owned item, InitGoodsData for catalog data), then sizes the frame (InitBgSize). Clicks come in
 * through OnUIEvent and are routed to handlers that send server messages or hand the item to other
 * panels. Confirmation dialogs come back through OnMessageBox, keyed by the string id that was
 * passed to CreateTip. Hide clears showgoods, goodsdata and CurType, so any handler that must read
 * them after a dialog answers returns without hiding.
 */
using System;
using UnityEngine;
using System.Text;


/// <summary>
/// One reusable window instance serves every view; CurType, showgoods and goodsdata decide which
/// labels and buttons it shows, so these three must be set before Show runs.
/// </summary>
public class UIGoodsTips : UIWindow
{
    /// <summary>
    /// Root of the scrollable content inside the clipped info panel. InitBgSize puts a collider on
    /// it and uses that collider's height to place the bottom bar and to size the frame.
    /// </summary>
    GameObject table;
    /// <summary>
    /// bg is the outer frame whose y scale InitBgSize stretches; StartObj is the reference point
    /// that content height is measured from; Bottom holds the three buttons, the sale price and the
    /// time label.
    /// </summary>
    GameObject bg, StartObj,Bottom;

    UISlicedSprite goodsIcon;
    UILabel Label_Name;
    UILabel Label_type;
    UILabel Label_levelLimit;
    UILabel Label_bEquip;
    UILabel Lable_AckValue;
    UISlicedSprite LevelIcon;
    UILabel Label_Desc;
    UILabel Label_Base;
    UILabel Label_Add;
    UILabel BCanMaxk;
    UILabel BCanLorder;
    UILabel Label_Suit;
    UILabel AddMaxLabel;
    GameObject Inlay;
    UIAnchor InlayAnchor;

    UISprite JingLevel;

        //强化星星 
    private const int MaxStrat = 5;
    /// <summary>
    /// One slider per star; SetStart fills the first N of them, so the array length MaxStrat caps
    /// the star count it can show.
    /// </summary>
    UISlider[] Strat = new UISlider[MaxStrat];

    

    /// <summary>
    /// Window positions for the different views; InitKey picks one of these for each CurType, and
    /// an active comparison always forces right.
    /// </summary>
    Vector3 left = new Vector3(-220, 0, 180);
    Vector3 right = new Vector3(220, 0, 180);
    /// <summary>
    /// Table position captured on the first InitBgSize call; every later call moves the table back
    /// here, so a scrolled-down table does not carry over into the next item.
    /// </summary>
    Vector3 start = Vector3.zero;

    UILabel Label_Sale;
    GameObject SaleObj;
    UILabel LastTimeLabel;
    GameObject StrateGroup;
    //按钮
    Goods showgoods;
    /// <summary>
    /// goodsdata is the item template looked up by OrgName or passed in directly; showgoods is the
    /// owned instance, and it is null when only template data is shown. That null check chooses
    /// between InitData and InitGoodsData, and it also decides whether some buttons appear.
    /// </summary>
    GoodsData goodsdata;
    /// <summary>
    /// Shop context kept from the shop overload of ShowGoodsTips; Hide does not clear it, so the
    /// 99074 confirmation in OnMessageBox can still build the purchase after the window has hidden.
    /// </summary>
    ShopGoods Shop_Goods;
    int ShopType;
    /// <summary>
    /// Remaining purchase count handed in by the shop caller; ClickInShop allows buying when this
    /// is positive or exactly -1, and shows the 160221 tip otherwise.
    /// </summary>
    int ShopNum;
    /// <summary>
    /// View the window was opened from. It picks the button layout in InitKey, the Btn_2 handler in
    /// Onclick, and some layout branches in InitData. Hide resets it to 0.
    /// </summary>
    ShowType CurType;
    UILabel BtnLabel1;
    UILabel BtnLabel2;
    UILabel BtnLabel3;
    GameObject Btn1;
    GameObject Btn2;
    GameObject Btn3;
    /// <summary>
    /// Button positions captured once from the prefab layout; the zero check in InitCompent keeps
    /// them from being captured again.
    /// </summary>
    Vector3 BtnPos1 = Vector3.zero;
    Vector3 BtnPos2 = Vector3.zero;
    Vector3 BtnPos3 = Vector3.zero;
    /// <summary>
    /// Collider that InitBgSize builds around the table to measure content height and to drive drag
    /// scrolling; it is destroyed on Hide and rebuilt on every Show.
    /// </summary>
    BoxCollider tableBox;
    /// <summary>
    /// Set by the first InitCompent call; after that the child lookups are skipped and only the
    /// state that changes per show is reset.
    /// </summary>
    bool bInit = false;

    //宝石
    private UISlicedSprite[] InlayIcon = new UISlicedSprite[5];
    /// <summary>
    /// InlayIcon holds five hole icons, looked up as Icon0 to Icon4; InlayLabel gets one text line
    /// per hole and InlayNumLabel gets the filled/max count.
    /// </summary>
    UILabel InlayLabel;
    UILabel InlayNumLabel;
    
    //物品比较
    UIGoodsComper Comper;
    bool bComper = false; //是否比较状态

    //物品使用
    UIUseGoods UseGoos;

    //物品冷却时间
    bool bCD = false;

    /// <summary>
    /// Root of the info section; InitCompent turns it back on for every show.
    /// </summary>
    GameObject GoodsInfo;

    UIPanel infopanel;
    /// <summary>
    /// Panel position and clip range as they were at first setup. Scrolling the panel changes both,
    /// so InitCompent restores them before each new item.
    /// </summary>
    Vector3 Panelstratpos;
    Vector4 PanelV4;
    /// <summary>
    /// Section backgrounds inside the table: bg1 behind base attributes, bg2 behind extra
    /// attributes, bg3 behind suit text (InitGoodsData also reuses it behind gems), and bg4 behind
    /// gems in InitData.
    /// </summary>
    GameObject bg1;
    GameObject bg2;
    GameObject bg3;
    GameObject bg4;

    /// <summary>
    /// Drop button; InitData shows it only in the package, equip and storage views, and only when
    /// the item has no EGAP_DROPDISABLE addon.
    /// </summary>
    GameObject BtnRemove;

    /// <summary>
    /// Decompose button; InitData shows it only for level-20-or-higher equipment with UseType 1 in
    /// the package or equip view.
    /// </summary>
    GameObject BtnDecompose;

    /// <summary>
    /// Caches references to child widgets by path on the first call. Every public entry point calls
    /// it before touching any widget, so Show, InitKey and the Init*Data methods can assume these
    /// fields are set. Later calls only restore per-show defaults.
    /// </summary>
    void InitCompent()
    {
        // Fast path for every call after the first: reactivate the info root, undo any panel
        // scroll, and hide the time label and the two extra buttons. InitData turns these back on
        // if the item needs them.
        if (bInit)
        {
            GoodsInfo.SetActive(true);
            infopanel.transform.localPosition = Panelstratpos;
            infopanel.clipRange = PanelV4;
            LastTimeLabel.gameObject.SetActive(false);
            BtnDecompose.SetActive(false);
            BtnRemove.SetActive(false);
            return;
        }
        bInit = true;
        bg = transform.FindChild("UIGoodsInfo/bg1").gameObject;
        StartObj = transform.FindChild("UIGoodsInfo/bg2").gameObject;
        Bottom = transform.FindChild("UIGoodsInfo/Bottom").gameObject;
        Btn1 = Bottom.transform.FindChild("Btn_1").gameObject;
        Btn2 = Bottom.transform.FindChild("Btn_2").gameObject;
        Btn3 = Bottom.transform.FindChild("Btn_3").gameObject;
        BtnLabel1 = Btn1.transform.FindChild("Label").GetComponent<UILabel>();
        BtnLabel2 = Btn2.transform.FindChild("Label").GetComponent<UILabel>();
        BtnLabel3 = Btn3.transform.FindChild("Label").GetComponent<UILabel>();

        // Only fills the cache while BtnPos1 is still zero, so the saved positions stay the first
        // ones read.
        if (BtnPos1.Equals(Vector3.zero))
        {
            BtnPos1 = Btn1.transform.localPosition;
            BtnPos2 = Btn2.transform.localPosition;
            BtnPos3 = Btn3.transform.localPosition;
        }

        infopanel = transform.FindChild("UIGoodsInfo/InfoPanel").GetComponent<UIPanel>();
        // Saved before any scrolling happens, so the fast path above can restore the panel to
        // exactly this place.
        Panelstratpos = infopanel.transform.localPosition;
        PanelV4 = infopanel.clipRange;

        Label_Name = transform.FindChild("UIGoodsInfo/Base_Label").GetComponent<UILabel>();

        table = transform.Find("UIGoodsInfo/InfoPanel/Table").gameObject;

        goodsIcon = table.transform.FindChild("BaseInfo/GoodsIcon").GetComponent<UISlicedSprite>();

        LevelIcon = table.transform.FindChild("BaseInfo/level").GetComponent<UISlicedSprite>();

        JingLevel = table.transform.FindChild("BaseInfo/level2").GetComponent<UISprite>();
        // Hidden until InitData or InitGoodsData finds a UseType that uses it.
        JingLevel.gameObject.SetActive(false);

        Label_type = table.transform.FindChild("BaseInfo/type").GetComponent<UILabel>();
        Label_levelLimit = table.transform.FindChild("BaseInfo/levellimit").GetComponent<UILabel>();
        Label_bEquip = table.transform.FindChild("BaseInfo/bEquip").GetComponent<UILabel>();
        BCanMaxk = table.transform.FindChild("BaseInfo/bCanMake").GetComponent<UILabel>();
        Lable_AckValue = table.transform.FindChild("BaseInfo/AttackValue").GetComponent<UILabel>();
        BCanLorder = table.transform.FindChild("BaseInfo/bCanLorder").GetComponent<UILabel>();

        Label_Desc = table.transform.FindChild("DescLabel").GetComponent<UILabel>();
        Label_Base = table.transform.FindChild("BaseLabel").GetComponent<UILabel>();
        Label_Add = table.transform.FindChild("AddLabel").GetComponent<UILabel>();
        Label_Suit = table.transform.FindChild("SuitLabel").GetComponent<UILabel>();
        AddMaxLabel = table.transform.FindChild("AddMaxLabel").GetComponent<UILabel>();


        Inlay = table.transform.FindChild("Inlay").gameObject;
        InlayAnchor = Inlay.GetComponent<UIAnchor>();

        BtnRemove = transform.FindChild("UIGoodsInfo/Btn_Remove").gameObject;
        BtnDecompose = transform.FindChild("UIGoodsInfo/Btn_Decompose").gameObject;
        BtnDecompose.SetActive(false);
        BtnRemove.SetActive(false);

        // Holes are fixed at five; the loop bound matches the five-element InlayIcon array and the
        // five EGAP_INLAY_HOLE addons read later.
        for (int i = 0; i < 5; i++)
        {
            InlayIcon[i] = Inlay.transform.FindChild("Icon" + i.ToString()).GetComponent<UISlicedSprite>();
        }

        InlayLabel = Inlay.transform.FindChild("propLabel").GetComponent<UILabel>();
        InlayNumLabel = Inlay.transform.FindChild("xiangLabel").GetComponent<UILabel>();

        bg1 = table.transform.FindChild("bg1").gameObject;
        bg2 = table.transform.FindChild("bg2").gameObject;
        bg3 = table.transform.FindChild("bg3").gameObject;
        bg4 = table.transform.FindChild("bg4").gameObject;


        Label_Sale = Bottom.transform.Find("saleinfo/SaleLabel").GetComponent<UILabel>();
        SaleObj = Bottom.transform.FindChild("saleinfo").gameObject;
        LastTimeLabel = Bottom.transform.Find("TimeLabel").GetComponent<UILabel>();
        StrateGroup = table.transform.FindChild("Startgroup").gameObject;

        for (int i = 0; i < MaxStrat; i++)
        {
            // The lookup name, leading space included, must match the star object names exactly,
            // or FindChild returns null and GetComponent fails.
            Strat[i] = StrateGroup.transform.FindChild(" start" + i.ToString()).GetComponent<UISlider>();
        }

        // Comparison panel and quantity/use dialog; both are children of this window and are
        // turned on or off by the show and click code.
        Comper = transform.FindChild("UI_GoodsComper").GetComponent<UIGoodsComper>();
        UseGoos = transform.FindChild("UsePanel").GetComponent<UIUseGoods>();
        GoodsInfo = transform.FindChild("UIGoodsInfo").gameObject;
        LastTimeLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the setup steps in a fixed order: buttons first, then content, then sizing from the
    /// finished content, then the cooldown look on Btn1. Callers must set CurType and goodsdata
    /// beforehand, because InitKey already reads goodsdata.UseType.
    /// </summary>
    public override void Show()
    {            
        UseGoos.gameObject.SetActive(false);
        StrateGroup.SetActive(false);

        // Must run before the Init*Data methods because InitData can still override BtnRemove and
        // BtnDecompose after InitKey.
        InitKey();

        // An owned instance carries its own addons, such as upgrade level, sockets and expiry;
        // without one, only template values from goodsdata are shown.
        if (showgoods != null)
        {
            InitData();
        }
        else
        {
            InitGoodsData();
        }

        // Has to come after the content is filled: the collider it builds measures whatever labels
        // are active right now.
        InitBgSize();
        // Only changes Btn1's background and the bCD flag; it returns at once when showgoods is
        // null.
        CheckCD();

        base.Show();
    }


    /// <summary>
    /// Clears the current item so that stale data cannot drive a later click. The showWindow guard
    /// makes repeated calls cheap, which matters because several click paths call Hide and then
    /// OnMessageBox calls it again.
    /// </summary>
    public override void Hide()
    {
        // Already hidden: pass through without touching state, so a second call cannot throw on a
        // destroyed collider or on null data.
        if (!showWindow)
        {
            base.Hide();
            return;
        }

        // Shop_Goods, ShopType and ShopNum are deliberately left as they are; only the item
        // references and the view type are reset.
        showgoods = null;
        goodsdata = null;
        CurType = 0;
        // InitBgSize builds a fresh collider on each show, so the old one must not stay on the
        // table.
        Destroy(tableBox);
        bComper = false;
        // When the strengthen panel is the active left menu, it is told to re-check its state
        // after the tooltip closes.
        if (UnitySingleton<UIManager>.Instance.GetLeftType() == MenuLeftType.UISTRENGHTHEN)
        {
           UnitySingleton<UIManager>.Instance.SetStrenghCheck();
        }
        
        base.Hide();
    }

    /// <summary>
    /// Chooses the window position and which of Btn1 to Btn3 are visible, with their captions, for
    /// CurType. The click handlers key on the same values (UseType, CurType, left menu), so a
    /// caption changed here must match what the handler for that button does.
    /// </summary>
    void InitKey()
    {

        switch (CurType)
        {
            case ShowType.SHOW_COMPER:
                {
                    Btn1.SetActive(true);
                    Btn2.SetActive(true);
                    Btn3.SetActive(true);

                    // Worked position: left (-220, 0, 180) plus (220, 0, 0) gives (0, 0, 180), the
                    // horizontal centre.
                    transform.localPosition = left + new Vector3(220f, 0f, 0);
                }
                break;
            case ShowType.SHOW_PACKAGE:
                {
                    InitPackageKey();
                    transform.localPosition = left;
                }
                break;
            case ShowType.SHOW_EQUIP:
                {
                    transform.localPosition = right;

                    BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100071);
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100029);
                    BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100087);

                    Btn1.SetActive(true);
                    Btn2.SetActive(true);
                    Btn3.SetActive(true);

                    // UseType 8 keeps only Btn2 (the unequip action routed to Btn2EquipClick);
                    // UseType 10 swaps captions so that Btn1 and Btn3 match the UseType 10
                    // branches of Btn1PackageClick and Btn3PackageClick.
                    if (goodsdata.UseType == 8) //披风
                    {
                        Btn1.SetActive(false);
                        Btn3.SetActive(false);
                    }
                    else if (goodsdata.UseType == 10)
                    {
                        BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100029);
                        BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100427);

                        Btn1.SetActive(true);
                        Btn2.SetActive(false);
                        Btn3.SetActive(true);
                    }
                }
                break;
            case ShowType.SHOW_STRENGHTHEN:
            case ShowType.SHOW_MAKE_LEFT:
            case ShowType.SHOW_REFINE:
            case ShowType.SHOW_INSERT:
            case ShowType.SHOW_TRANSFOTM:
            case ShowType.SHOW_SMELT:
                {
                    transform.localPosition = right;

                    Btn2.SetActive(true);
                    // The take-out button only makes sense for an owned instance; catalog-only
                    // data shows no buttons in these views.
                    if (showgoods != null)
                    {
                        BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                    }
                    else
                    {
                        Btn2.SetActive(false);
                    }

                    Btn1.SetActive(false);
                    Btn3.SetActive(false);
                }
                break;
            case ShowType.SHOW_QUEST:
                {
                    transform.localPosition = left;

                    Btn1.SetActive(false);
                    Btn2.SetActive(false);
                    Btn3.SetActive(false);
                }
                break;
            case ShowType.SHOW_MAKE_RIGHT:
                {
                    transform.localPosition = right;

                    Btn1.SetActive(false);
                    Btn2.SetActive(false);
                    Btn3.SetActive(false);

                }
                break;

            // Btn2 is the purchase button; Onclick sends it to ClickInMall or ClickInShop
            // according to CurType.
            case ShowType.SHOW_MALL:
            case ShowType.SHOW_SHOP:
                {
                    transform.localPosition = right;
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100178);
                    Btn1.SetActive(false);
                    Btn2.SetActive(true);
                    Btn3.SetActive(false);
                }
                break;
            case ShowType.SHOW_OTHER:
                transform.localPosition = right;
                Btn1.SetActive(false);
                Btn2.SetActive(false);
                Btn3.SetActive(false);
                break;
            case ShowType.SHOW_STORAGE:
                {
                    transform.localPosition = right;
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                    Btn1.SetActive(false);
                    Btn2.SetActive(true);
                    Btn3.SetActive(false);
                }
                break;
            case ShowType.SHOW_TEMPLESTORAGE:
                {
                    transform.localPosition = right;
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                    Btn1.SetActive(false);
                    Btn2.SetActive(true);
                    Btn3.SetActive(false);
                }
                break;
            case ShowType.SHOW_INLAY:
                {
                    transform.localPosition = right;
                    // Caption depends on whether a gem (UseType 6) or a piece of equipment
                    // (UseType 1) is shown; for any other UseType the caption keeps its previous
                    // text.
                    if (goodsdata.UseType == 6)
                    {
                        BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100220);
                    }
                    else if (goodsdata.UseType == 1)
                    {
                        BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                    }
                    Btn1.SetActive(false);
                    Btn2.SetActive(true);
                    Btn3.SetActive(false);
                }
                break;
            case ShowType.SHOW_COMPOSE:
                {
                    transform.localPosition = right;
                    Btn2.SetActive(true);
                    if (showgoods != null)
                    {
                        BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                    }
                    else
                    {
                        Btn2.SetActive(false);
                    }
                    Btn1.SetActive(false);
                    Btn3.SetActive(false);

                }
                break;
            case ShowType.SHOW_BOTTOM:
                {
                    Btn1.SetActive(false);
                    Btn2.SetActive(false);
                    Btn3.SetActive(false);
                    // Centred and pushed back on z, with no buttons, unlike the left and right
                    // layouts used elsewhere.
                    transform.localPosition = new Vector3(0f, 0f, 400f);
                }break;
            case ShowType.SHOW_PETPACKAGE:
            {
                 
                 transform.localPosition = left;
                // Btn2 appears only while the pet UI reports show type 5 and GetBOpenSoul is true;
                // it then leads to the SHOW_PETPACKAGE branch in Onclick.
                if(UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == 5 &&  UnitySingleton<UIManager>.Instance.GetUIPet().GetBOpenSoul())
                {
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                    Btn1.SetActive(false);
                    Btn2.SetActive(true);
                    Btn3.SetActive(false);
                }
                else
                {
                    Btn1.SetActive(false);
                    Btn2.SetActive(false);
                    Btn3.SetActive(false);
                }
                 
            }

            break;
        case ShowType.SHOW_PET:
            {
                transform.localPosition = right;
              
               
                    // Single button that Onclick handles in the SHOW_PET branch, which removes the
                    // rune from RunsList.
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100077);
                    Btn1.SetActive(false);
                    Btn2.SetActive(true);
                    Btn3.SetActive(false);
               
            }
                break;
            
        }

        // An active comparison overrides the position chosen above; without one, the comparison
        // panel left from a previous show is turned off here.
        if (bComper)
        {
           transform.localPosition = right;
        }
        else
        {
            Comper.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Button layout for items opened from the backpack, chosen by the left-side menu that is open.
    /// A UseType or menu value with no case here (for example UINULL) leaves the buttons as the
    /// previous show set them.
    /// </summary>
    void InitPackageKey()
    {
        // For the crafting menus Btn2 becomes the put-in action; Btn2PackageClick uses the same
        // left-menu value to decide where the item goes.
        switch (UnitySingleton<UIManager>.Instance.GetLeftType())
        {
            case MenuLeftType.UINULL:
                break;
            case MenuLeftType.UICHARACTER:
                {
                    // Each UseType has its own combination of three buttons; Btn1PackageClick,
                    // Btn2PackageClick and Btn3PackageClick switch on the same UseType, so the
                    // visible buttons here line up with the branches that act on them.
                    switch (goodsdata.UseType)
                    {
                        case 0:
                        case 11: //精炼石
                            Btn1.SetActive(false);
                            Btn2.SetActive(false);
                            Btn3.SetActive(false);
                            break;
                        case 1:
                            BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100071);
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100028);
                            BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100087);
                            Btn1.SetActive(true);
                            Btn2.SetActive(true);
                            Btn3.SetActive(true);
                            break;
                        case 2://合成宝石
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100030);
                            Btn1.SetActive(false);
                            Btn2.SetActive(true);
                            Btn3.SetActive(false);
                            // With BCompose set, the single Btn2 is replaced by the Btn1 and Btn3
                            // pair; without it, only Btn2 is shown.
                            if (goodsdata.BCompose == 1)
                            {
                                BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100030);
                                BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100069);

                                Btn1.SetActive(true);
                                Btn2.SetActive(false);
                                Btn3.SetActive(true);
                            }
                            break;
                        case 3:
                            BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100030);
                            BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100102);
                            
                            Btn1.SetActive(true);
                            Btn2.SetActive(false);
                            Btn3.SetActive(true);
                            // UseType 3 always offers Btn1 and Btn3; BCompose adds Btn2, which
                            // Btn2PackageClick sends to the compose panel once four of the same
                            // item are owned.
                            if (goodsdata.BCompose == 1)
                            {
                                BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100069);
                                Btn2.SetActive(true);
                            }
                            break;
                        case 4: //打造卷
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100087);
                            Btn1.SetActive(false);
                            Btn2.SetActive(true);
                            Btn3.SetActive(false);
                            break;
                        case 5: //作坊卷
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100088);
                            Btn1.SetActive(false);
                            Btn2.SetActive(true);
                            Btn3.SetActive(false);
                            break;
                        case 6:
                            BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100071);
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100069);
                            BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100075);
                            Btn1.SetActive(true);
                            Btn2.SetActive(true);
                            // Btn3 is hidden while the game-wide FunctionTransformOff flag is set.
                            Btn3.SetActive(!GameApp.gameShows.FunctionTransformOff);
                            break;
                        case 7:
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100071);
                            Btn1.SetActive(false);
                            Btn2.SetActive(true);
                            Btn3.SetActive(false);
                            break;
                        case 8:
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100028);
                            Btn1.SetActive(false);
                            Btn2.SetActive(true);
                            Btn3.SetActive(false);
                            break;
                        case 9://抽取宝石
                        case 12://技能书	
                            BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100069);
                            Btn1.SetActive(false);
                            Btn2.SetActive(true);
                            Btn3.SetActive(false);
                            break;
                        case 10://时装
                            BtnLabel1.text = UnitySingleton<DataManager>.Instance.GetString(100028);
                            BtnLabel3.text = UnitySingleton<DataManager>.Instance.GetString(100427);
                            Btn1.SetActive(true);
                            Btn2.SetActive(false);
                            Btn3.SetActive(true);
                            break;
                        case 13:
                            Btn1.SetActive(false);
                            Btn2.SetActive(false);
                            Btn3.SetActive(false);
                            break;
                    }
                }
                break;
            case MenuLeftType.UISTRENGHTHEN:
            case MenuLeftType.UIMAKE:
            case MenuLeftType.UIREFINE:
            case MenuLeftType.UICOMPOSE:
            case MenuLeftType.UITRANSFORM:
            case MenuLeftType.UISTORAGE:
            case MenuLeftType.UILORDER:
            case MenuLeftType.UISMELT:
                // In all crafting and storage menus the package tooltip offers just one put-in
                // button, whatever the UseType.
                BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                Btn1.SetActive(false);
                Btn2.SetActive(true);
                Btn3.SetActive(false);
                break;
            case MenuLeftType.UISHOP:
                Btn1.SetActive(false);
                Btn2.SetActive(false);
                Btn3.SetActive(false);
                break;
            case MenuLeftType.UIINALY:
                // Only gems (6) and equipment (1) get a caption; any other UseType still shows
                // Btn2 with whatever caption it had before.
                if (goodsdata.UseType == 6)
                {
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100071);
                }
                else if (goodsdata.UseType == 1)
                {
                    BtnLabel2.text = UnitySingleton<DataManager>.Instance.GetString(100076);
                }
                Btn1.SetActive(false);
                Btn2.SetActive(true);
                Btn3.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Reads the player's cooldown for this item and sets bCD. Btn1PackageClick checks bCD before
    /// opening the use dialog for UseType 3.
    /// </summary>
    void CheckCD()
    {
        if (showgoods == null)
        {
            return;
        }
       // A result above zero means a cooldown is still running; zero or less clears the flag.
       int cd = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoodsCD(showgoods);
       if (cd > 0)
       {
           bCD = true;
          Helper.SetBtnSprite(Btn1.transform.FindChild("Bg").GetComponent<UISlicedSprite>(), EBTN_TYPE.BTN_GREEN, true);
       }
       else
       {
           bCD = false;
           Helper.SetBtnSprite(Btn1.transform.FindChild("Bg").GetComponent<UISlicedSprite>(), EBTN_TYPE.BTN_GREEN);
       }
    }

    /// <summary>
    /// Fills every section for an owned instance (showgoods) on top of its template (goodsdata).
    /// Equipment gets base attributes, extras, stars, suit and sockets, laid out top-down with line
    /// counters (cutnum, cutNum2). Each section's y is the previous anchor label's y minus lines
    /// times that label's y scale, minus a 10-unit gap. Non-equipment gets a description instead.
    /// Requires showgoods and goodsdata to be non-null.
    /// </summary>
    void InitData()
    {
        goodsIcon.spriteName = goodsdata.IconName;

        bg3.SetActive(false);
        bg4.SetActive(false);
        Label_Suit.gameObject.SetActive(false);
        // Type 2 marks equipment here and throughout the file; the later EQUIPMENT constant has
        // the same value.
        if (goodsdata.Type == 2)
        {
            
            // InitCompent hid this button; it is turned back on only for UseType 1 with a level
            // limit of at least 20 in the package or equip view.
            if (goodsdata.UseType == 1 && goodsdata.LevelLimit >= 20)
            {
                if (CurType == ShowType.SHOW_PACKAGE || CurType == ShowType.SHOW_EQUIP)
                {
                    BtnDecompose.SetActive(true);
                }
            }
            BCanMaxk.gameObject.SetActive(true);
            BCanLorder.gameObject.SetActive(true);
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

        string name = string.Empty;
        name = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality);
        // The colour prefix from GetNameColor is closed with "[-]", so the colour covers only the
        // name and not the upgrade suffix added below.
        Label_Name.text = name + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
        // Upgrade level from the instance's addons; a nonzero value is shown as a green "+N" after
        // the name, and a positive one also turns on the per-attribute bonus suffixes further
        // down.
        int up = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
        if (up != 0)
        {
            Label_Name.text += " [00ff00]+" + up.ToString() + "[-]";
        }

        if (goodsdata.Type == 2)
        {
            // The caption id is offset by slot: EquipType 5 gives string 100035. Slots 11 and 13
            // are mapped to their own ids instead.
            int type = (100030+ goodsdata.EquipType);

            if (goodsdata.EquipType == 11)
            { //大盔甲：与衣服同位
                type = 100043;
            }
            else if (goodsdata.EquipType == 13)
            { //时装衣服
                type = 100044;
            }
            name = UnitySingleton<DataManager>.Instance.GetString(type);
            Label_type.text = UnitySingleton<DataManager>.Instance.GetString(100457) + name;    
        }
        else
        {
            name = UnitySingleton<DataManager>.Instance.GetString(100041);
            Label_type.text = UnitySingleton<DataManager>.Instance.GetString(100457) + name;
        }
        Label_type.color = Color.white;

        // The limit turns red when the player's level is below it; a limit of 0 hides the line.
        if (goodsdata.LevelLimit != 0)
        {
            string sName = UnitySingleton<DataManager>.Instance.GetString(100046) + "  " + goodsdata.LevelLimit.ToString() + UnitySingleton<DataManager>.Instance.GetString(100048);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < goodsdata.LevelLimit)
            {
                sName = "[ff0000]" + sName + "[-]";
            }
            else
            {
                sName = "[ffffff]" + sName + "[-]";
            }

            Label_levelLimit.text = sName;
            Label_levelLimit.gameObject.SetActive(true);
        }
        else
        {
            Label_levelLimit.gameObject.SetActive(false);
        }

        if (goodsdata.SexLimit != 0)
        {
            name = UnitySingleton<DataManager>.Instance.GetString(100047) + "  " + UnitySingleton<DataManager>.Instance.GetString(100048 + goodsdata.SexLimit);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byGender != goodsdata.SexLimit)
            {
                name = "[ff0000]" + name + "[-]";
            }
        }

        // Shows the equipped marker only when the item in this slot is this very instance,
        // compared by ID; another item in the same slot or an empty slot hides it.
        Goods euqip = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(goodsdata.EquipType);

        if (euqip != null)
        {
            if (euqip.ID == showgoods.ID)
            {
                Label_bEquip.gameObject.SetActive(true);
            }
            else
            {
                Label_bEquip.gameObject.SetActive(false);
            }
        }
        else
        {
            Label_bEquip.gameObject.SetActive(false);
        }

        if (goodsdata.Type == 2)
        {
            // Attack value comes from the instance; zero hides the label instead of showing "0".
            int value = showgoods.GetAttackValue();

            if (value != 0)
            {
                Lable_AckValue.text = value.ToString() + UnitySingleton<DataManager>.Instance.GetString(100098);
                Lable_AckValue.gameObject.SetActive(true);
            }
            else
            {
                Lable_AckValue.gameObject.SetActive(false);
            }

        }


        // Non-equipment shows only its description, plus an optional source line when From is
        // nonzero, and hides every equipment section, including the extras text, so InitBgSize
        // measures the description alone.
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


        const byte EQUIPMENT = 2;
        if (goodsdata.Type == EQUIPMENT)
        {
            // cutnum counts lines in the base section, starting at 1 for the header line. Each
            // attack range or base attribute adds one, and the count later sets where bg2 goes.
            byte cutnum = 1;
            name = string.Empty;
            name = UnitySingleton<DataManager>.Instance.GetString(100051) + "\n";
            // The min entry is read whenever the max entry exists, so templates must provide both
            // or the dictionary indexer throws.
            if (goodsdata.additionIndex.ContainsKey(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD))
            {
                name += UnitySingleton<DataManager>.Instance.GetString(100061) + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD].value1.ToString() + " —" + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1.ToString();
                cutnum++;
                if (up > 0)
                {
                    // The bonus is the instance's addon value minus the template value; for
                    // example an instance max of 130 against a template max of 100 passes "30"
                    // into format string 100366. The instance must carry the same addon key when
                    // the upgrade level is positive.
                    name += UnitySingleton<DataManager>.Instance.GetString(100366, (showgoods.Addons[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1 - goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1).ToString());
                }
                name += "\n";
            }
            if (goodsdata.additionIndex.ContainsKey(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD))
            {
                name += UnitySingleton<DataManager>.Instance.GetString(100062) + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD].value1.ToString() + " —" + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1.ToString();
                cutnum++;
                if (up > 0)
                {
                    name += UnitySingleton<DataManager>.Instance.GetString(100366,
                    (showgoods.Addons[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1 - goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1).ToString());
                }
                name += "\n";
            }
            for (int i = 0; i < goodsdata.addInfo.Count; i++)
            {
                // Attribute types 22 to 25 are kept out of this list; every other type that
                // GetBaseString turns into text adds a line.
                if (goodsdata.addInfo[i].type == 22 || goodsdata.addInfo[i].type == 23
                    || goodsdata.addInfo[i].type == 24 || goodsdata.addInfo[i].type == 25)
                    continue;
                string nstr = UnitySingleton<GoodsManager>.Instance.GetBaseString(goodsdata.addInfo[i]);
                if (!nstr.Equals(string.Empty))
                {
                    if (up > 0)
                    {
                        nstr += UnitySingleton<DataManager>.Instance.GetString(100366, (showgoods.Addons[(EGOODS_ADDON_PRO)goodsdata.addInfo[i].type].value1 - goodsdata.addInfo[i].value1).ToString());
                    }
                    cutnum++;
                    name = name + nstr + "\n";
                }
            }

            // A count still at 1 means only the header would show; cutnum is then set to 0 so the
            // next section starts at the base label's position without reserving space.
            if (cutnum != 1)
            {
                Label_Base.gameObject.SetActive(true);
                Label_Base.text = name;
                Label_Base.color = Color.white;
                bg1.SetActive(true);
            }
            else
            {
                bg1.SetActive(false);
                cutnum = 0;
                Label_Base.gameObject.SetActive(false);
            }
            bg3.SetActive(false);

            Inlay.SetActive(false);

            // cutNum2 counts lines from Label_Add downward; the suit and gem sections add to it
            // and place themselves from it.
            int cutNum2 = 1;

            // The make-preview view (SHOW_MAKE_RIGHT) shows a fixed placeholder instead of the
            // instance's real extra attributes.
            if (CurType != ShowType.SHOW_MAKE_RIGHT)
            {
                name = string.Empty;
                name = UnitySingleton<DataManager>.Instance.GetString(100052) + "\n";
                string tempstr = string.Empty;
                // Walks every addon on the instance; GetAddonString returns an empty string for
                // addons that have no extra-attribute line, and those do not count.
                foreach (AddonInfo info in showgoods.Addons.Values)
                {
                    string st = UnitySingleton<GoodsManager>.Instance.GetAddonString(info,true);
                    if (!st.Equals(string.Empty))
                    {
                        cutNum2++;
                        name += st;
                        // A nonzero nRandMaxVal adds a line to AddMaxLabel, which sits beside the
                        // extras text.
                        if (info.nRandMaxVal != 0)
                        {
                            tempstr += UnitySingleton<DataManager>.Instance.GetString(100334, info.nRandMaxVal.ToString()) + "\n";
                        }
                    }
                    // An addon of type 6 holds the star count; it shows the star row and sets it
                    // even when that addon has no text line.
                    if (info.type == 6)
                    {
                        StrateGroup.SetActive(true);
                        SetStart(info.value1);
                    }
                }

                if (cutNum2 != 1)
                {

                    bg2.SetActive(true);

                    Vector3 p = bg2.transform.localPosition;
                    // Worked example: base label at y -50, cutnum 4 and a y scale of 20 put bg2 at
                    // -50 - 80 - 10 = -140, Label_Add at -150, AddMaxLabel at -171 and the star
                    // row at -145.
                    p.y = Label_Base.transform.localPosition.y - cutnum * Label_Base.transform.localScale.y - 10;

                    bg2.transform.localPosition = p;

                    Vector3 L = Label_Add.transform.localPosition;
                    L.y = p.y - 10;
                    Label_Add.gameObject.SetActive(true);
                    Label_Add.transform.localPosition = L;
                    // AddMaxLabel sits 100 units to the right and 21 units below the top of the
                    // extras text.
                    AddMaxLabel.transform.localPosition = new Vector3(100f, L.y - 21, -20f);
                    AddMaxLabel.gameObject.SetActive(true);
                    Label_Add.text = name;
                    AddMaxLabel.text = tempstr;

                    Vector3 pStrat = StrateGroup.transform.localPosition;
                    pStrat.y = p.y - 5;
                    StrateGroup.transform.localPosition = pStrat;
                }
                else
                {
                    bg2.SetActive(false);

                    Label_Add.gameObject.SetActive(false);
                    AddMaxLabel.gameObject.SetActive(false);
                    AddMaxLabel.text = string.Empty;
                    StrateGroup.SetActive(false);
                    // With no extras, the next sections measure from the base section instead:
                    // cutNum2 takes the base line count, and Label_Add is moved onto the base
                    // label's world position to act as the anchor.
                    cutNum2 = cutnum;
                    Label_Add.transform.position = Label_Base.transform.position;
                }

            }
            else
            {
                // Two fixed lines (header and 151303); cutNum2 = 3 reserves room for them plus
                // one, and the stars are shown empty.
                name = UnitySingleton<DataManager>.Instance.GetString(100052) + "\n"
                    + UnitySingleton<DataManager>.Instance.GetString(151303);
                SetStart(0);
                cutNum2 = 3;
                bg2.SetActive(true);
                Vector3 p = bg2.transform.localPosition;
                p.y = Label_Base.transform.localPosition.y - cutnum * Label_Base.transform.localScale.y - 10;

                bg2.transform.localPosition = p;

                Vector3 L = Label_Add.transform.localPosition;
                L.y = p.y - 10;
                Label_Add.transform.localPosition = L;
                Label_Add.text = name;
                Label_Add.gameObject.SetActive(true);
                AddMaxLabel.text = string.Empty;
                AddMaxLabel.transform.localPosition = new Vector3(100f, L.y - 21, -20f);

                StrateGroup.SetActive(true);
            }

            // BSmelt equal to 1 turns the suit section off entirely; otherwise it is shown and
            // positioned below the extras.
            if (goodsdata.BSmelt == 1)
            {
                bg3.SetActive(false);
                Label_Suit.gameObject.SetActive(false);
            }
            else
            {

                bg3.SetActive(true);
                Label_Suit.gameObject.SetActive(true);
                // Suit index from the instance: 0 shows the generic 100462 text with three
                // reserved lines, a positive value shows suit details, and a negative value hides
                // the section.
                int suitindex = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE);
                if (suitindex == 0)
                {
                    Label_Suit.text = UnitySingleton<DataManager>.Instance.GetString(100462);

                    // Suit section y: Label_Add's y minus cutNum2 lines at Label_Add's y scale,
                    // minus 10; the text sits 10 units below its background.
                    float y = Label_Add.transform.localPosition.y - cutNum2 * Label_Add.transform.localScale.y - 10;
                    bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, y, bg3.transform.localPosition.z);
                    Label_Suit.transform.localPosition = new Vector3(Label_Suit.transform.localPosition.x, y - 10, Label_Suit.transform.localPosition.z);

                    cutNum2 += 3;
                }
                else if (suitindex > 0)
                {
                    float y = Label_Add.transform.localPosition.y - cutNum2 * Label_Add.transform.localScale.y - 10;
                    bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, y, bg3.transform.localPosition.z);
                    Label_Suit.transform.localPosition = new Vector3(Label_Suit.transform.localPosition.x, y - 10, Label_Suit.transform.localPosition.z);

                    cutNum2 += 1;

                    // Suit details need the loaded suit table; the matching SuitItem is looked up
                    // by index, and a missing item hides the section.
                    if (UnitySingleton<DataManager>.Instance.EquipSuitInfo != null && UnitySingleton<DataManager>.Instance.EquipSuitInfo.SuitList.Count > 0)
                    {
                        SuitItem item = UnitySingleton<DataManager>.Instance.EquipSuitInfo.GetSuitItem(suitindex);
                        if (item != null)
                        {
                            string tempstr = string.Empty;
                            cutNum2 += 1;
                            // Counts equipped pieces in the suit's slots whose suit index equals
                            // this item's; the header's "(n/total)" and the bonus colours are
                            // based on it.
                            int featherCount = 0;

                            //先拼装部位信息
                            for (int i = 0; i < item.SuitPos.SuitPosList.Count; i++)
                            {
                                string spr = string.Empty;
                                bool bFeather = false;
                                // Looks at whatever the player has equipped in each slot the suit
                                // lists; empty slots just do not count.
                                Goods constainer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(item.SuitPos.SuitPosList[i].Pos);
                                if (constainer != null)
                                {
                                    if (constainer.GetAddValue(EGOODS_ADDON_PRO.EGAP_SUIT_AVAILABLE) == suitindex)
                                    {
                                        bFeather = true;
                                        featherCount += 1;
                                    }

                                    constainer = null;
                                }


                                // A part is green only when its slot matches and the shown item
                                // itself is equipped; otherwise it is grey, so a backpack item
                                // never shows suit progress.
                                if (bFeather && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BInEquip(showgoods.ID))
                                {
                                    spr = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(item.SuitPos.SuitPosList[i].NameID), "[1eff00]");
                                }
                                else
                                {
                                    spr = Helper.SetColor(UnitySingleton<DataManager>.Instance.GetString(item.SuitPos.SuitPosList[i].NameID), "[9e9e9e]");
                                }

                                // Every second part ends with a line break, so parts are laid out
                                // two per line: with six parts, breaks follow parts 2, 4 and 6.
                                if ((i + 1) >= 2 && (((i + 1) % 2) == 0))
                                {
                                    spr = "   " + spr + "\n";
                                }

                                tempstr += spr;

                            }

                            // Reserves Count/2 lines for the part names, using integer division:
                            // six parts reserve three lines.
                            cutNum2 += (item.SuitPos.SuitPosList.Count / 2);
                            string tempstr2 = string.Empty;

                            //在提示部位属性
                            for (int i = 0; i < item.SuitCountList.SuitCountList.Count; i++)
                            {
                                string spr = string.Empty;
                                spr = UnitySingleton<DataManager>.Instance.GetString(item.SuitCountList.SuitCountList[i].PropertyList[0].DescID, item.SuitCountList.SuitCountList[i].PropertyList[0].Value.ToString());
                                // Long bonus lines wrap, so the number of lines they take is
                                // estimated from their rendered width: text 380 wide with a
                                // lineWidth of 200 gives ceil(1.9) = 2 lines; text that fits takes
                                // one.
                                if ((int)Label_Suit.GetSizeX(spr) > Label_Suit.lineWidth)
                                {
                                    cutNum2 += Mathf.CeilToInt(Label_Suit.GetSizeX(spr) / (Label_Suit.lineWidth * 1.0f));
                                }
                                else
                                {
                                    cutNum2 += 1;
                                }
                                // A bonus is green when its required piece count is at most
                                // featherCount and the shown item is equipped; for example a
                                // 2-piece bonus lights up once two matching pieces are worn.
                                if (item.SuitCountList.SuitCountList[i].Count <= featherCount && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BInEquip(showgoods.ID))
                                {
                                    spr = "[1eff00]" + spr + "[-]" + "\n";
                                }
                                else
                                {
                                    spr = "[9e9e9e]" + spr + "[-]" + "\n";
                                }
                                tempstr2 += spr;

                            }
                            string Lastoptips = string.Empty;
                            // The make-preview view adds a trailing note (99227) and three
                            // reserved lines; the note is used only in the not-equipped header
                            // below.
                            if (CurType == ShowType.SHOW_MAKE_RIGHT)
                            {
                                Lastoptips = "\n" + UnitySingleton<DataManager>.Instance.GetString(99227);
                                cutNum2 += 3;
                            }

                            // When equipped, the header shows progress such as "(3/6)"; otherwise
                            // it shows the suit name, the optional preview note, then the parts
                            // and bonuses.
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BInEquip(showgoods.ID))
                            {
                                name = UnitySingleton<DataManager>.Instance.GetString(item.NameIndex) + "(" + featherCount.ToString() + "/" + item.SuitPos.SuitPosList.Count.ToString() + ")\n" + tempstr + tempstr2;
                            }
                            else
                            {
                                name = UnitySingleton<DataManager>.Instance.GetString(item.NameIndex)  + Lastoptips + "\n" + tempstr + tempstr2;
                            }
                            Label_Suit.text = name;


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


            int number1 = 0;
            int number2 = 0;
            int number3 = 0;
            string lable = string.Empty;
            #region 宝石
            //宝石
            number1 = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE);
            number2 = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
            number3 = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);

                // The three counts come from the instance: number1 is the hole maximum, number2
                // the open holes and number3 the sealed-open holes. A maximum of 0 leaves the gem
                // section hidden, as set earlier.
                if (number1 != 0)
                {
                    Inlay.SetActive(true);
                    InlayLabel.text = string.Empty;
                    // First pass over the icons: open holes are hidden until a stone below fills
                    // them, holes between number2 and number1 show the placeholder sprite, and
                    // slots past number1 are hidden. With number1 4 and number2 2, icons 2 and 3
                    // show the placeholder.
                    for (int i = 0; i < 5; i++)
                    {
                        if (i < number2)
                        {
                            InlayIcon[i].gameObject.SetActive(false);
                        }
                        else if (i >= number2 && i < number1)
                        {
                            InlayIcon[i].gameObject.SetActive(true);
                            InlayIcon[i].spriteName = "Icon_0020";
                        }
                        else
                        {
                            InlayIcon[i].gameObject.SetActive(false);
                        }
                    }

                    int num = 0;
                    int inlaygoodsid = 0;

                    // Each hole is read on its own; a nonzero value is a stone's goods index,
                    // which gives both the icon and the text line, and num counts the filled
                    // holes.
                    inlaygoodsid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
                    if (inlaygoodsid != 0)
                    {
                        InlayIcon[0].gameObject.SetActive(true);
                        InlayIcon[0].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);
                        lable = UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);

                        num += 1;

                    }
                    else if (number1 >= 1)
                    {
                        // An empty first hole shows the red 100228 text if it is open and 100229
                        // if it is not; this first line is assigned rather than appended, so the
                        // text starts without a line break.
                        if (number2 >= 1)
                        {
                            lable = "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                        }
                        else
                        {
                            lable = UnitySingleton<DataManager>.Instance.GetString(100229);
                        }

                    }

                    inlaygoodsid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
                    if (inlaygoodsid != 0)
                    {
                        InlayIcon[1].gameObject.SetActive(true);
                        InlayIcon[1].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);
                        // With open and sealed-open counts equal, the stone's text is shown
                        // normally; when more holes are open than sealed-open and number3 is 1,
                        // hole 2 is greyed and tagged with 160188.
                        if (number2 == number3)
                        {
                            lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                        }
                        else if (number2 > number3)
                        {
                            if (number3 == 1)
                            {
                                lable += "\n" + "[9e9e9e]" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid) + "   " +
                                    "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                            }
                            else
                            {
                                lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                            }
                        }
                        num += 1;
                    }
                    else if (number1 >= 2)
                    {
                        // An empty hole 2 within the maximum: open holes get the red text, greyed
                        // and tagged when number3 is 1 and fewer holes are sealed-open than open;
                        // holes that are not open get 100229.
                        if (number2 >= 2)
                        {
                            if (number2 == number3)
                            {
                                lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                            }
                            else if (number2 > number3)
                            {
                                if (number3 == 1)
                                {
                                    lable += "\n" + "[9e9e9e]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "   " +
                                        "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                                }
                                else
                                {
                                    lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                                }
                            }
                        }
                        else
                        {
                            lable += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
                        }
                    }

                    inlaygoodsid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
                    if (inlaygoodsid != 0)
                    {
                        InlayIcon[2].gameObject.SetActive(true);
                        InlayIcon[2].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);
                        if (number2 == number3)
                        {
                            lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                        }
                        else if (number2 > number3 && number3 >= 1)
                        {
                            // For holes 3 to 5 the grey tag applies when number3 is at least 1 and
                            // number3 + 1 is at most the hole number; with number3 2, holes 3, 4
                            // and 5 are all greyed.
                            if ((number3 + 1) <= 3)
                            {
                                lable += "\n" + "[9e9e9e]" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid) + "   " +
                                    "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                            }
                            else
                            {
                                lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                            }
                        }
                        num += 1;

                    }
                    else if (number1 >= 3)
                    {
                        // Same rules as the filled case for an empty hole 3; when number2 is below
                        // number3 and the hole is open, no line is added.
                        if (number2 >= 3)
                        {
                            if (number2 == number3)
                            {
                                lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                            }
                            else if (number2 > number3 && number3 >= 1)
                            {
                                if ((number3 + 1) <= 3)
                                {
                                    lable += "\n" + "[9e9e9e]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "   " +
                                        "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                                }
                                else
                                {
                                    lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                                }
                            }
                        }
                        else
                        {
                            lable += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
                        }
                    }

                    inlaygoodsid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
                    if (inlaygoodsid != 0)
                    {
                        InlayIcon[3].gameObject.SetActive(true);
                        InlayIcon[3].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);
                        if (number2 == number3)
                        {
                            lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                        }
                        else if (number2 > number3 && number3 >= 1)
                        {
                            if ((number3 + 1) <= 4)
                            {
                                lable += "\n" + "[9e9e9e]" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid) + "   " +
                                    "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                            }
                            else
                            {
                                lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                            }
                        }
                        num += 1;
                    }
                    else if (number1 >= 4)
                    {
                        if (number2 >= 4)
                        {
                            if (number2 == number3)
                            {
                                lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                            }
                            else if (number2 > number3 && number3 >= 1)
                            {
                                if ((number3 + 1) <= 4)
                                {
                                    lable += "\n" + "[9e9e9e]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "   " +
                                        "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                                }
                                else
                                {
                                    lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                                }
                            }
                        }
                        else
                        {
                            lable += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
                        }

                    }

                    inlaygoodsid = showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
                    if (inlaygoodsid != 0)
                    {
                        InlayIcon[4].gameObject.SetActive(true);
                        InlayIcon[4].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);
                        if (number2 == number3)
                        {
                            lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                        }
                        else if (number2 > number3 && number3 >= 1)
                        {
                            if ((number3 + 1) <= 5)
                            {
                                lable += "\n" + "[9e9e9e]" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid) + "   " +
                                    "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                            }
                            else
                            {
                                lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                            }

                        }
                        num += 1;
                    }
                    else if (number1 >= 5)
                    {
                        if (number2 >= 5)
                        {
                            if (number2 == number3)
                            {
                                lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                            }
                            else if (number2 > number3 && number3 >= 1)
                            {
                                if ((number3 + 1) <= 5)
                                {
                                    lable += "\n" + "[9e9e9e]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "   " +
                                        "(" + UnitySingleton<DataManager>.Instance.GetString(160188) + ")" + "[-]";
                                }
                                else
                                {
                                    lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                                }
                            }

                        }
                        else
                        {
                            lable += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
                        }
                    }

                    // Fill ratio for the count label: two stones in four holes gives "2/4".
                    string numS = num.ToString() + "/" + number1.ToString();

                    InlayNumLabel.text = UnitySingleton<DataManager>.Instance.GetString(100053) + " " + UnitySingleton<DataManager>.Instance.GetString(100230, numS);

                    InlayLabel.text = lable;

                    // The gem block starts below all reserved lines: Label_Add's y minus cutNum2
                    // lines minus 10, with bg4 10 units lower and the Inlay group 20 units lower.
                    float InlayY = Label_Add.transform.localPosition.y - cutNum2 * Label_Add.transform.localScale.y - 10;
                    bg4.SetActive(true);

                    // bg4 takes its x and z from bg3 so that both backgrounds line up in one
                    // column.
                    bg4.transform.localPosition = new Vector3(bg3.transform.localPosition.x, InlayY - 10, bg3.transform.localPosition.z);
                    Inlay.transform.localPosition = new Vector3(Inlay.transform.localPosition.x, InlayY - 20, Inlay.transform.localPosition.z);
                    Vector3 IconPos = InlayIcon[0].transform.localPosition;

                    // Icons are stacked 22 units apart starting from icon 0, so icon 4 ends up 88
                    // units below icon 0, one row per text line.
                    for (int i = 1; i < 5; i++)
                    {
                        IconPos.y -= 22;
                        InlayIcon[i].transform.localPosition = IconPos;
                    }

                }

            #endregion
        }

        // Expiry source, in order: the real-time timeout, then the game-time timeout, then the
        // fashion timeout; the first positive value wins.
        long time = showgoods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_ACTUAL_TIMEOUT_VALUE_ADD);

        if (time <= 0)
        {
            time = showgoods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_GAME_TIMEOUT_VALUE_ADD);
        }

        if (time <= 0)
        {
            time = showgoods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_FASHION_ACTUAL_TIMEOUT_VALUE_ADD);

        }
        LastTimeLabel.gameObject.SetActive(true);
        // Remaining time is the stored end value minus WorldTime divided by 1000, and the branches
        // below read the result as seconds.
        if (time > 0)
        {
            time -= (long)(UnitySingleton<GameApp>.Instance.WorldTime/1000);
            // 900 days or more shows the 100463 text instead of a count.
            if (time/3600/24 >= 900)
            {
                LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100463);
            }
            else if (time / 3600 > 24)
            {
                // Over 24 whole hours (integer division) shows days rounded up: 90000 seconds is
                // 25 hours, and ceil(25/24) gives 2 days.
                LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100300, Mathf.CeilToInt((1.0f * time / 3600) / 24).ToString());
            }
            else if (time > 0)
            {
                // Up to 24 whole hours shows hours rounded up: 86400 seconds fails the day check
                // because 86400/3600 is 24, and ceil(24.0) gives 24 hours; 7200 seconds gives 2.
                LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(100301, Mathf.CeilToInt(1.0f * time / 3600).ToString());
            }
            else if(goodsdata.EquipType == 13)
            {
                // An expired or untimed item in slot 13 shows the fixed text pair instead of a
                // count; any other such item hides the label.
                LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(110062) + UnitySingleton<DataManager>.Instance.GetString(110340);
            }
            else
            {
                LastTimeLabel.gameObject.SetActive(false);
            }

        }
        else if (goodsdata.EquipType == 13)
        {
            LastTimeLabel.text = UnitySingleton<DataManager>.Instance.GetString(110062) + UnitySingleton<DataManager>.Instance.GetString(110340);//通过活动获得
        }
        else
        {
            LastTimeLabel.gameObject.SetActive(false);
        }

        // A positive price shows the sale row; otherwise it is hidden. InitBgSize also uses the
        // price to pick the bottom gap.
        if (goodsdata.Price > 0)
        {
            name = UnitySingleton<DataManager>.Instance.GetString(100057);
            Label_Sale.text = goodsdata.Price.ToString();

            SaleObj.SetActive(true);
            Label_Sale.gameObject.SetActive(true);
            
        }
        else
        {
            SaleObj.SetActive(false);
            Label_Sale.gameObject.SetActive(false);
        }

        // Quality 0 or 1 shows no level icon; higher qualities get the icon named by
        // GetLevelIconName.
        if (goodsdata.Quality <= 1)
        {
            LevelIcon.gameObject.SetActive(false);
        }
        else
        {
            LevelIcon.gameObject.SetActive(true);
            LevelIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
        }
        if (goodsdata.UseType == 6/*宝石*/|| goodsdata.UseType == 5
            || goodsdata.UseType == 9 || goodsdata.UseType == 8/*披风*/)
        {
            // The sprite name is "Icon_00" followed by 34 + GoodLevel, so GoodLevel 2 gives
            // "Icon_0036"; MakePixelPerfect then sizes the sprite to its image.
            JingLevel.spriteName = "Icon_00"+(34+goodsdata.GoodLevel).ToString();
            JingLevel.gameObject.SetActive(true);
            JingLevel.MakePixelPerfect();
        }
        else
        {
            JingLevel.gameObject.SetActive(false);
        }


        // InitCompent hid the drop button; it comes back only in these three views and only when
        // the item lacks EGAP_DROPDISABLE.
        if (CurType == ShowType.SHOW_PACKAGE || CurType == ShowType.SHOW_EQUIP || CurType == ShowType.SHOW_STORAGE)
        {
            if (showgoods.GetAddon(EGOODS_ADDON_PRO.EGAP_DROPDISABLE)==null)
            {
                BtnRemove.SetActive(true);
                    
            }
            else
            {
                BtnRemove.SetActive(false);
            }
        }
        // The gem block is anchored beside the suit text when that is visible, otherwise beside
        // AddMaxLabel; with no AddMaxLabel text the anchor is turned off so the positions set
        // above stay.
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
        else if (InlayAnchor != null)
        {
            InlayAnchor.enabled = true;
            InlayAnchor.widgetContainer = Label_Suit.GetComponent<UIWidget>();
            InlayAnchor.relativeOffset.x = 0.3f;
        }
    }

    /// <summary>
    /// Same sections as InitData but for catalog data with no owned instance: addons come from the
    /// template, nothing is marked as equipped, the suit section always shows generic text, sockets
    /// have no sealed-open rules, and the sale row and time label stay hidden. Requires goodsdata
    /// to be non-null.
    /// </summary>
    void InitGoodsData()
    {
        goodsIcon.spriteName = goodsdata.IconName;

        bg3.SetActive(false);
        bg4.SetActive(false);
        Label_Suit.gameObject.SetActive(false);
        if (goodsdata.Type == 2)
        {
           

            BCanMaxk.gameObject.SetActive(true);
            BCanLorder.gameObject.SetActive(true);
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

        string name = string.Empty;
        name = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality);
        Label_Name.text = name + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
        // The upgrade suffix is read from template addons and added without a colour tag.
        int up = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
        if (up != 0)
        {
            Label_Name.text += " +" + up.ToString();
        }

        if (goodsdata.Type == 2)
        {
            int type = (100030 + goodsdata.EquipType);

            if (goodsdata.EquipType == 11)
            { //大盔甲：与衣服同位
                type = 100043;
            }
            else if (goodsdata.EquipType == 13)
            { //时装衣服
                type = 100044;
            }
            name = UnitySingleton<DataManager>.Instance.GetString(type);
            Label_type.text = UnitySingleton<DataManager>.Instance.GetString(100457) + name;
        }
        else
        {
            name = UnitySingleton<DataManager>.Instance.GetString(100041);
            Label_type.text = UnitySingleton<DataManager>.Instance.GetString(100457) + name;
        }

        Label_type.color = Color.white;

        if (goodsdata.LevelLimit != 0)
        {
            string sName = UnitySingleton<DataManager>.Instance.GetString(100046) + "  " + goodsdata.LevelLimit.ToString() + UnitySingleton<DataManager>.Instance.GetString(100048);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel < goodsdata.LevelLimit)
            {
                sName = "[ff0000]" + sName + "[-]";
            }

            // Only the red case gets a colour tag; otherwise the white label colour applies.
            Label_levelLimit.color = Color.white;
            Label_levelLimit.text = sName;
            Label_levelLimit.gameObject.SetActive(true);
        }
        else
        {
            Label_levelLimit.gameObject.SetActive(false);
        }

        if (goodsdata.SexLimit != 0)
        {
            name = UnitySingleton<DataManager>.Instance.GetString(100047) + "  " + UnitySingleton<DataManager>.Instance.GetString(100048 + goodsdata.SexLimit);
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byGender != goodsdata.SexLimit)
            {
                name = "[ff0000]" + name + "[-]";
            }
        }


            // A template is never the equipped instance, so the marker is always off.
            Label_bEquip.gameObject.SetActive(false);


        if (goodsdata.Type == 2)
        {
            // The attack value is estimated by summing each template addon's contribution and each
            // socketed stone's contribution, then rounding up: 12.3 + 4.5 = 16.8 is shown as 17.
            float value = 0;
            for (int i = 0; i < goodsdata.addInfo.Count; i++)
            {
                value += UnitySingleton<GoodsManager>.Instance.GetAddonAtckValue(goodsdata.addInfo[i]);
            }
            //宝石
            if (goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE) > 0)
            {
                int inlaygoodsid;
                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
                if (inlaygoodsid != 0)
                {
                    value += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(inlaygoodsid);
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
                if (inlaygoodsid != 0)
                {
                    value += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(inlaygoodsid);
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
                if (inlaygoodsid != 0)
                {
                    value += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(inlaygoodsid);
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
                if (inlaygoodsid != 0)
                {
                    value += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(inlaygoodsid);
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
                if (inlaygoodsid != 0)
                {
                    value += UnitySingleton<GoodsManager>.Instance.GetInlayAtackValue(inlaygoodsid);
                }
            }

            if (value != 0)
            {
                Lable_AckValue.text = (Mathf.CeilToInt(value)).ToString() + UnitySingleton<DataManager>.Instance.GetString(100098);
                Lable_AckValue.gameObject.SetActive(true);
            }
            else
            {
                Lable_AckValue.gameObject.SetActive(false);
            }

        }
        // Cleared here because the extras section below never fills AddMaxLabel; an empty
        // AddMaxLabel also turns off the gem anchor at the end.
        AddMaxLabel.gameObject.SetActive(false);
        AddMaxLabel.text = string.Empty;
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


        const byte EQUIPMENT = 2;
        if (goodsdata.Type == EQUIPMENT)
        {
            byte cutnum = 1;
            name = string.Empty;
            name = UnitySingleton<DataManager>.Instance.GetString(100051) + "\n";
            if (goodsdata.additionIndex.ContainsKey(EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD))
            {
                name += UnitySingleton<DataManager>.Instance.GetString(100061) + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MIN_VALUE_ADD].value1.ToString() + " —" + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_PHY_MAX_VALUE_ADD].value1.ToString() + "\n";
                cutnum++;
            }
            if (goodsdata.additionIndex.ContainsKey(EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD))
            {
                name += UnitySingleton<DataManager>.Instance.GetString(100062) + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MIN_VALUE_ADD].value1.ToString() + " —" + goodsdata.additionIndex[EGOODS_ADDON_PRO.EGAP_ATK_ELE_MAX_VALUE_ADD].value1.ToString() + "\n";
                cutnum++;
            }
            for (int i = 0; i < goodsdata.addInfo.Count; i++)
            {
                if (goodsdata.addInfo[i].type == 22 || goodsdata.addInfo[i].type == 23
                    || goodsdata.addInfo[i].type == 24 || goodsdata.addInfo[i].type == 25)
                    continue;
                string nstr = UnitySingleton<GoodsManager>.Instance.GetBaseString(goodsdata.addInfo[i]);
                if (!nstr.Equals(string.Empty))
                {
                    cutnum++;
                    name = name + nstr + "\n";
                }
            }

            if (cutnum != 1)
            {
                Label_Base.gameObject.SetActive(true);
                Label_Base.text = name;
                Label_Base.color = Color.white;
                bg1.SetActive(true);
            }
            else
            {
                // Same as InitData: a header-only base section gives cutnum 0 so the extras start
                // where the base label is.
                cutnum = 0;
                Label_Base.gameObject.SetActive(false);
                bg1.SetActive(false);
            }


            int cutNum2 = 1;

            name = string.Empty;
            name = UnitySingleton<DataManager>.Instance.GetString(100052) + "\n";
            // Template addons stand in for instance addons; type 6 still sets the stars.
            foreach (AddonInfo info in goodsdata.additionIndex.Values)
            {
                string st = UnitySingleton<GoodsManager>.Instance.GetAddonString(info,true);
                if (!st.Equals(string.Empty))
                {
                    cutNum2++;

                    name += st;
                }
                if (info.type == 6)
                {
                    StrateGroup.SetActive(true);
                    SetStart(info.value1);
                }
            }
            if (cutNum2 != 1)
            {
                bg2.SetActive(true);

                Vector3 p = bg2.transform.localPosition;
                p.y = Label_Base.transform.localPosition.y - cutnum * Label_Base.transform.localScale.y - 10;

                bg2.transform.localPosition = p;

                Vector3 L = Label_Add.transform.localPosition;
                L.y = p.y - 10;
                Label_Add.gameObject.SetActive(true);
                Label_Add.transform.localPosition = L;
                Label_Add.text = name;

                Vector3 pStrat = StrateGroup.transform.localPosition;
                pStrat.y = p.y - 5;
                StrateGroup.transform.localPosition = pStrat;
            }
            else
            {
                bg2.SetActive(false);

                Label_Add.gameObject.SetActive(false);

                StrateGroup.SetActive(false);
                // With no extras, cutNum2 takes the base line count and Label_Add moves onto the
                // base label, as in InitData.
                cutNum2 = cutnum;
                Label_Add.transform.position = Label_Base.transform.position;
            }


            // Shows the generic suit text with three reserved lines unless BSmelt is 1.
            if (goodsdata.BSmelt == 1)
            {
                bg3.SetActive(false);
                Label_Suit.gameObject.SetActive(false);
            }
            else
            {
                bg3.SetActive(true);
                Label_Suit.gameObject.SetActive(true);
                Label_Suit.text = UnitySingleton<DataManager>.Instance.GetString(100462);

                float y = Label_Add.transform.localPosition.y - cutNum2 * Label_Add.transform.localScale.y - 10;
                bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, y, bg3.transform.localPosition.z);
                Label_Suit.transform.localPosition = new Vector3(Label_Suit.transform.localPosition.x, y - 10, Label_Suit.transform.localPosition.z);

                cutNum2 += 3;
            }


            Inlay.SetActive(false);

            int number1 = 0;
            int number2 = 0;
            string lable = string.Empty;
            #region 宝石
            // Only the maximum and open counts are read for templates; there is no sealed-open
            // count on this path.
            number1 = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE);
            number2 = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);

            if (number1 != 0)
            {
                Inlay.SetActive(true);
                InlayLabel.text = string.Empty;
                // Same first pass as InitData: open holes hidden, unopened holes within the
                // maximum show the placeholder sprite.
                for (int i = 0; i < 5; i++)
                {
                    if (i < number2)
                    {
                        InlayIcon[i].gameObject.SetActive(false);
                    }
                    else if (i >= number2 && i < number1)
                    {
                        InlayIcon[i].gameObject.SetActive(true);
                        InlayIcon[i].spriteName = "Icon_0020";
                    }
                    else
                    {
                        InlayIcon[i].gameObject.SetActive(false);
                    }
                }

                int num = 0;
                int inlaygoodsid = 0;

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
                if (inlaygoodsid != 0)
                {
                    InlayIcon[0].gameObject.SetActive(true);
                    InlayIcon[0].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);
                    lable = UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);

                    num += 1;
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
                if (inlaygoodsid != 0)
                {
                    InlayIcon[1].gameObject.SetActive(true);
                    InlayIcon[1].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);


                    lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                    num += 1;
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
                if (inlaygoodsid != 0)
                {
                    InlayIcon[2].gameObject.SetActive(true);

                    InlayIcon[2].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);


                    lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                    num += 1;

                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
                if (inlaygoodsid != 0)
                {
                    InlayIcon[3].gameObject.SetActive(true);

                    InlayIcon[3].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);


                    lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                    num += 1;
                }

                inlaygoodsid = goodsdata.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
                if (inlaygoodsid != 0)
                {
                    InlayIcon[4].gameObject.SetActive(true);

                    InlayIcon[4].spriteName = UnitySingleton<GoodsManager>.Instance.GetInlayAddonIcon(inlaygoodsid);


                    lable += "\n" + UnitySingleton<GoodsManager>.Instance.GetInlayAddonString(inlaygoodsid);
                    num += 1;
                }

                string numS = num.ToString() + "/" + number1.ToString();

                InlayNumLabel.text = UnitySingleton<DataManager>.Instance.GetString(100053) + " " + UnitySingleton<DataManager>.Instance.GetString(100230, numS);

                // Lines for empty holes follow the filled ones, starting at index num, so this
                // assumes filled holes are the lowest ones. Example: maximum 3, open 2, one stone:
                // i = 1 adds the red 100228 line, i = 2 adds 100229, and i = 3 and 4 add nothing.
                for (int i = num; i < 5; i++)
                {
                    if (i < number2)
                    {
                        // The red line is assigned rather than appended when nothing came before
                        // it, so the text never starts with a line break.
                        if (!lable.Equals(string.Empty))
                        {
                            lable += "\n" + "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                        }
                        else
                        {
                            lable = "[ff0000]" + UnitySingleton<DataManager>.Instance.GetString(100228) + "[-]";
                        }
                    }
                    else if (i >= number2 && i < number1)
                    {
                        if (!lable.Equals(string.Empty))
                        {
                            lable += "\n" + UnitySingleton<DataManager>.Instance.GetString(100229);
                        }
                        else
                        {
                            lable = UnitySingleton<DataManager>.Instance.GetString(100229);
                        }
                    }
                }

                InlayLabel.text = lable;

                // Same block placement as InitData, except that bg3 serves as the gem background
                // here.
                float InlayY = Label_Add.transform.localPosition.y - cutNum2 * Label_Add.transform.localScale.y - 10;
                bg3.SetActive(true);

                bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, InlayY - 10, bg3.transform.localPosition.z);
                Inlay.transform.localPosition = new Vector3(Inlay.transform.localPosition.x, InlayY - 20, Inlay.transform.localPosition.z);
                Vector3 IconPos = InlayIcon[0].transform.localPosition;

                for (int i = 1; i < 5; i++)
                {
                    IconPos.y -= 22;
                    InlayIcon[i].transform.localPosition = IconPos;
                }

            }
            #endregion

        }

        // Catalog data never shows a sale price.
        SaleObj.SetActive(false);
        Label_Sale.gameObject.SetActive(false);


        if (!Label_Suit.gameObject.activeSelf)
        {
            InlayAnchor.enabled = true;

            if (AddMaxLabel.text == string.Empty)
            {
                InlayAnchor.enabled = false;
            }
            else if(InlayAnchor != null)
            {

                InlayAnchor.widgetContainer = AddMaxLabel.GetComponent<UIWidget>();
                InlayAnchor.relativeOffset.x = -0.1f;
            }
        }
        else if (InlayAnchor != null)
        {
            InlayAnchor.widgetContainer = Label_Suit.GetComponent<UIWidget>();
            InlayAnchor.relativeOffset.x = 0.3f;
        }


        // Same quality rule as InitData: qualities above 1 get a level icon.
        if (goodsdata.Quality > 1)
        {
            LevelIcon.gameObject.SetActive(true);
            LevelIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
        }
        else
        {
            LevelIcon.gameObject.SetActive(false);
        }
        if (goodsdata.UseType == 6/*宝石*/|| goodsdata.UseType == 5
            || goodsdata.UseType == 9 || goodsdata.UseType == 8/*披风*/)
        {
            JingLevel.spriteName = "Icon_00" + (34 + goodsdata.GoodLevel).ToString();
            JingLevel.gameObject.SetActive(true);
            JingLevel.MakePixelPerfect();          
        }
        else
        {
            JingLevel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a stars value as five sliders: 0 hides the row, and any other value shows all five
    /// with the first stratnum full. For example, 3 gives 1, 1, 1, 0, 0. Valid values are 0 to 5;
    /// larger or negative values index outside the array.
    /// </summary>
    void SetStart(int stratnum)
    {
        if (stratnum == 0)
        {
            for (int i = 0; i < 5; i++)
            {
                Strat[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                Strat[i].gameObject.SetActive(true);
            }
        }

        // Full sliders first, then the rest emptied, so every slider is set on each call and
        // nothing is left from the previous item.
        for (int i = 0; i < stratnum; i++)
        {
            Strat[i].sliderValue = 1;
        }

        for (int i = stratnum; i < 5; i++)
        {
            Strat[i].sliderValue = 0;
        }
    }

    /// <summary>
    /// Sizes the window to the content just filled: builds a collider around the table, turns drag
    /// scrolling on only when the content is taller than the clip area, places the bottom bar under
    /// the content, and stretches the frame to fit, up to 600.
    /// </summary>
    void InitBgSize()
    {

        // AddWidgetCollider sizes the box to the table's current widgets, so an old box is
        // destroyed and a new one added to match this item.
        if (tableBox == null)
        {
            tableBox = NGUITools.AddWidgetCollider(table);
        }
        else
        {
            Destroy(tableBox);
            tableBox = NGUITools.AddWidgetCollider(table);
        }

        // The first call records the table's rest position; later calls put the table back there
        // before measuring.
        if (start.Equals(Vector3.zero))
        {
            start = table.transform.localPosition;
        }
        else
        {
            table.transform.localPosition = start;
        }


        // clipRange.w is the visible panel height; drag is off when the content fits, so short
        // tooltips cannot be scrolled.
        if (tableBox.size.y <= infopanel.clipRange.w)
        {
            tableBox.GetComponent<UIDragPanelContents>().enabled = false;
        }
        else
        {
            tableBox.GetComponent<UIDragPanelContents>().enabled = true;
        }

        Vector3 Bottomlocal = Bottom.transform.localPosition;

        // A priced owned item gets 20 units of gap below the content; everything else is drawn 30
        // units up into it.
        if (goodsdata.Price > 0 && showgoods != null)
        {
            Bottomlocal.y = StartObj.transform.localPosition.y - tableBox.size.y - 20;
        }
        else
        {
            Bottomlocal.y = StartObj.transform.localPosition.y - tableBox.size.y + 30;
        }

        Bottom.transform.localPosition = Bottomlocal;


        // A temporary collider measures the bottom bar's height and is destroyed right after it is
        // read.
        BoxCollider col = NGUITools.AddWidgetCollider(Bottom);
        // Frame height: the distance from bg down to StartObj, plus content height, bottom bar
        // height and 40. With bg.y 0, StartObj.y -60, content 300 and bar 50, y = 60 + 300 + 50 +
        // 40 = 450, and the frame y scale becomes 460.
        int y = (int)(bg.transform.localPosition.y - StartObj.transform.localPosition.y + tableBox.size.y + col.size.y) + 40;

        Destroy(col);
        


        Vector3 s = bg.transform.localScale;


        // Tall content is capped at 600, and the bottom bar is pinned at y -165; the content then
        // scrolls inside the panel.
        if (y > 600)
        {
            y = 600;
            Bottomlocal.y = -165;
            Bottom.transform.localPosition = Bottomlocal;
            
        }
        s.y = y + 10;
        bg.transform.localScale = s;
    }

    /// <summary>
    /// Only click events are handled; they are forwarded by the name of the clicked object.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
	        {
                Onclick(name);
		         break;
	        }
        }
    
    }

    /// <summary>
    /// Routes clicks by button object name. Btn_1 and Btn_3 always go to their package handlers,
    /// which switch on UseType; Btn_2 switches on CurType. Paths that open a confirmation and later
    /// need showgoods leave the window open, because Hide would null it.
    /// </summary>
    void Onclick(string name)
    {
        switch (name)
        {
            case "Bin_Close":
                {
                    // Close is ignored until the window's x scale passes 0.95.
                    if (transform.localScale.x > 0.95)
                    {
                        Hide();
                    }
                }
                break;
            case "Btn_1":
                Btn1PackageClick();
                break;
            case "Btn_2":
                switch (CurType)
                {
                    case ShowType.SHOW_PACKAGE:
                        Btn2PackageClick();
                        break;
                    case ShowType.SHOW_EQUIP:
                        Btn2EquipClick();
                        break;
                    case ShowType.SHOW_STRENGHTHEN:
                        // UseType 11 items are taken out through TakeLuckStone; everything else
                        // through TakeOutStrengh.
                        if (goodsdata.UseType == 11)//精炼石
                        {
                            UnitySingleton<UIManager>.Instance.TakeLuckStone();
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.TakeOutStrengh();
                        }                        
                        Hide();
                        break;
                    case ShowType.SHOW_MAKE_LEFT:
                        UnitySingleton<UIManager>.Instance.ClearMakeInfo();
                        Hide();
                        break;
                    case ShowType.SHOW_REFINE:
                        UnitySingleton<UIManager>.Instance.GetUIForgin().uiRefine.Reset();
                        Hide();
                        break;
                    case ShowType.SHOW_MALL:
                        ClickInMall();
                        break;
                    case ShowType.SHOW_SHOP:
                        ClickInShop();
                        break;
                    case ShowType.SHOW_STORAGE:
                        ClickInStroage();
                        break;
                    case ShowType.SHOW_INLAY:
                        CliclInInlay();
                        break;
                    case ShowType.SHOW_COMPOSE:
                        UnitySingleton<UIManager>.Instance.UIInlayPutOut(2);
                        Hide();
                        break;
                    case ShowType.SHOW_TRANSFOTM:
                        UnitySingleton<UIManager>.Instance.UIInlayPutOut(3);
                        Hide();
                        break;
                    case ShowType.SHOW_TEMPLESTORAGE:
                        ClickInTemStroage();
                        break;
                    case ShowType.SHOW_SMELT:
                        //熔炉

                        if (showgoods != null)
                        {
                            UnitySingleton<UIManager>.Instance.ClearSmeltInfo();
                            Hide();
                        }
                        break;
                    case ShowType.SHOW_PETPACKAGE:
                        // Stacks above 1 open the quantity dialog in mode 6 and keep the tooltip
                        // open; a single item is added to the rune list directly.
                        if (showgoods.Amount > 1)
                        {
                            UseGoos.ShowPetAddSoul(showgoods, 6);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.GetUIPet().AddRuneList(showgoods, 1);
                            Hide();
                        }
                        break;
                    case ShowType.SHOW_PET:

                        // Only acts when the item is already in RunsList; a count above 1 opens
                        // the quantity dialog in mode 7, otherwise one is removed.
                        if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.ContainsKey(showgoods))
                        {
                            if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[showgoods] > 1)
                        {
                            UseGoos.ShowPetAddSoul(showgoods, 7);
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.GetUIPet().DeletRunList(showgoods, 1);
                            Hide();
                        }
                        }
                        break;
                }
                break;
            case "Btn_3":
                Btn3PackageClick();
                break;
            case "Btn_Decompose":
                // Decompose is refused with tip 90818 while gems are socketed; otherwise
                // confirmation 100393 opens, and OnMessageBox sends the request.
                if (!showgoods.HaveInlay())
                {
                    string tipname = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 100393, string.Format(UnitySingleton<DataManager>.Instance.GetString(100393), tipname), this);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(90818));
                }
                break;
            case "Btn_Remove":
                if (showgoods != null)
                {
                    // Quality 3 and above asks for confirmation (100365, handled in OnMessageBox);
                    // lower qualities are dropped right away.
                    if (goodsdata.Quality >= 3)
                    {
                        string tipname = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName) + "[-]";
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100365, string.Format(UnitySingleton<DataManager>.Instance.GetString(100365), tipname), this);
                    }
                    else
                    {
                        MSGC2S_MISC_GOODSDROP msg = new MSGC2S_MISC_GOODSDROP();
                        msg.nGoodsID = showgoods.ID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        Hide();
                    }
                }
                break;
                case "Btn_Up":
                // Opens the forge's make view and requests machining info only when functions 9
                // and 2 are both available; the tooltip closes either way.
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(9) && UnitySingleton<DataManager>.Instance.FunctionCanUse(2))
                {
                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIFORGE);
                    UnitySingleton<UIManager>.Instance.GetUIForgin().ShowMake();
                    MSGC2S_QUESTMACHININGINFO msg = new MSGC2S_QUESTMACHININGINFO();
                    msg.goodid = showgoods.ID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                Hide();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Btn2 in the inlay view: a gem asks to confirm extraction with its RemoveCost (answered as
    /// 100224 in OnMessageBox), and equipment is taken out of the inlay panel. Any other UseType
    /// does nothing and the window stays open.
    /// </summary>
    void CliclInInlay()
    {

        if (goodsdata.UseType == 6)
        {
            string str = UnitySingleton<DataManager>.Instance.GetString(100224, goodsdata.RemoveCost.ToString());
            UnitySingleton<UIManager>.Instance.CreateTip(false, 100224, str, this);
        }
        else if (goodsdata.UseType == 1)
        {
            UnitySingleton<UIManager>.Instance.UIInlayPutOut(1);
            Hide();
        }
    }

    /// <summary>
    /// Stacks open the quantity dialog in mode 5; a single item is withdrawn from the depot at once
    /// with auto-find set and a count of 1.
    /// </summary>
    void ClickInStroage()
    {
        if (showgoods.Amount > 1)
        {
            UseGoos.ShowStorage(showgoods, 5);
        }
        else
        {
            MSGC2S_DEPOT_OUT msg = new MSGC2S_DEPOT_OUT();
            msg.nGoodID = showgoods.ID;
            msg.ucAutoFind = 1;
            msg.bNum = 1;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            Hide();
        }
    }

    /// <summary>
    /// Claims the whole entry with a single message; the ID is cast to int for this message type.
    /// </summary>
    void ClickInTemStroage()
    {
        MSGC2S_LOTTERYPACK_GETSINGLE msg = new MSGC2S_LOTTERYPACK_GETSINGLE();
        msg.nGoodID = (int)showgoods.ID;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        Hide();
    }

    /// <summary>
    /// Buys the item selected in the mall. Equipment first goes through a confirmation created with
    /// id 1, which falls into OnMessageBox's catch-all mall-purchase branch; other items are bought
    /// directly. With no selection the window just closes.
    /// </summary>
    void ClickInMall()
    {
        MallGoods goods = UnitySingleton<UIManager>.Instance.GetChoseGoods();
        if (goods == null)
        {
            Hide();
            return;
        }


        if (goodsdata.Type == 2)
        {
             string mes = string.Empty;
             // Price type 1 uses format 100204 and type 0 uses 100205; any other type leaves the
             // message empty.
             if (goods.pricetype == 1)
             {
                 mes = UnitySingleton<DataManager>.Instance.GetString(100204, goods.newprice.ToString());


             }
             else if (goods.pricetype == 0)
             {
                 mes = UnitySingleton<DataManager>.Instance.GetString(100205, goods.newprice.ToString());
             }


             UnitySingleton<UIManager>.Instance.CreateTip(false, 1, mes, this);
        }
        else
        {
             UnitySingleton<UIManager>.Instance.BuyInMall(goods);
        }
    }

    /// <summary>
    /// Handles answers to dialogs this window created; index is the id passed to CreateTip. Known
    /// ids send their matching request, and any other id is treated as a mall purchase. Every
    /// answer, Cancel included, ends with Hide.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    // 100223 socketing: the target equipment comes from the inlay panel's
                    // selection and the stone is showgoods, which is why Btn2PackageClick returns
                    // without hiding before this point.
                    if (index == 100223)
                    {
                        MSGC2S_INLAYSTONE msg = new MSGC2S_INLAYSTONE();
                        msg.nEquipID = UnitySingleton<UIManager>.Instance.GetInlayGoodsID();
                        msg.nStoneID = showgoods.ID;

                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        Hide();
                    }
                    else if (index == 100224)
                    {
                        MSGC2S_EXTIRSTONE msg = new MSGC2S_EXTIRSTONE();
                        msg.nEquipID = UnitySingleton<UIManager>.Instance.GetInlayGoodsID();
                        // Extraction uses the hole index the inlay panel has selected, narrowed to
                        // a byte for the message.
                        msg.nHolePos = (byte)UnitySingleton<UIManager>.Instance.GetInlayChoseIndex();
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        Hide();
                    }
                    else if (index == 100365)
                    {
                        MSGC2S_MISC_GOODSDROP msg = new MSGC2S_MISC_GOODSDROP();
                        msg.nGoodsID = showgoods.ID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        Hide();
                    }
                    else if (index == 100393)
                    {
                        MSGC2S_REDUCE_BEGIN msg = new MSGC2S_REDUCE_BEGIN();
                        msg.nGoodID = (int)showgoods.ID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        Hide();
                    }
                    else if (index == 99074)
                    {
                        // Uses the shop context fields, which Hide leaves in place, so the
                        // purchase still works after ClickInShop has hidden the window.
                        MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();
                        msg.posindex = Shop_Goods.posindex;
                        msg.dwIdx = Shop_Goods.index;
                        msg.nNpcID = ShopType;
                        msg.unAmount = 1;

                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        
                    }
                    else if (index == 100428)
                    {
                        MSGC2S_MISC_FASHION_REBUY msg = new MSGC2S_MISC_FASHION_REBUY();
                        msg.nGoodID = (int)showgoods.ID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else
                    {
                        // Catch-all for mall confirmations; the selection is read again from
                        // UIManager, and if it is gone the window closes without sending anything.
                        MallGoods goods = UnitySingleton<UIManager>.Instance.GetChoseGoods();
                        if (goods == null)
                        {
                            Hide();
                            return;
                        }
                        MSGC2S_INCREMENTSHOPBUY msg = new MSGC2S_INCREMENTSHOPBUY();
                        msg.nType = goods.type;
                        msg.posindex = goods.posindex;
                        msg.unAmount = 1;
                        msg.dwIndex = goods.index;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                }
                break;
            case EBtnType.Cancel:
                break;
        }
        // Runs after every branch, so the early Hide above is followed by this one; Hide's
        // showWindow guard makes the second call harmless.
        Hide();
    }

    /// <summary>
    /// Buys from a shop. Equipment priced with type 10 asks for confirmation (99074); other
    /// equipment sends the buy message at once; non-equipment goes through BuyInShop. Each path
    /// needs ShopNum above 0 or equal to -1, and otherwise shows tip 160221.
    /// </summary>
    void ClickInShop()
    {
        if (Shop_Goods != null)
        {
            if (goodsdata.Type == 2)
            {
                // The confirmation text is price, space, coloured item name; OnMessageBox later
                // builds the same SHOPBUY message for one unit.
                if (Shop_Goods.pricetype == 10)//纽币
                {
                    if (ShopNum > 0 || ShopNum == -1)
                    {
                        string str = string.Empty;
                        str = UnitySingleton<DataManager>.Instance.GetString(99074, Shop_Goods.dwPrice.ToString() + " " + UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName));
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 99074, str, this);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(160221));
                    }
                }
                else
                {
                    if (ShopNum > 0 || ShopNum == -1)
                    {
                        MSGC2S_SHOPBUY msg = new MSGC2S_SHOPBUY();
                        msg.posindex = Shop_Goods.posindex;
                        msg.dwIdx = Shop_Goods.index;
                        msg.nNpcID = ShopType;
                        msg.unAmount = 1;

                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(160221));
                    }
                }
            }
            else
            {
                if (ShopNum > 0 || ShopNum == -1)
                {
                    UnitySingleton<UIManager>.Instance.BuyInShop(Shop_Goods, ShopType);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(160221));
                }
            }
        }
        // Hides in every case, even while the 99074 dialog is open; that dialog depends only on
        // shop fields that Hide keeps.
        Hide();
    }

    /// <summary>
    /// Btn1 action chosen by UseType, whatever the view; UseTypes with no action leave the window
    /// open.
    /// </summary>
    void Btn1PackageClick()
    {
        switch (goodsdata.UseType)
        {
            case 0:
                break;
            case 1:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(19))
                {
                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIINLAY);
                    // Equipment is put into the inlay panel only if it has at least one hole; with
                    // function 19 off, nothing opens but the tooltip still closes.
                    if (showgoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE)>0)
                    {
                        UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 1);
                    }
                }
                Hide();
                break;
            case 2:
                UseGoos.ShowUse(showgoods);
                break;
            case 3:
                // While the cooldown from CheckCD is running, the click does nothing.
                if (!bCD)
                {
                    UseGoos.ShowUse(showgoods);
                }
                break;
            case 4:
            case 5:
                break;
            case 6:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(19))
                {
                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIINLAY);
                }
                Hide();
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                // UseType 10 equips from the backpack once the level limit is met, and unequips in
                // the equip view using the slot stored in DataManager.equipPos.
                if (CurType == ShowType.SHOW_PACKAGE)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= goodsdata.LevelLimit)
                    {
                        MSGC2S_EQUIP msg = new MSGC2S_EQUIP();
                        msg.nGoodID = (int)showgoods.ID;
                        msg.nBackPackPosIndex = showgoods.PackegPos;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100099));
                    }
                }
                else if (CurType == ShowType.SHOW_EQUIP)
                {
                    MSGC2S_UNEQUIP msg = new MSGC2S_UNEQUIP();
                    msg.nGoodID = showgoods.ID;
                    msg.nPos = (uint)UnitySingleton<DataManager>.Instance.equipPos;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                Hide();
                break;
        }

    }

    /// <summary>
    /// Unequips the shown item from the slot stored in DataManager.equipPos, then closes.
    /// </summary>
    void Btn2EquipClick()
    {
        MSGC2S_UNEQUIP msg = new MSGC2S_UNEQUIP();
        msg.nGoodID = showgoods.ID;
        msg.nPos = (uint)UnitySingleton<DataManager>.Instance.equipPos;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        Hide();

    }

    /// <summary>
    /// Btn2 action for items opened from the backpack, chosen by the open left menu. Paths that
    /// open a follow-up dialog needing showgoods return before the final Hide; all others close the
    /// window.
    /// </summary>
    void Btn2PackageClick()
    {
        switch (UnitySingleton<UIManager>.Instance.GetLeftType())
        {
            case MenuLeftType.UINULL:
                break;
            case MenuLeftType.UICHARACTER:
                switch (goodsdata.UseType)
                {
                    case 0:
                        break;
                    case 1:
                    case 8:/*披风*/
                        // Equipping checks level first, then gender; a SexLimit of 0 allows either
                        // gender.
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel >= goodsdata.LevelLimit)
                        {
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byGender == (byte)goodsdata.SexLimit || goodsdata.SexLimit == 0)
                            {
                                MSGC2S_EQUIP msg = new MSGC2S_EQUIP();
                                msg.nGoodID = (int)showgoods.ID;
                                msg.nBackPackPosIndex = showgoods.PackegPos;
                                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100100));
                            }
                        }
                        else
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100099));
                        }
                        break;
                    case 2:
                    case 12:/*技能书*/
                       UseGoos.ShowUse(showgoods);
                        // Returns instead of breaking so the use dialog keeps showgoods, which the
                        // final Hide would clear.
                        return;
                    case 4:
                        break;
                    case 5://作坊卷
                        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(9))
                        {
                            // For UseType 5, at least one of MakeIndex and MakeIndex2 must be set;
                            // the item in the matching slot must be one of those templates for the
                            // forge request to go out.
                            if (goodsdata.MakeIndex != 0 || goodsdata.MakeIndex2 != 0)
                            {
                                Goods equip = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(goodsdata.EquipType);
                                if (equip != null)
                                {
                                    // Compares the equipped item's template index with both
                                    // allowed indexes; on a match the forge opens and asks for
                                    // machining info about the equipped item, not the one clicked.
                                    if (UnitySingleton<GoodsManager>.Instance.GetGoods(equip.OrgName).GoodIndex == goodsdata.MakeIndex
                                        || UnitySingleton<GoodsManager>.Instance.GetGoods(equip.OrgName).GoodIndex == goodsdata.MakeIndex2)
                                    {
                                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIFORGE);
                                        UnitySingleton<UIManager>.Instance.GetUIForgin().ShowMake();
                                        MSGC2S_QUESTMACHININGINFO msg = new MSGC2S_QUESTMACHININGINFO();
                                        msg.goodid = equip.ID;
                                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                                    }
                                    else
                                    {
                                        GoodsData gb = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsdata.MakeIndex);
                                        string str = string.Empty;
                                        if (gb != null)
                                        {
                                            // Builds the name or names of the required items: one
                                            // coloured name, or two joined by string 100290's
                                            // neighbour 155027; the result goes into tip 90511 and
                                            // the forge opens anyway.
                                            if (goodsdata.MakeIndex2 == 0)
                                            {
                                                str = UnitySingleton<DataManager>.Instance.GetNameColor(gb.Quality) + UnitySingleton<DataManager>.Instance.GetString(gb.TextName) + "[-]";
                                            }
                                            else
                                            {
                                                GoodsData gb2 = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsdata.MakeIndex2);
                                                if (gb2 != null)
                                                {
                                                    str = UnitySingleton<DataManager>.Instance.GetNameColor(gb.Quality) + UnitySingleton<DataManager>.Instance.GetString(gb.TextName) + "[-]" + UnitySingleton<DataManager>.Instance.GetString(155027) + UnitySingleton<DataManager>.Instance.GetNameColor(gb2.Quality) + UnitySingleton<DataManager>.Instance.GetString(gb2.TextName) + "[-]";
                                                }
                                                gb2 = null;
                                            }
                                            str = UnitySingleton<DataManager>.Instance.GetString(90511, str);

                                            UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, str);
                                            UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIFORGE);
                                            UnitySingleton<UIManager>.Instance.GetUIForgin().ShowMake();
                                        }
                                        gb = null;
                                    }
                                    equip = null;
                                }
                                else
                                {
                                    // With nothing equipped in that slot, tip 99220 is shown with
                                    // the required template's TextName number as text.
                                    GoodsData gb = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsdata.MakeIndex);
                                    if (gb != null)
                                    {
                                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(99220, gb.TextName.ToString()));
                                    }
                                }
                            }
                        }

                        break;
                    case 3://宝石合成
                    case 6://宝石吸出
                    case 9://抽取
                        if (UnitySingleton<DataManager>.Instance.FunctionCanUse(20))//打孔
                        {
                            // Composing needs at least four items with the same OrgName; fewer
                            // shows tip 100232.
                            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(showgoods.OrgName) >= 4)
                            {
                                UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UICOMPOSE);
                                UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 2);
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100232));
                            }
                        }
                        break;
                    case 7://技能卷
                        break;
                }
                break;
            case MenuLeftType.UICOMPOSE:
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(showgoods.OrgName) >= 4)
                {
                    UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 2);
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100232));
                }
                break;
            case MenuLeftType.UITRANSFORM:
                UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 3);
                break;
            case MenuLeftType.UIMAKE:
                {
                    MSGC2S_QUESTMACHININGINFO msg = new MSGC2S_QUESTMACHININGINFO();
                    msg.goodid = showgoods.ID;
                    msg.opttype = 0;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case MenuLeftType.UILORDER:
                {
                    MSGC2S_QUESTMACHININGINFO msg = new MSGC2S_QUESTMACHININGINFO();
                    msg.goodid = showgoods.ID;
                    msg.opttype = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case MenuLeftType.UIREFINE:
                {
                    MSGC2S_QUESTRECASTINFO msg = new MSGC2S_QUESTRECASTINFO();
                    msg.goodid = showgoods.ID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case MenuLeftType.UISTRENGHTHEN:
                // Equipment asks the server for upgrade info; a UseType 11 item is then added to
                // the strengthen panel, but only once GetStrengthId reports an item is already
                // there, otherwise tip 100221.
                if (goodsdata.Type == 2)
                {
                    MSGC2S_QUESTUPGRADEINFO msg = new MSGC2S_QUESTUPGRADEINFO();
                    msg.goodid = showgoods.ID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                if (goodsdata.UseType == 11)//精炼石
                {
                    if (UnitySingleton<UIManager>.Instance.GetStrengthId() != 0)
                    {
                        UnitySingleton<UIManager>.Instance.PutInGoods(showgoods);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100221));
                    }
                }
                break;
            case MenuLeftType.UISTORAGE:
                // Stacks open the quantity dialog in mode 4 and return; a single item is deposited
                // at once.
                if (showgoods.Amount > 1)
                {
                    UseGoos.ShowStorage(showgoods, 4);
                    return;
                }
                else
                {
                    MSGC2S_DEPOT_IN msg = new MSGC2S_DEPOT_IN();
                    msg.nGoodID = showgoods.ID;
                    msg.ucAutoFind = 1;
                    msg.nNum = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case MenuLeftType.UIINALY:
                if (goodsdata.UseType == 6)
                {
                    // Socketing needs a target equipment chosen in the inlay panel; CanInlay's
                    // code decides between the cost confirmation (0) and the tips for codes 1 to
                    // 3. Each comparison calls CanInlay again and re-reads the equipment.
                    if (UnitySingleton<UIManager>.Instance.GetInlayGoodsID() != 0)
                    {
                        GoodsData weargoods = UnitySingleton<GoodsManager>.Instance.GetGoods(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoodsOrgName((int)UnitySingleton<UIManager>.Instance.GetInlayGoodsID()));

                        GoodsData stonegoods = UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName);

                        // Returns without hiding so OnMessageBox can still read showgoods for the
                        // 100223 message.
                        if (CanInlay() == 0)
                        {
                            string str = UnitySingleton<DataManager>.Instance.GetString(100223, goodsdata.InlayCost.ToString());
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 100223, str, this);
                            return;
                        }
                        else if (CanInlay() == 1)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(121114));
                        }
                        else if (CanInlay() == 2)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(121133));
                        }
                        else if (CanInlay() == 3)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(160193));
                        }
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100221));
                    }
                }
                else if (goodsdata.UseType == 1)
                {
                    UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 1);
                }
                break;
            case MenuLeftType.UISMELT:
                //熔炉

                if (showgoods != null)
                {
                    UnitySingleton<UIManager>.Instance.SetSmeltGoods(showgoods);
                }
                break;
        }
        // Reached by every path that did not return earlier.
        Hide();
    }

    /// <summary>
    /// Btn3 action chosen by UseType; only the fashion confirmation path returns early and keeps
    /// the window open.
    /// </summary>
    void Btn3PackageClick()
    {
        switch (goodsdata.UseType)
        {
            case 0:
                break;
            case 1:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(2))//附加属性
                {
                    MSGC2S_QUESTUPGRADEINFO msg = new MSGC2S_QUESTUPGRADEINFO();
                    msg.goodid = showgoods.ID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case 2:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(20))//打孔
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(showgoods.OrgName) >= 4)
                    {
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UICOMPOSE);
                        UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 2);
                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(100232));
                    }
                }
                break;
            case 3:
                // Hotkey slot 18 is set only if it does not already hold this template's index,
                // and only if the player meets the level limit; otherwise tip 100121.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[18] !=
                    UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName).GoodIndex)
                {
                    if (goodsdata.LevelLimit > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
                    {
                        string tip = UnitySingleton<DataManager>.Instance.GetString(100121);
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, tip);
                    }
                    else
                    {
                        MSGC2S_SETHOTKEY msg = new MSGC2S_SETHOTKEY();
                        msg.ucIndex = 18;
                        msg.unKeyVal = (uint)UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName).GoodIndex;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                }
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse(21))//宝石提炼
                {
                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UITRANSFORM);
                    UnitySingleton<UIManager>.Instance.UIInlayPutIn(showgoods, 3);
                }
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                //时装
                FashionGoodInfo info = UnitySingleton<DataManager>.Instance.GetFashionInfo(goodsdata.GoodIndex);
                if (info != null)
                {
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem < info.Price)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(120105));
                    }
                    else
                    {
                        // The shown price is the fashion price times GetMyVipRabate, cut to an
                        // int: 199 times 0.9 is 179.1, shown as 179. The gem check above uses the
                        // undiscounted price.
                        float mutil = info.Price * UnitySingleton<DataManager>.Instance.GetMyVipRabate();
                        
                        string sg = UnitySingleton<DataManager>.Instance.GetNameColor(goodsdata.Quality) + UnitySingleton<DataManager>.Instance.GetString(goodsdata.TextName)
                            + "[-]" + " " + info.RenewDay.ToString() + " " + ((int)mutil).ToString();
                        string Tip = UnitySingleton<DataManager>.Instance.GetString(100428, sg);

                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100428, Tip, this);
                        // Returns so showgoods survives until OnMessageBox sends the 100428 rebuy
                        // for it.
                        return;
                    }
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(UIManager.Tip.MessageTip, UnitySingleton<DataManager>.Instance.GetString(99123));
                }
                break;
        }
        Hide();
    }
   
    //使用list info() 显示TIPS
    public void ShowGoodsTips(Goods goods, ShowType type)
    {
        // Opens the tooltip for an owned item. In the compare and other-player views, the main
        // panel switches to the player's equipped item in the same slot and the comparison panel
        // shows the item passed in. In the character backpack view the main panel keeps the
        // backpack item and the comparison shows the equipped one.
        bComper = false;
        InitCompent();
        showgoods = goods;
        // goodsdata is looked up from the instance's OrgName; the compare branch below may swap
        // both fields for the equipped item.
        goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName);
        base.Show();
        if (type == ShowType.SHOW_COMPER || type == ShowType.SHOW_OTHER)
        {
            if (goodsdata.Type == 2)
            {
                Goods equip = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(goodsdata.EquipType);

                if (equip != null)
                {
                    // Swap: from here on showgoods and goodsdata describe the equipped item, while
                    // Comper gets the original argument.
                    showgoods = equip;
                    goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(showgoods.OrgName);
                    Comper.ShowComper(goods);
                    equip = null;
                    bComper = true;
                }
                else
                {
                    Comper.gameObject.SetActive(false);
                }
            }
        }
        else if (type == ShowType.SHOW_PACKAGE)
        {
            // Compares only equipment, and only while the character menu is the open left panel.
            if (goodsdata.Type == 2
                && (UnitySingleton<UIManager>.Instance.GetLeftType() == MenuLeftType.UICHARACTER))//看是穿戴界面
            {
                Goods equip = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(goodsdata.EquipType);

                if (equip != null)
                {
                    Comper.ShowComper(equip);
                    equip = null;
                    bComper = true;
                }
                else
                {
                    Comper.gameObject.SetActive(false);
                }
            }
        }

        // Stops before Show when no template was found, so InitKey and InitData never run on null
        // data.
        if (goodsdata == null)
        {
            return;
        }

        CurType = type;

        Show();
    }

    //使用data info() 显示TIPS
    public void ShowGoodsTips(GoodsData goods, ShowType type)
    {
        // Opens the tooltip for template data only: showgoods is cleared so Show takes the
        // InitGoodsData path. In mall and shop views equipment is compared with whatever the
        // player wears in that slot. A null template logs an error and shows nothing.
        showgoods = null;
        bComper = false;
        InitCompent();
        goodsdata = goods;
        if (goodsdata == null)
        {
            Debug.LogError("Not Found This Good in type" + type);
            return;
        }
        if (type == ShowType.SHOW_MALL || type == ShowType.SHOW_SHOP)
        {
            if (goodsdata.Type == 2)
            {
                Goods equip = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(goodsdata.EquipType);

                if (equip != null)
                {
                    Comper.ShowComper(equip);
                    equip = null;
                    bComper = true;
                }
                else
                {
                    Comper.gameObject.SetActive(false);
                }
            }
        }

        // Activates the object directly before Show, since this path does not call base.Show
        // first.
        gameObject.SetActive(true);
        CurType = type;
        Show();
    }

    //商城
    public void ShowGoodsTips(ShopGoods shopgoods, ShowType type,int shoptype,bool bshow,int num)
    {
        // Stores the shop context that ClickInShop and the 99074 answer use, then shows the
        // template found by the shop entry's index; if no template is found, the fields are still
        // updated but nothing is shown.
        Shop_Goods = shopgoods;
        ShopType = shoptype;
        ShopNum = num;
        GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods((int)Shop_Goods.index);
        if (data != null)
        {
            ShowGoodsTips(data, type);
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIGoodsTips;
    }

    /// <summary>
    /// 0成功  1打孔不足  2物品已存在  3物品宝石编号与孔位不匹配
    /// </summary>
    /// <returns></returns>
    int CanInlay()
    {
        // Checks the gem against the equipment chosen in the inlay panel by walking holes 1 to 5.
        // A stone of the same StoneType returns 2 at once, and each filled hole adds to index.
        // With no chosen equipment, or equipment not found, it returns 0.
        int result = 0;
        if (UnitySingleton<UIManager>.Instance.GetInlayGoodsID() != 0)
        {
            Goods weargoods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPlayerGoods((int)UnitySingleton<UIManager>.Instance.GetInlayGoodsID());
            GoodsData gd = null;
            if (weargoods != null)
            {
                int opennum = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE);
                int index = 0;
                int num = 0;
                int sealnum = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_SEAL_OPEN_HOLE);
                // Each filled hole's stone template is loaded to compare its StoneType with the
                // gem in goodsdata.
                num = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);

                if (num != 0)
                {
                    gd = UnitySingleton<GoodsManager>.Instance.GetGoods(num);
                    if (gd.StoneType == goodsdata.StoneType)
                    {
                        return 2;
                    }
                    index += 1;
                }
                num = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
                if (num != 0)
                {
                    gd = UnitySingleton<GoodsManager>.Instance.GetGoods(num);
                    if (gd.StoneType == goodsdata.StoneType)
                    {
                        return 2;
                    }
                    index += 1;
                }
                else if(opennum>sealnum && sealnum == 1 && opennum >= 2 && (weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1)!=0))
                {
                    // Empty hole 2 returns 3 when more holes are open than sealed-open, sealnum is
                    // 1, at least two holes are open and hole 1 is filled. Example: open 3, sealed
                    // 1, hole 1 filled, hole 2 empty gives 3.
                    return 3;
                }

                

                num = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
                if (num != 0)
                {
                    gd = UnitySingleton<GoodsManager>.Instance.GetGoods(num);
                    if (gd.StoneType == goodsdata.StoneType)
                    {
                        return 2;
                    }
                    index += 1;
                }
                else if (opennum > sealnum && (sealnum >= 1 && ((sealnum+1)<=3)) && opennum >= 3 && (weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2) != 0))
                {
                    // Hole 3 follows the same shape as hole 2: sealnum between 1 and 2, at least
                    // three open holes, and hole 2 filled. Holes 4 and 5 extend the sealnum bound
                    // to k - 1.
                    return 3;
                }

                

                num = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
                if (num != 0)
                {
                    gd = UnitySingleton<GoodsManager>.Instance.GetGoods(num);
                    if (gd.StoneType == goodsdata.StoneType)
                    {
                        return 2;
                    }
                    index += 1;
                }
                else if (opennum > sealnum && (sealnum >= 1 && ((sealnum + 1) <= 4)) && opennum >= 4 && (weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3)!=0))
                {
                    return 3;
                }

               

                num = weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
                if (num != 0)
                {
                    gd = UnitySingleton<GoodsManager>.Instance.GetGoods(num);
                    if (gd.StoneType == goodsdata.StoneType)
                    {
                        return 2;
                    }
                    index += 1;
                }
                else if (opennum > sealnum && (sealnum >= 1 && ((sealnum + 1) <= 5)) && opennum >= 5 && (weargoods.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4) != 0))
                {
                    return 3;
                }

                // Free space means fewer filled holes than open ones: two open holes both holding
                // other stone types give index 2, which is not below 2, so the result is 1.
                if (index < opennum)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }

            }
        }
        return result;
    }
}
