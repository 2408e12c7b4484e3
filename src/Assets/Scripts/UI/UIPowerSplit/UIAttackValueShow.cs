/*
 * Shows a breakdown of combat power, with one row for each entry in the DataManager's
 * PowerSplitInfo.stronger list. The rows are cloned once from a hidden template row, and on every
 * show they are laid out again and rechecked. OpenByMsg first shows the window, so the rows and
 * the label exist. It then writes the total and gives each row the share of the server message
 * that matches its type.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAttackValueShow : UIWindow
{
    //有条件
    //角色：角色  装备： 道具升级 仙魔 称号  被动  宠物  真炎  镶嵌  影子  真甲 真武
    List<AttackValueItem> ItemList = new List<AttackValueItem>();

    UILabel NumSp;

    UIDragControl DragControl;
    UIGrid Grid;
    GameObject ItemObj;

    /// <summary>
    /// Guards the one-time build, so later Show calls do not clone the rows again. The
    /// repositioning, DragControl.Init and CheckCanUp calls after the block run on every call.
    /// </summary>
    bool bInit = false;
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            NumSp = transform.FindChild("AttackValue").GetComponent<UILabel>();
            DragControl = transform.FindChild("ItemList").GetComponent<UIDragControl>();
            Grid = DragControl.transform.FindChild("Grid").GetComponent<UIGrid>();
            ItemObj = Grid.transform.FindChild("Item").gameObject;
            // The template stays hidden, so only its clones appear in the grid.
            ItemObj.SetActive(false);
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.PowerSplitInfo.stronger.Count; ++i)
            {
                GameObject tempObj = (GameObject)GameObject.Instantiate(ItemObj);
                // Each clone is parented to the grid, with scale and position reset, so that
                // UIGrid can lay it out when repositionNow is set.
                tempObj.transform.parent = Grid.transform;
                tempObj.transform.localScale = Vector3.one;
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.SetActive(true);
                AttackValueItem AItem = tempObj.GetComponent<AttackValueItem>();
                AItem.SetInfo(UnitySingleton<DataManager>.Instance.PowerSplitInfo.stronger[i], this);
                ItemList.Add(AItem);
            }

        }
        Grid.repositionNow = true;
        // Given the row count, so it always matches the number of clones.
        DragControl.Init(UnitySingleton<DataManager>.Instance.PowerSplitInfo.stronger.Count, 7);

        for (int i = 0; i < ItemList.Count;++i )
        {
            ItemList[i].CheckCanUp();
        }
    }

    public override void Show()
    {
        InitCompent();

        base.Show();
    }


    void InitAttack(int attackvalue)
    {
        NumSp.text = attackvalue.ToString();
    }

    public override void Hide()
    {
        base.Hide();
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIPOWERSPLIT;
    }
    public  void OpenByMsg(MSGS2C_GETFIGHTPOWER msg)
    {
        // Show must come first, because NumSp and ItemList are only filled by InitCompent.
        Show();
        InitAttack(msg.nTotalFightPower);
        int value = 0;
        for (int i = 0; i < ItemList.Count; ++i)
        {
            // Reset for each row, so a type with no matching case shows 0 rather than the previous
            // row's value. For example, type 1 with recast 100, base 200 and upgrade 50 shows 350.
            value = 0;
            switch (ItemList[i].GetCurType())
            {
                case 1:/*（PROJECT_ID_EQUIP）*/
                    value = msg.nEquipRecastFightPower + msg.nEquipBaseFightPower + msg.nEquipUpgradeFightPower;
                    break;
                case 0: /*（PROJECT_ID_PLAYER）*/
                    value = msg.nRoleBaseFightPower;
                    break;
                case 3:            //称号
                    value = msg.nTitleFightPower;
                    break;
                case 4:            //被动
                    value = msg.nPassivityFightPower;
                    break;
                case 5:            //宠物
                    value = msg.nWingsFightPower;
                    break;
                case 6:            //真炎
                    value = msg.nDragonFightPower;
                    break;
                case 7:            //镶嵌
                    value = msg.nEquipInlayFightPower;
                    break;
                case 9:            //影子
                    value = msg.nDaimonFightPower;
                    break;
            }
            ItemList[i].SetValue(value);
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only a click on BtnClose is handled, and it closes the window.
        if (envent == EUIEvent.OnClick)
        {
            if (name.Equals("BtnClose"))
            {
                Hide();
            }
        }
    }
}
