/*
 * Shows a new-function announcement: Init fills the action button's icon and description from a
 * GuideData step and attaches a UIGuideClick that advances to the step's Next. Clicking BtnAction
 * spawns a copy of the fly icon and moves it under a screen-corner root chosen by the function
 * index. It then hands the copy to HelperCurve to travel to that corner's button position and
 * hides the window. OnEnd releases the helper and destroys the flown copy.
 */
using System;
using UnityEngine;

public class UINewFunction : UIWindow
{
    public UINewFunction()
    {
    }

    private void _OnClick(string name)
    {
        switch (name)
        {
            case "BtnAction":
                this.DoFly();
                this.Hide();
                break;
        }
    }

    private void DoFly()
    {
        // The copy is first placed under this window so it can take FlyObj's local position and
        // scale before it moves to the chosen root.
        this.FlyTran = ((GameObject) Instantiate(this.FlyObj)).transform;
        this.FlyTran.parent = base.transform;
        this.FlyTran.localPosition = this.FlyObj.transform.localPosition;
        this.FlyTran.localScale = this.FlyObj.transform.localScale;
        this.FlyHelper = this.FlyTran.GetComponent<HelperCurve>();
        // This end point and the TOP_LEFT root remain only for index 0, which swaps in the LEFT
        // root; unlisted indices use (8, -10, 200).
        Vector3 zero = new Vector3(50f, -50f, 50f);
        Transform rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_LEFT);
        switch (this.functionIndex)
        {
            case 15:
            {
                zero = UnitySingleton<UIManager>.Instance.GetFountBtnPostion(15);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_RIGHT);
                UnitySingleton<UIManager>.Instance.ShowSpecialBtn(2);
                break;
            }
            case 0x10:
            {
                zero = UnitySingleton<UIManager>.Instance.GetFountBtnPostion(0x10);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_RIGHT);
                UnitySingleton<UIManager>.Instance.ShowSpecialBtn(1);
                break;
            }
            case 0x20:
            {
                zero = UnitySingleton<UIManager>.Instance.GetFountBtnPostion(0x20);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_RIGHT);
                UnitySingleton<UIManager>.Instance.ShowSpecialBtn(3);
                break;
            }
            // Index 0x21 reuses the button position of 0x10 and special button 1.
            case 0x21:
            {
                zero = UnitySingleton<UIManager>.Instance.GetFountBtnPostion(0x10);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_RIGHT);
                UnitySingleton<UIManager>.Instance.ShowSpecialBtn(1);
                break;
            }
            case 0x22:
            {
                zero = UnitySingleton<UIManager>.Instance.GetFountBtnPostion(0x22);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_LEFT);
                UnitySingleton<UIManager>.Instance.ShowSpecialBtn(5);
                break;
            }
            case 0x2e:
            {
                UnitySingleton<UIManager>.Instance.ShowSpecialBtn(6);
                zero = UnitySingleton<UIManager>.Instance.GetFountBtnPostion(0x2e);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_RIGHT);
                break;
            }
            case 0:
            {
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.LEFT);
                break;
            }
            default:
            {
                zero = new Vector3(8f, -10f, 200f);
                rootTran = UnitySingleton<UIManager>.Instance.GetRootTran(EPOS.TOP_LEFT);
                break;
            }
        }
        // Unity keeps the world position on reparenting, so the StartPoint read next is the icon's
        // position in the root's local space.
        this.FlyTran.parent = rootTran;
        this.FlyHelper.uiController = this;
        this.FlyHelper.StartPoint = this.FlyTran.localPosition;
        this.FlyHelper.EndPoint = zero;
        this.FlyHelper.Speed = 2.5f;
        this.FlyHelper.axis = HelperCurve.AXIS.Z;
        this.FlyTran.gameObject.SetActive(true);
    }

    public override EUIType GetUIType()
    {
        return EUIType.UINEWFUNCTION;
    }

    public override void Hide()
    {
        base.Hide();
        this.BtnAction.gameObject.SetActive(false);
        base.transform.FindChild("GuideTips").gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the tween so the button slides in again, shows the window, then attaches a
    /// UIGuideClick that advances to gData.Next.
    /// </summary>
    public void Init(int index, string icon, GuideData gData)
    {
        this.InitComponent();
        this.functionIndex = index;
        this.icon.spriteName = icon;
        this.FlyIcon.spriteName = icon;
        this.desc.text = UnitySingleton<DataManager>.Instance.GetString(gData.Desc);
        this.tp.enabled = true;
        this.tp.Reset();
        this.Show();
        this.BtnAction.gameObject.AddComponent<UIGuideClick>().SetGuide(index, gData.Next);
    }

    /// <summary>
    /// Pos must split on '@' into three parts; for example, "x@IconName@15" gives icon IconName and
    /// index 15. Any other count logs an error and falls back to index 0 with an empty icon, and a
    /// non-numeric third part also leaves the index at 0.
    /// </summary>
    public void Init(string pos, GuideData gData)
    {
        int num = 0;
        string icon = string.Empty;
        string[] strArray = pos.Split(new char[] { '@' });
        if (strArray.Length == 3)
        {
            int.TryParse(strArray[2], out num);
            icon = strArray[1];
        }
        else
        {
            Helper.LogError("引导 配置错误：" + pos);
        }
        this.Init(num, icon, gData);
    }

    private void InitComponent()
    {
        // The lookups run only once; both Init overloads reach this before touching the button.
        if (!this.bInit)
        {
            this.bInit = true;
            this.BtnAction = base.transform.FindChild("BtnAction");
            this.FlyObj = base.transform.FindChild("FlyIcon").gameObject;
            this.FlyIcon = this.FlyObj.GetComponent<UISlicedSprite>();
            this.icon = this.BtnAction.FindChild("Icon").GetComponent<UISlicedSprite>();
            this.desc = this.BtnAction.FindChild("Label").GetComponent<UILabel>();
            this.tp = this.BtnAction.GetComponent<TweenPosition>();
        }
    }

    /// <summary>
    /// Releases the curve helper and destroys the copy created in DoFly.
    /// </summary>
    public override void OnEnd(string name)
    {
        this.FlyHelper = null;
        UnityEngine.Object.Destroy(this.FlyTran.gameObject);
    }

    public override void OnUIEvent(string name, EUIEvent _event)
    {
        switch (_event)
        {
            case EUIEvent.CLICK:
                this._OnClick(name);
                break;
        }
    }

    public override void Show()
    {
        base.Show();
        this.BtnAction.gameObject.SetActive(true);
    }

    private void ShowTips()
    {
        base.transform.FindChild("GuideTips").gameObject.SetActive(true);
    }

    private GameObject FlyObj;
    private UISlicedSprite FlyIcon;
    private Transform BtnAction;
    private int functionIndex;
    private UISlicedSprite icon;
    private UILabel desc;
    private TweenPosition tp;
    private bool bInit;
    private HelperCurve FlyHelper;
    private Transform FlyTran;
}
