/*
 * GM panel that turns button and checkbox clicks into short script commands and sends them to the
 * game server as MSGC2S_RUNSCRIPT. Show runs InitCompent before base.Show, so the fields exist
 * before any click arrives. OnUIEvent passes on clicks only. _OnClick picks a command by control
 * name, and any non-empty command is serialized and sent. Text from the input fields goes into the
 * command exactly as typed.
 */
using ProtoBuf;
using UnityEngine;

public class UIGM : UIWindow
{
    private UIInput InputRoleName;
    private UIInput InputSpeed;
    private UIInput InputMoseterName;
    private UICheckbox CheckAttack;
    private UICheckbox CheckGodMode;
    private UICheckbox CheckHiddenRole;
    private bool bInit;

    /// <summary>
    /// One-time lookup of the inputs and checkboxes; it also clears the attack and god-mode
    /// checkboxes when the panel first opens.
    /// </summary>
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            InputRoleName = transform.FindChild("InputRole").GetComponent<UIInput>();
            InputSpeed = transform.FindChild("InputSpeed").GetComponent<UIInput>();
            InputMoseterName = transform.FindChild("InputMonster").GetComponent<UIInput>();
            CheckAttack = transform.FindChild("Check_Attack").GetComponent<UICheckbox>();
            CheckGodMode = transform.FindChild("Check_GodMode").GetComponent<UICheckbox>();
            CheckHiddenRole = transform.FindChild("Check_HiddenRole").GetComponent<UICheckbox>();
            CheckAttack.isChecked = false;
            CheckGodMode.isChecked = false;
            CheckAttack.isChecked = false;
        }
    }

  
    public override void Show()
    {
        InitCompent();
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    private void _OnClick(string btnname)
    {
        // Stays empty for Btn_Close, unknown names and blank inputs, and an empty command is never
        // sent.
        string content = string.Empty;
        switch (btnname)
        {
            case "Btn_Close":
                Hide();
                break;
            case "Check_HiddenRole":
                // The checked state decides the command: checked sends hide(); and unchecked sends
                // appear();.
                if (CheckHiddenRole.isChecked)
                {
                    content = "hide();";
                }
                else
                {
                    content = "appear();";
                }
               
                break;
            case "Check_GodMode":
                // The same command is sent whatever the checkbox state.
                content = "s_god();";
               
                break;
            case "Check_Attack":
                // The mapping is inverted: an unchecked box sends s_enableattack(); and a checked
                // one sends s_disableattack();.
                if (!CheckAttack.isChecked)
                {
                    content = "s_enableattack();";
                }
                else
                {
                    content = "s_disableattack();";
                }
                break;
            case "Btn_Transmit":
                if (InputRoleName.text != string.Empty)
                {
                    string str = "trace({0});";
                    // Role name abc becomes trace(abc); with the text inserted bare, with no
                    // quotes.
                    content = string.Format(str, InputRoleName.text);
                }
                break;
            case "Btn_Summon":
                if (InputMoseterName.text != string.Empty)
                {
                    string str = "s_createmonster(\"{0}\",1,0);";
                    // Monster name Wolf becomes s_createmonster("Wolf",1,0); here the name is
                    // wrapped in quotes.
                    content = string.Format(str, InputMoseterName.text);
                }
                break;
            case "Btn_SetSpeed":
                if (InputSpeed.text != string.Empty)
                {
                    string str = "setspeed({0});";
                    // Input 5 becomes setspeed(5); the text is not checked to be a number.
                    content = string.Format(str, InputSpeed.text);
                }
                break;
        }

        if (content != string.Empty)
        {
            MSGC2S_RUNSCRIPT msg = new MSGC2S_RUNSCRIPT();
            msg.szContent = content;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
}
