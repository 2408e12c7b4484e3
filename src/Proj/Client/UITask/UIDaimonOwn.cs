/*
 * Shows the main player's daimons in a fixed pool of 20 pooled item slots, in one of two modes: a
 * Pass mode where clicking a slot sends equip or unequip requests, and an Upgrade mode where
 * clicking opens the daimon detail and swallow view. SetObj must supply the grid, drag control and
 * item prefab before the first Show, because InitCompent builds the slots from them only once.
 * ShowDaimonList sorts the player's list in place, fills the slots and then calls ReshDaimonList,
 * while OnUpdatePage refills the same slots for a later page starting at a given list index.
 * CurChooseNum, EquipList and curType are shared by all of these and decide which slots may be
 * equipped or dragged.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Games.Item;
using Games.MagicDaimon;

/// <summary>
/// A window whose slot objects are created lazily on first Show and kept for the window's lifetime;
/// Hide only blanks them.
/// </summary>
public class UIDaimonOwn : UIWindow
{
    /// <summary>
    /// Optional: when null, InitData skips grid repositioning and drag-control paging entirely.
    /// </summary>
    UIDragControl DragControl;
    /// <summary>
    /// Parent of every instantiated slot; must be set through SetObj before InitCompent runs or the
    /// slot loop fails.
    /// </summary>
    UIGrid Grid;
    /// <summary>
    /// Target local position given to the grid's SpringPosition every time the list is rebuilt.
    /// </summary>
    Vector3 GridPos;

    UILabel OwnLabel;
    UILabel ChooseLabel;

    /// <summary>
    /// Guards InitCompent so labels are looked up and slots instantiated only on the first Show.
    /// </summary>
    bool bInit = false;
    /// <summary>
    /// Number of pooled slots; the list logic compares this pool size against the player's daimon
    /// count to decide whether every slot is used.
    /// </summary>
    int DaimonMaxItemNum = 20;
    /// <summary>
    /// Slot i is named "MagicItemNN" with NN = i, so a click name maps straight back to an index in
    /// this list.
    /// </summary>
    List<UIMagicItem> DaimonItemList = new List<UIMagicItem>();

    /// <summary>
    /// Local count of equipped daimons, seeded from the player in InitData and then adjusted by
    /// clicks before the server confirms; equality with UnlockDaimonNum means every unlocked
    /// position is taken.
    /// </summary>
    int CurChooseNum;
    /// <summary>
    /// Prop types of every equipped daimon (pos != 0); an unequipped daimon whose prop type is
    /// already here is kept unequippable.
    /// </summary>
    List<string> EquipList = new List<string>();

    GameObject Btn_GetDaimon;

    GameObject objItem;

    /// <summary>
    /// Mode used by click handling and paging; ShowDaimonList sets it only after InitData has
    /// already run with the new type.
    /// </summary>
    int curType = (int)EM_RandomAttrType.EM_RandomDaimon_Pass;

    /// <summary>
    /// Finds the labels and the get-daimon button and instantiates DaimonMaxItemNum copies of
    /// objItem under Grid at zero offset and unit scale.
    /// </summary>
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            OwnLabel = transform.FindChild("DownLable/HaveMagic_Num").GetComponent<UILabel>();
            ChooseLabel = transform.FindChild("DownLable/ChosenMagic_Num").GetComponent<UILabel>();

            Btn_GetDaimon = transform.FindChild("Btn_GetDaimon").gameObject;

            for (int i = 0; i < DaimonMaxItemNum; ++i)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(objItem);
                obj.transform.parent = Grid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                // The two-digit suffix from Helper.IntToString is what _OnClick parses back into a
                // slot index, e.g. slot 7 gets "MagicItem07".
                obj.name = "MagicItem" + Helper.IntToString(i, 2);
                UIMagicItem tmpItem = obj.GetComponent<UIMagicItem>();
                DaimonItemList.Add(tmpItem);
            }

            GridPos = new Vector3(5.296875f, 300.7121f, -10);
        }
    }

    /// <summary>
    /// Base Show runs first, then the one-time component setup, so every later call finds the slots
    /// already built.
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitCompent();
    }
    
    /// <summary>
    /// Entry point for opening the list in a given mode; type is expected to be the Pass or Upgrade
    /// value of EM_RandomAttrType.
    /// </summary>
    public void ShowDaimonList(int type)
    {
        Show();

        // InitData receives the type directly because curType still holds the previous mode at
        // this point.
        InitData(type);

        curType = type;
    }

    /// <summary>
    /// Every pooled slot is reset with SetNullInfo before the window closes, so no stale daimon
    /// data stays in a slot.
    /// </summary>
    public override void Hide()
    {
        for (int i = 0; i < DaimonItemList.Count; ++i )
        {
            DaimonItemList[i].SetNullInfo();
        }
        base.Hide();
    }

    /// <summary>
    /// Must be called before the first Show; InitCompent instantiates from itemobj and parents to
    /// grid.
    /// </summary>
    public void SetObj(UIDragControl dragcontrol, UIGrid grid, GameObject itemobj)
    {
        DragControl = dragcontrol;
        Grid = grid;
        objItem = itemobj;
    }

    /// <summary>
    /// Rebuilds all slot contents for the first page from the player's list, then refreshes labels,
    /// the get-daimon button and the drag control.
    /// </summary>
    void InitData(int type)
    {
        // Sorting in place changes the order of the player's shared list, so slot i and list index
        // i line up for this page and for ReshDaimonList.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Sort(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ComperQuality);

        CurChooseNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetCurEquipDaimonNum();

        bool IsFull = false;
        // IsFull means no further daimon can be equipped, e.g. 3 equipped with UnlockDaimonNum 3;
        // it greys out every unequipped slot below.
        if (CurChooseNum == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
        {
            IsFull = true;
        }

        // Same rebuild as UpEquipDaimon, done here so ReshDaimonList sees the current equip state.
        EquipList.Clear();
        for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count;++i )
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
            {
                EquipList.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].GetPropType());
            }
        }

        // Pass mode shows equip state and the drag button; any type other than Pass or Upgrade
        // leaves the slots untouched but still updates the labels below.
        if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
        {
            // With more daimons than slots, only the first 20 after sorting are shown; later pages
            // come through OnUpdatePage.
            if (DaimonItemList.Count < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
            {
                for (int i = 0; i < DaimonItemList.Count; ++i)
                {
                    DaimonItemList[i].gameObject.SetActive(true);
                    // Each slot is given the daimon at the same list index.
                    DaimonItemList[i].SetDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i], (int)EM_RandomAttrType.EM_RandomDaimon_Pass);
                    // Daimons of type DAIMON_ADD_EXP are never equippable or draggable in either
                    // mode.
                    if (!DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                    {
                        // A nonzero pos marks the daimon as already equipped; its slot shows the
                        // equipped label and cannot be equipped again.
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_ALREADY, true);
                            DaimonItemList[i].SetCanBEquip(false);
                        }
                        else
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                            // When all unlocked positions are taken, an unequipped daimon gets
                            // neither equip permission nor its drag button.
                            if (IsFull)
                            {
                                DaimonItemList[i].SetCanBEquip(false);
                                DaimonItemList[i].ShowBtnGrag(false);
                            }
                            else
                            {
                                DaimonItemList[i].SetCanBEquip(true);
                                DaimonItemList[i].ShowBtnGrag(true);
                            }
                        }
                    }
                    else
                    {
                        DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO,false);
                        DaimonItemList[i].SetCanBEquip(false);
                        DaimonItemList[i].ShowBtnGrag(false);
                    }
                }
             }
             else if (DaimonItemList.Count >= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
             {
                 for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count; ++i)
                 {
                     DaimonItemList[i].gameObject.SetActive(true);
                     DaimonItemList[i].SetDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i], (int)EM_RandomAttrType.EM_RandomDaimon_Pass);
                     if (!DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                     {
                         if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
                         {
                             DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_ALREADY, true);
                             DaimonItemList[i].SetCanBEquip(false);
                         }
                         else
                         {
                             DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                             if (IsFull)
                             {
                                 DaimonItemList[i].SetCanBEquip(false);
                                 DaimonItemList[i].ShowBtnGrag(false);
                             }
                             else
                             {
                                 DaimonItemList[i].SetCanBEquip(true);
                                 DaimonItemList[i].ShowBtnGrag(true);
                             }
                         }
                     }
                     else
                     {
                         DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                         DaimonItemList[i].SetCanBEquip(false);
                         DaimonItemList[i].ShowBtnGrag(false);
                     }
                 }
                 for (int i = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count; i < DaimonItemList.Count; ++i )
                 {
                     DaimonItemList[i].SetNullInfo();
                 }
             }
             // Tightens the states just set by also excluding daimons whose prop type is already
             // equipped.
             ReshDaimonList((int)EM_RandomAttrType.EM_RandomDaimon_Pass);
        }
        else if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Upgrade)
        {
            // Upgrade mode repeats the Pass layout with the upgrade label, and never touches the
            // drag button.
            if (DaimonItemList.Count < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
            {
                for (int i = 0; i < DaimonItemList.Count; ++i)
                {
                    DaimonItemList[i].gameObject.SetActive(true);
                    // The info is set with the Pass type even in Upgrade mode.
                    DaimonItemList[i].SetDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i], (int)EM_RandomAttrType.EM_RandomDaimon_Pass);
                    if (!DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                    {
                        // Non-exp daimons get the upgrade-grey state on; exp daimons have it
                        // switched off in the else branch below.
                        DaimonItemList[i].ShowUpgradeGray(true);
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, true);
                            DaimonItemList[i].SetCanBEquip(false);
                        }
                        else
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, false);
                            if (IsFull)
                            {
                                DaimonItemList[i].SetCanBEquip(false);
                            }
                            else
                            {
                                DaimonItemList[i].SetCanBEquip(true);
                            }
                        }
                    }
                    else
                    {
                        DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, false);
                        DaimonItemList[i].ShowUpgradeGray(false);
                        DaimonItemList[i].SetCanBEquip(false);
                    }
                }
            }
            else if (DaimonItemList.Count >= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
            {
                for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count; ++i)
                {
                    DaimonItemList[i].gameObject.SetActive(true);
                    DaimonItemList[i].SetDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i], (int)EM_RandomAttrType.EM_RandomDaimon_Pass);
                    if (!DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                    {
                        DaimonItemList[i].ShowUpgradeGray(true);
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, true);
                            DaimonItemList[i].SetCanBEquip(false);
                        }
                        else
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, false);
                            if (IsFull)
                            {
                                DaimonItemList[i].SetCanBEquip(false);
                            }
                            else
                            {
                                DaimonItemList[i].SetCanBEquip(true);
                            }
                        }
                    }
                    else
                    {
                        DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, false);
                        DaimonItemList[i].ShowUpgradeGray(false);
                        DaimonItemList[i].SetCanBEquip(false);
                    }
                }
                for (int i = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count; i < DaimonItemList.Count; ++i)
                {
                    DaimonItemList[i].SetNullInfo();
                }
            }
            // Upgrade mode also passes its own type, so ReshDaimonList leaves the drag buttons
            // alone.
            ReshDaimonList((int)EM_RandomAttrType.EM_RandomDaimon_Upgrade);
        }
        // The get-daimon button is shown only when the player owns no daimon at all.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count == 0)
        {
            Btn_GetDaimon.SetActive(true);
        }
        else
        {
            Btn_GetDaimon.SetActive(false);
        }
        
        // Shows owned count over cell capacity, e.g. 7 daimons in 30 cells reads "7/30".
        OwnLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count.ToString() + "/" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurDaimonCellNum.ToString();
        ChooseLabel.text = CurChooseNum.ToString();
        // The grid is repositioned and sprung back to GridPos only when a drag control exists,
        // then the drag control is reset for the full daimon count.
        if (DragControl != null)
        {
            Grid.repositionNow = true;
            if (Grid.transform.GetComponent<SpringPosition>() == null)
            {
                Grid.transform.gameObject.AddComponent<SpringPosition>();
            }
            Grid.transform.GetComponent<SpringPosition>().target = GridPos;
            // Passes the total daimon count as the item count; later page changes come back
            // through OnUpdatePage.
            DragControl.Init(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count, (int)EM_ItemType.Daimon, 0);
            DragControl.ReSetItem();
        }
    }

    /// <summary>
    /// Only click events are handled; every other event type is ignored.
    /// </summary>
    public override void OnUIEvent(string name,EUIEvent envent)
    {
        switch ((EUIEvent)envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    /// <summary>
    /// Handles slot clicks by parsing the slot index from the name, and the get-daimon button by
    /// opening the enhance page.
    /// </summary>
    void _OnClick(string btnname)
    {
        if (btnname.StartsWith("MagicItem"))
        {
            // The index is the slot position, not a list index; on later pages the slot's DaimonID
            // identifies the daimon, e.g. "MagicItem07" gives slot 7.
            int index = int.Parse(btnname.Replace("MagicItem", string.Empty));
            if (curType == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
            {
                // When full, an equipped slot can still be unequipped; an equip request is sent
                // without any local change, leaving the outcome to the server.
                if (CurChooseNum == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
                {
                    if (DaimonItemList[index].GetIsEquip())
                    {
                        MSGC2S_DAIMON_UNEQUIP proto = new MSGC2S_DAIMON_UNEQUIP();
                        proto.id = DaimonItemList[index].DaimonID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(proto));

                        // The count and slot state are updated at once, without waiting for a
                        // server reply.
                        CurChooseNum -= 1;

                        DaimonItemList[index].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                        DaimonItemList[index].SetCanBEquip(true);
                    }
                    else
                    {
                        MSGC2S_DAIMON_EQUIP proto = new MSGC2S_DAIMON_EQUIP();
                        proto.id = DaimonItemList[index].DaimonID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(proto));
                    }
                }
                else if (CurChooseNum < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
                {
                    if (DaimonItemList[index].GetIsEquip())
                    {
                        MSGC2S_DAIMON_UNEQUIP proto = new MSGC2S_DAIMON_UNEQUIP();
                        proto.id = DaimonItemList[index].DaimonID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(proto));

                        CurChooseNum -= 1;

                        DaimonItemList[index].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                        DaimonItemList[index].SetCanBEquip(true);
                    }
                    else
                    {
                        MSGC2S_DAIMON_EQUIP proto = new MSGC2S_DAIMON_EQUIP();
                        proto.id = DaimonItemList[index].DaimonID;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(proto));

                        // The equip request is always sent, but the local count and the equipped
                        // label change only when the slot was marked equippable.
                        if (DaimonItemList[index].GetCanBEquip())
                        {
                            CurChooseNum += 1;
                            DaimonItemList[index].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_ALREADY, true);
                            DaimonItemList[index].SetCanBEquip(false);
                        }
                    }
                }
                // Refreshes the chosen-count label after any local change to CurChooseNum.
                ChooseLabel.text = CurChooseNum.ToString();
            }
            else if (curType == (int)EM_RandomAttrType.EM_RandomDaimon_Upgrade)
            {
                // In Upgrade mode an exp-type daimon only shows a one-button tip from DataManager
                // string 121809.
                if (DaimonItemList[index].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(PopTipStyle.Style_1Button, UnitySingleton<DataManager>.Instance.GetString(121809));
                }
                else
                {
                    // Looks up the full daimon by the slot's DaimonID, hands it to the daimon
                    // window, then switches that window to the swallow view.
                    UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonItemList[index].DaimonID));
                    UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowSwallow();
                }
            }
        }
        // Checked separately from the slot prefix, since no slot name equals this button name.
        if (btnname.Equals("Btn_GetDaimon"))
        {
            UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowUI((int)DaimonPageEnum.EM_DAIMON_ENHANCE);
        }
    }

    /// <summary>
    /// Recomputes equip permission for unequipped slots from EquipList: a slot is equippable only
    /// if its prop type is not yet equipped and it is not DAIMON_ADD_EXP; drag buttons change only
    /// in Pass mode.
    /// </summary>
    public void ReshDaimonList(int type)
    {
        // When every slot is filled, all slots are checked and each DaimonID is looked up through
        // GetDaimonByID.
        if (DaimonItemList.Count < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
        {
            for (int i = 0; i < DaimonItemList.Count; ++i)
            {
                if (!DaimonItemList[i].GetIsEquip())
                {
                    if (!EquipList.Contains(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonItemList[i].DaimonID).GetPropType()) && !DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                    {
                        DaimonItemList[i].SetCanBEquip(true);
                        if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
                        {
                            DaimonItemList[i].ShowBtnGrag(true);
                        }
                    }
                    else
                    {
                        DaimonItemList[i].SetCanBEquip(false);
                        if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
                        {
                            DaimonItemList[i].ShowBtnGrag(false);
                        }
                    }
                }
            }
        }
        else
        {
            // Otherwise only the first Count slots are checked, and only while the slot still
            // shows the daimon at the same list index.
            for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count; ++i)
            {
                // After paging, slot i may hold a different daimon than list entry i; such slots
                // are skipped.
                if (DaimonItemList[i].DaimonID == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].id)
                {
                    if (!DaimonItemList[i].GetIsEquip())
                    {
                        if (!EquipList.Contains(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonItemList[i].DaimonID).GetPropType()) && !DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                        {
                            DaimonItemList[i].SetCanBEquip(true);
                            if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
                            {
                                DaimonItemList[i].ShowBtnGrag(true);
                            }
                        }
                        else
                        {
                            DaimonItemList[i].SetCanBEquip(false);
                            if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
                            {
                                DaimonItemList[i].ShowBtnGrag(false);
                            }
                        }
                    }
                }
            }
        }
        // A final pass when full: any unequipped slot still marked equippable is switched off,
        // e.g. with 3 of 3 used every remaining unequipped slot is greyed.
        if (CurChooseNum == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
        {
            for (int i = 0; i < DaimonItemList.Count; ++i)
            {
                if (!DaimonItemList[i].GetIsEquip() && DaimonItemList[i].GetCanBEquip())
                {
                    DaimonItemList[i].SetCanBEquip(false);
                    if (type == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
                    {
                        DaimonItemList[i].ShowBtnGrag(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds EquipList from the player's current positions without touching any slot;
    /// ReshDaimonList and ShowDaimonPage read the result.
    /// </summary>
    public void UpEquipDaimon()
    {
        EquipList.Clear();
        for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count;++i )
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
            {
                EquipList.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].GetPropType());
            }
        }
    }

    /// <summary>
    /// Called with the list index of the first daimon on the new page.
    /// </summary>
    public override void OnUpdatePage(int index)
    {
        ShowDaimonPage(index);
    }

    /// <summary>
    /// Refills all 20 slots with the daimons starting at index, using curType for the mode and the
    /// current CurChooseNum for the full check.
    /// </summary>
    void ShowDaimonPage(int index)
    {
        bool IsFull = false;
        if (CurChooseNum == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
        {
            IsFull = true;
        }

        if (curType == (int)EM_RandomAttrType.EM_RandomDaimon_Pass)
        {
            for (int i = 0; i < DaimonMaxItemNum; ++i)
            {
                // index advances once per filled slot; e.g. index 20 with 27 daimons fills slots 0
                // to 6 with entries 20 to 26 and hides slots 7 to 19.
                if (index < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
                {
                    DaimonItemList[i].gameObject.SetActive(true);
                    DaimonItemList[i].SetDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[index], (int)EM_RandomAttrType.EM_RandomDaimon_Pass);
                    if (!DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                    {
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[index].pos != 0)
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_ALREADY, true);
                            DaimonItemList[i].SetCanBEquip(false);
                        }
                        else
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                            if (IsFull)
                            {
                                DaimonItemList[i].SetCanBEquip(false);
                                DaimonItemList[i].ShowBtnGrag(false);
                            }
                            else
                            {
                                DaimonItemList[i].SetCanBEquip(true);
                                DaimonItemList[i].ShowBtnGrag(true);
                                // Unlike InitData, paging applies the prop-type rule inline: an
                                // unequipped daimon sharing a prop type with an equipped one loses
                                // equip and drag.
                                if (EquipList.Contains(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[index].GetPropType()) && !DaimonItemList[i].GetIsEquip())
                                {
                                    DaimonItemList[i].SetCanBEquip(false);
                                    DaimonItemList[i].ShowBtnGrag(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_NO, false);
                        DaimonItemList[i].SetCanBEquip(false);
                        DaimonItemList[i].ShowBtnGrag(false);
                    }
                    // Moves to the next list entry only after a slot has been filled.
                    ++index;
                }
                else
                {
                    // Slots past the end of the list are hidden and their DaimonID is zeroed.
                    DaimonItemList[i].gameObject.SetActive(false);
                    DaimonItemList[i].DaimonID = 0;
                }
            }
        }
        else if (curType == (int)EM_RandomAttrType.EM_RandomDaimon_Upgrade)
        {
            // Upgrade paging mirrors the Pass branch with the upgrade label and no drag-button
            // changes.
            for (int i = 0; i < DaimonMaxItemNum; ++i)
            {
                if (index < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count)
                {
                    DaimonItemList[i].gameObject.SetActive(true);
                    DaimonItemList[i].SetDaimonInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[index], (int)EM_RandomAttrType.EM_RandomDaimon_Pass);
                    if (!DaimonItemList[i].GetDaimonType().Equals(MagicDaimonMgr.DAIMON_ADD_EXP))
                    {
                        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[index].pos != 0)
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, true);
                            DaimonItemList[i].SetCanBEquip(false);
                        }
                        else
                        {
                            DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, false);
                            if (IsFull)
                            {
                                DaimonItemList[i].SetCanBEquip(false);
                            }
                            else
                            {
                                DaimonItemList[i].SetCanBEquip(true);
                                // Same prop-type exclusion as in Pass paging, without the drag
                                // button.
                                if (EquipList.Contains(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[index].GetPropType()) && !DaimonItemList[i].GetIsEquip())
                                {
                                    DaimonItemList[i].SetCanBEquip(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Exp-type daimons get the upgrade label without the equipped flag, have
                        // the grey state turned off, and are never equippable.
                        DaimonItemList[i].ShowEquipLable(MagicGrade.MAGICGRADE_EQUIP_UPGRADE, false);
                        DaimonItemList[i].ShowUpgradeGray(false);
                        DaimonItemList[i].SetCanBEquip(false);
                    }
                    ++index;
                }
                else
                {
                    DaimonItemList[i].gameObject.SetActive(false);
                    DaimonItemList[i].DaimonID = 0;
                }
            }
        }
    }
}
