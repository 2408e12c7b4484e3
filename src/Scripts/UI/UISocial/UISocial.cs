/*
 * Hosts the social window: a column of tab checkboxes and five sub-panels for friends, blacklist,
 * team, foes and an external friend list. showType records the open panel: 1 friends, 3 blacklist,
 * 4 team, 5 foes, 6 external friends, 0 none. Every tab switch hides all panels before showing
 * one. The relation and team methods serve server notifications, and they run the one-time lookup
 * first so they work before the window is ever shown.
 */
using UnityEngine;

// 社交界面
public class UISocial : UIWindow
{
    // 左边导航的按钮
    private UICheckbox checkFriend;
    private UICheckbox checkBlack;
    private UICheckbox checkTeam;
    private UICheckbox checkFoe;
    private UICheckbox checkFacebook;
    // 子界面
    public UIFriend uiFrend;
    public UIBlack uiBlack;
    public UIFoe uiFoe;
    public UITeam uiTeam;
    public UIKFriend uiFacebookFriend;

    // 期望显示的类型
    private int showType;
    // 是否初始化过
    private bool bInit;

    void CheckCur()
    {
        switch (showType)
        {
            case 1:
                checkFriend.isChecked = true;
                break;
            case 3:
                checkBlack.isChecked = true;
                break;
            case 4:
                checkTeam.isChecked = true;
                break;
            case 5:
                checkFoe.isChecked = true;
                break;
            case 6:
                checkFacebook.isChecked = true;
                break;
        }
    }

    private void InitCompent()
    {
        if (true == bInit)
        {
            return;
        }
        bInit = true;

        checkFriend = transform.Find("CheckBox_Social/Btn_Friend").GetComponent<UICheckbox>();
        checkBlack = transform.Find("CheckBox_Social/Btn_BlackList").GetComponent<UICheckbox>();
        checkTeam = transform.Find("CheckBox_Social/Btn_Team").GetComponent<UICheckbox>();
        checkFoe = transform.Find("CheckBox_Social/Btn_Foe").GetComponent<UICheckbox>();
        checkFacebook = transform.Find("CheckBox_Social/Btn_FaceBookFriend").GetComponent<UICheckbox>();
        uiFrend = transform.FindChild("UIFrend").GetComponent<UIFriend>();
        uiBlack = transform.FindChild("UIBlack").GetComponent<UIBlack>();
        uiTeam = transform.FindChild("UITeam").GetComponent<UITeam>();
        uiFoe = transform.FindChild("UIFoe").GetComponent<UIFoe>();
        uiFacebookFriend = transform.FindChild("UIKFrend").GetComponent<UIKFriend>();
        // The external friend tab is hidden whenever the game configuration sets InviteFriendOff.
        if(checkFacebook != null)
        {
            checkFacebook.gameObject.SetActive(!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.InviteFriendOff);
        }

        
    }

    public void Init()
    {
        InitCompent();
    }

    public override void Show()
    {
        InitCompent();

        base.Show();

        // With the external list off, the window opens on friends, otherwise on the external
        // friends tab. The matching checkbox is ticked here by hand, because Show does not go
        // through OnUIEvent.
        if(UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.InviteFriendOff)
        {
            showType = 1;
            uiFrend.Show();
            checkFriend.isChecked = true;
        }
        else
        {
            showType = 6;
            uiFacebookFriend.Show();
            checkFacebook.isChecked = true;
        }
        
    }

    public override void Hide()
    {
        // 0 marks no panel as open while the window is hidden.
        showType = 0;
        HideAllUI();
        base.Hide();
    }

    /// <summary>
    /// Hides all five panels whichever one is open, so the caller can then show exactly one.
    /// </summary>
    void HideAllUI()
    {
        uiBlack.Hide();
        uiTeam.Hide();
        uiFoe.Hide();
        uiFrend.Hide();
        uiFacebookFriend.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Friend":
                // A click on the tab already open returns at once, so the panel is not hidden and
                // shown again.
                if (showType == 1)
                {
                    return;  
                }
                showType = 1;
                HideAllUI();
                uiFrend.Show();
               
                break;
            case "Btn_Team":
                if (showType == 4)
                {
                    return;
                }
                showType = 4;
                HideAllUI();
                uiTeam.Show();
                break;
            case "Btn_BlackList":
                if (showType == 3)
                {
                    return;
                }
                showType = 3;
                HideAllUI();
                uiBlack.Show();
                break;
            case "Btn_Foe":
                if (showType == 5)
                {
                    return;
                }
                showType = 5;
                HideAllUI();
                uiFoe.Show();
                break;
            case "Btn_FaceBookFriend":
                if (showType == 6)
                {
                    return;
                }
                showType = 6;
                HideAllUI();
                uiFacebookFriend.Show();
                break;
            default:
                break;
        }
    }

    // 服务器通知数据更新了
    public void UpdateRelation(int type)
    {
        InitCompent();

        // These type codes differ from showType: 1 is friends, 2 is the blacklist, and any other
        // value goes to the foe panel.
        if (type == 1)// 玩家列表
        {
            uiFrend.UpDateInfo();
        }
        else if (type == 2)
        {
            uiBlack.UpDateInfo();
        }
        else// 仇人列表
        {
            uiFoe.UpDateInfo();
        }
    }

    /// <summary>
    /// Uses the same type mapping as UpdateRelation to tell the matching panel that an entry was
    /// added.
    /// </summary>
    public void AddRelation(int type)
    {
        InitCompent();

        if (type == 1)// 玩家列表
        {
            uiFrend.AddFrend();
        }
        else if (type == 2)
        {
            uiBlack.AddBlack();
        }
        else// 仇人列表
        {
            uiFoe.AddFoe();
        }
    }

    /// <summary>
    /// Same type mapping again, here for a removal.
    /// </summary>
    public void DeleteRelation(int type)
    {
        InitCompent();

        if (type == 1)// 玩家列表
        {
            uiFrend.DeletFrend();
        }
        else if (type == 2)
        {
            uiBlack.DeletBlack();
        }
        else// 仇人列表
        {
            uiFoe.DeletFoe();
        }
    }

    public void UpdateObnenixFriendData()
    {
        // Refreshes the external friend list only while the window is visible and that tab is
        // open. This method does not run the one-time lookup itself and relies on Show having done
        // so.
        if(showWindow && showType == 6)
        {
            uiFacebookFriend.UpDateInfo();
        }
    }

    public void UpdateTeam()
    {
        InitCompent();
        uiTeam.UpdateTeam();
    }

    public void TeamDestroy()
    {
        InitCompent();
        uiTeam.DestroyTeam();
    }

    /// <summary>
    /// Leaving a team needs only the team panel redrawn, the same call that UpdateTeam makes.
    /// </summary>
    public void OutTeam()
    {
        InitCompent();
        uiTeam.UpdateTeam();
    }
}
