/*
 * Shows queued pop-up notices one at a time. InitData queues a type and name and displays the
 * front entry, and ShowEffect scales it in. ShowEnd waits five seconds, fades the notice out and
 * calls DelReach, which drops the front entry and shows the next one. A click goes straight to
 * DelReach after a fly effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIReach : UIWindow 
{
    bool bInit;

    UILabel lab;
    UILabel lab_;
    UISlicedSprite spr;

    TweenAlpha tweenA;
    TweenScale tweenS;
    /// <summary>
    /// Pending notices, where index 0 is the one on screen.
    /// </summary>
    List<ReachQuene> reachList = new List<ReachQuene>();

    int type;

	// Use this for initialization
	void InitCompent () 
    {
        if (bInit)
            return;
        lab = transform.FindChild("Label").GetComponent<UILabel>();
        lab_ = transform.FindChild("Label_").GetComponent<UILabel>();
        spr = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        tweenA = transform.GetComponent<TweenAlpha>();
        tweenS = transform.GetComponent<TweenScale>();
	}

    public void InitData(int ntype,string sname,bool bAdd, bool isShow)
    {
        InitCompent();
        if( bAdd )
        {
            ReachQuene que;
            que = new ReachQuene();
            que.type = ntype;
            que.name = sname;
            reachList.Add(que);
        }
        // A new notice that arrives while another is displayed only joins the queue. Passing
        // isShow as true forces it to display, which DelReach relies on. Example: after three
        // adds, the first shows and the other two wait.
        if (reachList.Count > 1 && !isShow)
            return;

        type = ntype;
        // Type 1 uses one text and icon, and every other type gets the second pair.
        if (type == 1)
        {
            lab.text = UnitySingleton<DataManager>.Instance.GetString(130759);
            spr.spriteName = "Icon_0138";
        }
        else
        {
            lab.text = UnitySingleton<DataManager>.Instance.GetString(130760);
            spr.spriteName = "Icon_0137";
        }
        lab_.text = "【" + sname + "】";
        InitShow();
        ShowEffect();

    }

    //初始化效果
    public void InitShow()
    {
        tweenA.enabled = false;
        tweenS.enabled = false;
        transform.localScale = new Vector3(0,1,1);
        transform.GetComponent<UIPanel>().alpha = 1;
    }

    //效果展示，大小，透明度
    public void ShowEffect()
    {
        Show();
        // The notice starts at zero width and bounces out to full size over 0.3 seconds.
        transform.localScale = new Vector3(0,1,1);
        tweenS.Reset();
        tweenS.from = new Vector3(0, 1, 1);
        tweenS.to = Vector3.one;
        tweenS.method = UITweener.Method.BounceIn;
        tweenS.style = UITweener.Style.Once;
        tweenS.duration = 0.3f;
        tweenS.enabled = true;
    }

    public override void Show()
    {
        transform.localScale = new Vector3(0, 1, 1);
        base.Show();
    }

    //隐藏效果
    public void HideEffect()
    {
        transform.GetComponent<UIPanel>().alpha = 1;
        tweenA.Reset();
        tweenA.from = 1;
        tweenA.to = 0;
        tweenA.style = UITweener.Style.Once;
        tweenA.duration = 0.3f;
        tweenA.enabled = true;
    }

    public void DelReach()
    {
        // Calls base.Hide instead of this class's Hide, which would clear the queue and lose the
        // entries about to be shown.
        base.Hide();
        tweenA.enabled = false;
        tweenS.enabled = false;
        if( reachList.Count > 0 )
        {
            reachList.RemoveAt(0);
        }
        if( reachList.Count > 0 )
        {
            InitData(reachList[0].type,reachList[0].name, false,true);
        }

    }

    //效果算时间
    public void ShowEnd()
    {
        StartCoroutine(WaitTime(5f));
    }

    /// <summary>
    /// Five seconds on screen, then a 0.3-second fade, then one more second before the next notice.
    /// </summary>
    IEnumerator WaitTime(float time)
    {
        yield return new WaitForSeconds(time);
        HideEffect();
        yield return new WaitForSeconds(1);
        DelReach();
    }

    public override void Hide()
    {
        // Hiding the window drops every pending notice.
        reachList.Clear();
        base.Hide();
    }

    //点击播放动画
    void OnClick()
    {
        UnitySingleton<UIManager>.Instance.ReachEffectFly();
        DelReach();
    }
}
