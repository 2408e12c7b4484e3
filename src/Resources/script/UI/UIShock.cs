/*
 * Shakes this object by looping a TweenPosition between its current position and a point 0.5 units
 * above it. Init must run first to add the tween. ShowShock takes a duration in milliseconds and a
 * frequency that shortens the loop period. FixedUpdate re-randomises the period every physics step
 * until the time runs out, then disables the tween.
 */
using UnityEngine;
using System;


public class UIShock : MonoBehaviour {

    TweenPosition tweenpos;
    bool bShock = false;
    float shocktime = 0;
    float roundnum = 0.2f;
    public void Init()
    {
        tweenpos = this.transform.gameObject.AddComponent<TweenPosition>();
        if(tweenpos != null)
            tweenpos.enabled = false;
    }

    public void ShowShock(int nFrequency, int nSecond)
    {
        roundnum = 0.2f;
        shocktime = nSecond * 1f / 1000;
        if (nFrequency != 0)
        {
            // Example: frequency 10 gives an upper bound of 0.2 - 0.1 = 0.1. Frequency 20 or more
            // reaches zero and is raised to 0.05, which fixes the period at 0.05.
            roundnum -= nFrequency * 1f / 100;
            if (roundnum <= 0)
            {
                roundnum = 0.05f;
            }
        }
        tweenpos.from = this.transform.localPosition;
        tweenpos.to = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 0.5f, this.transform.localPosition.z);
        tweenpos.duration = UnityEngine.Random.Range(0.05f, roundnum);
        tweenpos.style = UITweener.Style.Loop;
        tweenpos.enabled = true;
        bShock = true;
    }

    void FixedUpdate()
    {
        if (bShock)
        {
            shocktime -= Time.fixedDeltaTime;
            if (shocktime > 0)
            {
                tweenpos.duration = UnityEngine.Random.Range(0.05f, roundnum);
            }
            else
            {
                shocktime = 0;
                bShock = false;
                tweenpos.enabled = false;
            }
        }
    }


}
