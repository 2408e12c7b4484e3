/*
 * Draws a path with a LineRenderer by mapping world points onto the UI plane, using each point's x
 * and z as line x and y at a fixed depth of -30.
 */
using UnityEngine;

public class UILine : MonoBehaviour
{
    public LineRenderer lr;

    private Vector3 offset = Vector3.zero;

    public void Hide()
    {
        lr.enabled = false;
    }

    /// <summary>
    /// 画移动线的方法
    /// </summary>
    /// <param name="vs">目标坐标组</param>
    /// <param name="offset">场景中的偏移量</param>
    /// <param name="sc">米坐标对于像素的比率</param>
    public void DrawLine(Vector3[] vs, Vector3 offset, float sc, int index)
    {
        // The first non-zero offset is kept and reused; offsets passed in on later calls are
        // ignored.
        if (Vector3.zero.Equals(this.offset))
        {
            this.offset = offset;
        }
        lr.enabled = true;
        lr.SetVertexCount(vs.Length - index);
        for (int i = index; i < vs.Length; i++)
        {
            if (i > 0)
            {
                Vector3 v3 = new Vector3();
                v3.x = vs[i].x;
                v3.y = vs[i].z;
                v3.z = -30f;
                lr.SetPosition(i - index, sc * (v3 + this.offset));
            }
        }
    }
}
