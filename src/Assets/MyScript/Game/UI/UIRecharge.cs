/*
 * Recharge amount window. Each frame, Update keeps the typed quantity a positive integer in
 * Curnum, and Btn_Ok passes it with the chosen server id to the Android payment bridge through
 * SDKManager.
 */
using System;
using UnityEngine;

public class UIRecharge : UIWindow
{
    private UIInput InputNum;

    private bool bInit;

    private int Curnum;

    private int mininum = 1;

    private void InitCompent()
    {
        if (!bInit)
        {
            InputNum = transform.FindChild("InputNum").GetComponent<UIInput>();
        }
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
    }

    public override void Hide()
    {
        Curnum = 1;
        base.Hide();
    }

    private void Update()
    {
        // Non-numeric or non-positive text is replaced by "1", which Curnum picks up on the next
        // frame; empty text is left alone and Curnum keeps its last value.
        if (InputNum.text != string.Empty)
        {
            if (int.TryParse(InputNum.text, out Curnum))
            {
                if (Curnum <= 0)
                {
                    InputNum.text = mininum.ToString();
                }
            }
            else
            {
                InputNum.text = mininum.ToString();
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                if (name.Equals("Btn_Ok"))
                {
                    string[] items = {
                                  UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString(),
                                  Curnum.ToString(),
                                  "10",
                                  "宝石" };
                    SDKManager.UnityToAndroid(U2SMESSAGE.pay.ToString(), SDKManager.Instance.arrToStr(items));
                    Helper.Log(SDKManager.Instance.arrToStr(items));
                }
                // Any click closes the window, whether or not it was Btn_Ok.
                Hide();                
                break;
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIRECHAEGE;
    }
}
