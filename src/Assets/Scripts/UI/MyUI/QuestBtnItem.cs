/*
 * Drives a quest button's icon, state label and check mark scale. ClearInfo hides the icon and
 * label and rewinds a 0.3-second shrink tween without enabling it. ChangeSmall and Changebig
 * replay that tween from 1 to 0.1 or back. Each call rewrites every tween field before Reset, so
 * the calls can come in any order.
 */
using UnityEngine;

public class QuestBtnItem
{
    public UISlicedSprite Icon;
    public UICheckbox Check;
    public UILabel Statelabel;
    public TweenScale TScale;
    public void ClearInfo()
    {
        Icon.gameObject.SetActive(false);
        Statelabel.gameObject.SetActive(false);

        TScale.delay = 0;
        TScale.duration = 0.3f;
        TScale.from = new Vector3(1f, 1f, 1f);
        TScale.to = new Vector3(0.1f, 0.1f, 0.1f);
        TScale.Reset();
        
        Check.transform.localScale = Vector3.one;
    }
    public void ChangeSmall()
    {
        TScale.delay = 0;
        TScale.duration = 0.3f;
        TScale.from = new Vector3(1f, 1f, 1f);
        TScale.to = new Vector3(0.1f, 0.1f, 0.1f);
        TScale.Reset();
        TScale.enabled = true;
    }
    public void Changebig()
    {
        TScale.delay = 0;
        TScale.duration = 0.3f;
        TScale.from = new Vector3(0.1f, 0.1f, 0.1f);
        TScale.to = new Vector3(1f, 1f, 1f);
        TScale.Reset();
        TScale.enabled = true;
    }
}
