/*
 * Base class for windows. A subclass overrides GetUIType, and three switch tables on that type
 * decide whether the window dims the background, plays a scale animation, and hides other UI. Show
 * and Hide report to UIManager through OnShow and OnHide. When the window is animated, finishing
 * the show or hide waits about 0.2 seconds in coroutines on GameApp, and bWantShow keeps the last
 * request so that an outdated coroutine does nothing.
 */
using UnityEngine;
using System.Collections;

public class UIWindow : UIController, IUIWindow
{
    /// <summary>
    /// True from Show until the window is finally deactivated. It is also what keeps a repeated
    /// Show from replaying the scale-in.
    /// </summary>
    public bool showWindow;
         
    private UIScale scale;
    /// <summary>
    /// Captured on every Show and put back at the end of WaitHide, so a shrink animation never
    /// leaves the window small for its next opening.
    /// </summary>
    private Vector3 orgscale;
    public UIAlign Align = UIAlign.Center;

    private bool bHideAll;
    private bool bWantShow; //最后一次是 Show 还是 Hide: 打开/关闭的动画等完后, 只有最后那次生效

    public virtual void Show()
    {
        bWantShow = true;
        orgscale=this.transform.localScale;
       
        //进入战场 每个UI都有遮挡
        if (bBlackUI())
        {
            // The background is tagged with this type so that Hide removes it only while this
            // window is still the current one.
            UnitySingleton<UIManager>.Instance.CurUIType = GetUIType();
            UnitySingleton<UIManager>.Instance.ShowUIBg(true);
        }

        bool bNeedScale = bScale();

        // The scale-in only plays when the window was not already showing.
        if (!showWindow && bNeedScale)
        {
            ShowScale();
        }

        this.gameObject.SetActive(true);
        showWindow = true;

        if (bNeedScale)
        {
            // The coroutine belongs to the GameApp instance, not to this component, so
            // deactivating this window does not stop it.
            UnitySingleton<GameApp>.Instance.StartCoroutine(WaitShow());
        }
        else
        {
            showWindow = true;
        }

        UnitySingleton<UIManager>.Instance.OnShow(this, GetUIType());

        if (IsSpecial())
        {
            // Special windows ask UIManager to hide the others; their Hide calls ClearSList in
            // turn.
            UnitySingleton<UIManager>.Instance.HideOtherUI(this);
        }
    }

    bool IsSpecial()
    {
        bool b = false;
        switch (GetUIType())
        {
            case EUIType.UIDailyTasks:
            case EUIType.UIAutoFight:
            case EUIType.UIEmail:
            case EUIType.UIExpress:
            case EUIType.UIMall:
            case EUIType.UIMap:
            case EUIType.UIRank:
            case EUIType.UICOPYROOM:
            case EUIType.UIVIP:
            case EUIType.UIActivies:
            case EUIType.UIGETMONEY:
            case EUIType.UIACTIVEANDACHIEVE:
            case EUIType.UISINGINANDLOG:
            case EUIType.UIDEMON:
            case EUIType.UIPOWERSPLIT:
            case EUIType.UIFIRSTCHARGE:
            case EUIType.UITEADEWAR:
                b = true;
                break;
            default:
                break;
        }
        return b;
    }


    void ShowScale()
    {
        if (scale == null)
        {
            scale = this.gameObject.AddComponent<UIScale>();
            scale.ShowScale();
        }
        else
        {
            scale.ShowScale();
        }
    }

    public void SetHideState()
    {
        // Makes the next Hide skip the shrink animation but keep the delayed deactivation; Hide
        // clears the flag at its end.
        bHideAll = true;
    }

    bool HideScale() 
    {
        bool bNeedScale = bScale();
        if (bNeedScale && !bHideAll && scale != null)
        {
            scale.HideScale();
        }

        return bNeedScale;
    }

    bool bScale()
    {
        bool b = false;
        switch (GetUIType())
        {
            case EUIType.Unknow:
                break;
            case EUIType.UIDuplicate:
            case EUIType.UIGoodsTips:
            case EUIType.UIDailyTasks:
            case EUIType.UIArean:
            case EUIType.UIAutoFight:
            case EUIType.UIEmail:
            case EUIType.UIMall:
            case EUIType.UIMap:
            case EUIType.UIRank:
            case EUIType.UIMainMenu:
            case EUIType.UICOPYROOM:
            case EUIType.UIVIP:
            case EUIType.UISYSTEMSETTING:
            case EUIType.UICAMPWAR:
            case EUIType.UIActivies:
            case EUIType.UIGETMONEY:
            case EUIType.UIACTIVEANDACHIEVE:
            case EUIType.UIPROMOTE:
            case EUIType.UISINGINANDLOG:
            case EUIType.UINOTICE:
            case EUIType.UIDEMON:
            case EUIType.UIPOWERSPLIT:
            case EUIType.UIFIRSTCHARGE:
            case EUIType.UITEADEWAR:
                {
                    b = true;
                    break;
                }
        }
        return b;
    }

    //进入大乱斗隐藏的界面
    bool bBlackUI()
    {
        bool b = false;
        switch (GetUIType())
        {
            case EUIType.Unknow:
                break;
            case EUIType.UIDailyTasks:
            case EUIType.UIArean:
            case EUIType.UIEmail:
            case EUIType.UIMall:
            case EUIType.UIMap:
            case EUIType.UIRank:
            case EUIType.UIMainMenu:
            case EUIType.UICOPYROOM:
            case EUIType.UIVIP:
            case EUIType.UISYSTEMSETTING:
            case EUIType.UICAMPWAR:
            case EUIType.UIActivies:
            case EUIType.UIGETMONEY:
            case EUIType.UIACTIVEANDACHIEVE:
            case EUIType.UISINGINANDLOG:
            case EUIType.UIPayMoney:
            case EUIType.UITREASURE:
            case EUIType.UITEADEWAR:
                {
                    b = true;
                    break;
                }
        }
        return b;
    }

    public virtual void Hide()
    {
        if (this.gameObject == null)
            return;
        bWantShow = false;
        
        if (showWindow)
        {
            // If a newer dimmed window has since become current, its background is left in place.
            if (bBlackUI() && GetUIType() == UnitySingleton<UIManager>.Instance.CurUIType)
            {
                UnitySingleton<UIManager>.Instance.ShowUIBg(false);
            }

            if (HideScale())
            {
                UnitySingleton<GameApp>.Instance.StartCoroutine(WaitHide());
            }
            else
            {
                this.gameObject.SetActive(false);
                showWindow = false;
                UnitySingleton<UIManager>.Instance.OnHide(GetUIType());
            }
        }
        // Runs even when the window was not showing.
        if (IsSpecial())
        {
            UnitySingleton<UIManager>.Instance.ClearSList();
        }

        this.bHideAll = false;
    }
    
    IEnumerator WaitShow()
    {
        yield return new WaitForSeconds(0.21f);
        // A Hide that came during the delay cancels the finishing step.
        if (!bWantShow)
            yield break;
        showWindow = true;

        this.gameObject.SetActive(true);

        if (scale != null)
        {
            scale.SetOrgScale();
        }
    }

    IEnumerator WaitHide()
    {
        yield return new WaitForSeconds(0.20f);
        // A Show that came during the delay keeps the window. The null check uses Unity's
        // equality, which is true for a destroyed component.
        if (bWantShow || this == null)   //换场景时窗口已被销毁
            yield break;
        this.gameObject.SetActive(false);
        showWindow = false;

        this.transform.localScale = orgscale;

        UnitySingleton<UIManager>.Instance.OnHide(GetUIType());
    }

    /// <summary>
    /// Unknow matches none of the tables, so a window that does not override this gets no
    /// background, no animation and no special handling.
    /// </summary>
    public virtual EUIType GetUIType()
    {
        return EUIType.Unknow;
    }
}
