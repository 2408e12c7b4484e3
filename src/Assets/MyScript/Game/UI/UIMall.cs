/*
 * Main mall window filled from the server's shop-open message. Open stores every MallGoods, Show
 * builds the view, and SetType filters the goods of one category into ShowMallGoods. Categories
 * other than 2 are paged through a fixed pool of 32 item views that UIDragControl drives via
 * OnUpdatePage. Category 2 hides the pager and hands the filtered list to the UIFashion
 * sub-window. The chosen item is tracked by goods position and by view index through
 * SetChoseIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMall : UIWindow
{
    private List<MallGoods> AllMallGoods = new List<MallGoods>();

    private List<MallGoods> ShowMallGoods = new List<MallGoods>();

    private List<MallItem> ItemList = new List<MallItem>();

    /// <summary>
    /// Posindex of the chosen goods, or -1 when nothing is chosen; it is reset whenever the
    /// category changes or the window hides.
    /// </summary>
    private int CurChosePosIndex = -1;

    /// <summary>
    /// ItemList index of the view that holds the check mark, so SetChoseIndex can clear it later.
    /// </summary>
    private int CurChoseItemIndex = -1;

    private int CurShowType;

    private UIDragControl DragControl;

    private UIGrid Grid;

    private UILabel GemLabel;

    private UICheckbox StratCheck;

    private bool bInit;

    private int MaxItemNum;

    private int PageItemNum;

    private GameObject ItemObj;

    private GameObject objBtnPet;

    private GameObject objCheckFashion;

    private UIFashion uiFashion;

    private Vector3 GridPos;

    private void InitCompent()
    {
        if (bInit)
        {
            // On later openings only the view state is reset: the help tab is checked, the pager
            // is visible and the fashion panel is hidden.
            StratCheck.isChecked = true;
            DragControl.gameObject.SetActive(true);
            uiFashion.Hide();
        }
        else
        {
            bInit = true;
            Grid = transform.Find("MallPanel/Grid").GetComponent<UIGrid>();
            DragControl = transform.FindChild("MallPanel").GetComponent<UIDragControl>();
            GemLabel = transform.FindChild("goldlabel").GetComponent<UILabel>();
            StratCheck = transform.FindChild("CheckHelp").GetComponent<UICheckbox>();
            uiFashion = transform.FindChild("UIFashion").GetComponent<UIFashion>();
            StratCheck.isChecked = true;
            ItemObj = Grid.transform.FindChild("MallItem").gameObject;
            objBtnPet = transform.FindChild("CheckPet").gameObject;
            objCheckFashion = transform.FindChild("CheckFashion").gameObject;
            ItemObj.SetActive(false);
            // A fixed pool of 32 views is cloned once; goods beyond that are shown by rebinding
            // these views in OnUpdatePage.
            for (int i = 0; i < 32; i++)
            {
                GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(ItemObj);
                gameObject.name = "MallItem" + Helper.IntToString(i, 2);
                gameObject.transform.parent = Grid.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                MallItem component = gameObject.GetComponent<MallItem>();
                if (component != null)
                {
                    ItemList.Add(component);
                }
            }
            // The grid's resting position is saved so InitData can spring a scrolled grid back to
            // its start after a category switch.
            GridPos = Grid.transform.localPosition;
        }
    }

    private void SetType(int type)
    {
        CurChoseItemIndex = -1;
        CurChosePosIndex = -1;
        CurShowType = type;
        ShowMallGoods.Clear();
        GoodsData goods = null;
        Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        for (int i = 0; i < AllMallGoods.Count; i++)
        {
            if (AllMallGoods[i].type == (uint)type)
            {
                // Fashion goods are kept only when their SexLimit and OccLimit are each 0 or equal
                // to the player's gender and occupation.
                if (type == 2)
                {
                    goods = UnitySingleton<GoodsManager>.Instance.GetGoods((int)AllMallGoods[i].index);
                    if (goods != null && (goods.SexLimit == 0 || goods.SexLimit == mainPlayer.byGender) && (goods.OccLimit == 0 || goods.OccLimit == mainPlayer.byOccupation))
                    {
                        ShowMallGoods.Add(AllMallGoods[i]);
                    }
                }
                else
                {
                    ShowMallGoods.Add(AllMallGoods[i]);
                }
            }
        }
        InitData();
    }

    private void InitData()
    {
        if (CurShowType != 2)
        {
            DragControl.gameObject.SetActive(true);
            uiFashion.Hide();
            // With more goods than views, only the first 32 are bound; the rest appear when
            // DragControl pages and calls OnUpdatePage.
            if (ShowMallGoods.Count <= ItemList.Count)
            {
                for (int i = 0; i < ShowMallGoods.Count; i++)
                {
                    ItemList[i].gameObject.SetActive(true);
                    ItemList[i].InitData(ShowMallGoods[i]);
                    ItemList[i].SetCheck(false);
                }
                for (int j = ShowMallGoods.Count; j < ItemList.Count; j++)
                {
                    ItemList[j].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int k = 0; k < ItemList.Count; k++)
                {
                    ItemList[k].gameObject.SetActive(true);
                    ItemList[k].InitData(ShowMallGoods[k]);
                    ItemList[k].SetCheck(false);
                }
            }
            Grid.repositionNow = true;
            // The SpringPosition is added once and then retargeted at GridPos each time.
            if (Grid.transform.GetComponent<SpringPosition>() == null)
            {
                Grid.transform.gameObject.AddComponent<SpringPosition>();
            }
            Grid.transform.GetComponent<SpringPosition>().target = GridPos;
            DragControl.Init(ShowMallGoods.Count, PageItemNum, 0);
        }
        else if (CurShowType == 2)
        {
            DragControl.gameObject.SetActive(false);
            uiFashion.Show();
            uiFashion.InitShop(ShowMallGoods);
        }
    }

    public override void Show()
    {
        InitCompent();
        // The child count includes the inactive template; with only the template and the 32 clones
        // it is 33, so PageItemNum is 33 / 4 = 8 by integer division.
        MaxItemNum = Grid.transform.childCount;
        PageItemNum = MaxItemNum / 4;
        GemLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        objBtnPet.SetActive(HavePet());
        // Each opening starts on category 1, matching the checked "CheckHelp" tab.
        SetType(1);
        base.Show();
    }

    /// <summary>
    /// Returns whether any goods have type 3. It also swaps the pet and fashion buttons, so the pet
    /// button takes the left slot when pet goods exist and the fashion button takes it otherwise.
    /// </summary>
    private bool HavePet()
    {
        for (int i = 0; i < AllMallGoods.Count; i++)
        {
            if (AllMallGoods[i].type == 3)
            {
                objCheckFashion.transform.localPosition = new Vector3(215f, 312.66f, 0f);
                objBtnPet.transform.localPosition = new Vector3(35f, 312.66f, 0f);
                return true;
            }
        }
        objCheckFashion.transform.localPosition = new Vector3(35f, 312.66f, 0f);
        objBtnPet.transform.localPosition = new Vector3(215f, 312.66f, 0f);
        return false;
    }

    public override void Hide()
    {
        CurChoseItemIndex = -1;
        CurChosePosIndex = -1;
        AllMallGoods.Clear();
        ShowMallGoods.Clear();
        uiFashion.Hide();
        base.Hide();
    }

    /// <summary>
    /// Copies the first msg.num entries of msg.data, replacing whatever the last opening held, and
    /// then shows the window.
    /// </summary>
    public void Open(MSGS2C_INCREMENTSHOPOPEN msg)
    {
        AllMallGoods.Clear();
        ShowMallGoods.Clear();
        for (int i = 0; i < msg.num; i++)
        {
            AllMallGoods.Add(msg.data[i]);
        }
        Show();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }

    private void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "CheckUp":
                if (CurShowType != 0)
                {
                    SetType(0);
                }
                break;
            case "CheckHelp":
                if (CurShowType != 1)
                {
                    SetType(1);
                }
                break;
            case "Btn_Rec":
                {
                    // When charging is switched off, a tip is shown and the mall stays open;
                    // otherwise the payment window opens and the mall closes.
                    if (GameApp.gameShows.ChargeOff) {
                        string tipText1 = UnitySingleton<DataManager>.Instance.GetString(110344);
                        UnitySingleton<UIManager>.Instance.ShowTip(0, tipText1);
                        return;
                    }
                    UnitySingleton<UIManager>.Instance.ShowMoneyPay();
                    Hide();
                    break;
                }
            case "CheckFashion":
                if (CurShowType != 2)
                {
                    SetType(2);
                }
                break;
            case "CheckPet":
                if (CurShowType != 3)
                {
                    SetType(3);
                }
                break;
        }
    }

    public void SetChoseIndex(byte index, int Itemindex)
    {
        // The previous check mark is cleared only when a different view is chosen; choosing the
        // same view again leaves its mark.
        if (CurChosePosIndex != -1 && CurChoseItemIndex != Itemindex && CurChoseItemIndex != -1)
        {
            ItemList[CurChoseItemIndex].SetCheck(false);
        }
        CurChosePosIndex = index;
        CurChoseItemIndex = Itemindex;
    }

    public byte GetChoseIndex()
    {
        // With no choice, -1 becomes 255 after the byte cast.
        return (byte)CurChosePosIndex;
    }

    public MallGoods GetChoseGoods()
    {
        if (CurChosePosIndex != -1)
        {
            for (int i = 0; i < ShowMallGoods.Count; i++)
            {
                if (ShowMallGoods[i].posindex == CurChosePosIndex)
                {
                    return ShowMallGoods[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// index is the offset into ShowMallGoods of the first visible goods. With index 8, the first
    /// view shows goods 8, and views past the end of the list are hidden.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        for (int i = 0; i < MaxItemNum && i < ItemList.Count; i++)
        {
            if (i + index < ShowMallGoods.Count)
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].InitData(ShowMallGoods[i + index]);
                ItemList[i].SetCheck(false);
            }
            else
            {
                ItemList[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateMoney()
    {
        // Skipped until the window has been built, since GemLabel is assigned in InitCompent.
        if (bInit)
        {
            GemLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem.ToString();
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIMall;
    }
}
