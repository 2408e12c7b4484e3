/*
 * Drives one card in a horizontally swiped row of wing tiers or wing illusions, showing a name,
 * stars, property text and a pooled 3D model under ModelPos. Callers start with InitData or
 * InitIllusionData, which look up the child widgets once and then fill the card through _SetData
 * or _SetIllusionData. UpdateWingShow, MovFirst and MovEnd later refill it for a stored or given
 * position. Dragging moves the shared parent transform, so all sibling cards slide together. On
 * release, OnPress snaps the parent a whole ItemDis step or back to zero, and FixedUpdate animates
 * that and then calls MoveUpEnd or MoveNextEnd on the UIRideWindow. Positions beyond the data show
 * a lock object named suo, which is destroyed rather than pooled.
 */
using UnityEngine;
using System.Collections;

public class Item_RideInfo : MonoBehaviour
{
    /// <summary>
    /// Distance between neighbouring cards in parent-local units. It is also the clamp for the drag
    /// offset and the distance at which a card reaches its smallest scale.
    /// </summary>
    const float ItemDis = 286f;
    /// <summary>
    /// Divisor that turns the remaining distance into the snap time. For example, a gap of 143
    /// units gives movTime 1.
    /// </summary>
    const float onceMovDis = 143f;

    bool bInit = false;

    /// <summary>
    /// Chooses which fill method every refill uses. It is set only in _InitData.
    /// </summary>
    bool IsIllusion = false;

    /// <summary>
    /// When set, FixedUpdate scales the card and sets its depth from its distance to the row
    /// centre.
    /// </summary>
    public bool bChangeScale = false;

    UILabel labName;
    GameObject objIsEquip;
    GameObject objPropInfo;
    UILabel labPropLeft;
    UILabel labPropRight;
    GameObject objTStart;

    Transform tranModle;

    /// <summary>
    /// Level just below the tier shown, computed as pos * 5 + 1.
    /// </summary>
    int limityLv = 0;

    /// <summary>
    /// Last position passed to a fill method. It is -1 until then, and negative values show an
    /// empty card.
    /// </summary>
    int mPos = -1;

    GameObject[] objStars = new GameObject[5];

    Vector3 originalPos = Vector3.zero;

    /// <summary>
    /// Horizontal offset. FixedUpdate sets it to the card's x relative to the row centre, while
    /// SetMovDis sets it to the clamped parent x used for dragging and release.
    /// </summary>
    float movDis = 0f;

    bool bMov = false;
    float movTargetX = 0f;
    float movTime = 0f;

    bool canMovLeft = true;
    bool canMovRight = true;

    UIRideWindow uiParent;

    public GameObject star;
    public GameObject bStar;

    /// <summary>
    /// The value also selects the window callback once a snap arrives: 1 calls MoveUpEnd, 2 calls
    /// MoveNextEnd and 0 only stops.
    /// </summary>
    int movType;//1 left  2 right 0 now

    /// <summary>
    /// While true, OnDrag ignores input. It is set from outside through SetUpState.
    /// </summary>
    bool bUpNow = false;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
		// Captured once from the scene so MovUp and MovDown can step from it.
		originalPos = transform.localPosition;

        labName = transform.FindChild("Lable_Name").GetComponent<UILabel>();
        objPropInfo = transform.FindChild("PropInfo").gameObject;
        labPropLeft = objPropInfo.transform.FindChild("Lable_PropLeft").GetComponent<UILabel>();
        labPropRight = objPropInfo.transform.FindChild("Lable_PropRight").GetComponent<UILabel>();
        tranModle = transform.FindChild("ModelPos");
        objTStart = transform.FindChild("Stars").gameObject;
        objIsEquip = transform.FindChild("sprEquip").gameObject;

        // The Foreground of Star1 to Star5. _SetData switches these on to show the rank.
        for (int i = 0; i < 5; i++)
        {
            objStars[i] = objTStart.transform.FindChild("Star" + (i + 1).ToString() + "/Foreground").gameObject;
        }
    }

    /// <summary>
    /// Empties ModelPos. The lock is destroyed because ShowLock instantiates it from Resources, and
    /// every other child goes back to the pool under its own name, which ShowBridModel set to the
    /// model name.
    /// </summary>
    public void ClearWingModel()
    {
        for (int i = 0; i < tranModle.childCount; i++)
        {
            string name = tranModle.GetChild(i).name;
            if (name == "suo")
            {
                Destroy(tranModle.GetChild(i).gameObject);
            }
            else
            {
                PoolManager.Instance.BackPool(name, tranModle.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Hides the lock instead of destroying it so ShowLock can reactivate it without loading it
    /// again.
    /// </summary>
    public void HideLock()
    {
        for (int i = 0; i < tranModle.childCount; i++)
        {
            string name = tranModle.GetChild(i).name;
            if (name == "suo")
            {
                tranModle.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the WingState and StartEnd Animator parameters. A wing with no Animator is left as it
    /// is.
    /// </summary>
    void SetWinAnimator(GameObject objWing)
    {
        Animator anima = objWing.GetComponent<Animator>();
        if (anima != null)
        {
            anima.SetInteger("WingState", 1006);
            anima.SetBool("StartEnd", true);
        }
        anima = null;
    }

    /// <summary>
    /// Coroutine that puts the model for ModelID under the card. Children are walked from last to
    /// first. A child already carrying the model name is only rescaled and animated, and the walk
    /// stops there, so lower-index children stay. Other non-lock children met before that go back
    /// to the pool.
    /// </summary>
    IEnumerator ShowBridModel(int ModelID, Transform tranWing, float scale)
    {
        string strMod = DataManager.Instance.GetModelName(ModelID);
        for (int i = tranWing.childCount - 1; i >= 0; i--)
        {
            if (tranWing.GetChild(i).name == strMod)
            {
                tranWing.GetChild(i).localScale = Vector3.one * scale;
                SetWinAnimator(tranWing.GetChild(i).gameObject);
                yield break;
            }
            else if (tranWing.GetChild(i).name != "suo")
            {
                PoolManager.Instance.BackPool(tranWing.GetChild(i).name, tranWing.GetChild(i).gameObject);
            }
        }

        if (!PoolManager.Instance.HasThisPool(strMod))
        {
            // The pool is built on first use and waited for. The second HasThisPool check catches
            // a creation that left no pool.
            yield return StartCoroutine(PoolManager.Instance.CreatePoolUse(strMod, strMod, AssetType.Monster, 1, true));
        }

        if (!PoolManager.Instance.HasThisPool(strMod))
        {
            Debug.LogError("Not have this pool : " + strMod);
            yield break;
        }

        GameObject objWing = PoolManager.Instance.GetPool(strMod).GetObject();
        // Parented to tranModle. Every caller passes tranModle as tranWing, so the search above
        // and the new child use the same transform.
        objWing.transform.parent = tranModle.transform;
        objWing.transform.localScale = Vector3.one * scale;
        objWing.transform.localPosition = Vector3.zero;
        objWing.transform.localRotation = Quaternion.identity;
        // Renamed to the model name so a later ShowBridModel can find and reuse it and
        // ClearWingModel can pool it under the right key.
        objWing.name = strMod;
        objWing.SetActive(true);
        SetWinAnimator(objWing);
    }

    /// <summary>
    /// Returns every non-lock child to the pool and shows the lock. The prefab is loaded and
    /// instantiated only when no lock child exists yet, and it is placed half a unit down.
    /// </summary>
    void ShowLock()
    {
        bool bHaveLock = false;
        for (int i = 0; i < tranModle.childCount; i++)
        {
            if (tranModle.GetChild(i).name != "suo")
                PoolManager.Instance.BackPool(tranModle.GetChild(i).name, tranModle.GetChild(i).gameObject);
            else
            {
                bHaveLock = true;
                tranModle.GetChild(i).gameObject.SetActive(true);
            }
        }

        if (bHaveLock)
            return;

        GameObject lockObj = (GameObject)Instantiate(Resources.Load("suo"));
        lockObj.transform.parent = tranModle;
        lockObj.transform.localScale = Vector3.one;
        lockObj.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        lockObj.transform.localRotation = Quaternion.identity;
        lockObj.name = "suo";
        lockObj.SetActive(true);
        return;
    }

    /// <summary>
    /// Builds a line for each property with a green [00ff00] value closed by [-], and adds a
    /// percent sign for speed. An entry of a type not listed reuses the previous line's text.
    /// </summary>
    void SetPropShow(WingInfo info)
    {
        string ss = string.Empty;
        labPropLeft.text = string.Empty;
        labPropRight.text = string.Empty;
        for (int i = 0; i < info.proptys.Count; i++)
        {
            switch (info.proptys[i].AddonPro)
            {
                case EGOODS_ADDON_PRO.EGAP_WING_ATK_PHY_VALUE_ADD:
                    {
                        ss = DataManager.Instance.GetString(100061) + "[00ff00] + "
                            + info.proptys[i].Value.ToString() + "[-]";
                    }
                    break;
                case EGOODS_ADDON_PRO.EGAP_TITLE_RESIST_VALUE_ADD:
                    {
                        ss =DataManager.Instance.GetString(110017)  + " :[00ff00] + "
                            + info.proptys[i].Value.ToString() + "[-]";
                    }
                    break;
                case EGOODS_ADDON_PRO.EGAP_WING_ATK_ELE_VALUE_ADD:
                    {
                        ss = DataManager.Instance.GetString(100062) + "[00ff00] + "
                            + info.proptys[i].Value.ToString() + "[-]";
                    }
                    break;
                case EGOODS_ADDON_PRO.EGAP_WING_ARMOR_VALUE_ADD:
                    {
                        ss = DataManager.Instance.GetString(110016) + " :[00ff00] + "
                            + info.proptys[i].Value.ToString() + "[-]";
                    }
                    break;
                case EGOODS_ADDON_PRO.EGAP_WING_RESIST_VALUE_ADD:
                    {
                        ss = DataManager.Instance.GetString(110017) + " :[00ff00] + "
                            + info.proptys[i].Value.ToString() + "[-]";
                    }
                    break;
                case EGOODS_ADDON_PRO.EGAP_WING_SPEED_VALUE_ADD:
                    {
                        ss = DataManager.Instance.GetString(110249) + "[00ff00] + "
                            + info.proptys[i].Value.ToString() + "%[-]";
                    }
                    break;
                default:
                    break;
            }


            // Entries alternate between columns: indexes 0, 2 and 4 go left, and 1, 3 and 5 go
            // right.
            if (i % 2 == 0)
                labPropLeft.text += ss + "\n";
            else
                labPropRight.text += ss + "\n";
        }
    }

    /// <summary>
    /// 每次创建窗口都会刷新图片信息，此函数为不重新创建窗口表
    /// </summary>
    public void UpdateWingShow()
    {
        // Refills from mPos through the path _InitData chose, without a star pulse.
        if (IsIllusion)
        {
            _SetIllusionData(mPos);
        }
        else
        {
            _SetData(mPos, false);
        }
    }

    public void DestoryMe()
    {
        ClearWingModel();
    }

    public IEnumerator _SetData(int pos, float DelayTime)
    {
        // After the delay, refills with showNewStart true so the highest lit star pulses.
        yield return new WaitForSeconds(DelayTime);
        _SetData(pos, true);
    }

    /// <summary>
    ///  根据pos设置ui界面
    /// </summary>
    /// <param name="pos">Pos.</param>
    /// <param name="showNewStart">If set to <c>true</c> show new start.</param>
    public void _SetData(int pos, bool showNewStart)
    {
        // Stars and properties are reshown here because _SetIllusionData hides them.
        mPos = pos;

        objTStart.SetActive(true);
        objPropInfo.SetActive(true);

        HideLock();

        if (pos < 0)
        {
            labName.text = "???";
            labPropLeft.text = "???";
            labPropRight.text = string.Empty;
            objIsEquip.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                objStars[i].SetActive(false);
            }
            ClearWingModel();
            return;
        }

        // Tiers whose first entry index is at or past the table end show a lock. For example, with
        // 11 entries, pos 2 gives 11 and is locked.
        if ((pos * 5) + 1 >= DataManager.Instance.wingInfos.Count)
        {
            labName.text = "???";
            labPropLeft.text = "???";
            objIsEquip.SetActive(false);
            labPropRight.text = string.Empty;
            for (int i = 0; i < 5; i++)
            {
                objStars[i].SetActive(false);
            }
            ClearWingModel();
            ShowLock();
            return;
        }

        // wingInfos is indexed by level minus one. Tier pos covers levels pos*5+2 to pos*5+6, and
        // level 1 counts as tier 0 with no stars.
        limityLv = (pos * 5) + 1;
        int nowLv = (int)PlayerManager.Instance.GetMainPlayer().m_WingLv;
        // C# integer division truncates toward zero, so level 1 gives -1/5 = 0. Levels 2 to 6 also
        // map to tier 0, and levels 7 to 11 map to tier 1.
        int posNow = (nowLv - 2) / 5;

        if (posNow == pos)
        {
            objIsEquip.SetActive(true);
        }
        else
        {
            objIsEquip.SetActive(false);
        }

        WingInfo info;
        int rank = 0;

        // Three cases pick the entry shown. For a tier not reached, its first level is shown with
        // no stars, and tier 0 shows entry 0. For a tier passed, entry limityLv + 4 is shown with
        // five stars. Otherwise the current level is shown, so level 7 on tier 1 gives entry 6 and
        // rank 6 % 5 = 1.
        if (nowLv - 1 < limityLv)
        {
            if (limityLv == 1)
                info = DataManager.Instance.wingInfos[limityLv - 1];
            else
                info = DataManager.Instance.wingInfos[limityLv];
        }
        else if (nowLv > limityLv + 5)
        {
            info = DataManager.Instance.wingInfos[limityLv + 4];
            rank = 5;
        }
        else
        {
            info = DataManager.Instance.wingInfos[nowLv - 1];
            rank = (nowLv - 1) % 5;
            // A remainder of zero is the tier's last level. For example, level 6 on tier 0 gives
            // entry 5 and five stars.
            if (rank == 0)
                rank = 5;
        }
        SetPropShow(info);
        labName.text = DataManager.Instance.GetString((int)info.NameIdx);
        for (int i = 0; i < 5; i++)
        {
            if (rank > i)
            {
                objStars[i].SetActive(true);
            }
            else
            {
                objStars[i].SetActive(false);
            }
        }

        if (showNewStart)
        {
            // Pulses the highest lit star, which has index rank - 1.
            ShowNewStart(rank - 1);
        }

        // A UIModelID of 0 falls back to the in-game model id.
        int UserModelID = info.UIModelID == 0 ? info.ModleID : info.UIModelID;
        StartCoroutine(ShowBridModel(UserModelID, tranModle, info.wScale));
    }

    public void _SetIllusionData(int pos)
    {
        // Illusion cards show only a name and a model, so stars, properties and the equip marker
        // are hidden.
        mPos = pos;

        objTStart.SetActive(false);
        objPropInfo.SetActive(false);
        objIsEquip.SetActive(false);

        HideLock();

        if (pos < 0)
        {
            labName.text = string.Empty;
            ClearWingModel();
            return;
        }

        if (pos >= DataManager.Instance.wingIllusions.Count)
        {
            labName.text = "???";
            ClearWingModel();
            ShowLock();
            return;
        }

        WingIllusionInfo info = DataManager.Instance.wingIllusions[pos];
        labName.text = DataManager.Instance.GetString(info.NameIdx);

        // Entries whose Index is not a key of mainIllusionIndex keep their name but show the lock
        // instead of a model.
        if (!DataManager.Instance.mainIllusionIndex.ContainsKey(info.Index))
        {
            ShowLock();
            return;
        }

        int UserModelID = info.UIModelID == 0 ? info.ModelID : info.UIModelID;
        StartCoroutine(ShowBridModel(UserModelID, tranModle, info.Scale));
    }

    void _InitData(int pos, UIRideWindow rc, bool bIllusion)
    {
        // Shared setup for both card kinds. It activates the card, finds the widgets once, resets
        // the star effect, keeps the window for snap callbacks and clears any previous model
        // before filling.
        gameObject.SetActive(true);
        InitCompent();
        InitEffect();
        if (rc == null)
        {
            Helper.LogError("IS NULL");
        }
        uiParent = rc;
        IsIllusion = bIllusion;
        ClearWingModel();
        if (IsIllusion)
        {
            _SetIllusionData(pos);
        }
        else
        {
            _SetData(pos, false);
        }
    }

    public void InitData(int pos, UIRideWindow rc)
    {
        _InitData(pos, rc, false);
    }

    public void InitIllusionData(int pos, UIRideWindow rc)
    {
        _InitData(pos, rc, true);
    }

	void FixedUpdate()
	{
        // Parent x plus local x is the card's distance from the row centre.
        movDis = transform.parent.localPosition.x + transform.localPosition.x;

        if (bChangeScale)
        {
            if (movDis >= ItemDis || movDis <= -ItemDis)
            {
                // At ItemDis or farther the card sits flat at scale 0.57. Nearer cards scale
                // linearly from 0.9 at the centre to 0.57 at ItemDis; for example, 143 units gives
                // 0.9 - 0.5 * 0.33 = 0.735.
                transform.localScale = Vector3.one * 0.57f;
				transform.localPosition = new Vector3(transform.localPosition.x,0f,0f);
                // A far card still runs an active snap, because the snap is driven by the card
                // that was pressed.
                if (!bMov)
                    return;
            }
            else
            {
                float scale = 0.9f - Mathf.Abs(movDis) / ItemDis * 0.33f;
                transform.localScale = Vector3.one * scale;
				// The z term reduces to -(0.9 - |movDis| / ItemDis) * 300. The centre card gets
				// -270 and a card at 143 units gets -120.
				transform.localPosition = new Vector3(transform.localPosition.x,0f,-1f * (0.9f - (0.9f - transform.localScale.x)/0.33f) * 300);
            }
        }

        if (bMov)
        {
            Vector3 temp = Vector3.zero;
            // Velocity is reset to zero on every call, and the smooth time is movTime scaled by
            // Time.deltaTime.
            transform.parent.localPosition = Vector3.SmoothDamp(transform.parent.localPosition, new Vector3(movTargetX, 0f, 0f), ref temp, movTime * Time.deltaTime);
            // Within 0.01 units the snap is done, and the callback chosen by movType runs once.
            if (Mathf.Abs(transform.parent.localPosition.x - movTargetX) <= 0.01f)
            {
                if (movType == 1)
                {
                    uiParent.MoveUpEnd();
                }
                else if (movType == 2)
                {
                    uiParent.MoveNextEnd();
                }
                bMov = false;
            }
        }
	}

    public void SetUpState(bool bUp)
    {
        bUpNow = bUp;
    }

    void OnDrag(Vector2 delta)
    {
        // Drags are ignored during a snap, while a guide is shown or while bUpNow is set.
        // Otherwise the shared parent follows delta.x, clamped by SetMovDis.
        if (bMov || UIManager.Instance.IsShowGuide || bUpNow)
            return;
        SetMovDis(delta.x);
        transform.parent.localPosition = new Vector3(movDis, 0f, 0f);
    }

    public IEnumerator ShowEffect(int pos)
    {
        // For pos 0, bStar is placed and shown before the flight.
        if (pos == 0)
        {
            bStar.transform.localPosition = new Vector3(-205.5f, 115, -580);
            bStar.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        star.SetActive(true);
        TweenPosition tp = star.transform.GetComponent<TweenPosition>();
        tp.Reset();
        tp.from = new Vector3(360, -195, -600);
        // Each star slot is 50 units lower. For example, pos 2 ends at y 27.
        tp.to = new Vector3(-204, 127 - pos * 50f, -600);
        tp.duration = 1f;
        tp.enabled = true;
        yield return new WaitForSeconds(1f);
        // Hides both effects once the one-second tween has finished.
        InitEffect();
    }

    public void InitEffect()
    {
        // Parks star at the tween start, hidden and with its tween stopped, so the next ShowEffect
        // starts from the same state.
        TweenPosition tp = star.transform.GetComponent<TweenPosition>();
        tp.Reset();
        tp.enabled = false;
        star.transform.localPosition = new Vector3(360, -195, -600);
        star.SetActive(false);
        bStar.SetActive(false);
    }

    void ShowNewStart(int pos)
    {
        // A temporary ping-pong scale tween, removed after 1.2 s, which is about four 0.3 s
        // swings.
        TweenScale st = objStars[pos].AddComponent<TweenScale>();
        st.from = new Vector3(45, 42f, 1);
        st.to = new Vector3(64, 60, 1);
        st.style = UITweener.Style.PingPong;
        st.duration = 0.3f;
        st.enabled = true;
        Destroy(st, 1.2f);
    }

    void SetMovDis(float mx)
    {
        // Offset is parent x plus mx, clamped to ±ItemDis. For example, 250 plus 60 gives 286.
        movDis = transform.parent.localPosition.x;
        movDis += mx;
        if (movDis > ItemDis)
        {
            movDis = ItemDis;
        }
        if (movDis < -ItemDis)
        {
            movDis = -ItemDis;
        }
        // A disabled side forces 0: canMovRight blocks negative offsets and canMovLeft blocks
        // positive ones.
        if (!canMovRight && movDis < 0)
            movDis = 0;

        if (!canMovLeft && movDis > 0)
            movDis = 0;
    }

    public void SetCanMovRight(bool enale)
    {
        canMovRight = enale;
    }

    public void SetCanMovLeft(bool enale)
    {
        canMovLeft = enale;
    }

    void OnPress(bool press)
    {
        if (!press)
        {
            // SetMovDis(0) rereads and clamps the parent position before deciding.
            SetMovDis(0);
            // Past 80% of half a step, which is 114.4 units, the row snaps a whole step in the
            // drag direction. A smaller non-zero offset snaps back to 0.
            if (Mathf.Abs(movDis) >= (ItemDis / 2f * 0.8f))
            {
                if (movDis > 0)
                {
                    movTargetX = ItemDis;
                    movType = 1;
                }
                else
                {
                    movTargetX = -ItemDis;
                    movType = 2;
                }

                // The remaining distance over 143. For example, a release at 200 gives (286 - 200)
                // / 143 ≈ 0.6.
                movTime = (ItemDis - Mathf.Abs(movDis)) / onceMovDis;

                bMov = true;
                // If the parent is already at the target, the callback runs at once instead of in
                // FixedUpdate.
                if (Mathf.Abs(transform.parent.localPosition.x - movTargetX) <= 0.1f)
                {
                    if (movType == 1)
                    {
                        uiParent.MoveUpEnd();
                    }
                    else if (movType == 2)
                    {
                        uiParent.MoveNextEnd();
                    }
                    bMov = false;
                }
            }
            else if (Mathf.Abs(movDis) >= 0.01f)
            {
                movType = 0;
                movTargetX = 0;
                movTime = Mathf.Abs(movDis) / onceMovDis;
                if (movTime > 0)
                    bMov = true;
            }
        }
    }

    public void MovUp()
    {
        // Moves one step left of the stored base and makes that the new base, keeping z. MovDown
        // is the mirror, and both stop any snap.
        transform.localPosition = new Vector3(originalPos.x - ItemDis, 0f, transform.localPosition.z);
        originalPos = transform.localPosition;
        movDis = 0;
        bMov = false;
    }

    public int GetCurPos()
    {
        return mPos;
    }

    public void MovDown()
    {
        transform.localPosition = new Vector3(originalPos.x + ItemDis, 0f, transform.localPosition.z);
        originalPos = transform.localPosition;
        movDis = 0;
        bMov = false;
    }

    public void MovFirst(int nPos)
    {
        // Places the card two steps left with z reset, then refills it for nPos. MovEnd does the
        // same two steps right.
        transform.localPosition = new Vector3(-ItemDis * 2f, 0f, 0f);
        originalPos = transform.localPosition;
        movDis = 0;
        bMov = false;
        if (IsIllusion)
        {
            _SetIllusionData(nPos);
        }
        else
        {
            _SetData(nPos, false);
        }
    }

    public void MovEnd(int nPos)
    {
        transform.localPosition = new Vector3(ItemDis * 2, 0f, 0f);
        originalPos = transform.localPosition;
        movDis = 0;
        bMov = false;
        if (IsIllusion)
        {
            _SetIllusionData(nPos);
        }
        else
        {
            _SetData(nPos, false);
        }
    }
}
