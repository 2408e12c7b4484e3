using UnityEngine;

/// <summary>
/// 更新日志界面(公告界面中打开)
/// </summary>
public class UILog : UIWindow
{
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
            return;
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
        }
    }
}
