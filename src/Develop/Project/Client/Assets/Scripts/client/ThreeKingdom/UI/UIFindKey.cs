/*
 * Window whose Show and Hide only defer to UIWindow; InitCompnent has an empty body.
 */
using UnityEngine;


public class UIFindKey : UIWindow
{
    public void InitCompnent()
    {
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
