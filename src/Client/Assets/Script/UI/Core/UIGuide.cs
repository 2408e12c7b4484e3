/*
 * Runs step-by-step guide overlays: a public Show overload takes a GuideData step and either
 * highlights a given transform, finds a package slot or pet for special step indices, or uses the
 * step's Pos string to show a talk panel or open a UI. Highlighting either clones the target under
 * the guide node or tags the original, attaching a UIGuideClick or UIEventSend that reports the
 * next step to UIManager, plus a GuideTips marker tracked per step index. Update keeps the clone
 * aligned with its source and auto-advances after 3 seconds while a movie is pending. Each shown
 * step is marked over in DataManager. Abandoning a step marks its whole Next chain over, resets
 * index and next to 0 and hides the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGuide : UIWindow
{
    public UIGuide()
    {
        // Tip markers are keyed by step index, so each step owns at most one marker.
        this.guideTips = new Dictionary<int, GameObject>();
        // Maps guide step indices to the pet index passed to GetPetPosByIndex; for example, step
        // 11107 looks up pet index 6.
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        dictionary.Add(10905, 300);
        dictionary.Add(11105, 300);
        dictionary.Add(11107, 6);
        dictionary.Add(11205, 300);
        this.specilizePets = dictionary;
        // The last loaded portrait names start empty, so the first ShowTexture call for each side
        // always loads.
        this.oldteNpcxturename = string.Empty;
        this.oldteMyxturename = string.Empty;
    }

    private void Awake()
    {
        // Caches the container for cloned highlight targets; Show looks it up again if it is still
        // null.
        this.guide = base.transform.FindChild("guide");
    }

    private void Show(GuideData data, Transform tran, int functionIndex)
    {
        // Must run before TalkObj, DescObj and the labels are touched below; the lookups happen
        // only on the first call.
        this.InitCompent();
        // Restarting the timer gives every new step the full 3 seconds before AutoNext advances
        // it.
        this.autoTime = 0f;
        // A step whose Pos names Box_Equip_Weapon is dropped when the main player has nothing in
        // equipment slot 10: its Next chain is marked over, index and next are zeroed and the
        // window hides.
        if ((data.Pos.IndexOf("Box_Equip_Weapon") != -1) && (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(10) == null))
        {
            this.OverGuideGroup();
            this.index = 0;
            this.next = 0;
            this.Hide();
        }
        else if ((data.Index == 0x5e5) && !UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bEquipOnEquipment())
        {
            this.OverGuideGroup();
            this.index = 0;
            this.next = 0;
            this.Hide();
        }
        else
        {
            // A Pos starting with "#" is a talk step; the branch further down fills the panel.
            if (data.Pos.StartsWith("#"))
            {
                this.TalkObj.SetActive(true);
            }
            else
            {
                this.TalkObj.SetActive(false);
            }
            // Both portrait frames and the GuideStart panel start hidden; the branches below
            // enable only what this step needs.
            this.MyIcon.transform.parent.gameObject.SetActive(false);
            this.NPCIcon.transform.parent.gameObject.SetActive(false);
            base.transform.FindChild("GuideStart").gameObject.SetActive(false);
            // Clearing the previous target and clone stops ResetTran from moving a stale clone.
            this.tran = null;
            this.instan = null;
            if (this.guide == null)
            {
                this.guide = base.transform.FindChild("guide");
            }
            // These cached values drive clicks, OverGuide and chain abandonment for the rest of
            // the step.
            this.next = data.Next;
            this.index = data.Index;
            this.nextAlpha = data.NextAlpha;
            this.bgObj = base.transform.FindChild("bg").gameObject;
            // Type 1 shows the tinted background; any other type hides it.
            if (data.Type == 1)
            {
                this.bgObj.SetActive(true);
                this.bgObj.GetComponent<UISprite>().color = new Color(0.3f, 0.5f, 0.5f, 0.46f);
            }
            else
            {
                this.bgObj.SetActive(false);
            }
            base.Show();
            this.tran = tran;
            // A positive functionIndex skips all highlighting; only the window show and OverGuide
            // below run.
            if (functionIndex <= 0)
            {
                if (tran != null)
                {
                    this.SetGuideShowTran(data, tran);
                }
                else
                {
                    // With no target given, the step index decides how the target is found.
                    switch (data.Index)
                    {
                        case 1:
                            // Step 1 shows the GuideStart panel; its BtnIndex1 button advances the
                            // guide.
                            this.transform.FindChild("GuideStart").gameObject.SetActive(true);
                            break;

                        case 0x12d:
                        {
                            // Targets the first package position holding goods of type 10;
                            // CheckPos handles negative and multi-page positions.
                            int pos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetFirstTypeGoods(10);
                            this.CheckPos(pos, data);
                            break;
                        }
                        case 0x1771:
                        {
                            // Looks up a named item; if it is missing the chain is abandoned,
                            // otherwise its package position goes to CheckPos.
                            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("小型恢复药水");
                            if (goods != null)
                            {
                                int pos = goods.PackegPos;
                                this.CheckPos(pos, data);
                            }
                            else
                            {
                                this.OverGuideGroup();
                                this.index = 0;
                                this.next = 0;
                                this.Hide();
                            }
                            break;
                        }
                        case 0x1c21:
                        {
                            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("小瓶生命之泉");
                            if (goods != null)
                            {
                                int pos = goods.PackegPos;
                                this.CheckPos(pos, data);
                            }
                            else
                            {
                                this.OverGuideGroup();
                                this.index = 0;
                                this.next = 0;
                                this.Hide();
                            }
                            break;
                        }
                        // Steps 7301 and 7401 share one item lookup.
                        case 7301:
                        case 7401:
                        {
                            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("正义勋章体验");
                            if (goods != null)
                            {
                                int pos = goods.PackegPos;
                                this.CheckPos(pos, data);
                            }
                            else
                            {
                                this.OverGuideGroup();
                                this.index = 0;
                                this.next = 0;
                                this.Hide();
                            }
                            break;
                        }
                        case 8901:
                        {
                            Goods goods = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoods("201变身药水");
                            if (goods != null)
                            {
                                int pos = goods.PackegPos;
                                this.CheckPos(pos, data);
                            }
                            else
                            {
                                this.OverGuideGroup();
                                this.index = 0;
                                this.next = 0;
                                this.Hide();
                            }
                            break;
                        }
                        default:
                            if (this.specilizePets.ContainsKey(data.Index))
                            {
                                int pos = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetPosByIndex(this.specilizePets[data.Index]);
                                // A negative pet position means the pet is not in the package, so
                                // the step logs an error and is abandoned.
                                if (pos < 0)
                                {
                                    UnityEngine.Debug.LogError("没有在背包中找到宠物： " + this.specilizePets[data.Index]);
                                    this.OverGuideGroup();
                                    this.index = 0;
                                    this.next = 0;
                                    this.Hide();
                                }
                                else
                                {
                                    this.CheckPos(pos, data);
                                }
                            }
                            else
                            {
                                // Splitting "#SELF#" on '#' gives an empty first part, so the
                                // speaker is part [1] and a name string id, or an empty string, is
                                // part [2]; for example, "#X#1234" shows texture X on the NPC side
                                // with name string 1234.
                                if (data.Pos.StartsWith("#"))
                                {
                                    this.TalkObj.SetActive(true);
                                    string[] strArray = data.Pos.Split(new char[] { '#' });
                                    this.next = data.Next;
                                    if (strArray[1] == "SELF")
                                    {
                                        // The player speaks with the text at x 0, the player's own
                                        // name when part [2] is empty, and a "SELF_" plus gender
                                        // portrait on the player side (type 1).
                                        this.DescObj.transform.localPosition = new Vector3(0f, -54f, 0f);
                                        if (!strArray[2].Equals(string.Empty))
                                        {
                                            this.NameLabel.text = UnitySingleton<DataManager>.Instance.GetString(int.Parse(strArray[2]));
                                        }
                                        else
                                        {
                                            this.NameLabel.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName;
                                        }
                                        this.Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(data.Desc);
                                        string str = "SELF_" + UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byGender;
                                        base.StartCoroutine(this.ShowTexture(str, 1));
                                    }
                                    else
                                    {
                                        // An NPC speaks with the text shifted to x -210; part [2]
                                        // must parse as an int here, or int.Parse throws.
                                        this.DescObj.transform.localPosition = new Vector3(-210f, -54f, 0f);
                                        this.NameLabel.text = UnitySingleton<DataManager>.Instance.GetString(int.Parse(strArray[2]));
                                        this.Desclabel.text = UnitySingleton<DataManager>.Instance.GetString(data.Desc);
                                        base.StartCoroutine(this.ShowTexture(strArray[1], 2));
                                    }
                                }
                                else if (data.Pos.StartsWith("*"))
                                {
                                    // A Pos such as "*Name" yields "Name" at part [1], which must
                                    // be a GUIUITYPE member or Enum.Parse throws; every UI is
                                    // hidden, that UI opens and the step ends at once with next.
                                    string[] strArray2 = data.Pos.Split(new char[] { '*' });
                                    this.next = data.Next;
                                    if (!string.IsNullOrEmpty(strArray2[1]))
                                    {
                                        UnitySingleton<UIManager>.Instance.HideAll();
                                        UnitySingleton<UIManager>.Instance.OpenGuiUI((GUIUITYPE) ((int) Enum.Parse(typeof(GUIUITYPE), strArray2[1])));
                                        UnitySingleton<UIManager>.Instance.OnGuideEnd(this.next);
                                    }
                                }
                                else
                                {
                                    // An unrecognised step is only logged; it still reaches
                                    // OverGuide below.
                                    Helper.LogError("没有处理该引导：" + data.Index);
                                }
                            }
                            break;
                    }
                }
            }
            // Every path that was not abandoned marks the current step over, even when nothing was
            // highlighted.
            this.OverGuide();
        }
    }

    /// <summary>
    /// Maps a package position to a visible slot; positions 0 to 15 are on the first page and map
    /// straight to Box_PackageItem0 to 15.
    /// </summary>
    private void CheckPos(int pos, GuideData data)
    {
        if ((pos >= 0) && (pos <= 15))
        {
            Transform target = base.transform.parent.FindChild("UIMainMenu/UI_Package/Package_Box/Box_PackageItem" + pos);
            if (target != null)
            {
                // Re-enters Show with the slot as target, which repeats the setup and then
                // highlights the slot through SetGuideShowTran.
                this.Show(data, target);
            }
            else
            {
                Helper.LogError("not found this UIMainMenu/UI_Package/Package_Box/Box_PackageItem" + pos);
                this.OverGuideGroup();
                this.index = 0;
                this.next = 0;
                this.Hide();
            }
        }
        else if (pos > 15)
        {
            UnitySingleton<UIManager>.Instance.ShowPage((pos / 0x10) + 1);
            pos %= 0x10;
            Transform transform2 = base.transform.parent.FindChild("UIMainMenu/UI_Package/Package_Box/Box_PackageItem" + pos);
            if (transform2 != null)
            {
                this.Show(data, transform2);
            }
            else
            {
                Helper.LogError("not found this UIMainMenu/UI_Package/Package_Box/Box_PackageItem" + pos);
                this.OverGuideGroup();
                this.index = 0;
                this.next = 0;
                this.Hide();
            }
        }
        else
        {
            // A negative position means the goods were not found, so the chain is abandoned.
            this.OverGuideGroup();
            this.index = 0;
            this.next = 0;
            this.Hide();
        }
    }

    /// <summary>
    /// Highlights the given target for the step.
    /// </summary>
    public void Show(GuideData data, Transform tran)
    {
        this.Show(data, tran, 0);
    }

    /// <summary>
    /// Shows the step with no target, using functionIndex to skip highlighting when it is positive.
    /// </summary>
    public void Show(GuideData data, int functionIndex)
    {
        this.Show(data, null, functionIndex);
    }

    private void InitCompent()
    {
        // bInit makes the lookups run once; Hide also calls this so it works before any Show.
        if (!this.bInit)
        {
            this.bInit = true;
            this.TalkObj = base.transform.FindChild("TalkInfo").gameObject;
            this.DescObj = this.TalkObj.transform.FindChild("Desc").gameObject;
            this.NameLabel = this.DescObj.transform.FindChild("NameLabel").GetComponent<UILabel>();
            this.Desclabel = this.DescObj.transform.FindChild("TalkLabel").GetComponent<UILabel>();
            this.NameLabel.color = new Color(0.898f, 0.8f, 0.5f);
        }
    }

    public void Show(GuideData data)
    {
        this.Show(data, null, 0);
    }

    /// <summary>
    /// Coroutine that loads a portrait texture: type 1 fills MyIcon on the player side, any other
    /// type fills NPCIcon.
    /// </summary>
    private IEnumerator ShowTexture(string texturename, int type)
    {
        this.MyIcon.gameObject.SetActive(false);
        this.NPCIcon.gameObject.SetActive(false);
        // "NPC_00" or an empty name means the step has no portrait, so both icons stay hidden.
        if ((texturename == "NPC_00") || string.IsNullOrEmpty(texturename))
        {
            this.MyIcon.gameObject.SetActive(false);
            this.NPCIcon.gameObject.SetActive(false);
            yield break;
        }
        if (type == 1)
        {
            this.MyIcon.transform.parent.gameObject.SetActive(true);
            this.NPCIcon.transform.parent.gameObject.SetActive(false);
            // When the name matches the last one loaded for this side, the icon is shown again
            // without downloading; Hide clears these names.
            if (this.oldteMyxturename.Equals(texturename))
            {
                this.MyIcon.gameObject.SetActive(true);
                this.NPCIcon.gameObject.SetActive(false);
                yield break;
            }
            this.oldteMyxturename = texturename;
        }
        else
        {
            this.MyIcon.transform.parent.gameObject.SetActive(false);
            this.NPCIcon.transform.parent.gameObject.SetActive(true);
            if (this.oldteNpcxturename.Equals(texturename))
            {
                this.MyIcon.gameObject.SetActive(false);
                this.NPCIcon.gameObject.SetActive(true);
                yield break;
            }
            this.oldteNpcxturename = texturename;
        }
        // Waits for the AssetManager download, assigns the texture, then unloads the asset by name
        // straight after the assignment.
        yield return base.StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(texturename, AssetType.Texture));
        Texture icon = (Texture) UnitySingleton<AssetManager>.Instance.GetResource(texturename, AssetType.Texture);
        if (type == 1)
        {
            this.MyIcon.gameObject.SetActive(true);
            this.NPCIcon.gameObject.SetActive(false);
            this.MyIcon.mainTexture = icon;
        }
        else
        {
            this.MyIcon.gameObject.SetActive(false);
            this.NPCIcon.gameObject.SetActive(true);
            this.NPCIcon.mainTexture = icon;
        }
        icon = null;
        UnitySingleton<AssetManager>.Instance.Unload(texturename, AssetType.Texture);
    }

    /// <summary>
    /// Type 1 steps with Clone 0 get a clone of the target inside the guide node; all other steps
    /// tag the original object.
    /// </summary>
    private void SetGuideShowTran(GuideData gdata, Transform tran)
    {
        UIEventSend component = null;
        if ((gdata.Type == 1) && (gdata.Clone == 0))
        {
            this.instan = ((GameObject) Instantiate(tran.gameObject)).transform;
            this.instan.gameObject.SetActive(true);
            this.instan.position = tran.position;
            // The world scale is copied as the local scale while the clone is still unparented;
            // Unity's parent setter then keeps its world position when it moves under guide.
            this.instan.localScale = tran.lossyScale;
            this.instan.parent = this.guide;
            this.instan.name = tran.name;
            // Only z is forced, to 20, so the clone keeps its on-screen x and y.
            this.instan.localPosition = new Vector3(this.instan.localPosition.x, this.instan.localPosition.y, 20f);
            component = this.instan.GetComponent<UIEventSend>();
            this.SetTips(gdata, this.instan);
        }
        // A clone that already has a UIEventSend is told the next step; otherwise a UIGuideClick
        // advances to it when clicked.
        if (component != null)
        {
            component.SetGuide(this.next);
        }
        else
        {
            if ((gdata.Type == 1) && (gdata.Clone == 0))
            {
                this.instan.gameObject.AddComponent<UIGuideClick>().SetGuide(this.index, this.next);
            }
            else
            {
                // The original object is tagged directly and also gets the tip marker;
                // UIGuideClick destroys itself when clicked.
                tran.gameObject.AddComponent<UIGuideClick>().SetGuide(this.index, this.next);
                this.SetTips(gdata, tran);
            }
        }
        if (this.instan != null)
        {
            // Disabling drag and button offset on the clone keeps it fixed over its source.
            if (this.instan.GetComponent<UIDragObject>() != null)
            {
                this.instan.GetComponent<UIDragObject>().enabled = false;
            }
            if (this.instan.GetComponent<UIButtonOffset>() != null)
            {
                this.instan.GetComponent<UIButtonOffset>().enabled = false;
            }
            // A cloned Item_Skill1 copies its display info from the source's Item_Skill.
            if (this.instan.name == "Item_Skill1")
            {
                this.instan.GetComponent<Item_Skill>().CloneBasicInfo(tran.GetComponent<Item_Skill>());
            }
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.CLICK:
                this._OnClick(name);
                break;
        }
    }

    /// <summary>
    /// GuideClose and Btn_Skeep hide first and then abandon the chain; Hide leaves index unchanged,
    /// so the walk still starts at the current step.
    /// </summary>
    private void _OnClick(string name)
    {
        switch (name)
        {
            case "GuideClose":
                this.Hide();
                this.OverGuideGroup();
                break;

            case "BtnIndex1":
                this.transform.FindChild("GuideStart").gameObject.SetActive(false);
                UnitySingleton<UIManager>.Instance.OnGuideEnd(this.next);
                break;

            case "bg":
                // The bg click shows tip string 100283 only when nextAlpha is 1; other values
                // ignore the click.
                if (this.nextAlpha == 1)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100283));
                }
                break;

            case "Btn_Next":
                UnitySingleton<UIManager>.Instance.OnGuideEnd(this.next);
                break;

            case "Btn_Skeep":
                this.Hide();
                this.OverGuideGroup();
                break;
        }
    }

    /// <summary>
    /// Marks the current step over, destroys the tips and clones, clears the UIManager guide, then
    /// resets the portraits and their cached names so the next ShowTexture call reloads.
    /// </summary>
    public override void Hide()
    {
        this.OverGuide();
        this.HideBtn();
        UnitySingleton<UIManager>.Instance.ClearGuide();
        this.InitCompent();
        this.TalkObj.SetActive(false);
        this.MyIcon.transform.parent.gameObject.SetActive(false);
        this.NPCIcon.transform.parent.gameObject.SetActive(false);
        this.NPCIcon.mainTexture = null;
        this.MyIcon.mainTexture = null;
        this.oldteNpcxturename = string.Empty;
        this.oldteMyxturename = string.Empty;
        base.Hide();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays stable while the loop
    /// walks the guide children.
    /// </summary>
    public void HideBtn()
    {
        this.DestroyTips(this.index);
        this.tran = null;
        this.instan = null;
        for (int i = 0; i < this.guide.childCount; i++)
        {
            GameObject gameObject = this.guide.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// nextAlpha 1 makes the background fully transparent; any other value restores the tint used
    /// in Show.
    /// </summary>
    public void SetAlpha()
    {
        this.bgObj = base.transform.FindChild("bg").gameObject;
        this.bgObj.GetComponent<UISprite>().color = (this.nextAlpha != 1) ? new Color(0.3f, 0.5f, 0.5f, 0.46f) : new Color(0f, 0f, 0f, 0f);
    }

    private void Update()
    {
        this.ResetTran();
        this.AutoNext();
    }

    /// <summary>
    /// A clone is realigned only when its source moves more than 0.01 on x or y or changes world
    /// scale.
    /// </summary>
    private void ResetTran()
    {
        if ((this.tran != null) && (this.instan != null))
        {
            float num = this.tran.position.x - this.instan.position.x;
            float num2 = this.tran.position.y - this.instan.position.y;
            if (((Mathf.Abs(num) > 0.01f) || (Mathf.Abs(num2) > 0.01f)) || (this.tran.lossyScale != this.instan.lossyScale))
            {
                // Detaching first makes localScale equal the world scale, matching the setup in
                // SetGuideShowTran.
                this.instan.parent = null;
                this.instan.position = this.tran.position;
                this.instan.localScale = this.tran.lossyScale;
                this.instan.parent = this.guide;
                this.instan.localPosition = new Vector3(this.instan.localPosition.x, this.instan.localPosition.y, 20f);
            }
        }
    }

    /// <summary>
    /// Runs only while GameApp.NeedPlayMovie is set; after more than 3 seconds it advances to next
    /// and restarts the timer.
    /// </summary>
    private void AutoNext()
    {
        if (UnitySingleton<GameApp>.Instance.NeedPlayMovie)
        {
            this.autoTime += Time.deltaTime;
            if (this.autoTime > 3f)
            {
                this.autoTime = 0f;
                UnitySingleton<UIManager>.Instance.OnGuideEnd(this.next);
            }
        }
    }

    private void OverGuide()
    {
        UnitySingleton<DataManager>.Instance.SetGuideOver(this.index);
    }

    /// <summary>
    /// Follows Next links from the current index, marking each step over, until GetGuideData
    /// returns null.
    /// </summary>
    private void OverGuideGroup()
    {
        for (int i = this.index; UnitySingleton<DataManager>.Instance.GetGuideData(i) != null; i = UnitySingleton<DataManager>.Instance.GetGuideData(i).Next)
        {
            UnitySingleton<DataManager>.Instance.SetGuideOver(i);
        }
    }

    /// <summary>
    /// Creates a GuideTips marker from Resources under the target at scale 120 and at the step's
    /// OffsetX and OffsetY, with z -30.
    /// </summary>
    private void SetTips(GuideData data, Transform parent)
    {
        GameObject obj2 = (GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) Resources.Load("GuideTips"));
        // Removing any marker already kept for this index stops the Add below from throwing on a
        // duplicate key.
        this.DestroyTips(data.Index);
        obj2.transform.parent = parent;
        obj2.transform.localScale = new Vector3(120f, 120f, 120f);
        obj2.transform.localPosition = new Vector3((float) data.OffsetX, (float) data.OffsetY, -30f);
        this.guideTips.Add(data.Index, obj2);
    }

    /// <summary>
    /// Does nothing when no marker is kept for the index.
    /// </summary>
    public void DestroyTips(int index)
    {
        if (this.guideTips.ContainsKey(index))
        {
            UnityEngine.Object.Destroy(this.guideTips[index]);
            this.guideTips.Remove(index);
        }
    }

    public void CloseGuide()
    {
        // The keys are copied first because DestroyTips removes entries, and changing the
        // dictionary during the foreach would break its enumerator.
        List<int> list = new List<int>();
        foreach (int item in this.guideTips.Keys)
        {
            list.Add(item);
        }
        for (int i = 0; i < list.Count; i++)
        {
            this.DestroyTips(list[i]);
        }
        this.Hide();
    }

    /// <summary>
    /// Acts only when the window was initialised and is showing: the chain is marked over at once
    /// and the window closes 0.2 seconds later.
    /// </summary>
    public void CloseGuideAfter()
    {
        if (this.bInit && this.showWindow)
        {
            base.StartCoroutine(this._CloseGuide());
        }
    }

    private IEnumerator _CloseGuide()
    {
        this.OverGuideGroup();
        yield return new WaitForSeconds(0.2f);
        this.CloseGuide();
    }

    /// <summary>
    /// Later Hide and OverGuideGroup calls then work from index 0.
    /// </summary>
    public void ClearGuideIndex()
    {
        this.next = 0;
        this.index = 0;
    }

    private const float _autoTime = 3f;
    private float autoTime;
    private Dictionary<int, GameObject> guideTips;
    private int next;
    private int index;
    private int nextAlpha;
    public Transform guide;
    /// <summary>
    /// The source transform being highlighted; instan is its clone under guide, and ResetTran
    /// tracks the pair.
    /// </summary>
    private Transform tran;
    private Transform instan;
    public UITexture MyIcon;
    public UITexture NPCIcon;
    private GameObject TalkObj;
    private GameObject DescObj;
    private UILabel NameLabel;
    private UILabel Desclabel;
    private GameObject bgObj;
    private Dictionary<int, int> specilizePets;
    private bool bInit;
    private string oldteNpcxturename;
    private string oldteMyxturename;
}
