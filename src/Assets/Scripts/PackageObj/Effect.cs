/*
 * A pooled visual effect that runs in one of four modes, chosen by which SetEffectData overload is
 * called: a fixed point, a child of a parent transform, a projectile along a direction, or a
 * homing effect that chases a target. Each overload fetches the effect's name from EffectManager
 * through InitData, stores timing and motion data, then calls Init to restart the UV children and
 * the Animation with a once or loop wrap mode. FixedUpdate dispatches per mode and, when a
 * lifetime, distance or target condition ends the effect, asks EffectManager to remove it by
 * effectIndex. DestroyEffect stops the animation and returns the object to the pool named after
 * the effect, or destroys it.
 */
using UnityEngine;
using System;

public class Effect : BaseObject
{
    public enum EffectType
    {
        POINT = 1,//单点特效
        DIRCTION = 2,
        TARGET = 3,
        FOLLOW = 4,
    }
    /// <summary>
    /// Key handed back to EffectManager.DestroyEffectInIndex whenever this effect ends itself.
    /// </summary>
    int effectIndex;//特效索引
    float maxDistance;//移动距离
    /// <summary>
    /// The duration as given; updateFollow uses its value 0 or greater than 0 to choose which end
    /// conditions apply.
    /// </summary>
    float lastTime;//尸体时间
    /// <summary>
    /// Remaining seconds, counted down by updateTime and updateFollow.
    /// </summary>
    public float lastTimeUse;
    bool bLoop;//是否循环
    float speed;//速度
    Vector3 startPos;
    Transform startTran;//移动对象
    Transform target;//目标tran
    Vector3 dirction;//方向
    Vector3 followDir = Vector3.zero;
    /// <summary>
    /// Starts at 0, which matches no FixedUpdate case, so nothing moves or expires until a
    /// SetEffectData overload sets a mode.
    /// </summary>
    EffectType type = 0;
    Animation eAnimation;//动画
    Transform myTransform;
    string effectName;
    /// <summary>
    /// True when the duration passed in is -1; updateTime then returns at once, so point and target
    /// effects never end themselves.
    /// </summary>
    bool NotAppear;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // bLoop must already be set when Init runs because the wrap mode is chosen from it here;
        // every overload sets it first.
        eAnimation = GetComponent<Animation>();

        UV[] uv = GetComponentsInChildren<UV>();
        for (int i = 0; i < uv.Length; i++)
        {
            // The UV scripts on all children are restarted on every Init, so a reused pooled
            // effect starts fresh.
            uv[i].ReStart();
        }

        if (null != eAnimation)
        {
            eAnimation.Play();
            if (!bLoop)
            {
                eAnimation.wrapMode = WrapMode.Once;
            }
            else
            {
                eAnimation.wrapMode = WrapMode.Loop;
            }
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="eID">特效ID</param>
    /// <param name="Point">为点的位置</param>
    /// <param name="index">特效索引</param>
    /// <param name="fLastTime">持续时间</param>
    /// <param name="loop">是否循环</param>
    public void SetEffectData(int eID, Vector3 Point, int index, float fLastTime, bool loop)
    {
        NotAppear = fLastTime == -1 ? true : false;
        effectIndex = index;
        // InitData must run before myTransform is used; the follow overload relies on it at the
        // next position write.
        InitData(eID);
        bLoop = loop;
        transform.localPosition = Point;
        lastTime = fLastTime;
        lastTimeUse = fLastTime;
        type = EffectType.POINT;
        Init();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="eID">特效ID</param>
    /// <param name="tranStart">起始Tran</param>
    /// <param name="dir">方向</param>
    /// <param name="index">特效索引</param>
    /// <param name="fLastTime">持续时间</param>
    /// <param name="loop">是否循环</param>
    /// <param name="fspeed">速度</param>
    /// <param name="distance">最大距离,0表示无限大</param>
    public void SetEffectData(int eID, Transform tranStart, Vector3 dir,
        int index, float fLastTime, bool loop, float fspeed, float distance)
    {
        NotAppear = fLastTime == -1 ? true : false;
        effectIndex = index;
        InitData(eID);
        startPos = tranStart.position;
        dirction = dir;
        transform.localPosition = startPos;
        lastTime = fLastTime;
        lastTimeUse = fLastTime;
        bLoop = loop;
        speed = fspeed;
        // A distance of 0 means unlimited; updateDriction checks it only when it is greater than
        // 0.
        maxDistance = distance;
        // Direction mode never checks lastTimeUse, so only the distance limit or EffectManager
        // ends it.
        type = EffectType.DIRCTION;
        Init();
    }


    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="eID">特效ID</param>
    /// <param name="tranStart">起始Tran</param>
    /// <param name="targetPos">目标Tran</param>
    /// <param name="index">特效索引</param>
    /// <param name="fLastTime">持续时间</param>
    /// <param name="loop">是否循环</param>
    /// <param name="fspeed">速度</param>
    public void SetEffectData(int eID, Transform tranStart, Transform targetPos,
    int index, float fLastTime, bool loop, float fspeed, float distance)
    {
        effectIndex = index;
        NotAppear = fLastTime == -1 ? true : false;
        InitData(eID);
        // The start transform is kept so goStart can move the effect back onto it before it is
        // shown.
        startTran = tranStart;
        startPos = tranStart.position;
        target = targetPos;
        myTransform.position = startPos;
        lastTime = fLastTime;
        lastTimeUse = fLastTime;
        bLoop = loop;
        speed = fspeed;
        maxDistance = distance;
        type = EffectType.FOLLOW;
        followDir = Vector3.zero;
        Init();
    }

    public void goStart()
    { 
        if (type == EffectType.FOLLOW) 
        {
            // If the start transform was destroyed before the effect is shown, the effect is
            // removed instead of being activated.
            if (null == startTran)
            {
                UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
                return;
            }
            startPos = startTran.position;
            myTransform.position = startPos;
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="eID"></param>
    /// <param name="tranParent"></param>
    /// <param name="index"></param>
    /// <param name="fLastTime"></param>
    /// <param name="loop"></param>
    public void SetEffectData(int eID, Transform tranParent, int index, float fLastTime, bool loop)
    {
        effectIndex = index;
        NotAppear = fLastTime == -1 ? true : false;
        InitData(eID);
        //挂父节点
        transform.parent = tranParent;
        transform.localPosition = Vector3.zero;
        lastTime = fLastTime;
        lastTimeUse = fLastTime;

        bLoop = loop;
        type = EffectType.TARGET;
        Init();
    }

    void InitData(int ID)
    {
        EffectInfo info = UnitySingleton<EffectManager>.Instance.GetEffectInfoByID(ID);
        myTransform = transform;

        // effectName is also the pool key that DestroyEffect returns the object to.
        effectName = info.Name;
    }

    //更新特效数据
    void FixedUpdate()
    {
        switch (type)
        {
            case EffectType.POINT:
            case EffectType.TARGET:
                updateTime();
                break;
            case EffectType.DIRCTION:
                updateDriction();
                break;
            case EffectType.FOLLOW:
                updateFollow();
                break;
        }
    }

    //删除对象
    public void DestroyEffect()
    {
        try
        {
            // Unity overloads == null, so this is true when the component has already been
            // destroyed.
            if (this == null)
            {
                return;
            }
            if (null != eAnimation)
            {
                eAnimation.Stop();
            }

            // With no pool registered under the effect name, the object is destroyed instead of
            // recycled.
            Pool pool = UnitySingleton<PoolManager>.Instance.GetPool(effectName);
            if (pool != null)
                pool.BackPool(gameObject);
            else
                UnityEngine.Object.Destroy(gameObject);
        }
        catch (System.Exception e)
        {
            Helper.LogError("Error DestroyEffect: " + effectName);
            Helper.LogException(e);
        }        
    }

    /// <summary>
    /// 方向更新
    /// </summary>
    void updateDriction()
    {
        // Moves speed units per second along the normalized direction; for example speed 10 over a
        // 0.02 s step moves 0.2 units.
        myTransform.position += Time.deltaTime * speed * dirction.normalized;
        if (maxDistance > 0 && Mathf.Abs(Vector3.Distance(myTransform.localPosition, startPos)) > maxDistance)
        {
            UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
        }
    }

    /// <summary>
    /// 跟随更新
    /// </summary>
    void updateFollow()
    {
        // A destroyed target ends the effect at once.
        if (target == null)
        {
            UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
            return;
        }
        // Steps toward the target at speed units per second, whatever the remaining distance.
        Vector3 tempDir = Time.deltaTime * speed * (target.position - myTransform.localPosition).normalized;
        myTransform.localPosition += tempDir;
        float dis = Vector3.Distance(myTransform.localPosition, target.position);
        Vector3 display = target.position - myTransform.position;
        // The effect is turned to face the target whenever the direction to it differs from
        // followDir.
        if (display != followDir)
        {
            myTransform.rotation = Quaternion.LookRotation(display);
            display = followDir;
        }

        // The end conditions depend on which of duration and distance are set; for example
        // lastTime 2 and maxDistance 0 ends the effect on arrival within 0.5 units or after 2
        // seconds. Negative values match no branch, so only a missing target ends such an effect
        // here.
        if (lastTime == 0 && maxDistance == 0)//没有时间和距离的
        {
            if (dis < 0.5f)
            {
                UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
            }
        }
        else if (lastTime > 0 && maxDistance == 0)//有时间,没有距离的
        {
            if (dis < 0.5f || lastTimeUse <= 0)
            {
                UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
            }
        }
        else if (lastTime == 0 && maxDistance > 0)//没有时间,有距离
        {
            float L = Mathf.Abs(Vector3.Distance(myTransform.localPosition, startPos));
            if (dis < 0.5f || L > maxDistance)
            {
                UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
            }
        }
        else if (lastTime > 0 && maxDistance > 0)//有时间也有距离
        {
            float L = Mathf.Abs(Vector3.Distance(myTransform.localPosition, startPos));
            if (dis < 0.5f || lastTimeUse <= 0 || L > maxDistance)
            {
                UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
            }
        }
        // Decremented after the checks, so an expired duration is acted on in the following step.
        lastTimeUse -= Time.deltaTime;
    }

    /// <summary>
    /// 单点,目标特效更新
    /// </summary>
    void updateTime()
    {
        if (NotAppear)
        {
            return;
        }
        // A finished non-looping animation ends the effect even if time remains.
        if (null != eAnimation && (!eAnimation.isPlaying && bLoop == false))
        {
            UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
        }

        // The remaining time is checked before it is decremented, so a duration of 0 ends the
        // effect on its first update.
        if (lastTimeUse <= 0)
        {
            UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex);
        }
        else
        {
            lastTimeUse -= Time.deltaTime;
        }
    }
}
