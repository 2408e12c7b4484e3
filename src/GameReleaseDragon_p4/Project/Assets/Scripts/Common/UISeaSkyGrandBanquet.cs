/*
 * A popup showing two numbers, an exp value and a life exp value. ShowThis opens the window,
 * caches the two labels on the first call and writes the values. Any event named Btn_Close hides
 * it.
 */
using UnityEngine;

/////////////////////////////////////////////////////
/// 描述: 海天盛筵 界面
/////////////////////////////////////////////////////

public class UISeaSkyGrandBanquet : UIWindow
{
    private UILabel labExp;
    private UILabel labLifeExp;

    private bool bInit = false;
    void InitCompent()//组件
    {
        if (bInit == true)
            return;
        bInit = true;
        labExp = transform.FindChild("Lable_Exp").GetComponent<UILabel>();
        labLifeExp = transform.FindChild("Lable_LifeExp").GetComponent<UILabel>();
    }
    public void ShowThis(int exp, int lifeexp)
    {
        // Show runs before InitCompent, so the labels are looked up after the window is opened.
        Show();
        InitCompent();
        labExp.text = exp.ToString();
        labLifeExp.text = lifeexp.ToString();

    }
    /// <summary>
    /// Checks only the widget name, so any event type from Btn_Close closes the popup.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
    public override void Show()
    {
        base.Show();
    }
}
