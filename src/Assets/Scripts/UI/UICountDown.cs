/*
 * Drives a UILabel either as a fixed prefix plus number or as a countdown. The float overload
 * stores a count of seconds. FixedUpdate then lowers it by one each time about a second of fixed
 * steps has passed, rewrites the label through Helper.SetLastTimeShow, and deactivates the object
 * when it runs out.
 */
using UnityEngine;

public class UICountDown : MonoBehaviour
{
    UILabel labShowText;
    bool bInit;
    float totalTime;
    float useTime;
    bool bInDuplicate;
    bool bSub = true;
    string str = string.Empty;
    float fTime = 1.0f;
    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        labShowText = this.GetComponent<UILabel>();
    }

    public void InitData(int num,int strID)
    {
        InitCompent();
        this.gameObject.SetActive(true);
        // With bSub false, FixedUpdate leaves the label untouched.
        bSub = false;
        str = UnitySingleton<DataManager>.Instance.GetString(strID);
        labShowText.text = str + num.ToString();
    }
    
    public void InitData(float tTime,int stID)
    {
        InitCompent();
        bSub = true;
        totalTime = tTime;
        useTime = tTime;
        str = UnitySingleton<DataManager>.Instance.GetString(stID);
        labShowText.text = str + MySingleton<Helper>.Instance.SetLastTimeShow((int)useTime);
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ONEPLAYE)
        {
            bInDuplicate = true;
        }

        this.gameObject.SetActive(true);
    }

    void FixedUpdate() 
    {
        if (bSub)
        {
            // fTime starts at 1 and loses each step's delta. Once it drops below 0.01 it gets 1
            // added back and the count falls through to a tick, so one tick happens per roughly
            // one second of steps.
            if (fTime < 0.01f)
            {
                fTime ++;
            }
            else
            {
                fTime -= Time.deltaTime;
                return;
            }                
            // Example with tTime 3: the label starts at 3 and then shows 2 and 1. The next tick
            // makes useTime 0, which is below 0.01, so the object hides without showing 0.
            useTime--;
            if (useTime >= 0.01f)
            {
                labShowText.text = str + MySingleton<Helper>.Instance.SetLastTimeShow((int)useTime);
                // In the single-player room scene this fires once, at the first tick at or below
                // 5, because the flag is cleared right away.
                if (bInDuplicate && useTime <= 5)
                {
                    bInDuplicate = false;
                    UnitySingleton<UIManager>.Instance.showContinueDuplicate(false);
                }
            }
            else
            {
                bSub = false;
                this.gameObject.SetActive(false);
            }
        }
    }
    
}
