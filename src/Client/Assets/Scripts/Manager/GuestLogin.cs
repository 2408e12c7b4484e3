using UnityEngine;

/// <summary>
/// 游客登录提示框
/// </summary>
public class GuestLogin : UIWindow
{
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_OK":
            case "Btn_Close":
            case "Btn_Cancel":
                Destroy(gameObject);
                break;
        }
    }
}
