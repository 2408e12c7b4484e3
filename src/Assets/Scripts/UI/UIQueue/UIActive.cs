/*
 * Runs the daily activity window: a list of target categories, a list of activity rows for the
 * selected category, and a liveness bar with four stage rewards. Show builds both lists only when
 * the window is not already open; SetGridTarget picks as _showType the first category that has a
 * row in state 0, and SetGridActive then fills the activity list for it. UpdateActive takes later
 * state changes, refreshing one row or one stage plus its category's effect. bReward holds which
 * stages are claimable, and ShowGoods reads it to either open a reward tip or send a stage claim.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIActive : UIWindow
{
    bool bInit;
    GameObject objTarget;
    GameObject objActive;

    UILabel scheduleLabel;
    UISlider uiSlider;
    UILabel livenessLabel;

    UIGrid targetGrid;
    UIGrid activeGrid;

    bool aBool;
    int curActive;

    UIDragControl uiDragT;
    UIDragControl uiDragA;
    /// <summary>
    /// The four stage slots, indexed 0 to 3 for stages 1 to 4.
    /// </summary>
    GameObject[] eff = new GameObject[4];
    GameObject[] isGet = new GameObject[4];
    /// <summary>
    /// True while a stage reward can be claimed; decides what ShowGoods does for that stage.
    /// </summary>
    bool[] bReward = new bool[4];
    TweenScale[] tweens = new TweenScale[4];

    /// <summary>
    /// Activity rows keyed by their activeIdx, so UpdateActive can reach a row from the index it is
    /// given.
    /// </summary>
    Dictionary<int, Item_Active> dicActive = new Dictionary<int, Item_Active>();
    Dictionary<int, Item_Target> itemsTarget = new Dictionary<int, Item_Target>();

    public bool hasCheck;
    /// <summary>
    /// Category the activity grid was last built for; -1 forces the first build.
    /// </summary>
    private int curType = -1;
    /// <summary>
    /// Category to show in the activity grid; SetGridTarget resets it to 1 and moves it to the
    /// first category with a row in state 0.
    /// </summary>
    public int _showType = 1;
    void Initcompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        targetGrid = transform.FindChild("Target/Grid").GetComponent<UIGrid>();
        activeGrid = transform.FindChild("Active/Grid").GetComponent<UIGrid>();
        // The two item objects are templates that are cloned for each row; the target template is
        // hidden so only its clones show.
        objTarget = transform.FindChild("Item_Target").gameObject;
        objActive = transform.FindChild("Item_Active").gameObject;
        livenessLabel = transform.FindChild("Title2/Liveness").GetComponent<UILabel>();
        uiSlider = transform.FindChild("ProgressBar").GetComponent<UISlider>();
        uiDragT = transform.FindChild("Target").GetComponent<UIDragControl>();
        uiDragA = transform.FindChild("Active").GetComponent<UIDragControl>();
        // Stage widgets follow a 1-based naming scheme, so slot i uses suffix i + 1.
        for (int i = 0; i < 4; i++)
        {
            string tmpStr = (i + 1).ToString();
            isGet[i] = transform.FindChild("Title2/IsGet/IsGet" + tmpStr).gameObject;
            eff[i] = transform.FindChild("Title2/Effect/effect_Active_Tip_blue" + tmpStr).gameObject;
            tweens[i] = transform.FindChild("Title2/reward" + tmpStr).GetComponent<TweenScale>();
        }

        objTarget.SetActive(false);
    }

    public override void Show()
    {
        Initcompent();
        // Lists are rebuilt only on the first show; showing an already open window just calls
        // base.Show.
        if (!showWindow)
        {
            SetGridTarget();
            SetGridActive(_showType);
            _ShowUI();
        }

        base.Show();
    }

    /// <summary>
    /// stageID is 1-based; type 3 marks the stage claimable, any other type marks it claimed.
    /// </summary>
    void ShowActiveStage(int stageID, int type)
    {
        if (type == 3)//可领取
        {
            bReward[stageID - 1] = true;
            eff[stageID - 1].SetActive(true);

        }
        else//已领取
        {
            bReward[stageID - 1] = false;
            isGet[stageID - 1].SetActive(true);
            eff[stageID - 1].SetActive(false);
        }
    }

    public void UpdateActiveStep()
    {
        // Each stage's tween is switched off first so only claimable stages animate. A step value
        // of 0 is claimable, -1 is not reached, anything else is claimed.
        for (int i = 0; i < 4; i++)
        {
            tweens[i].enabled = false;
            int tmpInt = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetActivesStep(i + 1);
            if (tmpInt == 0)//可领取
            {
                tweens[i].enabled = true;
                bReward[i] = true;
                isGet[i].SetActive(false);
                eff[i].SetActive(true);
            }
            else if (tmpInt == -1)//未达到
            {
                bReward[i] = false;
                isGet[i].SetActive(false);
                eff[i].SetActive(false);
            }
            else//已领取
            {
                bReward[i] = false;
                isGet[i].SetActive(true);
                eff[i].SetActive(false);
            }
        }
    }

    void _ShowUI()
    {
        // Liveness is shown out of 100, e.g. 45 gives "45/100" and a slider at 0.45.
        curActive = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("vitality_reward_count_day");
        livenessLabel.text = curActive.ToString() + "/100";
        uiSlider.sliderValue = curActive / 100.0f;
        UpdateActiveStep();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetGridTarget()
    {
        // Reset before AddTarget so the first category found with a row in state 0 can claim the
        // check mark and _showType.
        hasCheck = false;
        _showType = 1;
        if (!showWindow)
        {
            int childCount = (int)targetGrid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Destroy takes effect only at the end of the frame, so DetachChildren below drops
                // the old rows from the grid now and the reposition doesn't count them.
                Destroy(targetGrid.transform.GetChild(i).gameObject);
            }
            targetGrid.transform.DetachChildren();
            itemsTarget.Clear();
            foreach (int key in UnitySingleton<DataManager>.Instance.setList.Keys)
            {
                AddTarget(key);
            }

            // When no category has a row in state 0, category 1, if present, is checked instead.
            if (!hasCheck)
            {
                if (itemsTarget.ContainsKey(1))
                {
                    itemsTarget[1].transform.GetComponent<UICheckbox>().isChecked = true;
                }
            }
        }

        uiDragT.Init(UnitySingleton<DataManager>.Instance.setList.Count, 10, 0);
        targetGrid.sorted = true;
        targetGrid.repositionNow = true;
    }

    /// <summary>
    /// Clones the target template for one category; setting radioButtonRoot to the grid makes the
    /// rows act as one radio group.
    /// </summary>
    public void AddTarget(int type)
    {
        GameObject obj3 = (GameObject)Instantiate(objTarget);
        obj3.transform.GetComponent<UICheckbox>().radioButtonRoot = targetGrid.transform;        
        obj3.transform.parent = targetGrid.transform;
        obj3.transform.localScale = Vector3.one;
        obj3.transform.localPosition = Vector3.zero;
        obj3.name = "Item_Target" + type.ToString();
        obj3.gameObject.SetActive(true);
        Item_Target itemTarget = obj3.GetComponent<Item_Target>();

        // True when any activity in this category has state 0 in the player's activity map; the
        // first such category becomes checked and the shown category.
        bool hasActive = false;

        if (UnitySingleton<DataManager>.Instance.setList.ContainsKey(type))
        {
            foreach (SetList item in UnitySingleton<DataManager>.Instance.setList[type].Values)
            {
                int tmpInt = (int)item.activeIdx;

                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives.ContainsKey(tmpInt) && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives[tmpInt] == 0)
                {
                    hasActive = true;
                    if (!hasCheck)
                    {
                        hasCheck = true;
                        _showType = type;
                        obj3.transform.GetComponent<UICheckbox>().isChecked = true;
                    }
                }
            }
        }

        itemTarget.SetData(type, hasActive);
        itemsTarget[type] = itemTarget;
    }

    /// <summary>
    /// Switches a category's effect on as soon as one of its activities has state 0, otherwise off;
    /// an unknown category or row changes nothing.
    /// </summary>
    void UpdateEffect(int type)
    {
        if (UnitySingleton<DataManager>.Instance.setList.ContainsKey(type))
        {
            foreach (SetList item in UnitySingleton<DataManager>.Instance.setList[type].Values)
            {
                int tmpInt = (int)item.activeIdx;

                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives.ContainsKey(tmpInt) && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives[tmpInt] == 0)
                {
                    if (itemsTarget.ContainsKey(type))
                    {
                        itemsTarget[type].ShowEffect(true);
                    }

                    return;
                }
            }
        }

        if (itemsTarget.ContainsKey(type))
        {
            itemsTarget[type].ShowEffect(false);
        }
    }

    public void SetGridActive(int type)
    {
        // The grid is rebuilt only when the category changes or the window is not open yet;
        // otherwise just the drag range and layout are refreshed.
        if (curType != type || !showWindow)
        {
            int childCount = (int)activeGrid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Destroy(activeGrid.transform.GetChild(i).gameObject);
            }
            activeGrid.transform.DetachChildren();
            dicActive.Clear();

            if (UnitySingleton<DataManager>.Instance.setList.ContainsKey(type))
            {
                foreach (int index in UnitySingleton<DataManager>.Instance.setList[type].Keys)
                {
                    AddActive(type, index);
                }
            }
            else
            {
                // An unknown category leaves the grid cleared and curType unchanged.
                Helper.LogError("not find active type:" + type);
                return;
            }
        }       
        curType = type;
        uiDragA.Init(UnitySingleton<DataManager>.Instance.setList[type].Count, 4, 0);
        if (activeGrid.transform.GetComponent<SpringPosition>() == null)
        {
            activeGrid.transform.gameObject.AddComponent<SpringPosition>();
        }
        // Moves the grid back to a fixed position each time, so a new category starts from the
        // same scroll place.
        activeGrid.transform.GetComponent<SpringPosition>().target = new Vector3(-85.52f, 224.24f, 0.0f);
        activeGrid.sorted = true;
        activeGrid.repositionNow = true;
    }

    public void AddActive(int type, int index)
    {
        GameObject obj3 = (GameObject)Instantiate(objActive);
        obj3.transform.GetComponent<UICheckbox>().radioButtonRoot = activeGrid.transform;
        obj3.transform.parent = activeGrid.transform;
        obj3.transform.localScale = Vector3.one;
        obj3.transform.localPosition = Vector3.zero;
        // Name joins type * 100 with the index, e.g. type 2 and index 5 give "Item_Active2005".
        obj3.name = "Item_Active" + (type * 100).ToString() + index.ToString();
        obj3.gameObject.SetActive(true);
        Item_Active itemActive = obj3.GetComponent<Item_Active>();
        int tmpInt = (int)UnitySingleton<DataManager>.Instance.GetSetList(type, index).activeIdx;
        // Dictionary.Add throws on a repeated key, so activeIdx must be unique within a category.
        dicActive.Add(tmpInt, itemActive);

        itemActive.CheckQuest(type, index);
    }

    /// <summary>
    /// Types 0 and 1 update one activity row's button; any other type treats scriptIdx as a 1-based
    /// stage ID. The category effect is then refreshed from the activity's type when its config
    /// exists.
    /// </summary>
    public void UpdateActive(int scriptIdx, int type)
    {
        if (type == 0 || type == 1)
        {
            if (dicActive.ContainsKey(scriptIdx))
            {
                dicActive[scriptIdx].UpdateBtn(type);
            }
        }
        else
        {
            ShowActiveStage(scriptIdx, type);
        }

        if (UnitySingleton<DataManager>.Instance.GetActives(scriptIdx) != null)
        {
            UpdateEffect(UnitySingleton<DataManager>.Instance.GetActives(scriptIdx).type);
        }
    }

    /// <summary>
    /// ID is 0-based: a stage that can't be claimed shows a tip for the first reward of list[ID],
    /// while a claimable one sends the claim with the 1-based stage ID.
    /// </summary>
    public void ShowGoods(int ID)
    {
        if (!bReward[ID])
        {
            StageList data = UnitySingleton<DataManager>.Instance.activeReward.vitalityStage.list[ID];

            GoodsData tmpGoods =  UnitySingleton<GoodsManager>.Instance.GetGoods(data.reward[0].Index);
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(tmpGoods, ShowType.SHOW_OTHER);
        }
        else
        {
            MSGC2S_REWARDVITALITYSTAGE msg = new MSGC2S_REWARDVITALITYSTAGE();
            msg.nStageID = ID + 1;

            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
}
