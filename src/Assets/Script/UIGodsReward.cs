/*
 * Shows the reward for clearing a level, with a countdown on its button. SetInfo stores the script
 * id and the seconds, fills the labels, rebuilds the goods grid from clones of a hidden template
 * and shows the window. FixedUpdate then lowers the count about once per second. Hide is reached
 * through the button or when the count ends, and it answers the script with a return of 0.
 */
using UnityEngine;
using Message;
using proto;
using System.Collections.Generic;
//神墓系统
public class UIGodsReward : UIWindow
{
    bool bInit = false;
    UILabel rewardLab;
    UILabel expLab;
    UILabel _expLab;
    UILabel lilianLab;
    UILabel _lilianLab;
    UILabel scheduleLab;
    GameObject goods;
    UIGrid grid;
    int scriptID;
    List<GameObject> objGoods = new List<GameObject>();
    /// <summary>
    /// Seconds left on the button; counts down from the time given to SetInfo.
    /// </summary>
    float curtime;
    int id;
    /// <summary>
    /// Accumulates elapsed time so that curtime drops about once per second.
    /// </summary>
    float fTime = 1f;
    bool isbegin;
    GameObject LableDesc;
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        rewardLab = transform.FindChild("Button_Reward/Label").GetComponent<UILabel>();
        expLab = transform.FindChild("LabelFunction/LabelExp").GetComponent<UILabel>();
        _expLab = transform.FindChild("LabelFunction/LabelExp_").GetComponent<UILabel>();
        lilianLab = transform.FindChild("LabelFunction/LabelLife").GetComponent<UILabel>();
        _lilianLab = transform.FindChild("LabelFunction/LabelLife_").GetComponent<UILabel>();
        scheduleLab = transform.FindChild("LabelFunction/LabelSchedule").GetComponent<UILabel>();
        // Template for goods entries; it stays hidden and only its clones go into the grid.
        goods = transform.FindChild("GoodsItem").gameObject;
        grid = transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        LableDesc = transform.FindChild("Frame/LabelDesc").gameObject;
        goods.SetActive(false);
    }

    public void SetInfo(int sID,int time)
    {
        InitCompent();
        scriptID = sID;
        // The time also sets the button label right away, before the first tick.
        curtime = time * 1f;
        isbegin = true;
        rewardLab.text = UnitySingleton<DataManager>.Instance.GetString(160210) + "(" + time + ")";
        int Dschedule = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GodsCemetery_Schedule") / 100;
        if (Dschedule == 0)
        {
            Dschedule = 1;
        }
        GodsReward godsReward = UnitySingleton<DataManager>.Instance.GetGodsInfo(Dschedule);
        scheduleLab.text = UnitySingleton<DataManager>.Instance.GetString(151059, Dschedule.ToString()) + "!";
        expLab.text = godsReward.Exp.ToString();
        lilianLab.text = godsReward.Lilian.ToString();

        // Destroy takes effect at the end of the frame, so the children are also detached right
        // away to keep the old entries out of the layout done below.
        for (int i=0, max = grid.transform.childCount; i < max; ++i)
            Destroy(grid.transform.GetChild(i).gameObject);
        grid.transform.DetachChildren();
        objGoods.Clear();

        // The description label is hidden only when the level has goods.
        if (godsReward.godsGoods.Count > 0)
        {
            LableDesc.SetActive(false);
            for (int i = 0; i < godsReward.godsGoods.Count; i++)
            {
                GameObject _list = (GameObject)GameObject.Instantiate(goods);
                _list.transform.parent = grid.transform;
                _list.transform.localPosition = Vector3.zero;
                _list.transform.localScale = Vector3.one;
                _list.GetComponent<UIDemonGoods>().Init(godsReward.godsGoods[i].ID, godsReward.godsGoods[i].Count);
                _list.transform.FindChild("NumLabel").gameObject.SetActive(false);
                objGoods.Add(_list);
            }

        }
        grid.repositionNow = true;
        godsReward = null;
        Show();

    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                }
                break;
        }
    }

    void _OnClick(string name)
    {
        switch (name)
        {
            case "Button_Reward":
                Hide();
                break;

        }
    }
    public override void Show()
    {
        InitCompent();
        UnitySingleton<UIManager>.Instance.CloseUIMain();
        base.Show();
    }

    public override void Hide()
    {
        MSGC2S_SCRIPT_MSGBOX msgBox = new MSGC2S_SCRIPT_MSGBOX();
        msgBox.nScriptID = scriptID;
        msgBox.nReturn = 0;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgBox));
        base.Hide();
    }


    void FixedUpdate()
    {
        if (isbegin)
        {
            // fTime starts at 1 and loses deltaTime each step; once it is below 0.01 it gains 1
            // and one second is taken off curtime. E.g. SetInfo with 5 shows (5), then (4) after
            // about a second, and Hide runs when the count reaches 0.
            if(fTime<0.01f)
            { fTime++; }
            else
            {
                fTime -= Time.deltaTime;
                return;
            }
            curtime--;
            rewardLab.text = UnitySingleton<DataManager>.Instance.GetString(160210) + "(" + ((int)curtime).ToString() + ")";
            if (curtime <=0)
            {
                isbegin = false;
                Hide();
            }
            
        }
    }
}
