/*
 * Handles a two-button prompt: any click destroys it, and Btn_Join first asks the server for a
 * type 3 teleport when the current map is not 1301.
 */
using UnityEngine;

public class UIWorldWard : UIController
{
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(name)
        {
            case "Btn_Join":
                JoinActive();
                break;
            case "Btn_Cancel":
                break;
        }
        Destroy(gameObject);
    }

    void JoinActive()
    {
        // On map 1301 nothing is sent.
        if(UnitySingleton<SceneManager>.Instance.GetCurMapInfo().MapID != 1301)
        {
            MSGC2S_MISC_CHUANSONG msg = new MSGC2S_MISC_CHUANSONG();
            msg.type = 3;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
}
