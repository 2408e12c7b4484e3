/*
 * Agreement window that ignores every event except clicks, and hides itself when either Btn_Close
 * or Btn_OK is clicked.
 */
using UnityEngine;

/// <summary>
/// 用户协议界面(登录界面中打开)
/// </summary>
public class UIAgreement : UIWindow
{
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
            return;
        switch (name)
        {
            case "Btn_Close":
            case "Btn_OK":
                Hide();
                break;
        }
    }
}
