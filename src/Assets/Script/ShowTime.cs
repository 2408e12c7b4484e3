/*
 * A UIWindow whose Show only defers to the base window.
 */
using UnityEngine;

public class ShowTime : UIWindow
{
    public override void Show()
    {
        base.Show();
    }
}
