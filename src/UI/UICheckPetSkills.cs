/*
 * Lists the pet skills of one type from DataManager's petcon.skills in a scrolling grid, with
 * three checkboxes switching among types 1, 2 and 3. Show caches the widgets and calls
 * InitData(1). InitData resets the scroll panel, creates one list item per configured skill when
 * the pool is too small, and shows the matching skills in config order. Clicking the tab of the
 * type already shown does nothing; any other tab rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using P2_BuyPet;


public class UICheckPetSkills : UIWindow
{
    /// <summary>
    /// Guards the one-time widget lookup in InitCompent.
    /// </summary>
    bool bInit;
    private GameObject ItemObj;
    private UIGrid grid;
    private UIPanel uiPanel;
    private UICheckbox check1;
    private UICheckbox check2;
    private UICheckbox check3;
    private SpringPanel sprPanel;
    private int curType;
    private Vector3 GridPos;
    /// <summary>
    /// Pool of item scripts reused by every InitData call; it grows only when it holds fewer items
    /// than the configured skill count.
    /// </summary>
    private List<CheckPetSkillItem> ItemList = new List<CheckPetSkillItem>();

    void InitCompent()
    {
        if (!bInit)
        {
            ItemObj = transform.FindChild("Item").gameObject;
            uiPanel = transform.FindChild("panel").GetComponent<UIPanel>();
            grid = uiPanel.transform.FindChild("Grid").GetComponent<UIGrid>();
            check1 = transform.FindChild("BtnSkill1").GetComponent<UICheckbox>();
            check2 = transform.FindChild("BtnSkill2").GetComponent<UICheckbox>();
            check3 = transform.FindChild("BtnSkill3").GetComponent<UICheckbox>();

            bInit = true;
            GridPos = grid.transform.localPosition;
        }
        // The template item is hidden on every call so it never shows as a list entry.
        ItemObj.SetActive(false);
    }

    /// <summary>
    /// Fills the grid with the skills of the given type and records that type in curType, which
    /// _OnClik uses to ignore clicks on the active tab.
    /// </summary>
    void InitData(int type)
    {
        curType = type;
        check1.isChecked = true;
        check2.isChecked = false;
        check3.isChecked = false;

        //复位
        if (sprPanel == null)
        {
            // The SpringPanel is found once and disabled, so that a spring motion still running
            // cannot move the panel after the reset below.
            sprPanel = uiPanel.GetComponent<SpringPanel>();
        }
        if (sprPanel != null)
        {
            sprPanel.enabled = false;
        }

        // The fixed clip range and position move the list back to its starting scroll position on
        // every call.
        uiPanel.clipRange = new Vector4(0f, -29f, 991f, 488f);        
        uiPanel.transform.localPosition = new Vector3(0f, 0f, -30f);

        // When the pool is short, a full set of items is created (one per configured skill), named
        // Item0 upward, placed under the grid and left inactive.
        if (ItemList.Count < UnitySingleton<DataManager>.Instance.petcon.skills.Count)
        {
            for (int i = 0; i < UnitySingleton<DataManager>.Instance.petcon.skills.Count; ++i)
            {
                GameObject item = Instantiate(ItemObj) as GameObject;
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.transform.name = "Item" + i;
                item.SetActive(false);
                CheckPetSkillItem script = item.GetComponent<CheckPetSkillItem>();
                ItemList.Add(script);
            }
        }

        // j counts matches, so matching skills fill the items from the front; e.g. skill types [1,
        // 2, 1] with type 1 put the levels of skills 0 and 2 into items 0 and 1, and item 2 is
        // hidden below.
        int j = 0;
        for (int i = 0; i < ItemList.Count; ++i)
        {
            if (UnitySingleton<DataManager>.Instance.petcon.skills[i].Type == type)
            {
                ItemList[j].SetInfo(UnitySingleton<DataManager>.Instance.petcon.skills[i].level);
                ItemList[j].gameObject.SetActive(true);
                ++j;
            }
        }

        for (int i = j; i < ItemList.Count; ++i)
        {
            ItemList[i].gameObject.SetActive(false);
        }

        // Tells the grid to lay out the active items again.
        grid.repositionNow = true;
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
        InitData(1);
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
                _OnClik(name);
                break;
        }
    }

    private void _OnClik(string name)
    {
        switch(name)
        {
            case "BtnSkill1":
                if (curType == 1)
                {
                    return;
                }
                // InitData ticks the first tab, so the checkbox lines after it set the tab that
                // was clicked.
                InitData(1); 
                check1.isChecked = true;
                check2.isChecked = false;
                check3.isChecked = false;
                break;
            case "BtnSkill2":
                if (curType == 2)
                {
                    return;
                }
                InitData(2); 
                check1.isChecked = false;
                check2.isChecked = true;
                check3.isChecked = false;
                break;
            case "BtnSkill3":
                if (curType == 3)
                {
                    return;
                }
                InitData(3); 
                check1.isChecked = false;
                check2.isChecked = false;
                check3.isChecked = true;
                break;
            case "BtnClose":
                Hide();
                break;
        }
    }
}
