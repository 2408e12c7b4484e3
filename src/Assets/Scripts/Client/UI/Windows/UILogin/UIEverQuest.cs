/*
 * Shows the daily-quest panel. UIEverQuest keeps ten Item_EverQuest rows, fills them from a full
 * quest-list message, then applies per-quest change notices and total-reward state updates. Each
 * row matches its quest to an entry in DataManager's EverQuestInfo link config. A click on an
 * unfinished row then either opens another interface or sends the player to an NPC. For both rows
 * and the total reward button, states 0 to 3 mean not open, unfinished, reward ready and reward
 * taken. Both classes look up their child widgets once, on first use, so every public entry point
 * calls InitCompent first.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 每日任务对象管理类
/// </summary>
public class Item_EverQuest : MonoBehaviour
{
    bool bInit = false;

    GameObject close;                                   //关闭状态
    GameObject open;                                    //开启状态
    GameObject isGet;                                   //领取
    GameObject btn_reward;                              //领取按钮
    UILabel completLab;                                 //完成度
    UILabel desLab;                                     //获取描述
    UILabel rewardLab;                                  //奖励
    UILabel taskLab;                                    //任务描述
    int curQuestID;                                     //每日任务ID
    /// <summary>
    /// ID of the whole quest list, taken from the list message and passed on when the reward window
    /// is opened.
    /// </summary>
    int curNid;                                         //nid
    int state;                                          //状态
    /// <summary>
    /// Set by CheckType. OnClick treats 1 as an interface jump and 2 as an NPC search, and does
    /// nothing for any other value.
    /// </summary>
    int openType;                                       //跳转类型
    INTERFACE_TYPE uitype;                              //界面跳转
    string npctype;                                     //Npc查找
    /// <summary>
    /// Finds the child widgets once by fixed paths under this row. Every path must exist in the
    /// prefab, because .gameObject or GetComponent is called directly on each lookup result.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }

        bInit = true;
        close = transform.FindChild("Close").gameObject;
        open = transform.FindChild("Open").gameObject;
        isGet = transform.FindChild("Open/isGet").gameObject;
        btn_reward = transform.FindChild("Open/btn_Get").gameObject;
        completLab = transform.FindChild("Open/CompletLabel").GetComponent<UILabel>();
        desLab = transform.FindChild("Open/DesLabel").GetComponent<UILabel>();
        rewardLab = transform.FindChild("Open/RewardLabel").GetComponent<UILabel>();
        taskLab = transform.FindChild("Open/TaskLabel").GetComponent<UILabel>();
    }

    /// <summary>
    /// UIEverQuest calls this on all ten rows before filling them, so rows past the list's length
    /// stay closed.
    /// </summary>
    public void InitShow()
    {
        InitCompent();
        close.SetActive(true);
        open.SetActive(false);
    }

    /// <summary>
    /// quest.nQuestID is kept for the reward lookup, while quest.nType is what CheckType matches
    /// against the config's questID. For example, nCurValue 3 and nFinalValue 5 show as "3 / 5".
    /// </summary>
    public void SetData(int id, EverQuestList quest)
    {
        InitCompent();
        curQuestID = quest.nQuestID;
        curNid = id;
        state = quest.nState;
        taskLab.text = quest.szQuestDesc;
        desLab.text = quest.szGetDesc;
        completLab.text = quest.nCurValue + " / " + quest.nFinalValue;
        rewardLab.text = quest.szRewardDesc;
        SetState(state);
        CheckType(quest.nType);
    }

    /// <summary>
    /// A change notice updates only the state and the progress text. Descriptions and link settings
    /// keep the values SetData gave them.
    /// </summary>
    public void UpdateData( MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY msg)
    {
        InitCompent();
        state = msg.nState;
        completLab.text = msg.nCurValue + " / " + msg.nFinalValue;
        SetState(msg.nState);
    }

    /// <summary>
    /// State 0 shows only the closed cover. State 1 shows the description and reward text. State 2
    /// hides both and shows the claim button. State 3 keeps the reward text and shows the taken
    /// mark. Any other value leaves the row as it was.
    /// </summary>
    private void SetState(int state)
    {
        switch (state)
        {
            case 0://未开启
                close.SetActive(true);
                open.SetActive(false);
                btn_reward.SetActive(false);
                isGet.SetActive(false);
                break;
            case 1://未完成
                close.SetActive(false);
                open.SetActive(true);
                desLab.gameObject.SetActive(true);
                rewardLab.gameObject.SetActive(true);
                btn_reward.SetActive(false);
                isGet.SetActive(false);
                break;
            case 2://未领取
                close.SetActive(false);
                open.SetActive(true);
                desLab.gameObject.SetActive(false);
                rewardLab.gameObject.SetActive(false);
                btn_reward.SetActive(true);
                isGet.SetActive(false);
                break;
            case 3://已领取
                close.SetActive(false);
                open.SetActive(true);
                desLab.gameObject.SetActive(false);
                rewardLab.gameObject.SetActive(true);
                btn_reward.SetActive(false);
                isGet.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// State 2 opens the reward window, state 1 follows the configured link, and every other state
    /// does nothing.
    /// </summary>
    private void OnClick()
    {
        if (state == 2)//领取状态
        {
            // EverQuestList must hold curQuestID as a key for this lookup to succeed.
            UnitySingleton<UIManager>.Instance.ShowEverQuestGoods(curNid, UnitySingleton<DataManager>.Instance.EverQuestList[curQuestID]);
        }
        else if (state == 1)//未完成状态
        {
            if (openType == 1)
            {
                UnitySingleton<UIManager>.Instance.OpenUI(uitype);
                // The quest panel is hidden only when GetOpenUI reports that an interface is now
                // open.
                if (UnitySingleton<UIManager>.Instance.GetOpenUI())
                {
                    UnitySingleton<UIManager>.Instance.HideEverQuest();
                }
            }
            else if (openType == 2)
            {
                // The NPC search runs only if IsTimeFindNPC allows it for this target. The main
                // player then heads for the NPC and the panel is hidden.
                if (UnitySingleton<UIManager>.Instance.IsTimeFindNPC(npctype))
                {
                    UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(npctype);
                    UnitySingleton<UIManager>.Instance.HideEverQuest();
                }
            }

        }
    }

    /// <summary>
    /// 匹配Id对应的跳转界面
    /// </summary>
    /// <param name="id">每日任务ID</param>
    private void CheckType(int id)
    {
        // Linear scan in which the first entry with a matching questID wins. If no entry matches,
        // openType, uitype and npctype keep whatever values they already had, for example from
        // this row's previous quest.
        EverQuestConfig config = UnitySingleton<DataManager>.Instance.EverQuestInfo;
        for (int i = 0; i < config.info.Count; i++)
        {
            if (id == config.info[i].questID)
            {
                openType = config.info[i].linkType;
                if (openType == 1)//界面跳转
                {
                    // Enum.Parse needs linkTarget to spell an INTERFACE_TYPE member exactly, with
                    // matching case. Any other text throws ArgumentException.
                    uitype = (INTERFACE_TYPE)System.Enum.Parse(typeof(INTERFACE_TYPE), config.info[i].linkTarget);
                }
                else//npc 服务端查找
                {
                    npctype = config.info[i].linkTarget;
                }
                break;
            }
        }
    }
}
#region UIEverQuest
/// <summary>
/// 主界面每日任务
/// </summary>
public class UIEverQuest : UIWindow
{
    bool bInit = false;
    /// <summary>
    /// Maps quest ID to the row that shows it, so change notices can find their row. It is cleared
    /// and rebuilt on every full list.
    /// </summary>
    Dictionary<int, Item_EverQuest> showList = new Dictionary<int, Item_EverQuest>();
    /// <summary>
    /// Ten rows, named Item_task0 to Item_task9. UpdateQuest indexes them by entry position, so
    /// msg.num must not exceed 10.
    /// </summary>
    Item_EverQuest[] task = new Item_EverQuest[10];
    int curNID;
    /// <summary>
    /// Total reward state, -1 until the first list arrives. The reward button claims only when it
    /// is 2.
    /// </summary>
    int nstate = -1;
    UILabel titleLab;
    UILabel timeLab;
    UILabel rewardLab;
    UILabel btn_lab;
    TweenScale ts;
    GameObject objEff;


    /// <summary>
    /// rewardLab and btn_lab both resolve to the same Btn_Reward/Label widget.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }

        bInit = true;

        titleLab = transform.FindChild("Function/TitleLabel").GetComponent<UILabel>();
        timeLab = transform.FindChild("Function/TimeLabel").GetComponent<UILabel>();
        rewardLab = transform.FindChild("Btn_Reward/Label").GetComponent<UILabel>();
        ts = transform.FindChild("Btn_Reward/bg").GetComponent<TweenScale>();
        btn_lab = transform.FindChild("Btn_Reward/Label").GetComponent<UILabel>();
        objEff = transform.FindChild("Btn_Reward/effect").gameObject;

        // The button's scale tween stays off until state 2 turns it on.
        ts.enabled = false;

        for (int i = 0; i < 10; i++)
        {
            task[i] = transform.FindChild("Task/Item_task"+i).GetComponent<Item_EverQuest>();
        }
    }

    public override void Show()
    {
        InitCompent();
        UnitySingleton<DataManager>.Instance.EevrQuestMSG = null;
        base.Show();
    }

    private void InitShow()
    {
        for (int i = 0; i < 10; i++)
        {
            task[i].InitShow();
        }
    }

    /// <summary>
    /// Full refresh: every row is reset to closed, then the first msg.num rows are filled in order.
    /// For example, num 3 fills task[0] to task[2] and leaves task[3] to task[9] closed. If a quest
    /// ID repeats, the map keeps the later row, so change notices reach only that one.
    /// </summary>
    public void UpdateQuest(MSGS2C_PRE_SPECIALQUESTLIST msg)
    {
        InitCompent();
        InitShow();
        showList.Clear();
        curNID = msg.nID;
        nstate = msg.nTotalRewardsState;

        titleLab.text = msg.szTitle;
        timeLab.text = msg.szDesc;
        for (int i = 0; i < msg.num; i++)
        {
            int iQuestID = msg.data[i].nQuestID;
            if(showList.ContainsKey(iQuestID))
            {
                showList[iQuestID] = task[i];
            }
            else
            {
                showList.Add(iQuestID, task[i]);            
            }
            task[i].SetData(curNID, msg.data[i]);
        }
        SetState(nstate);
    }

    /// <summary>
    /// States 0 and 1 show the idle button with string 155070. State 2 starts the tween and the
    /// effect. State 3 switches the text to string 155071. Any other value changes nothing.
    /// </summary>
    private void SetState(int state)
    {
        switch (state)
        {
            case 0:
            case 1:
                ts.enabled = false;
                objEff.SetActive(false);
                btn_lab.text = UnitySingleton<DataManager>.Instance.GetString(155070);               
                break;
            case 2://奖励
                ts.enabled = true;
                objEff.SetActive(true);
                btn_lab.text = UnitySingleton<DataManager>.Instance.GetString(155070);
                break;
            case 3://已领取
                ts.enabled = false;
                objEff.SetActive(false);
                btn_lab.text = UnitySingleton<DataManager>.Instance.GetString(155071);
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// A notice for a quest that is not in the current list is ignored.
    /// </summary>
    public void UpdateQuest(MSGS2C_PRE_SPECIALQUEST_CHANGENOTIFY msg)
    {
        if (showList.ContainsKey(msg.nQuestID))
        {
            showList[msg.nQuestID].UpdateData(msg);
        }
    }

    /// <summary>
    /// Only the total reward button changes here; the rows are untouched.
    /// </summary>
    public void UpdateQuest(MSGS2C_PRE_SPECIALQUEST_TOTALREWARDSSTATE msg)
    {
        nstate = msg.nTotalRewardsState;
        SetState(nstate);
    }


    public override EUIType GetUIType()
    {
        return EUIType.UIEverQuest;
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
        switch (name)
        {
            case "Btn_Close":
                base.Hide();
                break;
            case "Btn_Reward":
                // The reward window is opened only in state 2, and it gets the entry stored under
                // key 0 of EverQuestList.
                if (nstate == 2)
                {
                    UnitySingleton<UIManager>.Instance.ShowEverQuestGoods(curNID, UnitySingleton<DataManager>.Instance.EverQuestList[0]);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 返回Id最小的可领奖的Id
    /// 不要，没用了
    /// </summary>
    private int RewardID()
    {
        // Sorts the keys in ascending order, so the first key whose nState is 2 is the smallest
        // claimable one. 0 is returned when none is claimable.
        List<int> listString = new List<int>(UnitySingleton<DataManager>.Instance.EverQuestList.Keys);
        listString.Sort(CompareID);
        for (int i = 0; i < listString.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.EverQuestList[listString[i]].nState == 2)
            {
                return listString[i];
            }
        }

        return 0;
    }


    /// <summary>
    /// Ascending comparer for Sort. It never returns 0, and the keys it compares come from a
    /// dictionary, so they are distinct.
    /// </summary>
    int CompareID(int a, int b)
    {
        if (a > b)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}
#endregion
