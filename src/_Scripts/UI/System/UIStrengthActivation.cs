/*
 * Shows a window listing the strength activation tiers read from the data manager's configuration,
 * and marks each tier as active when all ten equipped items are strengthened to at least that
 * tier's level. OpenUI runs the steps in order: Show, which also looks up the child objects once;
 * GetEquipStrengthLevel, which fills the shared level array; GetLevelMin, which reduces that array
 * to curminlevel; and InitData, which builds or refreshes the rows from curminlevel. InitData then
 * stacks the rows by their text height and allows dragging only when the content is taller than
 * the panel's clip area.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStrengthActivation : UIWindow {
    /// <summary>
    /// The panel.
    /// </summary>
    private UIPanel Panel;

    /// <summary>
    /// The table.
    /// </summary>
	private GameObject Table;

    /// <summary>
    /// The item object.
    /// </summary>
    private GameObject ItemObj;

    /// <summary>
    /// The b init.
    /// </summary>
    private bool bInit = false;

    /// <summary>
    /// The item list.
    /// </summary>
    private List<StrengthActItem> ItemList = new List<StrengthActItem>();

    /// <summary>
    /// The stratpos.
    /// </summary>
    private Vector3 stratpos;

    /// <summary>
    /// The stratclip.
    /// </summary>
    private Vector4 stratclip;

    /// <summary>
    /// The level.
    /// </summary>
    private int[] level = new int[10];

    /// <summary>
    /// The curminlevel.
    /// </summary>
    private int curminlevel;

    /// <summary>
    /// Inits the compent.
    /// </summary>
    private void InitCompent()
    {
        // The lookups run only once, because reopening the window reuses the same hierarchy. The
        // template row is hidden so that only clones appear in the table.
        if (!bInit)
        {
            Panel = transform.FindChild("Panel").GetComponent<UIPanel>();
            Table = Panel.transform.FindChild("Table").gameObject;
            ItemObj = Table.transform.FindChild("StrengthItem").gameObject;
            ItemObj.SetActive(false);
            bInit = true;
            // The panel's position and clip range are recorded before any dragging, so InitData
            // can put the list back at its starting scroll position on every open.
            stratpos = Panel.transform.localPosition;
            stratclip = Panel.clipRange;
        }
    }

    /// <summary>
    /// Opens the U.
    /// </summary>
    public void OpenUI()
    {
        // Show must come first because it runs InitCompent, which assigns Panel, Table and ItemObj
        // for InitData.
        Show();

        GetEquipStrengthLevel();
        // The minimum has to be taken after GetEquipStrengthLevel has refreshed the array, or it
        // would reflect the equipment from the previous open.
        curminlevel = GetLevelMin();
        InitData();
    }

    /// <summary>
    /// Inits the data.
    /// </summary>
    private void InitData()
    {
        // Restores the initial scroll position so a reopened window starts at the top of the list.
        Panel.transform.localPosition = stratpos;
        Panel.clipRange = stratclip;
        string activeinfo = string.Empty;
        bool isallactive = false;

        // On the first open ItemList is empty, so one row is cloned from the template for each
        // configured tier. Later opens reuse the existing rows and pair them with config entries
        // by index.
        if (ItemList.Count < UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList.Count)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList.Count; i++)
            {
                GameObject go = (GameObject)Object.Instantiate(ItemObj);
                go.transform.parent = Table.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ItemObj.transform.localPosition;
                go.transform.name = "StrengthItem" + Helper.IntToString(UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].ID, 2);
                go.SetActive(true);

                StrengthActItem item = go.GetComponent<StrengthActItem>();
                activeinfo = string.Empty;
                isallactive = false;

                if (UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].ProoertyInfoList.Count > 0)
                {
                    activeinfo = PropertyInfo(UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].ProoertyInfoList);
                }

                // A tier counts as active when its level is no higher than the lowest equipped
                // strength level. For example, with a minimum of 5, a tier at level 4 is active
                // and a tier at level 6 is not.
                if (UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].Level <= curminlevel)
                {
                    isallactive = true;
                }

                item.SetInfo(UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].Level, activeinfo, isallactive);

                ItemList.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                activeinfo = string.Empty;
                isallactive = false;

                if (UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].ProoertyInfoList.Count > 0)
                {
                    activeinfo = PropertyInfo(UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].ProoertyInfoList);
                }

                if (UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].Level <= curminlevel)
                {
                    isallactive = true;
                }

                ItemList[i].SetInfo(UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.ActivationLevelList[i].Level, activeinfo, isallactive);
            }
        }
        if (ItemList.Count > 0)
        {
            // Each row positions the next one, so the first row keeps the template's position. The
            // next row's y is this row's y plus its label's y, minus one label height for each
            // extra text line, minus a gap of 10. For example, row y 0, label y -20, three lines
            // and a label scale of 22 give 0 - 20 - 44 - 10 = -74.
            for (int i = 0; i < ItemList.Count - 1; i++)
            {
                UILabel label = ItemList[i].transform.FindChild("LabelAttribute").GetComponent<UILabel>();
                float y = ItemList[i].transform.localPosition.y + label.transform.localPosition.y - (label.GetLineCount() - 1)*label.transform.localScale.y - 10;
                ItemList[i + 1].transform.localPosition = new Vector3(ItemList[i + 1].transform.localPosition.x, y, ItemList[i + 1].transform.localPosition.z);
            }
        }
        // The collider is sized to the laid-out rows. If the content fits inside the clip window's
        // height, dragging is turned off so the list can't be pulled around.
        NGUITools.AddWidgetCollider(Table);
        if (Table.GetComponent<BoxCollider>().size.y <= Panel.clipRange.w)
        {
            Table.GetComponent<UIDragPanelContents>().enabled = false;
        }
        else
        {
            Table.GetComponent<UIDragPanelContents>().enabled = true;
        }
    }

    /// <summary>
    /// 获取装备的强化等级
    /// </summary>
    private void GetEquipStrengthLevel()
    {
        //  主角对象
        for (int i = 1; i < 11; i++)
        {
            // Equipment slots 1 to 10 map to array indices 0 to 9. An empty slot counts as level
            // 0, so any empty slot makes the minimum 0 and no tier above 0 becomes active.
            level[i - 1] = 0;
            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(i);
            if (goods != null)
            {
                level[i - 1] = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
            }
            else
            {
                level[i - 1] = 0;
            }
        }
    }

    /// <summary>
    /// 取最小值
    /// </summary>
    /// <returns></returns>
    private int GetLevelMin()
    {
        // The scan starts from the first slot's level and keeps the smallest value. For example,
        // levels {3, 5, 2, …} return 2.
        int level_temp = level[0];
        for (int i = 0; i < level.Length; i++)
        {
            if (level[i] < level_temp)
            {
                level_temp = level[i];
            }
        }
        return level_temp;
    }
    
    /// <summary>
    /// 属性加成文本。
    /// </summary>
    /// <param name="Listinfo"></param>
    /// <returns></returns>
    private string PropertyInfo(List<ProoertyInfo> Listinfo)
    {
        string allAddvalue = string.Empty;
        for (int i = 0; i < Listinfo.Count; i++)
        {
            // Each entry's AddType string is parsed as an EmACTIVATIONTYPE member name. Enum.Parse
            // throws if the string is not a member name. Each entry becomes one "name+value" line
            // ending in a newline, and those lines give the label the line count used for row
            // layout.
            allAddvalue +=
            UnitySingleton<DataManager>.Instance.StrengthActivationConfiger.GetPropName((EmACTIVATIONTYPE)System.Enum.Parse(typeof(EmACTIVATIONTYPE), Listinfo[i].AddType))
            + "+" + Listinfo[i].addValue + "\n";
        }
        return allAddvalue;
    }

    public override void Show()
    {
        base.Show();
        // The base window is shown before the child lookups run.
        InitCompent();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    // Only a click on the OK button is handled, and it closes the window. All
                    // other events are ignored.
                    if (name.Equals("Btn_OK"))
                    {
                        Hide();
                    }
                }
                break;
            default:
                break;
        }
    }
}
