/*
 * Shows the temple storage of up to 32 slots and applies the server's backpack messages to it.
 * Goods live in DataManager.templeStorageGoods; InitData clears every slot and fills the first
 * Count slots from that list in order. Delete and clear-up messages update DataManager first and
 * then redraw the slots. The clear-up button sends a sort request and is then locked for ten
 * seconds of server time, counted down by FixedUpdate.
 */
using UnityEngine;
/// <summary>
/// 宝箱包裹
/// </summary>
public class UITempleStorage : UIWindow
{
    private bool bInit = false;

    /// <summary>
    /// Slot count; child objects must be named Box_PackageItem0 to Box_PackageItem31.
    /// </summary>
    static int packnum = 32;
    private UILabel BoxNumLabel;
    /// <summary>
    /// Sized from packnum when the object is created; the slots are filled by InitCompent.
    /// </summary>
    private ItemStorage[] GoodsItem = new ItemStorage[packnum];
    private UISlicedSprite ClearBg;

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }

        bInit = true;
        BoxNumLabel = transform.FindChild("Label_Capacity").GetComponent<UILabel>();

        ClearBg = transform.FindChild("Btn_ClearUp/bg").GetComponent<UISlicedSprite>();
        lab = transform.FindChild("Btn_ClearUp/Label").GetComponent<UILabel>();


        for (int i = 0; i < packnum; i++)
        {
            GoodsItem[i] = transform.FindChild("BoxPackage/Box_PackageItem" + i).GetComponent<ItemStorage>();
            GoodsItem[i].InitCompent();

        }

    }
    public void OnMsg(CmdInfo cmd)
    {
        // The body is first read as a generic backpack message only to get msgtype, then read
        // again as the matching specific type.
        MSGS2C_BACKPACK msg = MySerializer.Deserialize<MSGS2C_BACKPACK>(cmd.body);

        switch (msg.msgtype)
        {
            case (int)EBACKPACK.BP_OPENUI:
                Show();
                break;

            case (int)EBACKPACK.BP_DELETEGOODS:
                MSGS2C_REMOVEGOOD goodinfo = MySerializer.Deserialize<MSGS2C_REMOVEGOOD>(cmd.body);
                // Only removals from the temple container are handled; other containers are
                // ignored here.
                if (goodinfo.nContainerType == (uint)EItemLocation.STORAGE_TEMPLE)
                {
                    UnitySingleton<DataManager>.Instance.DeleteTempleGoods(goodinfo.nID);
                    DeleteGoods(goodinfo.nID);
                    // The data is updated even before the window has been built; the label is only
                    // touched once the widgets exist.
                    if (bInit)
                    {
                        BoxNumLabel.text = UnitySingleton<DataManager>.Instance.templeStorageGoods.Count + "/" + packnum;
                    }
                }
                break;

            case (int)EBACKPACK.BP_CLEARUPPACKET:
                MSGS2C_CLEARUPPACKET backpackCure = MySerializer.Deserialize<MSGS2C_CLEARUPPACKET>(cmd.body);
                // The payload is an int count followed by that many pairs of a uint goods id and a
                // byte new position.
                BinarySerializer myRev = new BinarySerializer(backpackCure.data);

                int iTemp = myRev.ReadInt();
                for (int i = 0; i < iTemp; i++)
                {
                    uint tid = myRev.ReadUInt();
                    byte ntid = myRev.ReadByte();
                    UnitySingleton<DataManager>.Instance.ChangeTemGoodsPos(tid, ntid);
                }
                // After all positions are changed the list is sorted, and InitData then redraws
                // the slots in list order.
                UnitySingleton<DataManager>.Instance.SortTemStorage();
                myRev = null;
                InitData();
                break;
        }
    }

    public override void Show()
    {
        InitCompent();
        InitData();
        base.Show();
    }

    /// <summary>
    /// Relies on templeStorageGoods holding no more than packnum goods, since each entry is written
    /// to the slot with the same index.
    /// </summary>
    private void InitData()
    {
        for (int i = 0; i < packnum; i++)
        {
            // Calling InitCompent on a slot empties it, so slots past the goods count show
            // nothing.
            GoodsItem[i].InitCompent();
        }

        int totalpacknum = UnitySingleton<DataManager>.Instance.templeStorageGoods.Count;
        BoxNumLabel.text = totalpacknum + " / " + packnum;

        for (int i = 0; i < totalpacknum; i++)
        {
            GoodsItem[i].SetData(UnitySingleton<DataManager>.Instance.templeStorageGoods[i]);
        }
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
    /// Empties only the first slot whose GoodsID matches; the others keep their contents until the
    /// next InitData.
    /// </summary>
    void DeleteGoods(uint goodsid)
    {
        if (!bInit)
        {
            return;
        }
        for (int i = 0; i < packnum; i++)
        {
            if (GoodsItem[i].GoodsID == goodsid)
            {
                GoodsItem[i].InitCompent();
                break;
            }
        }
    }

    private void _OnClick(string name)
    {
        if (name.StartsWith("Box_PackageItem"))
        {
            // Example: Box_PackageItem7 becomes "7" and selects slot 7; the changed name then
            // matches no case in the switch below.
            name = name.Replace("Box_PackageItem", "");
            int num = int.Parse(name);
            UnitySingleton<UIManager>.Instance.SetPublicCheck(GoodsItem[num].transform);
            // A GoodsID of 0 marks an empty slot, so no tips are shown for it.
            if (GoodsItem[num].GoodsID != 0)
            {
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(UnitySingleton<DataManager>.Instance.GetTempleGoods(GoodsItem[num].GoodsID), ShowType.SHOW_TEMPLESTORAGE);
            }
        }
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;

            case "Btn_Get":
                MSGC2S_LOTTERYPACK_GETALL cmdAll = new MSGC2S_LOTTERYPACK_GETALL();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(cmdAll));
                break;
            case "Btn_ClearUp":
                if (!bClearUpCD)
                {
                    MSGC2S_CLEARUPPACKET myClear = new MSGC2S_CLEARUPPACKET();
                    myClear.nType = (byte)EItemLocation.STORAGE_TEMPLE;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(myClear));
                    // The request time is taken from server time so that FixedUpdate can measure
                    // the ten-second lock.
                    bClearUpCD = true;
                    CDtime = (int)UnitySingleton<GameApp>.Instance.ServerTime;
                    Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN, true);
                }
                break;
        }
    }
    bool bClearUpCD = false;
    private UILabel lab;
    int CDtime = 0;
    float fTime = 1;
    private void FixedUpdate()
    {
        if (bClearUpCD)
        {
            // fTime counts down about one second of frame time before each check, so the label
            // changes roughly once per second.
            if (fTime < 0.01f)
            {
                fTime++;
            }
            else
            {
                fTime -= Time.deltaTime;
                return;
            }
            // The elapsed server time is divided by 1000; for example, 3500 gives 3, and the
            // button shows 7 in red until 10 is reached.
            int pastTime = ((int)UnitySingleton<GameApp>.Instance.ServerTime - CDtime) / 1000;
            if (pastTime < 10)
            {
                lab.text = "[ff0000]" + (10 - pastTime) + "[-]";
            }
            else
            {
                bClearUpCD = false;
                lab.text = UnitySingleton<DataManager>.Instance.GetString(100139);
                Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN);
            }

        }
    }
}
