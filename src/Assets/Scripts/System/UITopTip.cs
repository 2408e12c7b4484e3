/*
 * Shows one short tip for three seconds. ShowTip uses a red style with a background, and
 * ShowWorldTip uses a larger yellow style without one; both replay a scale tween. A tip identical
 * to the one on screen is ignored. FixedUpdate counts the time down, then hides the tip and clears
 * the remembered text.
 */
using UnityEngine;

public class UITopTip : MonoBehaviour
{
    private UILabel labTip;

    private TweenScale tweenScale;

    private bool bInit = false;

    private GameObject objBg;

    private string curshowStr = string.Empty;

    private float showTime = 3;
    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        labTip = transform.FindChild("Label_Tip").GetComponent<UILabel>();
        tweenScale = GetComponent<TweenScale>();
        objBg = transform.FindChild("sprBg").gameObject;
    }

    public void ShowTip(string str)
    {
        InitCompent();
        // A repeat of the current text neither restarts the timer nor replays the tween. Once the
        // tip hides, curshowStr is cleared, so the same text can show again.
        if (str == curshowStr)
        {
            return;
        }
        this.gameObject.SetActive(true);
        showTime = 3;
        labTip.text = str;
        labTip.color = Color.red;
        labTip.transform.localScale = new Vector3(24, 24, 1);

        curshowStr = str;
        objBg.SetActive(true);
        tweenScale.Reset();
        tweenScale.enabled = true;

    }

    public void ShowWorldTip(string str)
    {
        InitCompent();
        if (str == curshowStr)
        {
            return;
        }
        this.gameObject.SetActive(true);
        showTime = 3;
        labTip.text = str;
        labTip.color = Color.yellow;
        labTip.transform.localScale = new Vector3(28, 28, 1);

        curshowStr = str;
        objBg.SetActive(false);
        tweenScale.Reset();
        tweenScale.enabled = true;
    }

    void FixedUpdate()
    {
        if (showTime <= 0.01f)
        {
            showTime = 3;
            curshowStr = string.Empty;
            gameObject.SetActive(false);
            return;
        }
        showTime -= Time.deltaTime;
    }
}
