/*
 * Drives a dragon upgrade screen: nine point balls on a rotating disc, four stage icons, a detail
 * panel, a 3D pet model and an upgrade countdown. Show lazily wires the child objects through
 * InitCompnent and then paints everything from DataManager.dragonState, choosing between the
 * locked layout and the activated layout by HotKey slot 14. Server messages (OnDragonUpgrade,
 * DragonUpEnd) write into the shared dragonState first and redraw only while the screen is shown.
 * FixedUpdate keeps a once-per-second countdown running while an upgrade is in progress and eases
 * the disc toward the current point after a level-up. Pet and preview models come from PoolManager
 * and are parented under tranDragonInPos, which holds one model at a time.
 */
using os;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDragonDesign : UIController
{
    /// <summary>
    /// Guards Show and Hide against repeated calls, and tells the server handlers whether a redraw
    /// is needed.
    /// </summary>
    private bool IsShow;
    /// <summary>
    /// Set on the first InitCompnent call, so the child lookups run once; FixedUpdate does nothing
    /// until it is set.
    /// </summary>
    private bool bInit;
    /// <summary>
    /// Maps each DragonID to its point ball so that DragonUpEnd can update a ball from the server's
    /// dragon ID instead of a slot index.
    /// </summary>
    private Dictionary<int, ItemDragonPoint> dragonPointIndex;
    private UILabel labLifeExp;
    private UILabel labMyGold;
    private UISlicedSprite[] sprStage;
    private ItemDragonPoint[] dragonPoint;
    private UIDragonDetail uiDragonDetail;
    private GameObject objDragonDist;
    private GameObject objActiveShow;
    private Animation anActiveShow;
    private UISlider LevelSlider;
    private UILabel labDistName;
    private UILabel labDistProperty;
    private UILabel labDistTarget;
    private UILabel labPointName;
    /// <summary>
    /// DragonID of the point currently highlighted by SetCurPoint; OnDragonUpgrade and DragonUpEnd
    /// compare incoming IDs against it to decide whether to touch the detail panel.
    /// </summary>
    private int curShowID;
    private int curDragonUpNeedTime;
    private Transform tranDragonPan;
    private Transform transPoint;
    private Transform tranDragonInPos;
    /// <summary>
    /// Model ID of the pet shown for real progress; kept apart from CurPreviewID so that closing a
    /// preview can bring this model back.
    /// </summary>
    private int curShowPetID;
    private UILabel LevelDescLaebel;
    private GameObject ActivateObj;
    private GameObject effectCollider;
    private GameObject PreviewCpllider;
    private GameObject PreviewBtnList;
    private int CurPreviewID;
    private GameObject StateBtnList;
    private GameObject HelpPanel;
    private bool bShowHelp;
    /// <summary>
    /// Index of the current point in dragonInfo and dragonPoint; the disc is rotated 40 degrees per
    /// index.
    /// </summary>
    private int curPos;
    private bool bTrans;
    /// <summary>
    /// Seconds left in the disc easing started by DragonUpEnd; TransUI counts it down and clears
    /// bTrans below 0.01.
    /// </summary>
    private float transUseTime;
    /// <summary>
    /// One flag per stage icon, sized to match the four sprStage entries and the Btn_Stage1 to
    /// Btn_Stage4 buttons.
    /// </summary>
    private bool[] bPointActive;
    private float transTime;
    /// <summary>
    /// Countdown throttle for FixedUpdate: the remaining upgrade time is redrawn only when this
    /// drops below 0.01, then it is pushed back up by one second.
    /// </summary>
    private float UpdateTime;

    public UIDragonDesign()
    {
        this.bPointActive = new bool[4];
        this.transTime = 2f;
        this.UpdateTime = 1f;
    }

    /// <summary>
    /// Each open re-runs InitCompnent, which also resets preview and help state, and then rebuilds
    /// labels, points and stage icons from the shared state.
    /// </summary>
    public void Show()
    {
        if (!this.IsShow)
        {
            this.IsShow = true;
            base.gameObject.SetActive(true);
            this.InitCompnent();
            // HotKey slot 14 equal to 1 marks the feature as activated; Btn_Contract asks the
            // server to set it, and until then the activate panel is shown with empty points.
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[14] == 1)
            {
                this.ActivateObj.SetActive(false);
                this.effectCollider.SetActive(false);
                this.tranDragonInPos.gameObject.SetActive(true);
                this.SetCurPoint();
                this.StateBtnList.SetActive(true);
                this.LevelDescLaebel.gameObject.SetActive(true);
            }
            else
            {
                this.ActivateObj.SetActive(true);
                this.StateBtnList.SetActive(false);
                this.tranDragonInPos.gameObject.SetActive(false);
                this.SetUIEmpty();
                this.LevelDescLaebel.gameObject.SetActive(false);
            }
            this.labLifeExp.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().LifeExp.ToString();
            this.labMyGold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
            this.ShowDistPoint();
            // A non-zero current upgrade ID means an upgrade is running; setting UpdateTime to
            // 0.01 makes the next FixedUpdate draw the countdown at once instead of after up to a
            // second.
            if (UnitySingleton<DataManager>.Instance.dragonState.GetCurUpID() != 0)
            {
                this.objActiveShow.gameObject.SetActive(true);
                this.anActiveShow.Play();
                this.UpdateTime = 0.01f;
            }
            else
            {
                this.objActiveShow.gameObject.SetActive(false);
                this.anActiveShow.Stop();
            }
        }
    }

    /// <summary>
    /// Puts the points and detail panel into the locked state: models go back to the pool, every
    /// ball drops to level 0, and the shown IDs reset to 0 so the next ShowDragonPet call loads a
    /// model again.
    /// </summary>
    private void SetUIEmpty()
    {
        for (int i = 0; i < this.tranDragonInPos.childCount; i++)
        {
            UnitySingleton<PoolManager>.Instance.BackPool(this.tranDragonInPos.GetChild(0).name, this.tranDragonInPos.GetChild(0).gameObject);
        }
        // Relies on dragonInfo holding no more entries than the nine balls created in
        // InitCompnent.
        for (int j = 0; j < UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count; j++)
        {
            this.dragonPoint[j].SetLv(0);
            this.dragonPoint[j].SetBallColor();
        }
        this.curShowPetID = 0;
        this.curShowID = 0;
        this.labPointName.text = string.Empty;
        this.uiDragonDetail.ClearInfo();
    }

    /// <summary>
    /// Starts the activation effect; the activated layout is filled in by EffectEnd rather than
    /// here.
    /// </summary>
    public void AtivateGuard()
    {
        this.ActivateObj.SetActive(false);
        this.tranDragonInPos.gameObject.SetActive(true);
        base.StartCoroutine(this.LoadEffect());
    }

    /// <summary>
    /// Completes activation: draws the current point, drops the input-blocking collider, and shows
    /// the stage buttons and level label that Show hides in the locked state.
    /// </summary>
    public void EffectEnd()
    {
        this.SetCurPoint();
        this.effectCollider.SetActive(false);
        UnitySingleton<UIManager>.Instance.OnGuide(0x385);
        this.StateBtnList.SetActive(true);
        this.LevelDescLaebel.gameObject.SetActive(true);
    }

    /// <summary>
    /// effectCollider stays active for the whole download and playback, which keeps input off the
    /// screen until EffectEnd turns it off.
    /// </summary>
    private IEnumerator LoadEffect()
    {
        this.effectCollider.SetActive(true);
        yield return base.StartCoroutine(UnitySingleton<AssetManager>.Instance.Down("egg01_star", AssetType.Effect));
        GameObject effectobj = (GameObject) UnityEngine.Object.Instantiate(UnitySingleton<AssetManager>.Instance.GetResource("egg01_star", AssetType.Effect));
        // Hands this controller to the effect object's UIEggEnd component through SetUI.
        effectobj.GetComponent<UIEggEnd>().SetUI(this);
        UnitySingleton<AssetManager>.Instance.Clear("egg01_star", AssetType.Cache, 5f);
        effectobj.transform.parent = base.transform;
        effectobj.transform.localPosition = new Vector3(-239f, -50f, -248f);
        effectobj.transform.localScale = new Vector3(55f, 55f, 55f);
    }

    /// <summary>
    /// A stage is active when the dragon of the stage's Type has reached the stage's required
    /// Level; for example Level 5 with DragonLv 5 counts as active. The index i is used directly in
    /// bPointActive and sprStage, so listDragonR must have at most four entries.
    /// </summary>
    private void ShowDistPoint()
    {
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.listDragonR.Count; i++)
        {
            if (UnitySingleton<DataManager>.Instance.dragonState.GetDragonInfo(UnitySingleton<DataManager>.Instance.listDragonR[i].Type).DragonLv >= UnitySingleton<DataManager>.Instance.listDragonR[i].Level)
            {
                this.bPointActive[i] = true;
                this.SetDisPointIcon(i);
            }
            else
            {
                this.bPointActive[i] = false;
                this.SetDisPointIcon(i);
            }
        }
    }

    /// <summary>
    /// Sums DragonLv over all dragons; for levels 3, 3, 2 and six zeros the total is 8.
    /// </summary>
    private int getDragonCurTotalLv()
    {
        int totalLV = 0;
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count; i++)
        {
            totalLV += UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[i].DragonLv;
        }
        return totalLV;
    }

    /// <summary>
    /// Gives progress through the current age band as a fraction. The age list is scanned from the
    /// end, so the highest band whose LimitLevel the total has reached wins. Example: total 25,
    /// band LimitLevel 20 and Maxlevel 30 gives (25 - 20) / (30 - 20) = 0.5. A total above Maxlevel
    /// gives more than 1, which UpSlider treats as a reason to hide the slider.
    /// </summary>
    private float getDragonAgePlan()
    {
        int curTotalLv = this.getDragonCurTotalLv();
        int curMinTotalLv = 0;
        int curMaxTotalLv = 0;
        int ageCount = UnitySingleton<DataManager>.Instance.listDragonAge.Count;
        for (int i = ageCount - 1; i >= 0; i--)
        {
            int LimLv = UnitySingleton<DataManager>.Instance.listDragonAge[i].LimitLevel;
            if (curTotalLv >= LimLv)
            {
                curMinTotalLv = LimLv;
                curMaxTotalLv = UnitySingleton<DataManager>.Instance.listDragonAge[i].Maxlevel;
                break;
            }
        }
        int totalOffest = curTotalLv - curMinTotalLv;
        return (((float) (1f * totalOffest)) / ((float) (curMaxTotalLv - curMinTotalLv)));
    }

    /// <summary>
    /// Shows the pet for a model ID and sets the level label to the string whose ID is the model ID
    /// plus 0x186a0. If the same model is already shown, or the ID is 0, only the label is
    /// refreshed and no model is loaded.
    /// </summary>
    private IEnumerator ShowDragonPet(int modelID)
    {
        if (((this.curShowPetID != 0) && (modelID == this.curShowPetID)) || (modelID == 0))
        {
            this.LevelDescLaebel.text = UnitySingleton<DataManager>.Instance.GetString(modelID + 0x186a0);
            yield break;
        }
        if (modelID != this.curShowPetID)
        {
            int i = 0;
            while (i < this.tranDragonInPos.childCount)
            {
                UnitySingleton<PoolManager>.Instance.BackPool(this.tranDragonInPos.GetChild(0).name, this.tranDragonInPos.GetChild(0).gameObject);
                i++;
            }
        }
        this.curShowPetID = modelID;
        string strMod = UnitySingleton<DataManager>.Instance.GetModelName(modelID);
        // CreatePool can finish later, so the loop below polls once per frame until the pool
        // exists before taking an object from it.
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool(strMod))
        {
            UnitySingleton<PoolManager>.Instance.CreatePool(strMod, strMod, AssetType.Model, 1, false);
        }
        while (!UnitySingleton<PoolManager>.Instance.HasThisPool(strMod))
        {
            yield return 1;
        }
        GameObject objPet = UnitySingleton<PoolManager>.Instance.GetPool(strMod).GetObject();
        objPet.transform.parent = this.tranDragonInPos;
        objPet.transform.localScale = Vector3.one;
        objPet.transform.localPosition = Vector3.zero;
        objPet.transform.localRotation = Quaternion.identity;
        // The object is named after its pool so that a later BackPool call, which passes the
        // child's name, returns it to the same pool.
        objPet.name = strMod;
        objPet.SetActive(true);
        this.LevelDescLaebel.text = UnitySingleton<DataManager>.Instance.GetString(modelID + 0x186a0);
    }

    /// <summary>
    /// Stage icons are grey while locked and white once active; positions outside 0 to 3 leave
    /// every icon unchanged.
    /// </summary>
    private void SetDisPointIcon(int pos)
    {
        switch (pos)
        {
            case 0:
                if (!this.bPointActive[pos])
                {
                    this.sprStage[pos].color = Color.grey;
                }
                else
                {
                    this.sprStage[pos].color = Color.white;
                }
                break;

            case 1:
                if (!this.bPointActive[pos])
                {
                    this.sprStage[pos].color = Color.grey;
                }
                else
                {
                    this.sprStage[pos].color = Color.white;
                }
                break;

            case 2:
                if (!this.bPointActive[pos])
                {
                    this.sprStage[pos].color = Color.grey;
                }
                else
                {
                    this.sprStage[pos].color = Color.white;
                }
                break;

            case 3:
                if (!this.bPointActive[pos])
                {
                    this.sprStage[pos].color = Color.grey;
                }
                else
                {
                    this.sprStage[pos].color = Color.white;
                }
                break;
        }
    }

    /// <summary>
    /// Routes UI button events by object name; the event type is not checked, so any event from a
    /// matching name triggers the action.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Stage1":
                this.ShowDragonDist(0);
                break;

            case "Btn_Stage2":
                this.ShowDragonDist(1);
                break;

            case "Btn_Stage3":
                this.ShowDragonDist(2);
                break;

            case "Btn_Stage4":
                this.ShowDragonDist(3);
                break;

            case "Button_Close":
                this.objDragonDist.SetActive(false);
                break;

            case "Btn_Contract":
            {
                // Sends the hotkey change only while slot 14 is not yet 1; nothing changes on
                // screen here, since activation is finished by the server reply and the effect
                // path.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[14] != 1)
                {
                    MSGC2S_SETHOTKEY l_setkey = new MSGC2S_SETHOTKEY();
                    l_setkey.ucIndex = 14;
                    l_setkey.unKeyVal = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(l_setkey));
                }
                break;
            }
            // Opening preview shows the preview buttons and the collider used to close preview,
            // loads the first preview model and hides the age slider.
            case "Btn_Preview":
                this.PreviewCpllider.SetActive(true);
                this.PreviewBtnList.SetActive(true);
                base.StartCoroutine(this.ShowPreview(0x238));
                this.LevelSlider.gameObject.SetActive(false);
                break;

            case "Btn_Preview1":
                base.StartCoroutine(this.ShowPreview(0x238));
                break;

            case "Btn_Preview2":
                base.StartCoroutine(this.ShowPreview(0x239));
                break;

            case "Btn_Preview3":
                base.StartCoroutine(this.ShowPreview(570));
                break;

            case "Btn_Preview4":
                base.StartCoroutine(this.ShowPreview(0x23b));
                break;

            case "Btn_Preview5":
                base.StartCoroutine(this.ShowPreview(0x23c));
                break;

            // Any of the four closing colliders ends preview: the real pet is loaded again through
            // ShowPreview with curShowPetID, and the age slider comes back.
            case "Collider1":
            case "Collider2":
            case "Collider3":
            case "Collider4":
                this.PreviewCpllider.SetActive(false);
                this.PreviewBtnList.SetActive(false);
                base.StartCoroutine(this.ShowPreview(this.curShowPetID));
                this.LevelSlider.gameObject.SetActive(true);
                break;

            case "Btn_Help":
                if (this.bShowHelp)
                {
                    this.HelpPanel.SetActive(false);
                    this.bShowHelp = false;
                }
                else
                {
                    this.HelpPanel.SetActive(true);
                    this.bShowHelp = true;
                }
                break;

            case "Btn_HelpOK":
                this.HelpPanel.SetActive(false);
                this.bShowHelp = false;
                break;
        }
    }

    /// <summary>
    /// Closes preview outside the event path. ShowPreview runs synchronously up to its first yield,
    /// so it sets CurPreviewID before the reset to 0 on the last line.
    /// </summary>
    private void ClosePreview()
    {
        this.PreviewCpllider.SetActive(false);
        this.PreviewBtnList.SetActive(false);
        base.StartCoroutine(this.ShowPreview(this.curShowPetID));
        this.CurPreviewID = 0;
    }

    /// <summary>
    /// Fills the stage detail popup; a disPos past the end of listDragonR clears the name and
    /// property labels and leaves the popup as it was.
    /// </summary>
    public void ShowDragonDist(int disPos)
    {
        this.labDistProperty.text = string.Empty;
        this.labDistName.text = string.Empty;
        if (disPos < UnitySingleton<DataManager>.Instance.listDragonR.Count)
        {
            this.objDragonDist.SetActive(true);
            DragonDist dragonD = UnitySingleton<DataManager>.Instance.listDragonR[disPos];
            this.labDistName.text = dragonD.DisName;
            if (this.bPointActive[disPos])
            {
                // Active stages get a suffix string wrapped in the colour tags [00ff00] and [-];
                // locked stages get another suffix string without a colour.
                this.labDistName.text = this.labDistName.text + "[00ff00]" + UnitySingleton<DataManager>.Instance.GetString(110216) + "[-]";
            }
            else
            {
                this.labDistName.text = this.labDistName.text + UnitySingleton<DataManager>.Instance.GetString(110217);
            }
            for (int i = 0; i < dragonD.dragonV.Count; i++)
            {
                // Types 10 and up are shown as percentages: a value of 0.05 becomes "+5%", while a
                // lower type with value 12 is shown as "+12".
                if ((int) dragonD.dragonV[i].DragonT >= 10)
                {
                    UILabel labDistProperty = this.labDistProperty;
                    labDistProperty.text = labDistProperty.text + dragonD.dragonV[i].Desc + " +" + (dragonD.dragonV[i].DragonV * 100f) + "%\n";
                }
                else
                {
                    UILabel labDistProperty = this.labDistProperty;
                    labDistProperty.text = labDistProperty.text + dragonD.dragonV[i].Desc + " +" + dragonD.dragonV[i].DragonV + "\n";
                }
            }
            this.labDistTarget.text = UnitySingleton<DataManager>.Instance.GetString(110218, new object[] { UnitySingleton<DataManager>.Instance.GetString(100569 + disPos) });
        }
    }

    /// <summary>
    /// Finds the current point as the first dragon whose level differs from the first dragon's
    /// level, then turns the disc to it, shows its details and loads the pet for the last finished
    /// point. Example: levels 3, 3, 2, 2 give curPos 2 and the pet of index 1. Index 0 always
    /// matches low_lv, so a curPos found in the loop is at least 1 and curPos - 1 stays in range.
    /// </summary>
    private void SetCurPoint()
    {
        this.UpSlider();
        this.curPos = -1;
        int low_lv = UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[0].DragonLv;
        int count = UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count - 1;
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count; i++)
        {
            this.dragonPoint[i].SetLv(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[i].DragonLv);
        }
        for (int j = 0; j < UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count; j++)
        {
            if (UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[j].DragonLv != low_lv)
            {
                this.dragonPoint[j].SetBallColor();
                if (this.curPos == -1)
                {
                    this.curPos = j;
                    this.curShowID = UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[j].DragonID;
                }
            }
            else
            {
                this.dragonPoint[j].SetBallColor();
            }
        }
        // All levels are equal, so the round starts again at index 0. If the last dragon has a
        // level above 0, its model is shown as the finished result; if all are at 0, the model for
        // index 0 at level 0 is shown.
        if (this.curPos == -1)
        {
            this.curPos = 0;
            this.curShowID = UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[0].DragonID;
            for (int k = 0; k < UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count; k++)
            {
                this.dragonPoint[k].SetBallColor();
            }
            if (UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[count].DragonLv != 0)
            {
                base.StartCoroutine(this.ShowDragonPet(UnitySingleton<DataManager>.Instance.GetDragonDetail(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[count].DragonID, UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[count].DragonLv).ModelID));
            }
            else
            {
                base.StartCoroutine(this.ShowDragonPet(UnitySingleton<DataManager>.Instance.GetDragonDetail(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonID, UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonLv).ModelID));
            }
        }
        else
        {
            base.StartCoroutine(this.ShowDragonPet(UnitySingleton<DataManager>.Instance.GetDragonDetail(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos - 1].DragonID, UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos - 1].DragonLv).ModelID));
        }
        // While the easing in TransUI runs, the disc is left for it to turn; otherwise it snaps to
        // 40 degrees per point, so point 2 sits at 80 degrees.
        if (!this.bTrans)
        {
            this.tranDragonPan.localRotation = Quaternion.Euler(0f, (float) (this.curPos * 40), 0f);
            this.transPoint.localRotation = this.tranDragonPan.localRotation;
        }
        this.dragonPoint[this.curPos].SetBallColor();
        this.uiDragonDetail.ShowMe(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonID, UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonLv);
        DragonPointInfo pointInfo = UnitySingleton<DataManager>.Instance.GetDragonPoint(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonID);
        if (pointInfo != null)
        {
            // The point name gets the level suffix only when the level fits within the configured
            // level list; otherwise an error is logged and the label keeps its old text.
            if (UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonLv <= pointInfo.dragonLevels.Count)
            {
                this.labPointName.text = UnitySingleton<DataManager>.Instance.GetString(pointInfo.PointName) + " LV." + UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonLv.ToString();
            }
            else
            {
                Helper.LogError("NoDragonLv" + UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[this.curPos].DragonLv);
            }
        }
    }

    /// <summary>
    /// Works like ShowDragonPet but tracks CurPreviewID and always sets the label before loading,
    /// so the same model ID returns at once without refreshing anything.
    /// </summary>
    private IEnumerator ShowPreview(int modelID)
    {
        if (modelID == this.CurPreviewID)
        {
            yield break;
        }
        if (modelID != this.CurPreviewID)
        {
            int i = 0;
            while (i < this.tranDragonInPos.childCount)
            {
                UnitySingleton<PoolManager>.Instance.BackPool(this.tranDragonInPos.GetChild(0).name, this.tranDragonInPos.GetChild(0).gameObject);
                i++;
            }
        }
        this.CurPreviewID = modelID;
        this.LevelDescLaebel.text = UnitySingleton<DataManager>.Instance.GetString(modelID + 0x186a0);
        string strMod = UnitySingleton<DataManager>.Instance.GetModelName(modelID);
        if (!UnitySingleton<PoolManager>.Instance.HasThisPool(strMod))
        {
            UnitySingleton<PoolManager>.Instance.CreatePool(strMod, strMod, AssetType.Model, 1, false);
        }
        while (!UnitySingleton<PoolManager>.Instance.HasThisPool(strMod))
        {
            yield return 1;
        }
        GameObject objPet = UnitySingleton<PoolManager>.Instance.GetPool(strMod).GetObject();
        objPet.transform.parent = this.tranDragonInPos;
        objPet.transform.localScale = Vector3.one;
        objPet.transform.localPosition = Vector3.zero;
        objPet.transform.localRotation = Quaternion.identity;
        objPet.name = strMod;
        objPet.SetActive(true);
    }

    /// <summary>
    /// Called each FixedUpdate. Slerps the disc a fraction Time.deltaTime * 2 of the remaining
    /// angle toward one degree short of curPos * 40, and keeps the ball holder at the same
    /// rotation. Index 0 is mapped to 9, so the target is 359 degrees instead of -1. The easing
    /// stops once transUseTime, set to transTime (2 s) by DragonUpEnd, runs out.
    /// </summary>
    private void TransUI()
    {
        if (this.bTrans && (this.transUseTime > 0.01f))
        {
            int num2 = this.curPos;
            if (this.curPos == 0)
            {
                num2 = 9;
            }
            this.tranDragonPan.localRotation = Quaternion.Slerp(this.tranDragonPan.localRotation, Quaternion.Euler(0f, (num2 * 40) - 1f, 0f), Time.deltaTime * 2f);
            this.transPoint.localRotation = this.tranDragonPan.localRotation;
            this.transUseTime -= Time.deltaTime;
            if (this.transUseTime < 0.01f)
            {
                this.bTrans = false;
            }
        }
    }

    /// <summary>
    /// The lookups run once under bInit, but the block at the end runs on every call, so Show,
    /// DragonUpEnd and OnUpdateDragonValue all close preview, help and the effect collider.
    /// </summary>
    private void InitCompnent()
    {
        if (!this.bInit)
        {
            this.bInit = true;
            this.labLifeExp = base.transform.FindChild("Label_LifeExp").GetComponent<UILabel>();
            this.labMyGold = base.transform.Find("Label_Gold").GetComponent<UILabel>();
            this.sprStage = new UISlicedSprite[4];
            // Nine balls (longzhu01 to longzhu09) are placed around the disc at 40 degrees apart.
            this.dragonPoint = new ItemDragonPoint[9];
            for (int i = 1; i < 5; i++)
            {
                this.sprStage[i - 1] = base.transform.Find("StageList/Btn_Stage" + i.ToString() + "/Bg").GetComponent<UISlicedSprite>();
            }
            this.tranDragonPan = base.transform.Find("DragonDesignPoint/longzhu_pan/yuanpan");
            this.transPoint = base.transform.Find("DragonDesignPoint/longzhu_pan/longzhu");
            this.tranDragonInPos = base.transform.Find("DragonDesignPoint/DragonPet");
            for (int j = 1; j < 10; j++)
            {
                this.dragonPoint[j - 1] = this.transPoint.transform.FindChild("longzhu0" + j.ToString()).GetComponent<ItemDragonPoint>();
                // Each ball gets its own instantiated copies of the three materials, so changing
                // one ball's material leaves the shared assets and other balls untouched.
                this.dragonPoint[j - 1].SetMaterial((Material) UnityEngine.Object.Instantiate(Resources.Load("Material/DrgonPoint1")), (Material) UnityEngine.Object.Instantiate(Resources.Load("Material/DrgonPoint2")), (Material) UnityEngine.Object.Instantiate(Resources.Load("Material/DrgonPoint3")));
            }
            this.objDragonDist = base.transform.FindChild("UIInfo").gameObject;
            this.labDistName = this.objDragonDist.transform.FindChild("Label_Name").GetComponent<UILabel>();
            this.labDistProperty = this.objDragonDist.transform.FindChild("Label_Property").GetComponent<UILabel>();
            this.labDistTarget = this.objDragonDist.transform.FindChild("Label_Dist").GetComponent<UILabel>();
            this.uiDragonDetail = base.transform.FindChild("UIDragonDesignDetail").GetComponent<UIDragonDetail>();
            this.uiDragonDetail.InitCompnet();
            this.objActiveShow = base.transform.FindChild("effect_longzhu").gameObject;
            this.anActiveShow = this.objActiveShow.GetComponent<Animation>();
            this.ActivateObj = base.transform.FindChild("ActivePanel").gameObject;
            this.effectCollider = base.transform.FindChild("EffectCollider").gameObject;
            this.LevelDescLaebel = base.transform.FindChild("Label_Lvl").GetComponent<UILabel>();
            this.PreviewCpllider = base.transform.FindChild("PreviewCpllider").gameObject;
            this.PreviewBtnList = base.transform.FindChild("PreviewBtnList").gameObject;
            this.StateBtnList = base.transform.FindChild("StageList").gameObject;
            this.labPointName = base.transform.Find("Label_PointName").GetComponent<UILabel>();
            this.dragonPointIndex = new Dictionary<int, ItemDragonPoint>();
            // InitData binds balls to dragons by index, and dragonPointIndex is filled from the
            // IDs read back from the balls.
            for (int k = 0; k < UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count; k++)
            {
                this.dragonPoint[k].InitData(UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[k]);
                this.dragonPointIndex[this.dragonPoint[k].DragonID] = this.dragonPoint[k];
            }
            // Reads the level time for an upgrade that was already running when the screen was
            // first built.
            if (UnitySingleton<DataManager>.Instance.dragonState.GetCurLv() != 0)
            {
                this.SetCurDragonUpTime();
            }
            this.LevelDescLaebel.text = string.Empty;
            this.LevelSlider = base.transform.FindChild("LevelSlider").GetComponent<UISlider>();
            this.LevelSlider.gameObject.SetActive(false);
            this.HelpPanel = base.transform.FindChild("DescPanel").gameObject;
        }
        this.PreviewCpllider.SetActive(false);
        this.PreviewBtnList.SetActive(false);
        this.effectCollider.SetActive(false);
        this.CurPreviewID = 0;
        this.HelpPanel.SetActive(false);
        this.bShowHelp = false;
    }

    /// <summary>
    /// Stores the server's upgrade ID, end time and level in dragonState even while the screen is
    /// hidden, so a later Show and FixedUpdate can pick up the running countdown.
    /// </summary>
    public void OnDragonUpgrade(MSGS2C_DRAGON_UPGRADE upgrade)
    {
        UnitySingleton<DataManager>.Instance.dragonState.SetCurUpID(upgrade.nDragonID);
        UnitySingleton<DataManager>.Instance.dragonState.SetLastTime((uint) upgrade.nEndTime);
        UnitySingleton<DataManager>.Instance.dragonState.SetCurLv(upgrade.nCurLevel);
        if (this.IsShow)
        {
            if (upgrade.nDragonID == this.curShowID)
            {
                this.uiDragonDetail.ShowUPGem(true);
            }
            this.labLifeExp.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().LifeExp.ToString();
            this.labMyGold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
            this.SetCurDragonUpTime();
            this.objActiveShow.gameObject.SetActive(true);
            this.anActiveShow.Play();
            // Forces the countdown to refresh on the next FixedUpdate rather than after up to one
            // second.
            this.UpdateTime = 0.01f;
        }
    }

    /// <summary>
    /// Reads the upgrade duration from the point config of the dragon being upgraded, using the
    /// current level as the index into its level list.
    /// </summary>
    private void SetCurDragonUpTime()
    {
        DragonPointInfo point = UnitySingleton<DataManager>.Instance.GetDragonPoint(UnitySingleton<DataManager>.Instance.dragonState.GetCurUpID());
        if (UnitySingleton<DataManager>.Instance.dragonState.GetCurLv() > point.dragonLevels.Count)
        {
            Helper.LogError("配置表错误");
        }
        this.curDragonUpNeedTime = point.dragonLevels[UnitySingleton<DataManager>.Instance.dragonState.GetCurLv()].Uplvtime;
    }

    /// <summary>
    /// InitCompnent runs first because this handler can arrive before the screen has ever been
    /// shown, and it uses objActiveShow and the point lookup. showTrans is taken from the old level
    /// before UpdateDragonLV overwrites it, so the disc eases only on a real level gain.
    /// </summary>
    public void DragonUpEnd(MSGS2C_DRAGON_UPGRADE_END upEnd)
    {
        this.InitCompnent();
        int lv = UnitySingleton<DataManager>.Instance.dragonState.GetDragonInfo(upEnd.nDragonID).DragonLv;
        bool showTrans = lv < upEnd.nNewLevel;
        UnitySingleton<DataManager>.Instance.dragonState.UpdateDragonLV(upEnd.nDragonID, upEnd.nNewLevel);
        // Clearing the upgrade ID stops the countdown branch in FixedUpdate.
        UnitySingleton<DataManager>.Instance.dragonState.SetCurUpID(0);
        this.objActiveShow.gameObject.SetActive(false);
        if (this.IsShow)
        {
            if (showTrans)
            {
                this.bTrans = true;
                this.transUseTime = this.transTime;
            }
            else
            {
                this.uiDragonDetail.UpdeteNeed();
            }
            if (upEnd.nDragonID == UnitySingleton<DataManager>.Instance.dragonState.dragonInfo[UnitySingleton<DataManager>.Instance.dragonState.dragonInfo.Count - 1].DragonID)
            {
                showTrans = false;
                this.SetCurPoint();
            }
            // Throws if the server's dragon ID was not among the dragons present when InitCompnent
            // first ran, since the dictionary is filled only then.
            this.dragonPointIndex[upEnd.nDragonID].InitData(UnitySingleton<DataManager>.Instance.dragonState.GetDragonInfo(upEnd.nDragonID));
            if (this.curShowID == upEnd.nDragonID)
            {
                this.uiDragonDetail.ShowUPGem(false);
                this.uiDragonDetail.ShowMe(upEnd.nDragonID, upEnd.nNewLevel);
            }
            this.dragonPointIndex[upEnd.nDragonID].UpdateLv(upEnd.nNewLevel);
            this.uiDragonDetail.SetLastTimeShow(0);
            this.labLifeExp.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().LifeExp.ToString();
            this.labMyGold.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney.ToString();
            this.ShowDistPoint();
            this.SetCurPoint();
            // Reuses curShowPetID as set by SetCurPoint, so the label matches the pet that was
            // just chosen.
            this.LevelDescLaebel.text = UnitySingleton<DataManager>.Instance.GetString(this.curShowPetID + 0x186a0);
        }
    }

    /// <summary>
    /// Shows the age slider with the band fraction from getDragonAgePlan while it is at most 1, and
    /// hides it once the total level passes the band's Maxlevel.
    /// </summary>
    private void UpSlider()
    {
        float pro = this.getDragonAgePlan();
        if (pro <= 1f)
        {
            this.LevelSlider.gameObject.SetActive(true);
            this.LevelSlider.sliderValue = pro;
        }
        else
        {
            this.LevelSlider.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses FixedUpdate, where Unity's Time.deltaTime is the fixed step, for both the one-second
    /// countdown throttle and the disc easing.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.bInit)
        {
            if (UnitySingleton<DataManager>.Instance.dragonState.GetCurUpID() != 0)
            {
                this.UpdateTime -= Time.deltaTime;
                if (this.UpdateTime < 0.01f)
                {
                    // Adds one second instead of resetting, so leftover overshoot carries over and
                    // the ticks stay about one second apart.
                    this.UpdateTime += 1f;
                }
                else
                {
                    return;
                }
                // The end time is scaled by 1000 and the server time is subtracted to get
                // milliseconds left. Example: end 1000 and server time 997500 give 2500 ms, which
                // is 2.5 s; adding 1 gives 3.5, and the cast shows 3. Values of 0.1 s or less are
                // not raised, so the display reaches 0.
                int lastSeconds = (int) ((UnitySingleton<DataManager>.Instance.dragonState.GetUpLastTime() * 0x3e8UL) - UnitySingleton<GameApp>.Instance.ServerTime);
                float num2 = ((float) lastSeconds) / 1000f;
                if (num2 > 0.1f)
                {
                    num2 += 1f;
                }
                this.uiDragonDetail.SetLastTimeShow((int) num2);
                // Restarts the upgrade animation whenever it has stopped, so it loops for the
                // whole upgrade.
                if (!this.anActiveShow.isPlaying)
                {
                    this.anActiveShow.Play();
                }
            }
            this.TransUI();
        }
    }

    /// <summary>
    /// Makes sure the detail panel is wired before it draws the total property values, even if the
    /// screen was never opened.
    /// </summary>
    public void OnUpdateDragonValue()
    {
        this.InitCompnent();
        this.uiDragonDetail.ShowTotalProperty();
    }

    /// <summary>
    /// Only deactivates the object; running coroutines stop with it, and the cached state is kept
    /// for the next Show.
    /// </summary>
    public void Hide()
    {
        if (this.IsShow)
        {
            this.IsShow = false;
            base.gameObject.SetActive(false);
        }
    }
}
