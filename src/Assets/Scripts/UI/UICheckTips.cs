/*
 * A confirmation dialog with a checkbox. A caller passes a type id, optional text and a controller
 * to InitData, which shows the window, fills the label and unchecks the box. Clicking OK or Cancel
 * reports the stored type, the checkbox state and the button back to that controller through
 * OnCheckMessageTips, then hides the window. Hide clears the stored controller and type and tells
 * UIManager that the tips are no longer shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICheckTips : UIWindow
{
    private SpritLabel DescLabel;
    private UIController uiRoot;
    private UICheckbox Check;
    private bool bInit;
    private int Curtype;
    /// <summary>
    /// Guards Show so that a second Show while the dialog is open does nothing, including skipping
    /// the reset in InitCompent; Hide clears it.
    /// </summary>
    bool bShow;
    static Dictionary<string, int> kx;

    public override void Show()
    {
        if (bShow) return;
        bShow = true;
        InitCompent();
        base.Show();
    }

    public override void Hide()
    {
        uiRoot = null;
        Curtype = 0;
        bShow = false;
        if (UnitySingleton<UIManager>.Instance.objRideCollider != null)
        {
            UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
        }

        base.Hide();
        UnitySingleton<UIManager>.Instance.bShowCheckTips = false;
    }

    private void InitCompent()
    {
        uiRoot = null;
        Curtype = 0;
        if (bInit)
        {
            return;
        }
        bInit = true;
        DescLabel = this.transform.FindChild("SpritLabel").GetComponent<SpritLabel>();
        Check = this.transform.FindChild("Checkbox").GetComponent<UICheckbox>();
    }

    public void InitData(int type,string str, UIController root)
    {
        // Show must run before the fields are assigned: on a first show InitCompent resets uiRoot
        // and Curtype, which would wipe values set earlier.
        Show();
        Curtype = type;
        uiRoot = root;
        // An empty str falls back to the DataManager string looked up by type, so the type id also
        // serves as the default text id.
        if (str.Equals(string.Empty))
        {
            DescLabel.SetText(UnitySingleton<DataManager>.Instance.GetString(type));
        }
        else
        {
            DescLabel.SetText(str);
        }
        // The box is reset on every call so that an earlier choice never carries into a new
        // question.
        Check.isChecked = false;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {   
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                }
                break;
        }

    }
    private void _OnClick(string name) 
    {
        switch (name)
        {
            case "Btn_OK":
                {
                    // Without a controller the buttons only close the dialog.
                    if (uiRoot != null)
                    {
                        uiRoot.OnCheckMessageTips(Curtype, Check.isChecked, EBtnType.OK);
                    }
                    Hide();
                }
                break;
            case "Btn_Cacel":
                {
                    if (uiRoot != null)
                    {
                        uiRoot.OnCheckMessageTips(Curtype, Check.isChecked, EBtnType.Cancel);
                    } 
                    Hide();
                }
                break;
            default:
                break;
        }
    }
    
    public override EUIType GetUIType()
    {
        return EUIType.UICHECKTIPS;
    }
}
