/*
 * Animates this object's scale between the local scale it had at first Init and a near-zero size,
 * over about 0.21 seconds. ShowScale or HideScale sets the endpoints and a per-second rate, then
 * enables the component. Update adds rate times frame time until the time runs out, then disables
 * itself.
 */
using UnityEngine;


public class UIScale : MonoBehaviour
{
    bool bScale = false;
    bool bInit = false;
    float scale;
    float lasttime = 0.21f;
    Vector3 from = Vector3.zero;
    Vector3 to = Vector3.zero;
    Vector3 org = Vector3.zero;

    //初始化
    void Init()
    {
        if (bInit == true)
            return;
        bInit = true;
        // Stored once, so later calls always use the scale seen at the first Init.
        org = this.transform.localScale;
    }
    //设置初始值
    public void SetOrgScale()
    {
        this.transform.localScale = org;
    }
    //显示缩放
    public void ShowScale()
    {
        Init();
        from = new Vector3(0.01f, 0.01f, 0.01f);
        to = org;
        lasttime = 0.21f;
        // The rate comes from the x axis only and is applied to all three axes. Example: org x of
        // 1 gives (1 - 0.01) / 0.21 ≈ 4.71 per second.
        scale = (to.x - from.x) / lasttime;
        bScale = true;
        this.transform.localScale = from;
        this.enabled = true;
    }
    //隐藏缩放
    public void HideScale()
    {
        from = org;
        to = new Vector3(0.01f, 0.01f, 0.01f);
        lasttime = 0.21f;
        scale = (to.x - from.x) / lasttime;
        bScale = true;
        this.transform.localScale = from;
        this.enabled = true;
    }

    void Update()
    {
        if (bScale == true)
        {
            lasttime -= Time.deltaTime;
            if (lasttime >= 0)
            {
                this.transform.localScale += Vector3.one * scale * Time.deltaTime;
            }
            else
            {
                bScale = false;
                lasttime = 0.21f;
                this.enabled = false;

                // After a show, the scale snaps to the stored value to remove frame-timing drift.
                // A hide keeps whatever scale it reached.
                if (!to.Equals(new Vector3(0.01f, 0.01f, 0.01f)))
                {
                    this.transform.localScale = org;
                }
            }
        }
    }
}
