/*
 * Shows a script message whose single button stays locked for a given time and, once pressed,
 * answers the script with nReturn 1. showMessage sets the text and either unlocks the button at
 * once or greys it out and disables its collider. FixedUpdate then counts the lock down, showing
 * whole seconds, until the button unlocks.
 */
using System.Text;
using UnityEngine;

public class UIMessageTimeTip : UIWindow
{
    private int scriptID;
    private float ClickTime = 0;
    private UILabel labBtn;
    private UISlicedSprite sprBtn;
    private UILabel labTip;
    private bool bInit = false;
    private bool bCanClick = false;
    private BoxCollider collider;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labBtn = transform.FindChild("btn_Close/Label").GetComponent<UILabel>();
        labTip = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        sprBtn = transform.FindChild("btn_Close/Background").GetComponent<UISlicedSprite>();
        collider = transform.FindChild("btn_Close").GetComponent<BoxCollider>();
    }

    public void showMessage(int sID,float time,string str)
    {
        Show();
        InitCompent();
        scriptID = sID;
        // A time of 0.1 or less unlocks immediately. For example, 3 seconds keeps the button
        // greyed and labelled with the countdown for about 3 seconds.
        bCanClick = time <= 0.1f ? true : false;
        ClickTime = time;        
        labTip.text = str;
        if (bCanClick)
        {
            Helper.SetBtnSprite(sprBtn, EBTN_TYPE.BTN_GREEN);
            collider.enabled = true;
            // Unlocking also turns touch movement back on through DataManager and UIManager, on
            // both the immediate path and the countdown path.
            UnitySingleton<DataManager>.Instance.CanTouchMove = true;
            UnitySingleton<UIManager>.Instance.TouchLimit(true);
        }
        else
        {
            Helper.SetBtnSprite(sprBtn, EBTN_TYPE.BTN_GREEN, true);
            collider.enabled = false;
        }
    }
    void FixedUpdate()
    {
        if(!bCanClick)
        {
            // The lock ends once the remaining time reaches 0.01 or less, which restores the plain
            // label and the green button.
            if (ClickTime <= 0.01f)
            {
                bCanClick = true;
                labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110204);
                Helper.SetBtnSprite(sprBtn, EBTN_TYPE.BTN_GREEN);
                collider.enabled = true;
                UnitySingleton<DataManager>.Instance.CanTouchMove = true;
                UnitySingleton<UIManager>.Instance.TouchLimit(true);
            }
            else
            {
                ClickTime -= Time.deltaTime;
                labBtn.text = UnitySingleton<DataManager>.Instance.GetString(110204) + "(" + ((int)ClickTime).ToString() + ")";
            }
        }
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(name)
        {
            case "btn_Close":
                // A click is ignored while the button is locked, in addition to the disabled
                // collider.
                if (!bCanClick)
                    return;
                MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
                msg.nReturn = 1;
                msg.nScriptID = scriptID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                Hide();
                break;
        }
    }
    public override void Hide()
    {
        base.Hide();
    }
}
