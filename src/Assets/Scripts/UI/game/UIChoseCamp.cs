/*
 * Shows a camp-choice window tied to a script ID, with an optional recommendation marker. Clicking
 * a camp button sends that script a message-box reply carrying a value for the chosen camp, then
 * closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChoseCamp : UIWindow
{

    private int scriptID;
    /// <summary>
    /// 语言表
    /// </summary>
    static Dictionary<string, int> lm;

    /// <summary>
    /// The script ID stored here is sent back in the reply, so Show should be called before any
    /// click. A commend of 1 or 2 moves ObjRecommend to one of two fixed spots, and any other value
    /// hides it.
    /// </summary>
    public void Show(int sID, bool show,int commend)
    {
        Show();
        scriptID = sID;

        Transform objC = transform.FindChild("ObjRecommend");

        if (commend == 1)
        {
            objC.localPosition = new Vector3(64, 10, -15);
        }
        else if (commend == 2)
        {
            objC.localPosition = new Vector3(-381, 10, -15);
        }
        else
        {
            objC.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 事件接受
    /// </summary>
    /// <param name="name"></param>
    /// <param name="envent"></param>
    
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only clicks count; other UI events are ignored.
        if (envent != EUIEvent.OnClick)
        {
            return;
        }
        switch (name)
        {
            // Camp_01 replies 2, Camp_02 replies 1, and Camp_03 replies 3. Unknown names send
            // nothing.
            case "Camp_01":
                SendMsg(2);
                break;
            case "Camp_02":
                SendMsg(1);
                break;
            case "Camp_03":
                SendMsg(3);
                break;
            default:
                break;
        }
    }

    void SendMsg(int rvalue)
    {
        MSGC2S_SCRIPT_MSGBOX Msg = new MSGC2S_SCRIPT_MSGBOX();
        Msg.nReturn = rvalue;
        Msg.nScriptID = scriptID;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(Msg));
        // The window destroys itself once the reply is sent.
        Destroy(this.gameObject);
    }

}
