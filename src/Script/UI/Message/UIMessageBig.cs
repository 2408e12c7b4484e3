/*
 * Shows a titled message box with either one middle button or a left/right pair, can count down,
 * and reports the player's choice to the server. ShowMsg caches the child widgets once, stores the
 * message type, button layout and countdown, and opens the window. FixedUpdate then ticks the
 * countdown and, when it runs out, answers as if the player accepted. Closing goes through the
 * overridden Hide, which replies with nReturn 0. Accept paths call base.Hide so that only their
 * own reply is sent. Message type 1 sends MSGC2S_MISC_GODCEMETERY_BEGIN requests instead, and its
 * left button first asks for confirmation through a tip whose answer comes back in OnMessageBox.
 */
using System.Text;
using UnityEngine;

public class UIMessageBig : UIWindow
{
    private bool Init = false;
    private bool bTime = false;
    private float showTime = 0;
    private int bType = 0;
    /// <summary>
    /// Script id echoed in every MSGC2S_SCRIPT_MSGBOX reply; the value 1 also selects the special
    /// button handling in _Onclik.
    /// </summary>
    private int msgType = 0;
    private string str;
    private UILabel labTitle;
    private UILabel labTips;
    private UILabel labBtn_left;
    private UILabel labBtn_right;
    private UILabel labBtn_mid;
    private GameObject btn_left;
    private GameObject btn_right;
    private GameObject btn_mid;
    /// <summary>
    /// Looks up the child widgets only on the first call; the Init flag makes later calls from
    /// ShowMsg do nothing. A missing child in the hierarchy would throw here.
    /// </summary>
    void InitCompent()
    {
        if (Init)
            return;
        Init = true;
        labTitle = transform.FindChild("TitleLabel").GetComponent<UILabel>();
        labTips = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        btn_left = transform.FindChild("Button_left").gameObject;
        btn_right = transform.FindChild("Button_right").gameObject;
        btn_mid   = transform.FindChild("Button_mid").gameObject;

        labBtn_left = transform.FindChild("Button_left/Label").GetComponent<UILabel>();
        labBtn_right = transform.FindChild("Button_right/Label").GetComponent<UILabel>();
        labBtn_mid = transform.FindChild("Button_mid/Label").GetComponent<UILabel>();
    }

    public void ShowMsg(int mType,int btnType,string title,string tips,string Sbtn1,string Sbtn2,int time)
    {
        InitCompent();
        msgType = mType;
        bType = btnType;
        str = Sbtn1;
        showTime = time;
        labTitle.text = title;
        labTips.text = tips;
        // Button layout: 1 shows only the middle button and 2 shows the left/right pair; any other
        // value leaves the buttons as they were.
        switch(btnType)
        {
            case 1:
                btn_left.SetActive(false);
                btn_right.SetActive(false);
                btn_mid.SetActive(true);
                labBtn_mid.text = Sbtn1;
                break;
            case 2:
                btn_left.SetActive(true);
                btn_right.SetActive(true);
                btn_mid.SetActive(false);
                // With two buttons, Sbtn1 labels the right (accepting) button and Sbtn2 the left
                // one; the countdown later overwrites the right label.
                labBtn_left.text = Sbtn2;
                labBtn_right.text = Sbtn1;
                break;
        }
        // Only a positive time starts the countdown; zero or a negative value shows a box that
        // waits for a click.
        if(time > 0)
        {
            bTime = true;
        }
        else
        {
            bTime = false;
        }
        Show();
    }
    void FixedUpdate()
    {
        if(bTime)
        {
            // Each fixed step subtracts the step length and shows the truncated remaining seconds
            // on the accepting button, e.g. 4.98 left shows (4).
            if (showTime > 0)
            {
                showTime -= Time.deltaTime;
                switch(bType)
                {
                    case 1:
                        labBtn_mid.text = UnitySingleton<DataManager>.Instance.GetString(110204) + "(" + ((int)showTime).ToString() + ")";
                        break;
                    case 2:
                        labBtn_right.text = UnitySingleton<DataManager>.Instance.GetString(110204) + "(" + ((int)showTime).ToString() + ")";
                        break;
                }
                
            }
            else
            {
                // On expiry the box answers with nReturn 1, the same reply as the right button,
                // and calls base.Hide so the override does not send a second reply with nReturn 0.
                showTime = 0;
                bTime = false;
                MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
                msg.nScriptID = msgType;
                msg.nReturn = 1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                base.Hide();
            }
            
        }
    }

    /// <summary>
    /// Dismissing the box this way always reports nReturn 0 for the current msgType before closing.
    /// </summary>
    public override void Hide()
    {
        MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
        msg.nScriptID = msgType;
        msg.nReturn = 0;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _Onclik(name);
                break;
        }
    }

    void _Onclik(string name)
    {
        switch(name)
        {
            case "Button_Close":
                Hide();
                break;
            case "Button_left":
                switch(msgType)
                {
                    // For msgType 1 the left button does not close the box; it opens tip 151068
                    // filled with UIManager.needGem and passes this window, so the OK answer
                    // arrives in OnMessageBox.
                    case 1:
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 151068,UnitySingleton<DataManager>.Instance.GetString(151068, UnitySingleton<UIManager>.Instance.needGem.ToString()), this);
                        break;
                    default:
                        Hide();
                        break;
                }
                break;
            case "Button_right":
                switch(msgType)
                {
                    case 1:
                        // The msgType 1 right button sends the begin request with type 0 via
                        // SendNoCRC, closes the related window and hides this one without a script
                        // reply.
                        MSGC2S_MISC_GODCEMETERY_BEGIN msg = new MSGC2S_MISC_GODCEMETERY_BEGIN();
                        msg.type = 0;
                        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(msg));
                        UnitySingleton<UIManager>.Instance.HideGodsCemtery();
                        base.Hide();
                        break;
                    default:
                        MSGC2S_SCRIPT_MSGBOX msg2 = new MSGC2S_SCRIPT_MSGBOX();
                        msg2.nScriptID = msgType;
                        msg2.nReturn = 1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg2));
                        base.Hide();
                        break;
                }
                break;
            case "Button_mid":
                break;
        }
    }
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch(btnType)
        {
            case EBtnType.OK:
                // Only the confirmation opened from the left button is handled: its OK sends the
                // begin request with type 1 and closes both windows, while other answers leave the
                // box open.
                if (index == 151068)
                {
                    MSGC2S_MISC_GODCEMETERY_BEGIN msg = new MSGC2S_MISC_GODCEMETERY_BEGIN();
                    msg.type = 1;
                    UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(msg));
                    UnitySingleton<UIManager>.Instance.HideGodsCemtery();
                    base.Hide();
                }
                break;
        }
    }
}
