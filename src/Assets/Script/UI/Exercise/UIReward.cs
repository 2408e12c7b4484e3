/*
 * Builds two grids: one Item_Reward tab per achievement category, and a list of Item_Task rows for
 * the selected category. Show rebuilds both only when the window is not already showing, and
 * ReShow picks the first category with pending rewards. SetGridTask keeps the last category in
 * tBool, so clicking the same tab again does not rebuild the list. listTask maps each row's script
 * index to its item so later updates and button toggles reach the right row.
 */
using UnityEngine;
using Main;
using ExitGames.Client.Photon;
using LitJson;
using System.Collections.Generic;

public class UIReward : UIWindow {

    private bool bInit = false;

    //列表item
    UIGrid taskGrid;
    UIGrid rewardGrid;
    GameObject objReward;
    GameObject objTask;
    UIDragControl uiDragT;
    UIDragControl uiDragR;
    //任务是否有更新
    int tBool = -1;

    /// <summary>
    /// Tab items in creation order, where element i belongs to category i+1.
    /// </summary>
    List<Item_Reward> listReward = new List<Item_Reward>();
    /// <summary>
    /// Keyed by script index. A repeated index replaces the earlier item.
    /// </summary>
    public Dictionary<int, Item_Task> listTask = new Dictionary<int, Item_Task>();

    public void Initcompent()
    {
        if (bInit)
            return;

        bInit = true;
        
        rewardGrid = transform.FindChild("Reward/Grid").GetComponent<UIGrid>();
        taskGrid = transform.FindChild("Task/Grid").GetComponent<UIGrid>();
        objReward = transform.FindChild("Item_Reward").gameObject;
        objTask = transform.FindChild("Item_Task").gameObject;

        uiDragT = transform.FindChild("Task").GetComponent<UIDragControl>();
        uiDragR = transform.FindChild("Reward").GetComponent<UIDragControl>();
        objTask.SetActive(false);
        objReward.SetActive(false);
    }

    //单例界面打开
    public override void Show()
    {
        Initcompent();
        // Rebuilding only while hidden means calling Show on an open window keeps the current tab
        // and list.
        if (!showWindow)
        {
            SetGridReward();
            ReShow();
        }

        base.Show(); 
    }
    //关闭
    public override void Hide()
    {
        base.Hide();
    }

    //设置任务
    public void SetGridReward()
    {
        if (!showWindow)
        {
            int listCount = rewardGrid.transform.childCount;
            for (int i = 0; i < listCount; i++)
            {
                Destroy(rewardGrid.transform.GetChild(i).gameObject);
            }

            // Destroy only takes effect at the end of the frame, so DetachChildren empties the
            // grid at once and the new items don't mix with the old ones.
            rewardGrid.transform.DetachChildren();
            listReward.Clear();

            // Categories are numbered from 1, so the tabs are named Item_Reward1 up to the
            // achievement count, which is the form UIExercise.OnClick parses.
            for (int i = 1; i <= UnitySingleton<DataManager>.Instance.activeReward.achievementSet.achievement.Count; i++)
            {
                AddReward(i);
            }


        }
        // Runs even when the window is already showing, so the drag control is set up again on
        // every call.
        uiDragR.Init(UnitySingleton<DataManager>.Instance.activeReward.achievementSet.achievement.Count, 10);
        
        uiDragR.ReSetItem();
        rewardGrid.sorted = true;
        rewardGrid.repositionNow = true;
    }
    //重新显示Reward为每日任务
    public void ReShow()
    {
        // A default category is chosen only when there are exactly four tabs: the first of dayNum,
        // growUpNum, roomNum and relaxationNum that is positive, or tab 1 otherwise. Example:
        // dayNum 0 and growUpNum 2 select tab 2.
        if (listReward.Count == 4)
        {
            if (UnitySingleton<DataManager>.Instance.dayNum > 0)
            {
                listReward[0].transform.GetComponent<UICheckbox>().isChecked = true;
                SetGridTask(1);
            }
            else if (UnitySingleton<DataManager>.Instance.growUpNum > 0)
            {
                listReward[1].transform.GetComponent<UICheckbox>().isChecked = true;
                SetGridTask(2);
            }
            else if ( UnitySingleton<DataManager>.Instance.roomNum > 0)
            {
                listReward[2].transform.GetComponent<UICheckbox>().isChecked = true;
                SetGridTask(3);
            }
            else if (UnitySingleton<DataManager>.Instance.relaxationNum > 0)
            {
                listReward[3].transform.GetComponent<UICheckbox>().isChecked = true;
                SetGridTask(4);
            }
            else
            {
                listReward[0].transform.GetComponent<UICheckbox>().isChecked = true;
                SetGridTask(1);
            }
             
        }  
    }

    //添加任务
    public void AddReward(int type)
    {
        GameObject obj = (GameObject)Instantiate(objReward);
        // Each tab joins the grid's radio group, so checking one unchecks the others.
        obj.transform.GetComponent<UICheckbox>().radioButtonRoot = rewardGrid.transform;
        obj.transform.parent = rewardGrid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Item_Reward" + type.ToString();
        obj.gameObject.SetActive(true);

        Item_Reward script = obj.GetComponent<Item_Reward>();
        listReward.Add(script);
        script.SetData(type);
    }

    //设置任务列表
    public void SetGridTask(int type)
    {
        // The same type while the window is showing is skipped. A hidden window always rebuilds.
        if (tBool != type || !showWindow)
        {
            int listCount = taskGrid.transform.childCount;
            for (int i = 0; i < listCount; i++)
            {
                Destroy(taskGrid.transform.GetChild(i).gameObject);
            }

            taskGrid.transform.DetachChildren();
            listTask.Clear();
            // Category 1 lists indices 0 to n-1 from the first achievement entry's pecial list.
            // Other categories list the keys of myAchievement for that type.
            if (type == 1)
            {
                for (int i = 0; i < UnitySingleton<DataManager>.Instance.activeReward.achievementSet.achievement[0].pecial.Count; i++)
                {
                    AddTask(type, i);
                }
            }
            else if (UnitySingleton<DataManager>.Instance.myAchievement.ContainsKey(type))
            {
                foreach (int key in UnitySingleton<DataManager>.Instance.myAchievement[type].Keys)
                {
                    AddTask(type, key);
                }
            }
            else
            {
                // An unknown type returns here after the grid has already been cleared, and tBool
                // is not updated.
                Helper.LogError("not find achieve type:" + type);
                return;
            }
            if (type == 1)
                uiDragT.Init(UnitySingleton<DataManager>.Instance.activeReward.achievementSet.achievement[0].pecial.Count, 6);
            else
                uiDragT.Init(UnitySingleton<DataManager>.Instance.myAchievement[type].Count, 6);

            uiDragT.ReSetItem();
            // A SpringPosition is added only once and pointed at a fixed position each rebuild.
            if (taskGrid.transform.GetComponent<SpringPosition>() == null)
            {
                taskGrid.transform.gameObject.AddComponent<SpringPosition>();
            }
            taskGrid.transform.GetComponent<SpringPosition>().target = new Vector3(-92.64f, 224.24f, 0);
            taskGrid.sorted = true;
            taskGrid.repositionNow = true;
        }
        tBool = type;
    }

    //添加任务
    public void AddTask(int type, int scriptIdx)
    {
        GameObject obj = (GameObject)Instantiate(objTask);
        obj.transform.parent = taskGrid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        // Type and index are joined with no separator: type 2 and index 13 give Item_Task213.
        obj.name = "Item_Task" + type.ToString() + scriptIdx.ToString();
        obj.gameObject.SetActive(true);
        
        Item_Task script = obj.GetComponent<Item_Task>();
        if (listTask.ContainsKey(scriptIdx))
        {
            listTask[scriptIdx] = script;
        }
        else
        {
            listTask.Add(scriptIdx, script);
        }
        script.CheckQueue(type, scriptIdx);
    }

    //更新Reward完成情况
    public void UpdateRewardNum(int type)
    {
        // type is 1-based, so type 3 refreshes listReward[2].
        if (type <= listReward.Count)
        {
            listReward[type-1].SetData(type);
        }
    }
    //×掉更新成就
    //scriptIdx成就index idx项目index
    public void UpdateAchievement(int scriptIdx, int idx)
    {
        int type = 0;
        // The row's type is read from achieves[scriptIdx][idx]. Nothing happens if GetAchieves
        // finds no entry, and otherwise listTask must hold scriptIdx.
        if (UnitySingleton<DataManager>.Instance.GetAchieves(scriptIdx,idx) != null)
        {
            type = UnitySingleton<DataManager>.Instance.achieves[scriptIdx][idx].type;
        }
        else
        {
            return;
        }
        listTask[scriptIdx].CheckQueue(type, scriptIdx);
    }

    //×掉会滑动按钮显示隐藏
    //index(当前显示的界面) bShow(显示还是隐藏)
    public void BtnShow(int index, bool bShow)
    {
        // Only rows in the current list are toggled, and other indexes are ignored.
        if(listTask.ContainsKey(index))
        {
            listTask[index].BtnShow(bShow);
        }
    }
}
