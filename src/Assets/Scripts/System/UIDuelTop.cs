/*
 * Counts a whole-second number down on a label, starting from the value given to ShowTime and
 * stopping at zero.
 */
using UnityEngine;

public class UIDuelTop : MonoBehaviour
{
    private UILabel numSpr;

    private bool bInit = false;

    private int curshowNum = 0;

    private float useTime = 30;
    private void InitCopent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        numSpr = transform.FindChild("NumSprite").GetComponent<UILabel>();
    }

    public void ShowTime(float TotalTime)
    {
        InitCopent();
        // useTime is the seconds left until the next decrement, so the first step comes one second
        // after showing.
        useTime = 1;
        curshowNum = (int)TotalTime;
        numSpr.text = curshowNum.ToString();
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (curshowNum > 0)
        {
            useTime -= Time.deltaTime;
            // Values within 0.01 of zero count as a full second elapsed.
            if (useTime <= 0.01f)
            {
                useTime = 1;
                curshowNum--;
                numSpr.text = curshowNum.ToString();
            }
        }
    }


}
