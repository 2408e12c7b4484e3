/*
 * Character-creation window. It keeps the choices in progress in one PlayerDisplay (pd) and keeps
 * the checkboxes, head and constellation sprites, labels and preview model in step with it. Show
 * replaces pd and randomises sex, head, profession and constellation. Clicks, drags and the slider
 * then edit pd, and most edits ask UIManager to rebuild or rescale the model. A profession click
 * only asks UICheckPro to move; the public SetOcc and ChangeModel store the occupation and
 * re-enable clicks. SendNameForCheck sends the typed name for a check, and the public CreateRole
 * sends pd and the name with the role id it is given.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UICreatRole : UIWindow
{
    /// <summary>
    /// Replaced by a fresh PlayerDisplay on every Show, so nothing chosen in an earlier visit
    /// survives.
    /// </summary>
    private PlayerDisplay pd = new PlayerDisplay();
    private UICheckbox checkMan;    //性别
    private UICheckbox checkWoman;
    private UICheckbox checkProfess1;   //职业
    private UICheckbox checkProfess2;
    private UICheckbox checkProfess3;
    private UILabel labProfessorDesc;    //职业说明
    private UILabel labServer;          //服务器
    private UIInput inputName;          //姓名
    private UILabel titlelabel;         //说明文字
    private UILabel ConstellationLable; //星座名
    private UITexture texture;
    private UICheckPro uiCheckPro;
    private UISlicedSprite uiHead;          // 头像显示      
    private UISlicedSprite uiConstellation;// 星座显示
    private UISlider uiStature;               //身高条
    /// <summary>
    /// Cleared when a profession switch is requested and set again only in ChangeModel. While it is
    /// false, clicking the current profession does not re-check its box.
    /// </summary>
    private bool canClick = true;

    /// <summary>
    /// Must run before Show or any handler, because these fields are filled only here from fixed
    /// child paths and most later methods use them without null checks.
    /// </summary>
    public void InitCompnent()
    {
        checkMan = transform.Find("Left/Check_Sex/Btn_Man").GetComponent<UICheckbox>();
        checkWoman = transform.Find("Left/Check_Sex/Btn_Woman").GetComponent<UICheckbox>();
        checkProfess1 = transform.Find("Right/Check_Profession/Btn_Warrior").GetComponent<UICheckbox>();
        checkProfess2 = transform.Find("Right/Check_Profession/Btn_Hunter").GetComponent<UICheckbox>();
        checkProfess3 = transform.Find("Right/Check_Profession/Btn_Wizard").GetComponent<UICheckbox>();
        inputName = transform.FindChild("Bottom/Input_Name").GetComponent<UIInput>();
        labProfessorDesc = transform.FindChild("Right/Tips/Label_Desc").GetComponent<UILabel>();
        labServer = transform.FindChild("TopRight/Server_Info/Label_Server").GetComponent<UILabel>();
        texture = transform.Find("Right/Tips/Texture").GetComponent<UITexture>();
        uiCheckPro = transform.Find("Right/Check_Profession").GetComponent<UICheckPro>();
        titlelabel = transform.Find("Right/Tips/Label_tip").GetComponent<UILabel>();
        uiHead = transform.Find("Left/HeadInfo/sp").GetComponent<UISlicedSprite>();
        uiConstellation = transform.Find("Left/ConstellationInfo/sp").GetComponent<UISlicedSprite>();
        uiStature = transform.Find("Left/Slider").GetComponent<UISlider>();
        ConstellationLable = transform.FindChild("Left/ConstellationInfo/Lable").GetComponent<UILabel>();
        // Dragging on the constellation sprite steps through constellations the same way the CL/CR
        // buttons do.
        UIEventListener.Get(uiConstellation.gameObject).onDrag = _OnDrag;
        titlelabel.text = UnitySingleton<DataManager>.Instance.GetString(90004);
        // The boxes start unchecked; SelectSex checks the sex box later.
        checkMan.isChecked = false;
        checkProfess1.isChecked = false;
    }

    /// <summary>
    /// Each drag event moves at most one step, and only when its horizontal delta exceeds 5 in
    /// either direction. For example, delta.x of -8 steps back and 3 does nothing; a long fast drag
    /// that sends many large events steps many times.
    /// </summary>
    public void _OnDrag(GameObject obj, Vector2 delta)
    {
        if (delta.x < -5.0f)
        {
            SetConstellationOffset(-1);
        }
        else if (delta.x > 5.0f)
        {
            SetConstellationOffset(1);
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                Onclick(name);
                break;
        }
    }

    /// <summary>
    /// Stores the occupation and shows its texture and title. Values other than 1–3 still land in
    /// pd.Occupation but change nothing on screen. The texture loads in a coroutine, so it appears
    /// after this returns.
    /// </summary>
    public void SetOcc(byte occ)
    {
        pd.Occupation = occ;
        switch (occ)
        {
            case 1:
                StartCoroutine(ShowTexture("warrior_value"));
                titlelabel.text = UnitySingleton<DataManager>.Instance.GetString(90004);
                break;
            case 2:
                StartCoroutine(ShowTexture("hunter_value"));
                titlelabel.text = UnitySingleton<DataManager>.Instance.GetString(90005);
                break;
            case 3:
                StartCoroutine(ShowTexture("wizard_value"));
                titlelabel.text = UnitySingleton<DataManager>.Instance.GetString(90006);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the model from pd with the true flag and re-enables profession clicks, ending the
    /// lock set in Onclick.
    /// </summary>
    public void ChangeModel()
    {
        UnitySingleton<UIManager>.Instance.ChangeModel(pd, true);
        canClick = true;
    }

    void Onclick(string name)
    {
        switch (name)
        {
            case "Btn_CreatRole":   //创建角色确认
                SendNameForCheck();
                break;
            case "Btn_RandomName"://随机取名
                GetRandomName();
                break;
            // The box is unchecked first and re-checked only below. Because pd.Occupation changes
            // only through SetOcc, the second test still sees the old value right after a switch
            // request, so the box stays unchecked. Clicking the current profession with no switch
            // pending keeps it checked.
            case "Btn_Hunter"://猎人
                checkProfess2.isChecked = false;
                if (pd.Occupation != (int)PROFESSION.HUNTER)
                {
                    canClick = false;
                    SelectProfession((int)PROFESSION.HUNTER);
                }
                if (pd.Occupation == (int)PROFESSION.HUNTER && canClick)
                {
                    checkProfess2.isChecked = true;
                }
                break;
            // Same two-step pattern as Btn_Hunter, for ARMOR.
            case "Btn_Warrior":     //武士
                checkProfess1.isChecked = false;
                if (pd.Occupation != (int)PROFESSION.ARMOR)
                {
                    canClick = false;
                    SelectProfession((int)PROFESSION.ARMOR);
                }
                if (pd.Occupation == (int)PROFESSION.ARMOR && canClick)
                {
                    checkProfess1.isChecked = true;
                }
                break;
            // Same two-step pattern as Btn_Hunter, for MAGIC.
            case "Btn_Wizard":     //法师
                checkProfess3.isChecked = false;
                if (pd.Occupation != (int)PROFESSION.MAGIC)
                {
                    canClick = false;
                    SelectProfession((int)PROFESSION.MAGIC);
                }
                if (pd.Occupation == (int)PROFESSION.MAGIC && canClick)
                {
                    checkProfess3.isChecked = true;
                }
                break;
            // A sex change resets the head to that sex's first icon through SelectSex before the
            // model is rebuilt.
            case "Btn_Man":         //选择性别（男）
                if (pd.Sex != (int)SEX.MAN)
                {
                    SelectSex((int)SEX.MAN);
                    UnitySingleton<UIManager>.Instance.ChangeModel(pd, true);

                }
                break;
            case "Btn_Woman":       //选择性别（女）
                if (pd.Sex != (int)SEX.WOMAN)
                {
                    SelectSex((int)SEX.WOMAN);
                    UnitySingleton<UIManager>.Instance.ChangeModel(pd, true);
                }
                break;
            // The head arrows cycle within the current sex's three icons and rebuild the model
            // without the true flag that the sex buttons pass.
            case "HL":
                SetHeadOffset(-1);
                UnitySingleton<UIManager>.Instance.ChangeModel(pd);
                break;
            case "HR":
                SetHeadOffset(1);
                UnitySingleton<UIManager>.Instance.ChangeModel(pd);
                break;
            case "CL":
                SetConstellationOffset(-1);
                break;
            case "CR":
                SetConstellationOffset(1);
                break;
        }
    }

    /// <summary>
    /// Maps a slider value of 0–1 onto stature 0–200: 0.5 gives 100 and 1.0 gives 200. The byte
    /// cast truncates, so 0.333 gives 66.
    /// </summary>
    void OnSliderChange(float value)
    {
        pd.Stature = (byte)(value * 200);
        UnitySingleton<UIManager>.Instance.ChangeModelScale(pd.Stature);
    }

    /// <summary>
    /// Wraps around twelve constellations, 0–11. From 11, a step of +1 gives 12, which resets to 0;
    /// from 0, a step of -1 gives -1, which becomes 11.
    /// </summary>
    private void SetConstellationOffset(int offset)
    {
        int i = pd.Constellation;
        i += offset;
        i = (i >= 12) ? 0 : i;
        i = (i < 0) ? 11 : i;
        SetConstellationPic((byte)i);
    }

    /// <summary>
    /// Stores the index and sets the sprite and name label. Indexes 0–11 map to string ids
    /// 160061–160072 in order, and any other value blanks the label.
    /// </summary>
    private void SetConstellationPic(byte temp)
    {
        pd.Constellation = temp;
        uiConstellation.spriteName = MySingleton<Helper>.Instance.GetConstellationPic(temp);
        switch (temp)
        {
            case 0:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160061);
                break;
            case 1:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160062);
                break;
            case 2:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160063);
                break;
            case 3:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160064);
                break;
            case 4:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160065);
                break;
            case 5:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160066);
                break;
            case 6:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160067);
                break;
            case 7:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160068);
                break;
            case 8:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160069);
                break;
            case 9:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160070);
                break;
            case 10:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160071);
                break;
            case 11:
                ConstellationLable.text = UnitySingleton<DataManager>.Instance.GetString(160072);
                break;
            default:
                ConstellationLable.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// MAN starts at head 0 and WOMAN at 100; any other sex leaves the head unchanged.
    /// </summary>
    private void SetHeadDefault()
    {
        switch (pd.Sex)
        {
            case (int)SEX.WOMAN:
                SetHeadPic(100);
                break;
            case (int)SEX.MAN:
                SetHeadPic(0);
                break;
        }
    }

    /// <summary>
    /// Heads come in blocks of three per sex, starting at 0 for MAN and 100 for WOMAN, and the
    /// index wraps inside the block. For WOMAN, head 102 + 1 = 103 reaches 103 and resets to 100,
    /// while 100 - 1 = 99 falls below 100 and becomes 102. Any other sex uses the block from 0.
    /// </summary>
    private void SetHeadOffset(int offset)
    {
        int column = 0;
        switch (pd.Sex)
        {
            case (int)SEX.WOMAN:
                column = 100;
                break;
            case (int)SEX.MAN:
                column = 0;
                break;
        }
        int i = pd.Head;
        i += offset;
        i = (i >= column + 3) ? column : i;
        i = (i < column) ? column + 3 - 1 : i;
        SetHeadPic((byte)i);
    }

    private void SetHeadPic(byte head)
    {
        pd.Head = head;
        uiHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(head);
    }
    /// <summary>
    /// 验证名字
    /// </summary>
    private void SendNameForCheck()
    {
        string otherName;
        // Length counts UTF-16 characters, so up to 12 characters pass whatever their encoded
        // size. An empty name passes this test and is caught by the next one.
        if (inputName.text.Length > 12)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 90024);
            return;
        }
        if (string.IsNullOrEmpty(inputName.text))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 90025);
            return;
        }
        // Rejects names with special characters or words flagged by CheckWords; the word returned
        // in otherName is not used.
        if (MySingleton<Helper>.Instance.CheckStrSpecial(inputName.text) || MySingleton<Helper>.Instance.CheckWords(inputName.text, out otherName))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 90026);
            return;
        }
        // Only a check request goes out here, with the wait indicator turned on first; the role
        // itself is sent by CreateRole.
        CheckNameSelectUserCmd send = new CheckNameSelectUserCmd();
        send.type = 1;
        send.name = inputName.text;
        UnitySingleton<UIManager>.Instance.ShowServerWait(true, 4);
        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(send));
    }



    /// <summary>
    /// Sends everything in pd plus whatever inputName holds at call time. Country is always 0, and
    /// sex and occupation are narrowed to sbyte.
    /// </summary>
    public void CreateRole(uint roleID)
    {
        CreateSelectUserCmd send = new CreateSelectUserCmd();
        send.nHead = pd.Head;
        send.nStature = pd.Stature;
        send.nConstellation = pd.Constellation;
        send.nSex = (sbyte)pd.Sex;
        send.btCountry = 0;
        send.nOccupation = (sbyte)pd.Occupation;
        send.szRoleName = inputName.text;
        send.roleid = roleID;
        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(send));
    }

    /// <summary>
    /// Only asks UICheckPro to move to the profession and leaves pd.Occupation unchanged. Unknown
    /// types or a missing UICheckPro do nothing.
    /// </summary>
    private void SelectProfession(int type)
    {
        switch (type)
        {
            case (int)PROFESSION.ARMOR:
                if (uiCheckPro != null)
                {
                    uiCheckPro.SetPro((int)PROFESSION.ARMOR);
                }
                break;
            case (int)PROFESSION.HUNTER:
                if (uiCheckPro != null)
                {
                    uiCheckPro.SetPro((int)PROFESSION.HUNTER);
                }
                break;
            case (int)PROFESSION.MAGIC:
                if (uiCheckPro != null)
                {
                    uiCheckPro.SetPro((int)PROFESSION.MAGIC);
                }
                break;
        }
    }

    /// <summary>
    /// The yield on the inner coroutine makes the download finish before GetResource runs. Once the
    /// texture is assigned, the asset is unloaded by name.
    /// </summary>
    private IEnumerator ShowTexture(string str)
    {
        yield return StartCoroutine(UnitySingleton<AssetManager>.Instance.Down(str, AssetType.Texture));
        Texture map = (Texture)UnitySingleton<AssetManager>.Instance.GetResource(str, AssetType.Texture);
        texture.mainTexture = map;
        map = null;
        UnitySingleton<AssetManager>.Instance.Unload(str, AssetType.Texture);
    }

    // 1 是男 2 是女
    private void SelectSex(int type)
    {
        // Checks the matching box, stores the sex and resets the head; other values do nothing.
        switch (type)
        {
            case (int)SEX.MAN:
                checkMan.isChecked = true;
                pd.Sex = (int)SEX.MAN;
                SetHeadDefault();
                break;
            case (int)SEX.WOMAN:
                checkWoman.isChecked = true;
                pd.Sex = (int)SEX.WOMAN;
                SetHeadDefault();
                break;
        }
    }

    // 清空名字输入
    private void GetRandomName()
    {
        inputName.text = string.Empty;
    }

    /// <summary>
    /// Order matters: pd is replaced before RandomInfo fills it. SetConstellationPic runs
    /// afterwards because RandomInfo stores only the constellation number, without updating the
    /// sprite or label.
    /// </summary>
    public override void Show()
    {
        base.Show();
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        labServer.text = UnitySingleton<GameApp>.Instance.CurChoseServerName;
        pd = new PlayerDisplay();
        RandomInfo();
        SetConstellationPic(pd.Constellation);
        // Stature starts at the middle of the slider.
        uiStature.sliderValue = 0.5f;
        UnitySingleton<UIManager>.Instance.AddLoginKey(false);
    }

    /// <summary>
    /// The upper bound of int Random.Range is exclusive, so MAN gets 0–2 and any other sex 100–102.
    /// These are the same blocks SetHeadOffset cycles through.
    /// </summary>
    private void RandomHead(int sex)
    {
        byte head;
        if (sex == (int)SEX.MAN)
        {
            head = (byte)(UnityEngine.Random.Range(0, 3));
        }
        else
        {
            head = (byte)(UnityEngine.Random.Range(100, 103));
        }
        uiHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(head);
        pd.Head = head;
    }

    /// <summary>
    /// Random.Range(0, 10) yields 0–9, so 0–2 choose MAN (3 in 10) and 3–9 choose WOMAN. SelectSex
    /// sets the default head, which RandomHead then replaces.
    /// </summary>
    private void RandomInfo()
    {
        int i = UnityEngine.Random.Range(0, 10);
        if (i < 3)
        {
            SelectSex((int)SEX.MAN);
            RandomHead((int)SEX.MAN);
        }
        else
        {
            SelectSex((int)SEX.WOMAN);
            RandomHead((int)SEX.WOMAN);
        }
        // curPos is reset before profession 1–3 is requested from UICheckPro; pd.Occupation is
        // filled only when SetOcc runs. The constellation is drawn from 0–11.
        uiCheckPro.curPos = 0;
        SelectProfession(UnityEngine.Random.Range(1, 4));
        pd.Constellation = (byte)UnityEngine.Random.Range(0, 12);
        GetRandomName();
    }

    /// <summary>
    /// Removes the preview model before the base hide.
    /// </summary>
    public override void Hide()
    {
        UnitySingleton<UIManager>.Instance.DestroyCharacter();
        base.Hide();
    }
}
