/*
 * Makes an object follow a target transform, turning to face the player's level heading and easing
 * toward the target, with random drift when close.
 */
using UnityEngine;
using System;

public class FlySprite : MonoBehaviour
{
    Player player;
    Transform targetTran;
    Transform tp;
    int Id;
    int Uplv;

    public FlySate State;

    public float MoveArea = 2;

    bool bInit;
    float dis;

    Vector3 PosOffset = new Vector3(-0.22f, -0.15f, 0);
    Vector3 vel = Vector3.zero;

    Vector3 dir;
    Vector3 pos;
    Vector3 rd;

    public float tt1 = 0.45f;
    public float tt2 = 0.8f;
    
    public void Init(Player p, Transform t, int Id)
    {
        Init(p, t, Id,0);
    }
    /// <summary>
    /// Setting bInit lets Update start moving the object; it is unparented, kept across scene loads
    /// and placed on the target.
    /// </summary>
    public void Init(Player p, Transform target, int id, int uplv)
    {
        bInit = true;
        Id = id;
        Uplv = uplv;
        targetTran = target;
        player = p;
        tp = p.transform;
        transform.parent = null;
        UnityEngine.Object.DontDestroyOnLoad(this);
        transform.rotation = Quaternion.identity;
        transform.position = target.position;
        gameObject.SetActive(true);
    }

    public void Setpos(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// Removes this component, then returns the game object to the pool under "SP" plus Id.
    /// </summary>
    public void PoolBack()
    {
        UnityEngine.Object.Destroy(this);
        UnitySingleton<PoolManager>.Instance.BackPool("SP"+Id,gameObject);

        bInit = false;
    }
     
    void Update()
    {
        if (bInit)
        {
            UpdatePos();
        }
    }

    //让精灵围着玩家飞；
    void UpdatePos()
    {
        pos = targetTran.position + PosOffset;

        dir = tp.forward;
        dir = new Vector3(dir.x, 0, dir.z);
        // Dropping the y part keeps the facing level; lerping by 5 times deltaTime turns it
        // gradually.
        dir = Vector3.Lerp(transform.forward, dir, 5 * Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(dir);
        dis = Vector3.Distance(pos, transform.position);
        // vel carries over between frames. With MoveArea 2: farther than 2 uses smooth time tt1,
        // 0.6 to 2 uses tt2, and within 0.6 it chases a random point up to 1 unit off on x and z.
        if (dis > MoveArea) {
				pos = Vector3.SmoothDamp (transform.position, pos, ref vel, tt1);
		  } 
		else if (dis > 0.3 * MoveArea) {
				pos = Vector3.SmoothDamp (transform.position, pos, ref vel, tt2);
		  } 
		  else {
				rd = new Vector3 (UnityEngine.Random.Range (-1f, 1f), 0, UnityEngine.Random.Range (-1f, 1f));
				pos = Vector3.SmoothDamp (transform.position, pos + rd, ref vel, 0.5f);
		  }
        transform.position = pos;
    }

    public void IsShowSprite(bool bshow)
    {
        transform.transform.gameObject.SetActive(bshow);
    }
}
