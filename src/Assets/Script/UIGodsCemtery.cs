/*
 * Opens the god-cemetery entry window from the server's MSGS2C_MISC_OPEN_GODCEMETERY message and
 * turns its buttons into server requests. _Show finds the child widgets and copies the message
 * into the labels and into Dschedule, canEnter and OtherPlayer. It then shows the window. _OnClick
 * later reads that state to choose between a paid-entry confirmation, a plain start request, the
 * rank list, a role check and the rewards view. Every Hide also reports scriptID back to the
 * server with a return of 0.
 */
using UnityEngine;
using Message;
using proto;
//神墓系统
public class UIGodsCemtery : UIWindow
{
    bool bInit = false;
    UILabel labCount;//挑战次数
    UILabel labScheduleMax;//挑战层数
    UILabel labScheduleMax_o;
    UILabel labEnter;//冒险开启按钮label
    UILabel labDesc;//描述
    UILabel labName;
    UISprite bgEnter;//冒险按钮背景

    int count;//挑战次数
    int Dschedule;//当前层数
    int scriptID; //返回服务器
    uint OtherPlayer;//匿名玩家ID
    /// <summary>
    /// Cleared by SetData when no attempts remain; starts true.
    /// </summary>
    private bool canEnter = true;
    GameObject btnEnter;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labCount = transform.FindChild("LabelFunction/LabelNum").GetComponent<UILabel>();
        labScheduleMax = transform.FindChild("LabelFunction/LabelSchedule").GetComponent<UILabel>();
        labScheduleMax_o = transform.FindChild("LabelFunction/LabelScheduleMax").GetComponent<UILabel>();
        labDesc = transform.FindChild("LabelFunction/LabelDesc").GetComponent<UILabel>();
        labName = transform.FindChild("LabelFunction/LabelName").GetComponent<UILabel>();
        btnEnter = transform.FindChild("Button_Enter").gameObject;
        bgEnter = transform.FindChild("Button_Enter/Background").GetComponent<UISprite>();

        labEnter = btnEnter.transform.FindChild("Label").GetComponent<UILabel>();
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

    public void _OnClick(string name)
    {
        switch (name)
        {
            case "Button_Enter": //入口
                // A saved level above 0 with attempts left asks for confirmation; the body text
                // gets the level and needGem from SetData joined by a space, e.g. level 15 passes
                // "15 168".
                if (canEnter && Dschedule > 0)
                {
                    UnitySingleton<UIManager>.Instance.ShowMessageBig(1, 2, UnitySingleton<DataManager>.Instance.GetString(130780), UnitySingleton<DataManager>.Instance.GetString(151066, Dschedule.ToString() + " " + UnitySingleton<UIManager>.Instance.needGem), UnitySingleton<DataManager>.Instance.GetString(151067), UnitySingleton<DataManager>.Instance.GetString(151014));
                }
                else if (Dschedule == 0)
                {
                    MSGC2S_MISC_GODCEMETERY_BEGIN send = new MSGC2S_MISC_GODCEMETERY_BEGIN();
                    send.type = 0;
                    UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(send));
                    // Hide runs after the start request, so its script reply is sent second.
                    Hide();
                }
                break;
            case "Button_Rank":
                RelationUserListCmd rul = new RelationUserListCmd();
                rul.nType = 3;
                UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(rul));
                Hide();
                break;
            case "Button_Close":
                {
                    Hide();
                }
                break;
            case "Button_check":
                {
                    // OtherPlayer holds the top-ranked player's id from the last SetData.
                    UnitySingleton<NetManager>.Instance.CheckRoleInfo(OtherPlayer);
                }
                break;
            case "Button_Reward":
                {
                    UnitySingleton<UIManager>.Instance.ShowGodsRewards(0);
                }
                break;
        }
    }

    public override void Show()
    {
        InitCompent();
        base.Show();

    }

    /// <summary>
    /// 神墓系统（开启）
    /// </summary>
    public void _Show(MSGS2C_MISC_OPEN_GODCEMETERY msg)
    {
        // InitCompent must run before SetData, which writes to the labels it finds.
        InitCompent();
        SetData(msg);
        base.Show();
    }

    public override void Hide()
    {
        // Sent on every hide, whichever button or path triggered it.
        MSGC2S_SCRIPT_MSGBOX msgBox = new MSGC2S_SCRIPT_MSGBOX();
        msgBox.nScriptID = scriptID;
        msgBox.nReturn = 0;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgBox));
        base.Hide();
    }

    public void SetData(MSGS2C_MISC_OPEN_GODCEMETERY msg)
    {
        OtherPlayer = msg.highrank_playerid;
        Dschedule = (int)msg.self_ceng;//层数
        // Entry cost grows with the cube of the level: (level / 30 + 1)^3 * 50, truncated, so
        // level 0 gives 50, 15 gives 168 and 30 gives 400. The value is kept on UIManager for the
        // confirmation text.
        UnitySingleton<UIManager>.Instance.needGem =(int) (Mathf.Pow((Dschedule / 30f) + 1, 3) * 50);
        labName.text = msg.highrank_name;
        labScheduleMax_o.text = UnitySingleton<DataManager>.Instance.GetString(151059, ((int)msg.highrank_ceng).ToString());
        labScheduleMax.text = UnitySingleton<DataManager>.Instance.GetString(151059, Dschedule.ToString());
        labDesc.text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.godsCemtery.godsCemtery.Desc);
        // Remaining attempts; e.g. total 3 and used 1 gives 2, shown as 2/3 in green, while 0
        // shows in red.
        count = (int)(msg.self_totalcount - msg.self_usecount);
        if (count > 0)
        {
            labCount.text = "[1eff00]" + count + "/" + (int)msg.self_totalcount + "[-]";
        }
        else
        {
            labCount.text = "[ff0000]" + count + "/" + (int)msg.self_totalcount + "[-]";
        }
        // The same remaining count drives the button look and canEnter, which _OnClick checks
        // before showing the confirmation.
        if (count > 0)
        {
            Helper.SetBtnSprite(bgEnter, EBTN_TYPE.BTN_BULE_FRAME);
            canEnter = true;
        }
        else
        {
            canEnter = false;
            Helper.SetBtnSprite(bgEnter, EBTN_TYPE.BTN_BULE_FRAME, true);
        }

    }

    public override EUIType GetUIType()
    {
        return EUIType.UIGodsCemtery;
    }

    //询问框
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    // Only the OK answer to box 100291 acts; it sends
                    // stLabelDeleteCharSelectUserCmd with the main user's id.
                    if (index == 100291)
                    {
                        stLabelDeleteCharSelectUserCmd openLabel = new stLabelDeleteCharSelectUserCmd();
                        openLabel.charid = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
                        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(openLabel));
                    }

                }
                break;
        }
    }
}
