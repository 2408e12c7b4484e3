/*
 * Represents one item lying on the ground. Init records the server item ID and its Goods data,
 * places the object in the scene and starts a coroutine that loads the visual model from a pool
 * keyed "D_" plus the model name. FixedUpdate waits one second, then watches the main player's
 * ground distance and sends a pickup request to the server; while a request is outstanding it
 * waits 3 seconds before it may send again. DestoryDrop returns both the model and this holder (to
 * the "EmpDrop" pool) and resets the timers, so the pooled holder can be handed to Init again.
 */
using UnityEngine;


/// <summary>
/// 掉落的物品
/// </summary>
public class DropGoods : MonoBehaviour
{
    /// <summary>
    /// Resolved by ShowModle; it also forms the pool key "D_"+model that DestoryDrop uses to return
    /// obj, so it must stay unchanged between loading and returning.
    /// </summary>
    string model;
    Goods Data;
    GameObject obj;
    uint ItemID;
    /// <summary>
    /// Set once a pickup request is sent; FixedUpdate sends no further request until `time` has
    /// counted down.
    /// </summary>
    bool isSend;

    /// <summary>
    /// Seconds after spawn before any pickup check runs; DestoryDrop resets it to 1 for reuse.
    /// </summary>
    float delattime = 1;
    /// <summary>
    /// The x,z ground coordinates given to Init; the pickup distance is measured from this pair,
    /// not from transform.position.
    /// </summary>
    Vector2 tvector2 = Vector2.zero;
    float time = 3;
    /// <summary>
    /// 物品的初始化工作
    /// </summary>
    public void Init(uint id, float x, float z, Goods good)
    {
        ItemID = id;
        Data = good;
        // The coroutine finishes over later frames, so the model may appear after Init returns,
        // and DestoryDrop does nothing until obj has been set.
        StartCoroutine(ShowModle());

        tvector2.x = x;
        tvector2.y = z;
        // SetCurPos also writes the coordinates back into the Goods data.
        SetCurPos(x, z);
    }

    /// <summary>
    ///  设置当前掉落物品的位置;
    /// </summary>
    public void SetCurPos(float x, float z)
    {
        Data.m_fPosX = x;
        Data.m_fPosZ = z;
        // The current scene maps the x,z pair to a world position.
        Vector3 npos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(x, z);
        transform.position = npos;
    }

    /// <summary>
    /// 物品模型的展示
    /// </summary>
    System.Collections.IEnumerator ShowModle()
    {
        // An OrgName with no goods entry ends the coroutine below with obj left null, so this drop
        // never gets a model.
        GoodsData gData = UnitySingleton<GoodsManager>.Instance.GetGoods(Data.OrgName);
        if (gData != null)
        {
            // The sound plays only for goods whose GoodsName equals the literal 金币.
            if (gData.GoodsName.Equals("金币"))
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("p_sound804",false);
            }
            // The prefab must have a Billboard/Label1 child with a UILabel, which shows the
            // localized goods name.
            UILabel HUDInfo = transform.Find("Billboard/Label1").GetComponent<UILabel>();
            HUDInfo.text = UnitySingleton<DataManager>.Instance.GetString(gData.TextName);
            model = UnitySingleton<DataManager>.Instance.GetModelName(gData.DropModelid);
            gData = null;
        }
        else
        {
            yield break;
        }
        // An empty model name falls back to "empty00".
        if (string.IsNullOrEmpty(model))
        {
            model = "empty00";
            Helper.LogError("not found this monster mode: " + model);
        }
        //创建对应物品的对象池
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool("D_" + model))
            UnitySingleton<PoolManager>.Instance.CreatePool("D_" + model, model, AssetType.Character, 2, true);

        // Polls every 0.1 s until the pool reports present, so GetPool below never runs before the
        // pool is registered.
        while (!UnitySingleton<PoolManager>.Instance.HasThisPool("D_" + model))
            yield return new WaitForSeconds(0.1f);

        obj = UnitySingleton<PoolManager>.Instance.GetPool("D_" + model).GetObject();
        // The model is parented under this drop and its local scale and position are reset, so it
        // sits at the drop's origin however the pool left it.
        obj.transform.parent = transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(true);

    }

    public Goods GetGoods()
    {
        return Data;
    }
    public void DestoryDrop()
    {
        // Only a drop whose model was attached is returned; one whose coroutine ended early or is
        // still waiting stays in the scene.
        if (obj != null)
        {
            UnitySingleton<PoolManager>.Instance.BackPool("D_" + model, obj);
            obj = null;
            model = string.Empty;
            isSend = false;
            time = 3;
            delattime = 1;
            UnitySingleton<PoolManager>.Instance.BackPool("EmpDrop", gameObject);
        }
    }

    void FixedUpdate()
    {
        // The first second after Init is skipped entirely, using the frame step as elapsed time.
        if (delattime > 0)
        {
            delattime -= Time.deltaTime;
            return;
        }

        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() == null)
        {
            return;
        }
        //判断背包容量
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PackegIsFull(1) && !Data.OrgName.Equals("金币"))
        {
            return;
        }
        // After a request, `time` counts 3 seconds down; then isSend clears and a new request may
        // go out if the player is still in range.
        if (isSend)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                time = 3;
                isSend = false;
            }
        }
        else
        {
            // Uses the player's local x and z; for example a drop at (10,10) and a player at
            // (12,13) are about 3.6 apart, which is under 4, so a request is sent.
            Vector2 pos1 = new Vector2(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().transform.localPosition.x,
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().transform.localPosition.z);
            if (Vector2.Distance(tvector2, pos1) < 4)
            {
                isSend = true;
                // The pickup message carries exactly one goods ID, this drop's server ID.
                MSGC2S_PICKUP _data = new MSGC2S_PICKUP();
                _data.num = 1;
                _data.nGoodIDArray = new int[1];
                _data.nGoodIDArray[0] = (int)ItemID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(_data));
            }
        }
    }
}
