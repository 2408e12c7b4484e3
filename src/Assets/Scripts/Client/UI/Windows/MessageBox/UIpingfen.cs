/*
 * Script-driven rating dialog. ShowPingFen stores the script ID and shows the window. A click on
 * OK or Cancel sends that ID back to the server with a reply code and then hides the window.
 */
using UnityEngine;

/// <summary>
/// 评分界面
/// </summary>
public class UIpingfen : UIWindow {
    bool bInit = false;
    int ScriptID = 0;

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
    }
   
    public void ShowPingFen( int id)
    {
        ScriptID = id;
        base.Show();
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

    private void _OnClick(string name)
    {
        switch (name)
        {
            case "btn_OK":
                // OK replies with nReturn 1, then opens the configured RUrl.DUrl address in the
                // system browser before hiding.
                MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
                msg.nReturn = 1;
                msg.nScriptID = ScriptID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                Application.OpenURL(UnitySingleton<GameApp>.Instance.Gameconfigure.RUrl.DUrl);
                base.Hide();
                break;
            case "btn_Cancel":
                // Cancel replies with nReturn 0 and opens no address.
                MSGC2S_SCRIPT_MSGBOX msg1 = new MSGC2S_SCRIPT_MSGBOX();
                msg1.nReturn = 0;
                msg1.nScriptID = ScriptID;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg1));
                base.Hide();
                break;
        }
    }


}
