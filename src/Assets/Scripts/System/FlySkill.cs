/*
 * Sets a skill icon sprite and flies it along a HelperCurve from its current local position to a
 * target point, then returns the object to the "FlySkill" pool when OnEnd is called.
 */
using UnityEngine;

public class FlySkill : UIController
{
    private HelperCurve curve;

    public void Showskill(string iconName, Vector3 FlyPos)
    {
        transform.FindChild("sprIcon").GetComponent<UISlicedSprite>().spriteName=iconName;
        curve = GetComponent<HelperCurve>();
        curve.StartPoint = transform.localPosition;
        curve.EndPoint = FlyPos;
        curve.uiController = this;
        curve.MidOffset = new Vector2(0.5f,0.2f);
        curve.Reset();
    }

    public override void OnEnd(string name)
    {
        UnitySingleton<PoolManager>.Instance.BackPool("FlySkill", gameObject);
    }


}
