/*
 * Help window that only opens and closes; clicks go through OnUIEvent to _OnClik, and Btn_OK hides
 * it.
 */
using UnityEngine;
/// <summary>
/// 守护者帮助UI
/// </summary>
public class UIDaimonHelp : UIWindow
{
    bool bInit = false;
    

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// 事件响应处理
    /// </summary>
    /// <param name="name">控件名</param>
    /// <param name="envent">事件类型</param>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    /// <summary>
    /// 当作响应处理
    /// </summary>
    /// <param name="name">控件名</param>
    private void _OnClik(string name)
    {
        // Clicks on any control other than Btn_OK are ignored.
        switch (name)
        {
            case "Btn_OK":
                Hide();
                break;

        }
    }

}
