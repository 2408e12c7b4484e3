/*
 * Shows a window listing the main player's pending upgrade hints, one row per byte in its UpList,
 * and names and describes each row through string table entries. Rows are pooled: Show rebuilds
 * the list by reusing existing rows, cloning the template row for new ones and hiding any surplus.
 * Clicking a row opens the matching menu. Hints of type 1 or 2 are removed from UpList, and those
 * clicks are recorded in two flags that other code reads through BClickStreng and BClickRefine.
 * Every click then closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIPromote : UIWindow
{
    private UIDragControl DragControl;
    private GameObject BtnItem;
    private UIGrid Grid;
    private bool bClickStreng = false;
    private bool bClickRefine = false;
    private bool bInit = false;
    /// <summary>
    /// Holds the row objects created so far, kept across shows; index j matches UpList[j].
    /// </summary>
    List<GameObject> UiList = new List<GameObject>();
    void InitCompent()
    {
        if (bInit)
            return;

        DragControl = transform.FindChild("ListPanel").GetComponent<UIDragControl>();
        Grid = DragControl.transform.FindChild("Grid").GetComponent<UIGrid>();
        BtnItem = Grid.transform.FindChild("Item").gameObject;
    }

    public override void Show()
    {
        InitCompent();
 
        InitData();
        base.Show();
    }
    void InitData()
    {
        // Counts the rows shown, which equals UpList.Count, or stays 0 when there is no main
        // player; it is passed to DragControl.Init.
        int i = 0;
        if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer()!=null)
        {
            for( int j = 0;j<UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList.Count ;j++)
            {
                if (j < UiList.Count)
                {
                    UiList[j].gameObject.SetActive(true);
                    UiList[j].transform.FindChild("Label").GetComponent<UILabel>().text = GetFountionName(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList[j]);
                    UiList[j].transform.FindChild("Label1").GetComponent<UILabel>().text = GetFountionDesc(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList[j]);

                }
                else
                {
                    // New rows are copies of the template Item, reset to unit scale and zero
                    // position under the grid so UIGrid can lay them out.
                    GameObject obj = Instantiate(BtnItem) as GameObject;
                    obj.transform.parent = Grid.transform;

                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    // The row name carries its index after "Item"; OnUIEvent strips that prefix
                    // and parses the number back to find the hint.
                    obj.name = "Item" + Helper.IntToString(j, 2);
                    obj.transform.FindChild("Label").GetComponent<UILabel>().text = GetFountionName(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList[j]);
                    obj.transform.FindChild("Label1").GetComponent<UILabel>().text = GetFountionDesc(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList[j]);
                    
                    obj.SetActive(true);
                    UiList.Add(obj);
                }
                i++;
            }
            // Surplus pooled rows are hidden, not destroyed, so a longer list can reuse them
            // later.
            if(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList.Count<UiList.Count)
            {
                for (int j = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList.Count; j < UiList.Count; j++)
                {
                    UiList[j].gameObject.SetActive(false);
                }
            }
           

        }
        // Asks the grid to lay out the active rows again after the list changed.
        Grid.repositionNow = true;
        DragControl.Init(i, 4, 0);
        // The flags reset on every Show, so they describe only clicks made since the window was
        // last opened.
        bClickStreng = false;
        bClickRefine = false;
    }
    string GetFountionName(byte type)
    {
        string szName = string.Empty;
        // Name ids start at 100291 and description ids at 100301, so type 2 reads strings 100293
        // and 100303.
        szName = UnitySingleton<DataManager>.Instance.GetString(100291 + type);

        return szName;
    }
    string GetFountionDesc(byte type)
    {
        string szDesc = string.Empty;
        szDesc = UnitySingleton<DataManager>.Instance.GetString(100301 + type);
        return szDesc;
    }
    public override void Hide()
    {
        
        base.Hide();
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIPROMOTE;
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                {
                    int iPos = 0;
                    // A name with no number left after removing "Item" is skipped, and an index at
                    // or past the end of the list is ignored.
                    if (int.TryParse(name.Replace("Item", string.Empty), out iPos))
                    {
                        if (iPos < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList.Count)
                        {
                            switch (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList[iPos])
                            {
                                case 1:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIGRADE);
                                    // Remove drops the first entry equal to 1, so the hint is gone
                                    // on the next Show; types 3 to 8 stay in the list.
                                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList.Remove(1);
                                    bClickStreng = true;
                                    break;
                                case 2:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIREFINE);
                                    UnitySingleton<UIManager>.Instance.GetUIForgin().ShowRefine();
                                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpList.Remove(2);
                                    bClickRefine = true;
                                    break;
                                case 3:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UITITLE);
                                    break;
                                case 4:
                                    UnitySingleton<UIManager>.Instance.NeedShowSkillUP = true;
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UISKILL);
                                    break;
                                case 5:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIPET);
                                    break;
                                case 6:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIDRAGON);
                                    break;
                                case 7:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UICOMPOSE);
                                    break;
                                case 8:
                                    UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIINLAY);
                                    break;
                            }

                        }
                    }
                    // The window closes after every click event, whether or not a row was matched.
                    Hide();

                }
                break;


        }

    }
    public bool BClickStreng()
    {
        return bClickStreng;
    }
     public bool BClickRefine()
    {
        return bClickRefine;
    }
}
