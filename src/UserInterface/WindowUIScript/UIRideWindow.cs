/*
 * Window base class declaring two empty, overridable movement-end hooks.
 */
using UnityEngine;

public class UIRideWindow : UIWindow
{
    public UIRideWindow()
    {
    }

    public virtual void MoveNextEnd()
    {
    }

    public virtual void MoveUpEnd()
    {
    }
}
