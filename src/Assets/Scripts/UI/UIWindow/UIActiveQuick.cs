/*
 * Pops up a short notice about one activity, with its name, description and time text taken from
 * DataManager strings. Join sends the main player to find the activity's target by name, then
 * closes the notice.
 */
using UnityEngine;

public class UIActiveQuick : UIWindow 
{
    bool bInit = false;
    UILabel labName;
    UILabel labDesc;
    UILabel labTime;
    string targetName = string.Empty;

    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labDesc = transform.FindChild("Label_Desc").GetComponent<UILabel>();
        labTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// The entry point that fills the notice. It binds the labels on first use and shows the
    /// window. Plain Show does neither, so the labels are only set once SetData has run.
    /// </summary>
    public void SetData(ActiveInfo act)
    {
        InitCompent();
        base.Show();
        labName.text = UnitySingleton<DataManager>.Instance.GetString(act.NameIndex);
        labDesc.text = UnitySingleton<DataManager>.Instance.GetString(act.DescIndex);
        labTime.text = UnitySingleton<DataManager>.Instance.GetString(act.TimeDesc);
        targetName = act.TragetName;
    }

    /// <summary>
    /// Switches on the control name alone, so any event type from Btn_Join or btn_Close acts on it.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_Join":
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(targetName);
                Hide();
                break;
            case "btn_Close":
                Hide();
                break;
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIActiveQuick;
    }

    public override void Hide()
    {
        base.Hide();
    }
}
