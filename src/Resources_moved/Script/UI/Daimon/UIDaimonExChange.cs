/*
 * Exchange tab that lists shop entries as clickable items, greys out the ones the player cannot
 * afford in runes, and sends an exchange request after the player confirms a tip. UIDaimon calls
 * SetObj with the shared drag control, grid and template before Show. Show then creates one item
 * for each DaimonShopList entry, reusing items built on earlier shows. A click reads the item's
 * index from its name, stores the exchange id and opens a confirm tip. OnMessageBox sends the
 * request, and OnExchangeDaimonMsg recolours the items after the server reports an added guardian.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIDaimonExChange : UIWindow
{
    bool bInit = false;

    /// <summary>
    /// Items are created once and kept across shows. Index i matches DaimonShopList[i], and the
    /// click handler and both colour loops depend on that match.
    /// </summary>
    List<UIExchangeItem> ChangeItemList = new List<UIExchangeItem>();

    UIDragControl DragControl;
    UIGrid Grid;
    GameObject objItem;

    /// <summary>
    /// Position the grid springs back to each time the list is set up.
    /// </summary>
    Vector3 GridPos;

    UILabel runeNumLable;

    /// <summary>
    /// Set on each click and read in OnMessageBox, so the confirmed exchange is always the last one
    /// clicked.
    /// </summary>
    int exchangeId;

    int DaimonID;
    void InitCompent()
    {
        if (!bInit)
        {
            runeNumLable = base.transform.FindChild("SignLabel_").GetComponent<UILabel>();
            GridPos = new Vector3(5.296875f, 300.7121f, -10);
            bInit = true;
        }
        // Skipped until SetObj has supplied a drag control.
        if (DragControl != null)
        {
            Grid.repositionNow = true;
            if (Grid.transform.transform.GetComponent<SpringPosition>() == null)
            {
                Grid.transform.transform.gameObject.AddComponent<SpringPosition>();
            }
            Grid.transform.transform.GetComponent<SpringPosition>().target = GridPos;
            DragControl.Init(ChangeItemList.Count, 10, 0);
        }
       
    }
    void InitData()
    {
        runeNumLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune.ToString();
        // The loop starts at the current item count, so only shop entries beyond the items already
        // built are created. For example, with 3 items kept and 5 shop entries, only indices 3 and
        // 4 are created.
        for (int i = ChangeItemList.Count; i < UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList.Count; i++)
        {
            GameObject item = (GameObject)GameObject.Instantiate(objItem);
            item.transform.parent = Grid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // The number at the end of the name is what _OnClick parses back into the list index.
            item.name = "ExchangeItem" + Helper.IntToString(i, 2);
            UIExchangeItem ccItem = item.GetComponent<UIExchangeItem>();
            ccItem.SetExchangeInfo(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[i]);
            ChangeItemList.Add(ccItem);
        }

        for (int i = 0; i < ChangeItemList.Count; i++)
        {
            ChangeItemList[i].gameObject.SetActive(true);
            // An item shows white when the player's runes are at least its cost, and grey
            // otherwise. For example, 100 runes against a cost of 100 shows white.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune >= ChangeItemList[i].GetRuneNum(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[i]))
            {
                ChangeItemList[i].ShowWhite();
            }
            else
            {
                ChangeItemList[i].ShowGrag();
            }

        }
        // This repeats the setup from InitCompent after the items exist, so the drag control
        // receives the updated count.
        if (DragControl != null)
        {
            Grid.repositionNow = true;
            if (Grid.transform.transform.GetComponent<SpringPosition>() == null)
            {
                Grid.transform.transform.gameObject.AddComponent<SpringPosition>();
            }
            Grid.transform.transform.GetComponent<SpringPosition>().target = GridPos;
            DragControl.Init(ChangeItemList.Count, 10, 0);
        }
    }



    public override void Show()
    {
        base.Show();
        InitCompent();
        InitData();
        
    }

    public override void Hide()
    {
        // Items are only made inactive, not destroyed, so the next Show reuses them.
        for (int i = 0; i < ChangeItemList.Count; i++)
        {
            ChangeItemList[i].gameObject.SetActive(false);
        }
        base.Hide();
    }


    public void SetObj(UIDragControl dragcontrol,UIGrid grid,GameObject itemobj)
    {
        this.DragControl = dragcontrol;
        this.Grid = grid;
        this.objItem = itemobj;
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

    private void _OnClick(string btnname)
    {
        if (btnname.StartsWith("ExchangeItem"))
        {
            // A name with nothing after the prefix, such as the template's own name, has no index
            // and is ignored.
            if (btnname.Replace("ExchangeItem", string.Empty).Equals(string.Empty))
            {
                return;
            }
            // The suffix is parsed as the list index, and clicks on entries the player cannot
            // afford do nothing.
            int index = int.Parse(btnname.Replace("ExchangeItem", string.Empty));
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune >= ChangeItemList[index].GetRuneNum(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[index]))
            {
                exchangeId = ChangeItemList[index].GetExchangeIndex(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[index]);
                string _rune = ChangeItemList[index].GetRuneNum(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[index]).ToString() + "[-]";
                string _daimonname = UnitySingleton<DataManager>.Instance.GetNameColor(ChangeItemList[index].GetDaimonQuality(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[index])) + ChangeItemList[index].GetDaimonName(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[index]) + "[-]";
                string tip = UnitySingleton<DataManager>.Instance.GetString(160021, _rune + " " + _daimonname);
                // The 1 passed here is the index that OnMessageBox checks before sending the
                // exchange.
                UnitySingleton<UIManager>.Instance.CreateTip(false, 1, tip, this);
            }  
        }
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 1)
                {
                    MSGC2S_DAIMON_EXCHANGE _msg = new MSGC2S_DAIMON_EXCHANGE();
                    _msg.nIndex = exchangeId;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(_msg));
                }
                break;
        }
    }


    public void OnExchangeDaimonMsg(MSGS2C_DAIMON_ADD addMsg)
    {
        DaimonID = (int)addMsg.id;

        runeNumLable.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune.ToString();
        // Reads the rune count again and recolours every item against its cost, using the same
        // test as InitData.
        for (int i = 0; i < ChangeItemList.Count; i++)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pRune >= ChangeItemList[i].GetRuneNum(UnitySingleton<DataManager>.Instance.DaimonShopInfo.DaimonShopList[i]))
            {
                ChangeItemList[i].ShowWhite();
            }
            else
            {
                ChangeItemList[i].ShowGrag();
            }

        }
    }
}
