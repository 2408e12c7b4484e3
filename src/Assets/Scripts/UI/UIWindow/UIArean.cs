/*
 * Arena window that passes server arena messages to its main panel (UICenter) and its tips panel
 * (UIAreanTips). Open shows the window and then hands over the arena list. Every other entry point
 * first checks bShow, so a message that arrives while the window is closed is dropped and not
 * queued.
 */
using UnityEngine;
using Message;

public class UIArean : UIWindow 
{
    UICenter mainui;
    UIAreanTips areantips;
    bool bShow;
    /// <summary>
    /// Runs on every Show and looks up both child panels again. It must run before any forwarding,
    /// which is why Open calls Show first.
    /// </summary>
    void IninCompent()
    {
        mainui = transform.FindChild("MainUI").GetComponent<UICenter>();
        areantips = transform.FindChild("MessageTip").GetComponent<UIAreanTips>();
    }

    /// <summary>
    /// Showing first sets bShow and binds mainui, which both need to be in place before the list is
    /// passed on.
    /// </summary>
    public void Open(MSGS2C_RETURNLARENALIST msg)
    {
        Show();
        mainui.Open(msg, this);
    }

    public void InitRight(MSGS2C_LEVELARENA_PLAYER_LIST msg)
    {
        if (!bShow)
        {
            return;
        }
        mainui.InitRight(msg);
    }

    public void InitSkyRank(MSGS2C_LEVELARENA_PLAYER_LIST msg)
    {
        if (!bShow)
        {
            return;
        }
    }
    
    public override void Show()
    {
        IninCompent();
        bShow = true;
        base.Show();
    }

    public override void Hide()
    {
        bShow = false;
        base.Hide();
    }

    public void ShowTips(int type, int num, string name = "")
    {
        if (!bShow)
        {
            return;
        }
        areantips.ShowTips(type, num, name);
    }

    public void GetReward(MSGS2C_LEVELARENA_GET_REWARD msg)
    {
        if (!bShow)
        {
            return;
        }
        mainui.GetReward(msg);
    }

    public void InitData(MSGS2C_RETURNLARENALIST msg, uint playerid, uint rank)
    {
        if (!bShow)
        {
            return;
        }
        areantips.InitData(msg, playerid, rank);
    }

    public void ChangeCount(int curConnt)
    {
        if(!bShow)
        {
            return;
        }
        mainui.ChangeCount(curConnt);
    }

    public void ClearNextTime()
    {
        if (!bShow)
        {
            return;
        }
        mainui.ClearNextTime();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIArean;
    }
}
