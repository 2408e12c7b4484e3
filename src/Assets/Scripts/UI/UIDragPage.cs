/*
 * Pages a SpringPanel sideways by whole page widths in response to drags. InitData records left,
 * middle and right anchors one page apart and snaps to the left anchor. DragPage takes the drag
 * offset and, if it passed half a page, calls PageUp or PageNext; otherwise the panel springs
 * back. In cached mode the panel jumps between the three anchors, and MoveEnd may recentre it
 * after half a second. Otherwise it slides by one page per step. Either way uiroot.OnPageMoveEnd
 * receives the new page number, and SetMaxPage must have been set above 1 for any paging.
 */
using UnityEngine;
using System.Collections;

public class UIDragPage : MonoBehaviour
{
    int curPage = 1;
    float pageWide;
    float dragPageDis;
    int maxPage = 1;
    bool IsCache;
    public UIController uiroot;
    SpringPanel sprinPanel;
    Vector3  posMid;
    Vector3 posLeft;
    Vector3 posRight;
    Vector3 curPos;

    public void InitData(float pageW, bool bCache)
    {
        InitData(pageW, bCache, 1);
    }

    public void InitData(float pageW, bool bCache, int startPos) 
    {
        if (pageW <= 0)
        {
            Helper.LogError("页面距离错误 " + pageW);
            return;
        }
        IsCache = bCache;
        pageWide = pageW;
        sprinPanel = this.GetComponent<SpringPanel>();
        // A drag must cover half a page to turn it; with pageW 400 that is 200 units.
        dragPageDis = pageWide * 0.5f;
        curPage = 1;
        if (null == sprinPanel)
        {
            Helper.LogError("dsfafwfawfawfas");
            return;
        }
        // With the target at x 0 and pageW 400, startPos 1 gives mid 0, right -400 and left 400.
        // Any other startPos gives left 0, mid -400 and right -800.
        if (startPos == 1)
        {
            posMid = sprinPanel.target;
            posRight = sprinPanel.target - new Vector3(pageWide, 0, 0);
            posLeft = sprinPanel.target + new Vector3(pageWide, 0, 0);
        }
        else
        {
            posLeft = sprinPanel.target;
            posMid = sprinPanel.target - new Vector3(pageWide, 0, 0);
            posRight = posMid - new Vector3(pageWide, 0, 0);
        }
        curPos = posLeft;        
        sprinPanel.target = curPos;
        // A very high strength makes the first move an almost instant snap.
        sprinPanel.strength = 100000;
        sprinPanel.enabled = true;
    }

    public void SetMaxPage(int mPage)
    {
        maxPage = mPage;
    }

    void PageUp() 
    {
        if (IsCache)
        {
            curPos = posLeft;
        }
        else
        {
            // Going back a page shifts the content right by one page width.
            curPos += new Vector3(pageWide, 0, 0);
        }
        if (curPage > 1)
        {
            curPage--;
        }
         
        sprinPanel.target = curPos;
        sprinPanel.enabled = true;
        if (IsCache)
        {
            StartCoroutine(MoveEnd());
        }
        else
        {
            uiroot.OnPageMoveEnd(curPage);
        }

    }

    /// <summary>
    /// Jumps straight to a page: page 1 sits at the left anchor and every later page at the middle
    /// one.
    /// </summary>
    public void ShowPage(int pa) 
    {
        curPage = pa;
        if (pa > 1)
        {
            sprinPanel.target = posMid;
        }
        else
        {
            sprinPanel.target = posLeft;
        }
        sprinPanel.strength = 10000;
        sprinPanel.enabled = true;
    }

    void PageNext() 
    {

        // With only two pages, even cached mode slides by one width instead of jumping to the
        // right anchor.
        if (IsCache && maxPage > 2)
        {
            curPos = posRight;
        }
        else
        {
            curPos -= new Vector3(pageWide, 0, 0);
        }
        if (curPage < maxPage)
        {

            curPage++;
        }
        
        sprinPanel.target = curPos;
        sprinPanel.enabled = true;
        if (IsCache)
        {
            StartCoroutine(MoveEnd());
        } 
        else
        {
            uiroot.OnPageMoveEnd(curPage);
        }
    }

    IEnumerator MoveEnd()
    {
        //设置当前位置为中间页面   
        yield return new WaitForSeconds(0.5f);
        // Recentres only on inner pages past the second: with maxPage 5, pages 3 and 4 move to
        // posMid, while pages 1, 2 and 5 keep their position.
        if (maxPage > 1 && curPage > 2 && curPage!=maxPage)
        {
            curPos = posMid;
            sprinPanel.target = curPos;
            sprinPanel.strength = 100000;
            sprinPanel.enabled = true;
            uiroot.OnPageMoveEnd(curPage);
            yield break;
        }
        uiroot.OnPageMoveEnd(curPage);
    }

    public void DragPage(Vector2 pageMove)
    {
        if (pageMove.x == 0)
            return;
        // A low strength makes the release glide visibly rather than snap.
        sprinPanel.strength = 15;
        // A rightward drag past half a page goes back, but only if there is a page before the
        // current one.
        if (pageMove.x - dragPageDis >= 0 && maxPage >= 2 && curPage != 1 && pageMove.x > 0.1f )
        {
            PageUp();
        }
        else if (Mathf.Abs(pageMove.x) - dragPageDis >= 0 && maxPage >= 2 && curPage < maxPage && pageMove.x < -0.1f )
        {
            PageNext();
        }
        else
        {
            // A drag that is too short, or that points past the first or last page, springs back
            // to the current position.
            sprinPanel.target = curPos;
            sprinPanel.enabled = true;
        }
    }
}
