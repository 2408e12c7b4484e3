/*
 * Shows DataManager's godsReward list in a scrolling grid of 20 reward items, cloned once from a
 * hidden template. Show(index) builds the items on first use, fills them from a start near index
 * and then opens the window. UIDragControl gets the total count, the page size and the start, and
 * its page callback refills the grid through OnUpdatePage and ShowPage.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGodsRewards : UIWindow
{
    private bool bInit = false;
    private List<Item_GodsReward> rewardList = new List<Item_GodsReward>();
    private int MaxItemNum = 20;
    private int PageItemNum = 0;
    /// <summary>
    /// Copied when the window object is created, so later changes to the source list are not seen.
    /// </summary>
    private List<GodsReward> ShowList = new List<GodsReward>(DataManager.Instance.godsCemtery.godsCemtery.godsReward.ToArray());
    int ShowIndex = 0;

	int curReward = 0;

    private UILabel labName;
    private UILabel labExp;
    private UILabel labLife;
    private GameObject rewards;
    private UIGrid grid;
    private UIDragControl drag;

    void InitCompent()
    {
        if (bInit)
        {
            // Repeat calls only reset ShowIndex, because the items already exist.
            ShowIndex = 0;
			return;
        }
        bInit = true;
        rewards = transform.FindChild("Item_Reward").gameObject;
        rewards.SetActive(false);
        grid = transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        drag = transform.FindChild("Panel").GetComponent<UIDragControl>();
        // Page size is 20 / 4 = 5.
        PageItemNum = MaxItemNum / 4;
        for (int i = 0; i < MaxItemNum; i++)
        {
            GameObject obj = (GameObject)Instantiate(rewards);
            obj.transform.parent = grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.name = "Reward_Item" + Helper.IntToString(i, 2);
            Item_GodsReward itemReward = obj.GetComponent<Item_GodsReward>();
            rewardList.Add(itemReward);
        }
    }
	
	public void Show(int index)
	{
		InitCompent();
		InitData(index);
		Show ();
	}

    public void InitData(int index)
    {
        // A start within the last four entries uses the last page instead. For example, with 30
        // entries, index 27 starts at 25.
        if (index <= ShowList.Count - 4)
        {
            // When all 20 items can be filled they are. Otherwise the surplus is hidden; for
            // example, 30 entries from 15 fills 15 and hides 5.
            if (rewardList.Count + index < ShowList.Count)
            {
                for (int i = 0; i < rewardList.Count; i++)
                {
                    rewardList[i].Show();
                    rewardList[i].InitData(ShowList[i + index]);
                }
            }
            else
            {
                for (int i = 0; i < (ShowList.Count - index); i++)
                {
                    rewardList[i].Show();
                    rewardList[i].InitData(ShowList[i + index]);
                }
                for (int i = (ShowList.Count - index); i < rewardList.Count; i++)
                {
                    rewardList[i].Hide();
                }
            }
            drag.Init(ShowList.Count, PageItemNum, index);
        }
        else
        {
            int start = Mathf.Max(0, ShowList.Count - PageItemNum);
            for (int i = 0; i < ShowList.Count - start; i++)
            {
                rewardList[i].Show();
                rewardList[i].InitData(ShowList[i + start]);
            }
            for (int i = ShowList.Count - start; i < rewardList.Count; i++)
            {
                rewardList[i].Hide();
            }
            drag.Init(ShowList.Count, PageItemNum, start);
        }

        // The grid layout and drag state are reset after every refill.
        grid.repositionNow = true;
        drag.ReSetItem();
    }

    public override void OnUpdatePage(int index)
    {
        ShowPage(index);
    }

    public void UpDateInfo()
    {
        ShowPage(ShowIndex);
    }

    void ShowPage(int index)
    {
		// Keeps the start so UpDateInfo can refill the same page. Items past the list end are
		// hidden.
		ShowIndex = index;
        for (int i = 0; i < MaxItemNum; i++)
		{
			if (index < ShowList.Count)
			{
				rewardList[i].Show();
                rewardList[i].InitData(ShowList[ShowIndex + i]);
				index ++;
			}
			else
			{
				rewardList[i].Hide();
			}
		}
		
		grid.repositionNow = true;
    	drag.ReSetItem();

    }
    #region UI事件监听
    
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                switch (name)
                {
                    case "Button_Close":
                        {
                            Hide();
                        }
                        break;
                    default:
                        break;
                }
                break;
        }
    }
    #endregion
}
