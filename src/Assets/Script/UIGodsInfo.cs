/*
 * Shows the exp and lilian rewards of the player's current level in a panel that can slide aside.
 * Show fills the labels through SetInfo, which also finds the widgets, and then resets the slide
 * state through InitShow. Clicking Btn_Postion runs SEffect, which toggles the Frame tween between
 * on screen and out.
 */
using UnityEngine;
using Message;
using proto;
/// <summary>
/// （神魔）副本层数信息
/// </summary>
public class UIGodsInfo : UIWindow
{
    bool bInit = false;
    UILabel expLab;
    UILabel lilianLab;
    TweenPosition tp;
    /// <summary>
    /// True while the Frame sits at the origin; SEffect flips it each time it starts a slide.
    /// </summary>
    bool isShow = true;
    GameObject btn;
    

    void InitCompent()
    {
        if (bInit)
            return;
        expLab = transform.FindChild("Frame/LabExp").GetComponent<UILabel>();
        lilianLab = transform.FindChild("Frame/LabLife").GetComponent<UILabel>();
        tp = transform.FindChild("Frame").GetComponent<TweenPosition>();
        btn = transform.FindChild("Btn_Postion").gameObject;
    }

    public void SEffect()
    {

        // The slide starts from the current position and runs once over 0.5 seconds, either out to
        // x = 500 or back to 0.
        tp.from = tp.transform.localPosition;
        tp.duration = 0.5f;
        tp.style = UITweener.Style.Once;
        if (isShow)
        {
            tp.to = new Vector3(500,0,0);
            isShow = false;
        }
        else
        {
            tp.to = new Vector3(0, 0, 0);
            isShow = true;
        }
        tp.Reset();
        tp.enabled = true;
    }

    void ShowEnd()
    {
        if (!isShow)
        {
            btn.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
        else
        {
            btn.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
    }

    public override void Show()
    {
        // SetInfo goes first because it finds tp and btn, which InitShow uses.
        SetInfo();
        InitShow();
        base.Show();
    }

    void InitShow()
    {
        // Every Show puts the panel back at the origin with the tween stopped.
        isShow = true;
        tp.enabled = false;
        tp.transform.localPosition = Vector3.zero;
        btn.transform.localRotation = new Quaternion(0, 0, 0, 0);
    }

    public void SetInfo()
    {
        InitCompent();
        int Dschedule = 0;
        // A raw value of 0 means level 1; otherwise the level is the value divided by 100, e.g.
        // 700 gives 7.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GodsCemetery_Schedule") == 0)
        {
            Dschedule = 1;
        }
        else
        {
            Dschedule = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GodsCemetery_Schedule") / 100;
        }
        if (UnitySingleton<DataManager>.Instance.GetGodsInfo(Dschedule) != null)
        {
            expLab.text = UnitySingleton<DataManager>.Instance.GetGodsInfo(Dschedule).Exp.ToString();
            lilianLab.text = UnitySingleton<DataManager>.Instance.GetGodsInfo(Dschedule).Lilian.ToString();
        }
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
            case "Btn_Postion":
                SEffect();
                break;

        }
    }
}
