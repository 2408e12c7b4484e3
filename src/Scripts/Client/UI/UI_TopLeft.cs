/*
 * Top-left HUD window that wraps the main player's head panel and a power label. Show binds the
 * HeadUI child's UIPlayerInfo and the power label, writes the main player's PowerValue, runs
 * InitMain on the head panel and activates the object. Most other methods forward to the head
 * panel.
 */
using UnityEngine;
using System;

public class UITopLeft : UIWindow
{
    UIPlayerInfo headui;
    UILabel AttackValue;
    bool bInit = false;
      
    void InItCompent()
    {
        if (!bInit)
        {
            bInit = true;
            headui = (transform.FindChild("HeadUI")).GetComponent<UIPlayerInfo>();
            AttackValue = (transform.FindChild("Btn_PowerSplit/Lab_Power")).GetComponent<UILabel>();
        }
        
        // This line runs on every Show, not only the first, so the power value is refreshed each
        // time the window opens.
        AttackValue.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue.ToString();
        
    }
    public void ShowPKState(bool bshow)
    {
        if (headui != null)
        {
            headui.ShowPKState(bshow);
        }
    }
    public void ChangeAttackValue(int PowerValue)
    {
        if (AttackValue != null)
        {
            AttackValue.text = PowerValue.ToString();
        }
    }
    public void UpdateHpBar()
    {
        // Unlike the null-checked forwarders, this one needs Show to have run first, because
        // headui is bound only there.
        headui.UpdateHpBar();
    }
    public void SetExpBar()
    {
        headui.SetExpBar();
    }
    public void UpdateTeamState()
    {
        if (headui != null)
        {
            headui.UpdateTeamState();
        }
    }
    public void InitBaseData()
    {
        headui.InitMain();
        
    }
    public void UpdateMpBar()
    {
        headui.UpdateMpBar();
    }

    public void ChangeLevel(Int32 curvalue)
    {
        headui.ChangeLevel(curvalue);
    }

    public override void Show()
    {
        InItCompent();
        InitBaseData();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hide This UI
    /// </summary>
    public override void Hide()
    {
        gameObject.SetActive(false);
    }
    public void UpdateBuffCount()
    {
        headui.UpdateBuffCount();
    }
    public void UpdataVipIcon()
    {
        if (headui != null)
        {
            headui.UpdataVipIcon();
        }
        
    }
    public void UpdateGoldAndGem()
    {
        if (headui != null)
        {
            headui.UpdateGoldAndGem();
        }
    }
    /// <summary>
    /// Handle UI Event
    /// </summary>
    /// <param name="name"></param>
    /// <param name="envent"></param>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        { 
            case EUIEvent.OnClick:
                // Only a click on the VIP sprite is handled, and it opens the VIP window; other
                // names and events are ignored.
                if (name.Equals("sprVip"))
                {
                    UnitySingleton<UIManager>.Instance.ShowVipUI();
                }
                break;
        }

    }
}
