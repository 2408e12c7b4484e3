/*
 * Moves one escort marker across a strip from x -430 to 430. Its position is recomputed every
 * frame from the seconds left out of a 720-second run, and it hides itself at the right edge. Init
 * derives the time left from the server clock, shows a background only on the local player's own
 * marker and loads its model from the pool. SpeedUp eases the remaining time down over about one
 * second. A click asks the server for the owning player's info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEnvoy : MonoBehaviour
{
    public uint accid = 0;

    const float Left = -430;
    const float Right = 430;
    const int totalTime = 720;
    /// <summary>
    /// Seconds left in the run. The starting 719.9 would place the marker at about x -429.88 before
    /// Init sets the real value.
    /// </summary>
    float remainingTime = 719.9f;

    private ExpressInfo info;
    
    float y;
    float x;
    int modelID;
    float scale;
    UIExpress uiRoot;
    bool isShow = false;

    bool bUpdateSpeed;
    float targetTime;
    float temp;

    #region

    private void Show()
    {
        isShow = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isShow = false;
        BackPool();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns every child whose name starts with M_ to the pool, using the child's own name as the
    /// pool key.
    /// </summary>
    private void BackPool()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.StartsWith("M_"))
            {
                UnitySingleton<PoolManager>.Instance.BackPool(transform.GetChild(i).name, transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// If a child named M_ plus the model name already exists, nothing is done. Otherwise the old
    /// model goes back to the pool, the pool is created if missing, and the coroutine waits in
    /// 0.1-second steps until it exists. Then one instance is attached at the origin, with the
    /// table scale and a random yaw from 90 to 99 degrees.
    /// </summary>
    IEnumerator SetModel()
    {
        if (modelID > 0)
        {
            string model = UnitySingleton<DataManager>.Instance.GetModelName(modelID);
            for(int i = 0; i < transform.childCount; i++)
            {
                if(transform.GetChild(i).name.StartsWith("M_" + model))
                {
                    yield break;
                }
            }
            BackPool();

            if (!UnitySingleton<PoolManager>.Instance.HasThisPool("M_" + model))
            {
                UnitySingleton<PoolManager>.Instance.CreatePool("M_" + model, model, AssetType.Prefab, 1, false);
            }
            while (!UnitySingleton<PoolManager>.Instance.HasThisPool("M_" + model))
            {
                yield return new WaitForSeconds(0.1f);
            }

            GameObject obj = UnitySingleton<PoolManager>.Instance.GetPool("M_" + model).GetObject();
            obj.SetActive(true);
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = new Vector3(scale, scale, scale);
            obj.transform.localRotation = Quaternion.Euler(0, Random.Range(90, 100), 0);
        }
    }
  
    #endregion
    public void Init(ExpressInfo info, UIExpress uiRoot)
    {
        accid = 0;
        modelID = UnitySingleton<DataManager>.Instance.GetEnvoyModelID(info.nEnvoy);
        scale = UnitySingleton<DataManager>.Instance.GetEnvoyModelScale(info.nEnvoy);
        this.uiRoot = uiRoot;
        this.info = info;
        // nEndTime is in seconds and ServerTime in milliseconds. For example, an end of 10,000
        // with a server time of 9,400,000 ms leaves 600 seconds.
        remainingTime = (long)info.nEndTime - (long)UnitySingleton<GameApp>.Instance.ServerTime / 1000;
        accid = info.nPlayerID;
        if (accid == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            transform.FindChild("bg").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("bg").gameObject.SetActive(false);
        }

        Show();
        StartCoroutine(SetModel());
    }

    public void Init(float y, ExpressInfo info, UIExpress uiRoot)
    {
        // y is taken only while the marker is hidden, so a marker that is already showing keeps
        // its lane.
        if (!isShow)
        {
            this.y = y;
        }
        Init(info, uiRoot);
    }

	// Update is called once per frame
	void Update ()
	{
        if (isShow)
        {
            // Linear map from elapsed time to x. With 360 of 720 seconds left, x = 860 / 720 × 360
            // − 430 = 0.
            x = (Right - Left) / totalTime * (totalTime - remainingTime) + Left;
            if (x >= Right)
            {
                x = Right;
                Hide();
            }

            transform.localPosition = new Vector3(x, y, 0);

            // While a speed-up runs, the normal countdown pauses and UpdateSpeed moves the time
            // instead.
            if (bUpdateSpeed)
            {
                UpdateSpeed();
            }
            else
            {
	            remainingTime -= Time.deltaTime;
            }
        }
    }

    private void UpdateSpeed()
    {
        // Lerps toward targetTime with factor temp, which grows by each frame's time, so the gap
        // closes within about one second. Once temp passes 1, temp itself (just over one second)
        // is also subtracted, and the normal countdown resumes.
        remainingTime = Mathf.Lerp(remainingTime, targetTime, temp);
        temp += Time.deltaTime;
        if (temp > 1)
        {
            bUpdateSpeed = false;
            remainingTime -= temp;
        }
    }

    /// <summary>
    /// 加速
    /// </summary>
    public void SpeedUp(float time)
    {
        // For example, 300 seconds left and time 60 give a target of 240, which is reached over
        // the next second.
        targetTime = remainingTime - time;
        temp = 0;
        bUpdateSpeed = true;
    }

    private void OnClick()
    {
        // Asks the server for the info of the player who owns this marker.
        MSGC2S_EXPRESS_GETPLAYERINFO msg = new MSGC2S_EXPRESS_GETPLAYERINFO();
        msg.nPlayerID = info.nPlayerID;
        UnitySingleton<NetManager>.Instance.SendMsg(msg);
    }
}
