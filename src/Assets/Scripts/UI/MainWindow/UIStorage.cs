/*
 * Runs a paged storage window with 16 slots per page over DataManager's storage list. Show binds
 * the widgets once through InitCompent and draws page 1. ShowPage resets the slots through
 * InItPackage and then places each stored goods whose PackegPos falls in the page's range. OnMsg
 * applies server messages to DataManager first: capacity, unlock timers, adds, amount changes,
 * removals and clear-up sorting. It refreshes visible slots only once bInit is set. Clicking a
 * slot past capacity raises cost prompts, and their OK answers in OnMessageBox send expand
 * requests. FixedUpdate ticks the unlock countdowns and a 10-second cooldown on the clear-up
 * button.
 */
using System;
using Module.Log;

public class UIStorage : UIWindow
{
    /// <summary>
    /// MaxPageNum sizes the page checkbox array. CurMaxPageNum is static, so all instances share
    /// it, and it bounds the page wraparound.
    /// </summary>
    private const int MaxPageNum = 4;
    private static int CurMaxPageNum = 4;
    private UILabel BoxNumLabel;
    private UnityEngine.GameObject ChooseEffectObj;
    /// <summary>
    /// Holds the ServerTime at which clear-up was sent. FixedUpdate divides the elapsed time by
    /// 1000, so ServerTime is treated as milliseconds.
    /// </summary>
    private ulong ClearupTime;
    private UILabel ClearUpLabel;

    private UISlicedSprite ClearBg;
    private int CurPage = 1;
    private UICheckbox[] PageCheck = new UICheckbox[MaxPageNum];
    private string strS = string.Empty;

    private bool bClearUpCD;
    private bool bInit = false;

    private bool bShow = false;

    /// <summary>
    /// Each page shows positions (CurPage-1)*16 through CurPage*16-1. Page 2, for example, covers
    /// positions 16 to 31.
    /// </summary>
    private ItemStorage[] GoodsItem = new ItemStorage[16];

    /// <summary>
    /// On later calls this only syncs the clear-up button sprite with the cooldown flag and
    /// refreshes the capacity label. The widget lookups run once.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            if (bClearUpCD)
            {
                Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN, true);
            }
            else
            {
                Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN);
            }

            this.BoxNumLabel.text = UnitySingleton<DataManager>.Instance.StorageGoods.Count.ToString() + "/" +
                                    UnitySingleton<DataManager>.Instance.MaxStorageNum.ToString();
            return;
        }

        bInit = true;
        this.BoxNumLabel = base.transform.FindChild("Label_Capacity").GetComponent<UILabel>();
        this.ClearUpLabel = base.transform.FindChild("Btn_ClearUp/Label").GetComponent<UILabel>();
        this.ClearBg = base.transform.FindChild("Btn_ClearUp/bg").GetComponent<UISlicedSprite>();

        for (int i = 0; i < 16; i++)
        {
            string name = "Package_Box/Box_PackageItem" + i.ToString();
            this.GoodsItem[i] = base.transform.FindChild(name).GetComponent<ItemStorage>();
            this.GoodsItem[i].InitCompent();
        }

        for (int i = 0; i < MaxPageNum; i++)
        {
            // Builds "01_Checkbox" through "04_Checkbox".
            string name = "0" + (i + 1).ToString() + "_Checkbox";
            this.PageCheck[i] = base.transform.FindChild("Position_CurPage/" + name).GetComponent<UICheckbox>();
        }

        this.BoxNumLabel.text = UnitySingleton<DataManager>.Instance.StorageGoods.Count.ToString() + "/" +
                                UnitySingleton<DataManager>.Instance.MaxStorageNum.ToString();
    }

    public void OnMsg(CmdInfo cmd)
    {
        // The body is first read as MSGS2C_BACKPACK only to get msgtype. Each case then
        // deserializes the same body again as its specific type.
        MSGS2C_BACKPACK msg = MySerializer.Deserialize<MSGS2C_BACKPACK>(cmd.body);
        switch (msg.msgtype)
        {
            case 9:
                MSGS2C_CONTAINER_SIZE CS = MySerializer.Deserialize<MSGS2C_CONTAINER_SIZE>(cmd.body);
                if (CS.nType == 9)
                {
                    // A zero remaining time stops FixedUpdate from ticking the slot countdowns.
                    UnitySingleton<DataManager>.Instance.nUnlockRemainTime = 0;
                    if (bInit)
                    {
                        // Capacity becomes nMaxPosIndex + 1, so 19 means 20 slots. UpBoxLock runs
                        // before MaxStorageNum is updated, so inside it MaxStorageNum still holds
                        // the old capacity.
                        UpBoxLock(1, CS.nMaxPosIndex + 1);
                    }
                    UnitySingleton<DataManager>.Instance.MaxStorageNum = CS.nMaxPosIndex + 1;
                    if (bInit)
                    {
                        BoxNumLabel.text = UnitySingleton<DataManager>.Instance.StorageGoods.Count.ToString() + "/" +
                                           UnitySingleton<DataManager>.Instance.MaxStorageNum.ToString();
                    }
                }
                break;
            case 10:
                MSGS2C_CONTAINER_UNLOCKING CU = MySerializer.Deserialize<MSGS2C_CONTAINER_UNLOCKING>(cmd.body);
                if (CU.nType == 9)
                {
                    // Stored as an end time. Elsewhere it is compared with ServerTime/1000, so it
                    // is in seconds.
                    UnitySingleton<DataManager>.Instance.nUnlockRemainTime = CU.nEndTime;
                    if (bInit)
                    {
                        UpBoxLock(2, CU.nPosIndex);
                    }
                }
                break;
            case 11:
                MSGS2C_DEPOT_ADDGOOD DA = MySerializer.Deserialize<MSGS2C_DEPOT_ADDGOOD>(cmd.body);
                Goods goods = new Goods();
                // The grid index becomes the position. The rest of the item is read from DA.data.
                goods.PackegPos = (int)DA.girdIndex;
                BinarySerializer bs = new BinarySerializer(DA.data);
                goods.SetBaseInfo(bs);
                bs = null;
                AddGoods(goods);
                goods = null;
				if (bInit)
				{
					BoxNumLabel.text = UnitySingleton<DataManager>.Instance.StorageGoods.Count.ToString() + "/" + UnitySingleton<DataManager>.Instance.MaxStorageNum.ToString();
				}
                break;
            case 4:
                MSGS2C_AMOUNTCHANGED AC = MySerializer.Deserialize<MSGS2C_AMOUNTCHANGED>(cmd.body);
                if (AC.nContainerType == 9u)
                {
                    Goods gd = UnitySingleton<DataManager>.Instance.GetSGoods(AC.nID);
                    if (gd != null)
                    {
                        GoodsData d = UnitySingleton<GoodsManager>.Instance.GetGoods(gd.OrgName);
                        if (d != null)
                        {
                            // The stored amount is compared with the new one. A rise logs code 100
                            // with the gain, so 5 to 8 logs Num 3. Otherwise code 101 is logged
                            // with the loss, and equal amounts log 101 with 0.
                            if (gd.Amount < AC.nAmount)
                            {
                                MySingleton<NMLoger>.Instance.Init();
                                MySingleton<NMLoger>.Instance.Now();
                                MySingleton<NMLoger>.Instance.ItemIdx(d.GoodIndex);
                                MySingleton<NMLoger>.Instance.Add("PacketIndex", 2);
                                MySingleton<NMLoger>.Instance.Add("Num", (int) AC.nAmount - gd.Amount);
                                SDKManager.Instance.NMLog(4,
                                    100,
                                    MySingleton<NMLoger>.Instance.Logs);
                            }
                            else
                            {
                                MySingleton<NMLoger>.Instance.Init();
                                MySingleton<NMLoger>.Instance.Now();
                                MySingleton<NMLoger>.Instance.ItemIdx(d.GoodIndex);
                                MySingleton<NMLoger>.Instance.Add("PacketIndex", 2);
                                MySingleton<NMLoger>.Instance.Add("Num", gd.Amount - (int) AC.nAmount);
                                SDKManager.Instance.NMLog(4,
                                    101,
                                    MySingleton<NMLoger>.Instance.Logs);
                            }
                        }

                        // The stored amount is written only after logging, because the logged
                        // difference needs the old value.
                        UnitySingleton<DataManager>.Instance.GetSGoods(AC.nID).Amount = (int) AC.nAmount;
                        ChangeNum(AC.nID, (int) AC.nAmount);
                    }
                }
                break;
            case 5:
                MSGS2C_REMOVEGOOD RE = MySerializer.Deserialize<MSGS2C_REMOVEGOOD>(cmd.body);
                if (RE.nContainerType == 9u)
                {
                    // The goods is removed from DataManager before its slot is cleared, so the
                    // count on the label below already excludes it.
                    UnitySingleton<DataManager>.Instance.DeleteStorageGoods(RE.nID);
                    DeleteGoods(RE.nID);
                    if (bInit)
                    {
                        BoxNumLabel.text = UnitySingleton<DataManager>.Instance.StorageGoods.Count.ToString() + "/" +
                                           UnitySingleton<DataManager>.Instance.MaxStorageNum.ToString();
                    }
                }
                break;
            case 122:
                MSGS2C_CLEARUPPACKET CK = MySerializer.Deserialize<MSGS2C_CLEARUPPACKET>(cmd.body);
                BinarySerializer Clearbs = new BinarySerializer(CK.data);
                // The payload is an int count followed, for each entry, by a uint id and a byte
                // position. After all moves the list is sorted and page 1 is redrawn.
                int len = Clearbs.ReadInt();
                for (int i = 0; i < len; i++)
                {
                    uint id = Clearbs.ReadUInt();
                    byte pos = Clearbs.ReadByte();
                    UnitySingleton<DataManager>.Instance.ChangeGoodsPos(id, pos);
                }
                UnitySingleton<DataManager>.Instance.SortStorage();
                Clearbs = null;
                ShowPage(1);
                break;
        }
    }

    /// <summary>
    /// A goods whose ID is already stored is rejected with an error log. New goods are always added
    /// to DataManager, but a slot is filled only if the goods is on the current page. For example,
    /// CurPage 2 and PackegPos 20 fill slot 4. Positions on earlier pages give a negative pos and
    /// are skipped.
    /// </summary>
    private void AddGoods(Goods goods)
    {
        if (UnitySingleton<DataManager>.Instance.GetSGoods(goods.ID) == null)
        {
            UnitySingleton<DataManager>.Instance.AddStorageGoods(goods, false);
            if (bInit && goods.PackegPos < CurPage*16)
            {
                int pos = goods.PackegPos - ((CurPage - 1)*16);
                if (pos >= 0 && pos < 16)
                {
                    this.GoodsItem[pos].SetData(goods);
                }
            }
        }
        else
        {
            Helper.LogError("仓库添加物品错误: " + goods.OrgName);
        }
    }

    /// <summary>
    /// Only the 16 visible slots are searched. Goods on other pages change only in DataManager and
    /// are drawn by the next ShowPage.
    /// </summary>
    private void ChangeNum(uint goodsid, int num)
    {
        if (!bInit)
        {
            return;
        }

        for (int i = 0; i < 16; i++)
        {
            if (this.GoodsItem[i].GoodsID == goodsid)
            {
                this.GoodsItem[i].ChangeNum(num);
                break;
            }
        }
    }

    private void DeleteGoods(uint goodsid)
    {
        if (!bInit)
        {
            return;
        }

        for (int i = 0; i < 16; i++)
        {
            if (this.GoodsItem[i].GoodsID == goodsid)
            {
                // The matching slot is emptied by rerunning its InitCompent.
                this.GoodsItem[i].InitCompent();
                break;
            }
        }
    }

    /// <summary>
    /// Type 1 means capacity has grown to maxpos. Any other type means maxpos is the slot being
    /// unlocked, which gets a timer. For type 1 with CurPage 2 and maxpos 20: 32 &gt;= 20, Index =
    /// ceil(20/16) = 2, which matches the page, and len = 4, so the empty slots among 0..3 are
    /// reset.
    /// </summary>
    public void UpBoxLock(int type, int maxpos)
    {
        if (type == 1)
        {
            if (CurPage*16 >= maxpos)
            {
                int Index = (int) UnityEngine.Mathf.CeilToInt(1f*maxpos/16f);
                // Returns when the new last slot lies on a different page from the one shown.
                if (Index < CurPage || CurPage < Index)
                {
                    return;
                }

                int arraystart = 0;
                if (CurPage*16 > (int) UnityEngine.Mathf.CeilToInt(1f*UnitySingleton<DataManager>.Instance.MaxStorageNum/16f))
                {
                    arraystart = 0;
                }
                else
                {
                    arraystart = (CurPage*16 - UnitySingleton<DataManager>.Instance.MaxStorageNum)%16;
                }
                int len = maxpos - ((CurPage - 1)*16);
                for (int i = arraystart; i < 16 && i < len; i++)
                {
                    if (this.GoodsItem[i].GoodsID == 0)
                    {
                        this.GoodsItem[i].InitCompent();
                    }
                }
            }
            // Uses maxpos directly because OnMsg updates MaxStorageNum only after this call.
            this.BoxNumLabel.text = UnitySingleton<DataManager>.Instance.StorageGoods.Count + "/" + maxpos.ToString();
        }
        else if (CurPage*16 >= UnitySingleton<DataManager>.Instance.MaxStorageNum)
        {
            int pos = maxpos - ((CurPage - 1)*16);
            // Remaining seconds. For example, an end time of 1000 with ServerTime 940000 ms leaves
            // 1000 - 940 = 60.
            int leftTime = UnitySingleton<DataManager>.Instance.nUnlockRemainTime -
                           (int) (UnitySingleton<GameApp>.Instance.ServerTime/1000);
            if (pos >= 0 && pos < 16)
            {
                this.GoodsItem[pos].SetGridTime(leftTime);
            }
        }
    }

    public override void Show()
    {
        // Repeated Show calls do nothing until Hide clears bShow. Hide also resets the page to 1.
        if (this.bShow)
        {
            return;
        }

        InitCompent();
        ShowPage(1);
        base.Show();
        this.bShow = true;
    }

    public override void Hide()
    {
        CurPage = 1;
        this.bShow = false;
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

    private void _OnClick(string name)
    {
        // Slot objects are named "Box_PackageItemN" and are routed to ClickGoods before the button
        // switch.
        if (name.IndexOf("Box_PackageItem") != -1)
        {
            ClickGoods(name);
            return;
        }
        switch (name)
        {
            case "Btn_ClearUp":
                // Clear-up is sent only while no cooldown runs. bClearUpCD blocks repeats until
                // FixedUpdate clears it after 10 seconds.
                if (!bClearUpCD)
                {
                    MSGC2S_CLEARUPPACKET send = new MSGC2S_CLEARUPPACKET();
                    send.nType = 9;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                    bClearUpCD = true;
                    ClearupTime = UnitySingleton<GameApp>.Instance.ServerTime;
                    Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN, true);
                }
                break;
            case "Btn_Close":
                Hide();
                UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UICHARACTER);
                break;
            case "Btn_Page_Left":
                // The left button wraps from page 1 to CurMaxPageNum, and the right button wraps
                // from the last page back to 1.
                if (CurMaxPageNum == 0)
                {
                    return;
                }
                if (CurPage > 1)
                {
                    CurPage--;
                    ShowPage(CurPage);
                }
                else
                {
                    CurPage = CurMaxPageNum;
                    ShowPage(CurPage);
                }
                break;
            case "Btn_Page_Right":
                if (CurPage < CurMaxPageNum)
                {
                    CurPage++;
                    ShowPage(CurPage);
                }
                else
                {
                    CurPage = 1;
                    ShowPage(CurPage);
                }
                break;
        }
    }

    private void ClickGoods(string name)
    {
        // For example, "Box_PackageItem7" leaves "7", the slot's index on the current page.
        name = name.Replace("Box_PackageItem", string.Empty);
        int index = int.Parse(name);
        // Does nothing for slots within capacity. Past capacity, it raises the unlock or expand
        // prompts.
        CheckGridTime(index);
        UnitySingleton<UIManager>.Instance.SetPublicCheck(GoodsItem[index].transform);
        if (this.GoodsItem[index].GoodsID != 0)
        {
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(
                UnitySingleton<DataManager>.Instance.GetSGoods(this.GoodsItem[index].GoodsID), ShowType.SHOW_STORAGE);
        }
    }

    private void FixedUpdate()
    {
        if (UnitySingleton<DataManager>.Instance.nUnlockRemainTime > 0)
        {
            for (int i = 0; i < 16; i++)
            {
                this.GoodsItem[i].UpGridTime();
            }
        }
        //ClearUP CD
        if (bClearUpCD)
        {
            // Whole seconds since clear-up was sent. With 3500 ms elapsed, distance is 3 and the
            // label shows 7.
            int distance = (int) ((UnitySingleton<GameApp>.Instance.ServerTime - ClearupTime)/1000);
            if (10 - distance > 0)
            {
                ClearUpLabel.text = "[ff0000]" + (10 - distance) + strS + "[-]";
            }
            else
            {
                bClearUpCD = false;
                Helper.SetBtnSprite(ClearBg, EBTN_TYPE.BTN_GREEN);
                ClearUpLabel.text = UnitySingleton<DataManager>.Instance.GetString(100139);
            }
        }
    }

    private void CheckGridTime(int index)
    {
        // The global position is index + (CurPage-1)*16. Only positions at or beyond capacity go
        // further.
        if ((index + (CurPage - 1)*16 + 1) > UnitySingleton<DataManager>.Instance.MaxStorageNum)
        {
            // This is the first locked slot. While its unlock timer runs, the prompt offers the
            // configured gem cost for that position under tip index 1. Otherwise an expand request
            // of type 1 starts the unlock.
            if ((index + (CurPage - 1)*16) == UnitySingleton<DataManager>.Instance.MaxStorageNum)
            {
                if (UnitySingleton<DataManager>.Instance.nUnlockRemainTime > 0 &&
                    UnitySingleton<DataManager>.Instance.nUnlockRemainTime >
                    (int) (UnitySingleton<GameApp>.Instance.ServerTime/1000))
                {
                    if ((index + ((CurPage - 1)*16) <
                         UnitySingleton<DataManager>.Instance.GridsConfing.depotgrids.girds.Count) &&
                        (index + ((CurPage - 1)*16) >= 0))
                    {
                        string diam =
                            UnitySingleton<DataManager>.Instance.GridsConfing.depotgrids.girds[index + ((CurPage - 1)*16)]
                                .gem.ToString();
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 1,
                            UnitySingleton<DataManager>.Instance.GetString(100216, diam), this);
                    }
                }
                else
                {
                    MSGC2S_CONTAINER_EXPAND send = new MSGC2S_CONTAINER_EXPAND();
                    send.nExpandType = 1;
                    send.nType = 9;
                    send.nExpandPosIndex = (byte) UnitySingleton<DataManager>.Instance.MaxStorageNum;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                }
            }
            else
            {
                // For a slot further past capacity, the prompt shows how many slots must be
                // opened, plus the cost. With capacity 20 and page 2 slot 7, selectednum is 23 and
                // the count is 23 - 20 + 1 = 4. The tip index carries selectednum.
                int maxnum = UnitySingleton<DataManager>.Instance.MaxStorageNum;
                int selectednum = (CurPage - 1)*16 + index;
                string num = (selectednum - maxnum + 1).ToString() + " " +
                             UnitySingleton<DataManager>.Instance.GetCost(2, maxnum, selectednum);
                UnitySingleton<UIManager>.Instance.CreateTip(false, selectednum,
                    UnitySingleton<DataManager>.Instance.GetString(100217, num), this);
            }
        }
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                // Tip index 1 comes from the first-locked-slot prompt and expands at the current
                // capacity. Larger indexes come from the farther-slot prompt and expand up to that
                // position. Both send expand type 2.
                if (index == 1)
                {
                    MSGC2S_CONTAINER_EXPAND send = new MSGC2S_CONTAINER_EXPAND();
                    send.nExpandType = 2;
                    send.nType = 9;
                    send.nExpandPosIndex = (byte) UnitySingleton<DataManager>.Instance.MaxStorageNum;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                }
                else if (index > 1)
                {
                    MSGC2S_CONTAINER_EXPAND send = new MSGC2S_CONTAINER_EXPAND();
                    send.nExpandType = 2;
                    send.nType = 9;
                    send.nExpandPosIndex = (byte) index;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                }
                break;
        }
    }

    private void ShowPage(int page)
    {
        UnitySingleton<UIManager>.Instance.CancelPublicChoose();
        CurPage = page;
        // A page outside 1..MaxPageNum ticks no checkbox but is still drawn.
        if (page - 1 >= 0 && page - 1 < MaxPageNum)
        {
            this.PageCheck[page - 1].isChecked = true;
        }

        int Num = UnitySingleton<DataManager>.Instance.StorageGoods.Count;
        InItPackage();
        int show = 0;
        // For each slot the whole storage list is scanned, and the first goods with a matching
        // position fills the slot.
        for (int i = 0; i < 16; i++)
        {
            show = (CurPage - 1)*16 + i;
            for (int j = 0; j < Num; j++)
            {
                if (UnitySingleton<DataManager>.Instance.StorageGoods[j].PackegPos == show)
                {
                    this.GoodsItem[i].SetData(UnitySingleton<DataManager>.Instance.StorageGoods[j]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Resets all 16 slots and marks those past capacity with "Icon_0020". With capacity 20 on page
    /// 2, the excess is 32 - 20 = 12, so slots 4..15 are marked. On page 3 the excess is 28, which
    /// is 16 or more, so every slot is marked.
    /// </summary>
    public void InItPackage()
    {
        int maxnum = UnitySingleton<DataManager>.Instance.MaxStorageNum;
        if (CurPage*16 <= maxnum)
        {
            for (int i = 0; i < 16; i++)
            {
                this.GoodsItem[i].InitCompent();
            }
        }
        else if (CurPage*16 > maxnum)
        {
            if ((CurPage*16 - maxnum) >= 16)
            {
                for (int i = 0; i < 16; i++)
                {
                    this.GoodsItem[i].InitCompent();
                    this.GoodsItem[i].SetIcon("Icon_0020");
                }
            }
            else
            {
                int index = CurPage*16 - maxnum;
                for (int i = 0; i < 16; i++)
                {
                    this.GoodsItem[i].InitCompent();
                    if (i >= (16 - index))
                    {
                        this.GoodsItem[i].SetIcon("Icon_0020");
                    }
                }
            }
        }
        // While an unlock runs and this page reaches past capacity, the first locked slot gets the
        // countdown. For capacity 20 on page 2, pos is 20 - 16 = 4. Pages after the one holding
        // that slot give a negative pos and are skipped.
        if (UnitySingleton<DataManager>.Instance.nUnlockRemainTime >
            (int) (UnitySingleton<GameApp>.Instance.ServerTime/1000) && CurPage*16 > maxnum)
        {
            int pos = maxnum - ((CurPage - 1)*16);
            if (pos >= 0)
            {
                int leftTime = UnitySingleton<DataManager>.Instance.nUnlockRemainTime -
                               (int) (UnitySingleton<GameApp>.Instance.ServerTime/1000);
                int time = 0;
                if (maxnum < UnitySingleton<DataManager>.Instance.GridsConfing.depotgrids.girds.Count)
                {
                    time = UnitySingleton<DataManager>.Instance.GridsConfing.depotgrids.girds[maxnum].time;
                }
                this.GoodsItem[pos].SetGridTime(leftTime);
            }
        }
    }
}
