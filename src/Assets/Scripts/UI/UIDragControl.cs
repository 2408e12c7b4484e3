/*
 * Turns a clipped, drag-scrolled NGUI grid into a paged list. Init caches the grid, the panel's
 * clip height and the world-space top and bottom clip edges, then sets the item total, the page
 * size and the starting index. During a drag, UpPressVector must record the grid position; on
 * release, OnPressed passes that position to UpdateData, which asks uiroot for the previous or
 * next page and snaps the grid to a preset offset. Each frame, when both tip objects exist,
 * UpdateTips shows or hides the top and bottom tips and sets the overstep flags that UpdateData
 * checks.
 */
using UnityEngine;

public class UIDragControl : MonoBehaviour
{

    Vector3 UpPos;
    Vector3 DownPos;
    Vector3 StratVector = Vector3.zero;
    Vector3 LimitUpVector = Vector3.zero;
    Vector3 ShowUpVector = Vector3.zero;
    Vector3 ShowBottomVector = Vector3.zero;
    Vector3 PressVector = Vector3.zero;
    public UIController uiroot;
    public GameObject UpTip;
    bool overstepUp;
    bool overstepDown;
    bool bPressed;
    GameObject upLoading;
    GameObject upTips;
    public GameObject DownTip;
    GameObject downLoading;
    GameObject downTips;
    int perCount;
    int count;
    int index;
    int maxItemCount;
    UIGrid Grid;
    float Hig;
    Transform GridTrans;
    bool NeedTips;
    bool bInit;
    /// <summary>
    /// Init can be called again to restart paging. The component lookup runs only once, but the
    /// grid returns to its start and the counters are replaced. maxItemCount treats four pages as
    /// the window, so perCount 10 gives 40. OnUpdateCount(0) changes neither index nor count.
    /// </summary>
    public void Init(int count,int perCount,int index = 0) 
    {
        InitCom();

        if (NeedTips)
        {
            upTips.SetActive(false);
            downTips.SetActive(false);
        }
        GridTrans.localPosition = StratVector;
        this.count = count;
        this.perCount = perCount;
        this.index = index;
        maxItemCount = perCount*4;
        OnUpdateCount(0);
    }
     
    void InitCom() 
    {
        if (bInit)
            return;
        bInit = true;

        GridTrans = this.transform.FindChild("Grid");
        Grid = GridTrans.GetComponent<UIGrid>();
        StratVector = GridTrans.localPosition;
        Hig = this.transform.GetComponent<UIPanel>().clipRange.w;
        // With a clip height of 400 and a start y of 0, these offsets are 1200, 800 and 400: the
        // pull-up limit, the snap point after a next page and the snap point after a previous
        // page.
        LimitUpVector = StratVector + new Vector3(0, 3 * Hig, 0);
        ShowBottomVector = StratVector + new Vector3(0, 2 * Hig, 0);
        ShowUpVector = StratVector + new Vector3(0, 1 * Hig, 0);
        UIPanel p = GetComponent<UIPanel>();
        // World y of the clip top edge is the panel y plus the scaled sum of clip centre and half
        // height. With panel y 0, scale 1, centre 0 and height 400, UpPos.y is 200 and DownPos.y
        // is -200.
        float ration = p.transform.position.y + p.transform.lossyScale.y * (p.clipRange.y + 0.5f * p.clipRange.w);
        UpPos = new Vector3(0, ration, 0);
        ration = p.transform.position.y + p.transform.lossyScale.y * (p.clipRange.y - 0.5f * p.clipRange.w);
        DownPos = new Vector3(0, ration, 0);
        // Tips are used only when both tip objects are set, and each needs children named loading
        // and tips.
        if (UpTip != null && DownTip != null)
        {
            NeedTips = true;
            upLoading = UpTip.transform.FindChild("loading").gameObject;
            upTips = UpTip.transform.FindChild("tips").gameObject;
            downLoading = DownTip.transform.FindChild("loading").gameObject;
            downTips = DownTip.transform.FindChild("tips").gameObject;
        }
        else
        {
            NeedTips = false;
        }
    }

    /// <summary>
    /// This must run during the drag, before OnPressed(false), because UpdateData reads only the
    /// position stored here.
    /// </summary>
    public void UpPressVector()
    {
        InitCom();
        PressVector = GridTrans.localPosition;
    }

    /// <summary>
    /// A negative delta lowers index by exactly one whatever its size, so -3 drops index by 1 and
    /// count by 3.
    /// </summary>
    public void OnUpdateCount(int count) 
    {
        if (count < 0)
            index --;
        this.count += count;
    }

    void UpDateShow(int type) 
    {
        if (type == 1)
        {
            GridTrans.localPosition = ShowUpVector;
        }
        else if (type == 2)
        {
            GridTrans.localPosition = ShowBottomVector;
        }
    }

    public void OnPressed(bool bPressed) 
    {
        if (this.bPressed && !bPressed )
        { 
            UpdateData();
        }
        this.bPressed = bPressed;
    }

    void Update()
    {
        // Only UpdateTips writes overstepUp and overstepDown, so without both tips they stay false
        // and paging depends on index and count alone.
        if (!bInit || !NeedTips)
            return;
       this.UpdateTips();
    }

    void UpdateTips()
    {
        if (count == 0)
        {
            upTips.SetActive(false);
            upLoading.SetActive(false);
            downTips.SetActive(false);
            downLoading.SetActive(false);
            return ;
        }   
        if (Grid.FirtItem != null)
        {  
            // The first item is above the clip top, which means the content has been dragged past
            // its start, so no previous-page load is offered.
            if (Grid.FirtItem.position.y > UpPos.y)
            {
                overstepUp = true;
                upTips.SetActive(true);
                upLoading.SetActive(false);
            }
            else
            {
                overstepUp = false;
                if (index == 0)
                {
                    upTips.SetActive(false);
                    upLoading.SetActive(false);
                }
                else
                {
                    if (bPressed)
                        upLoading.SetActive(true);
                    else
                        upLoading.SetActive(false);
                    upTips.SetActive(true);
                }
            }
        }
        if (Grid.LastItem != null)
        { 
            // The last item is still above the clip bottom, and a next page exists only when count
            // passes the end of the window, as with count 55 against 40 + 0.
            if (Grid.LastItem.position.y > DownPos.y)
            {
                overstepDown = false;
                if (count > maxItemCount + index)
                {
                    if (bPressed)
                        downLoading.SetActive(true);
                    else
                        downLoading.SetActive(false);
                    downTips.SetActive(true);
                }
                else
                {
                    downTips.SetActive(false);
                    downLoading.SetActive(false);
                }
            }
            else
            {
                overstepDown = true;
                downTips.SetActive(true);
                downLoading.SetActive(false);
            }
        }
    }

    public void ReSetItem() 
    {
        if (Grid != null)
        {
            Grid.ResetTransform();
        }
    }

    void UpdateData()
    {
        int num = 0;
        // The press must be more than 10 units below the start, or more than 10 above
        // LimitUpVector. With a start of 0 and a height of 400, y -15 gives 1, y 1211 gives 2, and
        // anything between gives 0.
        if (PressVector.y - StratVector.y < -10f)
        {
            num = 1;
        }
        else if (PressVector.y - LimitUpVector.y > 10f)
        {
            num = 2;
        }
        if (num == 1)
        {
            if (!overstepUp && index != 0)
            {
                // Stepping back clamps at 0, so index 5 with perCount 10 becomes 0.
                index -= perCount;
                index = index < 0 ? 0 : index;
                uiroot.OnUpdatePage(index);
                UpDateShow(1);
            }
        }
        else if (num == 2)
        {
            if (!overstepDown && count > maxItemCount + index)
            {
                // Index moves by one whole page, from 0 to 10 with perCount 10, and the grid snaps
                // two clip heights above its start.
                index += perCount;
                uiroot.OnUpdatePage(index);
                UpDateShow(2);
            }
        }
    }
}
