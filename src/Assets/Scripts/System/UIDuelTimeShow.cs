/*
 * Shows a waiting panel until EndWait is called, then runs a countdown coroutine on a label. In
 * the public arena scene it flashes "Fight" once; in other scenes it counts 5 down to 1, one
 * second apart, restarting the scale tween for each number. When the countdown ends it re-enables
 * touch through UIManager and DataManager and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class UIDuelTimeShow : MonoBehaviour
{
    private bool bInit = false;
    private GameObject objWait;
    private UILabel labTime;
    private TweenScale tweenS;
    
    /// <summary>
    /// Looks up the children only once, so Show and EndWait can both call it in either order.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        objWait = transform.FindChild("objWait").gameObject;
        labTime = transform.FindChild("Lable_Time").GetComponent<UILabel>();
        tweenS = labTime.GetComponent<TweenScale>();
    }

    /// <summary>
    /// 显示等待对手面板
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        InitCompent();
        objWait.SetActive(true);
        labTime.enabled = false;
    }
	
    /// <summary>
    /// 等待结束
    /// </summary>
    public void EndWait()
    {
        InitCompent();
        this.gameObject.SetActive(true);
        objWait.gameObject.SetActive(false);
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject.
        StartCoroutine(_ShowTime());
    }
    /// <summary>
    /// 开启倒计时
    /// </summary>
    IEnumerator _ShowTime()
    {
        labTime.enabled = true;
        // Reset rewinds the tween, so enabling it replays the scale pop from the start for each
        // number shown.
        tweenS.Reset();
        tweenS.enabled = true;
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
        {
            labTime.text = "Fight";
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            labTime.text = "5";
            yield return new WaitForSeconds(1f);
            labTime.text = "4";
            tweenS.Reset();
            tweenS.enabled = true;
            yield return new WaitForSeconds(1f);
            labTime.text = "3";
            tweenS.Reset();
            tweenS.enabled = true;
            yield return new WaitForSeconds(1f);
            labTime.text = "2";
            tweenS.Reset();
            tweenS.enabled = true;
            yield return new WaitForSeconds(1f);
            labTime.text = "1";
            tweenS.Reset();
            tweenS.enabled = true;
            yield return new WaitForSeconds(1f);
        }
        labTime.enabled = false;
        // Touch input is given back only here, after the countdown has finished.
        UnitySingleton<UIManager>.Instance.TouchLimit(true);
        UnitySingleton<DataManager>.Instance.CanTouchMove = true;
        gameObject.SetActive(false);
    }
}
