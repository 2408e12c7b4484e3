/*
 * Drives the in-run god-cemetery panel: the current level, the power it needs, the monster count,
 * a sliding info panel and the attached buff panel. Show finds the widgets once, fills them from
 * the main player's data through InitData and activates the separate showTime and uiBuff objects.
 * Hide deactivates those objects again. Server updates reach UpdateData, which refreshes the level
 * or the monster count. Opening the buff panel calls UpdateBuff, which sets gemNum, the price
 * BuffUp checks before it sends a purchase request.
 */
using UnityEngine;
using Message;
using proto;

public class UIGodsCemteryMessage : UIWindow
{
    bool bInit = false;
    UILabel labGem;
    UILabel labATK;
    UILabel labBuff;
    UILabel labHP;
    UILabel labCT;
    UILabel labPenetrate;
    UILabel labLvl;
    UILabel labPow;
    UILabel labMonsterNum;
    UILabel expLab;
    UILabel lilianLab;
    UILabel labtip;


    GameObject objBtn;//半透明层
    GameObject uiDes;//帮助面板
    public GameObject showTime;//显示当前层数时间
    public GameObject uiBuff;//buff面板
    UISlicedSprite btnUp;

    int buffLevel;//天神buff等级
    int gemNum;//消耗钻石

    /// <summary>
    /// True when the panel sits at x = -158; Btn_Info flips it, and ShowEnd reads it to set
    /// objBtn's rotation.
    /// </summary>
    bool isLeft;

    /// <summary>
    /// Current level, always at least 1 after InitData.
    /// </summary>
    int Dschedule;

    bool isShowInfo = true;

    TweenPosition tweenP;
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labPow = transform.FindChild("Frame/Label_Pow").GetComponent<UILabel>();
        labLvl = transform.FindChild("LabelFunction/Label_Lvl").GetComponent<UILabel>();
        expLab = transform.FindChild("LabelFunction/LabExp").GetComponent<UILabel>();
        lilianLab = transform.FindChild("LabelFunction/LabLife").GetComponent<UILabel>();
        labMonsterNum = transform.FindChild("LabelFunction/Label_MonsterNum").GetComponent<UILabel>();
        objBtn = transform.FindChild("Btn_Info/bg").gameObject;
        btnUp = transform.FindChild("Button_Up/bg").GetComponent<UISlicedSprite>();
        tweenP = GetComponent<TweenPosition>();
        // The tween calls ShowEnd on this object by name when it finishes, so renaming ShowEnd
        // stops the rotation update.
        tweenP.eventReceiver = transform.gameObject;
        tweenP.callWhenFinished = "ShowEnd";
        // InitBuff does nothing when uiBuff is unset, and the buff labels stay null.
        InitBuff();

    }
    //初始化buff面板
    public void InitBuff()
    {
        if (uiBuff == null)
            return;
        Transform t = uiBuff.transform;
        uiDes = t.FindChild("UIHelp").gameObject;
        labATK = t.FindChild("UIBUFF/Label_ATK").GetComponent<UILabel>();
        labBuff = t.FindChild("UIBUFF/Label_Buff").GetComponent<UILabel>();
        labHP = t.FindChild("UIBUFF/Label_HP").GetComponent<UILabel>();
        labCT = t.FindChild("UIBUFF/Label_CT").GetComponent<UILabel>();
        labPenetrate = t.FindChild("UIBUFF/Label_Penetrate").GetComponent<UILabel>();
        labGem = t.FindChild("UIBUFF/Label_Gem").GetComponent<UILabel>();
        labtip = t.FindChild("UIBUFF/Lab_tip").GetComponent<UILabel>();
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
        // The handlers below use uiDes and tweenP, so the widgets are found first.
        InitCompent();
        switch (name)
        {
            case "Button_Help"://帮助
                uiDes.SetActive(true);
                break;
            case "Btn_CloseHelp": //关闭帮助
                uiDes.SetActive(false);
                break;
            case "Button_Up": //buff升级
                {
                    // The buff stops at level 10. Below it a purchase is tried; at it the buff
                    // panel closes and tip 151065 shows.
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("godcemetery_buff_level") < 10)
                    {
                        BuffUp();
                    }
                    else
                    {
                        if (uiBuff != null)
                        {
                            uiBuff.transform.FindChild("UIBUFF").gameObject.SetActive(false);
                        }
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 151065);
                    }
                }
                break;
            case "Btn_Close": //关闭buff
                if (uiBuff != null)
                {
                    uiBuff.transform.FindChild("UIBUFF").gameObject.SetActive(false);
                }
                break;
            case "Button_Buff"://开启buff
                if (uiBuff != null)
                {
                    uiBuff.transform.FindChild("UIBUFF").gameObject.SetActive(true);
                    UpdateBuff();
                }
                break;
            case "Button_Reward":
                {
                    // Passes the level below the current one, e.g. level 5 gives 4.
                    UnitySingleton<UIManager>.Instance.ShowGodsRewards(Dschedule - 1);
                }
                break;
            case "Btn_Info":
                {
                    // The tween starts from the panel's current position, so a click during a
                    // slide starts from that point.
                    tweenP.from = transform.localPosition;
                    // isLeft is flipped here, before the tween runs, so ShowEnd sees the new side.
                    if (isLeft) //左边
                    {
                        tweenP.to = new Vector3(154f, 25f, 900f);
                        isLeft = false;
                    }
                    else
                    {
                        tweenP.to = new Vector3(-158f, 25f, 900f);
                        isLeft = true;
                    }
                    // Reset rewinds the tween so that enabling it plays the new from/to again.
                    tweenP.Reset();
                    tweenP.enabled = true;
                }
                break;
        }

    }

    /// <summary>
    /// buff升级
    /// </summary>
    public void BuffUp()
    {
        // gemNum is the cost last computed by UpdateBuff, which runs when the buff panel is opened
        // with Button_Buff.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem >= gemNum)
        {
            MSGC2S_MISC_GODCENETERYBUFFBUY send = new MSGC2S_MISC_GODCENETERYBUFFBUY();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
        }
        else
        {
            UnitySingleton<UIManager>.Instance.GemNotEnough();
        }
    }

    public override void Show()
    {
        
        InitCompent();
        // Skipped while showWindow is set, so a repeated Show does not reload the data or
        // reactivate the side objects.
        if (!showWindow)
        {
            InitData();
            if (showTime != null)
            {
                showTime.transform.GetComponent<ShowTime>().Show();
            }
            if (uiBuff != null)
            {
                uiBuff.SetActive(true);
            }
            base.Show();
        }
    }

    public override void Hide()
    {
        // showTime and uiBuff are separate objects, so they are hidden explicitly along with the
        // window.
        if (showTime != null)
        {
            showTime.transform.GetComponent<ShowTime>().Hide();
        }
        else
        {
            Helper.LogError("not find the UIshowTime");
        }

        if (uiBuff != null)
        {
            uiBuff.SetActive(false);
        }
        base.Hide();
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitData()
    {
        // The stored value is divided by 100 to get the level, e.g. 1200 gives 12; anything below
        // 100 gives 0, which is raised to 1.
        Dschedule = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GodsCemetery_Schedule") / 100;
        if (Dschedule == 0)
            Dschedule = 1;
        // Level 1 always resets the panel to the right side, x = 154, with the matching rotation
        // and isLeft false.
        if (Dschedule == 1)
        {
            transform.localPosition = new Vector3(154f, 25f, 900f);
            objBtn.transform.localRotation = new Quaternion(0, 0, 180, 0);
            isLeft = false;
        }
        labLvl.text = UnitySingleton<DataManager>.Instance.GetString(151059, Dschedule.ToString());
        int needPower = 0;
        // Without an entry for the level, needPower stays 0.
        if (UnitySingleton<DataManager>.Instance.GetGodsInfo(Dschedule) != null)
        {
            needPower = UnitySingleton<DataManager>.Instance.GetGodsInfo(Dschedule).power;
        }
        // Required power shows red when the player's PowerValue is below it and green otherwise.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue < needPower)
        {
            labPow.text = "[ff0000]" + needPower + "[-]";
        }
        else
        {
            labPow.text = "[1eff00]" + needPower + "[-]";
        }
        // The monster count resets to 0 until an UpdateData with id 11 or 12 arrives.
        labMonsterNum.text = "0";
    }

    public void ShowEnd()
    {
        // The rotation matches the side that the last Btn_Info click set.
        if (isLeft)
        {
            objBtn.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
        else
        {
            objBtn.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
    }
    /// <summary>
    /// 更新界面（消息接收之后操作）
    /// </summary>
    public void UpdateData(MSGS2C_SHOWREGIONRECOUNTDIALOG msg)
    {
        InitCompent();
        // The message id selects the action: 10 is a level change, while 11 and 12 carry the
        // monster count text in strParams.
        switch (msg.internalid)
        {
            case 10: //刷新层数
                {
                    // This local shadows the field, which is refreshed only by the InitData call
                    // below.
                    int Dschedule = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GodsCemetery_Schedule") / 100;
                    if (Dschedule == 0)
                        Dschedule = 1;
                    labLvl.text = UnitySingleton<DataManager>.Instance.GetString(151059, Dschedule.ToString());
                    // Shows a map tip made of string 151024 followed by the new level label.
                    UnitySingleton<UIManager>.Instance.ShowMapTip(UnitySingleton<DataManager>.Instance.GetString(151024) + " " + labLvl.text); //"当前位面"

                    InitData();
                }
                break;
            case 11: //刷新怪物数量
            case 12:
                {
                    labMonsterNum.text = msg.strParams;
                }
                break;
        }
    }

    /// <summary>
    /// buff
    /// </summary>
    public void UpdateBuff()
    {
        buffLevel = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("godcemetery_buff_level");
        // The price of the next level is 10 times (level + 1) squared: level 0 costs 10, level 3
        // costs 160 and level 9 costs 1000.
        gemNum = (buffLevel + 1) * (buffLevel + 1) * 10;
        BuffData data = UnitySingleton<DataManager>.Instance.GetBuffData(UnitySingleton<DataManager>.Instance.godsCemtery.godsCemtery.buff);
        BuffLevel level = data.GetLevel(buffLevel);
        labBuff.text = "LV." + buffLevel;
        // Buff values are fractions turned into rounded percents, e.g. 0.125 gives 12.5 + 0.5 = 13
        // and shows 13%.
        labATK.text = (int)(level.GetValue(BuffTYPE.BUFF_PRO_PHYATKPROP) * 100 + 0.5f) + "%";
        labHP.text = (int)(level.GetValue(BuffTYPE.BUFF_PRO_MAXHPPROP) * 100 + 0.5f) + "%";
        labCT.text = (int)(level.GetValue(BuffTYPE.BUFF_PRO_CTVALUEPROP) * 100 + 0.5f) + "%";
        labPenetrate.text = (int)(level.GetValue(BuffTYPE.BUFF_PRO_PENPROP) * 100 + 0.5f) + "%";
        labGem.text = gemNum.ToString();
        labtip.text = UnitySingleton<DataManager>.Instance.GetString(155033);
        labGem.gameObject.SetActive(true);
        uiBuff.transform.FindChild("UIBUFF/Icon").gameObject.SetActive(true);
        // At level 10, the same cap Button_Up checks, the tip switches to 155034 and the price and
        // icon are hidden.
        if (buffLevel == 10)
        {
            labtip.text = UnitySingleton<DataManager>.Instance.GetString(155034);
            labGem.gameObject.SetActive(false);
            uiBuff.transform.FindChild("UIBUFF/Icon").gameObject.SetActive(false);
        }

    }
}
