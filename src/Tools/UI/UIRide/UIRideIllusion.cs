using UnityEngine;
using Games.GlobeDefine;
using Games.Items;
using System.Linq;

public class UIRideIllusion : UIRideWindow {
    
    /// <summary>
    /// Five carousel slots in screen order. Slot 2 is the middle one and shows the entry at
    /// curShow, so curshowFirstPos is kept at curShow minus 2 while the carousel scrolls.
    /// </summary>
    private Item_RideInfo[] itemWing = new Item_RideInfo[5];

    private UILabel labUnLockNum;
    private UILabel labRequirment;
    private UILabel labLastTime;
    private UILabel labBtn;
    private UISprite sprBtn;

    private bool bInit = false;
    /// <summary>
    /// Set by SetCurIllusionInfo and read by the Btn_1 handler. States 1 and 2 send a wing illusion
    /// request, 3 opens the renew prompt, and 0 or 4 make the button do nothing.
    /// </summary>
    private int btnState = 0;
    private bool bShowTime;
    /// <summary>
    /// An absolute end time compared against UTCServerTime in CheckTimeLabel, not a remaining
    /// duration.
    /// </summary>
    private ulong IllusionEndTime;
    /// <summary>
    /// Seconds until the countdown label is recomputed. FixedUpdate sets it back to 60 each time it
    /// runs out.
    /// </summary>
    private float fChecktime = 60f;

    private GameObject objView;
    private int curshowFirstPos = 0;                //　当前界面中第一个幻化道具的INDEX
    private int prePos;
    private int curShow = 0;
    private GameObject objLeftTip;
    private GameObject objRightTip;
    Transform objTLPos;
    Transform objBRPos;
    GameObject objBCollider;
    Camera sourceCamera;
    /// <summary>
    /// Index of the entry waiting for renew confirmation. 0 means nothing is pending; OnMessageBox
    /// checks this before sending and clears it afterwards.
    /// </summary>
    private int renewIndex = 0;

    public UIRideIllusion() {
        
    }

    public override void Show() {
        base.Show();
        // Must run before showRideItem, which copies objTLPos, objBRPos and sourceCamera into the
        // viewport.
        InitCompent();
        curShow = 0;
        // Setting curShow to 0 and centring the carousel on entry 0 keeps the middle slot and the
        // info labels on the same entry.
        showRideItem(0);

        // A plain open hides the burn effect; only UpdateIllusion and IllusionUnLock play it.
        ShowWingEffect(false);

        SetCurIllusionInfo();
    }

    public override void Hide() {
        // The guard stops a second Hide from destroying objView again or touching the slots after
        // ClearAllItem has nulled them.
        if (!this.showWindow) {
            return;
        }
        // Slots are released before their parent view is destroyed. The UIManager references into
        // the view are then cleared, so no other code keeps pointing at destroyed objects.
        ClearAllItem();
        GameObject.Destroy(objView.gameObject);
        UnitySingleton<UIManager>.Instance.tranWingCamera = null;
        UnitySingleton<UIManager>.Instance.sysWingBase = null;
        UnitySingleton<UIManager>.Instance.sysWingPro = null;
        UnitySingleton<UIManager>.Instance.sysWingTopTip = null;
        objView = null;

        UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
        base.Hide();
    }

    public override EUIType GetUIType() {
        return base.GetUIType();
    }

    private void InitCompent() {
        // Runs once per window instance, because both Show and IllusionUnLock call it.
        if (bInit) {
            return;
        }
        bInit = true;

        sourceCamera = GameObject.FindGameObjectWithTag("UIRoot").transform.FindChild("Camera").GetComponent<Camera>();
        objLeftTip = transform.FindChild("sprLeft").gameObject;
        objRightTip = transform.FindChild("sprRight").gameObject;


        objTLPos = transform.FindChild("UIPos/TL");
        objBRPos = transform.FindChild("UIPos/BR");

        labBtn = transform.FindChild("Btn_1/Label").GetComponent<UILabel>();
        sprBtn = transform.FindChild("Btn_1/Background").GetComponent<UISprite>();

        labRequirment = transform.FindChild("Label_IllusionRequirment").GetComponent<UILabel>();
        labLastTime = transform.FindChild("Label_LastTime").GetComponent<UILabel>();
        labUnLockNum = transform.FindChild("Label_UnLockNum").GetComponent<UILabel>();
    }

    private void showRideItem(uint sPos) {
        // The view is instantiated only when none exists and is reused afterwards. The lookups
        // below rebind the UIManager and viewport references on every call.
        if (objView == null) {
            objView = (GameObject)GameObject.Instantiate(Resources.Load("ViewRide"));
            objView.SetActive(true);
        }
        objView.transform.localPosition = new Vector3(-10, 0, 0);
        UnitySingleton<UIManager>.Instance.sysWingBase = objView.transform.FindChild("Anchor/sysBase").GetComponent<HUDText>();
        UnitySingleton<UIManager>.Instance.sysWingPro = objView.transform.FindChild("Anchor/showProp").GetComponent<HUDText>();
        UnitySingleton<UIManager>.Instance.sysWingTopTip = objView.transform.FindChild("Anchor(Top)/UINormalTip").GetComponent<UITopTip>();
        UnitySingleton<UIManager>.Instance.tranWingCamera = objView.transform.FindChild("ViewCamera");
        UIViewport m_pVP = objView.transform.FindChild("ViewCamera").GetComponent<UIViewport>();
        objBCollider = objView.transform.FindChild("Collider").gameObject;
        objBCollider.SetActive(false);
        // The 3D view is clipped to the area between this window's TL and BR anchors, as seen
        // through the UI root camera.
        m_pVP.topLeft = objTLPos;
        m_pVP.bottomRight = objBRPos;
        m_pVP.sourceCamera = sourceCamera;

        Transform trans = objView.transform.FindChild("Anchor/Panel").transform;


        // Must precede the loop, since slot i is given entry sPos - 2 + i. For sPos 0 the five
        // slots receive -2, -1, 0, 1 and 2.
        setCurShowPos((int)sPos);
        for (int i = 0; i < 5; i++) {
            itemWing[i] = trans.FindChild("Item_RideInfo" + i).GetComponent<Item_RideInfo>();
            itemWing[i].InitIllusionData(curshowFirstPos + i, this);
        }
        SetMovState();
    }

    private void setCurShowPos(int pos) {
        // Converts the centred entry into the first slot's index, e.g. entry 3 gives 1.
        curshowFirstPos = pos - 2;
    }

    private void ShowModel() {
        // Centres on entry 0 and rebinds all five slots only when the resulting first position
        // differs from prePos.
        setCurShowPos(0);
        if (this.prePos != this.curshowFirstPos) {
            for (int i = 0; i < 5; i++) {
                itemWing[i]._SetData(curshowFirstPos + i, false);
            }
        }
        SetMovState();
    }

    private void UpdateAllWing() {
        for (int i = 0; i < 5; i++) {
            itemWing[i].UpdateWingShow();
        }
    }

    private void ClearAllItem() {
        for (int i = 0; i < 5; i++) {
            itemWing[i].DestoryMe();
            itemWing[i] = null;
        }
    }

    private void SetMovState() {
        // Left scrolling stops when curshowFirstPos is -2, meaning entry 0 is centred. Right
        // scrolling stops at Count - 3, meaning the last entry is centred. For example, with 6
        // entries, a first position of 3 centres entry 5 and turns the right arrow off. Every slot
        // gets the same flags.
        int maxSize = UnitySingleton<DataManager>.Instance.wingIllusions.Count;
        for (int i = 0; i < 5; i++) {
            if (curshowFirstPos <= -2) {
                objLeftTip.SetActive(false);
                itemWing[i].SetCanMovLeft(false);
            }
            else {
                objLeftTip.SetActive(true);
                itemWing[i].SetCanMovLeft(true);
            }
            if (curshowFirstPos >= maxSize - 3) {
                objRightTip.SetActive(false);
                itemWing[i].SetCanMovRight(false);
            }
            else {
                objRightTip.SetActive(true);
                itemWing[i].SetCanMovRight(true);
            }
        }
    }

    private void ShowWingEffect(bool show) {
        if (objView != null) {
            // The effect is looked up on each call, and nothing happens before the view exists.
            Animation effWing = objView.transform.FindChild("Anchor/UI_wing_burn").GetComponent<Animation>();
            if (effWing != null) {
                if (show) {
                    effWing.gameObject.SetActive(true);
                    effWing.Play();
                }
                else {
                    effWing.gameObject.SetActive(false);
                }
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent) {
        switch (name) {
            case "Btn_1": {
                    switch (btnState) {
                        case 1:
                            // State 1 is set only when the player's wing illusion state equals
                            // this entry's illusionID; the request then carries id 0.
                            MSGC2S_WINGSILLUSION msg = new MSGC2S_WINGSILLUSION();
                            msg.nIllusionID = 0;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                            break;
                        case 2://佩戴                            
                            MSGC2S_WINGSILLUSION msg2 = new MSGC2S_WINGSILLUSION();
                            // State 2 sends the Index of the centred entry.
                            msg2.nIllusionID = UnitySingleton<DataManager>.Instance.wingIllusions[curShow].Index;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg2));
                            break;
                        case 3://续费
                            string tipText = string.Empty;
                            WingIllusionInfo info = UnitySingleton<DataManager>.Instance.wingIllusions[curShow];
                            // Renew days and price come from the fashion goods referenced by the
                            // owned entry's renewID. The lookup relies on state 3 being set only
                            // for entries present in mainIllusionIndex.
                            FashionGoodInfo goods = UnitySingleton<DataManager>.Instance.GetFashionInfo(UnitySingleton<DataManager>.Instance.mainIllusionIndex[info.Index].renewID);
                            tipText = UnitySingleton<DataManager>.Instance.GetString(info.NameIdx) + " " + goods.RenewDay + " " + goods.Price;
                            // Stored so OnMessageBox knows which entry to renew. Tip id 1 routes
                            // the answer to case 1 there.
                            renewIndex = (int)info.Index;
                            UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(100428, tipText), this);
                            break;
                    }
                }
                break;
        }
    }

    public void UpdateIllusion() {
        // Refreshes labels and button for the current entry, then plays the burn effect.
        SetCurIllusionInfo();
        ShowWingEffect(true);
    }
    public void IllusionUnLock(uint IllusionID) {
        base.Show();
        InitCompent();
        uint shpwIllusionIndex = 0;
        // For an unknown id an error is logged and the method returns before the carousel is
        // built.
        if (UnitySingleton<DataManager>.Instance.GetWingIllusion(IllusionID)!=null) {
            // The entry's Index minus one is used as its list position. It both centres the
            // carousel and becomes curShow, so the labels and the middle slot agree.
            shpwIllusionIndex = UnitySingleton<DataManager>.Instance.GetWingIllusion(IllusionID).Index-1;
        }else {
            Helper.LogError("没有相关幻化信息");
            return;
        }
        showRideItem(shpwIllusionIndex);
        curShow = (int)shpwIllusionIndex;
        ShowWingEffect(true);
        SetCurIllusionInfo();
    }

    public override void OnMessageBox(int index, EBtnType btnType) {
        switch (index) {
            case 1:// 确定  取消
                // OK or cancel both clear renewIndex, but only OK with a pending index sends the
                // rebuy request.
                if (btnType == EBtnType.OK && renewIndex!=0) {
                    MSGC2S_WINGSILLUSION_REBUY msg = new MSGC2S_WINGSILLUSION_REBUY();
                    msg.nIllusionID = (uint)renewIndex;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                renewIndex = 0;
                break;
        }
    }

    private void SetCurIllusionInfo() {
        // Shows owned entries over all entries, e.g. 3 of 8 gives "3/8".
        labUnLockNum.text = UnitySingleton<DataManager>.Instance.mainIllusionIndex.Count + "/" + UnitySingleton<DataManager>.Instance.wingIllusions.Count;
        WingIllusionInfo info = UnitySingleton<DataManager>.Instance.wingIllusions[curShow];
        // Compared with each owned entry's illusionID to tell whether that entry is the one
        // currently in use.
        int nIllusion = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_nWingsIllusionState;
        labRequirment.text = UnitySingleton<DataManager>.Instance.GetString(info.RequirIdx);
        // Cleared first so FixedUpdate stops counting unless the timed branch below turns it back
        // on.
        bShowTime = false;

        // Ownership is looked up by the entry's Index. Unowned entries fall to state 0 with an
        // empty time label.
        if (UnitySingleton<DataManager>.Instance.mainIllusionIndex.ContainsKey(info.Index)) {
            RideIllusionInfo rideInfo = UnitySingleton<DataManager>.Instance.mainIllusionIndex[info.Index];
            Helper.SetBtnSprite(this.sprBtn, EBTN_TYPE.BTN_GREEN, false);
            // A renewID of -1 marks permanent ownership, so no countdown runs.
            if (rideInfo.renewID == -1)//永久
            {
                labLastTime.text = UnitySingleton<DataManager>.Instance.GetString(110338);
                if (nIllusion == rideInfo.illusionID) {
                    labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110339);
                    btnState = 1;
                }
                else {
                    btnState = 2;
                    labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100088);
                }
            }
            else if (rideInfo.LastSecond > 0) {
                IllusionEndTime = rideInfo.LastSecond;
                bShowTime = true;
                CheckTimeLabel();
                if (nIllusion == rideInfo.illusionID) {
                    labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110339);
                    btnState = 1;
                }
                else {
                    btnState = 2;
                    labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100088);
                }
            }
            else {
                // Owned but with no time left: the button offers renewal when CanBuy is set,
                // otherwise state 4 uses the same sprite call as an unowned entry.
                labLastTime.text = UnitySingleton<DataManager>.Instance.GetString(110340);
                if (info.CanBuy) {
                    btnState = 3;
                    labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100427);
                }
                else {
                    btnState = 4;
                    labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100088);
                    Helper.SetBtnSprite(this.sprBtn, EBTN_TYPE.BTN_GREEN, true);
                }
            }
        }
        else {
            btnState = 0;
            labLastTime.text = string.Empty;
            labBtn.text = UnitySingleton<DataManager>.Instance.GetString(100088);
            Helper.SetBtnSprite(this.sprBtn, EBTN_TYPE.BTN_GREEN, true);
        }

    }

    private void FixedUpdate() {
        // Counts down only while a timed entry is shown, refreshing the label about once a minute.
        if (bShowTime) {
            fChecktime -= Time.deltaTime;
            if (fChecktime <= 0.01f) {
                fChecktime = 60f;
                CheckTimeLabel();
            }
        }
    }
    private void CheckTimeLabel() {
        // Unsigned subtraction: once the end time has passed the value wraps, and the cast to long
        // turns it negative. For example, end 100 and server time 150 give -50, so the method
        // returns and the label keeps its last text.
        long timeLast = (long)(this.IllusionEndTime - UnitySingleton<GameApp>.Instance.UTCServerTime);
        if (timeLast < 1) {
            return;
        }
        float timeDay = MySingleton<Helper>.Instance.GetTimeToDay(timeLast);
        // More than one day left shows whole days rounded up, e.g. 2.3 shows 3. Otherwise hours
        // are shown, also rounded up.
        if (timeDay > 1) {
            labLastTime.text = UnitySingleton<DataManager>.Instance.GetString(110341, Mathf.CeilToInt(timeDay).ToString());
        }
        else {
            float timeHour = MySingleton<Helper>.Instance.GetTimeToHour(timeLast);
            labLastTime.text = UnitySingleton<DataManager>.Instance.GetString(110342, Mathf.CeilToInt(timeHour).ToString());
        }
    }

    public override void MoveNextEnd() {
        // Runs after a scroll to the next entry has finished, advancing both indices before
        // rotating the slots.
        curshowFirstPos++;
        curShow++;
        // Past the end, the first position is clamped and the method returns without refreshing
        // labels or rotating slots.
        if (curshowFirstPos > UnitySingleton<DataManager>.Instance.wingIllusions.Count - 2) {
            curshowFirstPos = UnitySingleton<DataManager>.Instance.wingIllusions.Count - 2;
            return;
        }
        SetCurIllusionInfo();

        for (int i = 0; i < 5; i++) {
            itemWing[i].MovUp();
        }

        // The old first slot is moved to the end and placed one position after the new fourth
        // slot, so only that one slot is rebound while the other four keep their data.
        Item_RideInfo tempitem = itemWing[0];
        for (int i = 0; i < 4; i++) {
            itemWing[i] = itemWing[i + 1];
        }
        itemWing[4] = tempitem;
        itemWing[4].MovEnd(itemWing[3].GetCurPos() + 1);

        // After the slots shift, the panel's scroll offset is reset to zero.
        Transform trans = objView.transform.FindChild("Anchor/Panel").transform;
        trans.localPosition = Vector3.zero;
        SetMovState();
    }

    public override void MoveUpEnd() {
        // Mirrors MoveNextEnd. curShow is floored at 0 and the first position at -2, and either
        // floor returns before any refresh.
        curshowFirstPos--;
        curShow--;
        if (curShow < 0) {
            curShow = 0;
            return;
        }
        if (curshowFirstPos < -2) {
            curshowFirstPos = -2;
            return;
        }
        SetCurIllusionInfo();

        for (int i = 0; i < 5; i++) {
            itemWing[i].MovDown();
        }

        // The old last slot is reused as the first and placed one position before the new second
        // slot.
        Item_RideInfo tempitem = itemWing[4];
        for (int i = 3; i >= 0; i--) {
            itemWing[i + 1] = itemWing[i];
        }
        itemWing[0] = tempitem;
        itemWing[0].MovFirst(itemWing[1].GetCurPos() - 1);

        Transform trans = objView.transform.FindChild("Anchor/Panel").transform;
        trans.localPosition = Vector3.zero;
        SetMovState();
    }
}
