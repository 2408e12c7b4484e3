/*
 * Moves a GameObject's local position along a quadratic Bezier arc from StartPoint to EndPoint,
 * bent by a control point pushed sideways from the straight line. HelperCurve builds a Bezier from
 * its fields in Start. Each Update then takes the next position until bEnd is set, after which it
 * notifies the UI controller once and can remove itself. Bezier holds the curve and its elapsed
 * parameter, so Reset restarts the motion.
 */
using UnityEngine;
using System;

public class HelperCurve : MonoBehaviour {

    public enum TYPE
    { 
        Bezier,
    };

    public enum AXIS
    {
        X,
        Y,
        Z,
    };

    public enum OffsetDir
    {
        Left,
        Right,
        Left_Right,
    }

    public AXIS axis;
    //每个点的偏移
    public Vector3 StartPoint = Vector3.zero;
    public Vector3 EndPoint = Vector3.zero;
    //两点中部偏移，xy 取值为 0-1 以两点距离为基准
    public Vector2 MidOffset = new Vector2(0.5f, 0.5f);
    public OffsetDir offsetDir = OffsetDir.Left_Right;

    public float Speed = 1;
    private Bezier bezier;
    Transform myTran;
    bool isEnd = false;

    public UIController uiController;
    public bool RemoveOnEnd = false;

	// Use this for initialization
	void Start () {
        bezier = new Bezier(StartPoint, EndPoint, Speed, axis, MidOffset, offsetDir);
        myTran = transform;
	}

    /// <summary>
    /// Calls Start again to rebuild the Bezier from the current fields, so Left_Right picks a side
    /// afresh, then snaps back to StartPoint.
    /// </summary>
    public void Reset()
    {
        Start();
        isEnd = false;
        myTran.localPosition = StartPoint;
        bezier.Reset();
    }
	
	// Update is called once per frame
	void Update () {

        if (bezier.bEnd)
        {
            if (!isEnd)
            {
                isEnd = true;
                if (uiController != null)
                    uiController.OnEnd(name);

                if (RemoveOnEnd)
                    Destroy(this);
            }
		} 
        else
        {
			myTran.localPosition = bezier.UpdatePos();
		}
	}
}

public class Bezier
{
    Vector3 bezStartPosition;
    Vector3 bezMidPosition;
    Vector3 bezEndPosition;
    float bezTime;

    HelperCurve.AXIS axis;
    HelperCurve.OffsetDir offsetDir;
    Vector3 result = Vector3.zero;

    public bool bEnd = false;
	bool useSmooth = true;
	float speed = 0.5f;
    Vector2 MidOffset = new Vector2(0.5f, 0.5f);

    public Bezier(Vector3 startPosition, Vector3 endPosition,float speed,HelperCurve.AXIS axis,Vector2 MidOffset, HelperCurve.OffsetDir offsetDir)
    {
        this.bezStartPosition = startPosition;
        this.bezEndPosition = endPosition;
        this.axis = axis;
        this.speed = speed;
        this.MidOffset = MidOffset;
        this.offsetDir = offsetDir;
        Reset();
    }

    public void Reset()
    {
        Vector3 diff = bezEndPosition - bezStartPosition;
        float diffDist = Vector3.Distance(diff, Vector3.zero);
        // Example: start (0,0,0), end (10,0,0) and MidOffset.x 0.5 put the mid point at (5,0,0);
        // equal start and end points leave it at the start.
        bezMidPosition = bezStartPosition + diff.normalized * diffDist * MidOffset.x;

        int dir = 1;
        switch (offsetDir)
        {
            case HelperCurve.OffsetDir.Right:
                dir = 1;
                break;
            case HelperCurve.OffsetDir.Left:
                dir = -1;
                break;
            case HelperCurve.OffsetDir.Left_Right:
            {
                // The int overload of Range excludes its max and so gives -1 or 0; 0 becomes 1, so
                // each side has even odds.
                dir = UnityEngine.Random.Range(-1, 1);
                if(dir == 0)
                    dir = 1; 
            }
            	break;
        }
        // Crossing the path with the chosen axis gives a sideways direction; for the example and Z
        // it is (0,-10,0). A path parallel to the axis gives zero, so there is no bend.
        switch (axis)
        {
            case HelperCurve.AXIS.X:
                diff = Vector3.Cross(diff, Vector3.right);
                break;
            case HelperCurve.AXIS.Y:
                diff = Vector3.Cross(diff, Vector3.up);
                break;
            case HelperCurve.AXIS.Z:
                diff = Vector3.Cross(diff, Vector3.forward);
                break;
        }
        diff *= dir;
        // With dir 1 and MidOffset.y 0.5, the example mid point moves to (5,-5,0).
        bezMidPosition += diff.normalized * diffDist * MidOffset.y;       
        
        bezTime = 0;
        bEnd = false;
	}

    public Vector3 UpdatePos()
    {
        // The trip lasts 1/speed seconds, e.g. 2 seconds at speed 0.5; a speed of zero never ends.
        bezTime += Time.deltaTime * speed;
		if(bezTime>1)
		{
			bEnd = true;
			return bezEndPosition;
		}
		float ctime = 0;
		if (useSmooth) {
			ctime = Mathf.Lerp(0,1,bezTime);
		}else{
			ctime = bezTime;
		}
        return BezierPos(bezStartPosition,bezMidPosition,bezEndPosition,ctime) ;

    }

    /// <summary>
    /// At time 0.5 this is 0.25·start + 0.5·mid + 0.25·end, which is (5,-2.5,0) for the example, so
    /// the curve reaches only half of the control offset.
    /// </summary>
    Vector3 BezierPos(Vector3 startPoint, Vector3 midPoint, Vector3 endPoint, float time)
    {
        float t = 1 - time;
        float tt = Mathf.Pow(time, 2);
        float _tt = Mathf.Pow(t, 2);

        result = startPoint * _tt;
        result += (2 * midPoint * time * t);
        result += endPoint * tt;
        return result;
    }

}
